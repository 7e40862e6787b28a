/*
 * Builds the total-station survey screen when the activity is created. It resets the measurement
 * and state fields from values read through Surveying.ResourceIds, then takes the shared document,
 * instrument and pole manager from MainActivity.AppActivity. It inflates the layout and wires the
 * instrument panel, coordinates panel, CAD view, map viewer, code inputs, top and bottom bars,
 * electronic bubble and buttons to handlers of this class. On landscape phones the side panels get
 * fixed widths scaled by screen density. It ends by creating a one-second timer, which is not
 * started here, and pointing the XDo button manager at a data folder on external storage.
 */
using System;
using System.Linq;

using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Hardware;
using Android.Runtime;

using System.Timers;

using MIRITIA;
using MIRITIA.XDoButton;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Collaborative;
using MIRITIA.Instruments;

using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;

using XPAD.TPS;


namespace XPAD.Survey
{
    public partial class TPSSurvey : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener, IOnQuickActionClickListener
    {
        /// <summary>
        /// The order of steps matters: strings and state come first, then the document, instrument
        /// and topo point, then the layout, because the panels configured later receive those
        /// objects.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // Android requires the base OnCreate call before the activity does any other work.
            base.OnCreate(bundle);

            // The strings are loaded before any caption is set, because every caption below
            // indexes this table.
            messages = MIRITIA.LanguageManager.LoadStrings(Surveying.ResourceIds.GetInt(263645));                //Carga los strings adecuados al lenguaje del dispositivo
            LockOrientation();

            // Each flag is reset explicitly from the table; any nonzero integer means true.
            isFinishing = Surveying.ResourceIds.GetInt(263649) != 0;
            isRecording = Surveying.ResourceIds.GetInt(263653) != 0;
            gisPromptDone = Surveying.ResourceIds.GetInt(263657) != 0;
            currentPoint = null;
            isPointStored = Surveying.ResourceIds.GetInt(263661) != 0;
            calibrationRequested = Surveying.ResourceIds.GetInt(263665) != 0;
            elapsedTicks = Surveying.ResourceIds.GetInt(263669);

            // Some angle and distance fields start as default(XDouble), while others take their
            // starting value from the table.
            lastHorizontalAngle = default(XDouble);
            lastVerticalAngle = default(XDouble);
            horizontalAngle = Surveying.ResourceIds.GetDouble(263673);
            verticalAngle = Surveying.ResourceIds.GetDouble(263681);
            distance = default(XDouble);
            inclinationAngle = Surveying.ResourceIds.GetDouble(263689);
            lastVerticalAngle2 = Surveying.ResourceIds.GetDouble(263697);
            eastingValue = default(XDouble);
            faceHorizontalAngle = Surveying.ResourceIds.GetDouble(263705);
            faceVerticalAngle = Surveying.ResourceIds.GetDouble(263713);
            faceDistance = default(XDouble);
            horizontalReading = Surveying.ResourceIds.GetDouble(263721);
            horizontalOffset = Surveying.ResourceIds.GetDouble(263729);
            northOffset = Surveying.ResourceIds.GetDouble(263737);
            eastOffset = Surveying.ResourceIds.GetDouble(263745);
            angleOffset = Surveying.ResourceIds.GetDouble(263753);

            hasFix = Surveying.ResourceIds.GetInt(263761) != 0;
            isCalibrated = Surveying.ResourceIds.GetInt(263765) != 0;
            topoPoints = null;
            notifyButton = null;
            isHeightLocked = Surveying.ResourceIds.GetInt(263769) != 0;
            focusedEdit = null;

            // surveyContext is the same document object the main activity holds, so changes made
            // here are seen there.
            surveyContext = MainActivity.AppActivity.Document;
            gpsFollowEnabled = Surveying.ResourceIds.GetInt(263773) != 0;

            // The new point takes its layer from the project and its code and name from the pole
            // manager, so naming continues from the last survey.
            topoPoint = new TTopoPoint();
            topoPoint.LayerIndex = surveyContext.ProjectFile.LayerPoints;
            topoPoint.PointCode = MainActivity.AppActivity.SmartPoleManager.PointCode;
            topoPoint.PointName = MainActivity.AppActivity.SmartPoleManager.PointName;

            lastPoint = null;

            tpsInstrument = MainActivity.AppActivity.TpsInstrument;
            // The cast reaches ComSettings; it throws InvalidCastException if TPSProfile holds a
            // different profile type.
            BluetoothDeviceName = ((MIRITIA.Instruments.InstrumentProfile)tpsInstrument.TPSProfile).ComSettings.BTDevice;

