/*
 * Edits the name, latitude, longitude and height of a single GPS point in a fragment hosted by
 * LocalSystem1PointActivity. The point name and GPS position are copied from the activity's
 * PointData into two fields, either in the constructor or in OnCreateView. FillData writes those
 * fields into the input panels, and OnPause reads the panels back into them. Choosing a point that
 * has GPS data copies that point's position into the three inputs and disables them. If the inputs
 * already hold a valid position, the user is asked first.
 */
using AppConstants = Surveying;
using XPAD.Survey;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using static MIRITIA.Messages;
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Text;
using Android.Widget;
using Android.Views.InputMethods;

namespace XPAD.CoordSystems
{
    public class LocalSystem_SinglePointGPSFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Stays null when Android recreates the fragment through the parameterless constructor,
        /// until OnCreateView fills it in.
        /// </summary>
        private LocalSystem1PointActivity activity;

        private PanelLabelInput PanelLabelN;
        internal PanelTopoPointInput topoPointInput;
        internal PanelLatLongInput latitudeInput;
        internal PanelLatLongInput longitudeInput;
        internal PanelDistanceInput heightInput;

        /// <summary>
        /// These fields carry the edited values between view lifecycles: FillData reads them and
        /// OnPause writes them.
        /// </summary>
        private string _pointID;
        private GPSPosition _gpsPosition;

        /// <summary>
        /// Android needs this constructor to recreate the fragment. OnCreateView then takes the
        /// activity and the saved point data from the host activity.
        /// </summary>
        public LocalSystem_SinglePointGPSFragment() {}

