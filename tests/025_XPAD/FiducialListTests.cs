using System.Collections;
using System.IO;
using System.Reflection;
using Android.Views;
using Android.Widget;
using XPAD.Catasto.Fiduciali;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The fiducial points screen's list page, as the system makes it again (after a rotation) through its empty constructor.</summary>
    [Collection("AppHost")]
    public class FiducialListTests
    {
        [Fact]
        public void ListPageMadeAgainByTheSystem_ShowsTheNoProvinceHint()
        {
            JobDocumentSetup.NewDocument();
            var host = new Launcher.AppHost(TextWriter.Null);
            host.Load(typeof(XPAD.MainActivity).Assembly.Location);
            // The screen's own start stops on hidden values; it is given the empty province list that its start makes.
            var screen = new FiducialiActivity();
            typeof(FiducialiActivity).GetField("provinceNames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(screen, new ArrayList());
            var page = new FiduciliListFragment();

            screen.SupportFragmentManager.BeginTransaction().Add(page, "list").Commit();

            Assert.Equal(ViewStates.Visible, page.view.FindViewById<TextView>(XPAD.Resource.Id.lbTitle).Visibility);
            Assert.Equal(ViewStates.Gone, page.view.FindViewById<ListView>(XPAD.Resource.Id.lvGenDoc).Visibility);
        }
    }
}
