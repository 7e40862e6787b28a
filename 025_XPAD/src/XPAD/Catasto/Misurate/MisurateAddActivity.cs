using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;

using Android.Views.InputMethods;
using XPAD.Survey;

namespace XPAD.Catasto.Misurate
{
    /// <summary>
    /// Attività per inserire o modificare la coppia di PF di una misurata
    /// </summary>
    [Activity(Label = "")]
    public class MisurateAddActivity : BaseActivity, ToolBar.IOnBarListener
    {

        /// <summary>
        /// Nome del parametro con il flag inserimento/modifica
        /// </summary>
        public const string PARAM_ISNEW = "_new";

        /// <summary>
        /// Nome del parametro con il contatore corrente
        /// </summary>
        public const string PARAM_COUNT = "_count";

        /// <summary>
        /// Nome del parametro con il PF1
        /// </summary>
        public const string PARAM_PF1 = "_pf1";

        /// <summary>
        /// Nome del parametro con l'indice del PF1
        /// </summary>
        public const string PARAM_POINT1 = "_point1";

        /// <summary>
        /// Nome del parametro con il PF2
        /// </summary>
        public const string PARAM_PF2 = "_pf2";

        /// <summary>
        /// Nome del parametro con l'indice del PF2
        /// </summary>
        public const string PARAM_POINT2 = "_point2";

        /// <summary>
        /// Nome del parametro con l'indice del PF
        /// </summary>
        public const string PARAM_INDEX = "_index";

        /// <summary>
        /// Stato di azione base attività
        /// </summary>
        private const short _BASE = 0;

        /// <summary>
        /// Stato input pf1 o ingresso
        /// </summary>
        private const short _1_PF_INPUT = 1;

        /// <summary>
        /// Stato errore codice pf mancante
        /// </summary>
        private const short _ERROR_MISSING_PF_CODICE = 1;

        /// <summary>
        /// Stato errore su PF già esistente
        /// </summary>
        private const short _WARNING_ALREADY_EXISTS = 2;

        /// <summary>
        /// Stato errore stesso punto per entrambi i PF
        /// </summary>
        private const short _WARNING_SAME_POINT = 3;

        /// <summary>
        /// Stato errore entrambi campi obbligatori
        /// </summary>
        private const short _ERROR_MISSING_MANDATORY_FIELDS = 4;

        /// <summary>
        /// Stato errore stesso codice per entrambi i PF
        /// </summary>
        private const short _WARNING_SAME_PF = 5;

        /// <summary>
        /// Stato errore indice pf mancante
        /// </summary>
        private const short _ERROR_MISSING_PF_INDEX = 6;

        /// <summary>
        /// Flag che indica se siamo in modifica o inserimento
        /// </summary>
        private bool _isNewItem;

        /// <summary>
        /// Contatore corrente (usato all'apertura)
        /// </summary>
        private int _count;

        /// <summary>
        /// Documento attivo
        /// </summary>
        private Surveying.CommandLineInvoker _activeDocMisure;

        private PanelLabelInput plbMisurate1;
        private PanelLabelInput plbMisurate2;

        /// <summary>
        /// Pf1
        /// </summary>
        private PanelPFInput plbPF1;

        /// <summary>
        /// Pf2
        /// </summary>
        private PanelPFInput plbPF2;

        private PanelTopoPointInput topoPoint1;
        private PanelTopoPointInput topoPoint2;
        private LinearLayout linearLayoutImpianto;

        /// <summary>
        /// Contatore del record attivo (modifica)
        /// </summary>
        private int _index;

        /// <summary>
        /// id di pf1
        /// </summary>
        private string _pf1 = "";

        /// <summary>
        /// id di pf2
        /// </summary>
        private string _pf2 = "";

        /// <summary>
        /// indice di pf1
        /// </summary>
        private string _pid1 = "";

        /// <summary>
        /// indice di pf2
        /// </summary>
        private string _pid2 = "";

