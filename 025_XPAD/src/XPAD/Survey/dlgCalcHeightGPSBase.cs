/*
 * Derives an antenna height for a GPS base from two distances the user enters, panels Rilevato_V
 * and Rilevato_S. The caller passes a starting height as a double extra, and the derived height
 * goes back under the same key on OK. The read-only Ufficio panel is recomputed as sqrt(S² − V²)
 * whenever either input changes, and is clamped to 0 when S does not exceed V.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using MIRITIA;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
    [Activity(Label = "dlgCalcHeightGPSBase")]
    public class dlgCalcHeightGPSBase : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// This key is used both to read the incoming height from the launching Intent and to
        /// return the result Intent's extra.
        /// </summary>
        public const string PARAM_HANTENNA = "_hAntenna";
        
        private CommandLineInvoker AppState;
        private PanelLabelInput _panelInputSesto;
        private PanelDistanceInput _panelInputRilevato_V;
        private PanelDistanceInput _panelInputRilevato_S;
        private PanelDistanceInput _panelInputUfficio;
        private double _hAntenna;
        
        private String[] CellLabels;

        public dlgCalcHeightGPSBase()
        {

        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.dlgCalcHeightGPSBase);
            // If the extra is missing, 0.0 is used, so every panel starts at 0.
            _hAntenna = this.Intent.GetDoubleExtra(PARAM_HANTENNA, 0.0);
   
            AppState = MainActivity.AppActivity.Document;

            InitializeComponents();
        }

        private void InitializeComponents()
        {
            CellLabels = LanguageManager.LoadStrings(ConstantTable.GetInt(48088));

            AppBar.Title = CellLabels[ConstantTable.GetInt(48092)];
            
            _panelInputSesto = FindViewById<PanelLabelInput>(Resource.Id.inputSesto);
            _panelInputRilevato_V = FindViewById<PanelDistanceInput>(Resource.Id.inputRilevato_V);
            _panelInputRilevato_S = FindViewById<PanelDistanceInput>(Resource.Id.inputRilevato_S);
            _panelInputUfficio = FindViewById<PanelDistanceInput>(Resource.Id.inputUfficio);
            
            _panelInputSesto.Caption = CellLabels[ConstantTable.GetInt(48112)];
            
            _panelInputRilevato_V.Caption = CellLabels[ConstantTable.GetInt(48116)];
            _panelInputRilevato_S.Caption = CellLabels[ConstantTable.GetInt(48120)];
            _panelInputUfficio.Caption = CellLabels[ConstantTable.GetInt(48124)];

            _panelInputRilevato_V.EditComponent.DistanceType = AppState.Formatting.DistanceUnits2.DistanceType;
            _panelInputRilevato_V.EditComponent.DecDigits = (int)AppState.Formatting.Precision.Distance;
            _panelInputRilevato_V.EditComponent.Value = 0.0;
            _panelInputRilevato_V.EditComponent.AfterTextChanged += HAntenna_AfterTextChanged;

            _panelInputRilevato_S.EditComponent.DistanceType = AppState.Formatting.DistanceUnits2.DistanceType;
            _panelInputRilevato_S.EditComponent.DecDigits = (int)AppState.Formatting.Precision.AreaDecimals;
            // V was just set to 0, so this gives S = sqrt(h²) = |h|. For example, h = 1.5 gives S
            // = 1.5, which matches Ufficio below.
            _panelInputRilevato_S.EditComponent.Value = Math.Sqrt(Math.Pow(_hAntenna, 2) + Math.Pow(_panelInputRilevato_V.EditComponent.Value, 2));
            _panelInputRilevato_S.EditComponent.AfterTextChanged += HAntenna_AfterTextChanged;

            _panelInputUfficio.EditComponent.DistanceType = AppState.Formatting.DistanceUnits2.DistanceType;
            _panelInputUfficio.EditComponent.DecDigits = (int)AppState.Formatting.Precision.AreaDecimals;
            // Ufficio is output only. Its value changes only through ControlHeights or this
            // initial assignment.
            _panelInputUfficio.EditComponent.Enabled = false;
            _panelInputUfficio.EditComponent.Value = _hAntenna;
                        
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.Undo);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.RegisterBarListener(this);
        }

        private void HAntenna_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // Both input panels share this handler, so an edit to either V or S triggers a
            // recompute.
            ControlHeights();
        }

        private void ControlHeights()
        {
            // The guard keeps Math.Sqrt away from zero or negative arguments. For example, S = 2.0
            // and V = 1.2 gives 4.0 − 1.44 = 2.56, and the result is 1.6. S = 1.0 and V = 1.5 fall
            // to the else branch and give 0.
            if (Math.Pow(_panelInputRilevato_S.EditComponent.Value, 2) - Math.Pow(_panelInputRilevato_V.EditComponent.Value, 2) > 0)
            {
                _panelInputUfficio.EditComponent.Value = Math.Sqrt(Math.Pow(_panelInputRilevato_S.EditComponent.Value, 2) - Math.Pow(_panelInputRilevato_V.EditComponent.Value, 2));
            }
            else
            {
                _panelInputUfficio.EditComponent.Value = 0;
            }
        }
        
        /// <summary>
        /// Only positions 0 and 2 are handled. Any other position, including the Undo button's,
        /// does nothing here.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (position == 0)
            {
                this.SetResult(Result.Canceled);
                this.Finish();
            }
            else if (position == 2)
            {
                Intent resultIntent = new Intent();

                // The returned height is the derived Ufficio value, not either typed distance, so
                // the caller gets sqrt(S² − V²) or 0.
                resultIntent.PutExtra(PARAM_HANTENNA, _panelInputUfficio.EditComponent.Value);
                
                this.SetResult(Result.Ok, resultIntent);
                this.Finish();
            }
        }
    }
}
