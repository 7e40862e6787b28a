using System.IO;
using System.Reflection;
using MIRITIA.Components.UI;
using XPAD.Survey;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The point screen's coordinates page, as the system makes it again (after a rotation) through its empty constructor.</summary>
    [Collection("AppHost")]
    public class TopoPointTests
    {
        [Fact]
        public void CoordinatesPageMadeAgainByTheSystem_ShowsThePoint()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            // The screen's OnCreate stops on hidden values, so its fields are set as OnCreate sets them.
            var screen = new TopoPointActivity();
            Set(screen, "Document", doc);
            Set(screen, "CurrentPoint", new TTopoPoint { PointName = "P7" });
            Set(screen, "Strings", new string[100]);
            var page = new TopoPoint_Page1Fragment();

            screen.SupportFragmentManager.BeginTransaction().Add(page, "coordinates").Commit();

            Assert.Equal("P7", page.View.FindViewById<PanelTextInput>(XPAD.Resource.Id.panelTextInput).EditComponent.Text);
            Assert.Same(page, typeof(TopoPointActivity).GetField("Page1Fragment", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen));
        }

        static void Set(object o, string field, object value) =>
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }
}
