namespace NordeRix.Wpf.Styles {
    public class CommonTheme : IThemeResources {
    }
}
