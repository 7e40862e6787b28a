/*
 * Builds the desktop export page. OnCreateView inflates the ExportDesktop layout, sets the
 * captions of the filename and local inputs, and fills two lists with menu items for the CAD and
 * LOCAL export formats. The hosting MainExport supplies the filename caption text and creates each
 * item view; this fragment only passes each format's ID, name and a flag. LoadMenuLocal hides the
 * local section when no LOCAL formats exist. Both loaders read view_, so they work only after
 * OnCreateView has inflated it.
 */
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using System.Collections.Generic;


namespace XPAD.ImportExport
{

	public class ExportFragment_Desktop : Android.Support.V4.App.Fragment
	{

		MainExport _rEsP;
		View view_;

		LinearLayout ly_dev;
		PanelLabelInput pli1;

		LinearLayout ly_dev_local;
		LinearLayout ly_list_local;
		PanelLabelInput pli2;

		public ExportFragment_Desktop () {
		}

		/// <summary>
		/// This constructor sets _rEsP, which OnCreateView and both menu loaders read; otherwise
		/// OnCreateView takes it from the hosting activity.
		/// </summary>
		public ExportFragment_Desktop (MainExport activity) {
			_rEsP = activity;
		}


		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState) {
			if (_rEsP == null)
				_rEsP = Activity as MainExport;
			view_ = inflater.Inflate(Resource.Layout.ExportDesktop, container, false);

			pli1 = view_.FindViewById<PanelLabelInput> (Resource.Id.plicadname);
			pli1.Caption = _rEsP.messages [EXPORTSTANDARD_en.FILENAME];

			ly_dev_local = view_.FindViewById<LinearLayout>(Resource.Id.layoutlist_dev_local);
			pli2 = view_.FindViewById<PanelLabelInput>(Resource.Id.plilocal);
			pli2.Caption = EXPORTSTANDARD_en.LOCAL;


			LoadMenu ();
			LoadMenuLocal ();

			return view_;
		}


		public void LoadMenu() {

			ly_dev = view_.FindViewById<LinearLayout>(Resource.Id.layoutlist_dev);
				
			List<TExportFormat> licad = MainExport.GetExportList (TExportType.CAD);
			// The flag is true for every item but the last: with three formats it passes true,
			// true, false.
			for(int f=0; f<licad.Count;f++)
				_rEsP.addMenuItemView(ly_dev, (short)licad[f].ID, licad[f].Name, (f<licad.Count-1));

		}

		public void LoadMenuLocal() {

			ly_list_local = view_.FindViewById<LinearLayout>(Resource.Id.layoutlist_dev_local);

			List<TExportFormat> licad = MainExport.GetExportList (TExportType.LOCAL);
			if(licad.Count>0) {
				ly_dev_local.Visibility = ViewStates.Visible;
				for(int f=0; f<licad.Count;f++)
					_rEsP.addMenuItemView(ly_list_local, (short)licad[f].ID, licad[f].Name, (f<licad.Count-1));
			} else {
				ly_dev_local.Visibility = ViewStates.Gone;
			}
		}


	}

}
