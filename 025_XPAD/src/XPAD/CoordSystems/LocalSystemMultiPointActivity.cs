using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;

using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.CoordSystems
{
    /// <summary>
    /// The multi-point step of a localization (CoordSystemsModeActivity starts it for the
    /// several-points mode): the localization's points (its PointList) with the table's summary;
    /// OK fits the localization to them and writes it to the job (DoSurvey) and hands back Ok,
    /// Back hands back Canceled.
    /// </summary>
    [Activity(Label = "LocalSystemMultiPoint")]
    public class LocalSystemMultiPointActivity : BaseActivity, ToolBar.IOnBarListener
    {
        public const short CODE_MULTIPOINTS = 102;

        private const int BAR_BACK = 0;
        private const int BAR_OK = 1;

        private CommandLineInvoker m_Doc;

        public LocalSystemMultiPointActivity()
            : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.LocalSystemMP);

            m_Doc = MainActivity.AppActivity.Document;
            AdjustmentTable table = m_Doc.GpsStore.PointList;
            List<string> names = new List<string>();
            for (int i = 0; i < table.Count; i++)
                names.Add(table.Points[i].Name);

            ListView list = FindViewById<ListView>(Resource.Id.lwMPoints);
            list.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, names);
            FindViewById<TextView>(Resource.Id.lbMPoint).Text = table.GetSummary();

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender != BottomBar)
                return;
            if (position == BAR_OK)
            {
                m_Doc.GpsStore.DoSurvey(m_Doc.Storage);
                SetResult(Result.Ok);
            }
            else
            {
                SetResult(Result.Canceled);
            }
            Finish();
        }
    }
}
