/*
 * A fragment page that shows and edits the code and description of the parent activity's current
 * measurement. When a licensed feature is on, it also offers a button that opens a GIS data editor
 * for that measurement's point. On the first view creation it fills both text fields from the
 * current measure and copies them into a private Bundle. OnPause writes the field texts back to
 * that Bundle, and later view creations restore from it. Choosing a survey code fills the
 * description and writes symbol settings into fields of the parent activity.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support;
using Android.Support.V4.App;


namespace XPAD.Survey
{
	public class FieldBookMeas_CodePageFragment : Android.Support.V4.App.Fragment
	{
		public View view;
		/// <summary>
		/// Set only by the one-argument constructor; every handler here reads strings, the current
		/// measure and the document through it.
		/// </summary>
		internal FieldBookMeasActivity parentActivity;
		internal PanelCodesInput codesPanel;
		internal MIRITIA.Components.UI.PanelTextInput textPanel;
		internal MIRITIA.Components.UI.PanelButtonInput buttonPanel;
		/// <summary>
		/// True after the one-argument constructor and cleared by the first restore, so only the
		/// first view creation reads values from the current measure; later ones read from mBundle.
		/// </summary>
		private bool dataInitialized;
		/// <summary>
		/// A private store of the two field texts under the keys EDIT_CODE and EDIT_NAME, kept
		/// across view recreations; it is not the savedInstanceState passed to OnCreateView.
		/// </summary>
		private Bundle mBundle;

		public FieldBookMeas_CodePageFragment()
		{
		}

		public FieldBookMeas_CodePageFragment(FieldBookMeasActivity activity) : base()
		{
			this.parentActivity = activity;
			this.dataInitialized = true;
			this.mBundle = new Bundle();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false because the fragment manager adds the returned view to the
			// container itself.
			this.view = inflater.Inflate(Resource.Layout.FormFieldBookMeas_CodePage, container, false);

			this.codesPanel = this.view.FindViewById<PanelCodesInput>(XPAD.Resource.Id.FormFieldBookMeas_codePageSurveyCodebox);
			this.codesPanel.OnSelectedSurveyCode += ButtonFunctionToolbox_SurveyCodes_FinishedSelection;
			this.textPanel = this.view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(XPAD.Resource.Id.FormFieldBookMeas_PageName);

			// Captions come from the activity's string table, indexed by the enum value cast to
			// uint.
			this.codesPanel.Caption = this.parentActivity.Strings[(uint)TSurveyCodeStr.scsFieldEntityPt];
			this.textPanel.Caption = this.parentActivity.Strings[(uint)TSurveyCodeStr.scsFieldEntityPtDescription];

			this.buttonPanel = this.view.FindViewById<MIRITIA.Components.UI.PanelButtonInput>(XPAD.Resource.Id.FormFieldBookMeas_pageSurveyGISButton);
			// The feature check decides whether the GIS button row is shown; when it is, the text
			// panel's separator is hidden so the two panels read as one group.
			if (Surveying.LicenseManager.IsFeatureTen())
			{
				this.textPanel.Separator_Visibility = Android.Views.ViewStates.Gone;
				this.buttonPanel.Separator_Visibility = Android.Views.ViewStates.Gone;
				this.buttonPanel.Visibility = Android.Views.ViewStates.Visible;
				this.buttonPanel.SetButtonBackgroundColor(this.Resources.GetDrawable(Resource.Drawable.button_standard));

				this.buttonPanel.Caption = this.parentActivity.Strings[(uint)TSurveyCodeStr.scs3DArtwork];
				this.buttonPanel.Button.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.law_task_edit));
				this.buttonPanel.Button.Text = this.parentActivity.Strings[(uint)TSurveyCodeStr.scsEnterText];
				this.buttonPanel.Button.Clickable = true;
				this.buttonPanel.Button.Click += surveyGISButton_Click;
			}
			else
			{
				this.textPanel.Separator_Visibility = Android.Views.ViewStates.Visible;
				this.buttonPanel.Visibility = Android.Views.ViewStates.Gone;
			}

			// Must run after the panels are looked up, since it writes into their edit components.
			this.restoreDialogContent();

			return this.view;
		}

		public override void OnPause()
		{
			base.OnPause();
			// Captures whatever the user typed so that a recreated view shows the same text
			// instead of the original measure values.
			this.saveDialogContent();
		}

		private void saveDialogContent()
		{
			this.mBundle.PutString("EDIT_CODE", ((EditText)this.codesPanel.EditComponent).Text);
			this.mBundle.PutString("EDIT_NAME", ((EditText)this.textPanel.EditComponent).Text);
		}

		private void restoreDialogContent()
		{
			if (this.dataInitialized)
			{
				this.dataInitialized = false;
				// Only these four measure types carry a code and description; for any other type
				// the fields keep their inflated contents.
				if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPS)
				{
					this.refreshDialog(((FieldbookMeasureGPS)this.parentActivity.CurrentMeasure).PointCode, ((FieldbookMeasureGPS)this.parentActivity.CurrentMeasure).PointDesc);
				}
				else if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPSDistDist)
				{
					this.refreshDialog(((FieldbookMeasureGPSDistDist)this.parentActivity.CurrentMeasure).PointCode, ((FieldbookMeasureGPSDistDist)this.parentActivity.CurrentMeasure).PointDesc);
				}
				else if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPSAlignOffset)
				{
					this.refreshDialog(((FieldbookMeasureGPSAlignOffset)this.parentActivity.CurrentMeasure).PointCode, ((FieldbookMeasureGPSAlignOffset)this.parentActivity.CurrentMeasure).PointDesc);
				}
				else if (this.parentActivity.CurrentMeasure is FieldbookMeasureTPS)
				{
					this.refreshDialog(((FieldbookMeasureTPS)this.parentActivity.CurrentMeasure).PointCode, ((FieldbookMeasureTPS)this.parentActivity.CurrentMeasure).PointDesc);
				}

				// Makes the Bundle mirror the freshly filled fields right away, so a restore
				// before any OnPause still has both keys.
				this.saveDialogContent();
			}
			else
			{
				((EditText)this.codesPanel.EditComponent).Text = this.mBundle.GetString("EDIT_CODE");
				((EditText)this.textPanel.EditComponent).Text = this.mBundle.GetString("EDIT_NAME");
			}
		}

		private void refreshDialog(string code, string name)
		{
			((EditText)this.codesPanel.EditComponent).Text = code;
			((EditText)this.textPanel.EditComponent).Text = name;
		}

		private void ButtonFunctionToolbox_SurveyCodes_FinishedSelection(object sender, EventArgs e)
		{
			// With no code selected the description is cleared rather than left stale.
			if (this.codesPanel.SurveyCodeSelected != null)
			{
				string sCode = "";
				SurveyCodeType typeFound;
				// Looks up the code typed in the codes field; the symbol code, index, default
				// layer and size are written directly into the parent activity's fields, and the
				// returned flag becomes ApplySymbolStyle.
				this.parentActivity.ApplySymbolStyle = this.parentActivity.Document.mySurveyCodes.GetCodeData(((EditText)this.codesPanel.EditComponent).Text, out sCode, out this.parentActivity.SymbolCode, out this.parentActivity.SymbolIndex, out this.parentActivity.DefaultLayer, out typeFound, out this.parentActivity.SymbolSize);
				// The description is replaced by the looked-up text only when the lookup reports
				// success.
				if (this.parentActivity.ApplySymbolStyle)
				{
					((EditText)this.textPanel.EditComponent).Text = sCode;
				}
			}
			else
			{
				((EditText)this.textPanel.EditComponent).Text = "";
			}
		}

		void surveyGISButton_Click(object sender, EventArgs e)
		{
			// Stays 0 when the current measure is none of the four types, and that 0 is then
			// passed to the point lookup.
			uint pointID = 0;
			if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPS)
			{
				pointID = ((FieldbookMeasureGPS)this.parentActivity.CurrentMeasure).PointID;
			}
			else if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPSDistDist)
			{
				pointID = ((FieldbookMeasureGPSDistDist)this.parentActivity.CurrentMeasure).PointID;
			}
			else if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPSAlignOffset)
			{
				pointID = ((FieldbookMeasureGPSAlignOffset)this.parentActivity.CurrentMeasure).PointID;
			}
			else if (this.parentActivity.CurrentMeasure is FieldbookMeasureTPS)
			{
				pointID = ((FieldbookMeasureTPS)this.parentActivity.CurrentMeasure).PointID;
			}

			TTopoPoint point;
			// A non-negative result means the point was found; otherwise the button does nothing.
			if (this.parentActivity.Document.Survey.FindPointByID(pointID, out point) >= 0) 
			{
				Intent graphicalEditor = new Intent(this.parentActivity, typeof(XPAD.GIS.dlgEditGISData));
				// The editor opens read-only when the point has no GIS data yet, and editing by
				// the user is switched off either way.
				graphicalEditor.PutExtra("Read_Only", point.GISData.Length == 0);
				graphicalEditor.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_CODES, ((EditText)this.codesPanel.EditComponent).Text);
				graphicalEditor.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA, point.GISData);
				graphicalEditor.PutExtra("Allow_User_To_Edit", false);

				((Activity)this.parentActivity).StartActivityForResult(graphicalEditor, FieldBookMeasActivity.ActionCheckPoint);
			}
		}

		/// <summary>
		/// Resolves the point the same way as the GIS button handler, stores the given string as
		/// its GIS data and saves it to the document database; nothing is stored if the point is
		/// not found.
		/// </summary>
		internal void SaveGisData(string geoJSON) 
		{
			uint pointID = 0;
			if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPS)
			{
				pointID = ((FieldbookMeasureGPS)this.parentActivity.CurrentMeasure).PointID;
			}
			else if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPSDistDist)
			{
				pointID = ((FieldbookMeasureGPSDistDist)this.parentActivity.CurrentMeasure).PointID;
			}
			else if (this.parentActivity.CurrentMeasure is FieldbookMeasureGPSAlignOffset)
			{
				pointID = ((FieldbookMeasureGPSAlignOffset)this.parentActivity.CurrentMeasure).PointID;
			}
			else if (this.parentActivity.CurrentMeasure is FieldbookMeasureTPS)
			{
				pointID = ((FieldbookMeasureTPS)this.parentActivity.CurrentMeasure).PointID;
			}

			TTopoPoint point;
			if (this.parentActivity.Document.Survey.FindPointByID(pointID, out point) >= 0) 
			{
				point.GISData = geoJSON;
				point.Save(this.parentActivity.Document.Database);
			}
		}
	}
}
