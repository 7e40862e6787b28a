/*
 * Activity that lets the user edit a named point as Earth-centred X/Y/Z coordinates. The caller
 * passes latitude, longitude and height in Intent extras, OnCreate converts them to ECEF for
 * display, and on accept OnBarItemClicked converts the edited X/Y/Z back to latitude, longitude
 * and height and returns them under the same extra keys. Units and decimals come from the current
 * project's formatting.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;

namespace XPAD.Survey
{
    [Activity(Label = "dlgTopoPointInputECEF")]
    public class dlgTopoPointInputECEF : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Bottom-bar positions; they match the order in which OnCreate adds the buttons, and the
        /// switch in OnBarItemClicked uses the literal values 0 and 1.
        /// </summary>
        private const short BBTN_CANCEL_IDX = 0;
        private const short BBTN_ACCEPT_IDX = 1;

        /// <summary>
        /// The same keys are read from the incoming Intent and written to the result Intent, so the
        /// caller sends and receives with one set of names.
        /// </summary>
        public const string PARAM_NAME = "_name";
        public const string PARAM_LAT = "_x";
        public const string PARAM_LON = "_y";
        public const string PARAM_HEIGHT = "_z";

        
        internal PanelTextInput NameInput;
        internal PanelDistanceInput XInput;
        internal PanelDistanceInput YInput;
        internal PanelDistanceInput ZInput;

        /// <summary>
        /// Taken from the main activity's project and used here only for its distance units and
        /// coordinate precision.
        /// </summary>
        internal Surveying.CommandLineInvoker Document;
        private String[] strLanguage;

        public dlgTopoPointInputECEF() : base() { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            
            base.OnCreate(savedInstanceState);

            // Indices 0, 3, 7, 8 and 9 are read below, so the string file must hold at least ten
            // entries.
            strLanguage = LanguageManager.LoadStrings("XPAD.Survey.dlgTopoPointInput.lng");

            this.SetContentView(Resource.Layout.dlgTopoPointInput);

            // Cargar proyecto XPAD
            Document = MainActivity.AppActivity.Document;
            // Definir títulos del diálogo
            this.AppBar.Title = strLanguage[0];
            
            // Cargar los elementos del panel
            this.BottomBar.AddButton(BottomBarButton.Cancel);
            // Adding Cancel first and OK second gives them positions 0 and 1; Space lands at
            // position 2, which the switch ignores.
            this.BottomBar.AddButton(BottomBarButton.OK);
            this.BottomBar.AddButton(BottomBarButton.Space);

            // Without this registration, taps on the bottom bar never reach OnBarItemClicked.
            this.BottomBar.RegisterBarListener(this);
            
            NameInput = FindViewById<PanelTextInput>(Resource.Id.txtName);

            XInput = FindViewById<PanelDistanceInput>(Resource.Id.txtDist1);

            YInput = FindViewById<PanelDistanceInput>(Resource.Id.txtDist2);

            ZInput = FindViewById<PanelDistanceInput>(Resource.Id.txtDist3);
          
            // Configurar controles
            NameInput.EditComponent.Enabled = true;
            NameInput.Caption = strLanguage[3];

            XInput.Caption = strLanguage[7];
            YInput.Caption = strLanguage[8];
            ZInput.Caption = strLanguage[9];

            // All three coordinate fields share the same unit and decimal settings, since they are
            // components of one position.
            XInput.EditComponent.DistanceType = Document.Formatting.DistanceUnits2.Units;
            XInput.EditComponent.DecDigits = Document.Formatting.Precision.CoordDecimals;

            YInput.EditComponent.DistanceType = Document.Formatting.DistanceUnits2.Units;
            YInput.EditComponent.DecDigits = Document.Formatting.Precision.CoordDecimals;
                
            ZInput.EditComponent.DistanceType = Document.Formatting.DistanceUnits2.Units;
            ZInput.EditComponent.DecDigits = Document.Formatting.Precision.CoordDecimals;

            // Load Parameters
            GPSPosition geopos = new GPSPosition();
            TGPSPositionECEF ecefpos;

            // A missing extra defaults to 0, so an empty Intent shows the ECEF point for latitude
            // 0, longitude 0, height 0.
            geopos.Latitude = Intent.GetDoubleExtra(PARAM_LAT, 0);
            geopos.Longitude = Intent.GetDoubleExtra(PARAM_LON, 0);
            geopos.Height = Intent.GetDoubleExtra(PARAM_HEIGHT, 0);

            ecefpos = MathsTopo.LLH2ECEF(geopos);
            
            // This is null if the caller did not supply a name.
            NameInput.EditComponent.Text = Intent.GetStringExtra(PARAM_NAME);
            
            XInput.EditComponent.Value = ecefpos.X;
            
            YInput.EditComponent.Value = ecefpos.Y;
            
            ZInput.EditComponent.Value = ecefpos.Z;           
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            
            // Only bottom-bar events are handled; a tap on the Space button (position 2) matches
            // no case and leaves the dialog open.
            if (sender == this.BottomBar)
            {
                switch(position)
                {
                    case 1: // Aceptar
                        // Devolver parámetros
                        Intent result = new Intent();

                        // Even unedited fields go through the ECEF conversion and back, so the
                        // returned values may differ slightly from the ones passed in.
                        GPSPosition geopos = MathsTopo.ECEF2LLH(new TGPSPositionECEF(){X = XInput.EditComponent.Value, Y = YInput.EditComponent.Value, Z = ZInput.EditComponent.Value});
                        
                        result.PutExtra(PARAM_LAT, geopos.Latitude);
                        result.PutExtra(PARAM_LON, geopos.Longitude);
                        result.PutExtra(PARAM_HEIGHT, geopos.Height);
                        result.PutExtra(PARAM_NAME, NameInput.EditComponent.Text);

                        // The result must be set before Finish so the calling activity receives
                        // it.
                        this.SetResult(Result.Ok, result);
                        this.Finish();
                        break;
                    case 0: // Cancelar
                        // Cancel returns no extras, so the caller should keep its original values.
                        this.SetResult(Result.Canceled);
                        this.Finish();
                        break;
                }
            }
            
        }
    }
}
