// Stand-in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI): not Autodesk code. A plain, working
// replacement so the project's code can run without Revit; see README.md.
// The ribbon is not shown; tabs, panels and buttons are recorded so they can be listed. Images are
// kept as objects (WPF image sources in Revit), so the ribbon loads where WPF does not run.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType
    {
        None = 0,
        Url = 1,
    }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; set; }
        public string HelpPath { get; set; }
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public object Image { get; set; }
        public object LargeImage { get; set; }
        internal ContextualHelp Help { get; private set; }
        public void SetContextualHelp(ContextualHelp contextualHelp) => Help = contextualHelp;
    }

    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
    }

    public class PulldownButtonData : RibbonItemData
    {
        public PulldownButtonData(string name, string text) : base(name, text)
        {
        }
    }

    public abstract class RibbonItem
    {
        private ContextualHelp _help;

        protected RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            ToolTip = data.ToolTip;
            Image = data.Image;
            LargeImage = data.LargeImage;
            _help = data.Help;
        }

        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public object Image { get; set; }
        public object LargeImage { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public void SetContextualHelp(ContextualHelp contextualHelp) => _help = contextualHelp;
        public ContextualHelp GetContextualHelp() => _help;
    }

    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class PulldownButton : RibbonItem
    {
        private readonly List<PushButton> _items = new List<PushButton>();

        internal PulldownButton(PulldownButtonData data) : base(data)
        {
        }

        public PushButton AddPushButton(PushButtonData buttonData) => Ribbon.Add(_items, new PushButton(buttonData), i => i.Name);

        /// <summary>Separators are not recorded: GetItems lists the buttons only.</summary>
        public void AddSeparator()
        {
        }

        public IList<PushButton> GetItems() => _items.ToList();
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
            Title = name;
        }

        public string Name { get; }
        public string Title { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;

        public RibbonItem AddItem(RibbonItemData itemData) =>
            Ribbon.Add(_items, itemData is PushButtonData push ? new PushButton(push) : (RibbonItem)new PulldownButton((PulldownButtonData)itemData), i => i.Name);

        /// <summary>Separators are not recorded: GetItems lists the items only.</summary>
        public void AddSeparator()
        {
        }

        public IList<RibbonItem> GetItems() => _items.ToList();
    }

    internal static class Ribbon
    {
        internal static T Add<T>(List<T> items, T item, Func<T, string> name)
        {
            if (items.Any(i => name(i) == name(item)))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("An item of this name exists already.");
            }
            items.Add(item);
            return item;
        }
    }

    /// <summary>The application while add-ins start; the ribbon tabs and panels they create are kept.</summary>
    public class UIControlledApplication
    {
        private const string AddInsTab = "Add-Ins";
        private readonly Dictionary<string, List<RibbonPanel>> _tabs = new Dictionary<string, List<RibbonPanel>> { { AddInsTab, new List<RibbonPanel>() } };

        public UIControlledApplication(Application application)
        {
            ControlledApplication = new ControlledApplication(application);
        }

        public ControlledApplication ControlledApplication { get; }

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrEmpty(tabName) || _tabs.ContainsKey(tabName))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The tab name is empty or a tab of this name exists already.");
            }
            _tabs[tabName] = new List<RibbonPanel>();
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(AddInsTab, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => Ribbon.Add(Panels(tabName), new RibbonPanel(panelName), p => p.Name);

        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels(AddInsTab);

        public List<RibbonPanel> GetRibbonPanels(string tabName) => Panels(tabName).ToList();

        /// <summary>The stand-in's own listing: the names of the ribbon tabs, "Add-Ins" first.</summary>
        public IList<string> GetRibbonTabNames() => _tabs.Keys.ToList();

        private List<RibbonPanel> Panels(string tabName) =>
            _tabs.TryGetValue(tabName, out List<RibbonPanel> panels) ? panels : throw new Autodesk.Revit.Exceptions.ArgumentException("The tab does not exist.");
    }
}
