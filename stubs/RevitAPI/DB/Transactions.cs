// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.DB, Autodesk.Revit.DB.Events): not Autodesk
// code. A plain, working replacement so the project's code can run without Revit; see README.md.
//
// RollBack does not undo: it only ends the transaction (or group) with the status RolledBack;
// changes made inside it stay in the document.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Uninitialized = 0,
        Started = 1,
        RolledBack = 2,
        Committed = 3,
    }

    public enum FailureProcessingResult
    {
        Continue = 0,
        ProceedWithRollBack = 1,
        ProceedWithCommit = 3,
    }

    public class FailureDefinitionId : IEquatable<FailureDefinitionId>
    {
        public FailureDefinitionId(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public bool Equals(FailureDefinitionId other) => !(other is null) && other.Guid == Guid;
        public override bool Equals(object obj) => Equals(obj as FailureDefinitionId);
        public override int GetHashCode() => Guid.GetHashCode();

        public static bool operator ==(FailureDefinitionId left, FailureDefinitionId right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(FailureDefinitionId left, FailureDefinitionId right) => !(left == right);
    }

    public static class BuiltInFailures
    {
        public static class WallFailures
        {
            public static FailureDefinitionId ParameterChangeNotAffectingGeometry { get; } = new FailureDefinitionId(new Guid("5b6b4b2e-0f7a-4a1c-9a38-2d0c1b0a1001"));
        }
    }

    public class FailureMessageKey
    {
    }

    /// <summary>A warning about the failing elements (the stand-in posts warnings only).</summary>
    public class FailureMessage
    {
        public FailureMessage(FailureDefinitionId id)
        {
            Id = id;
        }

        internal FailureDefinitionId Id { get; }
        internal List<ElementId> FailingElements { get; } = new List<ElementId>();

        public FailureMessage SetFailingElement(ElementId id)
        {
            FailingElements.Add(id);
            return this;
        }

        public FailureDefinitionId GetFailureDefinitionId() => Id;
    }

    public class FailureMessageAccessor
    {
        internal FailureMessageAccessor(FailureMessage message)
        {
            Message = message;
        }

        internal FailureMessage Message { get; }
        public FailureDefinitionId GetFailureDefinitionId() => Message.Id;
    }

    /// <summary>The failures posted while a transaction was open, handed to its preprocessor on commit.</summary>
    public class FailuresAccessor
    {
        private readonly Document _document;
        private readonly string _transactionName;

        internal FailuresAccessor(Document document, string transactionName)
        {
            _document = document;
            _transactionName = transactionName;
        }

        public string GetTransactionName() => _transactionName;
        public IList<FailureMessageAccessor> GetFailureMessages() => _document.Failures.Select(f => new FailureMessageAccessor(f)).ToList();
        public void DeleteWarning(FailureMessageAccessor failure) => _document.Failures.Remove(failure.Message);
        public void ResolveFailure(FailureMessageAccessor failure) => _document.Failures.Remove(failure.Message);
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureHandlingOptions
    {
        private IFailuresPreprocessor _preprocessor;

        internal FailureHandlingOptions Copy() => (FailureHandlingOptions)MemberwiseClone();

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            _preprocessor = preprocessor;
            return this;
        }

        public IFailuresPreprocessor GetFailuresPreprocessor() => _preprocessor;
    }

    /// <summary>One transaction at a time per document; the document is modifiable while it is started.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private string _name;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions _options = new FailureHandlingOptions();

        public Transaction(Document document) : this(document, null)
        {
        }

        public Transaction(Document document, string name)
        {
            _document = document;
            _name = name;
        }

        public string GetName() => _name;
        public void SetName(string name) => _name = name;
        public TransactionStatus GetStatus() => _status;
        public FailureHandlingOptions GetFailureHandlingOptions() => _options.Copy();
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _options = options.Copy();

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        public TransactionStatus Start()
        {
            if (string.IsNullOrEmpty(_name))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The transaction's name cannot be empty.");
            }
            if (_status == TransactionStatus.Started || _document.OpenTransaction != null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Starting a new transaction is not permitted: another transaction is open.");
            }
            _document.OpenTransaction = this;
            _document.Failures.Clear();
            return _status = TransactionStatus.Started;
        }

        /// <summary>
        /// Hands the posted failures to the preprocessor (if any); a roll-back result rolls the
        /// transaction back, remaining warnings are dismissed.
        /// </summary>
        public TransactionStatus Commit()
        {
            EnsureStarted();
            FailureProcessingResult result = FailureProcessingResult.Continue;
            if (_document.Failures.Count > 0 && _options.GetFailuresPreprocessor() != null)
            {
                result = _options.GetFailuresPreprocessor().PreprocessFailures(new FailuresAccessor(_document, _name));
            }
            End();
            return _status = result == FailureProcessingResult.ProceedWithRollBack ? TransactionStatus.RolledBack : TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            EnsureStarted();
            End();
            return _status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            }
            if (_document.OpenSubTransactions.Count > 0)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A sub-transaction is still open.");
            }
        }

        private void End()
        {
            _document.Failures.Clear();
            _document.OpenTransaction = null;
        }
    }

    /// <summary>A part of an open transaction; sub-transactions nest.</summary>
    public class SubTransaction : IDisposable
    {
        private readonly Document _document;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document)
        {
            _document = document;
        }

        public TransactionStatus GetStatus() => _status;

        public TransactionStatus Start()
        {
            if (_document.OpenTransaction == null || _status == TransactionStatus.Started)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A sub-transaction can only start inside an open transaction.");
            }
            _document.OpenSubTransactions.Add(this);
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);
        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (_status != TransactionStatus.Started || _document.OpenSubTransactions.LastOrDefault() != this)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The sub-transaction is not the innermost open one.");
            }
            _document.OpenSubTransactions.Remove(this);
            return _status = status;
        }
    }

    /// <summary>Groups transactions under one name; groups nest, and no transaction may be open when one starts or ends.</summary>
    public class TransactionGroup : IDisposable
    {
        private readonly Document _document;
        private string _name;
        private TransactionStatus _status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document) : this(document, null)
        {
        }

        public TransactionGroup(Document document, string name)
        {
            _document = document;
            _name = name;
        }

        public string GetName() => _name;
        public void SetName(string name) => _name = name;
        public TransactionStatus GetStatus() => _status;

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        public TransactionStatus Start()
        {
            if (string.IsNullOrEmpty(_name))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The transaction group's name cannot be empty.");
            }
            if (_status == TransactionStatus.Started || _document.OpenTransaction != null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction group cannot start while a transaction is open.");
            }
            _document.OpenGroups.Add(this);
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);
        public TransactionStatus Assimilate() => End(TransactionStatus.Committed);
        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        public void Dispose()
        {
            if (_status == TransactionStatus.Started)
            {
                RollBack();
            }
        }

        private TransactionStatus End(TransactionStatus status)
        {
            if (_status != TransactionStatus.Started || _document.OpenGroups.LastOrDefault() != this || _document.OpenTransaction != null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The group is not the innermost open group, or a transaction is still open.");
            }
            _document.OpenGroups.Remove(this);
            return _status = status;
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : EventArgs
    {
        private readonly FailuresAccessor _failuresAccessor;
        private FailureProcessingResult _result = FailureProcessingResult.Continue;

        internal FailuresProcessingEventArgs(FailuresAccessor failuresAccessor)
        {
            _failuresAccessor = failuresAccessor;
        }

        public FailuresAccessor GetFailuresAccessor() => _failuresAccessor;
        public FailureProcessingResult GetProcessingResult() => _result;
        public void SetProcessingResult(FailureProcessingResult result) => _result = result;
    }
}
