using System;
using System.IO;
using Android.App;
using XPAD.Survey;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The camera's calibration file (Config folder of the app) that a remote point reads before it aligns its photos.</summary>
    public class CameraCalibrationTests
    {
        [Fact]
        public void CalibrationWithOneOffset_LoadsTheGpsOffset()
        {
            string ssid = "DIRECT-cal" + Guid.NewGuid().ToString("N");
            string config = Path.Combine(XPAD.MainActivity.AppDataFolder, "Config");
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, ssid.Replace("DIRECT", "")),
                "<calibration><rotation_angles/><offset><h>0.125</h></offset></calibration>");

            bool ok = libphsInterface.GetCameraParameter(new Activity(), ssid, PhotoResolution.P_Default, 4000, 3000,
                out _, out _, out double offsetGps, out _);

            Assert.True(ok);
            Assert.Equal(0.125, offsetGps);
        }
    }
}
