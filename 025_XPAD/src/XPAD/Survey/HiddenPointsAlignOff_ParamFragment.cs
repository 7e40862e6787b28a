/*
 * A parameter page for the HiddenPointsAlignOff activity: a base selector combo, yaw, pitch, a
 * DA/BS distance and a height input. The values live in private fields so they outlast the
 * fragment's view. Init seeds them, OnCreateView inflates and configures the panels and then calls
 * RefreshPanels to copy the fields into the controls, and OnPause copies the controls back into
 * the fields. RefreshPanels builds the combo items from the two base distances on the activity's
 * PointsPage, so that page's controls must already exist. ResetDefaults restores every default
 * except the height and redraws.
 */
namespace XPAD.Survey
{
    using System.Collections;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using Android.Util;
    using MIRITIA.Components.UI;
    using MIRITIA.Components;
    using MIRITIA.Core;

    public class HiddenPointsAlignOff_ParamFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout, replaced each time OnCreateView runs.
        /// </summary>
        public View view;
        /// <summary>
        /// Activité Android (avec Fragment)
        /// </summary>
        private HiddenPointsAlignOff activity;
        /// <summary>
        /// Document courant
        /// </summary>
        private Surveying.CommandLineInvoker document;
        /// <summary>
        /// Holds exactly two display strings, one per base, rebuilt on each RefreshPanels and
        /// handed to the spinner.
        /// </summary>
        private ArrayList baseItems;
        private MIRITIA.Components.UI.PanelLabelInput labelPanel;
        internal MIRITIA.Components.UI.PanelComboInput ComboPanel;
        internal MIRITIA.Components.UI.PanelDistanceInput FirstDistancePanel;
        internal MIRITIA.Components.UI.PanelDistanceInput SecondDistancePanel;
        internal MIRITIA.Components.UI.PanelDistanceInput ThirdDistancePanel;
        internal MIRITIA.Components.UI.PanelDistanceInput FourthDistancePanel;
        private ImageView comboSeparator;
        private ImageView firstSeparator;
        private ImageView secondSeparator;
        private ImageView thirdSeparator;
        private ImageView fourthSeparator;
        /// <summary>
        /// Spinner position of the chosen base, 0 for the first and 1 for the second; it is written
        /// back to the spinner on every refresh.
        /// </summary>
        private int selectedBase;
        /// <summary>
        /// The four values below are the saved copy of the inputs: OnPause writes them and
        /// RefreshPanels pushes them back into the controls.
        /// </summary>
        private double yawValue;
        private double pitchValue;
        private double daValue;
        private double heightValue;

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor; it leaves
        /// activity null, which is the signal for OnCreateView to run Init.
        /// </summary>
        public HiddenPointsAlignOff_ParamFragment()
        {
        }

        public HiddenPointsAlignOff_ParamFragment(HiddenPointsAlignOff activity)
        {
            this.Init(activity);
        }

        /// <summary>
        /// Seeds the defaults, taking the height from the instrument settings when a laser is
        /// attached. The activity must be set here, because every other method reads it; a page
        /// rebuilt through the parameterless constructor runs this from OnCreateView with the
        /// host activity.
        /// </summary>
        private void Init(HiddenPointsAlignOff activity)
        {
            this.activity = activity;
            // Document courant
            this.document = MainActivity.AppActivity.Document;
            // Created once here, because RefreshPanels only clears and refills it.
            this.baseItems = new ArrayList();
            // Paramètres par défaut
            this.selectedBase = 0; // BS
            this.yawValue = 0.005;  // yaw
            this.pitchValue = 0.005;  // pt
            this.daValue = 0.0;    // da
            this.heightValue = 0.0;    // hi

            // Without a laser the height keeps its default of 0.0.
            if (this.activity.LaserDisto != null)
            {
                this.heightValue = this.activity.LaserDisto.LaserDistoProfile.LaserDistoSettings.Height;
            }
        }

        /// <summary>
        /// Sauvegarde des paramètres, avant la sortie 
        /// du fragment
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            // Needs the panels that OnCreateView created, so it relies on the view having been
            // built before the pause.
            this.selectedBase = this.ComboPanel.ComboComponent.SelectedItemPosition;
            this.yawValue = this.FirstDistancePanel.EditComponent.Value; 
            this.pitchValue = this.SecondDistancePanel.EditComponent.Value;
            this.daValue = this.ThirdDistancePanel.EditComponent.Value;
            this.heightValue = this.FourthDistancePanel.EditComponent.Value;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Activity is null only after the parameterless constructor. The cast throws if the
            // host is not a HiddenPointsAlignOff.
            if (this.activity == null)
            {
                this.Init((HiddenPointsAlignOff)this.Activity);
            }
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            this.view = inflater.Inflate(Resource.Layout.hiddenpointsalignoff_param, container, false);

