/*
 * Android activity that steps cross-sections along one road axis, either by hand or as a timed
 * playback. The axis is looked up in the shared document by the index the caller passes in the
 * intent. Any change to the station field extracts the cross-section at that station into _xsect
 * and zooms the CAD view. The view's OnRegenDrawing handler draws whatever section was last
 * extracted. Play starts a 200 ms timer whose ticks add the step to the station on the UI thread
 * until the axis end. Stop, or pausing the activity, disables the timer and restores the
 * bottom-bar buttons.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Cad;

using Surveying;

using static XPAD.MainActivity;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Roads
{

    [global::Android.App.ActivityAttribute(Label = "dlgAxisPlay")]
    public class dlgAxisPlay : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {

        #region Constants

        /// <summary>
        /// Bar positions follow the order of the AddButton calls in OnCreate: Cancel 0, Play 1,
        /// Stop 2, OK 3.
        /// </summary>
        const int BTN_BACK      = 0;
        const int BTN_PLAY      = 1;
        const int BTN_HALT      = 2;
        const int BTN_OK        = 3;

        // Indices of the screen's strings (_resources).
        const int RS_APP_INDEX_TITLE = 0;
        const int RS_INDEX_DESCR     = 1;
        const int RS_INDEX_STA       = 2;
        const int RS_INDEX_STEP      = 3;

        /// <summary>
        /// Intent extra key under which the caller supplies the index of the axis in the document's
        /// Axes.
        /// </summary>
        public const string PARAM_INDEX_PLAY = "_indexPlayAxis";

        #endregion

        #region Variables

        PanelUpDownStationInput _edSta;
        PanelUpDownDistanceInput _edPlayStep;
        internal XCAD CadView;
        PanelLabelInput _pnlDescr;

        CommandLineInvoker _document;

        TAxis _axis;
        /// <summary>
        /// Stays null until the station field first changes, and the regen handler draws nothing
        /// while it is null.
        /// </summary>
        TCrossSection _xsect;

        int _indexAxis;

        /// <summary>
        /// Created on the first Play and reused after that; its Elapsed event is raised off the UI
        /// thread.
        /// </summary>
        System.Timers.Timer _timer;

        string[] _resources;

        #endregion

        #region Constructors

        public dlgAxisPlay() : base(AppBarOptions.None)
        {
        }

        #endregion

        #region Activity's events

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.dlgAxisPlay);

            _resources = LanguageManager.LoadStrings(Resource.Array.dlgAxisPlay);

            _document = AppActivity.Document;

            _indexAxis = this.Intent.GetIntExtra(PARAM_INDEX_PLAY, -1);
            // The cast assumes the entry at this index is a TAxis.
            _axis = (TAxis)_document.Axes[_indexAxis];
            _xsect = null;

            _edSta = FindViewById<PanelUpDownStationInput>(Resource.Id.panelStationPlay);
            _edPlayStep = FindViewById<PanelUpDownDistanceInput>(Resource.Id.panelFrameWidth);

            BottomBar.AddButton(BottomBarButton.Cancel, Resource.Drawable.ic_exit_black_24dp);
            BottomBar.AddButton(BottomBarButton.Play, Resource.Drawable.ic_play_arrow_black_24dp);
            BottomBar.AddButton(BottomBarButton.Stop, Resource.Drawable.ic_stop_black_24dp);
            BottomBar.AddButton(BottomBarButton.OK, Resource.Drawable.ic_done_black_24dp);

            // OK is added so the positions stay fixed but is hidden, and OnBarItemClicked has no
            // case for it.
            BottomBar.SetButtonVisibility(BTN_OK, ViewStates.Gone);

            BottomBar.RegisterBarListener(this);

            AppBar.Title = _resources[RS_APP_INDEX_TITLE];

            _pnlDescr = FindViewById<PanelLabelInput>(Resource.Id.panelLabelDescrPlay);
            _pnlDescr.Caption = _resources[RS_INDEX_DESCR];


            // Only on phones held in landscape does the right column get a layout weight of 1.
            if (!Utils.IsTablet(this))
            {
                if (Utils.IsLandscape(this))
                {
                    LinearLayout panelRight = FindViewById<LinearLayout>(Resource.Id.panelRightCol);
                    ((LinearLayout.LayoutParams)panelRight.LayoutParameters).Weight = 1;
                }
            }

            CadView = FindViewById<XCAD>(Resource.Id.cad);
            CadView.SetSymbolsPath(AppDataFolder + CommandLineInvoker.DataFolder);

            // Redrawing the view goes through this handler, which paints the current
            // cross-section.
            CadView.OnRegenDrawing += _cadXSect_OnRegenDrawing;

            CadView.DistanceUnits = AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            CadView.CloseButton = false;
            CadView.UseUniqueColor = false;
            CadView.UseLinetypes = true;
            CadView.DisplayPointName = false;
            CadView.DisplayPointCode = false;
            CadView.DisplayPointElev = false;
            CadView.DisplayPointSymbol = false;
            CadView.DisplayPointDescription = false;
            CadView.LineWidthFactor = 20;
            CadView.HQDrawing = true;
            CadView.ZoomAllRecalcExtView = true;
            CadView.ZoomAll(true);

            // Registriamo l'evento di variazione del testo per la stazione
            _edSta.Caption = _resources[RS_INDEX_STA];
            _edSta.EditComponent.StationType = AppActivity.Document.DocumentSettings.UnitSettings.StationUnit;
            _edSta.EditComponent.DistanceType = AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            _edSta.EditComponent.DecDigits = (int)AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            _edSta.EditComponent.AfterTextChanged += edSta_AfterTextChanged;
            _edSta.EditComponent.Value = _axis.StartStation;

            // Registriamo l'evento di variazione del testo per il passo di playback
            _edPlayStep.Caption = _resources[RS_INDEX_STEP];
            _edPlayStep.EditComponent.DistanceType = AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            _edPlayStep.EditComponent.DecDigits = (int)AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            // Steps below 0.1 are checked against this minimum.
            _edPlayStep.EditComponent.MinValue = 0.1;
            _edPlayStep.EditComponent.CheckMinValue = true;
            _edPlayStep.EditComponent.Value = 5.000;
            _edPlayStep.EditComponent.AfterTextChanged += edPlayStep_AfterTextChanged;

            // Avanzamento proporzionato con il valore di playback iniziale
            _edSta.EditComponent.StepIncrease = _edPlayStep.EditComponent.Value;
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only clicks from the bottom bar are handled here.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case BTN_BACK:
                        SetResult(Result.Canceled);
                        this.Finish();
                        break;

                    case BTN_PLAY:
                        Run();
                        break;

                    case BTN_HALT:
                        Stop();
                        break;
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stops playback so that timer ticks do not keep updating the activity after it leaves
            // the foreground.
            Publish();
        }

        void Run()
        {
            StartPlayback();
        }

        void Stop()
        {
            Publish();
        }

        void StartPlayback()
        {

            if (_timer == null)
            {
                _timer = new System.Timers.Timer();
                // At 200 ms per tick with the default step of 5, the station advances 25 distance
                // units per second.
                _timer.Interval = 200;
                _timer.Elapsed += _timer_Elapsed;
            }

            _timer.Enabled = true;

            // Hides Cancel (position 0) and shows Stop (position 2) during playback, and Publish
            // reverses this. The literals match BTN_BACK and BTN_HALT.
            BottomBar.SetButtonVisibility(0, ViewStates.Gone);
            BottomBar.SetButtonVisibility(2, ViewStates.Visible);
        }

        void Publish()
        {
            // The timer is still null if Play was never pressed.
            if (_timer != null)
            {
                _timer.Enabled = false;
            }

            BottomBar.SetButtonVisibility(0, ViewStates.Visible);
            BottomBar.SetButtonVisibility(2, ViewStates.Gone);
        }

        #endregion

        #region Events

        void edSta_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // Ricavo il profilo del tracciato alla stazione indicata
            _xsect = _axis.ExtractXSection(_edSta.EditComponent.Value, new XDouble(0, false));
            CadView.ZoomAll(false);
        }

        void edPlayStep_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            _edSta.EditComponent.StepIncrease = _edPlayStep.EditComponent.Value;
        }

        void _cadXSect_OnRegenDrawing(object sender, System.EventArgs e)
        {
            if (_xsect != null)
            {
                _xsect.DrawXSecView(CadView, null, false);
            }
        }

        void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Avanzo la stazione fissando il playback
            double sta = _edSta.EditComponent.Value;
            // Worked example: with StartStation 100 and Length 250 the end is 350, so 348 plus a
            // step of 5 gives 353, which is clamped to 350 and ends playback.
            sta += _edPlayStep.EditComponent.Value;

            if (sta >= _axis.StartStation + _axis.Length)
            {
                sta = _axis.StartStation + _axis.Length;
                // Both lambdas are posted to the UI thread in order, so playback is stopped before
                // the final clamped station is shown.
                RunOnUiThread(() =>
                    {
                        Publish();
                    });
            }

            // Solo su UI Thread !!!
            RunOnUiThread(() =>
                {
                    // The station value is set on the UI thread because it belongs to a view
                    // control.
                    _edSta.EditComponent.Value = sta;
                    // The handler is called directly, so the cross-section is re-extracted for the
                    // new station whether or not setting Value raised AfterTextChanged.
                    edSta_AfterTextChanged(_edSta, null);
                });
        }

        #endregion
    }
}
