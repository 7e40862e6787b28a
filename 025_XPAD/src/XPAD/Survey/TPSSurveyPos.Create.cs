/*
 * Builds the total-station survey screen when the activity is created. OnCreate first resets
 * per-screen state from Surveying.ConstantTable and from Intent extras, then creates a new
 * TTopoPoint for the active document and binds the layout's panels to the shared TPS instrument.
 * It then wires panel, toolbar, bottom bar, bubble and button events to handlers on this activity,
 * adjusts some layout rules for landscape phones, and looks up the accelerometer and magnetometer.
 * The measure mode read from the intent decides whether the reflector and pole controls are shown
 * or the name, point and code inputs are. A polling timer is prepared but not started here.
 */
using System;
using System.Linq;
using System.Text;

using System.Threading;
using System.Timers;

using MIRITIA.Core;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Text;
using Android.Widget;
using Android.Locations;
using Android.Graphics;
using Android.Net;

namespace XPAD.Survey
{
    public partial class TPSSurveyPos : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // Indexes 0 to 11 of this set are read below (all but 10), so the string group must
            // supply at least twelve entries.
            MessageTexts = MIRITIA.LanguageManager.LoadStrings("MONITOR_SURVEY");

            // Bloqueamos la orientación
            LockOrientation();

            // Resets the activity's own state fields from table values, so each new instance
            // starts from the same baseline whatever an earlier screen left behind.
            IsPaused = Surveying.ConstantTable.GetInt(283229) != 0;
            KeepPointName = Surveying.ConstantTable.GetInt(283233) != 0;
            IsNameLocked = Surveying.ConstantTable.GetInt(283237) != 0;
            horizontalAngle = Surveying.ConstantTable.GetDouble(283241);
            verticalAngle = Surveying.ConstantTable.GetDouble(283249);
            slopeDistance = default(MIRITIA.Core.XDouble);
            horizontalAngleFace1 = Surveying.ConstantTable.GetDouble(283257);
            verticalAngleFace1 = Surveying.ConstantTable.GetDouble(283265);
            slopeDistanceFace1 = default(MIRITIA.Core.XDouble);
            horizontalAngleFace2 = Surveying.ConstantTable.GetDouble(283273);
            verticalAngleFace2 = Surveying.ConstantTable.GetDouble(283281);
            slopeDistanceFace2 = default(MIRITIA.Core.XDouble);
            offsetHorizontal = Surveying.ConstantTable.GetDouble(283289);
            offsetVertical = Surveying.ConstantTable.GetDouble(283297);
            deltaX = Surveying.ConstantTable.GetDouble(283305);
            deltaY = Surveying.ConstantTable.GetDouble(283313);
            deltaZ = Surveying.ConstantTable.GetDouble(283321);
            CurrentTargetIndex = Surveying.ConstantTable.GetInt(283329);
            isBusy = Surveying.ConstantTable.GetInt(283333) != 0;

