namespace Ac.AppApi.Components
{
    /// <summary>A package as it is installed: its name and the folder it sits in.</summary>
    public class InstalledPackage
    {
        public InstalledPackage(string name, string location)
        {
            Name = name;
            Location = location;
        }

        public string Name { get; }

        public string Location { get; }
    }

    /// <summary>A component as it is installed: the folder of its family library.</summary>
    public class InstalledComponent
    {
        public InstalledComponent(string libraryLocation)
        {
            LibraryLocation = libraryLocation;
        }

        public string LibraryLocation { get; }
    }
}
