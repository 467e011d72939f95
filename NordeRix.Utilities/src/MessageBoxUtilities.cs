using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ac.Mui;

namespace NordeRix.Utilities
{
    public static class MessageBoxUtilities
    {
        /// <summary>Shows the text with the icon, its kind as caption; topMost keeps it above other windows.</summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool topMost) => ShowMessage1(message, icon, topMost, true);

        /// <summary>As ShowMessage1; with showInTaskbar the owner shows in the taskbar.</summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool topMost, bool showInTaskbar)
        {
            using (var owner = new Form { TopMost = topMost, ShowInTaskbar = showInTaskbar })
            {
                return MessageBox.Show(owner, message, icon.ToString(), MessageBoxButtons.OK, icon);
            }
        }

        /// <summary>Shows the text of the key in the caller's resources, above other windows.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DialogResult ShowMessage(string key, MessageBoxIcon icon) => ShowMessage1(Localization.GetString(Assembly.GetCallingAssembly(), key, key), icon, true);
    }
}