            // Flags the caller may pass in the Intent; each falls back to a table value when the
            // extra is absent.
            SuppressBubble = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(5823), Surveying.ConstantTable.GetInt(283337) != 0);
            isPointSaved = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(6354), Surveying.ConstantTable.GetInt(283341) != 0);
            isFixedName = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(6282), Surveying.ConstantTable.GetInt(283345) != 0);
            // The edit box below is enabled only when this extra is true or missing, because the
            // default is true.
            IsReadOnly = Intent.GetBooleanExtra("CAN_EDIT_POINT", true);
            IsTextEntryMode = Intent.GetBooleanExtra("SHOW_LABELS", true);
            isLocked = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(60932), Surveying.ConstantTable.GetInt(283357) != 0);
            isReady = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(10208), Surveying.ConstantTable.GetInt(283361) != 0);
            isSensorRegistered = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(60955), Surveying.ConstantTable.GetInt(283365) != 0);
            // A caller can pass false here to force Manual mode further down, whatever mode the
            // intent requests.
            bool canUseMeasureMode = Intent.GetBooleanExtra("CAN_USE_CONTINUOUS_MODE", true);
            fixedHorizontalAngle.Value = Intent.GetDoubleExtra(Surveying.StringLookup.GetString(60974), Surveying.ConstantTable.GetDouble(283373));
            fixedHorizontalAngle.IsValue = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(60997), Surveying.ConstantTable.GetInt(283381) != 0);

            // Falls back to 900 when the caller passes no count; in Automatic mode the value goes
            // to the pole panel as its reflector count.
            PendingReflectorCount = Intent.GetIntExtra("FIXED_HEIGHT", 900);
            // The intent extra replaces the table value assigned to CurrentTargetIndex above. The
            // result is later used as the selected reflector.
            CurrentTargetIndex = Intent.GetIntExtra("USER_HEIGHT", Surveying.ConstantTable.GetInt(283389));
            isCalibrated = Surveying.ConstantTable.GetInt(283393) != 0;
            isCancelled = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(61010), Surveying.ConstantTable.GetInt(283397) != 0);
            isRefreshing = Intent.GetBooleanExtra(Surveying.StringLookup.GetString(34570), Surveying.ConstantTable.GetInt(283401) != 0);
            StationOptionOne = Surveying.ConstantTable.GetInt(283405) != 0;
            StationOptionTwo = Surveying.ConstantTable.GetInt(283409) != 0;
            // The integer extra is cast straight to TPSMeasureMode, so the sender must pass a
            // value that exists in that enum.
            measureMode = (XPAD.TPSMeasureMode)Intent.GetIntExtra(Surveying.StringTable.GetString(10270), Surveying.ResourceIds.GetInt(283413));
            SurveyContext = MainActivity.AppActivity.Document;
            UseAutoFace = Surveying.ConstantTable.GetInt(283417) != 0;
            // The new point starts on the document's point layer with the document's next free
            // name. A name passed in the intent can replace that name below.
            topoPoint = new TTopoPoint();
            topoPoint.LayerIndex = SurveyContext.CadConfig.LayerPoints;
            topoPoint.PointName = SurveyContext.NextPointName();
            instrument = MainActivity.AppActivity.TpsInstrument;
                
            // The layout has to be inflated here, before any FindViewById call below, or those
            // lookups would find no views.
            this.SetContentView(Resource.Layout.FormTPSSurveyPos);
                                           
            // Cargamos el estacionamiento 
            tpsPanel = FindViewById<XPAD.TPS.TPSPanel>(Resource.Id.TPSOption);
            tpsPanel.SetTPS(this, instrument, SurveyContext);
            tpsPanel.OnTPSSetupClick += new EventHandler(OnPlaceholderClick);
            tpsPanel.OnTPSSettingsClick += new EventHandler(OnSetupClick);
            // The mode button gets a handler only when the isReady extra is true; otherwise
            // clicking it does nothing.
            if (isReady)
            {
                tpsPanel.OnModeClick += new EventHandler(OnMeasureModeClick);
            }
            tpsPanel.OnEDMClick += new EventHandler(OnEdmModeClick);                 
            tpsPanel.OnEBubbleClick += new EventHandler(OnBubbleClick);

            if (MIRITIA.Core.Utils.IsLandscape(this) == true && MIRITIA.Core.Utils.IsTablet(this) == false)
            {
                // Fixes the panel at 200 times the display density in width; at density 2.0 that
                // is 400 pixels. The rules stack it under the TPS option panel.
                RelativeLayout.LayoutParams tps_Params = new RelativeLayout.LayoutParams((int)(200 * Resources.DisplayMetrics.Density), ViewGroup.LayoutParams.WrapContent);
                tps_Params.AddRule(LayoutRules.Below, Resource.Id.TPSOption);
                tps_Params.AddRule(LayoutRules.AlignParentLeft);
                tps_Params.AddRule(LayoutRules.AlignParentRight);
                tpsPanel.LayoutParameters = tps_Params;
            } 

            UpdateSetupInfo();
            isTimerRunning = Surveying.ConstantTable.GetInt(283457) != 0;
            // When the instrument's EDM mode equals the table value, it is switched to another
            // mode and isTimerRunning is changed. This happens before RefreshEdmMode so the
            // refreshed display shows the replaced mode.
            if ((int)instrument.TPSProfile.TPSSettings.EDMMode == Surveying.ConstantTable.GetInt(283461))
            {
                isTimerRunning = Surveying.ConstantTable.GetInt(283465) != 0;
                instrument.TPSProfile.TPSSettings.EDMMode = (MIRITIA.Instruments.TPS.TPSEDMMode)Surveying.ConstantTable.GetInt(283469);
            }
            RefreshEdmMode();

            // Obtenemos los datos actuales de la medida
            measureData = FindViewById<XPAD.TPS.TPSMeasureData>(Resource.Id.TPSMeasure);
            measureData.SetParentData(this, SurveyContext);
            
            LinearLayout panelPole = FindViewById<LinearLayout>(Resource.Id.panelEditPole);
            // Only landscape phones get the fixed-width pole panel under the measure panel;
            // tablets and portrait keep the layout file's placement.
            if (MIRITIA.Core.Utils.IsLandscape(this) == true)
            {
                if (MIRITIA.Core.Utils.IsTablet(this) == false)
                {
                    RelativeLayout.LayoutParams panelPole_Params = new RelativeLayout.LayoutParams((int)(200 * Resources.DisplayMetrics.Density), ViewGroup.LayoutParams.WrapContent);
                    panelPole_Params.AddRule(LayoutRules.Below, Resource.Id.panelTPSMeasure);
                    panelPole_Params.AddRule(LayoutRules.AlignParentLeft);
                    panelPole_Params.AddRule(LayoutRules.AlignParentRight);
                    panelPole.LayoutParameters = panelPole_Params;
                }
            }

            panelCoords = FindViewById<XPAD.TPS.TPSPanelCoords>(Resource.Id.TPSPanelCoords);
            panelCoords.SetTPS(instrument, SurveyContext);

            NameInput = FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panelEditName);
            NameInput.Caption = MessageTexts[0];
            NameInput.EditComponent.SetUpperCaseEdit();
            // Edit is enabled only when IsReadOnly is true.
            NameInput.EditComponent.Enabled = IsReadOnly == true;
                
            if (IsReadOnly)
            {
                NameInput.EditComponent.Text = Intent.GetStringExtra("POINT_NAME");
            }
            else
            {
                // Both branches load POINT_NAME, but only this one fills an empty name from the
                // smart-pole manager. In that case the point keeps its NextPointName name and only
                // the text box shows the manager's name.
                NameInput.EditComponent.Text = Intent.GetStringExtra("POINT_NAME");
                // Si el punto está vacío, la máquina de estados nos da un punto
                if (NameInput.EditComponent.Text.Length == 0)
                {
                    NameInput.EditComponent.Text = MainActivity.AppActivity.SmartPoleManager.PointName;
                }
                else
                {
                    topoPoint.PointName = NameInput.EditComponent.Text;
                }
            }
             
            if (IsTextEntryMode)
            {
                NameInput.Visibility = ViewStates.Visible;
            }
            else
            {
                // Invisible, not Gone, so the hidden inputs still take up their space in the
                // layout.
                NameInput.Visibility = ViewStates.Invisible;
            }
            TopoPointInput = FindViewById<PanelTopoPointInput>(Resource.Id.panelEditPoint);
            TopoPointInput.Caption = MessageTexts[1];
            if (IsTextEntryMode)
            {
                TopoPointInput.Visibility = ViewStates.Visible;
                TopoPointInput.SmartPoleMeasure = true;
                TopoPointInput.StationSetup = false;
            }
            else
            {
                TopoPointInput.Visibility = ViewStates.Invisible;
            }
            TopoPointInput.EditComponent.Hint = MessageTexts[5];
            // Text changes, point picks and smart-pole measurements from this input all call back
            // into this activity.
            TopoPointInput.EditComponent.AfterTextChanged += OnPointCodeTextChanged;
            TopoPointInput.OnSelectedPoint += OnPointSelectionChanged;
            TopoPointInput.OnAfterMeasurePointSmartPole += LoadStationOptions;

            // When the isLocked extra is set, the point input also allows picking from CAD, topo
            // and datum points, and accepts only a selected point.
            if (isLocked)
            {
                TopoPointInput.SelectByCAD = true;
                TopoPointInput.SelectTopoPoints = true;
                TopoPointInput.SelectDatumPoints = true;
                TopoPointInput.OnlyPointSelected = true;
            }

            // Símbolos del punto
            codeInput = FindViewById<PanelCodesInput>(Resource.Id.panelEditCode);
            codeInput.Caption = MessageTexts[2];
            // The new point has no code set here, so the code box starts with whatever PointCode
            // the constructor left.
            codeInput.EditComponent.Text = topoPoint.PointCode;
            codeInput.OnSelectedSurveyCode += ApplySurveyCodeData;
            codeInput.OnQuickCode += HandleMeasureAfterQuickCode;

            // Mensaje de espera
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBarTPSMeasure);
            // Progress values for the measure wait run from 0 to 110.
            progressBar.Max = 110;
            // Mensaje de info
            statusText = FindViewById<TextView>(Resource.Id.infoTPS);
            // Shows the caller's INFO text.
            statusText.Text = Intent.GetStringExtra("INFO");                 
                                                                     
            AppBar.Title = MessageTexts[9];

            // The options button on the app bar opens the battery activity when clicked.
            imageButton = AppBar.AddNotifyButton(Resource.Drawable.opciones, Surveying.ConstantTable.GetInt(283605),
                MIRITIA.Components.UI.ToolBar.SeparatorType.None, Surveying.ConstantTable.GetInt(283613));
            imageButton.Click += OpenBatteryActivity;

            BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ConstantTable.GetInt(283617), Resource.String.app_button_point);
            BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ConstantTable.GetInt(283625), MessageTexts[3],
                (ViewStates)Surveying.ConstantTable.GetInt(283633), Surveying.ConstantTable.GetInt(283637));
            BottomBar.AddButtonWithImage(Resource.Drawable.target, MessageTexts[11],
                (ViewStates)Surveying.ConstantTable.GetInt(283649), Surveying.ConstantTable.GetInt(283653));
            BottomBar.AddButtonWithImage(Resource.Drawable.guardar, MessageTexts[7],
                (ViewStates)Surveying.ConstantTable.GetInt(283665), Surveying.ConstantTable.GetInt(283669));
            BottomBar.AddButtonWithImage(Resource.Drawable.abandonar, MessageTexts[6],
                (ViewStates)Surveying.ConstantTable.GetInt(283681), Surveying.ConstantTable.GetInt(283685));
            // The activity implements IOnBarListener, so presses on the five bottom-bar buttons
            // added above are delivered to it.
            BottomBar.RegisterBarListener(this);

            // measureStage starts at -1 each time the activity is created.
            measureStage = -1;

            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;
            bubbleView = FindViewById<MIRITIA.Components.UI.eBubbleView>(Resource.Id.eBubble);

            // Sizes the square bubble as the smaller of the 200 value converted by DPToPixel and a
            // third of the screen's shorter side. On a 1080×1920 screen where 200 converts to 400
            // pixels, this gives min(400, 1080/3) = 360 pixels.
            int redLength = System.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            // Mostramos la eBubble en 200 DPI o 1/3 de la distancia mínima
            redLength = System.Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 200), redLength / 3);
            RelativeLayout.LayoutParams bubbleParams = new RelativeLayout.LayoutParams(redLength, redLength);
            // In landscape the bubble sits right-aligned under the code panel; in portrait it is
            // centred at the bottom.
            if (MIRITIA.Core.Utils.IsLandscape(this) == true)
            {
                bubbleParams.AddRule(LayoutRules.Below, Resource.Id.panelEditCode);
                bubbleParams.AddRule(LayoutRules.AlignParentRight);
            } else
            {
                bubbleParams.AddRule(LayoutRules.AlignParentBottom, Resource.Id.panelEditCode);
                bubbleParams.AddRule(LayoutRules.CenterHorizontal);
            }
            bubbleView.LayoutParameters = bubbleParams;
            // Tolerance and visibility come from the document's survey settings, so the bubble is
            // shown only when bubble checking is on.
            bubbleView.Tolerance = SurveyContext.SurveyConfig.EBubbleMaxErr;
            if (SurveyContext.SurveyConfig.CheckEBubble)
            {
                bubbleView.Visibility = ViewStates.Visible;
            }
            else
            {
                bubbleView.Visibility = ViewStates.Invisible;
            }
            bubbleView.Click += ShowSensorMenu;

            // Gestión sensores
            sensorManager = (Android.Hardware.SensorManager)GetSystemService(Android.Content.Context.SensorService);
            // GetDefaultSensor returns null on a device without that sensor, so code that uses
            // these two fields may get null.
            accelerometer = sensorManager.GetDefaultSensor(Android.Hardware.SensorType.Accelerometer);
            magnetometer = sensorManager.GetDefaultSensor(Android.Hardware.SensorType.MagneticField);

            saveButton = FindViewById<Button>(Resource.Id.btn_dismiss_alert);
            saveButton.Click += OnSelectTargetClick;
            // The landscape button exists only in landscape, so actionButton stays null in
            // portrait. The null check in the Automatic branch below depends on this.
            if (MIRITIA.Core.Utils.IsLandscape(this) == true)
            {
                actionButton = FindViewById<Button>(Resource.Id.btn_dismiss_alert_landscape);
                actionButton.Click += OnTargetHeightClick;
            }

            RefreshOnUiThread();

            // Forcing Manual has to happen before ApplyMeasureMode so the view is set up for the
            // mode actually used.
            if (!canUseMeasureMode)
            {
                measureMode = XPAD.TPSMeasureMode.Manual;
            }
            // Actualizamos la vista si estamos en modo continuo o manual
            ApplyMeasureMode(false);
                        
            // Obtenemos el valor para refrescar la lectura
            elapsedMilliseconds = instrument.TPSProfile.TPSSettings.UpdateFrequency;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread. The
            // timer is not started in this method.
            PollTimer = new System.Timers.Timer();
            PollTimer.Interval = 500;
            PollTimer.Elapsed += OnPollTimerElapsed;

            // Cargamos el nivel de pértiga inteliggente
            ReflectorInput = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resource.Id.panelListPoleHeight);
            ReflectorInput.ComboComponent.SetDialogStyle(Surveying.ConstantTable.GetInt(283777));
            ReflectorInput.Caption = MessageTexts[4];

            PolePanelControl = FindViewById<MIRITIA.Components.UI.PolePanel>(Resource.Id.polePanel);

            // In Automatic mode the reflector list and pole panel take the place of the manual
            // inputs. The spinner is filled from ReflectorItems with CurrentTargetIndex selected,
            // and the name, point, code and landscape buttons are hidden.
            if (measureMode == XPAD.TPSMeasureMode.Automatic)
            {
                ReflectorInput.ComboComponent.ItemSelected += OnReflectorSelected;
                PolePanelControl.OnTargetClick += SetReflectorSelection;
                PolePanelControl.NReflector = PendingReflectorCount;
                PolePanelControl.CurrentTarget = CurrentTargetIndex;
                ReflectorInput.ComboComponent.SetSpinner(MessageTexts[8], BuildReflectorNumbers(ReflectorItems), CurrentTargetIndex);

                TopoPointInput.Visibility = ViewStates.Invisible;
                codeInput.Visibility = ViewStates.Invisible;
                NameInput.Visibility = ViewStates.Invisible;
                if (null != actionButton)
                {
                    actionButton.Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                // Gone, unlike Invisible, frees the space of the reflector controls when they are
                // not used.
                ReflectorInput.Visibility = ViewStates.Gone;
                PolePanelControl.Visibility = ViewStates.Gone;
            }
                                                      
            // The data path is the external storage root followed by the client id, app folder and
            // data folder, each joined with "/". It ends with a trailing "/" and is passed to
            // XDoButtonManager.Init.
            String TabletPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/"
            + Surveying.CommandLineInvoker.CloudClientId + "/" + Surveying.CommandLineInvoker.AppFolder + "/" + Surveying.CommandLineInvoker.DataFolder + "/";
            MIRITIA.XDoButton.XDoButtonManager.Init(TabletPath);
                                                                          
        }
    }
}
