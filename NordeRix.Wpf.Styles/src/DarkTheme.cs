namespace NordeRix.Wpf.Styles {
    public class DarkTheme : IThemeResources {
    }
}
