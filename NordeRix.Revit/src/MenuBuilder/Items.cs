using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.UI;

namespace NordeRix.Revit.MenuBuilder
{
    /// <summary>An entry of a ribbon panel or drop-down, described before it is built.</summary>
    public abstract class Item
    {
        public string Id { get; protected set; }
        public string Text { get; protected set; }
        public string ToolTip { get; set; }
        public Image Image { get; set; }
    }

    public class Separator : Item
    {
    }

    /// <summary>A button running the command class from the assembly.</summary>
    public class Command : Item
    {
        public Command(string id, string text, string assemblyPath, string className, Image icon = null)
        {
            Id = id;
            Text = text;
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = icon;
        }

        public string AssemblyPath { get; }
        public string ClassName { get; }
    }

    public class DropDownButton : Item
    {
        public DropDownButton(string id, string name)
        {
            Id = id;
            Text = name;
        }

        public List<Item> Items { get; } = new List<Item>();

        /// <summary>The host's pull-down, once MenuCreator.Create has built it.</summary>
        public PulldownButton CreatedButton { get; set; }
    }

    public class Panel
    {
        public Panel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
        public List<Item> Items { get; } = new List<Item>();

        /// <summary>The host's panel, once MenuCreator.Create has built it.</summary>
        public RibbonPanel CreatedPanel { get; set; }
    }
}
