namespace NordeRix.Wpf.Styles {
    public enum ThemeType {
        Light,
        Dark
    }
}
