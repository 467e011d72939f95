namespace NordeRix.ElementExtentions
{
    public partial class DocumentContainer
    {
        /// <summary>The active project document, for the element providers.</summary>
        public DocumentInfo CurrentProjectDocumentInfo => new DocumentInfo(Doc);
    }
}
