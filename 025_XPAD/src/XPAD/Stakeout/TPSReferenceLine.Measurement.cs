/*
 * Runs the measuring cycle of a reference-line stakeout screen and turns a finished reading into a
 * stored point. RunMeasurement either starts an instrument measurement, first handing off to a
 * LockUnlockPrism task when the settings call for it, or turns the reading in the activity's
 * fields into currentPosition with TraverseCalculator and shows it. SetPanelState switches the
 * bottom bar, labels and loading bar between screen states and sets whether the panel and the
 * coordinate view are enabled. CompleteStakeout and ForceStore lead either to the StakeoutResult
 * screen or to a direct save, and OpenStorePoint starts the store-point screen with the session's
 * next point name.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using Android.Hardware;
using Java.IO;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Monitor;
using static MIRITIA.Messages;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.TPS;
using MIRITIA.Cad;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
	public partial class TPSReferenceLine : BaseActivity, IOnBarListener, ISensorEventListener
	{
	    #region API
		/// <summary>
		/// With startStopMeasure true a measurement is started; with false, importedValueA,
		/// endDistance and heightOffset are taken as a finished reading, converted to
		/// currentPosition and shown, and isEdmActive and elevationDelta are updated.
		/// </summary>
		private void RunMeasurement(bool startStopMeasure)
		{
			if(startStopMeasure==true)
			{
				//Lock prism
				if((int)instrument.TPSProfile.TPSSettings.ReflectorType==ResourceIds.GetInt(7352) &&
						(int)instrument.CurrentLockStatus==ResourceIds.GetInt(7356))
				{
					// A prism lock is tried only when the reflector type and the current lock
					// status both match values from ResourceIds and remote control is on;
					// otherwise the code falls through to MeasureTask.
					if(instrument.TPSProfile.TPSSettings.RemoteControl)
					{
						LockUnlockPrism locker;
						// The locker reports back through OnButtonClick, and the method returns
						// right after Execute, so no MeasureTask is started on this path.
						locker = new LockUnlockPrism(this,new EventHandler(OnButtonClick), ResourceIds.GetInt(7360) != 0);
						locker.Execute();
						return;
					}
				}
                // The array size and the filled slot both come from ResourceIds; MeasureTask gets
                // the array through Execute and this activity as its owner.
                Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(7364)];
                args[ResourceIds.GetInt(7368)] = "";
                new MeasureTask(this).Execute(args);
			}
            else 
			{
				// ComputeCurvePoint returns false when it cannot give a position. On true,
				// currentPosition is built from the station position, the instrument and target
				// heights, importedValueA, the correction angle, endDistance and heightOffset,
				// using the survey's average elevation, scale factor and refraction setting.
				if(TraverseCalculator.ComputeCurvePoint(
                    session.TpsConfig.StationPos, 
                    session.TpsConfig.InstrumHeight, 
                    GetTargetHeight(),
                    importedValueA,
                    session.TpsConfig.CorrectionAngle,
                    endDistance,
                    heightOffset.Value, 
                    ResourceIds.GetInt(7372) != 0,
                    session.SurveyConfig.AverageElevation,
                    session.SurveyConfig.ScaleFactor,
                    instrument.TPSProfile.TPSSettings.RefractionSfericity,
					out currentPosition))
                {
                    SetPanelState(ResourceIds.GetInt(7376));
			    	measureData.ShowMeasureData(
                        currentPosition.X, 
                        currentPosition.Y, 
                        currentPosition.Z, 
                        importedValueA, 
			    		endDistance,
                        heightOffset.Value, 
                        session.TpsConfig.InstrumHeight, 
                        GetTargetHeight());
					// isEdmActive is read later by StopMeasurement to decide whether a second
					// panel state is applied, and elevationDelta keeps importedValueA.
					isEdmActive = ResourceIds.GetInt(7380) != 0;
					elevationDelta = importedValueA;
                    // The offset is computed only after currentPosition and elevationDelta have
                    // been updated, and before the display is refreshed.
                    ComputeReferenceOffset();
                    RefreshDisplay(ResourceIds.GetInt(7384) != 0);

                    // The target marker is only redrawn while the CAD view is visible.
                    if (cadView.Visibility == ViewStates.Visible)
                        ShowTargetPosition(ResourceIds.GetInt(7388) != 0);
				}
				else 
				{
                    // Show panel
                    SetPanelState(ResourceIds.GetInt(7392));
                    // When no position can be computed, ClearDisplay removes the earlier result so
                    // an old position does not stay on screen.
                    ClearDisplay();
				}
			}
		}

        /// <summary>
        /// Stop de measure
        /// </summary>
	    private void StopMeasurement()
		{
			// The instrument is stopped before the panel changes. The second SetPanelState
			// replaces the first only when the EDM mode matches a value from ResourceIds and the
			// last computed result set isEdmActive.
			instrument.StopMeasure();
            SetPanelState(ResourceIds.GetInt(7396));
			if((int)instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(7400) && isEdmActive)
            {
                SetPanelState(ResourceIds.GetInt(7404));
			}
		}

        /// <param name="newState"></param>
        private void SetPanelState(int newState)
        {
            // panelState holds the current screen state; SetPanelState is the only place shown that
            // writes it, so other code can test it.
            panelState = newState;
            // State 0 is tested as a literal, while the other states come from ResourceIds. In
            // this branch and the third, a label's visibility depends on whether some label's text
            // is longer than a threshold. When the device is neither a tablet nor in landscape,
            // only distanceLabel is set; otherwise the bearing, height and fourth labels are set
            // too.
            if (panelState == 0)
            {	// Apart from showing the panel we must restore the status
                loadingBar.Visibility = (ViewStates)ResourceIds.GetInt(7408);
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7412), (ViewStates)ResourceIds.GetInt(7416));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7420), (ViewStates)ResourceIds.GetInt(7424));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7428), (ViewStates)ResourceIds.GetInt(7432));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7436), (ViewStates)ResourceIds.GetInt(7440));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7444), (ViewStates)ResourceIds.GetInt(7448));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7452), (ViewStates)ResourceIds.GetInt(7456));
                if (!Utils.IsTablet(this) && !Utils.IsLandscape(this))
                {
                    if (distanceLabel.Text.Length > ResourceIds.GetInt(7460)) distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7464);
                    else distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7468);
                }
                else
                {
                    if (bearingLabel.Text.Length > ResourceIds.GetInt(7472)) distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7476);
                    else distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7480);
                    bearingLabel.Visibility = (ViewStates)ResourceIds.GetInt(7484);
                    if (fourthLabel.Text.Length > ResourceIds.GetInt(7488)) heightLabel.Visibility = (ViewStates)ResourceIds.GetInt(7492);
                    else heightLabel.Visibility = (ViewStates)ResourceIds.GetInt(7496);
                    fourthLabel.Visibility = (ViewStates)ResourceIds.GetInt(7500);
                }
            }
            else if (panelState == ResourceIds.GetInt(7504))
            {
                // This state sets every button and all four labels without any condition and
                // resets the loading bar's progress, so label text plays no part in it.
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7508), (ViewStates)ResourceIds.GetInt(7512));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7516), (ViewStates)ResourceIds.GetInt(7520));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7524), (ViewStates)ResourceIds.GetInt(7528));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7532), (ViewStates)ResourceIds.GetInt(7536));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7540), (ViewStates)ResourceIds.GetInt(7544));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7548), (ViewStates)ResourceIds.GetInt(7552));
                distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7556);
                bearingLabel.Visibility = (ViewStates)ResourceIds.GetInt(7560);
                heightLabel.Visibility = (ViewStates)ResourceIds.GetInt(7564);
                fourthLabel.Visibility = (ViewStates)ResourceIds.GetInt(7568);
                loadingBar.Visibility = (ViewStates)ResourceIds.GetInt(7572); loadingBar.Progress = ResourceIds.GetInt(7576);
            }
            else if (panelState == ResourceIds.GetInt(7580))
            {
                // This branch matches the first one except for the values used, and it sets the
                // loading bar last.
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7584), (ViewStates)ResourceIds.GetInt(7588));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7592), (ViewStates)ResourceIds.GetInt(7596));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7600), (ViewStates)ResourceIds.GetInt(7604));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7608), (ViewStates)ResourceIds.GetInt(7612));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7616), (ViewStates)ResourceIds.GetInt(7620));
                BottomBar.SetButtonVisibility(ResourceIds.GetInt(7624), (ViewStates)ResourceIds.GetInt(7628));
                if (!Utils.IsTablet(this) && !Utils.IsLandscape(this))
                {
                    if (distanceLabel.Text.Length > ResourceIds.GetInt(7632)) distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7636);
                    else distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7640);
                }
                else
                {
                    if (bearingLabel.Text.Length > ResourceIds.GetInt(7644)) distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7648);
                    else distanceLabel.Visibility = (ViewStates)ResourceIds.GetInt(7652);
                    bearingLabel.Visibility = (ViewStates)ResourceIds.GetInt(7656);
                    if (fourthLabel.Text.Length > ResourceIds.GetInt(7660)) heightLabel.Visibility = (ViewStates)ResourceIds.GetInt(7664);
                    else heightLabel.Visibility = (ViewStates)ResourceIds.GetInt(7668);
                    fourthLabel.Visibility = (ViewStates)ResourceIds.GetInt(7672);
                }
                loadingBar.Visibility = (ViewStates)ResourceIds.GetInt(7676);
            }
            // Both Enabled flags are recomputed on every call. A state that matches none of the
            // branches above changes only panelState and these two flags.
            tpsPanel.Enabled = (panelState == ResourceIds.GetInt(7680));
            coordsView.Enabled = (panelState == ResourceIds.GetInt(7684));
        }

        /// <summary>
        /// Store a point
        /// </summary>
        private void CompleteStakeout()
        {
            // The offset is recomputed before the mode test, so it is up to date even when the
            // mode makes the method return without storing.
            ComputeReferenceOffset();
            if ((int)stakeoutMode == ResourceIds.GetInt(7688))
            {
                return;
            }
            // A fixed button value from ResourceIds is passed, so storing runs through the same
            // path as a dialog answer.
            ForceStore((DialogButton)ResourceIds.GetInt(7692));
        }

        /// <summary>
        /// If the button matches a value from ResourceIds, the point goes to StakeoutResult for
        /// confirmation when ConfirmBeforeStore is set and is saved directly otherwise. Any other
        /// button only resets isInitialized.
        /// </summary>
        public void ForceStore(DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(7696))
            {
                if (session.SurveyConfig.ConfirmBeforeStore)
                {
                    OpenStakeoutResult();
                }
                else
                {
                    // The direct save passes three empty strings and numeric arguments read from
                    // ResourceIds.
                    SaveStakeoutPoint("", "", "", ResourceIds.GetInt(7700) != 0, ResourceIds.GetInt(7704), (short)ResourceIds.GetInt(7708), (short)ResourceIds.GetInt(7712), ResourceIds.GetSingle(7716));
                }
                return;
            }
            isInitialized = ResourceIds.GetInt(7720) != 0;
        }
        #endregion API

        #region STORE POINT
        /// <summary>
        /// Values are sent as Intent extras, with an IsValue flag next to each of
        /// distanceCorrection, northingDelta and height, which lets a missing value be told apart
        /// from zero.
        /// </summary>
        private void OpenStakeoutResult()
        {
            Intent it;
            it = new Intent(this, typeof(StakeoutResult));
            it.PutExtra(StringTable.GetString2(696), (int)stakeoutMode);
            it.PutExtra(StringTable.GetString2(1091), distanceCorrection.IsValue);
            it.PutExtra(StringTable.GetString2(1108), distanceCorrection.Value);
            it.PutExtra(StringTable.GetString2(1127), northingDelta.IsValue);
            it.PutExtra(StringTable.GetString2(1146), northingDelta.Value);
            it.PutExtra(StringTable.GetString2(1167), easting);
            it.PutExtra(StringTable.GetString2(1184), currentPosition.Z.IsValue);
            it.PutExtra(StringTable.GetString2(1203), currentPosition.Z.Value);
            it.PutExtra(StringTable.GetString2(1237), northing);
            it.PutExtra(StringTable.GetString2(1265), ResourceIds.GetInt(7724) != 0);
            it.PutExtra(StringTable.GetString2(1296), ResourceIds.GetInt(7728) != 0);
            it.PutExtra(StringTable.GetString2(1311), currentPosition.X);
            it.PutExtra(StringTable.GetString2(1330), currentPosition.Y);
            // The height and its flag are sent a second time under other keys, next to X and Y.
            it.PutExtra(StringTable.GetString2(1349), currentPosition.Z.Value);
            it.PutExtra(StringTable.GetString2(1368), currentPosition.Z.IsValue);
            // The request code comes from ResourceIds and identifies this screen's result when it
            // returns.
            StartActivityForResult(it, ResourceIds.GetInt(7732));
        }

        private void OpenStorePoint()
        {
            string name, code;
            // The name comes from the session through GetStoreNames, and the code from there is
            // always empty.
            GetStoreNames(out name, out code);
            Intent it = new Intent(this, typeof(XPAD.Survey.StorePoint));
            it.PutExtra(StringTable.GetString2(1391), ResourceIds.GetInt(7736) != 0);
            it.PutExtra(StringTable.GetString2(1418), ResourceIds.GetInt(7740) != 0);
            it.PutExtra(StringTable.GetString2(969), name);
            // This extra is always an empty string.
            it.PutExtra(StringTable.GetString2(982), "");
            it.PutExtra(StringTable.GetString2(995), code);
            it.PutExtra(StringTable.GetString2(1435), ResourceIds.GetInt(7744) != 0);
            StartActivityForResult(it, ResourceIds.GetInt(7748));
        }

        private void GetStoreNames(out string name, out string code)
        {
            // NextPointNameFromList2 supplies the proposed point name, and code is set to empty,
            // so OpenStorePoint always sends an empty code.
            name = session.NextPointNameFromList2();
            code = "";
        }
        #endregion STORE POINT
    }
}
