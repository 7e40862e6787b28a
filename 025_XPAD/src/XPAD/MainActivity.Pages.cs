/*
 * Handles the back-button exit flow, rebuilds the page pager and bottom bar, and fills the menu
 * and page item lists from the loaded instrument profile, licence checks and command enabling.
 * Pressing back opens a dialog, and the dialog's callback decides whether instruments are switched
 * off and the activity is finished. The Build methods share the list fields and the
 * instrumentProfile that LoadMainProfile reloads. InitializeMenus must run before them, because it
 * creates the lists they clear and the MenuCommandsManager that the Enabled queries use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Support.V4.View;
using XPAD.Misc;
using XPAD.Settings;

using Surveying;
using MIRITIA;

using StakeoutPoint = System.Object;
using MIRITIA.Core;

namespace XPAD
{
    public partial class MainActivity : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// GPS is checked before TPS, so when both are connected and can be switched off, only the
        /// GPS dialog is shown. If neither qualifies, a plain yes/no confirmation is shown instead.
        /// Nothing is finished here; the outcome comes later through the callbacks.
        /// </summary>
        public override void OnBackPressed()
        {
            if (Gps != null && Gps.IsConnected && Gps.SupportSwitchOFF)
            {
                // Each QuickAction pairs a title with a long id, and HandleExitChoice compares
                // that id with the value it receives.
                List<MIRITIA.Components.UI.QuickAction> items = new List<MIRITIA.Components.UI.QuickAction>();
                items.Add(new MIRITIA.Components.UI.QuickAction(languageStrings[ResourceIds.GetInt(60508)], (long)ResourceIds.GetInt(60512)));
                items.Add(new MIRITIA.Components.UI.QuickAction(languageStrings[ResourceIds.GetInt(60516)], (long)ResourceIds.GetInt(60520)));
                // The two flags and the pixel size come from ResourceIds, and HandleExitChoice
                // receives the chosen item's result.
                MIRITIA.Components.UI.Dialogs.DialogMenuList(this, languageStrings[ResourceIds.GetInt(60524)], items, ResourceIds.GetInt(60528) != 0, ResourceIds.GetInt(60532) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(60536)), this.HandleExitChoice);
            }
            else if (TpsInstrument != null && TpsInstrument.IsConnected && TpsInstrument.SupportSwitchOFF)
            {
                List<MIRITIA.Components.UI.QuickAction> items = new List<MIRITIA.Components.UI.QuickAction>();
                items.Add(new MIRITIA.Components.UI.QuickAction(languageStrings[ResourceIds.GetInt(60540)], (long)ResourceIds.GetInt(60544)));
                items.Add(new MIRITIA.Components.UI.QuickAction(languageStrings[ResourceIds.GetInt(60548)], (long)ResourceIds.GetInt(60552)));
                MIRITIA.Components.UI.Dialogs.DialogMenuList(this, languageStrings[ResourceIds.GetInt(60556)], items, ResourceIds.GetInt(60560) != 0, ResourceIds.GetInt(60564) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(60568)), this.HandleExitChoice);
            }
            else
            {
                // This path runs when no connected instrument supports switch-off, so the user can
                // only confirm or cancel the exit.
                MIRITIA.Messages.MessageWarningYesNo(this, APP_NAME, languageStrings[ResourceIds.GetInt(60572)], this.HandleExitConfirmed);
            }
        }

        /// <summary>
        /// Only two result values act. Any other result, such as dismissing the dialog, leaves the
        /// activity running.
        /// </summary>
        private void HandleExitChoice(int result)
        {
            if (result == ResourceIds.GetInt(60804))
            {
                // The smart pole is disconnected before either instrument is powered down,
                // whichever dialog offered the choice.
                SmartPoleManager.DisconnectInstrument();
                // The conditions are checked again because the dialog was asynchronous. Both
                // instruments are handled, even though the dialog was built for only one of them.
                if (Gps != null && Gps.IsConnected && Gps.SupportSwitchOFF)
                {
                    // BeforeCloseConnection is called ahead of SwitchOFF on the GPS.
                    Gps.BeforeCloseConnection();
                    Gps.SwitchOFF();
                }
                // Connection and switch-off support are tested separately for the TPS, so a
                // connected instrument without switch-off support is left untouched.
                if (TpsInstrument != null && TpsInstrument.IsConnected)
                {
                    if (TpsInstrument.SupportSwitchOFF)
                    {
                        TpsInstrument.SwitchOFF();
                    }
                }
                // Finish comes only after the power-off calls have been made.
                this.Finish();
            }
            else if (result == ResourceIds.GetInt(60808))
            {
                // This choice closes the app without disconnecting the smart pole or switching
                // anything off.
                this.Finish();
            }
        }

        /// <summary>
        /// Only the matching button acts. IsRunning is set from a resource flag before Finish, so
        /// other code reading it sees the new value while the activity closes.
        /// </summary>
        private void HandleExitConfirmed(MIRITIA.Messages.DialogButton result)
        {
            if ((int)result == ResourceIds.GetInt(60812))
            {
                IsRunning = ResourceIds.GetInt(60816) != 0;
                this.Finish();
            }
        }


        /// <summary>
        /// Starts DevBatteryActivity with no extras and leaves this activity on the back stack.
        /// </summary>
        private void OpenBatteryActivity()
        {
            Intent intent = new Intent(this, typeof(DevBatteryActivity));
            this.StartActivity(intent);
        }


        /// <summary>
        /// When bUpdateGpsPage is true, the shared GpsPagerAdapter is refilled. It gets
        /// PagesGPSBase for one instrument type and Pages for any other type or a null profile.
        /// When false, the default adapter is attached instead.
        /// </summary>
        private void RefreshPages(bool bUpdateGpsPage)
        {
            if (bUpdateGpsPage)
            {
                if (instrumentProfile != null && (int)instrumentProfile.IntrumentType == ResourceIds.GetInt(60820))
                {
                    // The adapter is detached before Update and attached again afterwards, so the
                    // pager does not keep the adapter while its page list changes and then lays
                    // out the new pages.
                    PageControl.Adapter = null;
                    GpsPagerAdapter.Update(this.PagesGPSBase, ResourceIds.GetInt(60824) != 0, ResourceIds.GetInt(60828) != 0);
                    PageControl.Adapter = GpsPagerAdapter;
                }
                else
                {
                    PageControl.Adapter = null;
                    GpsPagerAdapter.Update(this.Pages, ResourceIds.GetInt(60832) != 0, ResourceIds.GetInt(60836) != 0);
                    PageControl.Adapter = GpsPagerAdapter;
                }
            }
            else
            {
                PageControl.Adapter = DefaultPagerAdapter;
            }
            // The indicator is notified in both branches so it follows the page count of whichever
            // adapter is now attached.
            Indicator.NotifyDataSetChanged();
        }

        /** UpdateBottomBar
 * Set the drawable and the title of the bottom bar buttons.
 */
        private void UpdateBottomBar()
        {
            // The profile is reloaded first so the bar reflects the current instrument. A null
            // profile leaves the bar unchanged.
            LoadMainProfile();
            if (instrumentProfile != null)
            {
                // Two instrument types get their own icon and caption and return early. Any other
                // type falls through to the default set at the end.
                if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(60840))
                {
                    BottomBar.SetIconButton(ResourceIds.GetInt(60844), ResourceIds.GetInt(60848));
                    BottomBar.SetButtonText(ResourceIds.GetInt(60852), languageStrings[ResourceIds.GetInt(60856)]);
                    return;
                }
                else if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(60860))
                {
                    BottomBar.SetIconButton(ResourceIds.GetInt(60864), ResourceIds.GetInt(60868));
                    BottomBar.SetButtonText(ResourceIds.GetInt(60872), languageStrings[ResourceIds.GetInt(60876)]);
                    return;
                }
                BottomBar.SetIconButton(ResourceIds.GetInt(60880), ResourceIds.GetInt(60884));
                BottomBar.SetButtonText(ResourceIds.GetInt(60888), languageStrings[ResourceIds.GetInt(60892)]);
            }
        }

        /*InitializeMenus
         * Set main menu buttons list basing on enabled options.
         * */
        private void InitializeMenus()
        {
            // The manager is created only once, so SetMenuCommandsEnabling runs only on the first
            // call, and later calls keep the enabling already applied.
            if (MenuCommandsManager == null)
            {
                MenuCommandsManager = new XPAD.Settings.XPADMenuManager();
                SetMenuCommandsEnabling();
            }

            // The lists are created lazily and kept across calls. Each Build method clears its
            // list before refilling it.
            if (mainPageItems == null)
            {
                mainPageItems = new ArrayList();
            }
            if (documentPageItems == null)
            {
                documentPageItems = new ArrayList();
            }
            if (toolsPageItems == null)
            {
                toolsPageItems = new ArrayList();
            }
            if (mainMenuItems == null)
            {
                mainMenuItems = new ArrayList();
            }
            if (settingsMenuItems == null)
            {
                settingsMenuItems = new ArrayList();
            }
            if (secondaryMenuItems == null)
            {
                secondaryMenuItems = new ArrayList();
            }
            if (extraMenuItems == null)
            {
                extraMenuItems = new ArrayList();
            }
            if (navigationMenuItems == null)
            {
                navigationMenuItems = new ArrayList();
            }
            if (extraPageItems == null)
            {
                extraPageItems = new ArrayList();
            }

            // The showAll flag comes from ResourceIds. BuildInstrumentMenu runs last, after all
            // page and menu lists are filled.
            BuildMainPageList(ResourceIds.GetInt(60896) != 0);
            BuildDocumentPageList();
            BuildToolsPageList();
            BuildMainMenu();
            BuildSettingsMenu();
            BuildSecondaryMenu();
            BuildExtraMenu();
            BuildNavigationMenu();
            BuildInstrumentMenu();
        }

        /// <summary>
        /// Each Enabled query passes a pair of ids to CommandEnabled. They dereference
        /// MenuCommandsManager, so they can be used only after InitializeMenus has created it.
        /// </summary>
        public bool JobSurveyDataEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61552), ResourceIds.GetInt(61556));
        }

        public bool ImportEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61560), ResourceIds.GetInt(61564));
        }

        public bool ExportEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61568), ResourceIds.GetInt(61572));
        }

        public bool StakeoutGPS_PointEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61576), ResourceIds.GetInt(61580));
        }
        public bool StakeoutGPS_ObjectsEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61584), ResourceIds.GetInt(61588));
        }
        public bool StakeoutGPS_SurfaceEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61592), ResourceIds.GetInt(61596));
        }

        public bool StakeoutTPS_PointEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61600), ResourceIds.GetInt(61604));
        }
        public bool StakeoutTPS_ObjectsEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61608), ResourceIds.GetInt(61612));
        }
        public bool StakeoutTPS_SurfaceEnabled()
        {
            return MenuCommandsManager.CommandEnabled(ResourceIds.GetInt(61616), ResourceIds.GetInt(61620));
        }

        /// <summary>
        /// The first entry and the last two are always added, and five more go between them when
        /// showAll is true. For example, showAll false gives 3 entries and showAll true gives 8.
        /// </summary>
        private void BuildMainPageList(bool showAll)
        {
            mainPageItems.Clear();
            AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61624)], ResourceIds.GetInt(61628));
            if (showAll)
            {
                AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61632)], ResourceIds.GetInt(61636));
                AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61640)], ResourceIds.GetInt(61644));
                AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61648)], ResourceIds.GetInt(61652));
                AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61656)], ResourceIds.GetInt(61660));
                AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61664)], ResourceIds.GetInt(61668));
            }
            AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61672)], ResourceIds.GetInt(61676));
            AddMenuCommand(mainPageItems, languageStrings[ResourceIds.GetInt(61680)], ResourceIds.GetInt(61684));
        }

        /// <summary>
        /// The list is empty when the profile is null. One instrument type gets two entries plus an
        /// optional third; every other type gets three fixed entries plus up to two licence-gated
        /// ones.
        /// </summary>
        private void BuildDocumentPageList()
        {
            documentPageItems.Clear();
            LoadMainProfile();
            if (instrumentProfile != null)
            {
                if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(61688))
                {
                    AddMenuCommand(documentPageItems, languageStrings[ResourceIds.GetInt(61692)], ResourceIds.GetInt(61696));
                    AddMenuCommand(documentPageItems, languageStrings[ResourceIds.GetInt(61700)], ResourceIds.GetInt(61704));
                    // With no open document, the extra entry is skipped and the list keeps its two
                    // entries.
                    if (this.Document != null)
                    {
                        // The document's file name, without its directory and upper-cased, is
                        // compared with two string-table values. A match on either adds one more
                        // entry.
                        if (Path.GetFileName(this.Document.XPADFileName).ToUpper() == StringTable.GetString2(12047) ||
                            Path.GetFileName(this.Document.XPADFileName).ToUpper() == StringTable.GetString2(12066))
                        {
                            // This entry takes its title from the string table rather than
                            // languageStrings, unlike its neighbours.
                            AddMenuCommand(documentPageItems, StringTable.GetString2(12083), ResourceIds.GetInt(61708));
                        }
                    }
                }
                else
                {
                    AddMenuCommand(documentPageItems, languageStrings[ResourceIds.GetInt(61712)], ResourceIds.GetInt(61716));
                    AddMenuCommand(documentPageItems, languageStrings[ResourceIds.GetInt(61720)], ResourceIds.GetInt(61724));
                    AddMenuCommand(documentPageItems, languageStrings[ResourceIds.GetInt(61728)], ResourceIds.GetInt(61732));
                    // Licence checks decide the extra entries, so the list can hold three, four or
                    // five items.
                    if (LicenseManager.IsFeatureEleven())
                    {
                        AddMenuCommand(documentPageItems, languageStrings[ResourceIds.GetInt(61736)], ResourceIds.GetInt(61740));
                    }
                    // The short-circuit order tests the licence first and Document for null before
                    // SurveyConfig is read.
                    if (LicenseManager.IsFeatureOne() && this.Document != null && this.Document.SurveyConfig.ScanningSettings.ScanPanelControl)
                    {
                        AddMenuCommand(documentPageItems, languageStrings[ResourceIds.GetInt(61744)], ResourceIds.GetInt(61748));
                    }
                }
            }
        }

        /// <summary>
        /// Each branch adds four entries plus a fifth gated by IsFeatureFour, and one shared entry
        /// is appended after either branch. That gives 6 entries when licensed and 5 otherwise,
        /// while a null profile leaves the list empty.
        /// </summary>
        private void BuildToolsPageList()
        {
            toolsPageItems.Clear();
            LoadMainProfile();
            if (instrumentProfile != null)
            {
                if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(61752))
                {
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61756)], ResourceIds.GetInt(61760));
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61764)], ResourceIds.GetInt(61768));
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61772)], ResourceIds.GetInt(61776));
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61780)], ResourceIds.GetInt(61784));
                    // The gated entry in this branch uses different ids from the one in the other
                    // branch, although both use the same licence check.
                    if (LicenseManager.IsFeatureFour())
                    {
                        AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61788)], ResourceIds.GetInt(61792));
                    }
                }
                else
                {
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61796)], ResourceIds.GetInt(61800));
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61804)], ResourceIds.GetInt(61808));
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61812)], ResourceIds.GetInt(61816));
                    AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61820)], ResourceIds.GetInt(61824));
                    if (LicenseManager.IsFeatureFour())
                    {
                        AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61828)], ResourceIds.GetInt(61832));
                    }
                }
                // This shared entry is added after the instrument-specific ones, so it always
                // comes last in the list.
                AddMenuCommand(toolsPageItems, languageStrings[ResourceIds.GetInt(61836)], ResourceIds.GetInt(61840));
            }
        }
    }
}
