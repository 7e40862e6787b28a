/*
 * Checks LanguageManager string loading and language listing against the TestStrings files. Each
 * test re-initialises the static manager. Sharing the LanguageFiles collection keeps xUnit from
 * running these tests in parallel.
 */
using System.Reflection;
using MIRITIA;
using Xunit;

namespace Surveying.Tests.Core
{
    // The language files of these tests are embedded in the test assembly under the base name
    // TestStrings (see Surveying.Tests.csproj).
    [Collection("LanguageFiles")]
    public class LanguageManagerTests
    {
        static readonly Assembly Files = typeof(LanguageManagerTests).Assembly;

        [Fact]
        public void LoadsTheFormsOfTheChosenLanguageAndFallsBackToEnglish()
        {
            LanguageManager.InitializeLanguageManager(Files, "TestStrings", "it");
            // The Italian file has only the Splash form. Form 7 is empty there, and GetLastStrings
            // reflects that last, empty load.
            Assert.Equal(new[] { "Avvio" }, LanguageManager.LoadStrings("Splash"));
            Assert.Empty(LanguageManager.LoadStrings(7));
            Assert.Empty(LanguageManager.GetLastStrings());

            // An unknown language id falls back to English, which has both forms; the second
            // Splash string keeps its line break.
            LanguageManager.InitializeLanguageManager(Files, "TestStrings", "xx");
            Assert.Equal(new[] { "Starting", "Line one\nLine two" }, LanguageManager.LoadStrings("Splash"));
            Assert.Equal(new[] { "Seven" }, LanguageManager.LoadStrings(7));
            Assert.Equal(new[] { "Seven" }, LanguageManager.GetLastStrings());
        }

        [Fact]
        public void ListsTheLanguagesThatHaveAFile()
        {
            LanguageManager.InitializeLanguageManager(Files, "TestStrings", "en");
            string[] names = null, ids = null;
            int index;
            // Only languages with a file are listed, English then Italian, and index gives the
            // position of the requested Italian, 1.
            LanguageManager.GetLanguagesList(ref names, ref ids, LanguageManager.LANGUAGE_ITALIAN, out index);
            Assert.Equal(new[] { LanguageManager.LanguageEnglish, LanguageManager.LanguageItalian }, names);
            Assert.Equal(new[] { "en", "it" }, ids);
            Assert.Equal(1, index);
        }
    }
}
