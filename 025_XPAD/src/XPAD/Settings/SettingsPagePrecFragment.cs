/*
 * Shows the document's decimal precision settings as seven digit-count pickers (0 to 9) and writes
 * the choices back. OnCreateView inflates the page and finds each picker. It selects each picker's
 * stored count, or 2 when that count is out of range, and then calls UpdateData, which adds the
 * current angle, length, area, slope and read-mode labels from ma.Strings to the captions.
 * SaveData copies each selected position into the shared document settings, reached through
 * MainActivity.AppActivity, and saves them with the document session. UpdateData and SaveData
 * depend on OnCreateView having run first, because the picker fields are assigned only there.
 */
using Android.OS;
using Android.Views;


namespace XPAD.Settings
{
	public class SettingsPagePrecFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Source of the caption strings, read by index. Set by the constructor or, failing that,
		/// taken from the host activity in OnCreateView.
		/// </summary>
		SettingsActivity ma;

		/// <summary>
		/// Inflated page root. It stays null until OnCreateView, and UpdateData treats it as the
		/// sign that the picker fields below are assigned.
		/// </summary>
		public View view;

		/// <summary>
		/// One picker per precision setting. Each is assigned in OnCreateView, then read by
		/// UpdateData for its caption and by SaveData for its selected position.
		/// </summary>
		MIRITIA.Components.UI.PanelComboInput panelComboAngle;
		MIRITIA.Components.UI.PanelComboInput panelComboDistance;
		MIRITIA.Components.UI.PanelComboInput panelComboHeight;
		MIRITIA.Components.UI.PanelComboInput panelComboDigits;
		MIRITIA.Components.UI.PanelComboInput panelComboArea;
		MIRITIA.Components.UI.PanelComboInput panelComboSlope;
		MIRITIA.Components.UI.PanelComboInput panelComboPointValue;

		public SettingsPagePrecFragment() { }
		/// <summary>
		/// The parameterless constructor leaves ma null, and both OnCreateView and UpdateData read
		/// ma.Strings, so OnCreateView takes ma from the host activity when it is still null.
		/// </summary>
		public SettingsPagePrecFragment(SettingsActivity ma) 
		{ 
			this.ma = ma;
		}

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			if(ma == null)
				ma = Activity as SettingsActivity;

			// Inflated with attachToRoot false, so the returned view is attached to the container
			// by the fragment manager rather than here.
			view = inflater.Inflate(Resource.Layout.settings_page_prec, container, false);

