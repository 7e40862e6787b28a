using System.IO;
using System.Reflection;
using Android.App;
using Android.Content;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The GNSS survey screen (XPAD.Survey.GPSSurvey) and the sub-screens it starts.</summary>
    [Collection("AppHost")]
    public class GPSSurveyTests
    {
        [Fact]
        public void TheBackKeyOfTheDistanceDistanceTool_ReturnsToTheSurvey()
        {
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            host.SetMainState();
            XPAD.MainActivity.AppActivity.Gps = new GPS_Nmea(Application.Context, new InstrumentProfileGPS(true), new BubblePosition(), false);
            var survey = host.Start(typeof(XPAD.Survey.GPSSurvey));
            try
            {
                // The tool as the hidden-points menu starts it, under its request code.
                int code = (int)typeof(XPAD.Survey.GPSSurvey).GetField("distDistRequestCode", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                survey.StartActivityForResult(new Intent(survey, typeof(XPAD.Survey.HiddenPointsDistDist)), code);
                host.Do("back"); // the message that the tool opens with
                host.Do("back"); // the tool: it closes with no intent

                Assert.Same(survey, ActivityHost.Current);
            }
            finally
            {
                survey.Finish();
                Android.OS.Looper.RunPending();
                XPAD.MainActivity.AppActivity.Gps = null;
            }
        }
    }
}
