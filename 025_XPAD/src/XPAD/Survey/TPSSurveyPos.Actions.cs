/*
 * Routes an action id to work on the owning TPSSurveyPos activity: it starts a measurement, opens
 * setup or target selection, runs a lock task on the instrument, or changes the reflector type.
 * The values it compares against come from ResourceIds lookups, and the activity's panel state and
 * the instrument's measuring state decide whether a branch acts.
 */
using System.Timers;

using XPAD.Survey;
using XPAD.TPS;

using Surveying;

using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Hardware;
using Android.Runtime;

using Android.Support.V4.App;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.Dialogs;
using MIRITIA.Instruments.TPS;
using MIRITIA.Geometry;

namespace XPAD.Survey
{
    public partial class TPSSurveyPos : BaseActivity, IOnBarListener, ISensorEventListener
    {
        private sealed partial class ActionClosure
        {
            /// <summary>
            /// Checks ActionId against each looked-up id in turn and runs only the first branch
            /// that matches; an id that matches none does nothing.
            /// </summary>
            public void HandleAction()
            {
                int id = ActionId;

                if (id == ResourceIds.GetInt(352463))
                {
                    // Both measure branches call the same method and differ only in the flag,
                    // which is true when their lookup is nonzero.
                    Activity.OnMeasureRequested(ResourceIds.GetInt(352467) != 0);
                }
                else if (id == ResourceIds.GetInt(352471))
                {
                    Activity.OnMeasureRequested(ResourceIds.GetInt(352475) != 0);
                }
                else if (id == ResourceIds.GetInt(352479))
                {
                    // Setup runs only while the panel is enabled, and is called directly with null
                    // for both arguments.
                    if (Activity.tpsPanel.Enabled)
                        Activity.OnSetupClick(null, null);
                }
                else if (id == ResourceIds.GetInt(352483))
                {
                    if (Activity.tpsPanel.Enabled)
                        Activity.OnSelectTargetClick(null, null);
                }
                else if (id == ResourceIds.GetInt(352487))
                {
                    var station = Activity.instrument;
                    // While the instrument is measuring, no lock task is started.
                    if (station.IsMeasuring)
                        return;

                    // All three conditions must hold before the lock task is built and run.
                    if ((int)station.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(352491)
                        && (int)station.CurrentLockStatus == ResourceIds.GetInt(352495)
                        && station.TPSProfile.TPSSettings.RemoteControl)
                    {
                        LockUnlockPrism lockTask = new LockUnlockPrism(Activity, null, ResourceIds.GetInt(352499) != 0);
                        lockTask.Execute();
                    }
                }
                else if (id == ResourceIds.GetInt(352503))
                {
                    var station = Activity.instrument;
                    if (station.IsMeasuring)
                        return;

                    // Sets one reflector type when the current type equals the looked-up value and
                    // a second type otherwise.
                    if ((int)station.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(352507))
                        station.SetReflectorType((TPSReflectorType)ResourceIds.GetInt(352511));
                    else
                        station.SetReflectorType((TPSReflectorType)ResourceIds.GetInt(352515));

                    // Redraws the activity so it shows the reflector type that was just set.
                    Activity.RefreshView();
                }
            }
        }

        private delegate void PendingAction();
        private delegate void PendingCallback();
    }
}
