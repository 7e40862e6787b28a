using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.CAD
{
    /// <summary>
    /// The layer choice that PanelLayerInput starts: the job's layers by name; the one touched is
    /// handed back (Ok) as the PageEntry that PanelLayerInput reads, and the screen closes.
    /// </summary>
    [Activity(Label = "LayerActivity")]
    public class LayerActivity : BaseActivity
    {
        private PageEntryList _layers;

        public LayerActivity()
            : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Layers);

            _layers = MainActivity.AppActivity.Document.Layers;
            List<string> names = new List<string>();
            foreach (PageEntry layer in _layers)
                names.Add(layer.Name);

            ListView list = FindViewById<ListView>(Resource.Id.lvLayers);
            list.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, names);
            list.ItemClick += OnLayerClick;
        }

        void OnLayerClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Intent intent = new Intent();
            intent.PutExtra(StringTable.GetString2(16158), (Java.IO.ISerializable)_layers[e.Position]);
            SetResult(Result.Ok, intent);
            Finish();
        }
    }
}
