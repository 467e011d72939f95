using Ac.Mui;
using Xunit;

namespace NordeRix.Tests.AcMui
{
    [Collection("Localization")]
    public class LocalizationTests
    {
        [Fact]
        public void GetString_ReadsTheKeyInTheCurrentLanguageAndFallsBackToTheDefault()
        {
            try
            {
                Localization.Language = "en";
                Assert.Equal("Cancel", Localization.GetString("buttonCancel"));
                Assert.Equal("Wall 3 of 7", Localization.GetString("messageWallOf", 3, 7));
                Localization.Language = "de";
                Assert.Equal("Abbrechen", Localization.GetString("buttonCancel", "x"));
                Assert.Equal("fallback", Localization.GetString("noSuchKey", "fallback"));
                Assert.Equal("noSuchKey", Localization.GetString("noSuchKey"));
            }
            finally
            {
                Localization.Language = "en";
            }
        }
    }
}
