using System.Windows.Forms;

namespace NordeRix.ProgressBar
{
    /// <summary>
    /// A small window telling what a long operation is doing, with a cancel button the
    /// operation can offer and then ask about.
    /// </summary>
    public static class Progress
    {
        private static Form _window;
        private static Label _status;
        private static Label _comment;
        private static Button _cancel;

        public static bool WasTerminatedByUser { get; private set; }

        public static void Show(string message, bool topMost = false)
        {
            Hide(true);
            WasTerminatedByUser = false;
            _window = new Form { Text = message, TopMost = topMost, Width = 420, Height = 150, FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = false };
            _comment = new Label { Dock = DockStyle.Top, Height = 30 };
            _status = new Label { Dock = DockStyle.Top, Height = 30 };
            _cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Visible = false };
            _cancel.Click += (sender, e) => WasTerminatedByUser = true;
            _window.Controls.AddRange(new Control[] { _cancel, _comment, _status });
            _window.Show();
            Application.DoEvents();
        }

        public static void ShowCancelButton() => Update(() => _cancel.Visible = true);

        public static void SetStatus(string status) => Update(() => _status.Text = status);

        public static void SetComment(string comment) => Update(() => _comment.Text = comment);

        /// <summary>
        /// Hides the window; with close it is closed for good, otherwise the next update shows it
        /// again.
        /// </summary>
        public static void Hide(bool close = false)
        {
            if (_window == null)
            {
                return;
            }
            if (close)
            {
                _window.Close();
                _window.Dispose();
                _window = null;
            }
            else
            {
                _window.Hide();
            }
        }

        private static void Update(System.Action change)
        {
            if (_window == null)
            {
                return;
            }
            change();
            _window.Visible = true;
            Application.DoEvents();
        }
    }
}
