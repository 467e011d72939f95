// Stand-in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1,
    }

    /// <summary>The running application; the one made last receives the ExternalEvent calls.</summary>
    public class UIApplication
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application;
            Current = this;
        }

        internal static UIApplication Current { get; private set; }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }

        /// <summary>The document shown to the user; the host sets it (Revit opens and activates documents itself).</summary>
        public UIDocument ActiveUIDocument { get; set; }

        /// <summary>The handle of Revit's main window, the owner of modeless windows; none here.</summary>
        public IntPtr MainWindowHandle => IntPtr.Zero;
    }

    public class UIDocument
    {
        /// <summary>The selection of each document's UI, shared by all its UIDocuments.</summary>
        private static readonly ConditionalWeakTable<Document, Autodesk.Revit.UI.Selection.Selection> Selections = new ConditionalWeakTable<Document, Autodesk.Revit.UI.Selection.Selection>();

        public UIDocument(Document document)
        {
            Document = document;
            Selection = Selections.GetValue(document, d => new Autodesk.Revit.UI.Selection.Selection(this));
        }

        public Document Document { get; }
        public Autodesk.Revit.UI.Selection.Selection Selection { get; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        /// <summary>Nothing is drawn by the stand-in, so there is no view to redraw.</summary>
        public void RefreshActiveView()
        {
        }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; set; }
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest
    {
        Accepted = 0,
        Denied = 2,
    }

    /// <summary>Raise runs the handler at once with the current UIApplication (Revit runs it when idle).</summary>
    public class ExternalEvent : IDisposable
    {
        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler) =>
            new ExternalEvent(handler ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(handler)));

        public ExternalEventRequest Raise()
        {
            if (UIApplication.Current == null)
            {
                return ExternalEventRequest.Denied;
            }
            _handler.Execute(UIApplication.Current);
            return ExternalEventRequest.Accepted;
        }

        public void Dispose()
        {
        }
    }

    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32,
    }

    public enum TaskDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Retry = 4,
        Yes = 6,
        No = 7,
        Close = 8,
    }

    /// <summary>Writes the dialog to the console; nobody answers, so it returns the default button.</summary>
    public static class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction) => Show(title, mainInstruction, TaskDialogCommonButtons.None);

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons)
        {
            Console.WriteLine("[" + title + "] " + mainInstruction);
            var order = new[] { (TaskDialogCommonButtons.Ok, TaskDialogResult.Ok), (TaskDialogCommonButtons.Yes, TaskDialogResult.Yes), (TaskDialogCommonButtons.No, TaskDialogResult.No),
                (TaskDialogCommonButtons.Cancel, TaskDialogResult.Cancel), (TaskDialogCommonButtons.Retry, TaskDialogResult.Retry) };
            return order.Where(b => buttons.HasFlag(b.Item1)).Select(b => b.Item2).DefaultIfEmpty(TaskDialogResult.Close).First();
        }
    }
}
