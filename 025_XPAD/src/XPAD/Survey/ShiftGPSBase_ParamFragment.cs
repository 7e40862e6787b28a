/*
 * Runs the parameter panel of a GPS base-shift screen. The panel has a combo of recorded GPS
 * points, a two-entry mode combo, and latitude, longitude and height editors. OnCreateView finds
 * the panels, sets their captions, units and precision from the host activity, and enables each
 * control by how many GPS points the activity holds. It then fills both combos with the saved
 * selections. Picking a point copies its position into the editors while the mode combo is at
 * position 0. OnPause saves both selections so the next OnCreateView restores them.
 */
using System.Collections;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
	public class ShiftGPSBase_ParamFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Leaves ParentActivity unset until OnCreateView; every other member reads it.
		/// </summary>
		public ShiftGPSBase_ParamFragment ()
		{
		  }

		/// <summary>
		/// Sets up state at once, so OnCreateView skips its own Init call.
		/// </summary>
		public  ShiftGPSBase_ParamFragment (ShiftGPSBaseActivity 
			activity)
		{
			Init (activity);
		}

		/// <summary>
		/// Saved selections start from stored defaults. The two mode entries are fixed here, so
		/// mode positions 0 and 1 keep their meaning for the whole life of the fragment. Runs from
		/// the constructor that takes the activity or, after the parameterless one, from
		/// OnCreateView with the host activity.
		/// </summary>
		private void Init (ShiftGPSBaseActivity activity)
		{
		ParentActivity = activity;
			selectedPointIndex = ResourceIds.GetInt (50476);
			selectedModeIndex = ResourceIds.GetInt (50480);
			pointNames = new ArrayList ();
			modeItems = new ArrayList ();
			modeItems.Add(ParentActivity.Strings[
			  ResourceIds.GetInt (50484)]);
			modeItems.Add (ParentActivity.Strings[
         ResourceIds.GetInt (50488)]);
			}
		
		public override void OnDestroy ()
		{
		 base.OnDestroy ();
				}

		/// <summary>
		/// Saves both positions so the Fill methods reselect them when the view is rebuilt;
		/// AdapterView reports -1 when nothing is selected, and that value is saved as is.
		/// </summary>
		public override void OnPause ()
		{
		 base.OnPause ();

		  selectedPointIndex = PointCombo.ComboComponent.
             SelectedItemPosition;
			selectedModeIndex = ModeCombo.ComboComponent.
             SelectedItemPosition;
					}

		public override View OnCreateView (LayoutInflater inflater, 
		   ViewGroup container, Bundle savedInstanceState)
		{
			// Fragments that the framework re-creates come through the parameterless constructor,
			// so state is set up here from the host activity; the cast throws unless the host is a
			// ShiftGPSBaseActivity.
			if (ParentActivity == null)
				Init ((ShiftGPSBaseActivity)Activity);
			view = inflater.Inflate (Resource.Layout.Survey_Base_GPSparam, 
			   container, false);
					
			HeaderLabel = view.FindViewById<PanelLabelInput> ( 
			  Resource.Id.Survey_Base_GPSparam_PanelSearchPoint);
			PointCombo = view.FindViewById<PanelComboInput> ( 
			  Resource.Id.Survey_Base_GPSparam_PanelShiftDifferential);
			ModeCombo = view.FindViewById<
			  PanelComboInput> (
			  Resource.Id.Survey_Base_GPSparam_PanelShiftVertical);
			DetailLabel = view.FindViewById<PanelLabelInput> ( 
			  Resource.Id.Survey_Base_GPSparam_PanelDistrict);
			LatitudePanel = view.FindViewById<PanelLatLongInput> ( 
			  Resource.Id.Survey_Base_GPSparam_PanelReferenceLatitude);
			LongitudePanel = view.FindViewById<PanelLatLongInput> ( 
			  Resource.Id.Survey_Base_GPSparam_PanelReferenceLongitude);
		  HeightPanel = view.FindViewById<PanelDistanceInput> ( 
			  Resource.Id.Survey_Base_GPSparam_PanelReferenceAltitude);

			// Captions are set before the combos are filled because both Fill methods pass the
			// combo's Caption to SetSpinner.
			HeaderLabel.Caption = ParentActivity.
			   Strings[ResourceIds.GetInt (50348)];

			PointCombo.Caption = 
      ParentActivity.Strings[
      ResourceIds.GetInt (50352)];
			ModeCombo.Caption = 
      ParentActivity.Strings[
      ResourceIds.GetInt (50356)];
			DetailLabel.Caption = 
      ParentActivity.Strings[
      ResourceIds.GetInt (50360)];
			LatitudePanel.Caption = 
      ParentActivity.Strings[
      ResourceIds.GetInt (50364)];
			LongitudePanel.Caption = 
      ParentActivity.Strings[
      ResourceIds.GetInt (50368)];
			HeightPanel.Caption = 
      ParentActivity.Strings[
      ResourceIds.GetInt (50372)];

			LatitudePanel.EditComponent.LatitudeInput = 
         ResourceIds.GetInt (50376) != 0;
			LongitudePanel.EditComponent.LongitudeInput = 
         ResourceIds.GetInt (50380) != 0;
			HeightPanel.EditComponent.DistanceType = 
			  ParentActivity.Document.
			     LineStore.Units.
	         DistanceType;
			HeightPanel.EditComponent.DecDigits = 
		  (int)ParentActivity.Document.
			  LineStore.Precision.
			       Height;

	    // callback changes
			PointCombo.ComboComponent.ItemSelected += 
			     RadioDifferential_Changed;
			// Handlers are attached before the combos are filled, so any selection event that
			// SetSpinner raises while filling already reaches them.
			ModeCombo.ComboComponent.ItemSelected += 
			     RadioVertical_Changed;

			// A control is enabled only when the activity holds more GPS points than its own
			// stored threshold; with no points, every control whose threshold is zero or more
			// stays disabled.
			PointCombo.ComboComponent.Enabled = 
		    ParentActivity.GpsPoints.Count 
		       > ResourceIds.GetInt (50384);
			ModeCombo.ComboComponent.Enabled = 
			   ParentActivity.GpsPoints.Count 
			     > ResourceIds.GetInt (50388);
			LatitudePanel.EditComponent.Enabled = 
			   ParentActivity.GpsPoints.Count 
			     > ResourceIds.GetInt (50392);
			LongitudePanel.EditComponent.Enabled = 
			   ParentActivity.GpsPoints.Count 
			     > ResourceIds.GetInt (50396);
			HeightPanel.EditComponent.Enabled = 
			   ParentActivity.GpsPoints.Count 
			     > ResourceIds.GetInt (50400);
			// Both coordinate editors take the document's angle unit and angle decimal count, as
			// the height editor takes its distance unit and height precision.
			LatitudePanel.EditComponent.AngleType = 
       ParentActivity.Document.
        LineStore.Units.AngleType;
			LatitudePanel.EditComponent.DecDigits = 
         (int)ParentActivity.Document.
		     LineStore.Precision.
				 AngleDecimals;
			LongitudePanel.EditComponent.AngleType = 
			  ParentActivity.Document.
			     LineStore.Units.
			       AngleType;
			LongitudePanel.EditComponent.DecDigits = 
			  (int)ParentActivity.Document.
     LineStore.Precision.
     AngleDecimals;

			FillSearchPointCombo ();
			FillShiftTypeCombo ();
			return view;
					}

		/// <summary>
		/// Clears pointNames first, so repeated OnCreateView calls don't pile up names. It then
		/// rebuilds the list from GpsPoints, using a stored start index and step, and gives it to
		/// the spinner with the saved point position.
		/// </summary>
		private void FillSearchPointCombo ()
		{
		    // fill the data points combo box
		    pointNames.Clear ();
            for (int i = ResourceIds.GetInt (50404);
				i < ParentActivity.GpsPoints.Count;
				i += ResourceIds.GetInt (50408)) 
			{
				pointNames.Add 
				  (ParentActivity.GpsPoints[i].PointName);
			}
            PointCombo.ComboComponent.SetSpinner
			    (PointCombo.Caption, 
          pointNames,
		      selectedPointIndex);
		}

		private void FillShiftTypeCombo ()
		{
		 // SetSpinner is bracketed by BeginUpdate and EndUpdate here, while the point combo is
		 // filled without them.
		 ModeCombo.ComboComponent.BeginUpdate ();

			ModeCombo.ComboComponent.SetSpinner
			  (ModeCombo.Caption, 
         modeItems,
				 selectedModeIndex);

			ModeCombo.ComboComponent.EndUpdate ();
	}
		
		/// <summary>
		/// When the activity holds more points than the stored threshold and the mode combo is at
		/// position 0, this copies the selected point's latitude, longitude and height into the
		/// editors. The point combo's position is used directly as the index into GpsPoints.
		/// RefreshButtons runs whenever the threshold is passed, whatever the mode.
		/// </summary>
		private void RadioDifferential_Changed (object sender, 
		  AdapterView.ItemSelectedEventArgs e)
		{
		   if (ParentActivity.GpsPoints.Count >
			    ResourceIds.GetInt (50412))
			   {
				if (ModeCombo.ComboComponent.
            SelectedItemPosition == 0)
				{
				LatitudePanel.EditComponent.Value = 
				   ParentActivity.GpsPoints[
             PointCombo.ComboComponent.
             SelectedItemPosition].PointGPSPosition.Latitude;
				LongitudePanel.EditComponent.Value = 
				   ParentActivity.GpsPoints[
             PointCombo.ComboComponent.
             SelectedItemPosition].PointGPSPosition.Longitude;
				HeightPanel.EditComponent.Value = 
				   ParentActivity.GpsPoints[
             PointCombo.ComboComponent.
             SelectedItemPosition].PointGPSPosition.Height;
				}
			ParentActivity.RefreshButtons ();
			}
		}

		/// <summary>
		/// Position 0 restores the plain captions and, given enough points, copies the selected
		/// point's position, as RadioDifferential_Changed does. Any other position prefixes the
		/// three editor captions with a shared string and overwrites all three values with stored
		/// defaults, dropping what was shown.
		/// </summary>
		private void RadioVertical_Changed (object sender, 
		       AdapterView.ItemSelectedEventArgs e)
		{
		if (e.Position == 0)
			{
			   DetailLabel.Caption = 
		      ParentActivity.Strings[
		      ResourceIds.GetInt (50416)];
			  LatitudePanel.Caption = 
         ParentActivity.Strings[
	       ResourceIds.GetInt (50420)];
		    LongitudePanel.Caption = 
		     ParentActivity.Strings[
	       ResourceIds.GetInt (50424)];
				HeightPanel.Caption = 
		     ParentActivity.Strings[
	       ResourceIds.GetInt (50428)];
				if (ParentActivity.GpsPoints.Count >
			      ResourceIds.GetInt (50432))
				  {
						 LatitudePanel.EditComponent.Value = 
						    ParentActivity.GpsPoints
								 [PointCombo.ComboComponent.
                  SelectedItemPosition].PointGPSPosition.Latitude;
						 LongitudePanel.EditComponent.Value = 
						    ParentActivity.GpsPoints
								[PointCombo.ComboComponent.
                  SelectedItemPosition].PointGPSPosition.Longitude;
						 HeightPanel.EditComponent.Value = 
						     ParentActivity.GpsPoints
								[PointCombo.ComboComponent.
                  SelectedItemPosition].PointGPSPosition.Height;
					}
				}
				else
				{
				  DetailLabel.Caption = 
			     ParentActivity.Strings[
					 ResourceIds.GetInt (50436)];
				  LatitudePanel.Caption = 
					  StringTable.GetString2 (4018) + 
					  ParentActivity.Strings[
			      ResourceIds.GetInt (50440)];
				 LongitudePanel.Caption = 
				   StringTable.GetString2 (4018) + 
					 ParentActivity.Strings[
			     ResourceIds.GetInt (50444)];
				 HeightPanel.Caption = 
				   StringTable.GetString2 (4018) + 
					 ParentActivity.Strings[
			     ResourceIds.GetInt (50448)];
				 LatitudePanel.EditComponent.Value = 
			      ResourceIds.GetDouble (50452);
				 LongitudePanel.EditComponent.Value = 
			      ResourceIds.GetDouble (50460);
				 HeightPanel.EditComponent.Value = 
			       ResourceIds.GetDouble (50468);
				}
	}
		
		public View view;
		/// <summary>
		/// Host activity that supplies strings, the document's units and precision, the GPS point
		/// list and RefreshButtons.
		/// </summary>
		internal ShiftGPSBaseActivity ParentActivity;
		internal PanelLabelInput HeaderLabel;
		internal PanelComboInput PointCombo;
		internal PanelComboInput ModeCombo;
		internal PanelLabelInput DetailLabel;
		internal PanelLatLongInput LatitudePanel;
		internal PanelLatLongInput LongitudePanel;
		internal PanelDistanceInput HeightPanel;

		/// <summary>
		/// pointNames is rebuilt on each point-combo fill, while modeItems is filled once in Init.
		/// </summary>
		ArrayList pointNames;
		ArrayList modeItems;
		/// <summary>
		/// Written by OnPause and read back as the initial spinner positions when the view is
		/// rebuilt.
		/// </summary>
		int selectedPointIndex;
		int selectedModeIndex;
	}
}
