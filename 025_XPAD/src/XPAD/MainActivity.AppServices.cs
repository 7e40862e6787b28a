/*
 * Part of the main activity that gathers app-wide services: shared style ids, the app data folder,
 * a thread-safe warning box and coordinate systems; localized string tables; update and install
 * checks; a compass-style direction sensor; and XLive and SmartPole dialogs. Most methods follow
 * one of two patterns. They either show a message dialog whose button reply goes to a callback, or
 * they build an Intent with extras and start another activity, sometimes for a result. Handlers
 * that can fire off the UI thread pass a small helper object to RunOnUiThread. Shared state
 * includes languageStrings, the lazily created coordSystem and directionSensor fields, and the
 * versionCheckPending and installCheckPending flags.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Hardware;
using Android.OS;
using MIRITIA;
using MIRITIA.Core;
using static MIRITIA.Core.Common;
using MIRITIA.Components.UI;
using Utils = MIRITIA.Core.Utils;
using MIRITIA.CoordTransf;
using static MIRITIA.Messages;
using MIRITIA.Update;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Collaborative;

using String = System.String;
using XPAD.Settings;
using XPAD.SmartPole;
using Environment = Android.OS.Environment;
using Surveying;

namespace XPAD
{
    public partial class MainActivity : BaseTabFormActivity, IOnBarListener, ISensorEventListener
    {
        #region Escritorio

        #region Definiciones

        /// <summary>
        /// Writes every Common.StyleManager entry from the ResourceIds table. These fields are
        /// static and global, so calling this again overwrites them for all code that reads
        /// StyleManager.
        /// </summary>
        public static void SetThemesAndStyles()
        {
            Common.StyleManager.Application_Theme = ResourceIds.GetInt(64248);
            Common.StyleManager.Dialog_Style = ResourceIds.GetInt(64252);
            Common.StyleManager.Dialog_Style_SmallText = ResourceIds.GetInt(64256);
            Common.StyleManager.DialogProgress_Style = ResourceIds.GetInt(64260);
            Common.StyleManager.DialogTitle_Style = ResourceIds.GetInt(64264);
            Common.StyleManager.DialogMenu_Style = ResourceIds.GetInt(64268);
            Common.StyleManager.Toast_Style = ResourceIds.GetInt(64272);
            Common.StyleManager.TextChecked_Style = ResourceIds.GetInt(64276);
            Common.StyleManager.TextUnChecked_Style = ResourceIds.GetInt(64280);
            Common.StyleManager.NormalFont = ResourceIds.GetInt(64284);
            Common.StyleManager.NormalFontSmall = ResourceIds.GetInt(64288);
            Common.StyleManager.NormalFontXSmall = ResourceIds.GetInt(64292);
            Common.StyleManager.BoldFont = ResourceIds.GetInt(64296);
            Common.StyleManager.BoldFont_Blue = ResourceIds.GetInt(64300);
            Common.StyleManager.BoldFont_White = ResourceIds.GetInt(64304);
            Common.StyleManager.BoldFontLarge = ResourceIds.GetInt(64308);
            Common.StyleManager.DialogPickDate_Style = ResourceIds.GetInt(64312);
            Common.StyleManager.Dialog_ButtonSelectionStyle = ResourceIds.GetInt(64316);
            Common.StyleManager.ProgressBarStyle = ResourceIds.GetInt(64320);
            Common.StyleManager.BottomBarButtonStyle = ResourceIds.GetInt(64324);
            Common.StyleManager.ButtonStyle = ResourceIds.GetInt(64328);

            Common.StyleManager.SelectionColor = ResourceIds.GetInt(64332);
            Common.StyleManager.DimNormalFont = ResourceIds.GetInt(64336);
            Common.StyleManager.DimXSmallFont = ResourceIds.GetInt(64340);
        }

        /// <summary>
        /// Rebuilt on every read from external storage, CloudClientId and AppFolder, and ends with
        /// a slash so callers can append a file name directly. Directory.CreateDirectory also
        /// creates missing parent folders, so the first read sets up the whole path and later reads
        /// only run the existence test.
        /// </summary>
        public static String AppDataFolder
        {
            get
            {
                string Carpeta = Environment.ExternalStorageDirectory.AbsolutePath +
                                 "/" + CommandLineInvoker.CloudClientId + "/" +
                                 CommandLineInvoker.AppFolder + "/";

                if (!System.IO.Directory.Exists(Carpeta))
                    System.IO.Directory.CreateDirectory(Carpeta);
                return Carpeta;
            }
        }

        /// <summary>
        /// Static, so it relies on AppActivity instead of an instance. RunOnUiThread takes a
        /// parameterless action, so the text travels in a helper object; this lets any thread
        /// request the warning.
        /// </summary>
        public static void ShowMessage(String sMessage)
        {
            ActivityWarningOkHelper helper = new ActivityWarningOkHelper();
            helper.message = sMessage;
            AppActivity.RunOnUiThread(helper.ShowWarningOkWithActivity);
        }

        /// <summary>
        /// Created on the first read and reused afterwards. The constructor gets this activity, a
        /// flag read as a nonzero test on a ResourceIds entry, and AppDataFolder, which makes sure
        /// that folder exists before the coordinate systems are built.
        /// </summary>
        public MIRITIA.CoordTransf.CoordSystems CoordSystems
        {
            get
            {
                if (coordSystem == null)
                    coordSystem = new MIRITIA.CoordTransf.CoordSystems(this, ResourceIds.GetInt(64372) != 0,
                        MainActivity.AppDataFolder);
                return coordSystem;
            }
        }

        #endregion

        #region Mensajes de Diálogo

        /// <summary>
        /// Each Load*Strings method returns the string array that LanguageManager loads for one
        /// table id taken from ResourceIds. They differ only in the id, so adding a table means
        /// adding a matching method with its own id.
        /// </summary>
        private String[] LoadGpsReceiverStrings()
        {
            return (LanguageManager.LoadStrings(ResourceIds.GetInt(64376)));
        }

        private String[] LoadTpsInstrumentStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64380));
        }

        private String[] LoadAsciiImportExportStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64384));
        }

        private String[] LoadComponentsStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64388));
        }

        private String[] LoadCloudStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64392));
        }

        private String[] LoadCommonStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64396));
        }

        private String[] LoadFileDialogsStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64400));
        }

        private String[] LoadMapViewerStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64404));
        }

        private String[] LoadLocalizationStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64408));
        }

        private String[] LoadCadStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64412));
        }

        private String[] LoadCameraArStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64416));
        }

        private String[] LoadSatelliteStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64420));
        }

        private String[] LoadAutoUpdateStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64424));
        }

        private String[] LoadMonitorGpsStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64428));
        }

        private String[] LoadMonitorTpsStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64432));
        }

        private String[] LoadKmlStrings()
        {
            return LanguageManager.LoadStrings(ResourceIds.GetInt(64436));
        }

        #endregion

        #region Instalación de Actualizaciones

        /// <summary>
        /// Runs at most while versionCheckPending is true. The flag is rewritten from ResourceIds
        /// before the length test, so later calls see the new value even when no task is started.
        /// </summary>
        private void RunVersionCheck()
        {
            if (versionCheckPending == true)
            {
                versionCheckPending = ResourceIds.GetInt(64440) != 0;
                string sVersion = APP_VERSION;
                if (sVersion.Length > ResourceIds.GetInt(64444))
                {
                    // The task receives a single empty string as its only argument.
                    DownloadNotifyTask tarea = new DownloadNotifyTask(this);
                    tarea.Execute(new Java.Lang.Object[] { "" });
                }
            }
        }

        /// <summary>
        /// Has the (sender, EventArgs) shape so it can be attached directly as an event handler; it
        /// opens NewUpdateActivity with no extras.
        /// </summary>
        void OpenUpdateScreen(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(NewUpdateActivity));
            this.StartActivity(intent);
        }

        private void RunInstallCheck()
        {
            if (installCheckPending == true)
            {
                // Only checked when updateButton is null and the feature is not licensed; the install
                // test and version length are then checked before the task starts.
                if (updateButton == null)
                    if (!LicenseManager.IsFeatureSeven())
                    {
                        // As in RunVersionCheck, the pending flag is reset from ResourceIds before
                        // the package and version tests, so it changes whether or not
                        // InstallCheckTask runs.
                        installCheckPending = ResourceIds.GetInt(64456) != 0;
                        if (!Utils.AppInstalled(PackageManager, StringTable.GetString2(12843)))
                            if (APP_VERSION.Length > ResourceIds.GetInt(64460))
                            {
                                InstallCheckTask tarea = new InstallCheckTask(this);
                                tarea.Execute(new Java.Lang.Object[] { "" });
                            }
                    }
            }
        }

        /// <summary>
        /// Joins two localized strings with CRCR into one prompt; the Yes/No reply is handed to
        /// SendSupportEmail.
        /// </summary>
        void ConfirmUpgrade(object sender, EventArgs e)
        {
            string sMensaje = languageStrings[ResourceIds.GetInt(64472)] +
                              CRCR;
            sMensaje += languageStrings[ResourceIds.GetInt(64476)];
            Messages.MessageWarningYesNo(this, APP_NAME, sMensaje, SendSupportEmail);
        }

        /// <summary>
        /// Acts only on Yes and then opens UpgradeActivity, not a mail client. The URL carries the
        /// license info, the machine code and the upper-cased device serial as parameters.
        /// </summary>
        void SendSupportEmail(DialogButton db)
        {
            if (db == DialogButton.Yes)
            {
                string Descripcion = LicenseManager.GetLicenseInfo();
                string Serie = LicenseManager.GetMachineCode();
                string Serie2 = Build.Serial.ToUpper();
                string Url = StringTable.GetString2(12900);
                // Without braces the first else binds to the inner if and the second to the outer
                // one. The Italian suffix is chosen only when AppActivity and its AppSettings both
                // exist and the language is Italian; every other case, including missing settings,
                // gets the other suffix.
                if ((AppActivity != null) && (AppActivity.AppSettings != null))
                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_ITALIAN)
                        Url += StringTable.GetString2(467);
                    else
                        Url += StringTable.GetString2(540);
                else
                    Url += StringTable.GetString2(540);

                string sPars = StringTable.GetString2(12911) + Descripcion +
                               StringTable.GetString2(12960) + Serie +
                               StringTable.GetString2(12977) + Serie2;
                string sUrlMasParametros = StringTable.GetString2(13006) + Url + sPars;

                var intent2 = new Intent(this, typeof(UpgradeActivity));
                // PutExtra returns the same Intent, so starting intent2 carries the URL extra;
                // intent itself is not needed for that.
                Intent intent = intent2.PutExtra(StringTable.GetString2(3419), sUrlMasParametros);
                this.StartActivity(intent2);
            }
        }

        #endregion

        #region Sensor de Dirección

        /// <summary>
        /// Creates the DirectionSensor on first use and keeps it, so repeated calls reactivate the
        /// same instance.
        /// </summary>
        public void ActivateDirectionSensor()
        {
            if (directionSensor == null)
            {
                directionSensor = new DirectionSensor(this);
            }
            directionSensor.ActivateDirectionSensor();
        }

        /// <summary>
        /// Does nothing if the sensor was never activated. The instance is kept, so a later
        /// ActivateDirectionSensor reuses it.
        /// </summary>
        public void DeactivateDirectionSensor()
        {
            if (directionSensor != null)
            {
                directionSensor.DeactivateDirectionSensor();
            }
        }

        /// <summary>
        /// Returns a fallback value from ResourceIds only while no sensor has been created. After
        /// deactivation the instance still exists, so its Azimuth property is returned instead.
        /// </summary>
        public double GetAzimuth()
        {
            if (directionSensor != null)
            {
                return (directionSensor.Azimuth);
            }
            else
            {
                return (ResourceIds.GetDouble(64516));
            }
        }

        /// <summary>
        /// The activity is the registered ISensorEventListener; each event is forwarded to
        /// DirectionSensor, which computes the azimuth, and events that arrive before the sensor
        /// exists are dropped.
        /// </summary>
        public virtual void OnSensorChanged(SensorEvent evt)
        {
            if (directionSensor != null)
            {
                directionSensor.SensorChanged(evt);
            }
        }

        /// <summary>
        /// Left empty; ISensorEventListener requires the method, but accuracy changes do not affect
        /// the azimuth here.
        /// </summary>
        public void OnAccuracyChanged(Android.Hardware.Sensor sensor, SensorStatus accuracy)
        {
        }

        #endregion

        #region Opciones del Sistema

        private void OpenWebServerPanel()
        {
            Intent intent = new Intent(this, typeof(WebServerControlPanel));
            // Three extras are passed: a localized string, the literal "EstacionTotal", and a
            // value under the same extra key that SendSupportEmail uses for its upgrade URL.
            intent.PutExtra(StringTable.GetString2(10612), languageStrings[ResourceIds.GetInt(64524)]);
            intent.PutExtra(StringTable.GetString2(10625), "EstacionTotal");
            intent.PutExtra(StringTable.GetString2(3419), StringTable.GetString2(13120));
            this.StartActivity(intent);
        }

        #endregion

        #region Trabajo Colaborativo XLive

        #region Terminal Colaborativo XLive Viewer

        /// <summary>
        /// Both handlers post to the UI thread so they can be called from collaborative
        /// callbacks.
        /// </summary>
        private void OnXLiveDisconnected()
        {
            // A disconnect shows the notification icon and a connect hides it, so the icon marks
            // the lost link.
            RunOnUiThread(ShowNotifyIcon);
        }

        private void OnXLiveConnected()
        {
            RunOnUiThread(HideNotifyIcon);
        }

        private void HandleCollaborativeMessage(Collaborative_TextMessage mensaje, long ichnl)
        {
            // The helper carries the message and this activity to the UI thread, because
            // RunOnUiThread cannot pass arguments. The channel argument is not forwarded.
            CollaborativeMessageHelper helper = new CollaborativeMessageHelper();
            helper.message = mensaje;
            helper.mainActivity = this;
            RunOnUiThread(helper.UpdateUserImage);
        }

        private void OpenXLiveDialog(object sender, EventArgs e)
        {
            // Detaches this activity's message handler before dlgXLive opens, so incoming
            // collaborative messages no longer reach UpdateUserImage through this path. Removing a
            // handler that is not attached does nothing.
            XLiveManager.OnReceiveMessage -= HandleCollaborativeMessage;

            var intent2 = new Intent(this, typeof(dlgXLive));
            // pTipo and pModo are sent as shorts cast from the dialog's enums, keyed by the
            // property names via nameof.
            Intent intent = intent2.PutExtra(nameof(dlgXLive.pTipo), (short)dlgXLive.tipoXLive.tpvCC);
            Intent intent3 = intent2.PutExtra(nameof(dlgXLive.pModo), (short)dlgXLive.modoXLive.tmvRestClient);
            StartActivityForResult(intent2, ResourceIds.GetInt(64536));
        }

        #endregion

        /// <summary>
        /// Checks the internet connection first. If XLive is not connected, a two-entry menu routes
        /// the choice through HandleXLiveMenuSelection; if it is connected, dlgXLive opens directly
        /// in collaborative-survey mode. Without internet only a warning is shown.
        /// </summary>
        public void JobCollaborativeSurvey()
        {
            if (Utils.CheckInternet(this))
            {
                if (XLiveManager.Connected == false)
                {
                    List<QuickAction> acciones = new List<QuickAction>();
                    acciones.Add(new QuickAction(languageStrings[ResourceIds.GetInt(64540)], ResourceIds.GetInt(64544)));
                    acciones.Add(new QuickAction(languageStrings[ResourceIds.GetInt(64548)], ResourceIds.GetInt(64552)));

                    Dialogs.DialogMenuList(this, languageStrings[ResourceIds.GetInt(64556)], acciones,
                        ResourceIds.GetInt(64560) != 0, ResourceIds.GetInt(64564) != 0,
                        Resources.GetDimensionPixelSize(ResourceIds.GetInt(64568)),
                        HandleXLiveMenuSelection);
                }
                else
                {
                    // Detached for the same reason as in OpenXLiveDialog before the dialog takes
                    // over.
                    XLiveManager.OnReceiveMessage -= HandleCollaborativeMessage;

                    var intent2 = new Intent(this, typeof(dlgXLive));
                    Intent intent = intent2.PutExtra(nameof(dlgXLive.pTipo), (short)dlgXLive.tipoXLive.tpvPoleWithSurvey);
                    Intent intent3 = intent2.PutExtra(nameof(dlgXLive.pModo), (short)dlgXLive.modoXLive.tmvCollaborativeSurvey);
                    StartActivityForResult(intent2, ResourceIds.GetInt(64580));
                }
            }
            else
            {
                Messages.MessageWarningOK(this, APP_NAME,
                    languageStrings[ResourceIds.GetInt(64584)]);
            }
        }

        #region Estación Total Colaborativa XLive Cliente

        /// <summary>
        /// Index 0, the first menu entry, picks tpvPoleWithSurvey; any other index picks
        /// tpvPoleNormal. Unlike the other dlgXLive launches, no pModo extra is set here, and the
        /// request code is its own ResourceIds entry.
        /// </summary>
        void HandleXLiveMenuSelection(int itemIndex)
        {
            var intent2 = new Intent(this, typeof(dlgXLive));
            if (itemIndex == 0)
            {
                Intent intent =
                    intent2.PutExtra(nameof(dlgXLive.pTipo), (short)dlgXLive.tipoXLive.tpvPoleWithSurvey);
            }
            else
            {
                Intent intent =
                    intent2.PutExtra(nameof(dlgXLive.pTipo), (short)dlgXLive.tipoXLive.tpvPoleNormal);
            }
            StartActivityForResult(intent2, ResourceIds.GetInt(64596));
        }

        /// <summary>
        /// Unsubscribes only on an explicit Yes; any other reply leaves the subscription as it is.
        /// </summary>
        void HandleUnsubscribeResult(DialogButton reply)
        {
            if (reply == DialogButton.Yes)
            {
                XLiveManager.Unsubscribe();
            }
        }

        #endregion

        #region Modos COnt/Sync SmartPole

        private void ShowNotConnectedWarning()
        {
            Messages.MessageWarningOK(this, APP_NAME,
                languageStrings[ResourceIds.GetInt(64604)]);
        }

        private void AskSmartPoleStart()
        {
            // The dialog's owner is SmartPoleManager.StartActivity rather than this activity, so
            // it appears over the SmartPole screen; the reply goes to OnConfirmSetupCopyButton.
            Messages.MessageInformationYesNo(SmartPoleManager.StartActivity, APP_NAME,
                languageStrings[ResourceIds.GetInt(64608)],
                OnConfirmSetupCopyButton);
        }

        private void ConfirmSmartPoleStop()
        {
            // Also owned by the SmartPole activity. Two localized lines are joined with CRCR, and
            // OnTPSSetupDialogButton receives the reply.
            Messages.MessageWarningYesNo(SmartPoleManager.StartActivity, APP_NAME,
                languageStrings[ResourceIds.GetInt(64612)] + CRCR + languageStrings[ResourceIds.GetInt(64616)],
                OnTPSSetupDialogButton);
        }

        private void WarnTooFewSurfacePoints()
        {
            // Uses a localized title instead of APP_NAME, and the text is two messages separated
            // by CRCR.
            Messages.MessageWarningOK(this, languageStrings[ResourceIds.GetInt(64620)],
                languageStrings[ResourceIds.GetInt(64624)] + CRCR + languageStrings[ResourceIds.GetInt(64628)]);
        }

        private void AskApplySessionSetup()
        {
            // The Yes/No reply is passed to OnSaveSetupDialogResult, which decides whether the
            // session setup is applied.
            Messages.MessageWarningYesNo(this, APP_NAME,
                languageStrings[ResourceIds.GetInt(64632)], OnSaveSetupDialogResult);
        }

        #endregion

        #endregion

        #endregion
    }
}