            // The layout must be set before any FindViewById below, or those lookups return null.
            SetContentView(Resource.Layout.TPSSurvey);
            DisableMultiTouch(null);

            tpsPanel = FindViewById<TPSPanel>(Resource.Id.tpsPanel_TPSSurvey);
            // The panel receives the instrument and document before its events are hooked.
            tpsPanel.SetTPS(this, tpsInstrument, surveyContext);
            tpsPanel.OnTPSSetupClick += RequestStationChange;
            tpsPanel.OnTPSSettingsClick += OnSetupClicked;
            tpsPanel.OnModeClick += OnMeasureModeClicked;
            tpsPanel.OnEDMClick += OnEdmModeClicked;
            tpsPanel.OnEBubbleClick += OpenElectronicBubble;

            // On a landscape phone the panel gets a fixed width of w dp times density, truncated
            // to whole pixels; at density 2.0 the width doubles.
            if (MIRITIA.Core.Utils.IsLandscape(this) && !MIRITIA.Core.Utils.IsTablet(this))
            {
                Android.Widget.RelativeLayout.LayoutParams TPSPanel_layout = new Android.Widget.RelativeLayout.LayoutParams((int)(Surveying.ResourceIds.GetSingle(263785) * Resources.DisplayMetrics.Density), Android.Widget.RelativeLayout.LayoutParams.MatchParent);
                TPSPanel_layout.AddRule(Android.Widget.LayoutRules.RightOf, Resource.Id.cadView_TPSSurvey);
                TPSPanel_layout.AddRule(Android.Widget.LayoutRules.AlignParentTop);
                TPSPanel_layout.AddRule(Android.Widget.LayoutRules.AlignParentBottom);

                ((View)tpsPanel).LayoutParameters = TPSPanel_layout;
            }


            // With splitting off, one touch sequence is not shared among several child views of
            // the panel.
            tpsPanel.MotionEventSplittingEnabled = false;


            // These run after SetTPS, so the panel already holds the instrument that the station
            // setup and EDM mode are read from.
            SendSetupInfoToPanel();
            SyncEdmMode();

            measureData = FindViewById<TPSMeasureData>(Resource.Id.TPSMeasureData_TPSSurvey);
            measureData.SetParentData(this, surveyContext);


            LinearLayout panelTPSCoords = FindViewById<LinearLayout>(Resource.Id.panelCoords_TPSSurvey);
            // This is the same landscape-phone rule as for the instrument panel, placing the
            // coordinates panel to the right of the TPS frame.
            if (MIRITIA.Core.Utils.IsLandscape(this) && !MIRITIA.Core.Utils.IsTablet(this))
            {
                Android.Widget.RelativeLayout.LayoutParams panelTPSCoords_layout = new Android.Widget.RelativeLayout.LayoutParams((int)(Surveying.ResourceIds.GetSingle(263825) * Resources.DisplayMetrics.Density), Android.Widget.RelativeLayout.LayoutParams.MatchParent);
                panelTPSCoords_layout.AddRule(Android.Widget.LayoutRules.RightOf, Resource.Id.frameLayoutTPS_TPSSurvey);
                panelTPSCoords_layout.AddRule(Android.Widget.LayoutRules.AlignParentTop);
                panelTPSCoords_layout.AddRule(Android.Widget.LayoutRules.AlignParentBottom);

                ((View)panelTPSCoords).LayoutParameters = panelTPSCoords_layout;
            }

            // This looks up the same id as panelTPSCoords, so it is the same view, and the layout
            // set above applies to it.
            coordsPanel = FindViewById<TPSPanelCoords>(Resource.Id.panelCoords_TPSSurvey);
            coordsPanel.SetTPS(tpsInstrument, surveyContext);

            cadView = FindViewById<XCAD>(Resource.Id.cadView_TPSSurvey);
            // Symbols are read from the application data folder joined with the command-line data
            // folder name.
            cadView.SetSymbolsPath(MainActivity.AppDataFolder + Surveying.CommandLineInvoker.DataFolder);
            cadView.CurrentPositionDisplayMode = CurrentPositionDisplayMode.TPS;
            cadView.MapOrientation = MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.CoordsOrientation;
            cadView.DistanceUnits = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

