/*
 * Checks small helpers in MIRITIA.Core: folder zipping, name numbering and AutoCAD-style names,
 * dimension strings, pixel-to-dp conversion, and the azimuth from gravity and magnetic vectors.
 * The zip test works in a unique temporary folder and removes the folder and its zip in a finally
 * block.
 */
using System;
using System.IO;
using System.IO.Compression;
using Android.Util;
using MIRITIA.Core;
using Xunit;

namespace Surveying.Tests.Core
{
    public class UtilsTests
    {
        [Fact]
        public void ZipFolder_WritesEveryFile_AndOverALargerZipOnlyTheNewOnes()
        {
            // A Guid in the "N" format makes the folder name unique, so parallel runs do not
            // collide.
            string dir = Path.Combine(Path.GetTempPath(), "zip" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "alpha");
            File.WriteAllBytes(Path.Combine(dir, "b.bin"), new byte[5000]);
            // The zip sits beside the folder rather than inside it, so it is not zipped into
            // itself.
            string zip = dir + ".zip";
            try
            {
                Assert.True(Utils.ZipFolder(dir, zip));
                using var archive = ZipFile.OpenRead(zip);
                Assert.Equal(2, archive.Entries.Count);
                using var reader = new StreamReader(archive.GetEntry("a.txt").Open());
                Assert.Equal("alpha", reader.ReadToEnd());
                Assert.Equal(5000, archive.GetEntry("b.bin").Length);
                // Closes the first archive before ZipFolder rewrites the same path. The using
                // declaration disposes it again at the end of the block.
                archive.Dispose();

                // Zipped again over the larger zip, the zip holds only the files there now.
                File.Delete(Path.Combine(dir, "b.bin"));
                Assert.True(Utils.ZipFolder(dir, zip));
                using var again = ZipFile.OpenRead(zip);
                // Assert.Single returns the only entry, whose name is then checked.
                Assert.Equal("a.txt", Assert.Single(again.Entries).Name);
            }
            finally
            {
                Directory.Delete(dir, true);
                File.Delete(zip);
            }
        }

        [Fact]
        public void Names_NextNumberAndAcadForms()
        {
            // The number keeps its width, 009 becoming 010. A carry widens it (99 to 100), and a
            // name with no number gets 1.
            Assert.Equal("File010", Common.GetNextName("File009"));
            Assert.Equal("File100", Common.GetNextName("File99"));
            Assert.Equal("File1", Common.GetNextName("File"));
            // The space and the dot each become an underscore.
            Assert.Equal("A_B_C", Utils.CorrectACADName("A B.C"));
            // The text is upper-cased, the space becomes an underscore and the \U+00E0 escape
            // becomes the character it names.
            Assert.Equal("LAYER_àB", Utils.StringToACADName(@"layer \U+00E0b"));
        }

        [Fact]
        public void Dimensions_UnitsAndErrors()
        {
            // At 254 dpi there are 10 pixels per millimetre (254 / 25.4).
            var metrics = new DisplayMetrics { Density = 2f, Xdpi = 254f };
            // 12dp times a density of 2 gives 24 pixels.
            Assert.Equal(24, DimensionConverter.stringToDimensionPixelSize("12dp", metrics));
            Assert.Equal(10f, DimensionConverter.stringToDimension("1 mm", metrics), 4);
            // A positive fractional size still gives one whole pixel.
            Assert.Equal(1, DimensionConverter.stringToDimensionPixelSize("0.1px", metrics));
            // An unknown unit throws Java's NumberFormatException rather than returning a value.
            Assert.Throws<Java.Lang.NumberFormatException>(() => DimensionConverter.stringToDimension("3em", metrics));
            Assert.Equal(1, Graphics.PixelToDP(Android.App.Application.Context, 1));
        }

        [Fact]
        public void SensorAzimuth_FromGravityAndField()
        {
            var sensor = new SensorUtils(Android.App.Application.Context);
            // Gravity along +Z means the device lies flat. The field (0,30,-40) has its horizontal
            // part along the device's Y axis, so the azimuth is 0.
            sensor.Accelerometer = new float[] { 0, 0, 9.81f };
            sensor.Geomagnetic = new float[] { 0, 30, -40 };
            Assert.Equal(0, sensor.Azimuth, 4);
            // The field along the device's X axis: the device's top points west.
            sensor.Geomagnetic = new float[] { 30, 0, -40 };
            Assert.Equal(3 * Math.PI / 2, sensor.Azimuth, 4);
        }
    }
}
