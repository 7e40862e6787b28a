/*
 * Builds the echo sounder parameter page, whose one visible input is a mounting angle. The angle
 * is cached in angleDepth: it is read from the profile, pushed into the editor by FillData, and
 * read back from the editor in OnPause. Between view rebuilds, the edited value is held in this
 * cache rather than written to the profile.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;

using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.ESounder;

using XPAD.Instruments;

using static MIRITIA.Components.UI.Dialogs;
using MIRITIA.Components.UI;


namespace XPAD.Settings
{
	public class NewProfileESounder_PageParamFragment : Android.Support.V4.App.Fragment
	{
		public View view;
		NewInstrumentProfileESounder activity;

		PanelLabelInput edtName;
		public PanelComboInput cbAntenna;
		public PanelAzimuthInput edtDepth;

		double angleDepth;
		bool angleDepthLoaded;

		public NewProfileESounder_PageParamFragment ()
		{
		}

		public NewProfileESounder_PageParamFragment (NewInstrumentProfileESounder ma) : base ()
		{
			activity = ma;
			// Reads the profile value here so that angleDepth is set even before any view exists.
			angleDepth = ((InstrumentProfileESounder)activity.Profile).ESounderSettings.AngleDepth;
		}

		public override View OnCreateView (LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			view =  inflater.Inflate (Resource.Layout.newinstrument_general_eso_param, container, false);
			edtName = view.FindViewById<PanelLabelInput> (Resource.Id.edtName);
			edtName.Caption = activity.TabTitles [(int)NewInstrumentProfileESounder.CaptionsName.aInstrumentName];
			cbAntenna = view.FindViewById<PanelComboInput> (Resource.Id.cbAntenna);
			cbAntenna.Visibility=ViewStates.Gone;

			edtDepth = view.FindViewById<PanelAzimuthInput>(Resource.Id.edtDepth);
			edtDepth.Caption = activity.Strings[(int)NewInstrumentProfileESounder.CaptionsName.mounting];
			// The editor uses angles measured clockwise from north, and takes its angle type and
			// decimal count from the open document's settings.
			edtDepth.EditComponent.AngleDirection=AngleDirection.adNorthClockwise;
			edtDepth.EditComponent.AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleType;
			edtDepth.EditComponent.DecDigits= (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.PositionDecimals;
			// Loads from the profile on the first view creation only, so an edit kept by OnPause
			// survives when the view is rebuilt.
			if (!angleDepthLoaded) {
				angleDepth = ((InstrumentProfileESounder)activity.Profile).ESounderSettings.AngleDepth;
				angleDepthLoaded = true;
			}

			FillData();

			return view;
		}
		public override void OnPause ()
		{
			base.OnPause ();

			// Keeps the edited value so that FillData restores it when OnCreateView runs again.
			angleDepth = edtDepth.EditComponent.Value;
		}

		public void FillData(){
			edtDepth.EditComponent.Value = angleDepth;
		}
	}
}
