using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The surface properties screen: what it leaves in the surface that the surface list handed over.</summary>
    [Collection("AppHost")]
    public class SurfacePropertiesTests
    {
        [Fact]
        public void AnEmptyNameRefused_ThenCancel_KeepsTheSurfaceName()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            var surface = new XPAD.Surfaces.TSurface(doc, "S1") { Label = "S1" };
            doc.ListSurfaceProperties = new List<XPAD.Surfaces.TSurface> { surface };
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.Start(typeof(XPAD.Surfaces.dlgSurfaceProp));

            // Confirm (HLP_BACK, bar position 1) with the name cleared is refused; the message is closed, then Cancel.
            foreach (var line in new[] { "type dlgSurfPropPanelName  ", "tap HLP_BACK", "press neutral", "tap #1" })
                host.Do(line);

            Assert.Equal("S1", surface.Label);
        }
    }
}
