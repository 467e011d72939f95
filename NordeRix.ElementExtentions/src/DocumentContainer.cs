using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace NordeRix.ElementExtentions
{
    /// <summary>
    /// The active document of a Revit session with its one open transaction, transaction group and
    /// sub-transaction, so the code working on the document can start and end them by name.
    /// </summary>
    public class DocumentContainer
    {
        private Transaction _transaction;
        private TransactionGroup _transactionGroup;
        private SubTransaction _subTransaction;

        public DocumentContainer(UIApplication uiApp)
        {
            UiApp = uiApp;
            UiDoc = uiApp.ActiveUIDocument;
            Doc = UiDoc.Document;
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc { get; }
        public Document Doc { get; }

        /// <summary>The project document, as the element providers take it.</summary>
        public Document CurrentProjectDocumentInfo => Doc;

        public View ActiveView => UiDoc.ActiveView;

        public double ShortCurveTolerance => Doc.Application.ShortCurveTolerance;

        public void StartTransactionGroup(string name)
        {
            _transactionGroup = new TransactionGroup(Doc, name);
            _transactionGroup.Start();
        }

        /// <summary>Ends the group: rolled back when rollBack is set, otherwise merged into one undo step.</summary>
        public void CommitTransactionGroup(bool rollBack = false)
        {
            if (_transactionGroup != null && _transactionGroup.GetStatus() == TransactionStatus.Started)
            {
                if (rollBack)
                {
                    _transactionGroup.RollBack();
                }
                else
                {
                    _transactionGroup.Assimilate();
                }
            }
            _transactionGroup = null;
        }

        /// <summary>
        /// Starts a transaction; a failures preprocessor, when given, handles its warnings, set on
        /// the given failure handling options or else on the transaction's own.
        /// </summary>
        public void StartTransaction(string name, IFailuresPreprocessor failuresPreprocessor = null, FailureHandlingOptions failureHandlingOptions = null)
        {
            _transaction = new Transaction(Doc, name);
            if (failuresPreprocessor != null || failureHandlingOptions != null)
            {
                FailureHandlingOptions options = failureHandlingOptions ?? _transaction.GetFailureHandlingOptions();
                _transaction.SetFailureHandlingOptions(options.SetFailuresPreprocessor(failuresPreprocessor));
            }
            _transaction.Start();
        }

        /// <summary>
        /// Ends the open transaction: rolled back when butDontMakePostbackOnCommit is set, otherwise
        /// committed. With showTransactionMessagesDialog a transaction that did not commit is reported.
        /// </summary>
        public void CommitTransaction(bool butDontMakePostbackOnCommit = false, bool showTransactionMessagesDialog = false)
        {
            if (_transaction == null || _transaction.GetStatus() != TransactionStatus.Started)
            {
                return;
            }
            TransactionStatus status = butDontMakePostbackOnCommit ? _transaction.RollBack() : _transaction.Commit();
            if (showTransactionMessagesDialog && status != TransactionStatus.Committed)
            {
                TaskDialog.Show(_transaction.GetName(), status.ToString());
            }
            _transaction = null;
        }

        /// <summary>Starts a sub-transaction; it has no name of its own.</summary>
        public void StartSubTransaction(string name = null)
        {
            _subTransaction = new SubTransaction(Doc);
            _subTransaction.Start();
        }

        /// <summary>Ends the open sub-transaction, rolled back when rollBack is set.</summary>
        public void CommitSubTransaction(bool rollBack = false, bool showTransactionMessagesDialog = false)
        {
            if (_subTransaction == null || _subTransaction.GetStatus() != TransactionStatus.Started)
            {
                return;
            }
            TransactionStatus status = rollBack ? _subTransaction.RollBack() : _subTransaction.Commit();
            if (showTransactionMessagesDialog && status != TransactionStatus.Committed)
            {
                TaskDialog.Show(_transaction?.GetName() ?? "", status.ToString());
            }
            _subTransaction = null;
        }

        public void RegenerateDocument()
        {
            Doc.Regenerate();
        }

        public Element GetElement(string uniqueId) => Doc.GetElement(uniqueId);

        /// <summary>A length in feet in the document's display length unit.</summary>
        public double ToDisplayLength(double value) => UnitUtils.ConvertFromInternalUnits(value, LengthUnit);

        /// <summary>A length in the document's display length unit in feet.</summary>
        public double ToInternalLength(double value) => UnitUtils.ConvertToInternalUnits(value, LengthUnit);

        private ForgeTypeId LengthUnit => Doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
    }
}
