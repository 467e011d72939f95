using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NordeRix.CommonControls.Models.Commands;

namespace NordeRix.Revit.SmartWalls.UI.ModelessMenu
{
    /// <summary>
    /// A button for each command, a line for each separator; a click hands the command to run. One
    /// window is open per menu GUID.
    /// </summary>
    public partial class ModelessMenuWindow : Window
    {
        private static readonly Dictionary<string, ModelessMenuWindow> OpenMenus = new Dictionary<string, ModelessMenuWindow>();

        public ModelessMenuWindow(string guid, IEnumerable<ActionCommand> commands, Action<ActionCommand> run)
        {
            InitializeComponent();
            OpenMenus[guid] = this;
            Closed += (sender, e) => OpenMenus.Remove(guid);
            foreach (ActionCommand command in commands)
            {
                if (command.IsSeparator)
                {
                    panelCommands.Children.Add(new Separator());
                    continue;
                }

                var content = new StackPanel { Orientation = Orientation.Horizontal };
                if (command.Image is UIElement image)
                {
                    content.Children.Add(image);
                }
                content.Children.Add(new TextBlock { Text = command.DisplayName, Margin = new Thickness(4, 0, 0, 0) });
                var button = new Button { Content = content, ToolTip = command.Tooltip, HorizontalContentAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 1, 0, 1) };
                button.Click += (sender, e) => run(command);
                panelCommands.Children.Add(button);
            }
        }

        /// <summary>Brings the open menu of the GUID to the front; false when none is open.</summary>
        public static bool ActivateOpenMenu(string guid)
        {
            if (!OpenMenus.TryGetValue(guid, out ModelessMenuWindow window))
            {
                return false;
            }
            window.Activate();
            return true;
        }
    }
}
