/*
 * Checks that renaming an exported DXF also renames its "(sketches)" folder and rewrites the image
 * links written inside the file.
 */
using System.IO;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The DXF export's sketches folder, renamed with the file by the share screen.</summary>
    public class DXFExportSketchesTests
    {
        [Fact]
        public void RenamedDXF_TakesItsSketchesFolderAndLinks()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dxfsk" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "tmp(sketches)"));
            File.WriteAllText(Path.Combine(dir, "tmp(sketches)", "s1.jpg"), "");
            string site = Path.Combine(dir, "site.dxf");
            File.WriteAllText(site, "tmp(sketches)/s1.jpg\n");

            bool zip = false;
            // tmp.dxf itself is never written; only its sketches folder exists, and site.dxf
            // already links into that folder under the old name. zip is passed by reference and
            // starts false.
            XPAD.ImportExport.ExportDXFActivity.RefreshDxfSketches(Path.Combine(dir, "tmp.dxf"), site, ref zip);

            Assert.True(File.Exists(Path.Combine(dir, "site(sketches)", "s1.jpg")));
            Assert.Contains("site(sketches)/s1.jpg", File.ReadAllText(site));
        }
    }
}
