namespace NordeRix.Wpf.Styles {
    /// <summary>
    /// A set of style resources: the common one or one per theme (see AvailableThemeResources).
    /// </summary>
    public interface IThemeResources {
    }
}
