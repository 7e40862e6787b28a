// Import for Android Support library
using Android.Support.V4.App;
using Android.Support.V4.View;

using Android.Graphics;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Gms.Common;
using Android.Telephony;
using Android.Media;

using Android.Hardware;
using Android.Locations;
using Android.Views.Animations;



using Java.Lang;
using Android.Text;
using Android.Text.Method;
using MIRITIA.Dialogs;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// An Android support fragment that builds the RTK position settings page for a GPSStartBase
    /// host activity. OnCreateView inflates the layout, finds the rover name, radio menu,
    /// seconds-on-point, max RMS and timeout controls, and gives them localized captions. It sets
    /// their limits from resource values and seeds their values from the host's m_iSecondsOnPoint,
    /// m_dMaxRMS and m_iTimeout fields. The controls stay null until OnCreateView has run.
    /// </summary>
    public class GPSStartBase_PageRTKPos : Android.Support.V4.App.Fragment
    {
        // Constructors
        public GPSStartBase_PageRTKPos()
            : base()
        { }
        /// <summary>
        /// Calls Init at once, so OnCreateView later skips taking the host from Activity.
        /// </summary>
        public GPSStartBase_PageRTKPos(GPSStartBase activity)
            : base()
        {
            Init(activity);
        }

        /// <summary>
        /// Sets HostActivity and Document, which OnCreateView reads: from the constructor that
        /// takes the activity or, after the parameterless one, from OnCreateView with the host
        /// activity.
        /// </summary>
        void Init(GPSStartBase activity)
        {
            HostActivity = activity;
            Document = HostActivity.Document;
        }

        /// <summary>
        /// Only calls the base method; no input values are stored here.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // After the parameterless constructor HostActivity is still null, so the host comes
            // from Activity; the cast throws if that activity is not a GPSStartBase.
            if (HostActivity == null)
                Init((GPSStartBase)Activity);
            // The third argument, attachToRoot, is true only when the resource integer is nonzero.
            view = inflater.Inflate(ResourceIds.GetInt(261057), container, ResourceIds.GetInt(261061) != 0);

            RoverNameInput = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(ResourceIds.GetInt(261065));
            RoverNameLabel = view.FindViewById<TextView>(ResourceIds.GetInt(261069));
            RadioMenu = view.FindViewById<MIRITIA.Components.UI.RadioGroupMenu>(ResourceIds.GetInt(261073));
            // Captions are looked up in the host's LocalizedStrings by resource id, not
            // hard-coded.
            RoverNameInput.Caption = HostActivity.LocalizedStrings[ResourceIds.GetInt(261077)];

            SecondsOnPointInput = view.FindViewById<MIRITIA.Components.UI.PanelUpDownIntegerInput>(ResourceIds.GetInt(261081));
            MaxRmsInput = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(ResourceIds.GetInt(261085));
            TimeoutInput = view.FindViewById<MIRITIA.Components.UI.PanelUpDownIntegerInput>(ResourceIds.GetInt(261089));
            // The minimum value and whether it is enforced both come from resource integers, with
            // nonzero meaning enforced.
            SecondsOnPointInput.Caption = HostActivity.LocalizedStrings[ResourceIds.GetInt(261093)];

            ((MIRITIA.Components.UI.IntegerEdit)SecondsOnPointInput.EditComponent).MinValue = ResourceIds.GetInt(261097);
            ((MIRITIA.Components.UI.IntegerEdit)SecondsOnPointInput.EditComponent).CheckMinValue = ResourceIds.GetInt(261101) != 0;
            ((MIRITIA.Components.UI.IntegerEdit)SecondsOnPointInput.EditComponent).Value = HostActivity.m_iSecondsOnPoint;
            MaxRmsInput.Caption = HostActivity.LocalizedStrings[ResourceIds.GetInt(261105)];

            // Distance type and decimal count follow the document's LineStore settings, so the
            // value is shown in the document's units and precision; its minimum is read with
            // GetDouble.
            MaxRmsInput.EditComponent.DistanceType = Document.LineStore.DistanceUnits2.DistanceType;
            ((MIRITIA.Components.UI.DoubleEdit)MaxRmsInput.EditComponent).DecDigits = (int)Document.LineStore.Precision.Decimals;
            ((MIRITIA.Components.UI.DoubleEdit)MaxRmsInput.EditComponent).MinValue = ResourceIds.GetDouble(261109);
            ((MIRITIA.Components.UI.DoubleEdit)MaxRmsInput.EditComponent).CheckMinValue = ResourceIds.GetInt(261117) != 0;
            ((MIRITIA.Components.UI.DoubleEdit)MaxRmsInput.EditComponent).Value = HostActivity.m_dMaxRMS;
            // Follows the same pattern as the seconds input, seeded from m_iTimeout.
            TimeoutInput.Caption = HostActivity.LocalizedStrings[ResourceIds.GetInt(261121)];
            ((MIRITIA.Components.UI.IntegerEdit)TimeoutInput.EditComponent).MinValue = ResourceIds.GetInt(261125);
            ((MIRITIA.Components.UI.IntegerEdit)TimeoutInput.EditComponent).CheckMinValue = ResourceIds.GetInt(261129) != 0;
            ((MIRITIA.Components.UI.IntegerEdit)TimeoutInput.EditComponent).Value = HostActivity.m_iTimeout;
            // The same view is also kept in the public view field.
            return view;
        }


        public View view;
        internal GPSStartBase HostActivity;

        /// <summary>
        /// Taken from HostActivity.Document in Init; OnCreateView reads its LineStore settings.
        /// </summary>
        CommandLineInvoker Document;

        PanelLabelInput RoverNameInput;
        /// <summary>
        /// These are internal so other code in the assembly can reach the controls once
        /// OnCreateView has filled them.
        /// </summary>
        internal RadioGroupMenu RadioMenu;
        internal PanelUpDownIntegerInput SecondsOnPointInput;
        internal PanelDistanceInput MaxRmsInput;
        internal PanelUpDownIntegerInput TimeoutInput;
        TextView RoverNameLabel;
    }
}
