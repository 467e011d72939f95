using System.IO;

namespace NordeRix.Utilities.AppDomainUtils
{
    public static partial class ApplicationData
    {
        public enum FileExistsAction
        {
            /// <summary>An existing file is kept and written on.</summary>
            Subscribe,
        }

        /// <summary>The file's path in the configuration folder, which is created when missing.</summary>
        public static string GetFileName(string fileName, FileExistsAction fileExistsAction)
        {
            Directory.CreateDirectory(FolderPath);
            return Path.Combine(FolderPath, fileName);
        }
    }
}
