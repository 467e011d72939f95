/*
 * Builds the add-in's ribbon: one panel holding one drop-down button, whose items start command
 * classes from this assembly. Create picks the ribbon tab name and hands it to CreateRibbon.
 * CreateRibbon runs an update check only when StartUp has set InitializedFromRevitStartUp. The
 * result of that check picks the button bitmap and decides whether an update item is added to the
 * menu. The built panel is kept in a static field, so HideToolbar can hide it later. CreateToolbar
 * is another route into Create, and it also reports the ids used.
 */
using Ac.Mui;
using NordeRix.Revit.MenuBuilder;
using NordeRix.Revit.SmartWalls.Commands;
using NordeRix.Revit.SmartWalls.Properties;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace NordeRix.Revit.SmartWalls.Menu
{
    /// <summary>
    /// Includes methods for creating the ribbon panel
    /// </summary>
    class CreateMenu : Ac.AppApi.Models.RevitRibon.IRevitToolbar
    {
        /// <summary>
        /// StartUp sets this to true just before calling Create. While it is false, CreateRibbon
        /// skips the version check, newVersion stays false, and no update item is added.
        /// </summary>
        public static bool InitializedFromRevitStartUp = false;

        /// <summary>
        /// Holds the most recently built panel. Each CreateRibbon call replaces it, and HideToolbar
        /// reads it.
        /// </summary>
        private static NordeRix.Revit.MenuBuilder.Panel _panel;
        /// <summary>
        /// Read by CreateRibbon and passed to GetDropDownMenuItems. It defaults to true, so the two
        /// gravity point commands are included unless some other code clears it first.
        /// </summary>
        public static bool _includeInsertGravityPointFunctionality = true;
        /// <summary>
        /// Creates the ribbon panel
        /// </summary>
        public static void Create(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // A component value that is null, empty or only whitespace falls back to the package's
            // RibbonTabName. For example, a component value of "  " with a package value of
            // "Tools" gives "Tools".
            string comRibbonTabName = string.IsNullOrWhiteSpace(CurrentComponent.Component.Parameters.GetValue("RibbonTabName")) ?
                    CurrentPackage.Package.Parameters.GetValue("RibbonTabName")
                    : CurrentComponent.Component.Parameters.GetValue("RibbonTabName");
            // The component definition Id becomes the panel id. The display name is used as both
            // the panel name and the drop-down button text.
            CreateRibbon(application, comRibbonTabName, CurrentComponent.Component.Definition.Id, CurrentComponent.Component.DisplayName);
        }

        /// <summary>
        /// Creates the ribbon panel with given name for given panellId, panelName
        /// </summary>
        public static void CreateRibbon(Autodesk.Revit.UI.UIControlledApplication application, String ribbonTabName, String panelId, String panelName)
        {
            // The language is set again here because CreateToolbar reaches this method without
            // going through StartUp.OnStartup. Every Localization.GetString call below depends on
            // it.
            Ac.Mui.Localization.Language = NordeRix.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            //This is the path to the assembly that contains our command. You can also point to a different assembly.
            string addInAssemblyPath = Assembly.GetExecutingAssembly().Location;

            //This creates the panel object where we will add our buttons to.
            _panel = new NordeRix.Revit.MenuBuilder.Panel(panelId, panelName);
            //--------------------------------------------------------------------------
            //This creates a DropDownButton, the items that will be available below this menu entry.
            DropDownButton mainButton = new DropDownButton(panelId, panelName);

            // Stays false unless the startup branch runs and the check reports that an update is
            // required.
            bool newVersion = false;
            if (InitializedFromRevitStartUp)
            {
                // Starts empty and is passed by ref to the version check. Whatever value it holds
                // afterwards is copied to commandUpdate.UpdateUrl.
                string updateUrl = "";
                string appShortName = "";
                // If reading AppShortName throws, the empty catch leaves appShortName as an empty
                // string, and the version check still runs with it.
                try
                {
                    appShortName = CurrentComponent.Component.Parameters.GetValue("AppShortName");
                }
                catch { }
                // Sends the package id and its minor, major and build numbers to the version
                // check. The boolean it returns drives the bitmap choice and the update menu item.
                newVersion = NordeRix.Revit.Extentions.AppVerCheckUtils.VersionCheck.IsUpdateRequiredForCurrentBuild(appShortName, ref updateUrl, CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor, CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
                // Stored in a static field of commandUpdate, so it is set even when no update is
                // required.
                NordeRix.Revit.SmartWalls.Commands.commandUpdate.UpdateUrl = updateUrl;
            }

            // The bitmap is chosen from newVersion before the button is added to the panel.
            CurrentComponent.SetBitmapForMainButton(mainButton, newVersion);
            _panel.Items.Add(mainButton);
            // The items must be attached before MenuCreator.Create builds the ribbon, because
            // CreatedButton.GetItems below reads the items that were created from them.
            mainButton.Items.AddRange(GetDropDownMenuItems(addInAssemblyPath, _includeInsertGravityPointFunctionality, newVersion));
            //--------------------------------------------------------------------------

            //This adds all of our buttons to the given tab of the Revit interface.
            MenuCreator.Create(application, _panel, ribbonTabName);
            // All help wiring sits in a try with an empty catch. A failure in getting the URL or
            // setting help is swallowed, and the panel is still made visible afterwards.
            try
            {
                //========== ADD HELP TOOLTIPFUNCTIONALITIES ==========
                var helpAddress = Commands.cEHelp.GetHelpURL();
                // One ContextualHelp object with the help URL is shared by the main button and
                // each of its items.
                Autodesk.Revit.UI.ContextualHelp contextualHelp = new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, helpAddress);
                mainButton.CreatedButton.SetContextualHelp(contextualHelp);
                //======================================================
                var items = mainButton.CreatedButton.GetItems();

                // The foreach casts each item to PushButton. If an item is not a PushButton, the
                // cast throws into the empty catch, and later items get no help.
                foreach (Autodesk.Revit.UI.PushButton item in items)
                    item.SetContextualHelp(contextualHelp);
            }
            catch
            {

            }
            // Runs whatever happened in the help block. HideToolbar sets this back to false.
            _panel.CreatedPanel.Visible = true;
        }
        /// <summary>
        /// Creates a list of items for the drop down menu with dialog box entries.
        /// </summary>
        private static List<NordeRix.Revit.MenuBuilder.Item> GetDropDownMenuItems(string assemblyPath, bool includeInsertGravityPointFunctionality, bool update)
        {
            // The order of the Add calls is the menu order. Each Command uses the command type's
            // FullName both as its id and as the class to run, taken from assemblyPath. With the
            // gravity points included and no update, the list has 22 entries: 15 commands and 7
            // separators.
            var items = new List<MenuBuilder.Item>();

            //----------------------------------------------------    
            Command mf = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cModifyElements).FullName,
                Localization.GetString("commandModifyElements"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cModifyElements).FullName);

            // Each tooltip uses the command's localization key plus a "Tooltip" suffix.
            mf.ToolTip = Localization.GetString("commandModifyElementsTooltip");
            items.Add(mf);
            //-----------------------------------------------------
            items.Add(new MenuBuilder.Separator());
            //-----------------------------------------------------
            Command mep = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsConfiguration).FullName,
                Localization.GetString("commandDecomposeWallsConfiguration"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsConfiguration).FullName);

            // This is the first of three decompose commands that are grouped between separators.
            mep.ToolTip = Localization.GetString("commandDecomposeWallsConfigurationTooltip");
            items.Add(mep);
            //-----------------------------------------------------
            Command mepLink = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsLinkConfig).FullName,
                Localization.GetString("cDecomposeWallsLinkConfig"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsLinkConfig).FullName);

            mepLink.ToolTip = Localization.GetString("cDecomposeWallsLinkConfigTooltip");
            items.Add(mepLink);
            //-----------------------------------------------------
            Command mep1 = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWalls).FullName,
                Localization.GetString("commandDecomoseWalls"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWalls).FullName);
            mep1.ToolTip = Localization.GetString("commandDecomoseWallsTooltip");
            items.Add(mep1);
            //----------------------------------------------------
            items.Add(new MenuBuilder.Separator());
            //----------------------------------------------------                
            Command dis = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cGapByType).FullName,
                Localization.GetString("commandGapByTypeConfiguration"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cGapByType).FullName);

            // This is the first of four configuration-style commands that form the next separated
            // group.
            dis.ToolTip = Localization.GetString("commandGapByTypeConfigurationTooltip");
            items.Add(dis);
            //---------------------
            Command dis1 = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cConfiguration).FullName,
                Localization.GetString("commandConfiguration"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cConfiguration).FullName);

            dis1.ToolTip = Localization.GetString("commandConfigurationTooltip");
            items.Add(dis1);
            //---------------------
            Command cdis = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cCustomDisAllow).FullName,
                Localization.GetString("commandCustomDisAllow"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cCustomDisAllow).FullName);

            cdis.ToolTip = Localization.GetString("commandCustomDisAllowTooltip");
            items.Add(cdis);
            //---------------------
            Command ca = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cCustomAllow).FullName,
                Localization.GetString("commandCustomAllow"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cCustomAllow).FullName);

            ca.ToolTip = Localization.GetString("commandCustomAllowTooltip");
            items.Add(ca);
            //----------------------------------------------------
            items.Add(new MenuBuilder.Separator());
            //----------------------------------------------------                
            Command dsb = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cChangeGap).FullName,
                Localization.GetString("commandChangeGapToDefault"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cChangeGap).FullName);

            // Change gap stands alone between two separators.
            dsb.ToolTip = Localization.GetString("commandChangeGapToDefaultTooltip");
            items.Add(dsb);
            //----------------------------------------------------
            items.Add(new MenuBuilder.Separator());
            //----------------------------------------------------                
            Command oc2 = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cOnClick).FullName,
                Localization.GetString("commandOnClickShorten"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cOnClick).FullName);

            // The on-click command also forms its own group.
            oc2.ToolTip = Localization.GetString("commandOnClickShortenTooltip");
            items.Add(oc2);
            //----------------------------------------------------                
            items.Add(new MenuBuilder.Separator());
            //----------------------------------------------------                


            Command mms = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cShowModelessMenu).FullName,
                Localization.GetString("cShowModelessMenu"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cShowModelessMenu).FullName);

            // The modeless menu and interlock split menu commands share a group that closes with
            // the separator below.
            mms.ToolTip = Localization.GetString("cShowModelessMenuTooltip");
            items.Add(mms);

            Command mms2 = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cInterlockSplitMenu).FullName,
                Localization.GetString("cInterlockSplitMenu"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cInterlockSplitMenu).FullName);

            mms2.ToolTip = Localization.GetString("cInterlockSplitMenuTooltip");
            items.Add(mms2);

            items.Add(new MenuBuilder.Separator());
            // When the flag is false, the two gravity point commands and their separator are left
            // out, which gives 19 entries instead of 22. The separator added just above then sits
            // directly before the help item.
            if (includeInsertGravityPointFunctionality)
            {
                //----------------
                Command insertGravityPoints = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cInsertGravityPoints).FullName,
                    Ac.Mui.Localization.GetString("menuItemInsertGravityPoints"),
                    assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cInsertGravityPoints).FullName, null);
                insertGravityPoints.ToolTip = Localization.GetString("menuItemInsertGravityPointsTooltip");
                items.Add(insertGravityPoints);

                Command insertOneGravityPoint = new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cInsertOneGravityPoint).FullName,
                   Ac.Mui.Localization.GetString("menuItemInsertOneGravityPoint"),
                   assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cInsertOneGravityPoint).FullName, null);
                insertOneGravityPoint.ToolTip = Localization.GetString("menuItemInsertOneGravityPointTooltip");
                items.Add(insertOneGravityPoint);
                // This separator keeps the help item split from the gravity group when that group
                // is present.
                items.Add(new MenuBuilder.Separator());
            }
            // The help item is always added, whatever the flags are.
            items.Add(new Command(typeof(NordeRix.Revit.SmartWalls.Commands.cEHelp).FullName,
                Localization.GetString("commandEHelp"),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cEHelp).FullName, Resources.icon_16x16_Help));
            // Only added when the version check ran and reported an update, which adds one more
            // entry at the end.
            if (update)
            {
                // The label comes from the version check helper, using the package component count
                // and the package display name.
                items.Add(new Command(typeof(NordeRix.Revit.SmartWalls.Commands.commandUpdate).FullName,
                NordeRix.Revit.Extentions.AppVerCheckUtils.VersionCheck.GetUpdateFunctionName(CurrentPackage.Package.Components.Count, CurrentPackage.Package.DisplayName),
                assemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.commandUpdate).FullName, Resources.RecommendedUpdate));
            }

            return items;
        }

        /// <summary>
        /// Returns the component id, then the package's RibbonTabName, then the component's
        /// RibbonTabName, taken raw rather than after the fallback used in Create. If Create
        /// throws, the empty catch returns whatever was added before the failure, usually an empty
        /// list.
        /// </summary>
        public List<string> CreateToolbar(Autodesk.Revit.UI.UIControlledApplication application)
        {
            List<string> ret = new List<string>();
            try
            {
                Create(application);
                ret.Add(CurrentComponent.Component.Definition.Id);
                ret.Add(CurrentPackage.Package.Parameters.GetValue("RibbonTabName"));
                ret.Add(CurrentComponent.Component.Parameters.GetValue("RibbonTabName"));
            }
            catch { }
            return ret;
        }


        /// <summary>
        /// Does nothing if no panel has been built yet. Any error while hiding is swallowed.
        /// </summary>
        public void HideToolbar(Autodesk.Revit.UI.UIControlledApplication application)
        {
            try
            {
                if (_panel != null)
                    _panel.CreatedPanel.Visible = false;
            }
            catch { }
        }
    }
}
