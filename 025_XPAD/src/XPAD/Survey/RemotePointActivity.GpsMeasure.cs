/*
 * Runs the measuring screen's menu, its tab pager, the polling of either a GPS receiver or a
 * total-station instrument, and a GPS measurement with quality checks. When gpsReceiver is set,
 * the GPS path is taken and the TPS path is skipped; otherwise tpsInstrument drives polling and
 * height editing. A System.Timers timer fires on a worker thread, and each tick is passed to the
 * UI thread through RunOnUiThread. ValidateMeasurement acts as a toggle: the first call starts a
 * measurement, and a later call ends it or asks the user about poor quality through ForceMeasure.
 * Dialog and child-activity results come back through callbacks and request codes.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Hardware;
using Android.Util;
using Android.Media;
using System.Timers;
using Android.Graphics;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Android.Views.InputMethods;
using XPAD.GPS;
using static MIRITIA.Components.UI.ToolBar;
using Newtonsoft.Json;
using MIRITIA.Instruments.GPS;
using PubNubMessaging.Core;
using MIRITIA.Cloud;
using MIRITIA.Instruments;
using MIRITIA.Collaborative;
using Surveying;

namespace XPAD.Survey
{
    public partial class RemotePointActivity : BaseTabFormActivity,
        IOnBarListener, ViewPager.IOnPageChangeListener
    {  
        private void ShowMenu()
        {
            // When State matches this stored value, no menu opens: the state changes and the
            // method returns early.
            if ((int)State == ResourceIds.GetInt(53904))
            {
                ChangeState((PageRequest)ResourceIds.GetInt(53908));

                return;
            }

            // OnMenuItemClick gets back only an int and maps it to an action by comparing it with
            // fixed values, so the entries added here and the values tested there must be kept in
            // step.
            List<QuickAction> ActionItems = new List<QuickAction>();

            // The first entry is added only when State is not First, so in the First state every
            // later entry sits one place earlier in the list.
            if (State != PageRequest.First)
                ActionItems.Add(new QuickAction(Labels[ResourceIds.GetInt(53912)],
                    (long)ResourceIds.GetInt(53916)));

            // This entry is added in every state.
            ActionItems.Add(new QuickAction(Labels[ResourceIds.GetInt(53920)],
                (long)ResourceIds.GetInt(53924)));

            // Exactly one of the next two entries is added, so the menu always holds two or three
            // entries.
            if ((int)State == ResourceIds.GetInt(53928))
            {
                ActionItems.Add(new QuickAction(Labels[ResourceIds.GetInt(53932)] + StringTable.GetString2(10419),
                    (long)ResourceIds.GetInt(53936)));
            }
            else
            {
                ActionItems.Add(new QuickAction(Labels[ResourceIds.GetInt(53940)] + StringTable.GetString2(10412),
                    (long)ResourceIds.GetInt(53944)));
            }

            // The choice is routed to OnMenuItemClick; the two flags and the width come from
            // stored resource values.
            Dialogs.DialogMenuList(this, Labels[ResourceIds.GetInt(53948)], ActionItems,
                    ResourceIds.GetInt(53952) != 0, ResourceIds.GetInt(53956) != 0,
                    (int)Resources.GetDimension(ResourceIds.GetInt(53960)),
                    new Dialogs.DialogMenuListItemClick(OnMenuItemClick));
        }

        private void OnMenuItemClick(int iIndex)
        {
            if (iIndex == ResourceIds.GetInt(53964))
            {
                // The result is set before Finish so that the calling activity receives it.
                SetResult((Android.App.Result)ResourceIds.GetInt(53968));
                Finish();
            }
            else if (iIndex == ResourceIds.GetInt(53972))
            {
                // The index counts back from the end of picPoints, so the list must hold at least
                // as many entries as the stored offset, or RemoveAt throws.
                picPoints.RemoveAt(picPoints.Count - ResourceIds.GetInt(53976));
            
                // After the point is dropped, the state change moves the screen back to a matching
                // step.
                ChangeState((PageRequest)ResourceIds.GetInt(53980));
            }
            else if (iIndex == ResourceIds.GetInt(53984))
            {
                ChangeState((PageRequest)ResourceIds.GetInt(53988));
            }
            else if (iIndex == 0)
            {
                // Index 0 calls the overwrite handler directly with a fixed button value, as if
                // the user had answered that dialog.
                OnOverwriteDialog((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(53992));
            }
        }

        /// <summary>
        /// May be called from a worker thread; Android views may only be touched on the UI thread,
        /// so the message box is queued there.
        /// </summary>
        internal void ShowOnUiThread(string MsgTxt)
        {
            RunOnUiThread(new System.Action(delegate ()
            {
                MIRITIA.Messages.MessageInformation(this, this.Title, MsgTxt);
            }));
        }

        private void SetupPager()
        {
            // The adapter is created before the pager lookup so it can be assigned immediately.
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

            PageControl = FindViewById<AdvanceViewPager>(ResourceIds.GetInt(53996));
            PageControl.Adapter = PageAdapter;

            ((AdvanceViewPager)PageControl).PagerEnabled = ResourceIds.GetInt(54000) != 0;
            // Keeps that many pages on each side alive, so their fragments and entered values
            // survive tab switches.
            PageControl.OffscreenPageLimit = antennaParamKeys.Length;

            // The indicator is bound only after the pager has its adapter, so it can read the
            // pages.
            Indicator = FindViewById<TabPageIndicator>(ResourceIds.GetInt(54004));
            Indicator.SetViewPager(PageControl);

            ((TabPageIndicator)Indicator).Visibility = (ViewStates)ResourceIds.GetInt(54008);
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }

        /// <summary>
        /// Page 0 shows the instrument panel and restarts polling and live view. A second stored
        /// page index stops live view and refreshes PointPage. Any other page only changes toolbar
        /// visibility.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            if (iPage == 0)
            {
                instrumentPanel.Visibility = (ViewStates)ResourceIds.GetInt(54012);
                toolbarLayout.Visibility = (ViewStates)ResourceIds.GetInt(54016);
                footerLayout.Visibility = (ViewStates)ResourceIds.GetInt(54020);

                StartInstrumentPolling();
                StartLiveViewEvents();
            }
            else if (iPage == ResourceIds.GetInt(54024))
            {
                toolbarLayout.Visibility = (ViewStates)ResourceIds.GetInt(54028);
                footerLayout.Visibility = (ViewStates)ResourceIds.GetInt(54032);
                instrumentPanel.Visibility = (ViewStates)ResourceIds.GetInt(54036);

                StopLiveViewEvents();

                // PointPage is null until its fragment exists, so the refresh is skipped in that
                // case.
                if (PointPage != null)
                    PointPage.FillData();
            }
            else
            {
                toolbarLayout.Visibility = (ViewStates)ResourceIds.GetInt(54040);
            }
        }

        /// <summary>
        /// Both scroll callbacks are empty; they exist only because ViewPager.IOnPageChangeListener
        /// requires them.
        /// </summary>
        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }

        public void OnPageScrollStateChanged(int p0)
        {
        }

        /// <summary>
        /// The timer is started before either instrument path, so ticks arrive in both modes.
        /// </summary>
        private void StartInstrumentPolling()
        {
            pollTimer.Start();

            if (gpsReceiver != null)
            {
                // Once initialized, polling restarts through StartGpsPolling on the UI thread;
                // before that, the receiver is asked to poll directly with a stored request value.
                if (hasInitialized)
                {
                    RunOnUiThread(new System.Action(StartGpsPolling));

                    return;
                }

                gpsReceiver.StartPolling((GPSPollingRequest)ResourceIds.GetInt(54044));

                return;
            }

            if (tpsInstrument != null)
            {
                tpsInstrument.StartPolling();

                // In TPS mode, a GPS receiver on the smart pole is polled as well when its
                // hardware is enabled.
                if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                    MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling((GPSPollingRequest)ResourceIds.GetInt(54048));
            }
        }

        /// <summary>
        /// Mirrors StartInstrumentPolling. bStopHardwareReceiver only matters in TPS mode, because
        /// the GPS branch returns before that check.
        /// </summary>
        private void StopGpsPolling(bool bStopHardwareReceiver)
        {
            pollTimer.Stop();

            if (gpsReceiver != null)
            {
                gpsReceiver.StopPolling();

                return;
            }

            if (tpsInstrument != null)
            {
                tpsInstrument.StopPolling();

                if (bStopHardwareReceiver)
                    if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
                        MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
            }
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, so polling is marshalled to the UI
        /// thread; no poll is queued while keepAliveOnDestroy is true.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (keepAliveOnDestroy == true)
            {
                return;
            }

            RunOnUiThread(new System.Action(PollInstruments));
        }

        /// <summary>
        /// Requires a non-null gpsReceiver. If no measurement is running, one is started; otherwise
        /// its quality decides whether it ends at once or the user is asked.
        /// </summary>
        private void ValidateMeasurement()
        {
            if (gpsReceiver.GPSData.Measuring == false)
            {
                BeginMeasure();
                return;
            }

            // On a failed quality check, the dialog shows the current HRMS and VRMS beside the
            // configured maximums, and the answer goes to ForceMeasure.
            if (gpsReceiver.GPSData.ControlQualityStatus == false)
            {
                MIRITIA.Messages.MessageInformationYesNo(this, string.Empty,
                    Labels[ResourceIds.GetInt(54060)] +
                    Common.CRCR + AppState.Formatting.FormatName(gpsReceiver.GPSData.HRMS) +
                    StringTable.GetString2(2669) + AppState.Formatting.FormatName(AppState.SurveySettings2.HRMSMax) +
                    StringTable.GetString2(2681) +
                    Common.CR + AppState.Formatting.FormatName(gpsReceiver.GPSData.VRMS) +
                    StringTable.GetString2(2669) + AppState.Formatting.FormatName(AppState.SurveySettings2.VRMSMax) +
                    StringTable.GetString2(2681) +
                     Common.CRCR +
                    Labels[ResourceIds.GetInt(54112)],
                    new MIRITIA.Messages.MessageProc(ForceMeasure));
            }
            else
            {
                EndMeasure();
            }
        }

        private void BeginMeasure()
        {
            // The survey settings are reapplied on each start, so threshold changes made since the
            // last measurement take effect.
            gpsReceiver.GPSData.SetControlQuality(AppState.SurveySettings2.CheckRMS, AppState.SurveySettings2.HRMSMax, AppState.SurveySettings2.VRMSMax,
                AppState.SurveySettings2.CheckDOP, AppState.SurveySettings2.DOPMax, AppState.SurveySettings2.CheckSatellites, (int)AppState.SurveySettings2.SatellitesMin,
                AppState.SurveySettings2.CheckEBubble, AppState.SurveySettings2.SensorsMode, AppState.SurveySettings2.EBubbleMaxErr,
                AppState.SurveySettings2.CheckFixedPosition);

            gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(54116) != 0);

            PostToUiThread((MeasureCallback)ResourceIds.GetInt(54120));

            // savedProgress sets both the bar maximum and the value given to StartMeasure, so the
            // bar reaches full when that measure target is met.
            progressBar.Max = savedProgress;
            progressBar.Progress = ResourceIds.GetInt(54124);
            gpsReceiver.GPSData.StartMeasure(savedProgress);

            gpsReceiver.GetGDOP();
        }

        private void EndMeasure()
        {
            // The measurement is stopped first; the same quality thresholds and base-polling flag
            // are then reapplied before the UI callback is posted.
            gpsReceiver.GPSData.StopMeasure();

            gpsReceiver.GPSData.SetControlQuality(AppState.SurveySettings2.CheckRMS, AppState.SurveySettings2.HRMSMax, AppState.SurveySettings2.VRMSMax,
                AppState.SurveySettings2.CheckDOP, AppState.SurveySettings2.DOPMax, AppState.SurveySettings2.CheckSatellites, (int)AppState.SurveySettings2.SatellitesMin,
                AppState.SurveySettings2.CheckEBubble, AppState.SurveySettings2.SensorsMode, AppState.SurveySettings2.EBubbleMaxErr,
                AppState.SurveySettings2.CheckFixedPosition);

            gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(54128) != 0);

            PostToUiThread((MeasureCallback)ResourceIds.GetInt(54132));
        }

        private bool ReadFlag(short flag)
        {
            return ResourceIds.GetInt(54136) != 0;
        }

        private void IgnoreFlagChange(bool value)
        {
        }

        /// <summary>
        /// One button value clears the quality state and leaves the measurement running, another
        /// ends it and accepts the data, and any other value does nothing.
        /// </summary>
        public void ForceMeasure(MIRITIA.Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(54140))
            {
                gpsReceiver.GPSData.ResetControlQuality();
                return;
            }

            if ((int)button == ResourceIds.GetInt(54144))
            {
                EndMeasure();
            }
        }

        private void SetMeasureProgress(short progress)
        {
            // The short value widens to the int Progress property without loss.
            progressBar.Progress = progress;
        }

        private void RefreshOnUiThread()
        {
            // The reset is queued only when no measurement is running, so a bar in progress is not
            // cleared.
            if (!isMeasuring)
            {
                RunOnUiThread(new System.Action(ResetProgress));
            }
        }

        private void CheckLocalSystem()
        {
            // The user is asked only when no horizontal localization exists and the height has
            // changed; in every other case the point is saved directly.
            if (AppState.LocalizationService.HasHorizontalLocalization() == false)
            {
                if (isHeightChanged == true)
                {
                    MIRITIA.Messages.MessageInformationYesNo(this, string.Empty,
                         Labels[ResourceIds.GetInt(54148)],
                         new MIRITIA.Messages.MessageProc(DoCreateLocalSystem));

                    return;
                }
            }

            SavePoint(ResourceIds.GetInt(54152) != 0);
        }

        public void DoCreateLocalSystem(MIRITIA.Messages.DialogButton button)
        {
            // isHeightChanged is overwritten before either save, whichever button was pressed.
            isHeightChanged = ResourceIds.GetInt(54156) != 0;

            if ((int)button == ResourceIds.GetInt(54160))
            {
                SavePoint(ResourceIds.GetInt(54164) != 0);
            }
            else
            {
                SavePoint(ResourceIds.GetInt(54168) != 0);
            }
        }

        private void UpdateAntennaHeight()
        {
            // In GPS mode, the button's Tag keeps the raw height and its Text shows the formatted
            // value; in TPS mode, the target views are refreshed on the UI thread instead.
            if (gpsReceiver != null)
            {
                double dAntennaHeight = gpsReceiver.GPSData.AntennaHeight;
                measureButton.Tag = dAntennaHeight;
                measureButton.Text = AppState.Formatting.FormatName(dAntennaHeight);
                return;
            }

            if (tpsInstrument != null)
            {
                RefreshTpsHeight();
            }
        }

        private void OnAntennaHeightClick(object sender, EventArgs e)
        {
            // The two modes use different request codes, so the result handler can tell an
            // antenna-dialog result from a target-selection result.
            if (gpsReceiver != null)
            {
                Intent ActAntennaHeightCfg = new Intent(this, typeof(dlgAntennaHeight));

                StartActivityForResult(ActAntennaHeightCfg, (int)antennaRequestCode);
            }
            else if (tpsInstrument != null)
            {
                Intent ActAntennaHeightCfg = new Intent(this, typeof(XPAD.TPS.TPSSelectTarget));
                ActAntennaHeightCfg = ActAntennaHeightCfg.PutExtra("TargetHeight", ResourceIds.GetInt(54172) != 0);

                StartActivityForResult(ActAntennaHeightCfg, (int)pointRequestCode);
            }
        }

        private void OnGpsStatusClick(object sender, EventArgs e)
        {
            Intent ActConfig = new Intent(this, typeof(XPAD.GPS.GPSStatus));
            StartActivity(ActConfig);
        }

        private void RefreshTpsHeight()
        {
            RunOnUiThread(new System.Action(UpdateTargetViews));
        }

        private void OnEditTargetHeightClick(object sender, EventArgs e)
        {
            // heightEdit is built once and reused, so precision, units and step are taken from the
            // settings at first use only.
            if (heightEdit == null)
            {
                heightEdit = new DistanceEdit(this);
                heightEdit.DecDigits = (int)AppState.Formatting.Precision.DecimalDigits;
                heightEdit.DistanceType = AppState.Formatting.DistanceUnits2.DistanceType;
                heightEdit.StepIncrease = ResourceIds.GetDouble(54176);
            }

            // The value is reloaded from the current TPS profile on every click.
            heightEdit.Value = (double)tpsInstrument.TPSProfile.TargetHeight;

            // The keyboard dialog is configured through a static setter, so this must happen
            // before the activity starts; it shares antennaRequestCode with the GPS antenna
            // dialog.
            BaseDlgKeyboardActivity.SetDlgKeyboard(Labels[ResourceIds.GetInt(54184)], heightEdit);

            Intent ActAntennaHeightCfg = new Intent(this, typeof(MIRITIA.Components.UI.BaseDlgKeyboardActivity));
            StartActivityForResult(ActAntennaHeightCfg, (int)antennaRequestCode);
        }

        private float GetTargetHeight()
        {
            return tpsInstrument.TPSProfile.TargetHeight;
        }

        private void OnTpsSetupClick(object sender, EventArgs e)
        {
            StartTpsStationSetup();
        }

        private void StartTpsStationSetup()
        {
            // Both extras are passed as empty strings.
            Intent ActTPSStationConfig = new Intent(this, typeof(XPAD.TPS.TPSStationSetup));
            ActTPSStationConfig.PutExtra("FilePath", "");
            ActTPSStationConfig = ActTPSStationConfig.PutExtra("ReInitStationLocation", "");
            StartActivityForResult(ActTPSStationConfig, (int)gpsSetupRequestCode);
        }

        private void SendTpsSetupInfo()
        {
            // Shows the station name and instrument height currently held in
            // AppState.StationSetup.
            Panel.SetTPSSetupInfo(AppState.StationSetup.StationName, AppState.StationSetup.InstrumHeight);
        }
    }
}
