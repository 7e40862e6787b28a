using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;

namespace XPAD.CAD
{
    /// <summary>
    /// The properties of the entities that the drawing picked: the lines it is given, and their
    /// layer, which can be changed. Ok hands a layer chosen here back under CADChangeCADLayout's
    /// key (with PARAM_CHANGE_CAD_LAYOUT set), which the drawing gives to the entities it edits.
    /// </summary>
    [Activity(Label = "CADObjectProperties")]
    public class CADObjectProperties : BaseActivity, IOnBarListener
    {
        private PageEntryList layers;
        private PageEntry givenLayer;
        private PanelLayerInput edtLayer;

        public CADObjectProperties() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CADObjectProperties);
            IList<string> lines = Intent.GetStringArrayListExtra(StringTable.GetString2(76)) ?? new List<string>();
            ListView list = FindViewById<ListView>(Resource.Id.lwInfo);
            list.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, new List<string>(lines));
            layers = MainActivity.AppActivity.Document.Layers;
            int layerIndex = Intent.GetIntExtra(StringTable.GetString2(100), -1);
            edtLayer = FindViewById<PanelLayerInput>(Resource.Id.edtLayer);
            // A mixed or unknown layer shows none.
            if (layerIndex >= 0 && layerIndex < layers.Count)
                givenLayer = layers[layerIndex];
            edtLayer.LayerSelected = givenLayer;
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender != BottomBar)
                return;
            if (position == 1)
            {
                Intent result = new Intent();
                PageEntry chosen = edtLayer.LayerSelected;
                bool changed = chosen != null && chosen != givenLayer;
                result.PutExtra(XCad4DActivity.PARAM_CHANGE_CAD_LAYOUT, changed);
                if (changed)
                    result.PutExtra(CADChangeCADLayout.PARAM_IDLAYER, layers.IndexOf(chosen));
                SetResult(Result.Ok, result);
            }
            else
                SetResult(Result.Canceled);
            Finish();
        }
    }
}
