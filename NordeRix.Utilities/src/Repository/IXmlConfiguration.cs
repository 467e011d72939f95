namespace NordeRix.Repository.Configuration
{
    /// <summary>A named configuration kept in an XML store.</summary>
    public interface IXmlConfiguration
    {
        string ConfigurationName { get; set; }
        string GUID { get; set; }
        bool IsPedefinedConfig { get; set; }
    }
}
