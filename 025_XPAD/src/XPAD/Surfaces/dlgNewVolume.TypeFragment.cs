/*
 * Fragment in which the user picks the volume calculation mode from a four-item radio group. The
 * chosen index is saved in OnPause and selected again each time PopulateModeMenu rebuilds the
 * items. SelectedCalculationMode turns the current index into a TVolumeCalculationMode value.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using XPAD.Survey;
using XPAD.Surfaces;

namespace XPAD.Surfaces
{
	public class dlgNewVolume_TypeFragment : Android.Support.V4.App.Fragment
	{
		public View view;
		dlgNewVolume activity;
		PanelLabelInput panelLevelType;
		RadioGroupMenu radioGroupLevel;
		/// <summary>
		/// Index of the selected radio item; it starts at 0, the first item, and is updated only in
		/// OnPause.
		/// </summary>
		int radioTypeCalc;

		public dlgNewVolume_TypeFragment ()
		{
		}                  

		public dlgNewVolume_TypeFragment (dlgNewVolume activity)
		{
			this.activity = activity;
			this.radioTypeCalc = 0;
		}

		public override void OnPause ()
		{
			base.OnPause ();
			// Keeps the selection so that a newly inflated view shows it again through
			// PopulateModeMenu.
			this.radioTypeCalc = radioGroupLevel.SelectedItemIndex;
		}
        		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (activity == null)
				activity = (dlgNewVolume) Activity;
			view = inflater.Inflate (Resource.Layout.dlgnewvolume_type, container, false);

			panelLevelType = (PanelLabelInput) view.FindViewById (Resource.Id.panel_levelType);
			radioGroupLevel = (RadioGroupMenu) view.FindViewById (Resource.Id.RadioGroup_LevelMap);

			panelLevelType.Caption = activity.localStrings [1];
			PopulateModeMenu();

			return view;
		}

		/// <summary>
		/// Clear runs first so that repeated calls do not stack up duplicate items. The item order,
		/// indexes 0 to 3, must match the mapping in SelectedCalculationMode. The second item is
		/// added with ViewStates.Gone.
		/// </summary>
		internal void PopulateModeMenu()
		{		
			radioGroupLevel.Clear ();
			radioGroupLevel.AddItem (activity.localStrings [2],  activity.localStrings [3], false, base.Resources.GetColor (Resource.Color.Transparent_Black), ViewStates.Visible);
			radioGroupLevel.AddItem (activity.localStrings [4],  activity.localStrings [5], false, base.Resources.GetColor (Resource.Color.Transparent_Black), ViewStates.Gone);		
			radioGroupLevel.AddItem (activity.localStrings [6],  activity.localStrings [7], false, base.Resources.GetColor (Resource.Color.Transparent_Black), ViewStates.Visible);
			radioGroupLevel.AddItem (activity.localStrings [8],  activity.localStrings [9], true,  base.Resources.GetColor (Resource.Color.Transparent_Black), ViewStates.Visible);
			// The index is set only after all four items exist.
			radioGroupLevel.SelectedItemIndex = radioTypeCalc;
		}

		/// <summary>
		/// Index 0 gives Level, 1 LevelScan, 2 Riffled and 3 Perimeter; any other index, such as
		/// -1, gives Other.
		/// </summary>
		internal TVolumeCalculationMode SelectedCalculationMode {
			get { 
				if (radioGroupLevel.SelectedItemIndex == 0) {
					return TVolumeCalculationMode.Level;
				} else if (radioGroupLevel.SelectedItemIndex == 1) {
					return TVolumeCalculationMode.LevelScan;
				} else if (radioGroupLevel.SelectedItemIndex == 2) {
					return TVolumeCalculationMode.Riffled;
				} else if (radioGroupLevel.SelectedItemIndex == 3) {
					return TVolumeCalculationMode.Perimeter;
				} else {
					return TVolumeCalculationMode.Other;
				}
			}
	
		}



	}
}
