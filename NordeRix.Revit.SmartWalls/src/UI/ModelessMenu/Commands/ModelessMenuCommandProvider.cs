/*
 * Builds two menus of wall tools for a modeless menu and hands each back as its own provider. Each
 * tool's Execute is passed as a Func<UIApplication, Result> to AddToolCommandAction, which wraps
 * it in the action given to the base AddCommand. The short overload only forwards with a null
 * icon. GetCommandProvider and GetInterlockSplitCommandProvider each create a fresh provider, fill
 * it in a fixed order with separators between groups, and return it. They never change the
 * instance they are called on, so that instance's own entry list is left as its constructor made
 * it.
 */
using System;
using Autodesk.Revit.UI;
using NordeRix.CommonControls.Models.Commands;
using Ac.Mui;
using System.Windows.Controls;

namespace NordeRix.Revit.SmartWalls.UI.ModelessMenu.Commands
{
    /// <summary>
    /// Builds the menus of wall tools. Each entry wraps a command's Execute so the menu can run it
    /// with the current Revit application.
    /// </summary>
    public class ModelessMenuCommandProvider : ActionCommandProvider
    {
        /// <summary>
        /// A new provider gets no entries from this class's constructor. The Get methods fill the
        /// new instances themselves by calling AddToolCommandAction on them.
        /// </summary>
        public ModelessMenuCommandProvider()
        {
            InitCommands();
        }

        private void InitCommands()
        {
        }
        /// <summary>
        /// Every entry in both menus goes through this overload, so every entry shown here is added
        /// with a null icon.
        /// </summary>
        public void AddToolCommandAction(Func<UIApplication, Result> toolCommandItem, string name, string displayName, string tooltip)
        {
            AddToolCommandAction(toolCommandItem, name, displayName, tooltip, null);
        }

        /// <summary>
        /// The menu action receives an object that carries the Revit application, and only that
        /// application is passed on to the tool.
        /// </summary>
        public void AddToolCommandAction(Func<UIApplication, Result> toolCommandItem, string name, string displayName, string tooltip, object icon)
        {
            // The first argument is the command name, and both Get methods use the same string as
            // the localization key. One string therefore names the entry and also finds its label.
            AddCommand(name, displayName, tooltip, icon,
                x =>
                {
                    // The lambda returns nothing, so the Result from the tool stops here and the
                    // menu does not learn the tool's outcome.
                    toolCommandItem(x.Application);
                });
        }

        /// <summary>
        /// Returns a new provider rather than filling this one, so each call gives its own menu.
        /// Entries appear in the order they are added here. For each entry the label key is the
        /// command name, and the tooltip key is that name plus "Tooltip" ("ToolTip" for the interlock entries).
        /// </summary>
        public ModelessMenuCommandProvider GetCommandProvider()
        {
            // The provider built here runs the same constructor as any other instance. It starts
            // empty of entries from this class, so the menu holds exactly what the calls below
            // add.
            var commandTreeProvider = new ModelessMenuCommandProvider();

            // Localization.GetString runs now, while the provider is being built. Labels and
            // tooltips therefore stay in the language that was active at that moment.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cOpenSplitSettings.Execute,
                "cOpenSplitSettings", Localization.GetString("cOpenSplitSettings"), Localization.GetString("cOpenSplitSettingsTooltip"));

            // Execute is passed as a method group that must convert to Func<UIApplication,
            // Result>, so each tool's Execute has to take a UIApplication and return a Result. The
            // tool runs only when its menu action fires, never while the menu is being built.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cHorizontalSplitSettings.Execute,
                "cHorizontalSplitSettings", Localization.GetString("cHorizontalSplitSettings"), Localization.GetString("cHorizontalSplitSettingsTooltip"));

            // Separators only group entries visually. This one ends the settings entries, and the
            // grid, reference-plane and core splits follow.
            commandTreeProvider.AddSeparator();

