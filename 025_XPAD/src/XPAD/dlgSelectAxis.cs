using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;

using MIRITIA.Components.UI;

namespace XPAD.Roads
{
    /// <summary>
    /// The choice of the road axis that the road commands work on: lists the job's axes, and the
    /// one picked becomes the job's current axis (TAxisList.LastAxisUsed); the screen then closes
    /// with Ok. Mode (the "dlgselectaxismode" extra) says what the caller opens it for: to load,
    /// to create or to import; the stakeout report opens it in its own mode.
    /// </summary>
    [Activity(Label = "")]
    public class dlgSelectAxis : BaseActivity
    {
        public const int slmLoad = 0;
        public const int slmCreate = 1;
        public const int slmImport = 2;

        internal int Mode;
        private List<TAxis> axes;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Mode = Intent.GetIntExtra("dlgselectaxismode", slmLoad);

            Surveying.CommandLineInvoker document = MainActivity.AppActivity.Document;
            axes = new List<TAxis>();
            List<string> names = new List<string>();
            foreach (Surveying.CadRecord record in document.Axis)
            {
                TAxis axis = record as TAxis;
                if (axis != null)
                {
                    axes.Add(axis);
                    names.Add(axis.Label);
                }
            }

            ListView list = new ListView(this);
            list.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, names);
            list.ItemClick += (sender, e) =>
            {
                document.Axis.LastAxisUsed = axes[e.Position].RecordId;
                SetResult(Result.Ok);
                Finish();
            };
            SetContentView(list);
        }
    }
}
