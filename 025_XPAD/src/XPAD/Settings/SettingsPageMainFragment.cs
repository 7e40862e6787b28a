/*
 * Builds the main settings page as up to three menu panels (instruments, jobs, app) whose
 * visibility and items depend on the host activity's Mode, and sends taps on those items to other
 * pages or activities. OnCreateView reads the mode and the string arrays from the
 * SettingsActivity, and CreateMenuItemLayout turns each array into a header label plus clickable
 * items tagged with their array index. mid_Click uses the tapped item's parent panel and tag to
 * pick the action: for instruments it disconnects a device and then shows the instruments page;
 * for jobs it maps the tag to an Indicator page for the current mode; for app it opens a page or
 * another activity. OnCreateView must assign the panel fields before any click, because mid_Click
 * compares the sender's parent against them.
 */
using System;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Support;
using Android.Support.V4;
using Android.Support.V4.App;
using MIRITIA.Instruments;
using MIRITIA.Monitor;
using MIRITIA.Cloud;
using MIRITIA.Dialogs;

namespace XPAD.Settings
{
    public class SettingsPageMainFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// The panels are kept as fields so mid_Click can tell which panel a tapped item belongs
        /// to.
        /// </summary>
        internal LinearLayout InstrumentsPanel;
        internal LinearLayout JobsPanel;
        internal LinearLayout AppPanel;
        /// <summary>
        /// Supplies Mode, the menu string arrays, the Indicator pager and InstrumentsPageFragment,
        /// which are used throughout.
        /// </summary>
        SettingsActivity m_SettingsActivity;

        /// <summary>
        /// Fragments that Android recreates come through this constructor, so m_SettingsActivity
        /// stays null here.
        /// </summary>
        public SettingsPageMainFragment() : base()
        {

        }

        /// <summary>
        /// OnCreateView and the click handler both read m_SettingsActivity. When the fragment was
        /// built without it, OnCreateView takes it from the host activity.
        /// </summary>
        public SettingsPageMainFragment(SettingsActivity ma)
        {
            this.m_SettingsActivity = ma;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The 'as' cast gives null when the host activity is some other type.
            if (this.m_SettingsActivity == null)
                this.m_SettingsActivity = this.Activity as SettingsActivity;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.settings_page_main2, container, false);

