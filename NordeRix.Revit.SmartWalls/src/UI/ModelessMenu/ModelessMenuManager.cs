using System.Windows.Interop;
using Autodesk.Revit.UI;
using NordeRix.CommonControls.Models.Commands;

namespace NordeRix.Revit.SmartWalls.UI.ModelessMenu
{
    /// <summary>
    /// Shows a provider's commands in a modeless window, one window per GUID. A modeless window may
    /// not call Revit itself, so a click raises an external event and Revit runs the command in
    /// the handler with its application.
    /// </summary>
    public class ModelessMenuManager
    {
        private readonly string _guid;
        private readonly ModelessMenuCommandHandler _handler = new ModelessMenuCommandHandler();
        private readonly ExternalEvent _externalEvent;

        public ModelessMenuManager(string guid)
        {
            _guid = guid;
            // Created here, while Revit runs the command that opens the menu.
            _externalEvent = ExternalEvent.Create(_handler);
        }

        /// <summary>
        /// Opens the menu, or brings its window to the front when the menu of this GUID is open.
        /// </summary>
        public void ShowModelessMenu(UIApplication uiApp, ActionCommandProvider provider, string title)
        {
            if (ModelessMenuWindow.ActivateOpenMenu(_guid))
            {
                _externalEvent.Dispose();
                return;
            }

            var window = new ModelessMenuWindow(_guid, provider.Commands, command => Run(command)) { Title = title };
            new WindowInteropHelper(window).Owner = uiApp.MainWindowHandle;
            window.Closed += (sender, e) => _externalEvent.Dispose();
            window.Show();
        }

        /// <summary>
        /// Asks Revit to run the command's action.
        /// </summary>
        public ExternalEventRequest Run(ActionCommand command)
        {
            _handler.Command = command;
            return _externalEvent.Raise();
        }

        private class ModelessMenuCommandHandler : IExternalEventHandler
        {
            public ActionCommand Command { get; set; }

            public void Execute(UIApplication app)
            {
                ActionCommand command = Command;
                Command = null;
                command?.Action(new ExternalCommandData(app));
            }

            public string GetName()
            {
                return Command?.Name ?? nameof(ModelessMenuManager);
            }
        }
    }
}