			MIRITIA.Components.UI.PanelLabelInput panelLabelMU = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.panelLabelMeasureUnit);


			((MIRITIA.Components.UI.PanelInput)panelLabelMU).Caption = ma.Strings[0];			

			// Entries "0" to "9", so a picker position equals the digit count it shows. This lets
			// OnCreateView select by the stored count and SaveData store the position directly.
			string[] cmb_choices = new string[10];
			for(int i = 0; i < 10; i++)
			{
				cmb_choices[i] = i.ToString();
			}

			panelComboAngle = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelComboPrecAngle);
			panelComboAngle.ComboComponent.SetDialogStyle(1);
			// A stored count outside 0..9 matches no entry, so index 2 is selected instead. For
			// example, AngleDigits 4 selects "4", while 12 or -1 selects "2". The same check
			// repeats for each picker below.
			if(MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDigits >= 0 && MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDigits < cmb_choices.Length)
				panelComboAngle.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboAngle).Caption, cmb_choices, MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDigits);
			else
				panelComboAngle.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboAngle).Caption, cmb_choices, 2);

			panelComboDistance = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelComboPrecDistance);
			panelComboDistance.ComboComponent.SetDialogStyle(1);
			if(MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDigits >= 0 && MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDigits < cmb_choices.Length)
				panelComboDistance.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboDistance).Caption, cmb_choices, MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDigits);
			else
				panelComboDistance.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboDistance).Caption, cmb_choices, 2);
			
			panelComboHeight = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelComboPrecHeight);
			panelComboHeight.ComboComponent.SetDialogStyle(1);
			if(MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDigits >= 0 && MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDigits < cmb_choices.Length)
				panelComboHeight.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboHeight).Caption, cmb_choices, MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDigits);
			else
				panelComboHeight.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboHeight).Caption, cmb_choices, 2);

			panelComboDigits = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelComboPrecDigits);
			panelComboDigits.ComboComponent.SetDialogStyle(1);
			if(MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits >= 0 && MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits < cmb_choices.Length)
				panelComboDigits.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboDigits).Caption, cmb_choices, MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits);
			else
				panelComboDigits.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboDigits).Caption, cmb_choices, 2);
			
			panelComboArea = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelComboPrecArea);
			panelComboArea.ComboComponent.SetDialogStyle(1);
			if(MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AreaDigits >= 0 && MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AreaDigits < cmb_choices.Length)
				panelComboArea.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboArea).Caption, cmb_choices, MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AreaDigits);
			else
				panelComboArea.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboArea).Caption, cmb_choices, 2);
			
			panelComboSlope = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelComboPrecSlope);
			panelComboSlope.ComboComponent.SetDialogStyle(1);
			if(MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDigits >= 0 && MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDigits < cmb_choices.Length)
				panelComboSlope.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboSlope).Caption, cmb_choices, MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDigits);
			else
				panelComboSlope.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboSlope).Caption, cmb_choices, 2);

			panelComboPointValue = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.panelComboPrecPointValue);
			panelComboPointValue.ComboComponent.SetDialogStyle(1);
			if(MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.PointValueDigits >= 0 && MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.PointValueDigits < cmb_choices.Length)
				panelComboPointValue.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboPointValue).Caption, cmb_choices, MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.PointValueDigits);
			else
				panelComboPointValue.ComboComponent.SetSpinner(((MIRITIA.Components.UI.PanelInput)panelComboPointValue).Caption, cmb_choices, 2);

			// Runs only after all seven picker fields are assigned, because UpdateData writes
			// every caption. The SetSpinner calls above were given the captions the layout had
			// before this update.
			UpdateData();

			return view;
		}

		public void UpdateData()
		{
			// Lets callers refresh the page before its view exists without reaching the unassigned
			// picker fields.
			if(view == null)
				return;

			string sAngleUnit;
			// Picks the angle unit label. Any unit other than degrees, grades or radians gives an
			// empty label.
			if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleUnit == MIRITIA.Core.AngleType.atDegree)
				sAngleUnit = ma.Strings[0];
			else if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleUnit == MIRITIA.Core.AngleType.atGrades)
				sAngleUnit = ma.Strings[3];
			else if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleUnit == MIRITIA.Core.AngleType.atRadians)
				sAngleUnit = ma.Strings[4];
			else
				sAngleUnit = "";

			((MIRITIA.Components.UI.PanelInput)panelComboAngle).Caption = ma.Strings[1] + " [" + sAngleUnit;

			string sLengthUnit;
			string sAreaUnit;
			// Length and area labels are chosen as a pair. Feet and fractional feet share one
			// pair, and US feet and US fractional feet share another. Any other unit leaves both
			// empty.
			if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == MIRITIA.Core.DistanceUnits.duMeters)
			{
				sLengthUnit = ma.Strings[10];
				sAreaUnit = ma.Strings[11];
			}
			else if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == MIRITIA.Core.DistanceUnits.duFeet || MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == MIRITIA.Core.DistanceUnits.duFeetFractional)
			{
				sLengthUnit = ma.Strings[6];
				sAreaUnit = ma.Strings[7];
			}
			else if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == MIRITIA.Core.DistanceUnits.duUSFeet || MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit == MIRITIA.Core.DistanceUnits.duUSFeetFractional)
			{
				sLengthUnit = ma.Strings[8];
				sAreaUnit = ma.Strings[9];
			}
			else
			{
				sLengthUnit = "";
				sAreaUnit = "";
			}

			((MIRITIA.Components.UI.PanelInput)panelComboDistance).Caption = ma.Strings[2] + " [" + sLengthUnit;
			((MIRITIA.Components.UI.PanelInput)panelComboHeight).Caption = ma.Strings[3] + " [" + sLengthUnit;
			((MIRITIA.Components.UI.PanelInput)panelComboDigits).Caption = ma.Strings[4] + " [" + sLengthUnit;
			((MIRITIA.Components.UI.PanelInput)panelComboArea).Caption = ma.Strings[5] + " [" + sAreaUnit;
			
			// Only percent and ratio slopes get a label; any other slope type leaves it empty.
			string sSlope;
			if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeType == MIRITIA.Core.SlopeType.stPercent)
				sSlope = ma.Strings[17];
			else if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeType == MIRITIA.Core.SlopeType.stRatio)
				sSlope = ma.Strings[18];
			else
				sSlope = "";
			((MIRITIA.Components.UI.PanelInput)panelComboSlope).Caption = ma.Strings[12] + " [" + sSlope;

			// The point-value caption shows the angle read mode. STANDARD gives Strings[15], and
			// every other mode gives Strings[16].
			string sAngle;
			if(MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleReadMode == MIRITIA.Core.AngleReadMode.STANDARD)
				sAngle = ma.Strings[15];
			else
				sAngle = ma.Strings[16];
			((MIRITIA.Components.UI.PanelInput)panelComboPointValue).Caption = ma.Strings[14] + " [" + sAngle;
		}

		/// <summary>
		/// Writes each picker's position back as a short digit count; position 3, for example,
		/// stores 3. Call it only after OnCreateView, since the picker fields are null until then.
		/// </summary>
		public void SaveData()
		{
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDigits = (short)panelComboAngle.ComboComponent.SelectedItemPosition;
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DistanceDigits = (short)panelComboDistance.ComboComponent.SelectedItemPosition;
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.HeightDigits = (short)panelComboHeight.ComboComponent.SelectedItemPosition;
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits = (short)panelComboDigits.ComboComponent.SelectedItemPosition;
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AreaDigits = (short)panelComboArea.ComboComponent.SelectedItemPosition;
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.SlopeDigits = (short)panelComboSlope.ComboComponent.SelectedItemPosition;
			// TachymetricDigits has no picker of its own and takes the same selection as
			// DecimalDigits, from panelComboDigits.
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.TachymetricDigits = (short)panelComboDigits.ComboComponent.SelectedItemPosition;
			MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.PointValueDigits = (short)panelComboPointValue.ComboComponent.SelectedItemPosition;
			// Persists DocumentSettings through the document's session once all eight precision
			// fields have been set.
			MainActivity.AppActivity.Document.DocumentSettings.Save(MainActivity.AppActivity.Document.Session);
		}
	}
}
