using System;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Survey
{
    public partial class GPSSurvey
    {
        /// <summary>
        /// The measure buttons of the bottom bar (the two positions that OnBarItemClicked measures
        /// at) are enabled while the receiver is polled and disabled when polling stops.
        /// </summary>
        void SetRecordButtonEnabled(bool enabled)
        {
            BottomBar.SetButtonEnabled(ResourceIds.GetInt(144133), enabled);
            BottomBar.SetButtonEnabled(ResourceIds.GetInt(144137), enabled);
        }

        /// <summary>
        /// The smart pole's button, and closing while the pole's receiver is not the main
        /// instrument: polling stops and the smart-pole manager takes the pole over to its other
        /// instrument, as the total-station survey does the other way round.
        /// </summary>
        void OnSurveyTimerTick(object sender, EventArgs e)
        {
            StopPollingAndSensors();
            MainActivity.AppActivity.SmartPoleManager.ManageSmartPole(this);
        }

        /// <summary>
        /// The 2D drawing's position handler (ShowFallbackLayout sets it, as the 3D viewer's and the
        /// map's have their own): a solved position is shown with its direction, else hidden.
        /// </summary>
        void OnCadPositionUpdated(GPSPosition p_gps, bool p_PositionWasSolved, XYZPoint p_Position, double p_Angle)
        {
            if (p_PositionWasSolved)
                cadView.ShowCurrentPosition(p_Position.X, p_Position.Y, p_Angle, true, false);
            else
                cadView.HideCurrentPosition(true);
        }

        /// <summary>Which view the survey showed when it was left (LastViewMode), so it reopens on it.</summary>
        enum GPSStates : short
        {
            CadContainer = 1,
            MapContainer = 2
        }

        /// <summary>The device's sensor service, which the electronic bubble's sensors are registered with.</summary>
        Android.Hardware.SensorManager SensorManager
        {
            get { return (Android.Hardware.SensorManager)GetSystemService(SensorService); }
        }
    }
}