            // Panel BS
            this.labelPanel = this.view.FindViewById<PanelLabelInput>(Resource.Id.labelView);
            // Panel yaw, pitch, height
            this.ComboPanel = this.view.FindViewById<PanelComboInput>(Resource.Id.panelSensorType);
            this.FirstDistancePanel = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelInputYaw);
            this.SecondDistancePanel = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelInputPitch);
            this.ThirdDistancePanel = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelInputDABS);
            this.FourthDistancePanel = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panelInputHeight);

            // Only the landscape layout gets a line above the combo. The portrait layout has no
            // comboSeparator, and RefreshPanels never touches it.
            if (MIRITIA.Core.Utils.IsLandscape(this.activity))
            {
                // Ajouter un trait supérieur horizontal car la liste BS est dans une cell seule dans
                // la view Landscape comme les autres Surveys
                this.comboSeparator = new ImageView(this.activity);
                this.comboSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
                this.comboSeparator.Visibility = ViewStates.Visible;
                this.ComboPanel.PanelView.AddView(this.comboSeparator);
            }

            // Each distance panel gets its own separator, kept in a field so RefreshPanels can
            // switch its drawable with the laser's connection state.
            this.firstSeparator = new ImageView(this.activity);
            this.firstSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
            this.FirstDistancePanel.PanelView.AddView(this.firstSeparator);

            this.secondSeparator = new ImageView(this.activity);
            this.secondSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
            this.SecondDistancePanel.PanelView.AddView(this.secondSeparator);

            this.thirdSeparator = new ImageView(this.activity);
            this.thirdSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
            this.ThirdDistancePanel.PanelView.AddView(this.thirdSeparator);

            this.fourthSeparator = new ImageView(this.activity);
            this.fourthSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
            this.FourthDistancePanel.PanelView.AddView(this.fourthSeparator);

            // Attribution des libellés
            this.labelPanel.Caption = this.activity.LocalizedStrings[15]; // "BS"
            // This caption must be set before RefreshPanels, which passes ComboPanel.Caption to
            // SetSpinner as the spinner's title.
            this.ComboPanel.Caption = this.activity.LocalizedStrings[34]; // Sensor type
            this.FirstDistancePanel.Caption = this.activity.LocalizedStrings[35]; // "Yaw"
            this.SecondDistancePanel.Caption = this.activity.LocalizedStrings[36]; // "Pitch"
            this.ThirdDistancePanel.Caption = this.activity.LocalizedStrings[39]; // "DABS"
            this.FourthDistancePanel.Caption = this.activity.LocalizedStrings[37]; // "Height"


            // Paramétrage communs des PanelDistanceInput
            this.FirstDistancePanel.EditComponent.DistanceType = this.document.Formatting.DistanceUnits2.LaserDistance;
            // Yaw and pitch use the small-distance precision, while DA and height use the normal
            // distance precision.
            this.FirstDistancePanel.EditComponent.DecDigits = (int)this.document.Formatting.Precision.SmallDistanceDigits;

            this.SecondDistancePanel.EditComponent.DistanceType = this.document.Formatting.DistanceUnits2.LaserDistance;
            this.SecondDistancePanel.EditComponent.DecDigits = (int)this.document.Formatting.Precision.SmallDistanceDigits;
            // Only pitch is checked against a floor of 0.0; yaw has no minimum set.
            this.SecondDistancePanel.EditComponent.MinValue = 0.0;
            this.SecondDistancePanel.EditComponent.CheckMinValue = true;

            this.ThirdDistancePanel.EditComponent.DistanceType = this.document.Formatting.DistanceUnits2.LaserDistance;
            this.ThirdDistancePanel.EditComponent.DecDigits = (int)this.document.Formatting.Precision.DistanceDigits;
            // DA and height may be left empty, unlike yaw and pitch.
            this.ThirdDistancePanel.EditComponent.AcceptBlankField = true;
            this.ThirdDistancePanel.Separator_Visibility = ViewStates.Invisible;

            this.FourthDistancePanel.EditComponent.DistanceType = this.document.Formatting.DistanceUnits2.LaserDistance;
            this.FourthDistancePanel.EditComponent.DecDigits = (int)this.document.Formatting.Precision.DistanceDigits;
            this.FourthDistancePanel.EditComponent.AcceptBlankField = true;
            // Height non visible
            this.FourthDistancePanel.Visibility = ViewStates.Gone;

            // Event click sur le comboBox sensorType
            this.ComboPanel.ComboComponent.ItemSelected += (sender, e) =>
                {
                    // The captions change with the selected base. Position 0 restores the yaw and
                    // DA captions (35, 39), position 1 shows 38 and 40, and any other position
                    // leaves them unchanged.
                    if (e.Position == 0)
                    {
                        this.FirstDistancePanel.Caption = this.activity.LocalizedStrings[35]; // Yaw
                        this.ThirdDistancePanel.Caption = this.activity.LocalizedStrings[39]; // DA/BS
                    }
                    else if (e.Position == 1)
                    {
                        this.FirstDistancePanel.Caption = this.activity.LocalizedStrings[38]; // Azimut
                        this.ThirdDistancePanel.Caption = this.activity.LocalizedStrings[40]; // DA/BS
                    }
                };

            // false keeps the saved height instead of reloading it from the instrument settings.
            this.RefreshPanels(false);

            return this.view;
        }

        //INTERFACE
        //Refresh the view according to the mode And current Instrument
        internal void RefreshPanels(bool sur_changer_de_mode)
        {
            // On a mode change the height is reloaded from the laser's settings, overwriting any
            // saved or typed height; with no laser it stays as it was.
            if (sur_changer_de_mode)
            {
                if (this.activity.LaserDisto != null)
                {
                    this.heightValue = this.activity.LaserDisto.LaserDistoProfile.LaserDistoSettings.Height;
                }
            }

            this.baseItems.Clear();
            // Each item is a localized label, " : ", the raw text of the base distance field and
            // "m". If the first base field shows "12.5", the item reads LocalizedStrings[32] + " :
            // 12.5m". The cast throws if EditComponent is not an EditText.
            this.baseItems.Add(this.activity.LocalizedStrings[32] + " : " + ((EditText)this.activity.PointsPage.FirstBaseDistance.EditComponent).Text + "m"); //BS1
            this.baseItems.Add(this.activity.LocalizedStrings[33] + " : " + ((EditText)this.activity.PointsPage.SecondBaseDistance.EditComponent).Text + "m"); //BS2
            // Remplir le combobox BS
            this.ComboPanel.ComboComponent.SetSpinner(this.ComboPanel.Caption, this.baseItems, this.selectedBase);

            // These lines write the saved fields over the controls, so edits typed since the last
            // OnPause are lost when this runs while the page is visible.
            this.FirstDistancePanel.EditComponent.Value = this.yawValue;
            this.SecondDistancePanel.EditComponent.Value = this.pitchValue;
            this.ThirdDistancePanel.EditComponent.Value = this.daValue;
            this.FourthDistancePanel.EditComponent.Value = this.heightValue;

            // A connected laser gives all four distance separators drawable 2; no laser, or a
            // disconnected one, gives drawable 3.
            if (this.activity.LaserDisto != null && this.activity.LaserDisto.IsConnected == true)
            {
                this.firstSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
                this.secondSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
                this.thirdSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);
                this.fourthSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle2);

                this.ThirdDistancePanel.Separator_Visibility = ViewStates.Visible;
                this.FourthDistancePanel.Visibility = ViewStates.Visible;
            }
            else
            {
                this.firstSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle3);
                this.secondSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle3);
                this.thirdSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle3);
                this.fourthSeparator.SetBackgroundResource(Resource.Drawable.rounded_corners_rectangle3);

                this.ThirdDistancePanel.Separator_Visibility = ViewStates.Visible;
                this.FourthDistancePanel.Visibility = ViewStates.Visible;
            }
        }

        // Reset serialized parameters in Measure after Delete instance
        internal void ResetDefaults()
        {
            // heightValue is left as it was, and RefreshPanels(false) does not reload it, so the
            // height survives a reset. The view must exist, since RefreshPanels writes into the
            // panels.
            this.selectedBase = 0; // BS
            this.yawValue = 0.005;  // yaw
            this.pitchValue = 0.005;  // pt
            this.daValue = 0.0;    // da
            this.RefreshPanels(false);
        }
    }
}
