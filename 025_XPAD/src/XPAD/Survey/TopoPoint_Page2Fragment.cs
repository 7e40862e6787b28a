using System;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components.UI;

namespace XPAD.Survey
{
	/// <summary>
	/// A simple<see cref="Android.Support.V4.App.Fragment" />subclass.
	/// </summary>
	public class TopoPoint_Page2Fragment : Android.Support.V4.App.Fragment
	{
		// Members
		public View view;
		internal TopoPointActivity   m_ActivityRef;
		internal PanelCodesInput     codesPanel;
		internal PanelMemoInput      memoPanel;
		internal PanelTextInput      textPanel;
		internal PanelButtonInput    buttonPanel;

		private bool m_TopoPointChanged;
		private Bundle m_StatusBundle;

		// -------------------------------------------------------

		public TopoPoint_Page2Fragment()
		{
            // The standard empty constructor required by the framework.
            // It is used when the device is first powered on, when the
			// "slide to unlock" screen is displayed, when the starting
			// activity is created, and also when the activity is recreated
			// after a orientation change.
			// In all these cases, the OnCreateView method is then also
			// subsequently called.
	
		}

		// -------------------------------------------------------

		public TopoPoint_Page2Fragment(TopoPointActivity activity)
		{
			// We need a custom constructor because we must bind the code reader
			// to the form that invokes the code selection dialog.
			// Attention: this constructor is not called by the framework. Instead
            // OnCreateView is called directly by the framework with a single
            // parameter.

			m_ActivityRef = activity;
			// Starts true so the first OnCreateView loads code and description from the current
			// point rather than from the still empty bundle.
			m_TopoPointChanged = true;
			// Holds the last typed code and description across view recreation; it lives in the
			// fragment instance, not in savedInstanceState, so it only survives while this
			// instance is reused.
			m_StatusBundle = new Bundle();
			return;
		}

		// -------------------------------------------------------

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflate the layout for this fragment

			view = inflater.Inflate(Resource.Layout.TopoPoint_Detail_Page2_Fragment, container, false);

			codesPanel = view.FindViewById<PanelCodesInput>(Resource.Id.pnl_code);
			memoPanel = view.FindViewById<PanelMemoInput>(Resource.Id.pnl_desc);
			textPanel = view.FindViewById<PanelTextInput>(Resource.Id.pnl_point_datetime);
			buttonPanel = view.FindViewById<PanelButtonInput>(Resource.Id.pnl_gis_data);

