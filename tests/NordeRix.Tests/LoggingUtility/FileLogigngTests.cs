using System;
using System.IO;
using NordeRix.LoggingUtility;
using Xunit;

namespace NordeRix.Tests.LoggingUtility
{
    public class FileLogigngTests
    {
        [Fact]
        public void LinesGoToTheInitialisedLogFileWithTheirLevelAndException()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "log.txt");
            FileLogigng.InitLogger(path);

            FileLogigng.WriteLine("Split failed", new InvalidOperationException("no wall"));
            FileLogigng.WriteLine("Polygon failed", null, FileLogigng.LogLevel.Warning);

            string log = File.ReadAllText(path);
            Assert.Contains("Error: Split failed" + Environment.NewLine + "System.InvalidOperationException: no wall", log);
            Assert.Contains("Warning: Polygon failed" + Environment.NewLine, log);
        }
    }
}