            // Grid splits come in three scopes, all, selected and visible, in that order. The
            // reference-plane entries below repeat the same three scopes in the same order.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByAllGrids.Execute,
                "cSplitWallsByAllGrids", Localization.GetString("cSplitWallsByAllGrids"), Localization.GetString("cSplitWallsByAllGridsTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsBySelectedGrids.Execute,
                "cSplitWallsBySelectedGrids", Localization.GetString("cSplitWallsBySelectedGrids"), Localization.GetString("cSplitWallsBySelectedGridsTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByVisibleGrids.Execute,
                "cSplitWallsByVisibleGrids", Localization.GetString("cSplitWallsByVisibleGrids"), Localization.GetString("cSplitWallsByVisibleGridsTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByAllReferencePlanes.Execute,
                "cSplitWallsByAllReferencePlanes", Localization.GetString("cSplitWallsByAllReferencePlanes"), Localization.GetString("cSplitWallsByAllReferencePlanesTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsBySelectedReferencePlanes.Execute,
                "cSplitWallsBySelectedReferencePlanes", Localization.GetString("cSplitWallsBySelectedReferencePlanes"), Localization.GetString("cSplitWallsBySelectedReferencePlanesTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByVisibleReferencePlanes.Execute,
                "cSplitWallsByVisibleReferencePlanes", Localization.GetString("cSplitWallsByVisibleReferencePlanes"), Localization.GetString("cSplitWallsByVisibleReferencePlanesTooltip"));


            // The two core entries close the group before the next separator.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByCoreFace.Execute,
                "cSplitWallsByCoreFace", Localization.GetString("cSplitWallsByCoreFace"), Localization.GetString("cSplitWallsByCoreFaceTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByCoreCenter.Execute,
                "cSplitWallsByCoreCenter", Localization.GetString("cSplitWallsByCoreCenter"), Localization.GetString("cSplitWallsByCoreCenterTooltip"));


            // The second of seven separators in this menu.
            commandTreeProvider.AddSeparator();


            // Splits driven by openings start here.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByOpenings.Execute,
                "cSplitWallsByOpenings", Localization.GetString("cSplitWallsByOpenings"), Localization.GetString("cSplitWallsByOpeningsTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByOpeningsMiddle.Execute,
                "cSplitWallsByOpeningsMiddle", Localization.GetString("cSplitWallsByOpeningsMiddle"), Localization.GetString("cSplitWallsByOpeningsMiddleTooltip"));


            // These two keys are long, and each appears three times in its call: as the name, as
            // the label key and inside the tooltip key. A rename has to change all three places
            // and the resource entries together.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsInMiddleBetweenOpeningEdges.Execute,
                "cSplitWallsInMiddleBetweenOpeningEdges", Localization.GetString("cSplitWallsInMiddleBetweenOpeningEdges"), Localization.GetString("cSplitWallsInMiddleBetweenOpeningEdgesTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddle.Execute,
                "cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddle", Localization.GetString("cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddle"), Localization.GetString("cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddleTooltip"));


            // Ends the opening-driven group.
            commandTreeProvider.AddSeparator();


            // Splits measured from a wall end start here.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsFromStart.Execute,
                "cSplitWallsFromStart", Localization.GetString("cSplitWallsFromStart"), Localization.GetString("cSplitWallsFromStartTooltip"));


            // Start, end and picked end form one group of three entries, kept in that order.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsFromEnd.Execute,
                "cSplitWallsFromEnd", Localization.GetString("cSplitWallsFromEnd"), Localization.GetString("cSplitWallsFromEndTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsFromPickedEnd.Execute,
                "cSplitWallsFromPickedEnd", Localization.GetString("cSplitWallsFromPickedEnd"), Localization.GetString("cSplitWallsFromPickedEndTooltip"));


            // Ends the wall-end group.
            commandTreeProvider.AddSeparator();


            // Splits by spacing or by position along the wall start here.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByMaximalSpacing.Execute,
                "cSplitWallsByMaximalSpacing", Localization.GetString("cSplitWallsByMaximalSpacing"), Localization.GetString("cSplitWallsByMaximalSpacingTooltip"));


            // This group has five entries, more than any other group in the menu.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsFromBoth.Execute,
                "cSplitWallsFromBoth", Localization.GetString("cSplitWallsFromBoth"), Localization.GetString("cSplitWallsFromBothTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByMiddle.Execute,
                "cSplitWallsByMiddle", Localization.GetString("cSplitWallsByMiddle"), Localization.GetString("cSplitWallsByMiddleTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsInMiddle.Execute,
                "cSplitWallsInMiddle", Localization.GetString("cSplitWallsInMiddle"), Localization.GetString("cSplitWallsInMiddleTooltip"));


            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsInHalf.Execute,
                "cSplitWallsInHalf", Localization.GetString("cSplitWallsInHalf"), Localization.GetString("cSplitWallsInHalfTooltip"));


            // Ends the spacing and position group, so the count and boundary entries start a new
            // visual group.
            commandTreeProvider.AddSeparator();


            // Splits by count or by boundary start here.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByNumber.Execute,
                "cSplitWallsByNumber", Localization.GetString("cSplitWallsByNumber"), Localization.GetString("cSplitWallsByNumberTooltip"));


            // Boundary is the last of the two entries in this group.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByBoundary.Execute,
                "cSplitWallsByBoundary", Localization.GetString("cSplitWallsByBoundary"), Localization.GetString("cSplitWallsByBoundaryTooltip"));


