// Stand-in for Revit's RevitAPI.dll (Autodesk.Revit.ApplicationServices): not Autodesk code. A
// plain, working replacement so the project's code can run without Revit; see README.md.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        private int _documents;

        public double ShortCurveTolerance => Autodesk.Revit.DB.Application.ShortCurveToleranceValue;
        public double AngleTolerance => Math.PI / 1800;
        /// <summary>The documents open in the session, linked ones included.</summary>
        public DocumentSet Documents { get; } = new DocumentSet();
        public string VersionNumber { get; set; } = "2024";
        public string VersionBuild { get; set; } = "";
        public string LoginUserId { get; set; } = "";

        /// <summary>
        /// A document from the plainest template: "Level 1" at 0 with its floor plan (the active
        /// view), a basic wall type of finish, core and finish layers, a door family symbol and a
        /// generic-model family symbol and a linear dimension type.
        /// </summary>
        public Document NewProjectDocument(UnitSystem unitSystem)
        {
            bool metric = unitSystem == UnitSystem.Metric;
            var document = new Document("Project" + ++_documents)
            {
                Application = this,
                DisplayUnitSystem = metric ? DisplayUnit.METRIC : DisplayUnit.IMPERIAL,
                Building = true,
            };
            document.SetUnits(new Units(unitSystem));
            Level level = Level.Create(document, 0);
            level.Name = "Level 1";
            document.ActiveView = new ViewPlan(document, level);
            double finish = metric ? 12.5 / 304.8 : 0.5 / 12, core = metric ? 175 / 304.8 : 7 / 12.0;
            new WallType(document, metric ? "Generic - 200mm" : "Generic - 8\"", CompoundStructure.CreateSimpleCompoundStructure(new[]
            {
                new CompoundStructureLayer(finish, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
                new CompoundStructureLayer(core, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                new CompoundStructureLayer(finish, MaterialFunctionAssignment.Finish2, ElementId.InvalidElementId),
            }));
            var door = new FamilySymbol(new Family(document, "Single-Flush", BuiltInCategory.OST_Doors), metric ? "0915 x 2134mm" : "36\" x 84\"");
            door.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM).Set(metric ? 915 / 304.8 : 3);
            door.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).Set(metric ? 2134 / 304.8 : 7);
            new FamilySymbol(new Family(document, "Generic Model", BuiltInCategory.OST_GenericModel), "Generic Model");
            new DimensionType(document) { Name = "Linear" };
            document.Building = false;
            Documents.Insert(document);
            return document;
        }

        public Document NewProjectDocument(string templateFileName) => NewProjectDocument(UnitSystem.Metric);
    }

    /// <summary>The application as an add-in sees it while it starts up.</summary>
    public class ControlledApplication
    {
        internal ControlledApplication(Application application)
        {
            VersionNumber = application.VersionNumber;
            VersionBuild = application.VersionBuild;
        }

        public string VersionNumber { get; }
        public string VersionBuild { get; }
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>Tolerances of the stand-in, shared by geometry and the application object.</summary>
    internal static class Application
    {
        /// <summary>Revit's short-curve tolerance in feet (about 0.8 mm).</summary>
        internal const double ShortCurveToleranceValue = 0.00256;

        /// <summary>Distance under which two vertices count as one (about 0.16 mm).</summary>
        internal const double VertexToleranceValue = 0.0005233;
    }
}
