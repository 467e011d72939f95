using NordeRix.HelpWindow.ToolTipModlessWindow;
using NordeRix.Wpf.Preload;
using System.Windows;
using System.Windows.Controls;

namespace NordeRix.CommonControls.LoadFamilies
{
    /// <summary>
    /// Логика взаимодействия для LoadFamiliesWindow.xaml
    /// </summary>
    public partial class LoadFamiliesWindow 
    {
        /// <summary>
        /// Preloader.Load runs before InitializeComponent, so whatever it prepares is in place
        /// before the XAML is loaded.
        /// </summary>
        public LoadFamiliesWindow() 
        {
            Preloader.Load();
            InitializeComponent();
        }
    }
}
