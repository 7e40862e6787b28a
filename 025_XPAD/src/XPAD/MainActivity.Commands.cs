/*
 * Routes menu commands from the main activity's fragments to job, COGO, monitoring, surface and
 * instrument actions, and runs GPS and TPS instrument commands. ExecuteCommand picks a branch by
 * comparing the calling fragment by reference, then matches cmd against integers looked up through
 * ResourceIds. Some branches also need LicenseManager feature checks to pass. Instrument commands
 * go through RunGPSCommand or RunTPSCommand, which check license flags and may stop to show a
 * warning. They then either pass the command text straight to ProcessTaskMessage when the
 * instrument is connected or run it inside a WaitingDialogTask. Both paths write the shared
 * pendingCommand field, and OnTpsPrismConfirmed reads it back.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Content.Res;
using Android.Support.V4.View;
using Android.Hardware;
using Android.Hardware.Usb;
using Android.Content.PM;
using Android.Net;
using Android.Graphics;
using Android.Telephony;
using static Android.Provider.Settings;
using JFile = Java.IO.File;
using Android.Support.V4.App;


using XPAD.Instruments;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using CoordTransf = MIRITIA.CoordTransf;
using MIRITIA.Dialogs;
using XPADImpExp;
using MIRITIA.Collaborative;
using MIRITIA.Instruments;
using Surveying;

namespace XPAD
{
    public partial class MainActivity : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Entry point for a command chosen in one of the fragments. The fragment is compared by
        /// reference against the activity's fragment fields, so only the first matching branch
        /// runs. A cmd that matches no value in that branch does nothing.
        /// </summary>
        public void ExecuteCommand(Android.Support.V4.App.Fragment fragment, int cmd)
        {
            // Runs on every call, before any fragment test, so the GPS store's RTCM 3.1 mode and
            // process mode always reflect the current ResourceIds values when any command starts.
            Document.GpsStore.SetRtcm31Mode(ResourceIds.GetInt(62124) != 0, (CoordTransf.RTCM31ProcessMode)ResourceIds.GetInt(62128));

            if (fragment == JobsFragment)
            {
                // With no job open, one specific command value is replaced by another before
                // dispatch, so the job action chosen depends on whether a job is open.
                if (!Document.IsJobOpen && cmd == ResourceIds.GetInt(62132))
                    cmd = ResourceIds.GetInt(62136);

                // Dispatch by offset from a looked-up base value: if the base is B, a cmd of B+3
                // gives case 3 and runs JobImportData. Offsets outside 0 to 7 match no case and do
                // nothing.
                switch (cmd - ResourceIds.GetInt(62140))
                {
                    case 0:
                        JobManager(null, null);
                        break;
                    case 1:
                        JobSurveyData();
                        break;
                    case 2:
                        JobCoordSystem();
                        break;
                    case 3:
                        JobImportData();
                        break;
                    case 4:
                        JobExportData();
                        break;
                    case 5:
                        JobUtility();
                        break;
                    case 6:
                        JobCollaborativeSurvey();
                        break;
                    case 7:
                        ExternalDocuments();
                        break;
                }
                // The Jobs branch returns here, so none of the later fragment tests are evaluated
                // for it.
                return;
            }

            // Each comparison below calls ResourceIds.GetInt again; the chain stops at the first
            // value equal to cmd.
            if (fragment == GpsFragment)
            {
                if (cmd == ResourceIds.GetInt(62144))
                    RunGPSCommand(ResourceIds.GetInt(62148), ResourceIds.GetInt(62152) != 0);
                else if (cmd == ResourceIds.GetInt(62156))
                    RunGPSCommand(ResourceIds.GetInt(62160), ResourceIds.GetInt(62164) != 0);
                else if (cmd == ResourceIds.GetInt(62168))
                    RunGPSCommand(ResourceIds.GetInt(62172), ResourceIds.GetInt(62176) != 0);
                else if (cmd == ResourceIds.GetInt(62180))
                    OpenWebServerPanel();
                else if (cmd == ResourceIds.GetInt(62184))
                    RunTPSCommand(ResourceIds.GetInt(62188));
                else if (cmd == ResourceIds.GetInt(62192))
                    RunTPSCommand(ResourceIds.GetInt(62196));
                else if (cmd == ResourceIds.GetInt(62200))
                    RunTPSCommand(ResourceIds.GetInt(62204));
                else if (cmd == ResourceIds.GetInt(62208))
                    RunGPSCommand(ResourceIds.GetInt(62212), ResourceIds.GetInt(62216) != 0);
            }
            else if (fragment == GpsTpsFragment)
            {
                // Same pattern as the GPS fragment: each command value maps to one GPS command
                // with a looked-up first-call flag, or to one TPS command.
                if (cmd == ResourceIds.GetInt(62220))
                    RunGPSCommand(ResourceIds.GetInt(62224), ResourceIds.GetInt(62228) != 0);
                else if (cmd == ResourceIds.GetInt(62232))
                    RunGPSCommand(ResourceIds.GetInt(62236), ResourceIds.GetInt(62240) != 0);
                else if (cmd == ResourceIds.GetInt(62244))
                    RunGPSCommand(ResourceIds.GetInt(62248), ResourceIds.GetInt(62252) != 0);
                else if (cmd == ResourceIds.GetInt(62256))
                    RunGPSCommand(ResourceIds.GetInt(62260), ResourceIds.GetInt(62264) != 0);
                else if (cmd == ResourceIds.GetInt(62268))
                    RunTPSCommand(ResourceIds.GetInt(62272));
                else if (cmd == ResourceIds.GetInt(62276))
                    RunTPSCommand(ResourceIds.GetInt(62280));
                else if (cmd == ResourceIds.GetInt(62284))
                    RunTPSCommand(ResourceIds.GetInt(62288));
                else if (cmd == ResourceIds.GetInt(62292))
                    RunTPSCommand(ResourceIds.GetInt(62296));
                else if (cmd == ResourceIds.GetInt(62300))
                    StakeoutReport(ResourceIds.GetInt(62304) != 0);
                else if (cmd == ResourceIds.GetInt(62308))
                    RunGPSCommand(ResourceIds.GetInt(62312), ResourceIds.GetInt(62316) != 0);
                else if (cmd == ResourceIds.GetInt(62320))
                    RunTPSCommand(ResourceIds.GetInt(62324));
            }
            else if (fragment == ChartFragment)
            {
                // COGO tools start directly; only two values here go to RunTPSCommand, and one
                // goes to SelectGpsStakeoutObject.
                if (cmd == ResourceIds.GetInt(62328))
                    StartCogoInverse();
                else if (cmd == ResourceIds.GetInt(62332))
                    StartCogoDistOffset();
                else if (cmd == ResourceIds.GetInt(62336))
                    StartCogoIntersection();
                else if (cmd == ResourceIds.GetInt(62340))
                    StartCogoSubDivision();
                else if (cmd == ResourceIds.GetInt(62344))
                    RunTPSCommand(ResourceIds.GetInt(62348));
                else if (cmd == ResourceIds.GetInt(62352))
                    SelectGpsStakeoutObject();
                else if (cmd == ResourceIds.GetInt(62356))
                    RunTPSCommand(ResourceIds.GetInt(62360));
            }
            else if (fragment == FileFragment)
            {
                // Offset dispatch as in the Jobs branch. Cases 4 and 5 both open a file dialog and
                // differ only in the title string and the looked-up request value passed along.
                switch (cmd - ResourceIds.GetInt(62364))
                {
                    case 0:
                        OpenStatistics();
                        break;
                    case 1:
                        StartFiducials();
                        break;
                    case 2:
                        OpenMeasuredPoints();
                        break;
                    case 3:
                        OpenExportDat();
                        break;
                    case 4:
                        DoOpenFileDialog(this, StringTable.GetString2(12112), ResourceIds.GetInt(62368));
                        break;
                    case 5:
                        DoOpenFileDialog(this, StringTable.GetString2(12304), ResourceIds.GetInt(62372));
                        break;
                }
            }
            else if (fragment == GpsSurveyFragment)
            {
                // All four commands here go through RunGPSCommand, so they share its license check
                // and its RTCM 3.1 check.
                if (cmd == ResourceIds.GetInt(62376))
                    RunGPSCommand(ResourceIds.GetInt(62380), ResourceIds.GetInt(62384) != 0);
                else if (cmd == ResourceIds.GetInt(62388))
                    RunGPSCommand(ResourceIds.GetInt(62392), ResourceIds.GetInt(62396) != 0);
                else if (cmd == ResourceIds.GetInt(62400))
                    RunGPSCommand(ResourceIds.GetInt(62404), ResourceIds.GetInt(62408) != 0);
                else if (cmd == ResourceIds.GetInt(62412))
                    RunGPSCommand(ResourceIds.GetInt(62416), ResourceIds.GetInt(62420) != 0);
            }
            else if (fragment == LicensedFragment && LicenseManager.IsFeatureFour())
            {
                // These two tests are separate ifs rather than an else-if chain, so both run. Only
                // one can match unless the two looked-up values are equal.
                if (cmd == ResourceIds.GetInt(62424))
                    OpenSurfacesDialog();
                if (cmd == ResourceIds.GetInt(62428))
                    OpenVolumesDialog();
            }
            else if (fragment == AlarmsFragment && LicenseManager.IsFeatureSix())
            {
                // Reached only when IsFeatureSix passes. If it fails, the following fragment tests
                // are still evaluated.
                if (cmd == ResourceIds.GetInt(62432))
                    OpenSectionTemplates();
                else if (cmd == ResourceIds.GetInt(62436))
                    OpenRoadManager();
                else if (cmd == ResourceIds.GetInt(62440) || cmd == ResourceIds.GetInt(62444) || cmd == ResourceIds.GetInt(62448))
                {
                    // For these three values, the cmd itself is forwarded, not a mapped value.
                    // Which runner receives it depends on the loaded profile's instrument type;
                    // with no profile loaded, nothing happens.
                    if (instrumentProfile != null)
                    {
                        if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(62452))
                            RunTPSCommand(cmd);
                        else if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(62456))
                            RunGPSCommand(cmd, ResourceIds.GetInt(62460) != 0);
                    }
                }
                else if (cmd == ResourceIds.GetInt(62464))
                    StakeoutReport(ResourceIds.GetInt(62468) != 0);
            }
            else if (fragment == CoordinatesFragment)
            {
                // The whole monitoring menu is available if either IsFeatureEight or IsFeatureNine
                // passes.
                if (LicenseManager.IsFeatureEight() || LicenseManager.IsFeatureNine())
                {
                    if (cmd == ResourceIds.GetInt(62472))
                        OpenMonitorActivity();
                    else if (cmd == ResourceIds.GetInt(62476))
                        OpenMonitorReport();
                    else if (cmd == ResourceIds.GetInt(62480))
                        OpenMonitorGpsSettings();
                    else if (cmd == ResourceIds.GetInt(62484))
                        OpenMonitorTpsPoints();
                    else if (cmd == ResourceIds.GetInt(62488))
                        OpenMonitorTpsPointsAlternate();
                    else if (cmd == ResourceIds.GetInt(62492))
                        RunTPSCommand(ResourceIds.GetInt(62496));
                    else if (cmd == ResourceIds.GetInt(62500))
                        RunTPSCommand(ResourceIds.GetInt(62504));
                    else if (cmd == ResourceIds.GetInt(62508))
                        RunTPSCommand(ResourceIds.GetInt(62512));
                    else if (cmd == ResourceIds.GetInt(62516))
                        OpenMonitorTpsResult();
                    else if (cmd == ResourceIds.GetInt(62520))
                        OpenMonitorReportWithFlag();
                    else if (cmd == ResourceIds.GetInt(62524))
                        OpenMonitorTpsSettings();
                }
            }
        }

        /// <summary>
        /// Runs a GPS command only when the FeatureOne flag exceeds a looked-up threshold or
        /// IsFeatureEight passes; otherwise the call silently does nothing. bFirstCall enables the
        /// RTCM 3.1 check.
        /// </summary>
        public void RunGPSCommand(int iCmd, bool bFirstCall)
        {
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureOne] > ResourceIds.GetInt(62528) || LicenseManager.IsFeatureEight())
            {
                // If CheckRTCM31 fails on a first call, the command is parked in pendingCommand
                // and this method returns without running it.
                if (bFirstCall && !CheckRTCM31())
                {
                    pendingCommand = iCmd;
                    return;
                }

                // A connected receiver takes the direct path: the command number, converted to
                // text, is placed in the looked-up slot of a looked-up-size array and handed to
                // ProcessTaskMessage with no waiting dialog.
                if (Gps != null && Gps.IsConnected)
                {
                    Java.Lang.String[] args = new Java.Lang.String[ResourceIds.GetInt(62532)];
                    args[ResourceIds.GetInt(62536)] = new Java.Lang.String(iCmd.ToString());
                    ProcessTaskMessage(null, args);
                    return;
                }

                // A not-connected generic NMEA GPS profile without IsFeatureEighteen always ends
                // in a warning instead of running the task directly.
                if (CurrentProfile.IDInstrument == InstrumentsProfiles.ID_GPS_NMEA_GENERIC && !LicenseManager.IsFeatureEighteen())
                {
                    // Past the release date, the warning has no callback, so the command is
                    // dropped. Otherwise the OnGpsCommandConfirmed callback receives iCmd as its
                    // parameter and runs the task.
                    if (LicenseManager.IsPastReleaseDate())
                        Messages.MessageWarningOK(this, languageStrings[ResourceIds.GetInt(62540)], languageStrings[ResourceIds.GetInt(62544)], (Messages.MessageProc)null, ResourceIds.GetInt(62548) != 0);
                    else
                        Messages.MessageWarningOK(this, languageStrings[ResourceIds.GetInt(62552)], languageStrings[ResourceIds.GetInt(62556)], new Messages.MessageWithParaProc(OnGpsCommandConfirmed), iCmd, ResourceIds.GetInt(62560) != 0);
                    // Both warning cases return here, so ExecuteGpsCommandTask below runs only for
                    // other profiles, or later through the callback.
                    return;
                }

                // Reached when no receiver is connected and the NMEA warning case does not apply.
                ExecuteGpsCommandTask(iCmd);
            }
        }

        /// <summary>
        /// Builds the same argument layout as the direct path but runs ProcessTaskMessage inside a
        /// WaitingDialogTask, passing no completion callback.
        /// </summary>
        private void ExecuteGpsCommandTask(int command)
        {
            WaitingDialogTask task = new WaitingDialogTask(this, languageStrings[ResourceIds.GetInt(62564)], languageStrings[ResourceIds.GetInt(62568)], new WaitingDialogTaskMainProc(ProcessTaskMessage), (ProgressDialogTaskCompleteProc)null);
            Java.Lang.String[] args = new Java.Lang.String[ResourceIds.GetInt(62572)];
            args[ResourceIds.GetInt(62576)] = new Java.Lang.String(command.ToString());
            task.Execute(args);
        }

        /// <summary>
        /// Does not inspect which button was pressed; the boxed int is unboxed from param, which
        /// holds the iCmd given to the warning in RunGPSCommand.
        /// </summary>
        private void OnGpsCommandConfirmed(Messages.DialogButton button, object param)
        {
            ExecuteGpsCommandTask((int)param);
        }

        /// <summary>
        /// Runs a TPS command only when the FeatureTwo flag exceeds a looked-up threshold or
        /// IsFeatureNine passes; otherwise nothing happens. A null profile is loaded first so the
        /// prism check below can see it.
        /// </summary>
        public void RunTPSCommand(int iCmd)
        {
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureTwo] > ResourceIds.GetInt(62580) || LicenseManager.IsFeatureNine())
            {
                if (instrumentProfile == null)
                    LoadMainProfile();

                if (instrumentProfile is InstrumentProfileTPS)
                {
                    // The prism check runs only when the loaded profile is a TPS profile.
                    InstrumentProfileTPS tpsProfile = (InstrumentProfileTPS)instrumentProfile;
                    // The warning fires only when the reflector type and prism type both equal
                    // looked-up values and the prism absolute constant is still NOT_DEFINED.
                    if ((int)tpsProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(62584)
                        && (int)tpsProfile.TargetIR.PrismType == ResourceIds.GetInt(62588)
                        && tpsProfile.TargetIR.PrismAbsoluteConstant == InstrumentsProfiles.NOT_DEFINED)
                    {
                        // Stored before showing the warning because OnTpsPrismConfirmed receives
                        // no command argument and reads it back from pendingCommand.
                        pendingCommand = iCmd;
                        Messages.MessageWarningOK(this, APP_NAME, string.Concat(languageStrings[ResourceIds.GetInt(62592)], Common.CRCR, languageStrings[ResourceIds.GetInt(62596)]), new Messages.MessageProc(OnTpsPrismConfirmed), ResourceIds.GetInt(62600) != 0);
                        return;
                    }
                }

                RunTpsCommandTask(iCmd);
            }
        }

        /// <summary>
        /// Runs the parked TPS command only when the button equals a looked-up value; any other
        /// button leaves pendingCommand set and runs nothing.
        /// </summary>
        private void OnTpsPrismConfirmed(Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(62604))
                RunTpsCommandTask(pendingCommand);
        }

        /// <summary>
        /// Two paths share ProcessTaskMessage. A connected instrument gets a direct call; otherwise
        /// a WaitingDialogTask runs it. Each path puts a different StringTable entry in the second
        /// argument slot, so ProcessTaskMessage can tell the calls apart.
        /// </summary>
        private void RunTpsCommandTask(int command)
        {
            // Direct path: no dialog is shown, and it returns at once so the task path below is
            // skipped.
            if (TpsInstrument != null && TpsInstrument.IsConnected)
            {
                Java.Lang.String[] directArgs = new Java.Lang.String[ResourceIds.GetInt(62608)];
                directArgs[ResourceIds.GetInt(62612)] = new Java.Lang.String(command.ToString());
                directArgs[ResourceIds.GetInt(62616)] = new Java.Lang.String(StringTable.GetString2(467));
                ProcessTaskMessage(null, directArgs);
                return;
            }

            // Task path for a TPS instrument that is missing or not connected; the array size and
            // slots come from their own ResourceIds lookups.
            WaitingDialogTask task = new WaitingDialogTask(this, languageStrings[ResourceIds.GetInt(62620)], languageStrings[ResourceIds.GetInt(62624)], new WaitingDialogTaskMainProc(ProcessTaskMessage), (ProgressDialogTaskCompleteProc)null);
            Java.Lang.String[] args = new Java.Lang.String[ResourceIds.GetInt(62628)];
            args[ResourceIds.GetInt(62632)] = new Java.Lang.String(command.ToString());
            args[ResourceIds.GetInt(62636)] = new Java.Lang.String(StringTable.GetString2(540));
            task.Execute(args);
        }
    }
}
