namespace NordeRix.Wpf.Styles {
    public class LightTheme : IThemeResources {
    }
}
