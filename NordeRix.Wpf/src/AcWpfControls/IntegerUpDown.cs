using System.Windows.Controls;

namespace Ac.WpfControls
{
    /// <summary>
    /// Up-down field for whole numbers; the preloader creates one so its assembly is loaded early.
    /// </summary>
    public class IntegerUpDown : Control
    {
    }
}
