using System.IO;
using MIRITIA.Components.UI;
using Xunit;

namespace Surveying.Tests.App
{
    // The host gives every library's Resource fields the app's ids, so these tests run alone, after the others.
    [CollectionDefinition("AppHost", DisableParallelization = true)]
    public class AppHostCollection { }

    /// <summary>A screen behind the main screen that reads its texts by resource fields, with the app's language file.</summary>
    [Collection("AppHost")]
    public class LanguageFormTests
    {
        [Fact]
        public void TheAutomaticMeasureScreenOpensWithItsFourModes()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.Survey = new XPAD.Survey.SurveyDocument(doc, "job");
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);

            var screen = host.Start(typeof(XPAD.AutoSettingsActivity));

            var modes = (PanelComboInput)screen.FindViewById(XPAD.Resource.Id.inputAutoMode);
            Assert.Equal(4, modes.ComboComponent.Items.Length);
        }
    }
}
