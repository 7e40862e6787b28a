using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using XPAD.GIS;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The GIS data of a point: entered on its code's tabs, handed back with Ok, and shown again when passed back in.</summary>
    [Collection("AppHost")]
    public class GISDataEntryTests
    {
        [Fact]
        public void AValueEnteredForACodeOfThreeTabsComesBackWithOkAndShowsWhenPassedInAgain()
        {
            var doc = JobDocumentSetup.NewDocument();
            XPAD.MainActivity.AppActivity.Document = doc;
            doc.CodeLibrary = new XPAD.Survey.SurveyCodes(doc, XPAD.MainActivity.AppDataFolder, "codes", null, null);
            foreach (uint n in new uint[] { 1, 2, 3 })
            {
                var feature = new GISFeature { ID = n, Name = "F" + n };
                feature.Attributes.Add(new GISAttribute { ID = 10 + n, Prompt = "Name" });
                doc.LibraryGIS.Features.Add(feature);
                doc.CodeLibrary.CodesList.Add(new XPAD.Survey.SurveyCode { Code = "C" + n, FeatureName = "F" + n });
            }
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            var caller = new Surveying.Tests.FileDialogs.FileDialogTests.Caller();

            // As the note's screen opens it: new data, then the data it keeps.
            dlgEditGISData Open(string data)
            {
                var intent = new Intent(caller, typeof(dlgEditGISData));
                intent.PutExtra(dlgEditGISData.PARAM_NEW, data.Length == 0);
                intent.PutExtra(dlgEditGISData.PARAM_CODES, string.Join(GISFeatures.FIELD_SEPARATOR, "C1", "C2", "C3"));
                intent.PutExtra(dlgEditGISData.PARAM_GISDATA, data);
                return (dlgEditGISData)ActivityHost.Start(caller, intent, 1);
            }
            // The input of a tab, turned to as the user does.
            MIRITIA.Components.UI.TextEdit Field(dlgEditGISData screen, int tab)
            {
                host.Do("page " + tab);
                var views = new List<View> { screen.SupportFragmentManager.FindFragmentByTag("android:switcher:" + XPAD.Resource.Id.pager + ":" + tab).View };
                for (int i = 0; i < views.Count; i++)
                    if (views[i] is ViewGroup g) views.AddRange(Enumerable.Range(0, g.ChildCount).Select(g.GetChildAt));
                return views.OfType<MIRITIA.Components.UI.TextEdit>().Single();
            }

            // A value typed on the first tab, then Next.
            Field(Open(""), 0).Text = "oak";
            host.Do("tap ic_next");
            Assert.Equal(Result.Ok, caller.Code);

            var again = Open(caller.Data.GetStringExtra(dlgEditGISData.PARAM_GISDATA));
            Assert.Equal(new[] { "oak", "", "" }, Enumerable.Range(0, 3).Select(tab => Field(again, tab).Text));
        }
    }
}