            cadView.AddExternalButton(Resource.Drawable.tpsicon, new EventHandler(ShowZoomAndRefresh));
            // Closing the CAD view and closing the map viewer both go to OnInitialized.
            cadView.OnClose += OnInitialized;
            cadView.OnRegenDrawing += DrawStationLine;
            cadView.OnAfterRegenDrawing += DrawStationPoint;
            cadView.OnCountTopoPoints += CountTopoPoints;
            cadView.OnGetLinetype += GetLinetype;
            cadView.OnDoubleTap += OpenCadActivity;
            cadView.OnClick += OnMapTapped;
            cadView.OnAutoZoomButtonVisible += SetBubbleMarginDp;
            cadView.OnAutoZoomButtonInvisible += SetBubbleMarginPixels;
            
            // CAD parameters are applied once the handlers are in place.
            SetCADParameters();

            // When the pole manager is enabled, its saved view is used. X1 equal to X2 means the
            // saved view has zero width, so the whole drawing is shown instead.
            if (MainActivity.AppActivity.SmartPoleManager.Enabled)
            {
                topoPoint.PointPosition = MainActivity.AppActivity.SmartPoleManager.PointPosition;
                gpsFollowEnabled = MainActivity.AppActivity.SmartPoleManager.IsValidPointPosition;

                if (MainActivity.AppActivity.SmartPoleManager.CadCurrentView.X1 == MainActivity.AppActivity.SmartPoleManager.CadCurrentView.X2)
                {
                    cadView.ZoomAll(true);
                }
                else if (cadView.Visibility == ViewStates.Visible)
                {
                    // The saved view is only applied while the CAD view is visible.
                    cadView.SetCurrentView(MainActivity.AppActivity.SmartPoleManager.CadCurrentView, false, false);
                }
            }
            else if (surveyContext.ProjectFile.CurrentView.X1 == surveyContext.ProjectFile.CurrentView.X2)
            {
                cadView.ZoomAll(true);
            }
            else
            {
                cadView.SetCurrentView(surveyContext.ProjectFile.CurrentView, false, false);
            }

            // Point names are entered in upper case with numeric input.
            pointNameInput = FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panelCode_TPSSurvey);
            pointNameInput.Caption = messages[Surveying.ResourceIds.GetInt(263897)];
            pointNameInput.EditComponent.SetUpperCaseEdit();
            pointNameInput.EditComponent.Text = topoPoint.PointName;
            pointNameInput.EditComponent.NumericInput = true;

            // Both the name field and the code field send key presses to HandleMeasureKey.
            pointNameInput.EditComponent.KeyDown += HandleMeasureKey;
            pointNameInput.EditComponent.AfterTextChanged += OnPointNameChanged;


