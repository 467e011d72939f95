using System;
using Autodesk.Revit.UI;

namespace NordeRix.CommonControls.Models.Commands
{
    /// <summary>
    /// One entry of a command menu: the action it runs with the Revit application, or a separator
    /// between groups of entries.
    /// </summary>
    public class ActionCommand
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Tooltip { get; set; }

        /// <summary>
        /// The entry's icon, a WPF image; held as an object so the entries are built where WPF
        /// does not run.
        /// </summary>
        public object Image { get; set; }

        public Action<ExternalCommandData> Action { get; set; }

        public bool IsSeparator { get; set; }
    }
}