        /// <summary>
        /// Costruttore default
        /// </summary>
        public MisurateAddActivity() : base(AppBarOptions.None)
        {
        }

        /// <summary>
        /// Gestisce il ciclo di vita dell'activity
        /// </summary>
        /// <param name="bundle">parametri passati dal lancio</param>
        protected override void OnCreate(Bundle bundle)
        {
            // The base class is created first, because the app bar and bottom bar used in _setUI
            // come from it.
            base.OnCreate(bundle);

            // The layout must be set before _setUI looks up the panels by id, or FindViewById
            // finds nothing.
            this.SetContentView(XPAD.Resource.Layout.misurate_add_wall_layout);

            _activeDocMisure = MainActivity.AppActivity.Document;

            //Load the status: adding a new point to the model(false)
            //or modifying an existing one(true)
            _isNewItem = this.Intent.Extras.GetBoolean(MisurateAddActivity.PARAM_ISNEW, false);

            // If the counter is missing it defaults to 0, which selects the full two-pair
            // validation.
            _count = this.Intent.Extras.GetInt(PARAM_COUNT, 0);

            //Load the index of the item in the model
            _index = this.Intent.Extras.GetInt(MisurateAddActivity.PARAM_INDEX, 0);

            if (_isNewItem)
            {
                _pf1 = "";
                _pf2 = "";
            }
            else
            {
                // These values are read only in edit mode. On insert they stay empty, and the
                // point ids keep their empty initial values.
                _pf1 = this.Intent.Extras.GetString(MisurateAddActivity.PARAM_PF1);
                _pf2 = this.Intent.Extras.GetString(MisurateAddActivity.PARAM_PF2);
                _pid1 = this.Intent.Extras.GetString(MisurateAddActivity.PARAM_POINT1);
                _pid2 = this.Intent.Extras.GetString(MisurateAddActivity.PARAM_POINT2);
            }

            // This runs last because it uses the flag and the values read above.
            _setUI();
        }

