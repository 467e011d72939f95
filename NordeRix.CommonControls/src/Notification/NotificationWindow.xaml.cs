using System.Windows;

namespace NordeRix.CommonControls.Notification
{
    public partial class NotificationWindow : Window
    {
        public NotificationWindow()
        {
            // Applies the paired XAML layout; without this call the markup never loads.
            InitializeComponent();
        }
    }
}
