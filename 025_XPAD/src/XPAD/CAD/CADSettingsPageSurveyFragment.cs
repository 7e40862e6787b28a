/*
 * Shows a switch for each of seven CADOptions flags kept in the document's LayerCollections, and
 * writes the switches back when SaveData is called. OnCreateView inflates the layout, sets the
 * captions, and checks each switch when its flag is set in the current options. SaveData reads
 * those same switch fields, so it can only run after OnCreateView. It sets or clears one flag per
 * switch and then saves the layer collections to the document folder. Flags that have no switch
 * keep their current values.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA;
using Android.Webkit;
using Android.Support.V4.View;
using Android.Support.V4.App;
using AlertDialog=Android.App.AlertDialog;

namespace XPAD.CAD
{
    public class CADSettingsPageSurveyFragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        /// <summary>
        /// Host activity whose Strings array supplies most of the switch captions.
        /// </summary>
        CADSettingsActivity Container;

        /// <summary>
        /// Each switch field mirrors exactly one CADOptions flag, both when loading and in
        /// SaveData.
        /// </summary>
        PanelSwitchInput AutoConstruction;
        PanelSwitchInput Rilievo;
        PanelSwitchInput Picchetti;
        PanelSwitchInput Poligonale;
        PanelSwitchInput SistemaRelativo;
        PanelSwitchInput InternationalOption;
        PanelSwitchInput ElaborateBox;


        public CADSettingsPageSurveyFragment()
        {
        }

        public CADSettingsPageSurveyFragment(CADSettingsActivity ma)
        {
            Container = ma;
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.CADSettingsPageSurveyFragment, container, false);
            AutoConstruction = view.FindViewById<PanelSwitchInput>(Resource.Id.AutoConstructionSwitch);
            AutoConstruction.Caption = Container.Strings[4];
            // The bit test checks the switch only when that flag is set; if the options hold
            // AutoConstruction and Survey, this switch and Rilievo start checked and the others
            // unchecked.
            AutoConstruction.SwitchComponent.Checked = (MainActivity.AppActivity.Document.LayerCollections.CADOptions & CADOptions.AutoConstruction) == CADOptions.AutoConstruction;

            Rilievo = view.FindViewById<PanelSwitchInput>(Resource.Id.RilievoSwitch);
            Rilievo.Caption = Container.Strings[7];
            Rilievo.SwitchComponent.Checked = (MainActivity.AppActivity.Document.LayerCollections.CADOptions & CADOptions.Survey) == CADOptions.Survey;

            Picchetti = view.FindViewById<PanelSwitchInput>(Resource.Id.PicchettiSwitch);
            Picchetti.Caption = Container.Strings[2];
            Picchetti.SwitchComponent.Checked = (MainActivity.AppActivity.Document.LayerCollections.CADOptions & CADOptions.Picchetti) == CADOptions.Picchetti;

            Poligonale = view.FindViewById<PanelSwitchInput>(Resource.Id.PoligonaleSwitch);
            Poligonale.Caption = Container.Strings[3];
            Poligonale.SwitchComponent.Checked = (MainActivity.AppActivity.Document.LayerCollections.CADOptions & CADOptions.Polyline) == CADOptions.Polyline;

            SistemaRelativo = view.FindViewById<PanelSwitchInput>(Resource.Id.SistemaRelativoSwitch);
            SistemaRelativo.Caption = Container.Strings[8];
            SistemaRelativo.SwitchComponent.Checked = (MainActivity.AppActivity.Document.LayerCollections.CADOptions & CADOptions.LocalDisplaySystem) == CADOptions.LocalDisplaySystem;

            // InternationalOption gets no caption here, and ElaborateBox gets a fixed English
            // caption instead of one from Container.Strings.
            InternationalOption = view.FindViewById<PanelSwitchInput>(Resource.Id.InternationalOptionSwitch);
            InternationalOption.SwitchComponent.Checked = (MainActivity.AppActivity.Document.LayerCollections.CADOptions & CADOptions.InternationalOption) == CADOptions.InternationalOption;

            ElaborateBox = view.FindViewById<PanelSwitchInput>(Resource.Id.ElaborateBox);
            ElaborateBox.SwitchComponent.Checked = (MainActivity.AppActivity.Document.LayerCollections.CADOptions & CADOptions.ScriviUltimoPoligonoElaborato) == CADOptions.ScriviUltimoPoligonoElaborato;
            ElaborateBox.Caption = "Write Last Elaborated Polygon";

            // With the Italian language suffix the international switch is hidden; otherwise it is
            // shown and SistemaRelativo's separator is made visible above it.
            if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ITALIAN)
                InternationalOption.Visibility = ViewStates.Gone;
            else
            {
                InternationalOption.Visibility = ViewStates.Visible;
                SistemaRelativo.Separator_Visibility = ViewStates.Visible;
            }

            return view;
        }

        /// <summary>
        /// Each block ORs in its flag when the switch is checked and ANDs with the flag's
        /// complement when it is not, so only that one bit changes. For example, with Survey and
        /// Polyline set and AutoConstruction unchecked, the first block leaves Survey and Polyline
        /// untouched.
        /// </summary>
        public  void SaveData()
        {

            #region AutoConstruction
            if (AutoConstruction.SwitchComponent.Checked)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions |= CADOptions.AutoConstruction;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions &= ~CADOptions.AutoConstruction;

            #endregion

            #region Rilievo
            if (Rilievo.SwitchComponent.Checked)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions |= CADOptions.Survey;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions &= ~CADOptions.Survey;

            #endregion

            #region Picchetti

            if (Picchetti.SwitchComponent.Checked)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions |= CADOptions.Picchetti;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions &= ~CADOptions.Picchetti;

            #endregion

            #region Poligonale

            if (Poligonale.SwitchComponent.Checked)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions |= CADOptions.Polyline;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions &= ~CADOptions.Polyline;

            #endregion

            #region LocalDisplaySystem

            if (SistemaRelativo.SwitchComponent.Checked)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions |= CADOptions.LocalDisplaySystem;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions &= ~CADOptions.LocalDisplaySystem;

            #endregion

            #region InternationalOption

            // A hidden international switch still holds the state it was loaded with, so in
            // Italian its flag is written back unchanged.
            if (InternationalOption.SwitchComponent.Checked)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions |= CADOptions.InternationalOption;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions &= ~CADOptions.InternationalOption;

            #endregion

            #region ElaborateBox
            if (ElaborateBox.SwitchComponent.Checked)
                MainActivity.AppActivity.Document.LayerCollections.CADOptions |= CADOptions.ScriviUltimoPoligonoElaborato;
            else
                MainActivity.AppActivity.Document.LayerCollections.CADOptions &= ~CADOptions.ScriviUltimoPoligonoElaborato;

            #endregion

            // Saving comes only after all seven flags are updated, so the stored options reflect
            // every switch at once.
            MainActivity.AppActivity.Document.LayerCollections.Save(MainActivity.AppActivity.Document.DocumentFolderPath);
        }

    }
}
