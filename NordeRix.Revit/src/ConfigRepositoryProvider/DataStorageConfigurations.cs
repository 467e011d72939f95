namespace NordeRix.Revit.ConfigRepositoryProvider.Classes
{
    /// <summary>Where the Revit add-ins keep their configuration stores in the application data.</summary>
    public static class DataStorageConfigurations
    {
        public static string FolderName = "Configurations";
    }
}