            commandTreeProvider.AddSeparator();


            // Horizontal splits start here. They are separated from the joining tool below.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitHorizontally.Execute,
                "cSplitHorizontally", Localization.GetString("cSplitHorizontally"), Localization.GetString("cSplitHorizontallyTooltip"));


            // The level and reference-plane entries share the horizontal group with the plain
            // horizontal split. Together they are three entries.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByLevel.Execute,
                "cSplitWallsByLevel", Localization.GetString("cSplitWallsByLevel"), Localization.GetString("cSplitWallsByLevelTooltip"));
    
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitWallsByReferencePlaneHorizontal.Execute,
                "cSplitWallsByReferencePlaneHorizontal", Localization.GetString("cSplitWallsByReferencePlaneHorizontal"), Localization.GetString("cSplitWallsByReferencePlaneHorizontalTooltip"));


            // The last separator. It leaves the joining tool as a group of one.
            commandTreeProvider.AddSeparator();


            // The only entry in the main menu that joins walls rather than splitting them or
            // opening settings.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cJoinWalls.Execute,
                "cJoinWalls", Localization.GetString("cJoinWalls"), Localization.GetString("cJoinWallsTooltip"));

            // The provider returned holds 28 entries in eight groups, split by seven separators.
            // Nothing is cached, so calling again builds a new menu and looks up every label
            // again.
            return commandTreeProvider;
        }
        /// <summary>
        /// Second menu, for the interlocking tools only. Its settings entry comes first and is kept
        /// apart by a separator.
        /// </summary>
        public ModelessMenuCommandProvider GetInterlockSplitCommandProvider()
        {
            // This menu is built apart from GetCommandProvider, and the two providers share no
            // entries or separators.
            var commandTreeProvider = new ModelessMenuCommandProvider();
            // The tooltip keys in this menu end in "ToolTip" with a capital T. A resource written
            // with the main menu's "Tooltip" spelling would not match the key that is looked up
            // here.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cOpenInterlockSplitSettings.Execute,
                "cOpenInterlockSplitSettings", Localization.GetString("cOpenInterlockSplitSettings"), Localization.GetString("cOpenInterlockSplitSettingsToolTip"));

            // The only separator in this menu. The settings entry stays alone above it.
            commandTreeProvider.AddSeparator();

            // The four interlock tools follow the separator as one group, in the order they are
            // added below.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cSplitByInterlockingSettings.Execute,
                "cSplitByInterlockingSettings", Localization.GetString("cSplitByInterlockingSettings"), Localization.GetString("cSplitByInterlockingSettingsToolTip"));

            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cUpdateInterlockSplit.Execute,
                "cUpdateInterlockSplit", Localization.GetString("cUpdateInterlockSplit"), Localization.GetString("cUpdateInterlockSplitToolTip"));

            // Modify comes after Update and before the order-change entry.
            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cModifyInterlockSplit.Execute,
                "cModifyInterlockSplit", Localization.GetString("cModifyInterlockSplit"), Localization.GetString("cModifyInterlockSplitToolTip"));

            commandTreeProvider.AddToolCommandAction(NordeRix.Revit.SmartWalls.Commands.cChangeOrderOfInterlockSplit.Execute,
                "cChangeOrderOfInterlockSplit", Localization.GetString("cChangeOrderOfInterlockSplit"), Localization.GetString("cChangeOrderOfInterlockSplitToolTip"));

            // The menu holds five entries: one settings entry, a separator, and then four
            // interlock tools.
            return commandTreeProvider;

        }

    }

}
