using Autodesk.Revit.DB;

namespace NordeRix.ElementExtentions
{
    public partial class DocumentContainer
    {
        /// <summary>Starts a transaction with the given failure handling options, the preprocessor set on them.</summary>
        public void StartTransaction(string name, IFailuresPreprocessor failuresPreprocessor, FailureHandlingOptions failureHandlingOptions)
        {
            if (failureHandlingOptions == null)
            {
                StartTransaction(name, failuresPreprocessor);
                return;
            }
            _transaction = new Transaction(Doc, name);
            _transaction.SetFailureHandlingOptions(failureHandlingOptions.SetFailuresPreprocessor(failuresPreprocessor));
            _transaction.Start();
        }
    }
}
