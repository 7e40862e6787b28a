/*
 * Builds the license page of an AboutActivity. It inflates a layout, binds four fixed panels from
 * it, and appends one panel per feature to an options container. Some feature panels are always
 * added, one only for the Italian language, and the rest only when a LicenseManager check passes.
 * OnCreateView constructs the panels once and then calls RefreshTexts, which fills in license
 * info, product code, license type and expiry date, and marks each feature panel active or
 * inactive through ShowOptionState. The panel fields are the shared state: RefreshTexts reads
 * them, so OnCreateView must have run first, and it skips optional panels that were left null.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using XPAD.Misc;


namespace Surveying
{
    public class AboutFragment : Android.Support.V4.App.Fragment
    {
        
        /// <summary>
        /// Holds the view inflated by the most recent OnCreateView call, the same object that call
        /// returns to the framework.
        /// </summary>
        public Android.Views.View RootView;
		
        
        /// <summary>
        /// Hides the base Fragment.Activity member with the concrete AboutActivity type, so
        /// LocalStrings can be read without a cast. It is assigned in the one-argument
        /// constructor, or from the hosting activity when the view is created.
        /// </summary>
        internal new XPAD.Misc.AboutActivity Activity;

        
        /// <summary>
        /// Container taken from the inflated layout. Feature panels are appended to it in the order
        /// they are created, which is the order they appear on screen. While it is still null, the
        /// panel setup in OnCreateView has not run yet.
        /// </summary>
        private Android.Widget.LinearLayout optionsLayout;

        
        /// <summary>
        /// The license info, product code, license type and expiry panels are looked up in the
        /// inflated layout rather than created in code, and RefreshTexts writes their values.
        /// </summary>
        private MIRITIA.Components.UI.PanelTextInput licenseInfoPanel;

        
        private MIRITIA.Components.UI.PanelTextInput productCodePanel;

        
        private MIRITIA.Components.UI.PanelTextInput licenseTypePanel;

        
        private MIRITIA.Components.UI.PanelTextInput expiryDatePanel;

        
        /// <summary>
        /// The featureOne, Two, Five, Seventeen and Four panels always exist once setup has run, so
        /// RefreshTexts uses them without null checks.
        /// </summary>
        private MIRITIA.Components.UI.PanelTextInput featureOnePanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureTwoPanel;

        
        /// <summary>
        /// Created only when the application language is Italian at setup time. Otherwise it stays
        /// null and RefreshTexts skips it.
        /// </summary>
        private MIRITIA.Components.UI.PanelTextInput featureThreePanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureFourPanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureFivePanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureSeventeenPanel;

        
        /// <summary>
        /// This panel and the remaining optional ones (nine, ten, eleven, twelve, fourteen, six and
        /// eighteen) are created only when their LicenseManager check returns true during setup,
        /// and are set to null otherwise.
        /// </summary>
        private MIRITIA.Components.UI.PanelTextInput featureEightPanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureNinePanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureTenPanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureElevenPanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureTwelvePanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureFourteenPanel;

        
        private MIRITIA.Components.UI.PanelTextInput featureSixPanel;

        
		private MIRITIA.Components.UI.PanelTextInput featureEighteenPanel;

        
        /// <summary>
        /// Leaves Activity null; OnCreateView then takes it from the hosting activity.
        /// </summary>
        public AboutFragment()
        {
        }
        
        /// <summary>
        /// Activity is assigned here. OnCreateView, RefreshTexts and ShowOptionState all read
        /// it, so a fragment made with the parameterless constructor takes it from the hosting
        /// activity when its view is created.
        /// </summary>
        public AboutFragment(XPAD.Misc.AboutActivity activity)
        {
            this.Activity = activity;
        }
        
        /// <summary>
        /// Inflates the layout on every call, but builds and configures the panels only while
        /// optionsLayout is null, that is, on the first call for this instance. On later calls the
        /// panel fields keep referring to the views from the first inflation, and RefreshTexts is
        /// not run from here.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The host must be an AboutActivity. Otherwise the as cast yields null and the first
            // LocalStrings lookup below throws NullReferenceException.
            if (this.Activity == null)
            {
                this.Activity = base.Activity as XPAD.Misc.AboutActivity;
            }
			// Both the layout id and the attachToRoot argument of Inflate come from ResourceIds;
			// attachToRoot is true only when its value is nonzero.
			this.RootView = inflater.Inflate(ResourceIds.GetInt(164787), container, ResourceIds.GetInt(164791) != 0);
			if ((this.optionsLayout == null))
			{
				this.optionsLayout = this.RootView.FindViewById <Android.Widget.LinearLayout>(ResourceIds.GetInt(164795));
                // Each fixed panel is found by id and cast directly. A missing id gives null, so
                // the Caption assignment on the next line throws NullReferenceException; a view of
                // another type throws InvalidCastException here.
                this.licenseInfoPanel = (MIRITIA.Components.UI.PanelTextInput)RootView.FindViewById(ResourceIds.GetInt(164799));
                // Captions are read from the activity's LocalStrings using an index taken from
                // ResourceIds. The Enabled flag that follows is true only when its ResourceIds
                // value is nonzero.
                this.licenseInfoPanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164803)];
                this.licenseInfoPanel.Enabled = ResourceIds.GetInt(164807) != 0;
                this.productCodePanel = (MIRITIA.Components.UI.PanelTextInput)RootView.FindViewById(ResourceIds.GetInt(164811));
                this.productCodePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164815)];
                this.productCodePanel.Enabled = ResourceIds.GetInt(164819) != 0;
                this.licenseTypePanel = (MIRITIA.Components.UI.PanelTextInput)RootView.FindViewById(ResourceIds.GetInt(164823));
                this.licenseTypePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164827)];
                this.licenseTypePanel.Enabled = ResourceIds.GetInt(164831) != 0;
                this.expiryDatePanel = (MIRITIA.Components.UI.PanelTextInput)RootView.FindViewById(ResourceIds.GetInt(164835));
                this.expiryDatePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164839)];
                this.expiryDatePanel.Enabled = ResourceIds.GetInt(164843) != 0;

                // Every feature panel follows the same steps: create it with the activity as
                // context; set the caption, the caption text appearance, the edit text appearance,
                // the edit gravity, the edit field's layout weight and the enabled state; then
                // append it. The weight step casts LayoutParameters to LinearLayout.LayoutParams,
                // so the edit field must already carry parameters of that type or the cast throws.
                this.featureOnePanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                this.featureOnePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164847)];
                this.featureOnePanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(164851));
                this.featureOnePanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(164855));
                this.featureOnePanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(164859);
                ((Android.Widget.LinearLayout.LayoutParams)this.featureOnePanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(164863);
                this.featureOnePanel.Enabled = ResourceIds.GetInt(164867) != 0;
                this.optionsLayout.AddView(this.featureOnePanel);

                this.featureTwoPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                this.featureTwoPanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164871)];
                this.featureTwoPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(164875));
                this.featureTwoPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(164879));
                this.featureTwoPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(164883);
                ((Android.Widget.LinearLayout.LayoutParams)this.featureTwoPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(164887);
                this.featureTwoPanel.Enabled = ResourceIds.GetInt(164891) != 0;
                this.optionsLayout.AddView(this.featureTwoPanel);

                this.featureFivePanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                this.featureFivePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164895)];
                this.featureFivePanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(164899));
                this.featureFivePanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(164903));
                this.featureFivePanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(164907);
                ((Android.Widget.LinearLayout.LayoutParams)this.featureFivePanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(164911);
                this.featureFivePanel.Enabled = ResourceIds.GetInt(164915) != 0;
                this.optionsLayout.AddView(this.featureFivePanel);

                this.featureSeventeenPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                // Unlike the panels before it, this caption comes from StringTable rather than
                // LocalStrings. The featureSix and featureEighteen captions are read the same way.
                this.featureSeventeenPanel.Caption = StringTable.GetString2(32636);
                this.featureSeventeenPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(164919));
                this.featureSeventeenPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(164923));
                this.featureSeventeenPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(164927);
                ((Android.Widget.LinearLayout.LayoutParams)this.featureSeventeenPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(164931);
                this.featureSeventeenPanel.Enabled = ResourceIds.GetInt(164935) != 0;
                this.optionsLayout.AddView(this.featureSeventeenPanel);

                // The language is checked once, during setup, and the panel is then placed between
                // featureSeventeen and featureFour. A later language change does not add or remove
                // it on this instance.
                if(XPAD.Settings.ApplicationSettings.GetLanguage(this.Activity) == MIRITIA.LanguageManager.LANGUAGE_ITALIAN)
                {
                    this.featureThreePanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureThreePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164939)];
                    this.featureThreePanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(164943));
                    this.featureThreePanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(164947));
                    this.featureThreePanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(164951);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureThreePanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(164955);
                    this.featureThreePanel.Enabled = ResourceIds.GetInt(164959) != 0;
                    this.optionsLayout.AddView(this.featureThreePanel);
                }

                this.featureFourPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                this.featureFourPanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164963)];
                this.featureFourPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(164967));
                this.featureFourPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(164971));
                this.featureFourPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(164975);
                ((Android.Widget.LinearLayout.LayoutParams)this.featureFourPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(164979);
                this.featureFourPanel.Enabled = ResourceIds.GetInt(164983) != 0;
                this.optionsLayout.AddView(this.featureFourPanel);

                // Reset to null before the check, so that when the feature is off, RefreshTexts
                // finds no panel and skips it.
                this.featureEightPanel = null;
                if(LicenseManager.IsFeatureEight())
                {
                    this.featureEightPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureEightPanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(164987)];
                    this.featureEightPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(164991));
                    this.featureEightPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(164995));
                    this.featureEightPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(164999);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureEightPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165003);
                    this.featureEightPanel.Enabled = ResourceIds.GetInt(165007) != 0;
                    this.optionsLayout.AddView(this.featureEightPanel);
                }

                this.featureNinePanel = null;
                if(LicenseManager.IsFeatureNine())
                {
                    this.featureNinePanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureNinePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(165011)];
                    this.featureNinePanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(165015));
                    this.featureNinePanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(165019));
                    this.featureNinePanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(165023);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureNinePanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165027);
                    this.featureNinePanel.Enabled = ResourceIds.GetInt(165031) != 0;
                    this.optionsLayout.AddView(this.featureNinePanel);
                }

                this.featureTenPanel = null;
                if(LicenseManager.IsFeatureTen())
                {
                    this.featureTenPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureTenPanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(165035)];
                    this.featureTenPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(165039));
                    this.featureTenPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(165043));
                    this.featureTenPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(165047);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureTenPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165051);
                    this.featureTenPanel.Enabled = ResourceIds.GetInt(165055) != 0;
                    this.optionsLayout.AddView(this.featureTenPanel);
                }

                this.featureElevenPanel = null;
                if(LicenseManager.IsFeatureEleven())
                {
                    this.featureElevenPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureElevenPanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(165059)];
                    this.featureElevenPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(165063));
                    this.featureElevenPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(165067));
                    this.featureElevenPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(165071);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureElevenPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165075);
                    this.featureElevenPanel.Enabled = ResourceIds.GetInt(165079) != 0;
                    this.optionsLayout.AddView(this.featureElevenPanel);
                }

                this.featureTwelvePanel = null;
                if(LicenseManager.IsFeatureTwelve())
                {
                    this.featureTwelvePanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureTwelvePanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(165083)];
                    this.featureTwelvePanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(165087));
                    this.featureTwelvePanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(165091));
                    this.featureTwelvePanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(165095);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureTwelvePanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165099);
                    this.featureTwelvePanel.Enabled = ResourceIds.GetInt(165103) != 0;
                    this.optionsLayout.AddView(this.featureTwelvePanel);
                }

                this.featureFourteenPanel = null;
                if(LicenseManager.IsFeatureFourteen())
                {
                    this.featureFourteenPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureFourteenPanel.Caption = this.Activity.LocalStrings[ResourceIds.GetInt(165107)];
                    this.featureFourteenPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(165111));
                    this.featureFourteenPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(165115));
                    this.featureFourteenPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(165119);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureFourteenPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165123);
                    this.featureFourteenPanel.Enabled = ResourceIds.GetInt(165127) != 0;
                    this.optionsLayout.AddView(this.featureFourteenPanel);
                }

                this.featureSixPanel = null;
                if(LicenseManager.IsFeatureSix())
                {
                    this.featureSixPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureSixPanel.Caption = StringTable.GetString2(32649);
                    this.featureSixPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(165131));
                    this.featureSixPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(165135));
                    this.featureSixPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(165139);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureSixPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165143);
                    this.featureSixPanel.Enabled = ResourceIds.GetInt(165147) != 0;
                    this.optionsLayout.AddView(this.featureSixPanel);
                }

                this.featureEighteenPanel = null;
                // The last optional panel. When every check passes, the options layout ends with
                // featureFour, Eight, Nine, Ten, Eleven, Twelve, Fourteen, Six and Eighteen, in
                // that order.
                if (LicenseManager.IsFeatureEighteen())
                {
                    this.featureEighteenPanel = new MIRITIA.Components.UI.PanelTextInput(this.Activity);
                    this.featureEighteenPanel.Caption = StringTable.GetString2(32658);
                    this.featureEighteenPanel.SetCaptionTextAppearance(this.Activity, ResourceIds.GetInt(165151));
                    this.featureEighteenPanel.EditComponent.SetTextAppearance(this.Activity, ResourceIds.GetInt(165155));
                    this.featureEighteenPanel.EditComponent.Gravity = (Android.Views.GravityFlags)ResourceIds.GetInt(165159);
                    ((Android.Widget.LinearLayout.LayoutParams)this.featureEighteenPanel.EditComponent.LayoutParameters).Weight = ResourceIds.GetSingle(165163);
                    this.featureEighteenPanel.Enabled = ResourceIds.GetInt(165167) != 0;
                    this.optionsLayout.AddView(this.featureEighteenPanel);
                }

                // Runs only after every panel field has been assigned or nulled, because
                // RefreshTexts reads all of them.
                this.RefreshTexts();
			}
            // Returned whether or not panel setup ran on this call.
            return this.RootView;
        }
        
        /// <summary>
        /// Writes the current license state into the panels and overwrites every text it touches,
        /// so being public it can be re-run to pick up new LicenseManager answers. It dereferences
        /// the fixed and always-present panels directly, so calling it before OnCreateView has
        /// built them throws NullReferenceException.
        /// </summary>
        public void RefreshTexts()
        {
			((Android.Widget.TextView)this.licenseInfoPanel.EditComponent).Text = LicenseManager.GetLicenseInfo();
            ((Android.Widget.TextView)this.productCodePanel.EditComponent).Text = LicenseManager.GetProductCode();

			// The first matching check wins: feature seven, then feature sixteen, then an expiry
			// date, then a fallback string. For example, with IsFeatureSeven false,
			// IsFeatureSixteen true and HasExpiryDate true, the second string is shown, and the
			// expiry date has no effect on the type text.
			if (LicenseManager.IsFeatureSeven())
			{
                ((Android.Widget.TextView)this.licenseTypePanel.EditComponent).Text = this.Activity.LocalStrings[ResourceIds.GetInt(165171)];
            }
			else if (LicenseManager.IsFeatureSixteen())
			{
                ((Android.Widget.TextView)this.licenseTypePanel.EditComponent).Text = this.Activity.LocalStrings[ResourceIds.GetInt(165175)];
            }
			else if (LicenseManager.HasExpiryDate())
			{
                ((Android.Widget.TextView)this.licenseTypePanel.EditComponent).Text = this.Activity.LocalStrings[ResourceIds.GetInt(165179)];
            }
			else
			{
                ((Android.Widget.TextView)this.licenseTypePanel.EditComponent).Text = this.Activity.LocalStrings[ResourceIds.GetInt(165183)];
            }
			
			// Only when a date exists is the expiry row filled, with its visibility and separator
			// set from ResourceIds, and the license type separator adjusted. Otherwise only the
			// expiry panel's visibility is set, and the license type separator keeps whatever
			// state it had.
			if(LicenseManager.HasExpiryDate())
			{
                this.licenseTypePanel.Separator_Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(165187);
				((Android.Widget.TextView)this.expiryDatePanel.EditComponent).Text = MIRITIA.Core.Common.DateToStringShort(LicenseManager.GetExpiryDate());
                this.expiryDatePanel.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(165191);
				this.expiryDatePanel.Separator_Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(165195);
			}
			else
			{
                this.expiryDatePanel.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(165199);
            }

            // Entries are read at the LicenseManager feature indices, so the array must be long
            // enough for every index used below. FeatureThree is read only when its panel exists.
            int[] c = LicenseManager.GetFeatureFlags();

            // These always-present panels show active when their array entry is strictly greater
            // than a threshold read from ResourceIds. With a threshold of 0, an entry of 1 shows
            // active and an entry of 0 shows inactive; with a threshold of 2, an entry of 2 still
            // shows inactive.
            this.ShowOptionState(this.featureOnePanel, (c[LicenseManager.FeatureOne] > ResourceIds.GetInt(165203)));
            this.ShowOptionState(this.featureTwoPanel, (c[LicenseManager.FeatureTwo] > ResourceIds.GetInt(165207)));
            this.ShowOptionState(this.featureFivePanel, (c[LicenseManager.FeatureFive] > ResourceIds.GetInt(165211)));
            this.ShowOptionState(this.featureSeventeenPanel, (c[LicenseManager.FeatureSeventeen] > ResourceIds.GetInt(165215)));
            // featureThreePanel exists only for the Italian language, hence the guard before its
            // array entry is read.
            if (this.featureThreePanel != null) { this.ShowOptionState(this.featureThreePanel, (c[LicenseManager.FeatureThree] > ResourceIds.GetInt(165219))); }
            this.ShowOptionState(this.featureFourPanel, (c[LicenseManager.FeatureFour] > ResourceIds.GetInt(165223)));
            // Optional panels use their LicenseManager check rather than the array. A panel that
            // exists here was created when that check returned true, so it shows inactive only if
            // the check now returns false.
            if (this.featureEightPanel != null) { this.ShowOptionState(this.featureEightPanel, LicenseManager.IsFeatureEight()); }
            if (this.featureNinePanel != null) { this.ShowOptionState(this.featureNinePanel, LicenseManager.IsFeatureNine()); }
            if (this.featureTenPanel != null) { this.ShowOptionState(this.featureTenPanel, LicenseManager.IsFeatureTen()); }
            if (this.featureElevenPanel != null) { this.ShowOptionState(this.featureElevenPanel, LicenseManager.IsFeatureEleven()); }
            if (this.featureTwelvePanel != null) { this.ShowOptionState(this.featureTwelvePanel, LicenseManager.IsFeatureTwelve()); }
            if (this.featureFourteenPanel != null) { this.ShowOptionState(this.featureFourteenPanel, LicenseManager.IsFeatureFourteen()); }
            if (this.featureSixPanel != null) { this.ShowOptionState(this.featureSixPanel, LicenseManager.IsFeatureSix()); }
            if (this.featureEighteenPanel != null) { this.ShowOptionState(this.featureEighteenPanel, LicenseManager.IsFeatureEighteen()); }
        }

        /// <summary>
        /// Sets the panel's edit text to one of two LocalStrings entries and colours it dark green
        /// when active and red when not. It reads this.Activity, so that field must be set before
        /// any call.
        /// </summary>
        private void ShowOptionState(MIRITIA.Components.UI.PanelTextInput panel, bool isActive)
        {
            if (isActive)
            {
                ((Android.Widget.TextView)panel.EditComponent).Text = Activity.LocalStrings[ResourceIds.GetInt(165227)];
                ((Android.Widget.TextView)panel.EditComponent).SetTextColor(Android.Graphics.Color.DarkGreen);
            }
            else
            {
                ((Android.Widget.TextView)panel.EditComponent).Text = Activity.LocalStrings[ResourceIds.GetInt(165231)];
                ((Android.Widget.TextView)panel.EditComponent).SetTextColor(Android.Graphics.Color.Red);
            }
        }
    }
}
