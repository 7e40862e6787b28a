/*
 * Builds and shows the floating quick-action menu, and launches the add-item screen, for whichever
 * of the activity's four data pages is current. Both methods pass the indicator's current page
 * through MapPageIndex and switch on the result. The cases 0 to 3 are therefore mapped indices
 * rather than raw tab positions, and any other value does nothing. ShowQuickActionMenu reads each
 * page's adapter State to choose between a short menu with drawables and a longer text menu, then
 * hands the list to Dialogs.DialogMenuList with HandleMenuItem as the callback. OpenPageActivity
 * starts a child activity for result and tags it with a per-page request code.
 */
using System.ComponentModel;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.App;
using Android.Runtime;
using Android.Text;
using Android.App;
using MIRITIA.Components.UI;
using MIRITIA;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;
using LicenseManager = Surveying.LicenseManager;


namespace XPAD.Survey
{
    public partial class JobSurveyDataActivity : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
    {
        #region Methods
        /// <summary>
        /// Chooses menu contents from the mapped page and that page's adapter state; on the field
        /// book page it also uses entry count, GPS mode, licence checks and language. For a mapped
        /// index outside 0 to 3 no branch runs, nothing is shown and items stays null. Every branch
        /// ends in exactly one DialogMenuList call with HandleMenuItem, so the chosen item is acted
        /// on there, not in this method.
        /// </summary>
        private void ShowQuickActionMenu()
        {
            List<QuickAction> items = null;
            switch (MapPageIndex(Indicator.CurrentPage))
            {
                case 0:
                    {
                        // The adapter State is cast to int and compared with two looked-up values.
                        // When it equals either one, this page gets the two-item menu whose items
                        // carry drawables; otherwise it gets the longer text-only menu in the else
                        // branch.
                        if ((int)FirstPointsFragment.PointsAdapter.State == ResourceIds.GetInt(166539) || (int)FirstPointsFragment.PointsAdapter.State == ResourceIds.GetInt(166543))
                        {
                            items = new List<QuickAction>();
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166547)), PageTitles[ResourceIds.GetInt(166551)], ResourceIds.GetInt(166555)));
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166559)), PageTitles[ResourceIds.GetInt(166563)], ResourceIds.GetInt(166567)));
                            // The title, the two flags and the pixel size read from resources are
                            // passed straight to the dialog. Each flag is a looked-up int turned
                            // into a bool with != 0.
                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(166571)], items, ResourceIds.GetInt(166575) != 0, ResourceIds.GetInt(166579) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(166583)), HandleMenuItem);
                        }
                        else
                        {
                            items = new List<QuickAction>();

                            // Each text item pairs a PageTitles entry with an integer from
                            // ResourceIds. The list reaches the dialog in exactly the order it is
                            // built here.
                            items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166587)], ResourceIds.GetInt(166591)));
                            QuickAction menuExport = new QuickAction(PageTitles[ResourceIds.GetInt(166595)], ResourceIds.GetInt(166599));
                            // ExistsSubMenu is set per item from a looked-up int compared with
                            // zero, after construction and before the item is added to the list.
                            menuExport.ExistsSubMenu = ResourceIds.GetInt(166603) != 0;
                            items.Add(menuExport);
                            QuickAction menuStoreCloud = new QuickAction(PageTitles[ResourceIds.GetInt(166607)], ResourceIds.GetInt(166611));
                            menuStoreCloud.ExistsSubMenu = ResourceIds.GetInt(166615) != 0;
                            items.Add(menuStoreCloud);
                            QuickAction menuSendTCP = new QuickAction(PageTitles[ResourceIds.GetInt(166619)], ResourceIds.GetInt(166623));
                            menuSendTCP.ExistsSubMenu = ResourceIds.GetInt(166627) != 0;
                            items.Add(menuSendTCP);
                            QuickAction menuShare = new QuickAction(PageTitles[ResourceIds.GetInt(166631)], ResourceIds.GetInt(166635));
                            menuShare.ExistsSubMenu = ResourceIds.GetInt(166639) != 0;
                            items.Add(menuShare);
                            QuickAction menuDownloadCloud = new QuickAction(PageTitles[ResourceIds.GetInt(166643)], ResourceIds.GetInt(166647));
                            menuDownloadCloud.ExistsSubMenu = ResourceIds.GetInt(166651) != 0;
                            items.Add(menuDownloadCloud);
                            QuickAction menuSync = new QuickAction(PageTitles[ResourceIds.GetInt(166655)], ResourceIds.GetInt(166659));
                            menuSync.ExistsSubMenu = ResourceIds.GetInt(166663) != 0;
                            items.Add(menuSync);

                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(166667)], items, ResourceIds.GetInt(166671) != 0, ResourceIds.GetInt(166675) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(166679)), HandleMenuItem);
                        }
                    } break;
                case 1:
                    {
                        // Only one State value selects the two-item menu on the field book page,
                        // whereas the points pages check two.
                        if ((int)FieldBookPage.BookAdapter.State == ResourceIds.GetInt(166683))
                        {
                            items = new List<QuickAction>();
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166687)), PageTitles[ResourceIds.GetInt(166691)], ResourceIds.GetInt(166695)));
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166699)), PageTitles[ResourceIds.GetInt(166703)], ResourceIds.GetInt(166707)));
                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(166711)], items, ResourceIds.GetInt(166715) != 0, ResourceIds.GetInt(166719) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(166723)), HandleMenuItem);
                        }
                        else
                        {
                            items = new List<QuickAction>();
                            // The larger menu is built only when the field book holds more entries
                            // than the looked-up threshold. Otherwise only the mode-dependent
                            // entry and the IsFeatureFourteen entry can appear, so the menu may
                            // hold a single item.
                            if (SurveyData.Survey.Fieldbook.Count > ResourceIds.GetInt(166727))
                            {
                                items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166731)], ResourceIds.GetInt(166735)));
                                items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166739)], ResourceIds.GetInt(166743)));

                                // Exactly one of these two entries is added, depending on whether
                                // GpsStore reports geodetic mode.
                                if (!SurveyData.GpsStore.IsGeodeticMode())
                                {
                                    items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166747)], ResourceIds.GetInt(166751)));
                                }
                                else
                                {
                                    items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166755)], ResourceIds.GetInt(166759)));
                                }

                                // This entry is added only when LicenseManager.IsFeatureEleven
                                // returns true. Its presence shifts the list position of every
                                // item added after it.
                                if (LicenseManager.IsFeatureEleven())
                                {
                                    items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166763)], ResourceIds.GetInt(166767)));
                                }
                                items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166771)], ResourceIds.GetInt(166775)));
                                items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166779)], ResourceIds.GetInt(166783)));

                                // These two entries appear only when the app's language suffix
                                // equals the Turkish constant. Their titles come from
                                // StringTable.GetString2 instead of PageTitles.
                                if (MainActivity.AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_TURKISH)
                                {
                                    items.Add(new QuickAction(StringTable.GetString2(32787), ResourceIds.GetInt(166787)));
                                    items.Add(new QuickAction(StringTable.GetString2(32842), ResourceIds.GetInt(166791)));
                                }

                                // This entry is gated by IsFeatureFourteen and, when present, is
                                // always the last item of the larger field book menu.
                                if (LicenseManager.IsFeatureFourteen())
                                {
                                    items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166795)], ResourceIds.GetInt(166799)));
                                }
                            }
                            else
                            {
                                // In the short field book menu the same geodetic-mode choice
                                // decides which single entry is added first.
                                if (!SurveyData.GpsStore.IsGeodeticMode())
                                {
                                    items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166803)], ResourceIds.GetInt(166807)));
                                }
                                else
                                {
                                    items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166811)], ResourceIds.GetInt(166815)));
                                }
                                if (LicenseManager.IsFeatureFourteen())
                                {
                                    items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166819)], ResourceIds.GetInt(166823)));
                                }
                            }

                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(166827)], items, ResourceIds.GetInt(166831) != 0, ResourceIds.GetInt(166835) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(166839)), HandleMenuItem);
                        }
                    } break;
                case 2:
                    {
                        // Mirrors page 0 but tests SecondPointsFragment's adapter. Its text menu
                        // holds only the first four kinds of entry built for page 0, with no
                        // share, download or sync items.
                        if ((int)SecondPointsFragment.PointsAdapter.State == ResourceIds.GetInt(166843) || (int)SecondPointsFragment.PointsAdapter.State == ResourceIds.GetInt(166847))
                        {
                            items = new List<QuickAction>();
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166851)), PageTitles[ResourceIds.GetInt(166855)], ResourceIds.GetInt(166859)));
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166863)), PageTitles[ResourceIds.GetInt(166867)], ResourceIds.GetInt(166871)));
                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(166875)], items, ResourceIds.GetInt(166879) != 0, ResourceIds.GetInt(166883) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(166887)), HandleMenuItem);
                        }
                        else
                        {
                            items = new List<QuickAction>();
                            items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166891)], ResourceIds.GetInt(166895)));
                            QuickAction menuExport = new QuickAction(PageTitles[ResourceIds.GetInt(166899)], ResourceIds.GetInt(166903));
                            menuExport.ExistsSubMenu = ResourceIds.GetInt(166907) != 0;
                            items.Add(menuExport);
                            QuickAction menuStoreCloud = new QuickAction(PageTitles[ResourceIds.GetInt(166911)], ResourceIds.GetInt(166915));
                            menuStoreCloud.ExistsSubMenu = ResourceIds.GetInt(166919) != 0;
                            items.Add(menuStoreCloud);
                            QuickAction menuSendTCP = new QuickAction(PageTitles[ResourceIds.GetInt(166923)], ResourceIds.GetInt(166927));
                            menuSendTCP.ExistsSubMenu = ResourceIds.GetInt(166931) != 0;

                            items.Add(menuSendTCP);
                            
                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(166935)], items, ResourceIds.GetInt(166939) != 0, ResourceIds.GetInt(166943) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(166947)), HandleMenuItem);
                        }
                    } break;
                case 3:
                    {
                        // The codes page uses CodesPage.Adapter and, like the field book page,
                        // only one State value selects the two-item menu.
                        if ((int)CodesPage.Adapter.State == ResourceIds.GetInt(166951))
                        {
                            items = new List<QuickAction>();
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166955)), PageTitles[ResourceIds.GetInt(166959)], ResourceIds.GetInt(166963)));
                            items.Add(new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(166967)), PageTitles[ResourceIds.GetInt(166971)], ResourceIds.GetInt(166975)));
                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(166979)], items, ResourceIds.GetInt(166983) != 0, ResourceIds.GetInt(166987) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(166991)), HandleMenuItem);
                        }
                        else
                        {
                            items = new List<QuickAction>();
                            items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(166995)], ResourceIds.GetInt(166999)));
                            items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167003)], ResourceIds.GetInt(167007)));
                            // ExistsSubMenu is set by list index rather than through a held
                            // reference. The list holds exactly two items at this point, so the
                            // looked-up index must be 0 or 1, or the indexer throws
                            // ArgumentOutOfRangeException.
                            items[ResourceIds.GetInt(167011)].ExistsSubMenu = ResourceIds.GetInt(167015) != 0;
                            items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167019)], ResourceIds.GetInt(167023)));
                            items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167027)], ResourceIds.GetInt(167031)));
                            items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167035)], ResourceIds.GetInt(167039)));
                            // This entry is added only when IsFeatureTen returns true, and then it
                            // is the last item of the codes menu.
                            if (LicenseManager.IsFeatureTen())
                            {
                                items.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167043)], ResourceIds.GetInt(167047)));
                            }
                            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(167051)], items, ResourceIds.GetInt(167055) != 0, ResourceIds.GetInt(167059) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(167063)), HandleMenuItem);
                        }
                    } break;
            }
        }

        /// <summary>
        /// Opens the editor for adding a new item to the current mapped page via
        /// StartActivityForResult. Android hands the request code back to the activity's result
        /// callback, so the code identifies which kind of add was started. Nothing starts for a
        /// mapped index outside 0 to 3.
        /// </summary>
        private void OpenPageActivity()
        {
            Intent intent = null;
			switch (MapPageIndex(Indicator.CurrentPage))
            {
                case 0:
                    {
                        intent = new Intent(this, typeof(TopoPointActivity));
                        // Extra keys come from StringTable.GetString2, and the values are
                        // looked-up ints turned into booleans with != 0. The first key is shared
                        // by all four pages.
                        intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(167067) != 0);
                        intent.PutExtra(StringTable.GetString2(26604), ResourceIds.GetInt(167071) != 0);
                        this.StartActivityForResult(intent, AddTopoPointRequest);
                    } break;
                case 1:
                    {
                        // The note editor receives only the first extra, not the second one given
                        // to the point editor.
                        intent = new Intent(this, typeof(FieldBookNoteActivity));
                        intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(167075) != 0);
                        this.StartActivityForResult(intent, AddNoteRequest);
                    } break;
                case 2:
                    {
                        // Uses the same activity class and the same two extra keys as page 0. Only
                        // the request code AddSecondListPointRequest marks the result as belonging
                        // to the second points list.
                        intent = new Intent(this, typeof(TopoPointActivity));
                        intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(167079) != 0);
                        intent.PutExtra(StringTable.GetString2(26604), ResourceIds.GetInt(167083) != 0);
                        this.StartActivityForResult(intent, AddSecondListPointRequest);
                    } break;
                case 3:
                    {
                        // The code editor gets the same single extra as the note editor and
                        // reports back under AddCodeRequest.
                        intent = new Intent(this, typeof(SurveyCodeActivity));
                        intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(167087) != 0);
                        this.StartActivityForResult(intent, AddCodeRequest);
                    } break;
            }
        }
        #endregion
    }
}
