// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.Exceptions): not Autodesk code. A plain,
// working replacement so the project's code can run without Revit; see README.md.
namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException(string message = null) : base(message) { }
    }

    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message = null) : base(message) { }
    }

    /// <summary>Thrown when the model is changed while no transaction is open.</summary>
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException(string message = null) : base(message) { }
    }

    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message = null) : base(message) { }
    }

    public class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException(string message = null) : base(message) { }
    }

    public class ArgumentOutOfRangeException : ArgumentException
    {
        public ArgumentOutOfRangeException(string message = null) : base(message) { }
    }

    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message = null) : base(message) { }
    }

    /// <summary>Thrown by a pick when the user presses Esc (in the stand-in: when the pick queue is empty).</summary>
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message = null) : base(message) { }
    }
}
