/*
 * Code-behind for a dialog window driven by HorizontalPlanesSelectionViewModel. The constructor
 * wires the window and view-model events before InitializeComponent. Ok and Select store a result
 * on the view model and ask it to close. The view model signals back through its Close event to
 * CloseView, which sets DialogResult and closes the window.
 */
using System;
using System.Windows;
using System.ComponentModel;
using NordeRix.Revit.SmartWalls.UI.ViewModels;
using NordeRix.Common.UI;
using NordeRix.Wpf.Preload;
using NordeRix.Utilities;
using NordeRix.Wpf.Extensions.Base;


namespace NordeRix.Revit.SmartWalls.UI.HorizontalSplitPlanesSelection
{
    public partial class HorizontalPlanesSelectionView
    {
        public HorizontalPlanesSelectionView(HorizontalPlanesSelectionViewModel vm)
        {
            // Setup failures are logged and swallowed, so the constructor never throws to its
            // caller.
            try
            {
                Preloader.Load();
                DataContext = vm;
                Closing += ViewClosing;
                Loaded += MainView_Loaded;
                vm.Close += CloseView;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                LoggingUtility.FileLogigng.WriteLine("Unexpected error:", ex, 1);
            }
        }
        void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            WindowStateSettingsHelper.SetFormLocationByMouse(this);
            ((HorizontalPlanesSelectionViewModel)DataContext).ViewLoaded();
            // Unsubscribing makes ViewLoaded run only on the first Loaded event.
            Loaded -= MainView_Loaded;
        }

        void ViewClosing(object sender, CancelEventArgs e)
        {
            var vm = (HorizontalPlanesSelectionViewModel)DataContext;
            // The view model can veto closing; the window then stays open.
            if (!vm.CanClose(null))
            {
                e.Cancel = true;
                return;
            }
            // Detaching first keeps a Close event raised by vm.CloseView from re-entering
            // CloseView while the window is already closing.
            vm.Close -= CloseView;
            vm.CloseView(true);
        }

        void OkClick(object sender, RoutedEventArgs e)
        {
            var vm = (HorizontalPlanesSelectionViewModel)DataContext;
            vm.VmResult = ViewModelResult.Ok;
            vm.CloseView(true);
        }

        void SelectClick(object sender, RoutedEventArgs e)
        {
            var vm = (HorizontalPlanesSelectionViewModel)DataContext;
            vm.VmResult = ViewModelResult.Select;
            vm.CloseView(true);
        }

        void CloseView(bool b)
        {
            // Setting DialogResult is only valid for a window shown with ShowDialog.
            DialogResult = b;
            ((HorizontalPlanesSelectionViewModel)DataContext).Close -= CloseView;
            Close();
        }
    }
}
