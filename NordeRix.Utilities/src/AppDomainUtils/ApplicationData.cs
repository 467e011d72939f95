using System;
using System.IO;
using System.Xml.Serialization;

namespace NordeRix.Utilities.AppDomainUtils
{
    /// <summary>
    /// The user's configuration files, kept as XML in the NordeRix folder of the roaming
    /// application data.
    /// </summary>
    public static class ApplicationData
    {
        public enum FileExistsAction
        {
            /// <summary>An existing file is kept and written on.</summary>
            Subscribe,
        }

        public static string FolderPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NordeRix");

        /// <summary>
        /// The object stored in the file, or null when the file is missing or unreadable.
        /// </summary>
        public static object DeserializeXml(Type type, string fileName)
        {
            string path = Path.Combine(FolderPath, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void SerializeXml(object value, string fileName)
        {
            Directory.CreateDirectory(FolderPath);
            using (var stream = File.Create(Path.Combine(FolderPath, fileName)))
            {
                new XmlSerializer(value.GetType()).Serialize(stream, value);
            }
        }

        /// <summary>The file's path in the configuration folder, which is created when missing.</summary>
        public static string GetFileName(string fileName, FileExistsAction fileExistsAction)
        {
            Directory.CreateDirectory(FolderPath);
            return Path.Combine(FolderPath, fileName);
        }
    }
}
