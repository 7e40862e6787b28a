/*
 * Sets up the main activity's licence flag, language folders, menu icons and page layout for an
 * open or closed document. ValidateLicense reads stored strings and the stored licence code, then
 * sets LicenseAccepted on every path through it. ResolveLanguageFolders builds the language paths
 * from AppDataFolder and the AppSettings language suffix. SetMenuIcon picks an icon for a menu
 * item from the owning fragment and either its position or its tag. SetDocumentOpen changes the
 * app bar, bottom bar, pager adapter and job lists between the document-open and document-closed
 * states. All numeric choices come from ResourceIds and all path pieces from StringTable.
 */
using System;
using System.IO;
using Android.Hardware;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using LogicNP.CryptoLicensing;
using Surveying;

namespace XPAD
{
    public partial class MainActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ISensorEventListener
    {
        #region Add or replace member functions

        /// <summary>
        /// Sets LicenseAccepted from the stored strings and the stored licence code; each of the
        /// four branches assigns it, so the flag is always overwritten, never left from an earlier
        /// call.
        /// </summary>
        private void ValidateLicense()
        {
            // The validation key is taken from this array, so the length check below decides
            // whether a key can be read at all.
            string[] license = LanguageManager.GetLastStrings();

            // When the array is no longer than this count, no AndroidLicense is built and the last
            // else branch decides the flag.
            if (license.Length > ResourceIds.GetInt(63680))
            {
                // The licence object gets its validation key from the array and its code from
                // LicenseManager's stored value before Status is read, so both must be set first.
                AndroidLicense lic = new AndroidLicense();
                lic.ValidationKey = license[ResourceIds.GetInt(63684)];
                lic.LicenseCode = LicenseManager.ReadStoredLicenseCode();
                if (lic.Status == LicenseStatus.Valid)
                {
                    // The user data number is multiplied by the protected-feature check, converted
                    // to a byte, widened to short and made non-negative; a check that yields zero
                    // makes the product zero whatever the user data number is.
                    int surveys = lic.GetUserDataNumber();
                    surveys = System.Math.Abs((short)System.Convert.ToByte(lic.IsFeaturePresentEx((int)LicenseManager.ProtectedFeature))) * surveys;
                    // All terms are int, so each division truncates toward zero before the
                    // subtraction and comparison; a product that differs from the expected one by
                    // less than a divisor can still pass the test.
                    if (((surveys / ResourceIds.GetInt(63692)) - ResourceIds.GetInt(63696) * VERSION_NUMBER / ResourceIds.GetInt(63700)) == (-VERSION_NUMBER / ResourceIds.GetInt(63704)))
                    {
                        // The flag comes from whether the looked-up value is non-zero, not from a
                        // literal true or false.
                        LicenseAccepted = ResourceIds.GetInt(63708) != 0;
                    }
                    else
                    {
                        LicenseAccepted = ResourceIds.GetInt(63712) != 0;
                    }
                }
                else
                {
                    // Reached when the licence status is anything other than Valid.
                    LicenseAccepted = ResourceIds.GetInt(63688) != 0;
                }
            }
            else
            {
                // Reached when the stored string array is too short to hold a validation key.
                LicenseAccepted = ResourceIds.GetInt(63716) != 0;
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Sets LanguageBaseFolder, then picks LanguageFolder as the suffixed folder when it exists
        /// on disk and a fixed subfolder of the base otherwise.
        /// </summary>
        private void ResolveLanguageFolders()
        {
            // Plain string concatenation with no Path.Combine, so any separators must already be
            // in AppDataFolder or the table strings.
            LanguageBaseFolder = AppDataFolder + StringTable.GetString2(12821);

            // Directory.Exists returns false for a missing path and for one that cannot be
            // checked, and both cases take the fallback branch.
            if (Directory.Exists(LanguageBaseFolder + AppSettings.LanguageSuffix))
            {
                // The existence test omits the trailing piece appended here, so only the suffixed
                // folder is checked, not the full LanguageFolder path.
                LanguageFolder = LanguageBaseFolder + AppSettings.LanguageSuffix + StringTable.GetString2(966);
            }
            else
            {
                LanguageFolder = LanguageBaseFolder + StringTable.GetString2(12836);
            }
        }

        /// <summary>
        /// Chooses the icon for one menu item by comparing the fragment against the activity's
        /// fragment fields, in the order written; each else-if chain stops at its first match, so
        /// if two looked-up ids are equal the earlier branch wins.
        /// </summary>
        public void SetMenuIcon(Android.Support.V4.App.Fragment fragment, MIRITIA.Components.UI.MenuItem menuitem, int iPos)
        {
            // Jobs, Chart, File, GpsSurvey and Licensed menus pick icons by item position, with
            // position 0 tested as a literal and the others looked up.
            if (fragment == JobsFragment)
            {
                if (iPos == 0)
                {
                    // Any position that matches none of the listed values falls through to the
                    // final else and gets the same fallback icon.
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63720));
                }
                else if (iPos == ResourceIds.GetInt(63724))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63728));
                }
                else if (iPos == ResourceIds.GetInt(63732))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63736));
                }
                else if (iPos == ResourceIds.GetInt(63740))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63744));
                }
                else if (iPos == ResourceIds.GetInt(63748))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63752));
                }
                else if (iPos == ResourceIds.GetInt(63756))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63760));
                }
                else if (iPos == ResourceIds.GetInt(63764))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63768));
                }
                else if (iPos == ResourceIds.GetInt(63772))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63776));
                }
                else
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63780));
                }
            }
            else if (fragment == GpsFragment)
            {
                // The GPS menus pick icons by the item's tag cast to int rather than by position,
                // so reordering these items does not change their icons.
                int iTag = (int)menuitem.Tag;
                // Two tags share one icon here; the same paired pattern is used in several
                // branches of the GpsTps menu.
                if (iTag == ResourceIds.GetInt(63784) || iTag == ResourceIds.GetInt(63788))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63792));
                }
                else if (iTag == ResourceIds.GetInt(63796))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63800));
                }
                else if (iTag == ResourceIds.GetInt(63804))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63808));
                }
                else if (iTag == ResourceIds.GetInt(63812))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63816));
                }
                else if (iTag == ResourceIds.GetInt(63820))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63824));
                }
                else if (iTag == ResourceIds.GetInt(63828))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63832));
                }
                else if (iTag == ResourceIds.GetInt(63836))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63840));
                }
                else menuitem.SetMenuIcon(ResourceIds.GetInt(63844));
            }
            else if (fragment == GpsTpsFragment)
            {
                // Same tag-based lookup as the GPS branch, with its own set of ids and a fallback
                // icon in the final else.
                int iTag = (int)menuitem.Tag;
                if (iTag == ResourceIds.GetInt(63848) || iTag == ResourceIds.GetInt(63852))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63856));
                }
                else if (iTag == ResourceIds.GetInt(63860) || iTag == ResourceIds.GetInt(63864))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63868));
                }
                else if (iTag == ResourceIds.GetInt(63872) || iTag == ResourceIds.GetInt(63876))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63880));
                }
                else if (iTag == ResourceIds.GetInt(63884) || iTag == ResourceIds.GetInt(63888))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63892));
                }
                else if (iTag == ResourceIds.GetInt(63896))
                {
                    // The only single-tag test in this chain.
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63900));
                }
                else if (iTag == ResourceIds.GetInt(63904) || iTag == ResourceIds.GetInt(63908))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63912));
                }
                else menuitem.SetMenuIcon(ResourceIds.GetInt(63916));
            }
            else if (fragment == ChartFragment)
            {
                // Position-based, like the Jobs branch, with a fallback icon for any unmatched
                // position.
                if (iPos == 0)
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63920));
                }
                else if (iPos == ResourceIds.GetInt(63924))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63928));
                }
                else if (iPos == ResourceIds.GetInt(63932))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63936));
                }
                else if (iPos == ResourceIds.GetInt(63940))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63944));
                }
                else if (iPos == ResourceIds.GetInt(63948))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63952));
                }
                else menuitem.SetMenuIcon(ResourceIds.GetInt(63956));
            }
            else if (fragment == FileFragment)
            {
                // Position-based, with a fallback icon for any unmatched position.
                if (iPos == 0)
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63960));
                }
                else if (iPos == ResourceIds.GetInt(63964))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63968));
                }
                else if (iPos == ResourceIds.GetInt(63972))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63976));
                }

                else if (iPos == ResourceIds.GetInt(63980))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63984));
                }
                else if (iPos == ResourceIds.GetInt(63988))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(63992));
                }
                else if (iPos == ResourceIds.GetInt(63996))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64000));
                }
                else menuitem.SetMenuIcon(ResourceIds.GetInt(64004));
            }
            else if (fragment == GpsSurveyFragment)
            {
                // This chain has no final else, so a position that matches none of the four tests
                // keeps whatever icon the item already had.
                if (iPos == 0)
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64008));
                }
                else if (iPos == ResourceIds.GetInt(64012))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64016));
                }
                else if (iPos == ResourceIds.GetInt(64020))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64024));
                }
                else if (iPos == ResourceIds.GetInt(64028))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64032));
                }
            }
            else if (fragment == LicensedFragment)
            {
                // Only two positions are tested; every other position gets the fallback icon.
                if (iPos == 0)
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64036));
                }
                else if (iPos == ResourceIds.GetInt(64040))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64044));
                }
                else menuitem.SetMenuIcon(ResourceIds.GetInt(64048));
            }
            else if (fragment == AlarmsFragment)
            {
                // Tag-based, with a fallback icon in the final else.
                int iTag = (int)menuitem.Tag;
                if (iTag == ResourceIds.GetInt(64052))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64056));
                }
                else if (iTag == ResourceIds.GetInt(64060))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64064));
                }
                else if (iTag == ResourceIds.GetInt(64068))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64072));
                }
                else if (iTag == ResourceIds.GetInt(64076))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64080));
                }
                else if (iTag == ResourceIds.GetInt(64084))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64088));
                }
                else if (iTag == ResourceIds.GetInt(64092))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64096));
                }
                else menuitem.SetMenuIcon(ResourceIds.GetInt(64100));
            }
            else if (fragment == CoordinatesFragment)
            {
                // Tag-based with no final else, so an unmatched tag leaves the item's icon as it
                // was.
                int iTag = (int)menuitem.Tag;
                if (iTag == ResourceIds.GetInt(64104))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64108));
                }
                else if (iTag == ResourceIds.GetInt(64112))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64116));
                }
                else if (iTag == ResourceIds.GetInt(64120))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64124));
                }
                else if (iTag == ResourceIds.GetInt(64128))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64132));
                }
                else if (iTag == ResourceIds.GetInt(64136))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64140));
                }
                else if (iTag == ResourceIds.GetInt(64144))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64148));
                }
                else if (iTag == ResourceIds.GetInt(64152))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64156));
                }
                else if (iTag == ResourceIds.GetInt(64160))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64164));
                }
                else if (iTag == ResourceIds.GetInt(64168))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64172));
                }
                else if (iTag == ResourceIds.GetInt(64176))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64180));
                }
                else if (iTag == ResourceIds.GetInt(64184))
                {
                    menuitem.SetMenuIcon(ResourceIds.GetInt(64188));
                }
            }
            else
            {
                // Any fragment not matched above gets this single default icon, whatever its
                // position or tag.
                menuitem.SetMenuIcon(ResourceIds.GetInt(64192));
            }
        }

        /// <summary>
        /// Switches the UI between document-open and document-closed states: app bar and bottom bar
        /// first, then the pager adapter, then the page indicator and the jobs lists.
        /// </summary>
        public void SetDocumentOpen(bool bOpened)
        {
            if (bOpened)
            {
                if (Document != null)
                {
                    // Stores the document's numeric codes in a static member of PanelCodesInput,
                    // so the setting is shared by every use of that class.
                    XPAD.Survey.PanelCodesInput.NumericCodes = Document.LineStore.Collection.NumericCodes;
                }

                // The title is the file name with directory and extension removed, so
                // "/data/job1.xpd" shows as "job1".
                AppBar.Title = System.IO.Path.GetFileNameWithoutExtension(Document.Filename);
                // The icon id and the flag passed with it are both looked up; the closed branch
                // passes a different pair.
                AppBar.SetAppIcon(ResourceIds.GetInt(64196), ResourceIds.GetInt(64200) != 0);
                ((MIRITIA.Components.UI.ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(64204), (ViewStates)ResourceIds.GetInt(64208));
                // Runs before the pager adapter is updated below.
                BuildDocumentPageList();
            }
            else
            {
                AppBar.SetAppIcon(ResourceIds.GetInt(64212), ResourceIds.GetInt(64216) != 0);
                // The title is cleared while no document is open.
                AppBar.Title = "";
                ((MIRITIA.Components.UI.ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(64220), (ViewStates)ResourceIds.GetInt(64224));
            }

            if (bOpened)
            {
                // The instrument type selects the page list: a matching profile uses PagesGPSBase
                // and any other profile, or none, uses Pages.
                if (instrumentProfile != null && (int)instrumentProfile.IntrumentType == ResourceIds.GetInt(64228))
                {
                    GpsPagerAdapter.Update(PagesGPSBase, ResourceIds.GetInt(64232) != 0, ResourceIds.GetInt(64236) != 0);
                }
                else
                {
                    GpsPagerAdapter.Update(Pages, ResourceIds.GetInt(64240) != 0, ResourceIds.GetInt(64244) != 0);
                }

                // The GPS adapter is assigned only after Update, so the pager never shows it with
                // the previous page list.
                PageControl.Adapter = GpsPagerAdapter;
            }
            else
            {
                // Closing the document puts back the default adapter.
                PageControl.Adapter = DefaultPagerAdapter;
            }

            // Called after the adapter swap so the indicator matches the pages now in the pager.
            Indicator.NotifyDataSetChanged();

            // JobsFragment may not exist yet; without it the main page list is not rebuilt here.
            if (JobsFragment != null)
            {
                // The main list is rebuilt for the new state before the adapters are notified, so
                // they redraw from the updated data.
                BuildMainPageList(bOpened);
                ((BaseAdapter)JobsFragment.PrimaryAdapter).NotifyDataSetChanged();
                // The secondary adapter is optional and is refreshed only when set.
                if (JobsFragment.SecondaryAdapter != null)
                {
                    ((BaseAdapter)JobsFragment.SecondaryAdapter).NotifyDataSetChanged();
                }
            }
        }

        #endregion
    }
}
