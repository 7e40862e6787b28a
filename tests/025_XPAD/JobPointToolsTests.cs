using System.Linq;
using System.Reflection;
using Android.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Xunit;
using XPAD.Survey;

namespace Surveying.Tests.App
{
    /// <summary>The job's point tools (JobSurveyDataActivity): the invert-sign menu.</summary>
    [Collection("AppHost")]
    public class JobPointToolsTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Fact]
        public void InvertSignMenu_InNorthEastOrder_TheNorthRowFlipsY()
        {
            var doc = JobDocumentSetup.NewDocument();
            doc.LineStore.Coordinates.CoordOrderXY = false;
            doc.LineStore.Coordinates.NorthName = "N";
            doc.LineStore.Coordinates.EastName = "E";
            var screen = new JobSurveyDataActivity();
            typeof(JobSurveyDataActivity).GetField("SurveyData", Any).SetValue(screen, doc);
            typeof(JobSurveyDataActivity).GetField("PageTitles", Any).SetValue(screen, new[] { "X", "Y" });

            // Android's inflater gives the menu row and its views layout params; the stand-in's leaves them unset.
            var load = LayoutInflater.Loader;
            LayoutInflater.Loader = (c, id, root) =>
            {
                var v = load(c, id, root);
                if (v is LinearLayout row)
                {
                    row.LayoutParameters = new ViewGroup.LayoutParams(-1, -2);
                    for (int i = 0; i < row.ChildCount; i++) row.GetChildAt(i).LayoutParameters = new LinearLayout.LayoutParams(-2, -2);
                }
                return v;
            };
            try { screen.ShowMenuInvertSignCoords_TopoPoint(); }
            finally { LayoutInflater.Loader = load; }

            var rows = (BaseAdapter<QuickAction>)((ListView)Dialog.Showing.Last().ContentView).Adapter;
            Dialog.Showing.Last().Dismiss();
            // The handler flips Y for flag 2 (Vertical) and X for flag 1 (Horizontal).
            Assert.EndsWith("N", rows[0].Title);
            Assert.Equal(2, rows[0].Tag);
            Assert.EndsWith("E", rows[1].Title);
            Assert.Equal(1, rows[1].Tag);
        }
    }
}
