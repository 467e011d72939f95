/*
 * Holds a shared common resource set and a theme-type lookup, both filled with light and dark
 * themes when constructed.
 */
using System.Collections.Generic;

namespace NordeRix.Wpf.Styles {
    internal class AvailableThemeResources {
        public IThemeResources CommonResources { get; set; }
        public Dictionary<ThemeType, IThemeResources> ThemesResources { get; set; } = new Dictionary<ThemeType, IThemeResources>( );

        public AvailableThemeResources( ) {
            CommonResources = new CommonTheme( );
            // Dictionary.Add throws on a duplicate key, so each ThemeType can be registered only
            // once.
            ThemesResources.Add( ThemeType.Light, new LightTheme( ) );
            ThemesResources.Add( ThemeType.Dark, new DarkTheme( ) );
        }
    }
}
