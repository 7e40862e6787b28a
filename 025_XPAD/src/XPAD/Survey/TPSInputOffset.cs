using Android.App;
using Android.Content;
using Android.OS;

using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.TPS
{
    /// <summary>
    /// Entry of the offsets of a total-station reading (north, east and height), which the TPS
    /// survey screens open before they store an offset point. The caller passes the current
    /// offsets and reads the entered ones back under the same keys.
    /// </summary>
    [Activity(Label = "TPSInputOffset")]
    public class TPSInputOffset : BaseActivity, ToolBar.IOnBarListener
    {
        private PanelDistanceInput northInput;
        private PanelDistanceInput eastInput;
        private PanelDistanceInput heightInput;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.TPSInputOffset);

            BottomBar.AddButton(BottomBarButton.Back, Resource.Drawable.ic_bar_back);
            BottomBar.AddButton(BottomBarButton.OK, Resource.Drawable.ic_bar_done);
            BottomBar.RegisterBarListener(this);

            CommandLineInvoker document = MainActivity.AppActivity.Document;
            northInput = InitInput(Resource.Id.tpsinputoffset_pnl_north, document, StringTable.GetString2(60575));
            eastInput = InitInput(Resource.Id.tpsinputoffset_pnl_east, document, StringTable.GetString2(60582));
            heightInput = InitInput(Resource.Id.tpsinputoffset_pnl_height, document, StringTable.GetString2(60589));
            northInput.RequestFocus();
        }

        private PanelDistanceInput InitInput(int id, CommandLineInvoker document, string key)
        {
            PanelDistanceInput input = FindViewById<PanelDistanceInput>(id);
            input.EditComponent.DistanceType = document.Formatting.DistanceUnits2.DistanceType;
            input.EditComponent.DecDigits = (int)document.Formatting.Precision.DistanceDecimals;
            input.EditComponent.Value = Intent.GetDoubleExtra(key, 0.0);
            return input;
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Positions follow the order the buttons were added: 0 Back, 1 Done.
            if (position == 0)
            {
                SetResult(Result.Canceled);
                Finish();
            }
            else if (position == 1)
            {
                Intent result = new Intent();
                result.PutExtra(StringTable.GetString2(60575), northInput.EditComponent.Value);
                result.PutExtra(StringTable.GetString2(60582), eastInput.EditComponent.Value);
                result.PutExtra(StringTable.GetString2(60589), heightInput.EditComponent.Value);
                SetResult(Result.Ok, result);
                Finish();
            }
        }
    }
}
