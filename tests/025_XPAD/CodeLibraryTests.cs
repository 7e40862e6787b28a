/*
 * Checks the survey code library read from an XML file under a temporary folder. Codes come out
 * sorted by name, and their layer names are matched against a page entry list. An unknown line
 * type falls back to the base index, and quick codes fill a fixed set of ten slots. A code lacking
 * attributes is skipped without stopping the load, and deleting a different library must not move
 * where saves go. Each test lays out the folder from SurveyCodes.SURVCODES_PATH and passes the
 * library name without its extension.
 */
using System.IO;
using Surveying;
using Xunit;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The survey code library read from its file (SurveyCodes): codes, their layers and line types, quick codes.</summary>
    public class CodeLibraryTests
    {
        [Fact]
        public void LibraryFile_GivesSortedCodes_WithTheirLayerAndQuickCodes()
        {
            string dir = Path.Combine(Path.GetTempPath(), "codes" + System.Guid.NewGuid().ToString("N"));
            // The library folder is joined with a backslash, and "roads.xml" is written inside it.
            // The constructor then finds that file from dir and the name "roads".
            Directory.CreateDirectory(dir + '\\' + SurveyCodes.SURVCODES_PATH);
            File.WriteAllText(dir + '\\' + SurveyCodes.SURVCODES_PATH + "roads.xml",
                "<LIB><CODE NAME=\"WALL\" DESC=\"Wall\" CODETYPE=\"0\" SYMBOL=\"2\" SYMBOLSIZE=\"1.5\" LAYER=\"walls\" COLOR=\"3\" LINETYPE=\"NONE\" LASTUSED=\"42\"/>" +
                "<CODE NAME=\"FENCE\" DESC=\"Fence\" CODETYPE=\"0\" SYMBOL=\"3\" SYMBOLSIZE=\"2.5\" LAYER=\"x\" COLOR=\"5\" LINETYPE=\"NONE\"/>" +
                "<QUICKCODE INDEX=\"2\" NAME=\"WALL\"/><QUICKCODE INDEX=\"12\" NAME=\"FENCE\"/></LIB>");
            // The file's layer "walls" matches the entry "Walls" at index 1 regardless of case.
            // FENCE's layer "x" matches no entry.
            var layers = new PageEntryList();
            layers.Add(new PageEntry { Name = "0" });
            layers.Add(new PageEntry { Name = "Walls" });

            var codes = new SurveyCodes(null, dir, "roads", layers, new LayerList());

            // FENCE comes first although WALL is first in the file.
            Assert.Equal(new[] { "FENCE", "WALL" }, codes.CodesList.ConvertAll(c => c.Code));
            SurveyCode wall;
            Assert.True(codes.FindCode("WALL", null, out wall));
            Assert.Equal("Wall", wall.Description);
            Assert.Equal(1.5f, wall.SymbolSize);
            Assert.Equal(1, wall.LayerID);          // the layer found by name in any case
            // After sorting, CodesList[0] is FENCE, whose layer was not found, so its layer id is
            // -1.
            Assert.Equal(-1, codes.CodesList[0].LayerID);
            Assert.Equal(LayerList.BaseIndex, wall.LinetypeID); // an unknown line type falls back
            Assert.Equal(42, wall.LastUsedDateTime);
            // Assert.Same shows the slot holds the very object FindCode returned. The count stays
            // at ten after the out-of-range quick code.
            Assert.Same(wall, codes.QuickCodes[2]);   // a quick code index past the ten slots is ignored
            Assert.Equal(10, codes.QuickCodes.Count);
        }

        [Fact]
        public void ACodeLackingAnAttribute_IsSkipped_TheCodesAndQuickCodesAfterItStillLoad()
        {
            string dir = Path.Combine(Path.GetTempPath(), "codes" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir + '\\' + SurveyCodes.SURVCODES_PATH);
            File.WriteAllText(dir + '\\' + SurveyCodes.SURVCODES_PATH + "roads.xml",
                "<LIB><CODE NAME=\"WALL\" DESC=\"Wall\" CODETYPE=\"0\" SYMBOL=\"2\" SYMBOLSIZE=\"1\" LAYER=\"\" COLOR=\"3\" LINETYPE=\"\"/>" +
                "<CODE NAME=\"TREE\" CODETYPE=\"0\"/>" +
                "<CODE NAME=\"FENCE\" DESC=\"Fence\" CODETYPE=\"0\" SYMBOL=\"3\" SYMBOLSIZE=\"1\" LAYER=\"\" COLOR=\"5\" LINETYPE=\"\"/>" +
                "<QUICKCODE INDEX=\"1\" NAME=\"FENCE\"/></LIB>");

            var codes = new SurveyCodes(null, dir, "roads", new PageEntryList(), new LayerList());

            Assert.Equal(new[] { "FENCE", "WALL" }, codes.CodesList.ConvertAll(c => c.Code));
            Assert.Equal("FENCE", codes.QuickCodes[1].Code);
        }

        [Fact]
        public void DeletingAnotherLibrary_LeavesSavesGoingToTheLoadedOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), "codes" + System.Guid.NewGuid().ToString("N"));
            string lib = dir + '\\' + SurveyCodes.SURVCODES_PATH;
            Directory.CreateDirectory(lib);
            // Both files hold only an empty root, so the loaded library starts with no codes.
            File.WriteAllText(lib + "roads.xml", "<CODES/>");
            File.WriteAllText(lib + "old.xml", "<CODES/>");
            var codes = new SurveyCodes(null, dir, "roads", new PageEntryList(), new LayerList());

            // The later save is checked to land in roads.xml, so deleting "old" must leave the
            // loaded library as the save target.
            codes.DeleteLibrary("old");
            codes.CodesList.Add(new SurveyCode { Code = "FENCE" });
            codes.SaveSurveyCodes();

            Assert.False(File.Exists(lib + "old.xml"));
            Assert.Contains("FENCE", File.ReadAllText(lib + "roads.xml"));
        }
    }
}
