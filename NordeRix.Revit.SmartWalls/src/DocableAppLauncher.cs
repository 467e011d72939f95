/*
 * Builds the dockable menu for the add-in. It sets the UI language, then creates one item per
 * command. Each item points at a command class by its full type name inside the executing
 * assembly. The items are then filed into captioned groups on a new root. Captions and tooltips
 * come from Localization, so the language must be set before any item is created. The gravity
 * point group depends on a static flag owned by the ribbon builder, so that flag must be set
 * before this method runs if both menus are to agree. No state is kept between calls, and each
 * call returns a new menu tree.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using Ac.Mui;
using NordeRix.Revit.SmartWalls.Commands;
using NordeRix.Revit.SmartWalls.Properties;
using System;
using System.Reflection;

namespace NordeRix.Revit.SmartWalls
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets a caller in another application domain use this object
    /// through a proxy instead of a copy.
    /// </summary>
    [Serializable]
    public class DocableAppLauncher : MarshalByRefObject, IDocableMenuCreator
    {
        /// <summary>
        /// Holds no fields, so creating the launcher has no side effects; all the work happens in
        /// CreateDocableAplicationMenus.
        /// </summary>
        public DocableAppLauncher()
        {
        }

        /// <summary>
        /// Builds the dockable menu from the same command types and resource keys as the ribbon, so
        /// both menus run the same commands with the same captions. The groups are added in this
        /// order: decompose, wall gaps, split, gravity points, then help.
        /// </summary>
        public DocableMenu CreateDocableAplicationMenus(Autodesk.Revit.UI.UIApplication uiApp)
        {
            // Set here as well, because this menu can be built independently of the ribbon, and
            // all the captions below depend on it.
            Localization.Language = NordeRix.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            // Every item receives this path, so the command classes are loaded from this add-in's
            // own assembly.
            string addInAssemblyPath = Assembly.GetExecutingAssembly().Location;

            // Starts empty; groups are appended below in display order.
            DocableMenu root = new DocableMenu();

            // The arguments are id, caption, assembly path and class name. The id and the class
            // name are both the command type's full name, matching the ribbon's Command entries,
            // so the same class yields the same id in both menus.
            DockableMenuItem dis = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsConfiguration).FullName,
                Localization.GetString("commandDecomposeWallsConfiguration"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsConfiguration).FullName);
            // Each tooltip key is the caption key with Tooltip appended. Keys are passed exactly
            // as written and must match the resource names character for character.
            dis.ToolTip = Localization.GetString("commandDecomposeWallsConfigurationTooltip");

            // The caption key ends in Configuration, but the item runs cGapByType and is placed in
            // the wall gaps group.
            DockableMenuItem ca = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cGapByType).FullName,
                Localization.GetString("commandGapByTypeConfiguration"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cGapByType).FullName);
            ca.ToolTip = Localization.GetString("commandGapByTypeConfigurationTooltip");

            DockableMenuItem cj = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cConfiguration).FullName,
                Localization.GetString("commandConfiguration"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cConfiguration).FullName);

            cj.ToolTip = Localization.GetString("commandConfigurationTooltip");

            // Despite its variable name, this item runs the link configuration command and goes
            // third in the decompose group.
            DockableMenuItem cduplicate = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsLinkConfig).FullName,
              Localization.GetString("cDecomposeWallsLinkConfig"),
              addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWallsLinkConfig).FullName);

            cduplicate.ToolTip = Localization.GetString("cDecomposeWallsLinkConfigTooltip");
            DocableMenuGroup configurationCategory = new DocableMenuGroup();
            configurationCategory.Definition.Text = Localization.GetString("groupConfiguration", "Configuration");

            DockableMenuItem modifyWalJoinElements = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cModifyElements).FullName,
                Localization.GetString("commandModifyElements"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cModifyElements).FullName);
            modifyWalJoinElements.ToolTip = Localization.GetString("commandModifyElementsTooltip");

            DockableMenuItem showModelessMenuItem = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cShowModelessMenu).FullName,
                Localization.GetString("cShowModelessMenu"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cShowModelessMenu).FullName);
            showModelessMenuItem.ToolTip = Localization.GetString("cShowModelessMenuTooltip");

            DockableMenuItem interlockSplitMenuItem = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cInterlockSplitMenu).FullName,
                Localization.GetString("cInterlockSplitMenu"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cInterlockSplitMenu).FullName);
            interlockSplitMenuItem.ToolTip = Localization.GetString("cInterlockSplitMenuTooltip");

            DockableMenuItem mee = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWalls).FullName,
                Localization.GetString("commandDecomoseWalls"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cDecomposeWalls).FullName);
            mee.ToolTip = Localization.GetString("commandDecomoseWallsTooltip");

            DockableMenuItem cdis = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cCustomDisAllow).FullName,
                Localization.GetString("commandCustomDisAllow"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cCustomDisAllow).FullName);
            cdis.ToolTip = Localization.GetString("commandCustomDisAllowTooltip");

            DockableMenuItem cca = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cCustomAllow).FullName,
                Localization.GetString("commandCustomAllow"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cCustomAllow).FullName);
            cca.ToolTip = Localization.GetString("commandCustomAllowTooltip");

            DockableMenuItem cgsb = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cChangeGap).FullName,
                Localization.GetString("commandChangeGapToDefault"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cChangeGap).FullName);
            cgsb.ToolTip = Localization.GetString("commandChangeGapToDefaultTooltip");

            DockableMenuItem oc1 = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cOnClick).FullName,
                Localization.GetString("commandOnClickShorten"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cOnClick).FullName);
            oc1.ToolTip = Localization.GetString("commandOnClickShortenTooltip");

            // The trailing null gives the item no icon. Both gravity point items are always built,
            // but they reach the menu only when the flag checked further down is true.
            DockableMenuItem insertGravityPointsItem = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cInsertGravityPoints).FullName,
                    Ac.Mui.Localization.GetString("menuItemInsertGravityPoints"),
                    addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cInsertGravityPoints).FullName, null);
            insertGravityPointsItem.ToolTip = Localization.GetString("menuItemInsertGravityPointsTooltip");

            DockableMenuItem insertOneGravityPointItem = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cInsertOneGravityPoint).FullName,
               Ac.Mui.Localization.GetString("menuItemInsertOneGravityPoint"),
               addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cInsertOneGravityPoint).FullName, null);
            insertOneGravityPointItem.ToolTip = Localization.GetString("menuItemInsertOneGravityPointTooltip");

            DocableMenuGroup configurationCategoryAuto = new DocableMenuGroup();
            // The group caption reuses the caption key of the decompose command.
            configurationCategoryAuto.Definition.Text = Localization.GetString("commandDecomoseWalls");

            // The order is modify elements, decompose configuration, link configuration, then
            // decompose. This is the same as the ribbon's first two sections, without the
            // separator between them.
            configurationCategoryAuto.MenuItems.Add(modifyWalJoinElements);
            configurationCategoryAuto.MenuItems.Add(dis);
            configurationCategoryAuto.MenuItems.Add(cduplicate);
            configurationCategoryAuto.MenuItems.Add(mee);

            // Added first, so the decompose commands head the dockable menu.
            root.MenuGroups.Add(configurationCategoryAuto);


            DocableMenuGroup jWals = new DocableMenuGroup();
            // The wall gaps group gathers the gap, join allow/disallow and shorten commands, in
            // this order.
            jWals.Definition.Text = Localization.GetString("globalCaptionWallGaps");

            // Same order as the ribbon's gap section. The dockable menu has no separators, so the
            // ribbon's breaks before change gap and before on click do not appear here.
            jWals.MenuItems.Add(ca);
            jWals.MenuItems.Add(cj);
            jWals.MenuItems.Add(cdis);
            jWals.MenuItems.Add(cca);
            jWals.MenuItems.Add(cgsb);
            jWals.MenuItems.Add(oc1);

            root.MenuGroups.Add(jWals);

            // Holds the modeless menu and interlock split commands, in the same order as the
            // ribbon entries that follow the shorten command.
            DocableMenuGroup splitGroup = new DocableMenuGroup();
            splitGroup.Definition.Text = Localization.GetString("docableMenuGroupSplit");
            splitGroup.MenuItems.Add(showModelessMenuItem);
            splitGroup.MenuItems.Add(interlockSplitMenuItem);
            root.MenuGroups.Add(splitGroup);

            // Uses the same static flag as the ribbon, so both menus show or hide the gravity
            // point commands together.
            if (Menu.CreateMenu._includeInsertGravityPointFunctionality)
            {
                // Added after the split group, so when the flag is false the help group follows
                // split directly.
                DocableMenuGroup gravityPointsGroup = new DocableMenuGroup();
                gravityPointsGroup.Definition.Text = Localization.GetString("globalCaptionGravityPoints");

                // Insert all points comes before insert one point, as in the ribbon drop-down.
                gravityPointsGroup.MenuItems.Add(insertGravityPointsItem);
                gravityPointsGroup.MenuItems.Add(insertOneGravityPointItem);

                root.MenuGroups.Add(gravityPointsGroup);
            }

            // Unlike the other items, help and about carry 16x16 icons taken from the add-in's
            // resources.
            DockableMenuItem cehelp = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cEHelp).FullName,
                Localization.GetString("commandEHelp"),
                addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cEHelp).FullName, Resources.icon_16x16_Help);

            DockableMenuItem ccAbout1 = new DockableMenuItem(typeof(NordeRix.Revit.SmartWalls.Commands.cAbout).FullName,
             Localization.GetString("commandAbout"),
             addInAssemblyPath, typeof(NordeRix.Revit.SmartWalls.Commands.cAbout).FullName, Resources.icon_16x16_about1);

            DocableMenuGroup ccAbout = new DocableMenuGroup();
            // This caption is a fixed string, not a Localization key, so it reads Help in every
            // language.
            ccAbout.Definition.Text = "Help";

            // Help comes before about within the last group.
            ccAbout.MenuItems.Add(cehelp);
            ccAbout.MenuItems.Add(ccAbout1);
            root.MenuGroups.Add(ccAbout);

            // The root holds four groups, or five when gravity points are included. The about item
            // has no ribbon counterpart, and the ribbon's update entry has no counterpart here.
            return root;
        }
    }
}
