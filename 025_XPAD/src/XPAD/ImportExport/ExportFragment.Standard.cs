/*
 * Builds the standard export page. OnCreateView inflates the ExportStandard layout and captions
 * the filename input from the hosting MainExport's messages. LoadMenu then asks MainExport to add
 * one menu item per STANDARD export format. LoadMenu reads view_, so it works only after
 * OnCreateView.
 */
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using System.Collections.Generic;


namespace XPAD.ImportExport
{
	public class ExportFragment_Standard : Android.Support.V4.App.Fragment
	{

		MainExport _rEsP;
		View view_;

		PanelLabelInput pli1;
		LinearLayout ly_dev;

		public ExportFragment_Standard () {
		}

		/// <summary>
		/// This constructor sets _rEsP; when the fragment is created without it, OnCreateView
		/// takes it from the hosting activity.
		/// </summary>
		public ExportFragment_Standard (MainExport activity) {
			_rEsP = activity;
		}


		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState) {
			if (_rEsP == null)
				_rEsP = Activity as MainExport;
			view_ = inflater.Inflate (Resource.Layout.ExportStandard, container, false);

			pli1 = view_.FindViewById<PanelLabelInput> (Resource.Id.plicadname);
			pli1.Caption = _rEsP.messages [EXPORTSTANDARD_en.FILENAME];

			LoadMenu ();

			return view_;
		}


		public void LoadMenu() {

			ly_dev = view_.FindViewById<LinearLayout>(Resource.Id.layoutlist_dev);
				
			List<TExportFormat> licad = MainExport.GetExportList (TExportType.STANDARD);
			// Each format's ID is cast to short. The flag is true for all items but the last, so a
			// single format gets false.
			for(int f=0; f<licad.Count;f++)
				_rEsP.addMenuItemView(ly_dev, (short)licad[f].ID, licad[f].Name, (f<licad.Count-1));

		}


	}

}
