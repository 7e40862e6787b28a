/*
 * Page one of the store-point screen shows the point name, antenna or pole height, survey code,
 * description and a read-only time for the owning StorePoint activity. OnCreateView inflates the
 * layout, sets captions and distance units, and then calls FillData. The first time, FillData
 * takes its values from the activity; after that it restores them from a private Bundle that
 * SaveData refills on every OnPause. Edits to the name, height, code or description set a dirty
 * flag, which the owner reads and clears through UpdateResults. Choosing a survey code writes the
 * code's symbol data straight into StorePoint fields and copies the code's description into the
 * description box.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;

namespace XPAD.Survey
{
	public class StorePoint_Page1Fragment : Android.Support.V4.App.Fragment
	{
		#region Members	
		public View view;
		/// <summary>
		/// True until FillData first runs; it decides whether the panels are seeded from the
		/// activity or restored from the bundle.
		/// </summary>
		bool createControls;
		internal StorePoint Store;
		internal PanelTextInput panelStoreCode;
		internal PanelHAntennaGpsInput panelAntennaGps;
		internal PanelCodesInput panelSurveyCodes;
		internal PanelMemoInput panelMemo;
		internal PanelTextInput panelDateTime;
		/// <summary>
		/// This is the fragment's own snapshot, not the saved-instance state, so it lasts only as
		/// long as this fragment instance does.
		/// </summary>
		Bundle bundle;
		bool updateResults;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves Store, bundle and createControls at their defaults; only the other constructor
		/// sets them.
		/// </summary>
		public StorePoint_Page1Fragment()
		{
		}

		public StorePoint_Page1Fragment(StorePoint activity)
		{
			this.Store = activity;
			this.createControls = true;
			this.bundle = new Bundle();
			this.updateResults = false;
		}
		#endregion

		#region	Framework events
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			this.view = inflater.Inflate(Resource.Layout.page_sp_1, container, false);

		 	this.panelStoreCode = view.FindViewById<PanelTextInput>(Resource.Id.pointname);
			this.panelStoreCode.Caption = Store.Strings[XPDC.SpPointName];
			panelStoreCode.EditComponent.SetUpperCaseEdit();

			this.panelAntennaGps = view.FindViewById<PanelHAntennaGpsInput>(Resource.Id.haat);
			this.panelAntennaGps.UpdateProfile = true;
			// Distance units and decimal places come from the current document's line store.
			this.panelAntennaGps.EditComponent.DistanceType = Store.CurrentDocument.LineStore.Units.Units;
			this.panelAntennaGps.EditComponent.DecDigits = (int)Store.CurrentDocument.LineStore.Precision.Distance;
			// In GPS mode the height panel is hidden, but its caption is still set: the pole
			// caption when a GPS receiver exists, otherwise the antenna caption when only a total
			// station exists.
			if (Store.IsGpsMode)
			{
				panelAntennaGps.Visibility = ViewStates.Gone;
				if (Store.GpsReceiver != null)
				{
            		panelAntennaGps.Caption = Store.Strings[XPDC.SpPtPoleGPSHeight];
				}
				else if (Store.TotalStation != null)
				{
            		panelAntennaGps.Caption = Store.Strings[XPDC.SpPtAntennaGPSHeight];
				}
			}
			else
			{
				panelAntennaGps.Visibility = ViewStates.Visible;
			}
			this.panelAntennaGps.PoleType = Store.PoleType;
			this.panelAntennaGps.EditComponent.Value = Store.AntennaHeight;

			this.panelSurveyCodes = view.FindViewById<PanelCodesInput>(Resource.Id.code);
			this.panelSurveyCodes.Caption = Store.Strings[XPDC.Code];
			this.panelSurveyCodes.OnSelectedSurveyCode += SurveyCode_Selected;

			this.panelMemo = view.FindViewById<PanelMemoInput>(Resource.Id.description);
			this.panelMemo.Caption = Store.Strings[XPDC.SpDescription];
			this.panelDateTime = view.FindViewById<PanelTextInput>(Resource.Id.panelDateTime);
			this.panelDateTime.Caption = Store.Strings[XPDC.SpTime];
			this.panelDateTime.EditComponent.Enabled = false;
			// FillData runs before the TextChanged handlers are attached, so filling the panels
			// does not mark the results as stale.
			this.FillData();

			this.panelStoreCode.EditComponent.TextChanged += OnTextChanged;
			this.panelAntennaGps.EditComponent.TextChanged += EditTextPanelPole_TextChanged;
			this.panelSurveyCodes.EditComponent.TextChanged += OnTextChanged;
			this.panelMemo.EditComponent.TextChanged += OnTextChanged;

			return view;
		}

		/// <summary>
		/// Any edit marks the results stale, and the flag stays set until the owner clears it
		/// through UpdateResults.
		/// </summary>
		private void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			this.updateResults = true;
		}

		private void EditTextPanelPole_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			this.updateResults = true;
		}

		public bool UpdateResults
		{
			get
			{
				return updateResults;
			}

			set
			{
				updateResults = value;
			}
		}

		/// <summary>
		/// Saving on pause lets FillData restore the typed values when the view is recreated,
		/// instead of reloading the activity's values.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			SaveData();
		}

		void SurveyCode_Selected(object sender, EventArgs e)
		{
			// GetCodeData writes the layer, index, colour and scale straight into Store fields and
			// returns WriteSymbolData; codeType is discarded. Only a true result replaces the
			// description, and the description is cleared when no code is selected.
			if (panelSurveyCodes.SurveyCodeSelected != null)
			{
				String description = "";
				SurveyCodeType codeType;
				Store.WriteSymbolData = Store.CurrentDocument.CodeLibrary.GetCodeData(this.panelSurveyCodes.EditComponent.Text, out description, out Store.SymbolLayer,
					out Store.SymbolIndex, out Store.SymbolColor, out codeType, out Store.SymbolScale);
				if (Store.WriteSymbolData)
				{
					this.panelMemo.EditComponent.Text = description;
				}
			}
			else
			{
				this.panelMemo.EditComponent.Text = "";
			}
		}

    	/// <summary>
    	/// These keys must match the ones FillData reads back in its restore branch.
    	/// </summary>
    	private void SaveData()
	    {
        	//Prepara bundle
	        bundle.PutString("PointName", panelStoreCode.EditComponent.Text);
	        bundle.PutString("Code", panelSurveyCodes.EditComponent.Text);
	        bundle.PutString("Description", panelMemo.EditComponent.Text);
			bundle.PutDouble("AntennaHeight", panelAntennaGps.EditComponent.Value);
    	}

		public void FillData()
		{
			// On the first call SaveData runs at once, so the bundle holds all four keys before
			// any later restore reads them.
			if (createControls)    // first time
			{
				this.createControls = false;
				this.panelStoreCode.EditComponent.Text = Store.PointNameValue;
				this.panelSurveyCodes.EditComponent.Text = Store.PointCodeText;
				this.panelMemo.EditComponent.Text = Store.PointDescription;
				this.panelAntennaGps.EditComponent.Value = Store.AntennaHeight;

				SaveData();
			}
			else
			{
				this.panelStoreCode.EditComponent.Text = bundle.GetString("PointName");
				this.panelSurveyCodes.EditComponent.Text = bundle.GetString("Code");
				this.panelMemo.EditComponent.Text = bundle.GetString("Description");
				this.panelAntennaGps.EditComponent.Value = this.bundle.GetDouble("AntennaHeight");
			}
			// An edited point shows its stored time converted to local time; otherwise the current
			// time converted to universal time is shown. Both use a short date followed by a long
			// time.
			if (Store.EditedPoint != null)
			{
				this.panelDateTime.EditComponent.Text = MIRITIA.Core.Common.DateToStringShort(Store.EditedPoint.PointDateTime.ToLocalTime()) +
					" " + MIRITIA.Core.Common.TimeToStringLong(Store.EditedPoint.PointDateTime.ToLocalTime());
			}
			else
			{
				this.panelDateTime.EditComponent.Text = MIRITIA.Core.Common.DateToStringShort(DateTime.Now.ToUniversalTime()) +
					" " + MIRITIA.Core.Common.TimeToStringLong(DateTime.Now.ToUniversalTime());
			}
		}
		#endregion

    }
}
