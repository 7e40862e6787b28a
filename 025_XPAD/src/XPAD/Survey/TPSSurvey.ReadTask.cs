/*
 * Runs part of the TPSSurvey total-station screen: it refreshes the target button from the
 * instrument profile, reads angles and distance off the UI thread, and routes quick commands to
 * survey actions. ReadTpsDataTask uses the AsyncTask order. OnPreExecute runs on the UI thread,
 * then RunInBackground runs on a worker and writes the owner's horizontalAngle, verticalAngle and
 * distance fields through out parameters, then OnPostExecute runs back on the UI thread. It either
 * advances the survey or calls FinishOnUiThread. ActionDispatch and ToastDisplayState carry their
 * values in fields, so one argument-free method can act on them later.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Database.Sqlite;
using Android.Text;
using System;
using System.Runtime;
using MIRITIA.Collaborative;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Cad;
using static MIRITIA.Communication.Bluetooth;
using MIRITIA.Dialogs;
using MIRITIA.Monitor;
using Point = MIRITIA.Core.XYZPoint;
using View = Android.Views.View;
using Toast = MIRITIA.Core.Toast;
using Android.Content.PM;
using Android.Views.InputMethods;
using Android.Hardware;
using MIRITIA.Components.UI;
using Orientation = Android.Content.Res.Orientation;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener, QuickActionWidget.IOnQuickActionClickListener
    {
        #region Private methods

        /// <summary>
        /// Builds the target button text from the target description and the formatted target
        /// height. In landscape these are split across primaryButton and extraButton, while in
        /// portrait both go into primaryButton joined by Common.CR. It then picks a drawable for
        /// the reflector and prism setup.
        /// </summary>
        private void RefreshTargetDisplay()
        {
            if (Utils.IsLandscape(this))
            {
                primaryButton.Text = TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, ResourceIds.GetInt(268161) != 0);
                extraButton.Text = StringTable.GetString2(1498) + surveyContext.LineStore.FormatHeight(GetTargetHeight());
            }
            else
            {
                primaryButton.Text = TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, (Utils.IsLandscape(this) ? 1 : 0) == ResourceIds.GetInt(268165)) + Common.CR + StringTable.GetString2(1498) + surveyContext.LineStore.FormatHeight(GetTargetHeight());
            }

            // Starts from a default icon value. Only the first reflector-type branch looks at
            // TargetIR.PrismType, and a reflector type that matches none of the branches keeps the
            // default.
            int prismSetupTypeIcon = ResourceIds.GetInt(268169);
            if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(268173))
            {
                if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(268177))
                    prismSetupTypeIcon = ResourceIds.GetInt(268181);
                else if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(268185))
                    prismSetupTypeIcon = ResourceIds.GetInt(268189);
                else if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(268193) || (int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(268197))
                    prismSetupTypeIcon = ResourceIds.GetInt(268201);
                else if ((int)tpsInstrument.TPSProfile.TargetIR.PrismType == ResourceIds.GetInt(268205))
                    prismSetupTypeIcon = ResourceIds.GetInt(268209);
                else
                    prismSetupTypeIcon = ResourceIds.GetInt(268213);
            }
            else if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(268217))
                prismSetupTypeIcon = ResourceIds.GetInt(268221);
            else if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(268225))
                prismSetupTypeIcon = ResourceIds.GetInt(268229);
            else if ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(268233))
                prismSetupTypeIcon = ResourceIds.GetInt(268237);

            // The icon is applied only when it differs from this value.
            // SetCompoundDrawablesWithIntrinsicBounds takes left, top, right, bottom, so the icon
            // sits in the top slot in landscape and the left slot in portrait.
            if (prismSetupTypeIcon != ResourceIds.GetInt(268241))
            {
                if (Utils.IsLandscape(this))
                    primaryButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(268245), prismSetupTypeIcon, ResourceIds.GetInt(268249), ResourceIds.GetInt(268253));
                else
                    primaryButton.SetCompoundDrawablesWithIntrinsicBounds(prismSetupTypeIcon, ResourceIds.GetInt(268257), ResourceIds.GetInt(268261), ResourceIds.GetInt(268265));
            }
        }

        /// <summary>
        /// Its generic arguments are Java string params (never read), int progress and a bool
        /// result. It keeps a reference to the activity, and every callback works through that
        /// reference.
        /// </summary>
        private class ReadTpsDataTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private TPSSurvey owner;

            public ReadTpsDataTask(TPSSurvey survey)
            {
                owner = survey;
            }

            protected override void OnPreExecute()
            {
                // Runs on the UI thread before the read starts. It passes one of two values to
                // FinishOnUiThread depending on whether the EDM mode matches the compared value.
                if ((int)owner.tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(268273))
                    owner.FinishOnUiThread(ResourceIds.GetInt(268277));
                else
                    owner.FinishOnUiThread(ResourceIds.GetInt(268281));
            }

            /// <summary>
            /// Every exception from ReadTPSData is caught and turned into the failure result, so a
            /// broken read still ends in OnPostExecute and never escapes the worker. The out
            /// arguments write straight into the owner's fields, so the values are in place by the
            /// time OnPostExecute runs.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // The first argument comes from testing whether measureMode matches one value
                    // and then comparing that 1-or-0 outcome with a second value.
                    if (!owner.tpsInstrument.ReadTPSData(((int)owner.measureMode == ResourceIds.GetInt(268285) ? 1 : 0) == ResourceIds.GetInt(268289), ResourceIds.GetInt(268293) != 0, out owner.horizontalAngle, out owner.verticalAngle, out owner.distance))
                        return ResourceIds.GetInt(268301) != 0;
                    return ResourceIds.GetInt(268297) != 0;
                }
                catch
                {
                    return ResourceIds.GetInt(268305) != 0;
                }
            }

            protected override void OnPostExecute(bool result)
            {
                // Drops the result if the activity is shutting down, checked through both the
                // platform IsFinishing and the class's own isFinishing flag, so no UI work runs on
                // a closing screen.
                if (owner != null && !owner.IsFinishing && !owner.isFinishing)
                {
                    // In this EDM mode the task ends without advancing the survey or calling
                    // FinishOnUiThread.
                    if ((int)owner.tpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(268309))
                        return;

                    if (result)
                    {
                        owner.AdvanceSurvey(ResourceIds.GetInt(268313) != 0, ResourceIds.GetInt(268317) != 0);
                    }
                    else
                    {
                        owner.FinishOnUiThread(ResourceIds.GetInt(268321));
                    }
                }
            }
        }

        /// <summary>
        /// ShowToast takes no arguments, so message must be set before it runs. It uses
        /// Application.Context, so it does not depend on the activity instance.
        /// </summary>
        private sealed class ToastDisplayState
        {
            public string message;

            public void ShowToast()
            {
                Toast.MakeText(Application.Context, message, (ToastLength)ResourceIds.GetInt(352135)).Show();
            }
        }

        /// <summary>
        /// owner and command must both be set before HandleCommand is called. Commands are tested
        /// in order and the first match wins, and a command that matches none of them does nothing.
        /// </summary>
        private sealed class ActionDispatch
        {
            public TPSSurvey owner;
            public int command;

            public void HandleCommand()
            {
                // The first two commands both set isPointStored and start a measurement, then
                // return at once.
                if (command == ResourceIds.GetInt(352139))
                {
                    owner.isPointStored = ResourceIds.GetInt(352143) != 0;
                    owner.BeginMeasurement(ResourceIds.GetInt(352147) != 0);
                    return;
                }

                if (command == ResourceIds.GetInt(352151))
                {
                    owner.isPointStored = ResourceIds.GetInt(352155) != 0;
                    owner.BeginMeasurement(ResourceIds.GetInt(352159) != 0);
                    return;
                }

                if (command == ResourceIds.GetInt(352163))
                {
                    // Setup and target selection open only while tpsPanel is enabled. The handlers
                    // are called with null sender and arguments.
                    if (owner.tpsPanel.Enabled)
                        owner.OnSetupClicked(null, null);
                }
                else if (command == ResourceIds.GetInt(352167))
                {
                    if (owner.tpsPanel.Enabled)
                        owner.OnSelectTargetClick(null, null);
                }
                else if (command == ResourceIds.GetInt(352171))
                {
                    // A LockUnlockPrism task starts only when no measurement is running, the
                    // reflector type and lock status both match, and remote control is on. In
                    // every other case the command does nothing.
                    if (!owner.tpsInstrument.IsMeasuring)
                    {
                        if ((int)owner.tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(352175))
                        {
                            if ((int)owner.tpsInstrument.CurrentLockStatus == ResourceIds.GetInt(352179))
                            {
                                if (owner.tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
                                {
                                    XPAD.TPS.LockUnlockPrism luPrism = new XPAD.TPS.LockUnlockPrism(owner, null, ResourceIds.GetInt(352183) != 0);
                                    luPrism.Execute();
                                }
                            }
                        }
                    }
                }
                else if (command == ResourceIds.GetInt(352187))
                {
                    // Triggers the survey click only while notifyButton is enabled.
                    if (owner.notifyButton.Enabled)
                        owner.OnSurveyClick(null, null);
                }
                else if (command == ResourceIds.GetInt(352191))
                {
                    if (!owner.tpsInstrument.IsMeasuring)
                    {
                        // When the line-work type differs from the compared value, one drawing
                        // command is sent. Otherwise two commands are sent in sequence.
                        if ((int)owner.surveyContext.LineWorkManager.Type != ResourceIds.GetInt(352195))
                        {
                            owner.surveyContext.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(352199));
                        }
                        else
                        {
                            owner.surveyContext.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(352203));
                            owner.surveyContext.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(352207));
                        }
                    }
                }
                else if (command == ResourceIds.GetInt(352211))
                {
                    if (!owner.tpsInstrument.IsMeasuring)
                    {
                        // Sets one of two reflector types depending on the current one.
                        // OnRefreshClick then follows either way, so the screen reflects the new
                        // setting.
                        if ((int)owner.tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(352215))
                        {
                            owner.tpsInstrument.SetReflectorType((TPSReflectorType)ResourceIds.GetInt(352219));
                            owner.OnRefreshClick();
                        }
                        else
                        {
                            owner.tpsInstrument.SetReflectorType((TPSReflectorType)ResourceIds.GetInt(352223));
                            owner.OnRefreshClick();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups the outcome of one measurement: a success flag, the measured and reference
        /// points, whether the result is final, and the distance.
        /// </summary>
        private struct MeasurementResult
        {
            public bool Succeeded;
            public Point MeasuredPoint;
            public Point ReferencePoint;
            public bool IsFinal;
            public double Distance;
        }

        /// <summary>
        /// Takes no arguments and returns nothing, so any position data must come from state the
        /// target can already reach.
        /// </summary>
        private delegate void PositionCallback();

        /// <summary>
        /// Like PositionCallback, it carries no data of its own and signals completion only by
        /// being invoked.
        /// </summary>
        private delegate void CompletionCallback();

        #endregion
    }
}
