/*
 * Builds and handles the inclined-pole menu that opens when the e-bubble is tapped, and runs the
 * tilted-pole calibration as an external Android app. DoClick builds a menu whose entries depend
 * on the survey's sensor mode. MenuItemClick maps the chosen entry back to one action: switch to
 * an inclinometer mode, calibrate, or activate the bubble. Calibration is handed to subscribers
 * through events. They are expected to call CalibrateTiltedPole, which copies and installs the APK
 * that ships in the app assets when needed. ExecuteCalibration then starts that app for a result,
 * and ConnectDevice runs a caller-supplied Bluetooth connection routine behind a waiting dialog.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;


using Android.App;
using Android.Content;
using Android.Views;
using Android.OS;
using Android.Bluetooth;
using Android.Net;

using Message = System.String;

using Surveying;

using MIRITIA;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;

namespace XPAD.Survey
{
    using A = XPAD.AndroidResources;
    public class EBubbleClick
    {
        public const int TIME_SLEEP_TO_RECONNECTION = 1000;

        /// <summary>
        /// Prefix used to find the calibration APK among the root assets, and to find copies of it
        /// in the data folder.
        /// </summary>
        private const String sFileNameCalibAPK_ID = "InclineCalibration_";
        private CommandLineInvoker m_doc = null;
        private GPSReceiver m_gps = null;
        private eBubbleView m_ebubbleview = null;
        private Android.Content.Context m_context;
        /// <summary>
        /// Raised with a null sender and null arguments when calibration is chosen in a sensor mode
        /// other than TR_GPS.
        /// </summary>
        private event EventHandler m_OnCalibrate;
        /// <summary>
        /// Raised by CalibrateTiltedPole when the APK is already copied and its package already has
        /// a launch intent, so the subscriber can go on to ExecuteCalibration.
        /// </summary>
        private event EventHandler_TiltedPole m_OnExecuteAPK = null;
        /// <summary>
        /// Raised with this instance in TR_GPS mode. With a TR_BRIMETO RTK device it fires only
        /// after the user answers Yes to the warning.
        /// </summary>
        private event EventHandler_TiltedPole m_OnCalibrateTiltedPole = null;
        private String sFileNameCalibAPK = null;
        private string[] m_strings = null;

        // Delegates
        public event EventHandler OnCalibrate { add { m_OnCalibrate += value; } remove { m_OnCalibrate -= value; } }
        public event EventHandler_TiltedPole OnExecuteAPK { add { m_OnExecuteAPK += value; } remove { m_OnExecuteAPK -= value; } }

        public event EventHandler_TiltedPole OnCalibrateTiltedPole { add { m_OnCalibrateTiltedPole += value; } remove { m_OnCalibrateTiltedPole -= value; } }

        public EBubbleClick(Context context, CommandLineInvoker doc, GPSReceiver gps, eBubbleView ebubble)
        {
            // Localized string table; every menu and warning text below is looked up in it by an
            // A.String index.
            m_strings = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(147469));
            m_doc = doc;
            m_gps = gps;
            m_ebubbleview = ebubble;
            m_context = context;

            // Assets.List("") lists the root of the APK's assets folder. If no name contains the
            // prefix, sFileNameCalibAPK stays null and CalibrateTiltedPole does nothing.
            String[] files = MainActivity.AppActivity.Assets.List("");
            
            // Only exists one APK for install
            sFileNameCalibAPK = files.Where(f => f.Contains(sFileNameCalibAPK_ID)).FirstOrDefault();
        }

        /// <summary>
        /// Shows the menu and returns at once; the selection arrives later in MenuItemClick.
        /// iMenuItemHeight is passed through to the dialog.
        /// </summary>
        public void DoClick(int iMenuItemHeight)
        {
            List<QuickAction> actionList = new List<QuickAction>();

            // TR_GPS and TR_COMPASS_ONLY get the same three entries: ensure horizontal, calibrate,
            // activate. TR_INCLINOMETER_MAGNETIC gets calibrate and activate, and any other mode
            // gets only activate. MenuItemClick relies on this order.
            if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_GPS)
            {
                actionList.Add(new QuickAction(m_strings[A.String.textSURVEY_MENU_ENSURE_HORIZONTAL_POLE], (long)A.Drawable.ensure_horizontal));
                actionList.Add(new QuickAction(m_strings[A.String.textSURVEY_MENU_CALIBRATE_INCLINED_POLE], (long)A.Drawable.slope2));
            }
            else if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_COMPASS_ONLY)
            {
                actionList.Add(new QuickAction(m_strings[A.String.textSURVEY_MENU_ENSURE_HORIZONTAL_POLE], (long)A.Drawable.ensure_horizontal));
                actionList.Add(new QuickAction(m_strings[A.String.textSURVEY_MENU_CALIBRATE_INCLINED_POLE], (long)A.Drawable.slope2));
            }
            else if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_INCLINOMETER_MAGNETIC)
            {
                actionList.Add(new QuickAction(m_strings[A.String.textSURVEY_MENU_CALIBRATE_INCLINED_POLE], (long)A.Drawable.slope2));
            }

            actionList.Add(new QuickAction(m_strings[A.String.textSURVEY_MENU_ACTIVATE_INCLINED_POLE], (long)A.Drawable.accept));

            Dialogs.DialogMenuList(m_context, 
                m_strings[A.String.textSURVEY_MENU_TITLE_INCLINED_POLE],
                actionList, 
                true, 
                true, 
                iMenuItemHeight,
                new Dialogs.DialogMenuListItemClick(MenuItemClick));
        }

        /// <summary>
        /// Delegate for the menu's event
        /// </summary>
        private void MenuItemClick(int result)
        {
            // The result is the position of the chosen entry in the list DoClick built, shifted
            // so that each entry has the same index in every mode.
            if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_INCLINOMETER_MAGNETIC)
                result += 1;
            else if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_INCLINOMETER_TRUE)
                result += 2;

            // Entry 0 switches a non-inclinometer mode to its inclinometer counterpart. TR_GPS
            // becomes TR_INCLINOMETER_MAGNETIC, and TR_COMPASS_ONLY becomes TR_INCLINOMETER_TRUE.
            if (result == 0)
            {
                if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_GPS)
                {
                    m_doc.SurveyConfig.SensorsMode = TCheckSensorsMode.TR_INCLINOMETER_MAGNETIC;
                    // These flags are read after the mode is changed. From TR_GPS this gives
                    // DisplayNorth true and UseCompass true, because the new mode is magnetic.
                    m_ebubbleview.DisplayNorth = (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_INCLINOMETER_MAGNETIC);
                    m_gps.UseCompass = (m_doc.SurveyConfig.SensorsMode != TCheckSensorsMode.TR_INCLINOMETER_TRUE);
                }
                else if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_COMPASS_ONLY)
                {
                    m_doc.SurveyConfig.SensorsMode = TCheckSensorsMode.TR_INCLINOMETER_TRUE;
                    // From TR_COMPASS_ONLY the new mode is TR_INCLINOMETER_TRUE, so north is
                    // hidden and UseCompass becomes false.
                    m_ebubbleview.DisplayNorth = (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_INCLINOMETER_MAGNETIC);
                    m_gps.UseCompass = (m_doc.SurveyConfig.SensorsMode != TCheckSensorsMode.TR_INCLINOMETER_TRUE);
                }
            }
            else if (result == 1)
            {
                if (m_doc.SurveyConfig.SensorsMode == TCheckSensorsMode.TR_GPS)
                {
                    // With a Brimeto RTK device the user must first confirm a warning. The
                    // tilted-pole calibration is raised only after Yes, in
                    // m_MessageProcCalibrateTiltedPole.
                    if (m_gps.GPSProfile.RTKSettings.RTKDevice == RTKDevice.TR_BRIMETO)
                    {
                        MIRITIA.Messages.MessageWarningYesNo(m_context, m_strings[A.String.textSURVEY_WARNING_TITLE_CALIBRATE_POLE], m_strings[A.String.textSURVEY_WARNING_MESSAGE_CALIBRATE_POLE], m_MessageProcCalibrateTiltedPole);
                    }
                    else
                    {
                        if (this.m_OnCalibrateTiltedPole != null)
                        {
                            m_OnCalibrateTiltedPole(this);
                        }
                    }
                }
                else
                {
                    if (this.m_OnCalibrate != null)
                    {
                        m_OnCalibrate(null, null);
                    }
                }
            }
            else if (result == 2)
            {
                // Activation always selects the magnetic inclinometer mode, whatever the previous
                // mode was. It makes the bubble visible, and UseCompass ends up true.
                m_doc.SurveyConfig.SensorsMode = TCheckSensorsMode.TR_INCLINOMETER_MAGNETIC;
                m_ebubbleview.Visibility = ViewStates.Visible;
                m_gps.UseCompass = (m_doc.SurveyConfig.SensorsMode != TCheckSensorsMode.TR_INCLINOMETER_TRUE);
            }
        }

        /// <summary>
        /// Callback of the Yes/No warning; any answer other than Yes drops the calibration request.
        /// </summary>
        private void m_MessageProcCalibrateTiltedPole(MIRITIA.Messages.DialogButton dbResult)
        {
            if (dbResult == MIRITIA.Messages.DialogButton.Yes)
            {
                if (this.m_OnCalibrateTiltedPole != null)
                {
                    m_OnCalibrateTiltedPole(this);
                }
            }
        }

        /// <summary>
        /// Makes sure the calibration APK is in the app data folder and installed. The install
        /// result comes back to the activity under requestcode.
        /// </summary>
        public void CalibrateTiltedPole(Activity activity, int requestcode)
        {
            String sPath = MainActivity.AppDataFolder + CommandLineInvoker.DataFolder;

            if (sFileNameCalibAPK != null)
            {
                // If the APK file already sits in the data folder, a missing launch intent for the
                // package is taken to mean it is not installed yet.
                if (System.IO.File.Exists(System.IO.Path.Combine(sPath, sFileNameCalibAPK)))
                {
                    var calibrate_tilted_pole = activity.PackageManager.GetLaunchIntentForPackage(AndroidUtil.Packages[6]);

                    if (calibrate_tilted_pole == null)
                    {
                        InstallAPK(activity, System.IO.Path.Combine(sPath, sFileNameCalibAPK), requestcode);
                    }
                    else
                    {
                        if (m_OnExecuteAPK != null)
                        {
                            m_OnExecuteAPK(this);
                        }
                    }
                }
                else
                {
                    // Otherwise, files in the data folder that carry the prefix under a different
                    // name are deleted first. This leaves only the current asset's APK there.
                    Java.IO.File fdir = new Java.IO.File(sPath);

                    String[] ficheros = fdir.List();
                    List<String> aFicheros = ficheros.Where(f => f.Contains(sFileNameCalibAPK_ID) && f != sFileNameCalibAPK).ToList();

                    foreach (String fich in aFicheros)
                    {
                        Java.IO.File delete = new Java.IO.File(System.IO.Path.Combine(sPath, fich));
                        bool bDeleted = delete.Delete();
                    }

                    // After a fresh copy the APK is installed without checking for an existing
                    // package. The file is checked again in case the copy did not produce it.
                    if (CopyAssetToSD(sPath, sFileNameCalibAPK))
                    {
                        if (System.IO.File.Exists(System.IO.Path.Combine(sPath, sFileNameCalibAPK)))
                        {
                            InstallAPK(activity, System.IO.Path.Combine(sPath, sFileNameCalibAPK), requestcode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies an asset into sPath under the same name, replacing any existing file. Any
        /// exception, including a missing asset, makes it return false instead of throwing.
        /// </summary>
        public bool CopyAssetToSD(string sPath, string sFileName)
        {
            bool bResult = true;

            try
            {
                using (System.IO.Stream input = MainActivity.AppActivity.Assets.Open(sFileName))
                using (System.IO.Stream output = System.IO.File.Create(System.IO.Path.Combine(sPath, sFileName)))
                {
                    input.CopyTo(output);
                }
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        private void InstallAPK(Activity activity, string sFileName, int requestcode)
        {
            var uri = Android.Net.Uri.FromFile(new Java.IO.File(sFileName));

            // ActionView with the package-archive MIME type hands the file to the system package
            // installer.
            Intent intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, "application/vnd.android.package-archive");
            // Started without NewTask, so the result returns to the activity through requestcode
            // once the installer closes.
            activity.StartActivityForResult(intent, requestcode);
        }

        /// <summary>
        /// Expects the calibration package to be installed, because the launch intent is used
        /// without a null check. The Bluetooth address and distance unit are passed as extras under
        /// the keys from AndroidUtil.
        /// </summary>
        public void ExecuteCalibration(Activity activity, string sBTAddress, int iDistanceUnit, int iRequestCode)
        {
            var calibrate_tilted_pole = activity.PackageManager.GetLaunchIntentForPackage(AndroidUtil.Packages[6]);
            // A package launch intent carries NewTask. Clearing all flags lets
            // StartActivityForResult deliver the app's result back to this activity under
            // iRequestCode.
            var intent = calibrate_tilted_pole.SetFlags((ActivityFlags)0);
            intent = calibrate_tilted_pole.PutExtra(AndroidUtil.AddressApk, @sBTAddress);
            intent = calibrate_tilted_pole.PutExtra(AndroidUtil.UnitsApk, iDistanceUnit);
            activity.StartActivityForResult(calibrate_tilted_pole, iRequestCode);
        }

        /// <summary>
        /// Starts the process of bluetooth connection in another thread.
        /// </summary>
        /// <param name="activity">parent activity</param>
        /// <param name="proc">main process to run in a thread</param>
        /// <param name="procComplete">method that will be fire when finished the connection</param>
        public void ConnectDevice(Activity activity, WaitingDialogTaskMainProc proc, ProgressDialogTaskCompleteProc procComplete)
        {
            // Create new Thread for connection Tilted Pole
            WaitingDialogTask connection = new WaitingDialogTask(activity, activity.Resources.GetString(AndroidResources.String.textAPP_SEARCH_POSITIONING_DEVICE),
                activity.Resources.GetString(AndroidResources.String.textCONNECTING_POSITIONING_DEVICE), proc, procComplete);
            // The connection work itself is whatever proc does; procComplete is the completion
            // method handed to WaitingDialogTask.
            connection.Execute("");
        }


    }
}
