using System.Windows.Forms;

namespace NordeRix.Utilities
{
    public static partial class MessageBoxUtilities
    {
        /// <summary>Shows the text with the icon, its kind as caption; topMost keeps it above other windows.</summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool topMost)
        {
            using (var owner = new Form { TopMost = topMost })
            {
                return MessageBox.Show(owner, message, icon.ToString(), MessageBoxButtons.OK, icon);
            }
        }
    }
}
