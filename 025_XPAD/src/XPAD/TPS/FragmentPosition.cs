/*
 * Drives the station-position page of a total-station setup: it inflates a form, gives its name,
 * code, instrument-height and coordinate fields their captions, units and decimals from the
 * station context's line store, and fills them from the TPS configuration. Picking a topo point,
 * or editing the name, runs one handler that copies the selected point's coordinates and locks the
 * fields, or unlocks them when nothing is selected. StoreData keeps a copy of the fields and sets
 * a saved flag, which RestoreData later uses to refill the form. GetStationPosition checks the
 * form and writes the result into a caller's TPSSetup. OnCreateView must run first, because the
 * other methods use the view and panels it looks up.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;

using MIRITIA.Core;
using MIRITIA.Components.UI;

using Surveying;

using XPAD.Survey;
using XPAD.Document;

namespace XPAD.TPS
{
	public class FragmentPosition : Android.Support.V4.App.Fragment
    {
		/// <summary>
		/// Set in OnCreateView; RestoreData looks up its layout panels through it.
		/// </summary>
		public View view;

		/// <summary>
		/// The parameterless constructor leaves this null, and OnCreateView then takes it from the
		/// hosting Activity.
		/// </summary>
		TPSStationSetup activity;

		internal PanelTopoPointInput topoPointPanel;
		internal PanelDistanceInput instrumHeightPanel;
		internal PanelCodesInput codesPanel;
		/// <summary>
		/// eastPanel holds X and northPanel holds Y when CoordOrderXY is true, and the reverse when
		/// it is false; their captions swap the same way.
		/// </summary>
		internal PanelDistanceInput eastPanel;

		internal PanelDistanceInput northPanel;
		internal PanelDistanceInput elevationPanel;

		/// <summary>
		/// Stays false until StoreData runs; RestoreData only refills the fields when it is true.
		/// </summary>
		bool bSaved;
		string sStationName;
		string sStationCode;
		double fInstrumHeight;
		double fStationxPos;
		double fStationyPos;
		/// <summary>
		/// The IsValue flag tells an elevation that was entered apart from one that is absent.
		/// </summary>
		XDouble fStationzPos;

		TTopoPoint m_pTopoPointSelected;

		public FragmentPosition()
		{ }

		// Constructor
		public FragmentPosition(TPSStationSetup activity)
		{
			// Without this flag set, RestoreData would not overwrite the fields the first time.
			this.activity = activity;
			
			bSaved = false;
		}

		public override void OnPause()
		{
			base.OnPause();
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState
		)
		{
			// Covers the parameterless constructor, whose activity field is null.
			if (activity == null)
				activity = Activity as TPSStationSetup;
			// Use this to return your custom view for this Fragment
			view = inflater.Inflate(Resource.Layout.tps_stationsetup_form, container, false);

			// Init Controls
			PanelLabelInput panelNumberTextInput = (PanelLabelInput)view.FindViewById(Resource.Id.PanelLabelInput0);
			panelNumberTextInput.Caption = activity.Labels[17];

			PanelLabelInput panelLabelTextInput1 = (PanelLabelInput)view.FindViewById(Resource.Id.PanelLabelInput1);
			panelLabelTextInput1.Caption = activity.Labels[19];

			this.topoPointPanel = (PanelTopoPointInput)view.FindViewById(Resource.Id.PanelNorthEditValueInput0);
			this.topoPointPanel.Caption = activity.Labels[18];

			this.codesPanel = (PanelCodesInput)view.FindViewById(Resource.Id.PanelCodesInput0);
			this.codesPanel.Caption = activity.Labels[20];
			this.instrumHeightPanel = (PanelDistanceInput)view.FindViewById(Resource.Id.PanelXEditValueInput0);
			// Height fields use HeightDigits and coordinate fields use CoordDecimals, all in the
			// line store's units.
			this.instrumHeightPanel.EditComponent.DistanceType = activity.StationContext.LineStore.Units.Units;
			((DoubleEdit)this.instrumHeightPanel.EditComponent).DecDigits = (int)activity.StationContext.LineStore.Precision.HeightDigits;
			((PanelInput)this.instrumHeightPanel).Caption = activity.Labels[21];
			this.eastPanel = (PanelDistanceInput)view.FindViewById(Resource.Id.PanelNorthEditValueInput1);
			this.northPanel = (PanelDistanceInput)view.FindViewById(Resource.Id.PanelEastEditValueInput0);
			this.elevationPanel = (PanelDistanceInput)view.FindViewById(Resource.Id.PanelElevationEditValueInput0);
			this.eastPanel.EditComponent.DistanceType = activity.StationContext.LineStore.Units.Units;
			((DoubleEdit)this.eastPanel.EditComponent).DecDigits = (int)activity.StationContext.LineStore.Precision.CoordDecimals;
			this.northPanel.EditComponent.DistanceType = activity.StationContext.LineStore.Units.Units;
			((DoubleEdit)this.northPanel.EditComponent).DecDigits = (int)activity.StationContext.LineStore.Precision.CoordDecimals;
			((DoubleEdit)this.elevationPanel.EditComponent).DecDigits = (int)activity.StationContext.LineStore.Precision.HeightDigits;
			this.elevationPanel.EditComponent.DistanceType = activity.StationContext.LineStore.Units.Units;

			// With CoordOrderXY false, eastPanel is captioned with NorthName, so each caption
			// matches the value UpdateData puts in that panel.
			if (activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
			{
				((PanelInput)this.eastPanel).Caption = activity.StationContext.LineStore.CoordinateOptions.EastName;
				((PanelInput)this.northPanel).Caption = activity.StationContext.LineStore.CoordinateOptions.NorthName;
			} else
			{
				((PanelInput)this.eastPanel).Caption = activity.StationContext.LineStore.CoordinateOptions.NorthName;
				((PanelInput)this.northPanel).Caption = activity.StationContext.LineStore.CoordinateOptions.EastName;
			}
			((PanelInput)this.elevationPanel).Caption = activity.StationContext.LineStore.CoordinateOptions.ElevName;

			// Both a text edit and a point pick go to OnChangeSelectedPoint, so the lock state of
			// the coordinate fields is checked again after every keystroke.
			this.topoPointPanel.EditComponent.AfterTextChanged += OnPanelNorthEastEditNameInputTextChanged;
			this.topoPointPanel.OnSelectedPoint += OnChangeSelectedPoint;

			// A non-empty configured station name wins; otherwise the next name from the context's
			// list is proposed.
			if (activity.StationContext.TpsConfig.StationName != null && activity.StationContext.TpsConfig.StationName.Length > 0)
				sStationName = activity.StationContext.TpsConfig.StationName;
			else
				sStationName = activity.StationContext.NextPointNameFromList6();
			fInstrumHeight = activity.StationContext.TpsConfig.InstrumHeight;
			
			// Only the name and height are filled here; the coordinates wait for UpdateData or for
			// a point pick.
			this.topoPointPanel.EditComponent.Text = sStationName;
			this.instrumHeightPanel.EditComponent.Value = fInstrumHeight;
			return view;
		}

		// Update Data
        public void UpdateData()
        {
			// Unlike OnCreateView, this always proposes the next list name and ignores the
			// configured StationName.
			sStationName = activity.StationContext.NextPointNameFromList6();
			fInstrumHeight = activity.StationContext.TpsConfig.InstrumHeight;
			fStationxPos = activity.StationContext.TpsConfig.StationPos.X;
			fStationyPos = activity.StationContext.TpsConfig.StationPos.Y;
			fStationzPos = activity.StationContext.TpsConfig.StationPos.Z;

			this.topoPointPanel.EditComponent.Text = sStationName;
			this.instrumHeightPanel.EditComponent.Value = fInstrumHeight;
			// For example, with CoordOrderXY false and StationPos X=1000, Y=2000, eastPanel shows
			// 2000 and northPanel shows 1000.
			if (activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
			{
				this.eastPanel.EditComponent.Value = fStationxPos;
				this.northPanel.EditComponent.Value = fStationyPos;
			} else {
				this.eastPanel.EditComponent.Value = fStationyPos;
				this.northPanel.EditComponent.Value = fStationxPos;
			}
			// With no Z, the elevation field gets a value from ResourceIds instead of a stored
			// height.
			if (fStationzPos.IsValue)
				this.elevationPanel.EditComponent.Value = fStationzPos.Value;
			else
				this.elevationPanel.EditComponent.Value = ResourceIds.GetDouble(293881);
		}

		// Get page data
		public bool GetStationPosition(ref TPSSetup tpssetup, out string sStationCode, out TTopoPoint pStation)
		{
			// The outputs are cleared first, so on a false return the caller gets an empty name,
			// zero position, no elevation and an empty code.
			tpssetup.StationName = "";
			tpssetup.InstrumHeight = 0;
			tpssetup.StationPos.X = 0.0;
			tpssetup.StationPos.Y = 0.0;
			tpssetup.StationPos.Z.IsValue = false;
			tpssetup.StationPos.Z.Value = 0;
			sStationCode = "";

			pStation = this.topoPointPanel.PointSelected;
			// pStation is already assigned, so even on a false return it holds any selected point.
			// In these three modes, an existing point is refused: a warning is shown, the name is
			// replaced with the next list name, and focus returns to it.
			if (activity.SetupMode == XPADTPSMode.TPS_Setup_G5T_Station || activity.SetupMode == XPADTPSMode.TPS_Setup_G5_Station || activity.SetupMode == XPADTPSMode.TPS_Setup_TSshot_Station)
				if (this.topoPointPanel.PointSelected != null)
				{
					MIRITIA.Messages.MessageWarningOK(activity, ((BaseActivity)activity).AppBar.Title, activity.Labels[47] + Common.CRCR + activity.Labels[48]);
					ReInitPointNumber();
					this.topoPointPanel.EditComponent.RequestFocus();
					return false;
				}

			// A name made only of whitespace counts as empty and is refused the same way.
			if (this.topoPointPanel.EditComponent.Text.Trim().Length == 0)
			{
				MIRITIA.Messages.MessageWarningOK(activity, ((BaseActivity)activity).AppBar.Title, activity.Labels[49]);
				ReInitPointNumber();
				this.topoPointPanel.EditComponent.RequestFocus();
				return false;
			}

			tpssetup.StationName = this.topoPointPanel.EditComponent.Text;
			// Instrument height is narrowed to float here.
			tpssetup.InstrumHeight = (float)this.instrumHeightPanel.EditComponent.Value;

			// This undoes the panel swap, so X and Y go back to their true axes whatever the
			// display order.
			if (activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
			{
				tpssetup.StationPos.X = this.eastPanel.EditComponent.Value;
				tpssetup.StationPos.Y = this.northPanel.EditComponent.Value;
			}
			else
			{
				tpssetup.StationPos.X = this.northPanel.EditComponent.Value;
				tpssetup.StationPos.Y = this.eastPanel.EditComponent.Value;
			}
			// A blank elevation field leaves Z.IsValue false, as set by the reset above.
			if (!this.elevationPanel.EditComponent.IsBlankField)
			{
				tpssetup.StationPos.Z.Value = this.elevationPanel.EditComponent.Value;
				tpssetup.StationPos.Z.IsValue = true;
			}
			sStationCode = this.codesPanel.EditComponent.Text;

			return true;
		}

		// Init Point Number
		void ReInitPointNumber()
		{
			// Also sets sStationName, so a later RestoreData without a new StoreData is not
			// affected, since RestoreData only reads fields after bSaved.
			sStationName = activity.StationContext.NextPointNameFromList6();
			this.topoPointPanel.EditComponent.Text = sStationName;
		}

		void OnPanelNorthEastEditNameInputTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			// The handler ignores its arguments and reads only the panel's PointSelected.
			OnChangeSelectedPoint(null, null);
		}

		void OnChangeSelectedPoint(object sender, EventArgs e)
		{
			// A selected point supplies all three coordinates, mapped the same way as UpdateData;
			// a missing Z gives a ResourceIds value.
			if (this.topoPointPanel.PointSelected != null)
			{
				if (activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
				{
					this.eastPanel.EditComponent.Value = this.topoPointPanel.PointSelected.PointPosition.X;
					this.northPanel.EditComponent.Value = this.topoPointPanel.PointSelected.PointPosition.Y;
				} else
				{
					this.eastPanel.EditComponent.Value = this.topoPointPanel.PointSelected.PointPosition.Y;
					this.northPanel.EditComponent.Value = this.topoPointPanel.PointSelected.PointPosition.X;
				}
				if (this.topoPointPanel.PointSelected.PointPosition.Z.IsValue)
					this.elevationPanel.EditComponent.Value = this.topoPointPanel.PointSelected.PointPosition.Z.Value;
				else
					this.elevationPanel.EditComponent.Value = ResourceIds.GetDouble(293961);
				// Locked so the coordinates of an existing point can't be edited by hand.
				this.eastPanel.EditComponent.Enabled = false;
				this.northPanel.EditComponent.Enabled = false;
				this.elevationPanel.EditComponent.Enabled = false;
			} else
			{
				// With no point selected, the user types the station coordinates freely.
				this.eastPanel.EditComponent.Enabled = true;
				this.northPanel.EditComponent.Enabled = true;
				this.elevationPanel.EditComponent.Enabled = true;
			}
		}

		// Store page data
		public void StoreData()
		{
			bSaved = true;		
			sStationName = this.topoPointPanel.EditComponent.Text;
			sStationCode = this.codesPanel.EditComponent.Text;
			fInstrumHeight = this.instrumHeightPanel.EditComponent.Value;
			// Panel values are stored as displayed, without the CoordOrderXY swap; RestoreData
			// writes them back to the same panels, so the round trip keeps the display order.
			fStationxPos = this.eastPanel.EditComponent.Value;
			fStationyPos = this.northPanel.EditComponent.Value;

			if (!this.elevationPanel.EditComponent.IsBlankField)
			{
				fStationzPos.Value = this.elevationPanel.EditComponent.Value;
				fStationzPos.IsValue = true;
			} else
			{
				// A blank field is stored as absent, and the value is replaced by a ResourceIds
				// value.
				fStationzPos.Value = ResourceIds.GetDouble(294001);
				fStationzPos.IsValue = false;
			}

			// Kept in this fragment's state only; RestoreData doesn't restore the selection.
			m_pTopoPointSelected = this.topoPointPanel.PointSelected;
		}
		
		// Recall page data if changed
		public void RestoreData()
		{
			LinearLayout panelFreeStationPoint = view.FindViewById<LinearLayout>(Resource.Id.panelFreeStationPoint);
			LinearLayout panelStationsetupYOrNorth = view.FindViewById<LinearLayout>(Resource.Id.panelStationYOrNorth);

			// The same three station modes as in GetStationPosition show the Y/North panel with a
			// weight sum of 4. The others hide it with Invisible, which keeps its layout space,
			// and use 3.
			if (activity.SetupMode == XPADTPSMode.TPS_Setup_G5T_Station ||
				activity.SetupMode == XPADTPSMode.TPS_Setup_G5_Station ||
				activity.SetupMode == XPADTPSMode.TPS_Setup_TSshot_Station)
			{
				panelFreeStationPoint.WeightSum = 4;
				panelStationsetupYOrNorth.Visibility = ViewStates.Visible;
			} else
			{
				panelFreeStationPoint.WeightSum = 3;
				panelStationsetupYOrNorth.Visibility = ViewStates.Invisible;
			}

            // Before any StoreData call, the fields keep what OnCreateView or UpdateData put in
            // them.
            if (bSaved) {
				this.topoPointPanel.EditComponent.Text = sStationName;
				this.codesPanel.EditComponent.Text = sStationCode;
				this.instrumHeightPanel.EditComponent.Value = fInstrumHeight;
				this.eastPanel.EditComponent.Value = fStationxPos;
				this.northPanel.EditComponent.Value = fStationyPos;
				if (fStationzPos.IsValue) {
					this.elevationPanel.EditComponent.Value = fStationzPos.Value;
				} else {
					this.elevationPanel.EditComponent.Value = ResourceIds.GetDouble(294049);
				}
			}
			// Focus goes to the station name whether or not data was restored.
			this.topoPointPanel.EditComponent.RequestFocus();
		}
	}
}