            this.InstrumentsPanel = (LinearLayout)view.FindViewById(Resource.Id.linearInstrument);
            // The instruments menu is built in every mode; only its visibility depends on the
            // mode.
            CreateMenuItemLayout(this.InstrumentsPanel, this.m_SettingsActivity.MenusInstruments);
            if (this.m_SettingsActivity.Mode == AppModes.Full || this.m_SettingsActivity.Mode == AppModes.Collaborative)
            {
                this.InstrumentsPanel.Visibility = ViewStates.Visible;
            }
            else
            {
                this.InstrumentsPanel.Visibility = ViewStates.Gone;
            }
            //----------------------------------------------------------
            this.AppPanel = (LinearLayout)view.FindViewById(Resource.Id.linearApp);
            this.CreateMenuItemLayout(this.AppPanel, this.m_SettingsActivity.MenusApp);
            if (this.m_SettingsActivity.Mode == AppModes.Full)
            {
                this.AppPanel.Visibility = ViewStates.Visible;
            }
            else
            {
                // Invisible keeps the panel's layout space, unlike the Gone used for the other
                // panels.
                this.AppPanel.Visibility = ViewStates.Invisible;
            }
            //----------------------------------------------------------
            this.JobsPanel = (LinearLayout)view.FindViewById(Resource.Id.linearConn);
            // The jobs panel needs an open document with a non-empty file path; otherwise it is
            // hidden and none of its items are built.
            if (MainActivity.AppActivity.Document != null)
            {
                if (MainActivity.AppActivity.Document.FilePath.Length > 0)
                {
                    // Any mode not listed here hides the panel.
                    if (this.m_SettingsActivity.Mode == AppModes.Full || this.m_SettingsActivity.Mode == AppModes.Collaborative || this.m_SettingsActivity.Mode == AppModes.Navigation || this.m_SettingsActivity.Mode == AppModes.Simple || this.m_SettingsActivity.Mode == AppModes.NoCollimation || this.m_SettingsActivity.Mode == AppModes.Demo)
                    {
                        this.JobsPanel.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        this.JobsPanel.Visibility = ViewStates.Gone;
                    }

                    // Each mode fills the panel from a different array, and mid_Click maps item
                    // tags to pages separately for each of these modes.
                    if (this.m_SettingsActivity.Mode == AppModes.Full)
                    {
                        this.CreateMenuItemLayout(this.JobsPanel, this.m_SettingsActivity.MenusJob);
                    }
                    else if (this.m_SettingsActivity.Mode == AppModes.Collaborative)
                    {
                        this.CreateMenuItemLayout(this.JobsPanel, this.m_SettingsActivity.MenusJobGPSSettings);
                    }
                    else if (this.m_SettingsActivity.Mode == AppModes.Simple)
                    {
                        this.CreateMenuItemLayout(this.JobsPanel, this.m_SettingsActivity.MenusJobTPSSettings);
                    }
                    else if (this.m_SettingsActivity.Mode == AppModes.NoCollimation)
                    {
                        this.CreateMenuItemLayout(this.JobsPanel, this.m_SettingsActivity.MenusJobGPSStakeout);
                    }
                    else if (this.m_SettingsActivity.Mode == AppModes.Demo)
                    {
                        this.CreateMenuItemLayout(this.JobsPanel, this.m_SettingsActivity.MenusJobTPSStakeout);
                    }
                    else if (this.m_SettingsActivity.Mode == AppModes.Navigation)
                    {
                        this.CreateMenuItemLayout(this.JobsPanel, this.m_SettingsActivity.MenusXLive);
                    }

                    // The null check covers a layout without this view; outside the five listed
                    // modes it keeps whatever visibility the layout gives it.
                    LinearLayout xlive = (LinearLayout)view.FindViewById(Resource.Id.linearXLive);
                    if (xlive != null && (this.m_SettingsActivity.Mode == AppModes.Full || this.m_SettingsActivity.Mode == AppModes.Collaborative || this.m_SettingsActivity.Mode == AppModes.Simple || this.m_SettingsActivity.Mode == AppModes.NoCollimation || this.m_SettingsActivity.Mode == AppModes.Demo))
                    {
                        xlive.Visibility = ViewStates.Visible;
                    }

                }
                else
                {

                    this.JobsPanel.Visibility = ViewStates.Gone;
                }

            }
            else
            {
                this.JobsPanel.Visibility = ViewStates.Gone;

            }
            return view;

        }
        private void CreateMenuItemLayout(LinearLayout parent, string[] Items)
        {

            // Element 0 is a header and the rest are items; for example, {"Header","A","B","C"}
            // gives one label, items tagged 1, 2 and 3, and separators after items 1 and 2.
            for (int i = 0; i < Items.Length; i++)
            {
                if (i == 0)
                {
                    MIRITIA.Components.UI.PanelLabelInput labelInst = new MIRITIA.Components.UI.PanelLabelInput(this.m_SettingsActivity);
                    labelInst.SetCaptionTextAppearance(this.m_SettingsActivity, Resource.Style.textDialog);
                    labelInst.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.buttongrey));
                    labelInst.Caption = Items[i];
                    LinearLayout.LayoutParams layoutITE = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    labelInst.LayoutParameters = layoutITE;
                    labelInst.SetCenteredCaption();

                    parent.AddView(labelInst);

                }
                else
                {
                    MIRITIA.Components.UI.MenuItem mid = new MIRITIA.Components.UI.MenuItem(this.m_SettingsActivity);
                    mid.Text = Items[i];
                    // mid_Click reads this index back as the position, so clickable positions
                    // start at 1; the header has no tag and no click handler.
                    mid.Tag = i;
                    mid.MenuIcon.Visibility = ViewStates.Gone;
                    LinearLayout.LayoutParams laybndeCal = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, Resources.GetDimensionPixelSize(Resource.Dimension.labelNormal));
                    mid.SetVerticalGravity(GravityFlags.CenterVertical);
                    mid.LayoutParameters = laybndeCal;
                    // Every item in every panel shares this one handler.
                    mid.Click += mid_Click;
                    mid.SetTextApparance(Surveying.ResourceIds.GetInt(122062));
                    mid.SetBackgroundResource(Surveying.ResourceIds.GetInt(122066));
                    parent.AddView(mid);
                    //Separetor 
                    if ((i > 0) && (i < Items.Length - 1))
                    {
                        MIRITIA.Components.UI.Separator sep = new MIRITIA.Components.UI.Separator(this.m_SettingsActivity, MIRITIA.Components.UI.Separator.SeparatorOriantation.orizontal, Surveying.ResourceIds.GetInt(122082), Resources.GetColor(Resource.Color.Default_Separator_Color), Surveying.ResourceIds.GetInt(122090));
                        // The string tag marks separators as different from menu items, whose tags
                        // are integers.
                        sep.Tag = "end";
                        parent.AddView(sep);

                    }
                }
            }
        }

        /// <summary>
        /// Only position 1 is remapped: to 2 when feature eleven is licensed, else to 3 when
        /// feature twelve is, else it stays 1. Every other position is returned unchanged, so 2
        /// stays 2.
        /// </summary>
        private int GetRealConnType(int pos)
        {
            if (pos == 1)
            {
                if (Surveying.LicenseManager.IsFeatureEleven())
                    pos = 2;
                else if (Surveying.LicenseManager.IsFeatureTwelve())
                    pos = 3;
            }
            return pos;
        }

        void mid_Click(object sender, EventArgs e)
        {
            MIRITIA.Components.UI.MenuItem m = (MIRITIA.Components.UI.MenuItem)sender;
            int pos = (int)m.Tag;
            Intent newAct = (Intent)null;
            // This comparison works because CreateMenuItemLayout adds each item directly to its
            // panel.
            if (m.Parent == this.InstrumentsPanel)
            {
                pos = this.GetRealConnType(pos);
                switch (pos)
                {
                    case 1:
                        // The page switch happens in the callback, after the disconnect reports
                        // back; the done flag is not checked.
                        MainActivity.AppActivity.DisconnectDevice(this.m_SettingsActivity, delegate (bool done)
                        {
                            // The settings type is set before the page is shown, so the
                            // instruments page opens for the matching kind of device.
                            this.m_SettingsActivity.InstrumentsPageFragment.InstrumentSettingsType = InstrumentSettingsType.INSTRUMENTS;
                            this.m_SettingsActivity.Indicator.SetCurrentItem(SettingsActivity.PAGE_INSTRUMENTS);
                        });
                        break;
                    case 2:
                        // The license is checked again here, so without feature eleven this
                        // position does nothing.
                        if (Surveying.LicenseManager.IsFeatureEleven())
                        {
                            MainActivity.AppActivity.DisconnectESounder();
                            this.m_SettingsActivity.InstrumentsPageFragment.InstrumentSettingsType = InstrumentSettingsType.PHSOMETER;
                            this.m_SettingsActivity.Indicator.SetCurrentItem(SettingsActivity.PAGE_INSTRUMENTS);
                        }
                        break;
                    case 3: //external Locator
                        if (Surveying.LicenseManager.IsFeatureTwelve())
                        {

                            MainActivity.AppActivity.DisconnectLocator(true);
                            this.m_SettingsActivity.InstrumentsPageFragment.InstrumentSettingsType = InstrumentSettingsType.EXTERNALLOCATOR;
                            this.m_SettingsActivity.Indicator.SetCurrentItem(SettingsActivity.PAGE_INSTRUMENTS);
                        }
                        break;
                }
            }
            else if (m.Parent == this.JobsPanel)
            {
                // Each mode maps the item's tag to an Indicator page; for example, in Full mode
                // tag 2 becomes page 6. Tags that no branch lists reach SetCurrentItem unchanged,
                // as with tags 3 and 4 in Full mode.
                if (this.m_SettingsActivity.Mode == AppModes.Full)
                {
                    if (pos == 1)
                        pos = 5;
                    else if (pos == 2)
                        pos = 6;
                    else if (pos == 3)
                        pos = 3;
                    else if (pos == 4)
                        pos = 4;
                }
                else if (this.m_SettingsActivity.Mode == AppModes.Collaborative)
                {
                    if (pos == 1)
                        pos = 7;
                    else if (pos == 2)
                        pos = 6;
                }
                else if (this.m_SettingsActivity.Mode == AppModes.Simple)
                {
                    if (pos == 1)
                        pos = 8;
                    else if (pos == 2)
                        pos = 4;
                    else if (pos == 3)
                        pos = 1;
                }
                else if (this.m_SettingsActivity.Mode == AppModes.NoCollimation)
                {
                    if (pos == 1)
                        pos = 12;
                    else if (pos == 2)
                        pos = 5;
                    else if (pos == 3)
                        pos = 2;
                }
                else if (this.m_SettingsActivity.Mode == AppModes.Demo)
                {
                    if (pos == 1)
                        pos = 14;
                    else if (pos == 2)
                        pos = 4;
                    else if (pos == 3)
                        pos = 3;
                }
                // This check sits outside the else-if chain, but no earlier branch handles
                // Navigation, so only one mapping applies to a tag.
                if (this.m_SettingsActivity.Mode == AppModes.Navigation)
                {
                    if (pos == 1)
                        pos = 16;
                    else if (pos == 2)
                        pos = 17;
                    else if (pos == 3)
                        pos = 18;
                }
                // The Indicator also shows the instruments page at 1 and app options at 22, so job
                // page numbers must not clash with them.
                this.m_SettingsActivity.Indicator.SetCurrentItem(pos);

            }
            else if (m.Parent == this.AppPanel)
            {
                switch (pos)
                {
                    case 1:
                        // Page 22 holds the app options.
                        this.m_SettingsActivity.Indicator.SetCurrentItem(22);
                        break;
                    case 2:
                        // When a password is set, the commands manager opens only after the prompt
                        // returns Ok with a password that CheckPassword accepts.
                        if (MainActivity.AppActivity.MenuCommandsManager.PasswordExists)
                        {
                            MIRITIA.Messages.MessagePrompt_Password(this.m_SettingsActivity, this.m_SettingsActivity.Strings[1079],this.m_SettingsActivity.Strings[531], (t, s) =>
                                {
                                    // Any other button closes the prompt and does nothing more.
                                    if (t == MIRITIA.Messages.DialogButton.Ok)
                                    {
                                        if (MainActivity.AppActivity.MenuCommandsManager.CheckPassword(s))
                                        {
                                            Intent intent1 = new Intent(this.m_SettingsActivity, typeof(MenuCommandsManager));
                                            this.m_SettingsActivity.StartActivity(intent1);
                                        }
                                        else
                                        {
                                            // A rejected password shows a warning, and the
                                            // commands manager stays closed.
                                            MIRITIA.Messages.MessageWarningOK(this.m_SettingsActivity, this.m_SettingsActivity.Strings[573],this.m_SettingsActivity.Strings[5961]);

                                        }
                                    }
                                });
                        }
                        else
                        {
                            // With no password set, the commands manager activity opens at once.
                            newAct = new Intent(this.m_SettingsActivity, typeof(MenuCommandsManager));
                            this.m_SettingsActivity.StartActivity(newAct);
                        }
                        break;
                    case 3:
                        // Opens the report settings activity, with no mode or password check.
                        newAct = new Intent(this.m_SettingsActivity, typeof(XPAD.Report.ReportSettings));
                        this.m_SettingsActivity.StartActivity(newAct);
                        break;
                }
            }
        }
    }
}
