using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    public partial class DocumentContainer
    {
        /// <summary>The project document, as the element providers take it.</summary>
        public Document CurrentProjectDocumentInfo => Doc;

        public View ActiveView => UiDoc.ActiveView;

        public double ShortCurveTolerance => Doc.Application.ShortCurveTolerance;

        public void StartSubTransaction(string name)
        {
            StartSubTransaction();
        }
    }
}
