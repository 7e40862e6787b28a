/*
 * Part of the total-station stakeout screen: it updates the target button's text and icon, reads
 * target data from the instrument off the UI thread, and holds small helper objects that carry
 * values or a command into a later call on the screen. ReadTpsDataTask shows a status message,
 * then reads target height, offset and vertical angle into the screen's fields in the background.
 * Afterwards it either starts a measurement or shows a read error, unless the screen is finishing,
 * tracking, or in continuous EDM mode. PointDataClosure, MessagePoster and StakeoutActionRunner
 * read their inputs from public fields that the caller sets before calling their single method.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using static MIRITIA.Components.UI.ToolBar;
using Android.Hardware;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutPoint : BaseActivity, IOnBarListener, Android.Hardware.ISensorEventListener
    {
        #region Methods
        private delegate void DrawPointCallback(bool bDrawCurrentPoint);
        private delegate void HidePositionHandler();

        /// <summary>
        /// Unset is 0, so a default-initialised StakeoutMode value is Unset.
        /// </summary>
        internal enum StakeoutMode : int
        {
            Unset = 0,
            Primary = 1,
            Secondary = 2,
        }

        /// <summary>
        /// In landscape, the target height line goes on cancelButton. In portrait, nextButton gets
        /// the target description, the prism label and the height, separated by line breaks. The
        /// icon depends on the reflector type and, for a prism, on the prism type.
        /// </summary>
        private void UpdateTargetDisplay()
        {
            if (Utils.IsLandscape(this))
            {
                nextButton.Text = TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, (tpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Continuous));
                cancelButton.Text = GetString(Resource.String.menu_meas_data) + Common.HC + AppState.Formatting.FormatHeight((double)GetTargetHeight());
            }
            else
            {
                // labels is indexed by the integer value of PrismType, so it needs an entry for
                // every prism type value the profile can hold.
                nextButton.Text =  TPSUtilities.GetTargetDesc(tpsInstrument.TPSProfile, tpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Continuous) + Common.CR + Common.CR +
                    labels[(int)tpsInstrument.TPSProfile.TargetIR.PrismType] + Common.CR + GetString(Resource.String.menu_meas_data) + Common.HC + AppState.Formatting.FormatHeight((double)GetTargetHeight());
            }

            // 0 means no icon was chosen. For reflector types not matched below it stays 0, and
            // the button keeps its current compound drawable.
            int RightDrawable = 0;
            if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
            {
                // Prism types not listed here fall through to the generic special-prism icon.
                if (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.PrismMathesPro)
                    RightDrawable = Resource.Drawable.prism_ref1;
                else if (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.PrismMathesOnePoint)
                    RightDrawable = Resource.Drawable.prism_ref1p;
                else if (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.PrismFixPro ||
                          tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.Alrinor)
                    RightDrawable = Resource.Drawable.prism_ref1_green;
                else if (tpsInstrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism)
                    RightDrawable = Resource.Drawable.prism_ref2;
                else
                    RightDrawable = Resource.Drawable.prism_special;
            }
            else if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Standard360)
                RightDrawable = Resource.Drawable.prism360;
            else if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.MiniPrism)
                RightDrawable = Resource.Drawable.miniprism;
            else if (tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLess)
                RightDrawable = Resource.Drawable.reflectorless;

            if (RightDrawable != 0)
                nextButton.SetCompoundDrawablesWithIntrinsicBounds(RightDrawable, 0, 0, 0);
        }


        private class ReadTpsDataTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private TPSStakeoutPoint owner;

            public ReadTpsDataTask(TPSStakeoutPoint obj)
            {
                owner = obj;
            }

            protected override void OnPreExecute()
            {
                owner.SetStakeoutState(Resource.String.title_tps);
            }

            /// <summary>
            /// The out arguments write straight into the owner's TargetHeight, TargetOffset and
            /// VerticalAngle fields from the background thread. Any exception is reported as false,
            /// the same as a failed read.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    if (!owner.tpsInstrument.ReadTPSData(true, true,
                                                  out owner.TargetHeight,
                                                  out owner.TargetOffset,
                                                  out owner.VerticalAngle))
                        return false;

                    return true;
                }
                catch
                {
                    return (false);
                }
            }

            protected override void OnPostExecute(bool result)
			{
				// The result is dropped while the screen is finishing or tracking, so a late read
				// cannot start a measurement or overwrite the status on such a screen.
				if ((owner != null) && (owner.IsFinishing == false) && (owner.isTracking == false))
				{
					// In continuous EDM mode nothing follows the read: no measurement is started
					// and no error is shown, even when the read failed.
					if (owner.tpsInstrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.Continuous)
						return;
					
					if (result)
						owner.StartMeasurement(false);
					else
						owner.SetStakeoutState(Resource.String.err_tps_read_data);
				}
			}
        }

        /// <summary>
        /// Holds the three values for a deferred ShowLabels call. The second value is an XDouble,
        /// while the other two are plain doubles.
        /// </summary>
        private sealed class PointDataClosure
        {
            public double firstValue;
            public double thirdValue;
            public XDouble secondValue;
            public TPSStakeoutPoint owner;

            public void ApplyPoint()
            {
                owner.ShowLabels(firstValue, secondValue, thirdValue);
            }
        }

        private sealed class MessagePoster
        {
            public string message;

            /// <summary>
            /// Uses the application context, so showing the toast does not depend on a live
            /// activity.
            /// </summary>
            public void DisplayToast()
            {
                MIRITIA.Core.Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
            }
        }

        private sealed class StakeoutActionRunner
        {
            public TPSStakeoutPoint owner;
            public int command;

            /// <summary>
            /// Compares command against ids resolved through ResourceIds, and the first match wins;
            /// an unmatched command does nothing. Instrument setup and target selection only open
            /// while tpsPanel is enabled.
            /// </summary>
            public void HandleAction()
            {
                if (command == ResourceIds.GetInt(352555))
                {
                    owner.ToggleMeasurement();
                    return;
                }
                if (command == ResourceIds.GetInt(352559))
                {
                    owner.HandleCommand(ResourceIds.GetInt(352563));
                    return;
                }
                if (command == ResourceIds.GetInt(352567))
                {
                    if (owner.tpsPanel.Enabled)
                        owner.OpenInstrumentSetup(null, null);
                }
                else if (command == ResourceIds.GetInt(352571))
                {
                    if (owner.tpsPanel.Enabled)
                        owner.OpenSelectTarget(null, null);
                }
                else if (command == ResourceIds.GetInt(352575))
                {
                    // Lock/unlock only runs when the instrument is not measuring, the reflector is
                    // a prism, the lock status is LockedIn and remote control is on. In every
                    // other case the command is ignored.
                    if (!owner.tpsInstrument.IsMeasuring)
                    {
                        if (owner.tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
                        {
                            if (owner.tpsInstrument.CurrentLockStatus == TPSLockStatus.LockedIn && owner.tpsInstrument.TPSProfile.TPSSettings.RemoteControl)
                            {
                                var oLockUnlockPrism = new XPAD.TPS.LockUnlockPrism(owner, null, true);
                                oLockUnlockPrism.Execute();
                            }
                        }
                    }
                }
                else if (command == ResourceIds.GetInt(352591))
                {
                    // Toggles the reflector: Prism becomes Standard360, and any other type,
                    // including MiniPrism or ReflectorLess, becomes Prism. The screen is then
                    // refreshed to show the change. The command is ignored while the instrument is
                    // measuring.
                    if (!owner.tpsInstrument.IsMeasuring)
                    {
                        if (owner.tpsInstrument.TPSProfile.TPSSettings.ReflectorType == TPSReflectorType.Prism)
                        {
                            owner.tpsInstrument.SetReflectorType(TPSReflectorType.Standard360);
                            owner.RefreshScreen();
                        }
                        else
                        {
                            owner.tpsInstrument.SetReflectorType(TPSReflectorType.Prism);
                            owner.RefreshScreen();
                        }
                    }
                }
            }
        }

		#endregion Methods

    }

}
