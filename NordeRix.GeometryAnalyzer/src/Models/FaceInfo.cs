namespace NordeRix.GeometryAnalyzer.Models
{
    public class FaceInfo
    {
    }
}
