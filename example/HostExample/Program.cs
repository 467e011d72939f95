using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace HostExample
{
    /// <summary>
    /// The host's part, on the Revit stand-in: loads the add-in by its class name as the host's
    /// manifest names it, starts it, prints the ribbon it built, then runs the command class named
    /// on the command line on a new project document. An add-in whose start failed is left there.
    /// </summary>
    internal static class Program
    {
        private const string AddInAssembly = "NordeRix.Revit.SmartWalls.dll";
        private const string AddInClass = "NordeRix.Revit.SmartWalls.Applications.StartUp";

        private static int Main(string[] args)
        {
            Assembly addIn = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AddInAssembly));
            Type startUpType = addIn.GetType(AddInClass);
            if (startUpType == null)
            {
                Console.WriteLine(AddInAssembly + " holds no " + AddInClass + ".");
                return 1;
            }
            var application = new Application();
            var controlledApplication = new UIControlledApplication(application);
            var startUp = (IExternalApplication)Activator.CreateInstance(startUpType);
            Result started = startUp.OnStartup(controlledApplication);
            Console.WriteLine("OnStartup: " + started);
            if (started == Result.Failed)
            {
                return 1;
            }
            foreach (string tab in controlledApplication.GetRibbonTabNames())
            {
                foreach (RibbonPanel panel in controlledApplication.GetRibbonPanels(tab))
                {
                    Console.WriteLine("[" + tab + "] " + panel.Name);
                    foreach (RibbonItem item in panel.GetItems())
                    {
                        Console.WriteLine("  " + item.ItemText);
                        foreach (PushButton button in (item as PulldownButton)?.GetItems() ?? new PushButton[0])
                        {
                            Console.WriteLine("    " + button.ItemText + "  (" + button.ClassName + ")");
                        }
                    }
                }
            }
            if (args.Length == 0)
            {
                return 0;
            }

            Type commandType = addIn.GetType(args[0]) ?? addIn.GetType("NordeRix.Revit.SmartWalls.Commands." + args[0]);
            if (commandType == null)
            {
                Console.WriteLine("No command class " + args[0] + ".");
                return 1;
            }
            var uiApp = new UIApplication(application);
            uiApp.ActiveUIDocument = new UIDocument(application.NewProjectDocument(UnitSystem.Metric));
            int elementsBefore = new FilteredElementCollector(uiApp.ActiveUIDocument.Document).WhereElementIsNotElementType().GetElementCount();
            string message = "";
            Result result = ((IExternalCommand)Activator.CreateInstance(commandType)).Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            int elementsAfter = new FilteredElementCollector(uiApp.ActiveUIDocument.Document).WhereElementIsNotElementType().GetElementCount();
            Console.WriteLine(commandType.Name + ": " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")")
                + ", elements in the document: " + elementsBefore + " -> " + elementsAfter);
            return result == Result.Failed ? 1 : 0;
        }
    }
}
