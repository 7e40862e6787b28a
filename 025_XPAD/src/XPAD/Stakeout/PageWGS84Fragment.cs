/*
 * Collects a stakeout point as WGS84 latitude, longitude and height. OnCreateView inflates the
 * page, captions its inputs from the host activity's string table and sets each editor's units and
 * decimal digits from the survey document's settings. GetValues then reads the three edited values
 * and refuses the point with a warning when latitude and longitude are both zero. GetValues relies
 * on fields that OnCreateView assigns, so it only works once the view exists.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Java.Lang;

using MIRITIA.Components.UI;

namespace XPAD.Stakeout
{
    public class PageWGS84Fragment : Android.Support.V4.App.Fragment
    {
        public View view;
        internal PanelLatLongInput latitudeInput;
        internal PanelLatLongInput longitudeInput;
        internal PanelDistanceInput heightInput;
        /// <summary>
        /// Host activity, which supplies strings, the app bar title and the survey document
        /// settings.
        /// </summary>
        private SelectStakeoutPointActivity ma;

        /// <summary>
        /// Parameterless constructor leaves ma null; OnCreateView then takes it from the host
        /// activity for a fragment built this way.
        /// </summary>
        public PageWGS84Fragment() :
           base()
        {
        }

        public PageWGS84Fragment(SelectStakeoutPointActivity ma) :
            base()
        {
            this.ma = ma;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Covers the parameterless constructor, and a fragment the system recreates, by taking
            // the attached activity instead.
            if (ma == null)
                ma = Activity as SelectStakeoutPointActivity;
            // Passing false leaves adding the view to the container to the fragment manager.
            view = inflater.Inflate(Resource.Layout.page_wgs84, container, false);

            PanelLabelInput pliName = view.FindViewById<PanelLabelInput>(Resource.Id.pliName);
            pliName.Caption = ma.Strings[163];

            latitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.pllLat);
            latitudeInput.Caption = ma.Strings[176];

            longitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.pllLong);
            longitudeInput.Caption = ma.Strings[177];

            heightInput = view.FindViewById<PanelDistanceInput>(Resource.Id.pliH);
            heightInput.Caption = ma.Strings[178];
            // Height uses the document's linear units with the M11 precision as its decimal
            // digits.
            heightInput.EditComponent.DistanceType = ma.SurveyDocument.LineStore.Units.Units;
            heightInput.EditComponent.DecDigits = (int)ma.SurveyDocument.LineStore.Precision.M11;

            latitudeInput.EditComponent.LatitudeInput = true;
            // Latitude and longitude share the vertical angle type and M33 precision.
            latitudeInput.EditComponent.AngleType = ma.SurveyDocument.LineStore.Units.VerticalAngleType;
            latitudeInput.EditComponent.DecDigits = (int)ma.SurveyDocument.LineStore.Precision.M33;

            longitudeInput.EditComponent.LongitudeInput = true;
            longitudeInput.EditComponent.AngleType = ma.SurveyDocument.LineStore.Units.VerticalAngleType;
            longitudeInput.EditComponent.DecDigits = (int)ma.SurveyDocument.LineStore.Precision.M33;

            return view;
        }

        public bool GetValues(out double dLat, out double dLon, out double dH)
        {
            // Only the pair at zero is rejected: latitude 0 with longitude 12.5 passes, and height
            // is never checked.
            if (latitudeInput.EditComponent.Value == 0 && longitudeInput.EditComponent.Value == 0)
            {
                dLat = 0;
                dLon = 0;
                dH = 0;
                MIRITIA.Messages.MessageWarningOK(ma, ma.AppBar.Title, ma.Strings[179]);
                return false;
            }
            dLat = latitudeInput.EditComponent.Value;
            dLon = longitudeInput.EditComponent.Value;
            dH = heightInput.EditComponent.Value;

            return true;
        }

    }
}