			// With this feature the GIS panel and its separator are hidden, yet the button is
			// still fully set up below.
			if (Surveying.LicenseManager.IsFeatureTen())
			{
				textPanel.Separator_Visibility = ViewStates.Gone;
				buttonPanel.Separator_Visibility = ViewStates.Gone;
				buttonPanel.Visibility = ViewStates.Gone;

				buttonPanel.SetButtonBackgroundColor(Resources.GetDrawable(XPAD.Resource.Color.lightgray));

				buttonPanel.Caption = m_ActivityRef.Strings[13];
				buttonPanel.Button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.overlay_button_edit_photo)); // Set button background
				buttonPanel.Button.Text = m_ActivityRef.Strings[14]; // Set button text
				// Not clickable, so the Click handler attached next only runs if something later
				// sets Clickable back to true.
				buttonPanel.Button.Clickable = false;
				buttonPanel.Button.Click += (object ob, EventArgs evt) =>
					{
						// Create a new Intent for our Activity

						Intent intent = new Intent(m_ActivityRef, typeof(XPAD.GIS.dlgEditGISData));

						// Make a new Intent pass data to Activity B

						intent.PutExtra("panellock", (m_ActivityRef.CurrentPoint.GISData.Length == 0));
						// Sends the code as currently typed in the panel, which may differ from
						// the point's stored PointCode.
						intent.PutExtra("pointcode", codesPanel.EditComponent.Text);
						intent.PutExtra("data", m_ActivityRef.CurrentPoint.GISData);
						intent.PutExtra("record_count", m_ActivityRef.IsNew);
						// Request code 2 lets the activity tell this result apart from the sketch
						// camera request.
						m_ActivityRef.StartActivityForResult(intent, 2);
						return;
					};
			}
			else
			{
				textPanel.Separator_Visibility = ViewStates.Gone;
				buttonPanel.Visibility = ViewStates.Gone;
			}
			// The timestamp is shown read only; FillData writes it on every view creation.
			textPanel.EditComponent.Enabled = false;

			codesPanel.Caption = m_ActivityRef.Strings[6];
			memoPanel.Caption = m_ActivityRef.Strings[8];
			textPanel.Caption = m_ActivityRef.Strings[12];

			// The description field is kept at a fixed height of three lines.
			memoPanel.EditComponent.SetLines(3); // Set lines maximum number

			codesPanel.OnSelectedSurveyCode += PointCode_OnSelectedSurveyCode;
			// Set after the selection handler is attached but before FillData, so the initial text
			// is entered under the numeric code setting.
			codesPanel.EditComponent.NumericInput = PanelCodesInput.NumericCodes;
			FillData();

			return view; // Return view back to activity
		}

		// -------------------------------------------------------

		public override void OnPause()
		{
			base.OnPause();
			// Saving after every pause keeps the bundle current, so the next OnCreateView on this
			// same instance restores what the user typed instead of the stored point values.
			SaveData();
			return;
		}

		// -------------------------------------------------------

		private void SaveData()
		{
			// For some reason the Fragment is reused when a new
			// TopoPoint is created. So to be sure we need to save
			// and restore the data even when no OnConfigurationChanges()
			// occurs.

			m_StatusBundle.PutString("PointCode", codesPanel.EditComponent.Text);
			m_StatusBundle.PutString("PointDesc", memoPanel.EditComponent.Text);
			return;
		}

		// -------------------------------------------------------

		private void FillData()
		{
			// Only the first fill after the custom constructor reads the point; every later fill
			// reads the bundle.
			if (m_TopoPointChanged)
			{
				m_TopoPointChanged = false;

				codesPanel.EditComponent.Text = m_ActivityRef.CurrentPoint.PointCode;
				memoPanel.EditComponent.Text = m_ActivityRef.CurrentPoint.PointDesc;

				// Primes the bundle right away so the else branch never reads missing keys, even
				// if no pause happens in between.
				SaveData();
			}
			else // orientation change
			{
				codesPanel.EditComponent.Text = m_StatusBundle.GetString("PointCode");
				memoPanel.EditComponent.Text = m_StatusBundle.GetString("PointDesc");
			}

			// Converted to local time for display only; the point keeps its original value.
			textPanel.EditComponent.Text = MIRITIA.Core.Common.DateToStringShort(m_ActivityRef.CurrentPoint.PointDateTime.ToLocalTime()) + " - "
				+ MIRITIA.Core.Common.TimeToStringLong(m_ActivityRef.CurrentPoint.PointDateTime.ToLocalTime());

			return;
		}

		// -------------------------------------------------------

		private void PointCode_OnSelectedSurveyCode(object sender, EventArgs e)
		{
			// With no selected code the description is cleared; with a code whose lookup returns
			// false it is left as typed.
			if (codesPanel.SurveyCodeSelected != null)
			{
				string PointDesc_Out;
				SurveyCodeType codeType;

				// The out arguments write layer, symbol, style and size straight into activity
				// fields, so calling this replaces the activity's pending symbol state.
				m_ActivityRef.SymbolPending = m_ActivityRef.Document.CodeLibrary.GetCodeData(codesPanel.EditComponent.Text, out PointDesc_Out, out m_ActivityRef.LayerIndex, out m_ActivityRef.PointSymbol, out m_ActivityRef.PointStyle, out codeType, out m_ActivityRef.SymbolSize);

				if (m_ActivityRef.SymbolPending)
				{ 
					this.memoPanel.EditComponent.Text = PointDesc_Out;
				}
			}
			else
				this.memoPanel.EditComponent.Text = "";

			return;
		}

		// -------------------------------------------------------
	}
}
