using System.Windows;
using NordeRix.Wpf.Extensions.Base;
using NordeRix.Wpf.Preload;

namespace NordeRix.BimTreeCore.UI.Grouping
{
    /// <summary>
    ///     Interaction logic for SimpleSelectItemsMainWindow.xaml
    /// </summary>
    public partial class SimpleSelectItemsMainWindow
    {
        public SimpleSelectItemsMainWindow()
        {
            // Preloader.Load is called ahead of InitializeComponent, which parses the XAML.
            Preloader.Load();
            // Handlers are attached before the XAML loads. Both cast DataContext to ViewModelBase,
            // so it must be one by load and close time.
            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((ViewModelBase)DataContext).ViewLoaded();
            // Detached after the first run so ViewLoaded is called only once, even if Loaded fires
            // again.
            Loaded -= MainView_Loaded;

        }

        /// <summary>
        ///     Called when view is closing, asking viewmodel if it can close. If it can, view is closed, otherwise close event is
        ///     canceled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var vm = (ViewModelBase)DataContext;
            if (vm.CanClose())
            {
                // Detached first so that if the view model raises Close here, CloseView is not
                // re-entered while this window is already closing.
                vm.Close -= CloseView;
                vm.CloseView(true);
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        ///     Called after viewmodel asks view to close
        /// </summary>
        /// <param name="result"></param>
        public void CloseView(bool result)
        {
            // Setting DialogResult works only on a window shown with ShowDialog.
            DialogResult = result;
            ((ViewModelBase)DataContext).Close -= CloseView; // unsubscribe before closing
            Close();
        }

    }
}
