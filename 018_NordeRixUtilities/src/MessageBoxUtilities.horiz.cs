using System.Windows.Forms;

namespace NordeRix.Utilities
{
    public static partial class MessageBoxUtilities
    {
        /// <summary>As ShowMessage1; with showInTaskbar the owner shows in the taskbar.</summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool topMost, bool showInTaskbar)
        {
            using (var owner = new Form { TopMost = topMost, ShowInTaskbar = showInTaskbar })
            {
                return MessageBox.Show(owner, message, icon.ToString(), MessageBoxButtons.OK, icon);
            }
        }
    }
}
