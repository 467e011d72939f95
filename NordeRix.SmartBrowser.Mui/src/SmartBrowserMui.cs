/*
 * Forwards localization calls to Ac.Mui.Localization, resolving strings against this assembly.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace NordeRix.SmartBrowser.Mui
{
    public static class SmartBrowserMui
    {
        /// <summary>
        /// Prevents inlining into other assemblies' callers, where GetExecutingAssembly could
        /// return the caller's assembly instead.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public static string GetString( string mlCode, string defaultValue = "" )
            => Ac.Mui.Localization.GetString( System.Reflection.Assembly.GetExecutingAssembly(), mlCode,
                                              defaultValue );

        public static void SetControlsText( System.Windows.Forms.Control container )
            => Ac.Mui.Localization.SetControlsText( container );
    }
}
