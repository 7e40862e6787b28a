/*
 * Runs a form screen for naming a parcel and, when the app language is Italian, picking its color
 * and line type. InitUI reads the first parcel from the shared survey document. If that parcel is
 * exactly a ParcelLine, the form shows its stored name, its read-only area, perimeter and side
 * values, and its decoded color and line type. Bottom-bar clicks reach OnBarItemClicked, which
 * cancels or calls Save. Save returns the name and, in Italian, a two-character code built by
 * ColorLinetype; DecodeParcelColorLinetype reads that same format back to preset the spinners.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Java.IO;

using Newtonsoft.Json;

using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Core;

namespace XPAD.Survey
{
    [Activity(Label = "ParcelActivity")]
    public partial class ParcelActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra key for the two-character color/linetype code; Save only sets it when the
        /// language is Italian.
        /// </summary>
        public const string PARAM_COLORLINETYPE = "_coltyl";
        /// <summary>
        /// Intent extra key for the parcel name; every successful Save sets it.
        /// </summary>
        public const string PARAM_NAME = "_name";

        internal PanelTextInput ParcelNameInput;
        internal PanelDistanceInput AreaInput;
        internal PanelDistanceInput DistanceInput;
        internal PanelDistanceInput ElevationInput;

        /// <summary>
        /// Combo panels that stay visible only for the Italian language; otherwise InitUI hides
        /// them.
        /// </summary>
        private PanelComboInput dlbrColore;
        private PanelComboInput dlbrTipoLinea;

        Surveying.CommandLineInvoker AppState;
        /// <summary>
        /// First parcel of the survey, or null when there are none; the checks below compare its
        /// exact runtime type with ParcelLine.
        /// </summary>
        Surveying.CadEntity theParcelManager;

        /// <summary>
        /// Localized labels, indexed by casting Strings values to int.
        /// </summary>
        string[] CellLabels;

        public ParcelActivity() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate (bundle);

            SetContentView(Resource.Layout.ParcelForm);

            // Must be assigned before InitUI, which reads Survey, Formatting and the parcel list
            // through it.
            AppState = MainActivity.AppActivity.Document;
            InitUI();
        }

        void InitUI()
        {
            CellLabels = LanguageManager.LoadStrings( Resource.Array.strings_ParcelActivity );
            AppBar.Title = CellLabels[ (int)Strings.ABAR_PARCEL_TITLE ];

            BottomBar.AddButtonWithImage(Resource.Drawable.ic_close_white_48dp, GetString(Resource.String.bbar_item_close));
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_done_white_48dp, GetString(Resource.String.bbar_item_save));
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_help_white_48dp, GetString(Resource.String.bbar_item_help));
            // Buttons report positions in the order they were added: 0 close, 1 save, 2 help.
            BottomBar.RegisterBarListener(this);
            theParcelManager = null;
            // Guards against both a null list and an empty one, leaving theParcelManager null in
            // either case.
            if (AppState.Survey.Parcels != null)
            {
                if (AppState.Survey.Parcels.Count > 0)
                {
                    theParcelManager = AppState.Survey.Parcels[0];
                }
            }

            ParcelNameInput = FindViewById<PanelTextInput>(Resource.Id.Frm_ParcelActivity_TextInput_Nome);
            dlbrColore = FindViewById<PanelComboInput>(Resource.Id.Frm_ParcelActivity_ComboInput_Colore);
            dlbrTipoLinea = FindViewById<PanelComboInput>(Resource.Id.Frm_ParcelActivity_ComboInput_TipoLinea);
            AreaInput = FindViewById<PanelDistanceInput>(Resource.Id.Frm_ParcelActivity_TextInput_Area);
            DistanceInput = FindViewById<PanelDistanceInput>(Resource.Id.Frm_ParcelActivity_TextInput_Perimetro);
            ElevationInput = FindViewById<PanelDistanceInput>(Resource.Id.Frm_ParcelActivity_TextInput_LatoV);

            ParcelNameInput.Caption = CellLabels[(int)Strings.FRM_PARCEL_LBL_NAME];
            AreaInput.Caption = CellLabels[(int)Strings.FRM_PARCEL_LBL_AREA];
            DistanceInput.Caption = CellLabels[(int)Strings.FRM_PARCEL_LBL_PERIMETER];
            ElevationInput.Caption = CellLabels[(int)Strings.FRM_PARCEL_LBL_LATOV];

            // The measurement fields are display-only; Save never reads them.
            AreaInput.Enabled = false;
            DistanceInput.Enabled = false;
            ElevationInput.Enabled = false;

            ParcelNameInput.EditComponent.RequestFocus();

            if (theParcelManager != null)
            {
                // An exact type match, so a subclass of ParcelLine takes the else branch and its
                // measurement rows are hidden.
                if (theParcelManager.GetType() == typeof(ParcelLine))
                {
                    ParcelLine theParcelLine = (ParcelLine)theParcelManager;
                    ParcelNameInput.EditComponent.Text = theParcelLine.ParcelName;
                    
                    double area;
                    double perimter;
                    XDouble latoV;
                    XYZPoint locationPoint;
                    // If TryGetArea returns false, the three measurement rows stay visible but
                    // empty.
                    if (theParcelLine.TryGetArea(out area, out perimter, out latoV, out locationPoint))
                    {
                        AreaInput.EditComponent.Text = Maths.AreaToString(area, AppState.Formatting.DistanceUnits2.Units, (int)AppState.Formatting.Precision.AreaDecimals, false);
                        DistanceInput.EditComponent.Text = Maths.DistanceToString(perimter, AppState.Formatting.DistanceUnits2.Units, (int)AppState.Formatting.Precision.Distance, false);
                        // When no side value exists, its row is removed and the perimeter row
                        // shows its separator instead.
                        if (latoV.IsValue) ElevationInput.EditComponent.Text = Maths.DistanceToString(latoV.Value, AppState.Formatting.DistanceUnits2.Units, (int)AppState.Formatting.Precision.Distance, false);
                        else
                        {
                            ElevationInput.Visibility = ViewStates.Gone;
                            DistanceInput.Separator_Visibility = ViewStates.Visible;
                        }
                    }
                }
                else
                {
                    // Other parcel types, and the no-parcel case below, hide all measurement rows
                    // and the name separator.
                    AreaInput.Visibility = ViewStates.Gone;
                    DistanceInput.Visibility = ViewStates.Gone;
                    ElevationInput.Visibility = ViewStates.Gone;
                    ParcelNameInput.Separator_Visibility = ViewStates.Gone;
                }
            }
            else
            {
                AreaInput.Visibility = ViewStates.Gone;
                DistanceInput.Visibility = ViewStates.Gone;
                ElevationInput.Visibility = ViewStates.Gone;
                ParcelNameInput.Separator_Visibility = ViewStates.Gone;
            }
            if (MainActivity.AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_ITALIAN)
            {
                // Turns back on the name separator that may have been hidden above, since the
                // combo rows follow it.
                ParcelNameInput.Separator_Visibility = ViewStates.Visible;

                // Stays 0 unless a ParcelLine code is decoded, so a new parcel starts with the
                // first item of each spinner selected.
                Int16 Color = 0;
                Int16 Linetype = 0;
                if (theParcelManager != null)
                {
                    if( theParcelManager.GetType() == typeof(ParcelLine ) )
                    {
                        // May yield the UNKNOWN values for a malformed code; the range checks
                        // below then pick a fallback index.
                        DecodeParcelColorLinetype(((ParcelLine)theParcelManager).ColorLinetype, out Color, out Linetype);
                    }
                    else
                    {
                        dlbrColore.Separator_Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    dlbrColore.Separator_Visibility = ViewStates.Gone;
                }

                string[] valoriColori = new string[] { CellLabels[(int)Strings.FRM_PARCEL_CBO_COL_READ], CellLabels[(int)Strings.FRM_PARCEL_CBO_COL_YELLOW] };
                dlbrColore.ComboComponent.SetDialogStyle(Resource.Style.LSEtheme);
                // The decoded color value is used directly as a spinner index. Values outside 0..1
                // fall back to the index (int)Strings.FRM_PARCEL_CBO_COL_READ.
                if (Color >= 0 && Color < valoriColori.Length)
                {
                    dlbrColore.ComboComponent.SetSpinner(dlbrColore.Caption, valoriColori, Color);
                }
                else
                {
                    dlbrColore.ComboComponent.SetSpinner(dlbrColore.Caption, valoriColori, (int)Strings.FRM_PARCEL_CBO_COL_READ);
                }

                string[] valoriLinetype = new string[] { CellLabels[(int)Strings.FRM_PARCEL_CBO_TYPE_USER], CellLabels[(int)Strings.FRM_PARCEL_CBO_TYPE_VIGN], CellLabels[(int)Strings.FRM_PARCEL_CBO_TYPE_COR] };
                dlbrTipoLinea.ComboComponent.SetDialogStyle(Resource.Style.LSEtheme);
                // Same scheme for line type: values outside 0..2 fall back to the index
                // (int)Strings.FRM_PARCEL_CBO_TYPE_USER.
                if (Linetype >= 0 && Linetype < valoriLinetype.Length)
                {
                    dlbrTipoLinea.ComboComponent.SetSpinner(dlbrTipoLinea.Caption, valoriLinetype, (int)Linetype);
                }
                else
                {
                    dlbrTipoLinea.ComboComponent.SetSpinner(dlbrTipoLinea.Caption, valoriLinetype, (int)Strings.FRM_PARCEL_CBO_TYPE_USER);
                }

                // An existing ParcelLine shows its stored color and line type, but the user cannot
                // change them.
                if (theParcelManager != null)
                {
                    if (theParcelManager.GetType() == typeof(ParcelLine))
                    {
                        dlbrTipoLinea.Enabled = false;
                        dlbrColore.Enabled = false;
                    }
                }
            }
            else
            {
                // With the combos hidden, Save also omits the PARAM_COLORLINETYPE extra.
                dlbrColore.Visibility = ViewStates.Gone;
                dlbrTipoLinea.Visibility = ViewStates.Gone;
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only the bottom bar is handled. Position 2 (help) has no case, so clicking it does
            // nothing here.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0: //Close
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    case 1: //Save
                        Save();
                        break;
                }
            }
        }

        private void Save()
        {
            // A name that is empty or only whitespace is rejected with an error, and the activity
            // stays open.
            if (String.IsNullOrEmpty(ParcelNameInput.EditComponent.Text.Trim()))
            {
                Messages.MessageError(this, this.CellLabels[(int)ParcelActivity.Strings.FRM_PARCEL_ERR]);
                return;
            }
            Intent returnIntent = new Intent();
            if (MainActivity.AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_ITALIAN)
            {
                returnIntent.PutExtra(PARAM_COLORLINETYPE, ColorLinetype());
            }
            // The untrimmed text is returned, so leading or trailing spaces are kept.
            returnIntent.PutExtra(PARAM_NAME, ParcelNameInput.EditComponent.Text);
            SetResult(Result.Ok, returnIntent);
            Finish();
        }

        /// <summary>
        /// Builds the code from the two spinner positions. The first character is '1' for color
        /// position 0 and '0' otherwise. The second is '0' for line type position 0, '1' for the
        /// position equal to TYPE_VIGNETI, and '2' for anything else. Example: the first item in
        /// both spinners gives "10".
        /// </summary>
        public String ColorLinetype()
        {
            string ColorLinetype = "";
            if (dlbrColore.ComboComponent.SelectedItemPosition == 0 )
            {
                ColorLinetype = "1" ;
            }
            else
            {
                ColorLinetype = "0" ;
            }
            if (dlbrTipoLinea.ComboComponent.SelectedItemPosition == 0)
            {
                ColorLinetype += "0" ;
            }
            else if (dlbrTipoLinea.ComboComponent.SelectedItemPosition == (int)ParcelDefaultLinetype.TYPE_VIGNETI)
            {
                ColorLinetype += "1" ;
            }
            else
            {
                ColorLinetype += "2" ;
            }
            return ColorLinetype;
        }

        /// <summary>
        /// Reverses the two-character code into enum values. Any length other than two, or an
        /// unrecognized character, leaves that part UNKNOWN. Example: "12" gives COLOR_RED and
        /// TYPE_CORRIDOIO, and "3" leaves both UNKNOWN.
        /// </summary>
        void DecodeParcelColorLinetype(String ColorLinetype, out Int16 color, out Int16 linetype)
        {
            color = (Int16)ParcelDefaultColor.UNKNOWN;
            linetype = (Int16)ParcelDefaultLinetype.UNKNOWN;
            // Each character is checked independently, so "19" still decodes its color while its
            // line type stays UNKNOWN.
            if (ColorLinetype.Length == 2)
            {
                switch (ColorLinetype[0])
                {
                    case '0':
                        color = (Int16)ParcelDefaultColor.COLOR_BLACK;
                        break;
                    case '1':
                        color = (Int16)ParcelDefaultColor.COLOR_RED;
                        break;
                }

                switch (ColorLinetype[1])
                {
                    case '0':
                        linetype = (Int16)ParcelDefaultLinetype.TYPE_USER;
                        break;
                    case '1':
                        linetype = (Int16)ParcelDefaultLinetype.TYPE_VIGNETI;
                        break;
                    case '2':
                        linetype = (Int16)ParcelDefaultLinetype.TYPE_CORRIDOIO;
                        break;
                }
            }
        }
    }
}
