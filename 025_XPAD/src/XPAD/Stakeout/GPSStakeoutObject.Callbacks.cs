/*
 * Members of the GPS stakeout activity that start bubble calibration, copy receiver data into the
 * coordinate and GPS panels, end a timed measurement, and run queued actions chosen by a step
 * code. StakeoutActionState holds the activity and a step compared with codes from
 * ResourceIds.GetInt.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using MIRITIA.Monitor;
using XPAD.Survey;
using XPAD.GPS;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using Environment = Android.OS.Environment;
using Surveying;

namespace XPAD.Stakeout
{
	public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{
        private void StartCalibration()
        {
            // The flag is set from a nonzero ResourceIds value before BubbleCalibrate starts; its
            // result returns under calibrateRequestCode.
            isSensorActive = ResourceIds.GetInt(246873) != 0;
            Intent i = new Intent(this, typeof(BubbleCalibrate));
            StartActivityForResult(i, calibrateRequestCode);
        }

        void UpdateGpsPanels()
        {
            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.SetGPSData(gpsReceiver.GPSData);
            StartGpsPolling();
        }

        void RefreshStatus()
        {
            // The bar is filled to measureDuration before stopping, and hasFix is refreshed before
            // the tolerance check so that check reads the new value.
            progressBar.Progress = measureDuration;
            StopMeasurement();
            hasFix = ResourceIds.GetInt(246877) != 0;
            CheckStakeoutTolerances();
        }

        private sealed class StakeoutActionState
        {
            public GPSStakeoutObject activity;
            public int step;

            /// <summary>
            /// The three step codes are tested in order and the first match returns; any other step
            /// does nothing, and the last action needs gpsPanel enabled.
            /// </summary>
            public void Run()
            {
                if (step == ResourceIds.GetInt(352027))
                {
                    activity.ToggleMeasurement();
                    return;
                }
                if (step == ResourceIds.GetInt(352031))
                {
                    activity.OnAxisMenuItemClick(ResourceIds.GetInt(352035));
                    return;
                }
                if (step == ResourceIds.GetInt(352039))
                {
                    if (activity.gpsPanel.Enabled)
                        activity.OnGpsStatusClick(null, null);
                }
            }
        }

        delegate void HideGpsHandler();

        internal enum ActivityCallback
        {
            Off = 0,
            Searching = 1,
            Locked = 2,
        }

        delegate void GpsPositionHandler(MIRITIA.Core.GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);
	}
}
