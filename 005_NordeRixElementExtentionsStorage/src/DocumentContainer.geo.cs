namespace NordeRix.ElementExtentions
{
    public partial class DocumentContainer
    {
    }
}
