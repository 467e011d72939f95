using System.Windows.Controls;

namespace NordeRix.TreeListViewControl
{
    /// <summary>
    /// Tree whose rows show columns like a list view.
    /// </summary>
    public class TreeListViewCustom : TreeView
    {
        /// <summary>
        /// Behaviour of the tree's text fields; the preloader creates one so its assembly is loaded early.
        /// </summary>
        public class TextChangedBehavior
        {
        }
    }
}