        /// <summary>
        /// Se premuto bottom bar button (annulla | save | ...)
        /// </summary>
        /// <param name="sender">toolbar.</param>
        /// <param name="position">Id action.</param>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only bottom bar events are handled. Positions follow the order buttons are added in
            // _setUI: 0 Cancel, 1 Save, 2 Delete.
            if (sender == base.BottomBar)
            {
                switch (position)
                {
                    case 0:
                        // The caller gets Canceled with no data, and nothing is written.
                        base.SetResult(Result.Canceled);

                        this.Finish();
                        break;
                    case 1:
                        // The screen stays open when validation fails. The warning has already
                        // been shown and focus moved.
                        if (_isValid())
                        {
                            Intent i = new Intent();

                            // The values returned are the current field texts, not the values the
                            // screen was opened with.
                            i.PutExtra(PARAM_PF1, plbPF1.EditComponent.Text);
                            i.PutExtra(PARAM_PF2, plbPF2.EditComponent.Text);

                            i.PutExtra(PARAM_POINT1, topoPoint1.EditComponent.Text);
                            i.PutExtra(PARAM_POINT2, topoPoint2.EditComponent.Text);

                            // The index is sent back unchanged, so the calling screen can find the
                            // record it passed in.
                            i.PutExtra(PARAM_INDEX, _index);

                            // The result must be set before Finish so the caller receives it.
                            base.SetResult(Result.Ok, i);

                            this.Finish();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Initialize the UI components
        /// </summary>
        private void _setUI()
        {
            if (_isNewItem)
            {
                base.AppBar.Title = Resources.GetString(XPAD.Resource.String.misurate_mp_add_menu);
            }
            else
            {
                base.AppBar.Title = Resources.GetString(XPAD.Resource.String.misurate_mp_modify_menu);
            }

            //Adding the bottom bar buttons
            base.BottomBar.AddButton(BottomBarButton.Cancel);
            // Button order matters: it fixes the positions checked in OnBarItemClicked.
            base.BottomBar.AddButton(BottomBarButton.Save);
            base.BottomBar.AddButton(BottomBarButton.Delete);

            //Adding the listener for the buttons to this class
            base.BottomBar.RegisterBarListener(this);

            //Taking the input fields
            this.plbMisurate1 = base.FindViewById<PanelLabelInput>(XPAD.Resource.Id.PanelLabelInputMisurate1);
            this.plbMisurate2 = base.FindViewById<PanelLabelInput>(XPAD.Resource.Id.PanelLabelInputMisurate2);
            this.plbPF1 = base.FindViewById<PanelPFInput>(XPAD.Resource.Id.PanelPFInputMisurate1);
            this.plbPF2 = base.FindViewById<PanelPFInput>(XPAD.Resource.Id.PanelPFInputMisurate2);
            this.linearLayoutImpianto = base.FindViewById<LinearLayout>(XPAD.Resource.Id.LinearLayoutMisurate);
            this.topoPoint1 = base.FindViewById<PanelTopoPointInput>(XPAD.Resource.Id.misurate_topo_point1);
            this.topoPoint2 = base.FindViewById<PanelTopoPointInput>(XPAD.Resource.Id.misurate_topo_point2);

            this.plbPF1.EditComponent.Hint = Constants.MISURATE_DEFAULT;
            this.plbPF2.EditComponent.Hint = Constants.MISURATE_DEFAULT;
            // Codes are editable only when inserting. In edit mode they are shown read-only, so
            // the edited record keeps its code pair.
            this.plbPF1.EditComponent.Enabled = _isNewItem;
            this.plbPF2.EditComponent.Enabled = _isNewItem;

            //if the item is new the UI is set with empty values
            if (this._isNewItem)
            {
                // If the list already holds entries, the second input row and its layout are
                // hidden, so only one code and one point are entered. This matches the validation
                // branch for a non-zero counter.
                if (MisurateActivity.AppMisurate.lstMisurateAuto.Count > 0)
                {
                    this.plbMisurate2.Visibility = ViewStates.Gone;
                    this.linearLayoutImpianto.Visibility = ViewStates.Gone;

                    // The caption shows the next progressive number. For example, 3 codes already
                    // in the list give "4".
                    this.plbMisurate1.Caption = string.Format(Constants.MISURATE_INPUT_CAPTION, MisurateActivity.AppMisurate.lstPFAuto.Count + 1);

                    // The early return leaves the fields empty, with only the hint shown.
                    return;
                }
            }
            else
            {
                // The fields are filled from values read in OnCreate, so _setUI must run after
                // those values are loaded.
                this.plbPF1.EditComponent.Text = _pf1;
                this.plbPF2.EditComponent.Text = _pf2;
                this.topoPoint1.EditComponent.Text = _pid1;
                this.topoPoint2.EditComponent.Text = _pid2;
            }
        }

        /// <summary>
        /// Mostra popup con errore come parametro
        /// </summary>
        /// <param name="idCase">errore da mostrare.</param>
        private void _showMessage(short idCase)
        {
            // The id is compared against the private state constants. An unknown id shows nothing.
            short i = idCase;

            switch (i)
            {
                case _ERROR_MISSING_PF_CODICE: //Errore codice pf mancante
                    MIRITIA.Messages.MessageWarningOK(this, Constants.MEASURES, Resources.GetString(XPAD.Resource.String.misurate_pf_codice_missing));

                    // Focus goes to the first empty code field, and the first field takes
                    // precedence.
                    if (plbPF1.EditComponent.Text.Length < 1)
                    {
                        this.plbPF1.EditComponent.RequestFocus();
                    }
                    else if (plbPF2.EditComponent.Text.Length < 1)
                    {
                        this.plbPF2.EditComponent.RequestFocus();
                    }

                    break;

                case _WARNING_SAME_POINT: //warning: same point twice
                    MIRITIA.Messages.MessageWarningOK(this, Constants.MEASURES, Resources.GetString(XPAD.Resource.String.misurate_polypoint_error_snap));
                    break;

                case _WARNING_ALREADY_EXISTS: //warning: pf already exists
                    MIRITIA.Messages.MessageWarningOK(this, Constants.MEASURES, Resources.GetString(XPAD.Resource.String.misurate_polypoint_error_exists));
                    // Focus returns to the first code, the only one checked against existing
                    // codes.
                    this.plbPF1.EditComponent.RequestFocus();
                    break;

                case _ERROR_MISSING_MANDATORY_FIELDS: //error:missing mandatory field
                    MIRITIA.Messages.MessageWarningOK(this, Constants.MEASURES, Resources.GetString(XPAD.Resource.String.misurate_mandatory_fields_missing));
                    this.plbPF1.EditComponent.RequestFocus();
                    break;

                case _WARNING_SAME_PF: //warning: same pf twice
                    MIRITIA.Messages.MessageWarningOK(this, Constants.MEASURES, Resources.GetString(XPAD.Resource.String.misurate_twoDifferendPF_error_snap));
                    break;

                case _ERROR_MISSING_PF_INDEX: //Errore indice pf mancante
                    MIRITIA.Messages.MessageWarningOK(this, Constants.MEASURES, Resources.GetString(XPAD.Resource.String.misurate_pf_index_missing));
                    // Focus goes to the first empty point field, and the first field takes
                    // precedence.
                    if (topoPoint1.EditComponent.Text.Length <= 0)
                    {
                        this.topoPoint1.EditComponent.RequestFocus();
                    }
                    else if (topoPoint2.EditComponent.Text.Length <= 0)
                    {
                        this.topoPoint2.EditComponent.RequestFocus();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Checks the validity of the fields
        /// </summary>
        private bool _isValid()
        {
            // The result stays false unless a branch sets it, so every failing path returns false
            // after showing its message.
            bool b = false;

            if (_isNewItem)
            {
                // A zero counter means the first pair is being entered, so both points and both
                // codes are checked. Otherwise only the first point and code are checked, against
                // the list of codes already used.
                if (_count == 0)
                {
                    //same point twice
                    if (topoPoint1.EditComponent.Text == topoPoint2.EditComponent.Text)
                    {
                        _showMessage(_WARNING_SAME_POINT);
                    }
                    else//missing pf index
                    if (topoPoint1.EditComponent.Text.Trim().Length <= 0 || topoPoint2.EditComponent.Text.Trim().Length <= 0)
                    {
                        _showMessage(_ERROR_MISSING_PF_INDEX);
                    }
                    else//missing pf code
                    if (plbPF1.EditComponent.Text.Length < 1 || plbPF2.EditComponent.Text.Length < 1)
                    {
                        _showMessage(_ERROR_MISSING_PF_CODICE);
                    }
                    else//same pf twice
                    if (plbPF1.EditComponent.Text == plbPF2.EditComponent.Text)
                    {
                        _showMessage(_WARNING_SAME_PF);
                    }
                    else
                    {
                        // Validation passed. The focus is cleared on the second code field, the
                        // last one edited in this mode.
                        b = true;

                        this.plbPF2.EditComponent.ClearFocus();
                    }
                }
                else//index pf missing
                if (topoPoint1.EditComponent.Text.Trim().Length <= 0)
                {
                    _showMessage(_ERROR_MISSING_PF_INDEX);
                }
                else//pf code missing
                if (plbPF1.EditComponent.Text.Length < 1)
                {
                    _showMessage(_ERROR_MISSING_PF_CODICE);
                }
                else//already existing pf code
                if (MisurateActivity.AppMisurate.lstPFAuto.PFExists(plbPF1.EditComponent.Text))
                {
                    _showMessage(_WARNING_ALREADY_EXISTS);
                }
                else
                {
                    b = true;

                    // The focus is cleared on the single code field before the screen closes.
                    this.plbPF1.EditComponent.ClearFocus();
                }
            }
            else
            {
                // When editing, no check is made. Both code fields are disabled in that mode, and
                // the point fields are accepted as they are.
                b = true;
            }
            return b;
        }
    }
}