            codesInputPanel = FindViewById<PanelCodesInput>(Resource.Id.surveyPanel1);
            codesInputPanel.Caption = messages[Surveying.ResourceIds.GetInt(263909)];
            codesInputPanel.OnSelectedSurveyCode += OnCodeSelected;
            codesInputPanel.OnQuickCode += OnMeasureAfterQuickCode;
            codesInputPanel.EditComponent.KeyDown += HandleMeasureKey;


            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar_TPSSurvey);
            // The progress bar maximum comes from the table.
            progressBar.Max = Surveying.ResourceIds.GetInt(263917);

            // In landscape mode, this button can appear
            if (!MIRITIA.Core.Utils.IsLandscape(this))
            {
                // Update size, before changing visibility
                codesInputPanel.RequestLayout();
                // The codes panel is measured first so that its MeasuredHeight can size the
                // quick-code row to the same height.
                codesInputPanel.Measure(codesInputPanel.MeasuredWidth, codesInputPanel.MeasuredHeight);

                buttonLayout = FindViewById<LinearLayout>(Resource.Id.panelQuickCode_TPSSurvey);
                Android.Widget.LinearLayout.LayoutParams panelQuickCode_Layout = new Android.Widget.LinearLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.WrapContent, codesInputPanel.MeasuredHeight);    // Width, Height
                buttonLayout.LayoutParameters = panelQuickCode_Layout;
                // The quick-code row starts hidden.
                buttonLayout.Visibility = ViewStates.Gone;
            }

            // The map viewer's handlers mirror the CAD view's, and its own close button is turned
            // off.
            mapViewer = FindViewById<MIRITIA.GMaps.OsmMapViewer>(Resource.Id.mapViewer_TPSSurvey);
            mapViewer.OnReturn += ShowFallbackView;
            mapViewer.OnLoadData += ApplyMapSource;
            mapViewer.OnLoadWMS += LoadWmsLayers;
            mapViewer.OnRegenDrawing += RefreshTopoPoints;
            mapViewer.MarkerClick += OnMarkerClicked;
            mapViewer.OnChangeMap += ShowMapSelector;
            mapViewer.OnClose += OnInitialized;
            mapViewer.OnZoomButtonVisible += OnBubbleLayoutDp;
            mapViewer.OnZoomButtonInvisible += OnBubbleLayoutPixels;
            mapViewer.CloseButton = false;

            base.AppBar.Title = messages[Surveying.ResourceIds.GetInt(263941)];

            //Barra de menú de arriba
            batteryButton = base.AppBar.AddNotifyButton(Resource.Drawable.levelsicon, 0, SeparatorType.After, 0);
            // The notify button in the top bar opens the battery screen.
            batteryButton.Click += OpenBatteryActivity;
            
            //Barra de menú de abajo
            base.BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.OK, Resource.Drawable.doneicon);
            // The id, caption, visibility and icon of this button all come from the table.
            base.BottomBar.AddButton((MIRITIA.Components.UI.BottomBarButton)Surveying.ResourceIds.GetInt(263969), messages[Surveying.ResourceIds.GetInt(263973)], (ViewStates)Surveying.ResourceIds.GetInt(263977), Surveying.ResourceIds.GetInt(263981));
            // The circle, cancel, undo and redo buttons are added hidden.
            base.BottomBar.AddButtonWithImage(CreateCircle.ThreeP, messages[Surveying.ResourceIds.GetInt(263989)], Android.Views.ViewStates.Gone, Resource.Drawable.circle3p);
            base.BottomBar.AddButtonWithImage(CreateCircle.CenterRadius, messages[Surveying.ResourceIds.GetInt(264005)], Android.Views.ViewStates.Gone, Resource.Drawable.circlecentradio);
            base.BottomBar.AddButtonWithImage(0, messages[Surveying.ResourceIds.GetInt(264021)], Android.Views.ViewStates.Gone, Resource.Drawable.cancelicon);
            base.BottomBar.AddButtonWithImage(1, messages[Surveying.ResourceIds.GetInt(264037)], Android.Views.ViewStates.Gone, Resource.Drawable.undosmallicon);
            base.BottomBar.AddButtonWithImage(2, messages[Surveying.ResourceIds.GetInt(264053)], Android.Views.ViewStates.Gone, Resource.Drawable.redosmallicon);
            // Registering this activity as the listener sends bottom-bar clicks to its
            // IOnBarListener methods.
            base.BottomBar.RegisterBarListener(this);                              //Escuchamos los botones de la toolBar de abajo

            // The starting state value is read from the table.
            currentState = Surveying.ResourceIds.GetInt(264049);

            //eBubble
            m_BubblePos = MainActivity.AppActivity.BubbleCurrentPosition;

            bubbleView = FindViewById<MIRITIA.Components.UI.eBubbleView>(Resource.Id.eBubble_TPSSurvey);

            // The bubble is the smaller of 90 dp and half the shorter screen side. For example, on
            // a 720×1280 px screen where 90 dp converts to 180 px, half of 720 is 360, so the
            // bubble is 180 px square.
            int bubbleSize = (int)Java.Lang.Math.Min(Resources.DisplayMetrics.HeightPixels, Resources.DisplayMetrics.WidthPixels);
            bubbleSize = (int)Java.Lang.Math.Min(MIRITIA.Core.Graphics.DPToPixel(this, 90), bubbleSize / 2);

            Android.Widget.RelativeLayout.LayoutParams eBubbleView_layout = new Android.Widget.RelativeLayout.LayoutParams(bubbleSize, bubbleSize);   // Width, Height
            eBubbleView_layout.AddRule(Android.Widget.LayoutRules.AlignParentBottom);

            // En landscape el botón setup de TPS se ubica en el lado derecho y hay que salvaguardarle el espacio del botón
            // de Zoom para todo el dibujo
            if (MIRITIA.Core.Utils.IsLandscape(this))
                eBubbleView_layout.AddRule(Android.Widget.LayoutRules.LeftOf, Resource.Id.button_tpsSetup_TPSSurvey);
            else
                eBubbleView_layout.AddRule(Android.Widget.LayoutRules.AlignParentLeft);
            
            // The 8 dp right margin keeps the bubble off its right-hand neighbour.
            eBubbleView_layout.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 8);

            bubbleView.LayoutParameters = eBubbleView_layout;
            // The tolerance and visibility both come from the document's survey settings.
            bubbleView.Tolerance = surveyContext.SurveySettings2.EBubbleMaxErr;
            if (surveyContext.SurveySettings2.CheckEBubble)
                bubbleView.Visibility = ViewStates.Visible;
            else
                bubbleView.Visibility = ViewStates.Gone;

            bubbleView.Click += ShowSensorsMenu;
            
            // GetDefaultSensor returns null when a device lacks that sensor. Without a magnetic
            // sensor, the bubble falls back to the accelerometer only.
            sensorManager = (SensorManager)GetSystemService(Context.SensorService);
            accelerometer = sensorManager.GetDefaultSensor(SensorType.Accelerometer);
            magneticSensor = sensorManager.GetDefaultSensor(SensorType.MagneticField);
            m_BubblePos.UseOnlyAccelerometer = magneticSensor == null;

            
            // The primary button opens target selection.
            primaryButton = FindViewById<Button>(Resource.Id.btn1_TPSSurvey);
            primaryButton.Click += OnSelectTargetClick;

            // La botonera dependiendo de la orientación
            if (MIRITIA.Core.Utils.IsLandscape(this))
            {
                // This button is only looked up in landscape, so in portrait extraButton is not
                // assigned here.
                extraButton = FindViewById<Button>(Resource.Id.btnOrientation_TPSSurvey);
                extraButton.Click += OnTargetHeightClick;
            }

            // The UI is refreshed once the buttons above exist.
            RefreshUi();

            // The linework manager receives this button below, together with the views and the
            // codes panel.
            actionButton = FindViewById<Button>(Resource.Id.btnObservation_TPSSurvey);
            actionButton.Click += OnAddLineWorkClicked;
            actionButton.Text = messages[Surveying.ResourceIds.GetInt(264117)];

            //Creación de la línea si procede
            surveyContext.LineWorkManager.InitComponent(this, cadView, mapViewer, null, actionButton, codesInputPanel);

            // The code field is filled between BeginUpdate and EndUpdate on the linework manager.
            surveyContext.LineWorkManager.BeginUpdate();

            // isAutoSave takes one table value before the code text is set and another after it.
            // Any handler that reads it during the text change sees the first value.
            isAutoSave = Surveying.ResourceIds.GetInt(264121) != 0;

            // With the pole manager enabled and linework active, the field shows the current
            // linework code. In every other case it shows the point code.
            if (MainActivity.AppActivity.SmartPoleManager.Enabled)
            {
                if (surveyContext.LineWorkManager.LineworksActive || surveyContext.LineWorkManager.LineworksCommandActive)
                {
                    codesInputPanel.EditComponent.Text = surveyContext.LineWorkManager.CurrentLineWork.Code;
                }
                else
                {
                    codesInputPanel.EditComponent.Text = topoPoint.PointCode;
                }
            }
            else
            {
                codesInputPanel.EditComponent.Text = topoPoint.PointCode;
            }

            isAutoSave = Surveying.ResourceIds.GetInt(264125) != 0;

            surveyContext.LineWorkManager.EndUpdate();
            // The linework button is updated only after EndUpdate has closed the batch.
            surveyContext.LineWorkManager.SetLineworkButton();

            measureMode = TPSMeasureMode.Topo;
            // The mode is set to Topo first and then applied with a flag taken from the table.
            ApplyMeasureMode(Surveying.ResourceIds.GetInt(264133) != 0);

            // The redraw and completion delegates are created once and reuse these methods.
            redrawHandler = new PositionCallback(RefreshDisplay);
            completed = new CompletionCallback(HideDirection);

            // elapsedMs takes the instrument's update frequency, while the timer interval below is
            // fixed at 1000 ms.
            elapsedMs = tpsInstrument.TPSProfile.TPSSettings.UpdateFrequency;

            // A new System.Timers.Timer is not enabled, so polling does not begin here. Its
            // Elapsed handler runs on a thread-pool thread, not the UI thread.
            updateTimer = new System.Timers.Timer();
            updateTimer.Interval = 1000;
            updateTimer.Elapsed += OnPollTimerElapsed;

            hasLastPoint = false;

            // The pole manager keeps a reference to this activity so it can reach the survey
            // screen.
            MainActivity.AppActivity.SmartPoleManager.ActivityTPSSurvey = this;

            // The path is external storage root, client id, app folder and data folder, each
            // followed by the separator read from the string table, so it ends with a separator.
            string separator = Surveying.StringTable.GetString2(966);
            string xDoPath = string.Concat(new string[]
            {
                Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
                separator,
                Surveying.CommandLineInvoker.CloudClientId,
                separator,
                Surveying.CommandLineInvoker.AppFolder,
                separator,
                Surveying.CommandLineInvoker.DataFolder,
                separator
            });
            MIRITIA.XDoButton.XDoButtonManager.Init(xDoPath);
        }
    }
}
