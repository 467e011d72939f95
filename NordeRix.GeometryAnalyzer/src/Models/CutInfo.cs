namespace NordeRix.GeometryAnalyzer.Models
{
    public class CutInfo
    {
    }
}
