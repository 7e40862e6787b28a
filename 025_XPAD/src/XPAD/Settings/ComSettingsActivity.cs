/*
 * Lets the user edit serial-port settings. The baud rate, parity, data bits and stop bits passed
 * in the launching Intent preselect four spinners. OK returns the chosen values under the same
 * extra keys with Result.Ok, and Cancel returns Result.Canceled with no data.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using System.Collections;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Settings
{
    [Activity(Label = "ComSettings")]
    public class ComSettingsActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// The same keys name the input extras and the result extras, so a caller reads back values
        /// under the keys it passed in.
        /// </summary>
        public const string PARAM_COM_SETTINGS_BAUDRATE = "_baudrate";
        public const string PARAM_COM_SETTINGS_PARITY = "_parity";
        public const string PARAM_COM_SETTINGS_DATABITS = "_databits";
        public const string PARAM_COM_SETTINGS_STOPBITS = "_stopbits";

        #region Private variables

        private int _baudrate;
        private short _parity;
        private short _databits;
        private short _stopbits;

        private PanelLabelInput panelLabelBaudrate;
        private PanelComboInput panelComboBaudrate;
        private PanelComboInput panelComboParity;
        private PanelComboInput panelComboDatabits;
        private PanelComboInput panelComboStopbits;

        private ArrayList arrayListBaudrate;
        private ArrayList arrayListParity;
        private ArrayList arrayListDatabits;
        private ArrayList arrayListStopbits;

        private string[] CellLabels;

        #endregion

        #region Constructors

        public ComSettingsActivity() : base(AppBarOptions.None) { }

        #endregion

        #region Activity Overrides

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(ResourceIds.GetInt(9748));

            //Leemos los parámetros de entrada
            _baudrate = Intent.GetIntExtra(PARAM_COM_SETTINGS_BAUDRATE, ResourceIds.GetInt(9752));
            _parity = Intent.GetShortExtra(PARAM_COM_SETTINGS_PARITY, (short)ResourceIds.GetInt(9756));
            _databits = Intent.GetShortExtra(PARAM_COM_SETTINGS_DATABITS, (short)ResourceIds.GetInt(9760));
            _stopbits = Intent.GetShortExtra(PARAM_COM_SETTINGS_STOPBITS, (short)ResourceIds.GetInt(9764));

            // Must run after the extras are read, because it uses them to pick each spinner's
            // starting position.
            InitializeComponent();
        }

        #endregion

        #region ToolBar.IOnBarListener Implementation

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Position 0 is Cancel and 1 is OK, matching the order in which InitializeComponent
            // adds the buttons.
            if (sender == BottomBar)
            {
                //Botón de CANCEL
                if (position == 0)
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
                //Botón de ACCEPT
                else if (position == 1)
                {
                    OnAccept();
                }
            }            
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Values are matched by their text. A baud rate of 14400 gives IndexOf -1 and falls back
        /// to position 3, the "9600" entry. Unknown data bits fall back to "8" and unknown stop
        /// bits to "1". Parity is clamped to NONE..EVEN and used directly as the position among the
        /// three parity labels.
        /// </summary>
        private void InitializeComponent()
        {
            CellLabels = LanguageManager.LoadStrings(ResourceIds.GetInt(9768));

            //Establecemos el título de la ventana
            AppBar.Title = CellLabels[ResourceIds.GetInt(9772)];

            //Añadimos los botones de la barra inferior
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Option);
            BottomBar.RegisterBarListener(this);

            //Establecemos los valores del componente de entrada de datos
            panelLabelBaudrate = (PanelLabelInput)FindViewById(Resource.Id.PanelLabelBaudrate);
            panelComboBaudrate = (PanelComboInput)FindViewById(Resource.Id.PanelComboBaudrate);
            panelComboParity = (PanelComboInput)FindViewById(Resource.Id.PanelComboParity);
            panelComboDatabits = (PanelComboInput)FindViewById(Resource.Id.PanelComboDatabits);
            panelComboStopbits = (PanelComboInput)FindViewById(Resource.Id.PanelComboStopbits);

            //Baudrate
            panelLabelBaudrate.Caption = CellLabels[ResourceIds.GetInt(9808)];
            panelComboBaudrate.Caption = CellLabels[ResourceIds.GetInt(9812)];

            //Parity
            panelComboParity.Caption = CellLabels[ResourceIds.GetInt(9816)];

            //Databits
            panelComboDatabits.Caption = CellLabels[ResourceIds.GetInt(9820)];

            //Stopbits
            panelComboStopbits.Caption = CellLabels[ResourceIds.GetInt(9824)];

            //Creamos los ArrayList de los spinners
            arrayListBaudrate = new ArrayList();
            arrayListParity = new ArrayList();
            arrayListDatabits = new ArrayList();
            arrayListStopbits = new ArrayList();

            arrayListBaudrate.Add("1200");
            arrayListBaudrate.Add("2400");
            arrayListBaudrate.Add("4800");
            arrayListBaudrate.Add("9600");
            arrayListBaudrate.Add("19200");
            arrayListBaudrate.Add("38400");
            arrayListBaudrate.Add("57600");
            arrayListBaudrate.Add("115200");

            arrayListParity.Add(CellLabels[ResourceIds.GetInt(9828)]);
            arrayListParity.Add(CellLabels[ResourceIds.GetInt(9832)]);
            arrayListParity.Add(CellLabels[ResourceIds.GetInt(9836)]);

            arrayListDatabits.Add("7");
            arrayListDatabits.Add("8");

            arrayListStopbits.Add("1");
            arrayListStopbits.Add("2");

            //Indice seleccionado para el Baudrate
            int iBaudrate = arrayListBaudrate.IndexOf(_baudrate.ToString());

            if (iBaudrate < 0) iBaudrate = 3; //9600

            //Indice seleccionado para el Parity
            if ((_parity < (short)XPADTypes.ComParity.NONE) ||
                (_parity > (short)XPADTypes.ComParity.EVEN))
            {
                _parity = (short)XPADTypes.ComParity.NONE;
            }

            //Indice seleccionado para el Databits
            int iDatabits = arrayListDatabits.IndexOf(_databits.ToString());

            if (iDatabits < 0) iDatabits = 1; //8

            //Indice seleccionado para el Stopbits
            int iStopbits = arrayListStopbits.IndexOf(_stopbits.ToString());

            if (iStopbits < 0) iStopbits = 0; //1

            panelComboBaudrate.ComboComponent.SetSpinner(panelComboBaudrate.Caption, arrayListBaudrate, iBaudrate);
            panelComboParity.ComboComponent.SetSpinner(panelComboParity.Caption, arrayListParity, (int)_parity);
            panelComboDatabits.ComboComponent.SetSpinner(panelComboDatabits.Caption, arrayListDatabits, iDatabits);
            panelComboStopbits.ComboComponent.SetSpinner(panelComboStopbits.Caption, arrayListStopbits, iStopbits);
        }

        private void OnAccept()
        {
            var result = new Intent();

            // Baud rate, data bits and stop bits are parsed back from the selected text, while
            // parity is sent as the selected position, mirroring how each was set.
            result.PutExtra(PARAM_COM_SETTINGS_BAUDRATE, Common.StringToInt(panelComboBaudrate.ComboComponent.Text));
            result.PutExtra(PARAM_COM_SETTINGS_PARITY, (short)panelComboParity.ComboComponent.SelectedItemPosition);
            result.PutExtra(PARAM_COM_SETTINGS_DATABITS, (short)Common.StringToInt(panelComboDatabits.ComboComponent.Text));
            result.PutExtra(PARAM_COM_SETTINGS_STOPBITS, (short)Common.StringToInt(panelComboStopbits.ComboComponent.Text));

            SetResult(Result.Ok, result);

            Finish();
        }

        #endregion
    }
}
