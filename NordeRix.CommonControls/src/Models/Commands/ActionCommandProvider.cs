using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace NordeRix.CommonControls.Models.Commands
{
    /// <summary>
    /// The entries of a command menu, in the order they are added.
    /// </summary>
    public class ActionCommandProvider
    {
        public List<ActionCommand> Commands { get; } = new List<ActionCommand>();

        public void AddCommand(string name, string displayName, string tooltip, object image, Action<ExternalCommandData> action)
        {
            Commands.Add(new ActionCommand { Name = name, DisplayName = displayName, Tooltip = tooltip, Image = image, Action = action });
        }

        public void AddSeparator()
        {
            Commands.Add(new ActionCommand { IsSeparator = true });
        }
    }
}
