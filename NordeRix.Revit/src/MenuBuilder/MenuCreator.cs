using System.Linq;
using Autodesk.Revit.UI;

namespace NordeRix.Revit.MenuBuilder
{
    public static class MenuCreator
    {
        /// <summary>
        /// Builds the panel and its items on the tab, creating the tab when it is missing. A panel
        /// or item built before under the same name is taken again, so the ribbon can be rebuilt.
        /// </summary>
        public static void Create(UIControlledApplication application, Panel panel, string tabName)
        {
            try
            {
                application.CreateRibbonTab(tabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // the tab exists already
            }
            panel.CreatedPanel = application.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == panel.Name)
                ?? application.CreateRibbonPanel(tabName, panel.Name);

            foreach (Item item in panel.Items)
            {
                if (item is Separator)
                {
                    panel.CreatedPanel.AddSeparator();
                    continue;
                }
                RibbonItem created = panel.CreatedPanel.GetItems().FirstOrDefault(i => i.Name == item.Id)
                    ?? panel.CreatedPanel.AddItem(item is Command command ? (RibbonItemData)ButtonData(command) : Data(new PulldownButtonData(item.Id, item.Text), item));
                if (item is DropDownButton dropDown)
                {
                    dropDown.CreatedButton = (PulldownButton)created;
                    foreach (Item subItem in dropDown.Items)
                    {
                        if (subItem is Command subCommand)
                        {
                            if (dropDown.CreatedButton.GetItems().All(i => i.Name != subCommand.Id))
                            {
                                dropDown.CreatedButton.AddPushButton(ButtonData(subCommand));
                            }
                        }
                        else
                        {
                            dropDown.CreatedButton.AddSeparator();
                        }
                    }
                }
            }
        }

        private static PushButtonData ButtonData(Command command)
        {
            return Data(new PushButtonData(command.Id, command.Text, command.AssemblyPath, command.ClassName), command);
        }

        private static T Data<T>(T data, Item item) where T : RibbonItemData
        {
            data.ToolTip = item.ToolTip;
            data.Image = item.Image;
            data.LargeImage = item.Image;
            return data;
        }
    }
}