        /// <summary>
        /// Reads activity.PointData at once, so PointData must already be set when the fragment is
        /// built.
        /// </summary>
        public LocalSystem_SinglePointGPSFragment(LocalSystem1PointActivity activity)
        {
            this.activity = activity;

            _pointID = this.activity.PointData.Name;
            _gpsPosition = this.activity.PointData.GpsPosition;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A null activity means the fragment was recreated. The cast throws if the host is
            // another activity type. Registering as GpsFragment lets the activity reach this new
            // instance instead of the old one.
            if (activity == null)
            {
                activity = (LocalSystem1PointActivity)Activity;
                activity.GpsFragment = this;
                _pointID = activity.PointData.Name;
                _gpsPosition = activity.PointData.GpsPosition;
            }

            // The container is passed only for layout parameters; the fragment manager attaches
            // the view itself.
            view = inflater.Inflate(Resource.Layout.TabLocalSystem_SinglePointGPS, container, false);

            PanelLabelN = view.FindViewById<PanelLabelInput>(Resource.Id.panelPointGPSN);
            topoPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.panelPointGPSName);
            latitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.panelPointGPSLatitude);
            longitudeInput = view.FindViewById<PanelLatLongInput>(Resource.Id.panelPointGPSLongitude);
            heightInput = view.FindViewById<PanelDistanceInput>(Resource.Id.panelPointGPSHeight);

            topoPointInput.Caption = activity.Labels[AppConstants.ResourceIds.GetInt(205339)];
            latitudeInput.Caption = activity.Labels[AppConstants.ResourceIds.GetInt(205343)];
            longitudeInput.Caption = activity.Labels[AppConstants.ResourceIds.GetInt(205347)];
            heightInput.Caption = activity.Labels[AppConstants.ResourceIds.GetInt(205351)];

            topoPointInput.OnSelectedPoint += TxtPointSelect_ComponentSelected;
            // The unit, flag and decimal settings are applied before FillData writes the values
            // into the panels.
            latitudeInput.EditComponent.LatitudeInput = true;
            latitudeInput.EditComponent.AngleType = activity.SurveyDocument.Settings.Units.AngleType;
            latitudeInput.EditComponent.DecDigits = (int)activity.SurveyDocument.Settings.Digits.AngularDecimals;
            longitudeInput.EditComponent.LongitudeInput = true;
            longitudeInput.EditComponent.AngleType = activity.SurveyDocument.Settings.Units.AngleType;
            longitudeInput.EditComponent.DecDigits = (int)activity.SurveyDocument.Settings.Digits.AngularDecimals;
            heightInput.EditComponent.DistanceType = activity.SurveyDocument.Settings.Units.DistanceType;
            heightInput.EditComponent.DecDigits = (int)activity.SurveyDocument.Settings.Digits.LinearDecimals;

            FillData();
            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        /// <summary>
        /// Runs only after OnCreateView has assigned the panels. It stores what the user typed so
        /// the next FillData shows it again.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            _pointID = topoPointInput.EditComponent.Text;
            _gpsPosition.Latitude = latitudeInput.EditComponent.Value;
            _gpsPosition.Longitude = longitudeInput.EditComponent.Value;
            _gpsPosition.Height = heightInput.EditComponent.Value;
        }
        public void FillData()
        {
            PanelLabelN.Caption = activity.TabTitles[AppConstants.ResourceIds.GetInt(205363)];

            // The handler is detached while the saved name is written. This way, any selection
            // event raised by that write does not run TxtPointSelect_ComponentSelected and its
            // prompt.
            topoPointInput.OnSelectedPoint -= TxtPointSelect_ComponentSelected;
            topoPointInput.EditComponent.Text = _pointID;
            topoPointInput.OnSelectedPoint += TxtPointSelect_ComponentSelected;

            // Only disables the inputs here; they are re-enabled only by
            // TxtPointSelect_ComponentSelected when a point without GPS data is chosen.
            if (topoPointInput.PointSelected != null && topoPointInput.PointSelected.GPSData)
            {
                latitudeInput.EditComponent.Enabled = false;
                longitudeInput.EditComponent.Enabled = false;
                heightInput.EditComponent.Enabled = false;
            }

            latitudeInput.EditComponent.Value = _gpsPosition.Latitude;
            longitudeInput.EditComponent.Value = _gpsPosition.Longitude;
            heightInput.EditComponent.Value = _gpsPosition.Height;

            // Clearing focus first makes the RequestFocus call take effect even when the name box
            // already had focus.
            topoPointInput.EditComponent.ClearFocus();
            topoPointInput.EditComponent.RequestFocus();
        }

        /// <summary>
        /// Has three outcomes. With no point, or a point without GPS data, the inputs are unlocked.
        /// With a GPS point and disabled inputs, the position is copied without asking. With a GPS
        /// point and enabled inputs, the user is asked only if the typed values form a valid
        /// position.
        /// </summary>
        private void TxtPointSelect_ComponentSelected(object sender, EventArgs e)
        {
            if (topoPointInput.PointSelected != null)
            {
                if (topoPointInput.PointSelected.GPSData)
                {
                    if (latitudeInput.EditComponent.Enabled)
                    { 
                        // The current typed values are checked: a valid position would be
                        // overwritten, so a yes/no warning decides. An invalid one is replaced
                        // without a prompt.
                        GPSPosition gpsPosition = new GPSPosition(latitudeInput.EditComponent.Value, longitudeInput.EditComponent.Value, heightInput.EditComponent.Value);
                        if (gpsPosition.ValidPosition())
                            MessageWarningYesNo(Context, activity.Labels[AppConstants.ResourceIds.GetInt(205379)],
                                       activity.Labels[AppConstants.ResourceIds.GetInt(205383)] +
                                       MIRITIA.Core.Common.CR +
                                       activity.Labels[AppConstants.ResourceIds.GetInt(205387)], WarningYesNoOk);
                        else
                            WarningYesNoOk(DialogButton.Yes);
                    }
                    else
                        WarningYesNoOk(DialogButton.Yes);
                    return;
                }
            }
            // Reached only when PointSelected is null or has no GPS data.
            latitudeInput.EditComponent.Enabled = true;
            longitudeInput.EditComponent.Enabled = true;
            heightInput.EditComponent.Enabled = true;
        }

        /// <summary>
        /// Dialog callback, also called directly with Yes. It is only reached after PointSelected
        /// was checked non-null. Yes copies that point's position and locks the inputs. Any other
        /// answer clears the point name and keeps the typed values.
        /// </summary>
        private void WarningYesNoOk(DialogButton resultDialog)
        {
            if (resultDialog == DialogButton.Yes)
            {
                latitudeInput.EditComponent.Value = topoPointInput.PointSelected.PointGPSPosition.Latitude;
                longitudeInput.EditComponent.Value = topoPointInput.PointSelected.PointGPSPosition.Longitude;
                heightInput.EditComponent.Value = topoPointInput.PointSelected.PointGPSPosition.Height;

                latitudeInput.EditComponent.Enabled = false;
                longitudeInput.EditComponent.Enabled = false;
                heightInput.EditComponent.Enabled = false;
            }
            else
                topoPointInput.EditComponent.Text = "";
        }

    }
}
