using System.Windows.Forms;
using Ac.Mui;

namespace NordeRix.Utilities
{
    public static partial class MessageBoxUtilities
    {
        /// <summary>Shows the localized text of the key, above other windows.</summary>
        public static DialogResult ShowMessage(string key, MessageBoxIcon icon) => ShowMessage1(Localization.GetString(key), icon, true);
    }
}
