/*
 * Builds the quick-action popup menus for the survey data screen and acts on the entry the user
 * picks. Each Show method fills a list of QuickAction objects, each holding a title from
 * PageTitles and an id from ResourceIds. It passes the list to Dialogs.DialogMenuList, with
 * OnQuickMenuItemClicked as the click callback. The handler first resolves which tab is showing
 * and then matches the picked value against ResourceIds lookups to choose an action on
 * FirstPointsFragment or SecondPointsFragment. The actions share
 * SurveyData.LineStore.m_TpView.m_StationsVisible and ActiveSelectionMode with the rest of the
 * activity.
 */
using System;
using System.Collections.Generic;

using MIRITIA;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;

using Android.Support.V4.View;

using Surveying;


namespace XPAD.Survey
{
    public partial class JobSurveyDataActivity : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Builds a two-entry menu. The first entry depends on the current m_StationsVisible flag,
        /// so its title and id are read from the flag at the moment the menu opens, not kept from
        /// an earlier call.
        /// </summary>
        private void ShowFirstTabQuickMenu()
        {
            List<QuickAction> quickActions = new List<QuickAction>();


            if (!SurveyData.LineStore.m_TpView.m_StationsVisible)
            {
                // The flag is off, so this entry uses one pair of PageTitles and ResourceIds keys;
                // the else branch uses a different pair.
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167459)], ResourceIds.GetInt(167463)));
            } // if
            else
            {
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167467)], ResourceIds.GetInt(167471)));
            } // else

            // This entry is added whatever the flag's value, so the menu always has exactly two
            // items.
            quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167475)], ResourceIds.GetInt(167479)));

            // The dialog title, both boolean options and the pixel width all come from
            // ResourceIds. A boolean option is true when its looked-up value is non-zero.
            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(167483)], quickActions, ResourceIds.GetInt(167487) != 0, ResourceIds.GetInt(167491) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(167495)), new Dialogs.DialogMenuListItemClick(OnQuickMenuItemClicked));
        }

        /// <summary>
        /// Matches ShowFirstTabQuickMenu, but the caller supplies the visibility state instead of
        /// it being read from SurveyData. Its entries are looked up with a separate set of keys.
        /// </summary>
        private void ShowToggleQuickMenu(bool stationsVisible)
        {
            List<QuickAction> quickActions = new List<QuickAction>();


            if (stationsVisible)
            {
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167499)], ResourceIds.GetInt(167503)));
            } // if
            else
            {
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167507)], ResourceIds.GetInt(167511)));
            } // else

            quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167515)], ResourceIds.GetInt(167519)));

            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(167523)], quickActions, ResourceIds.GetInt(167527) != 0, ResourceIds.GetInt(167531) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(167535)), new Dialogs.DialogMenuListItemClick(OnQuickMenuItemClicked));
        }

        /// <summary>
        /// When basicMenu is true, the menu has three fixed entries. When it is false, it has three
        /// different fixed entries plus an optional license-gated first entry. Either form can end
        /// with one more entry that is added only while the XLive manager reports a connection.
        /// </summary>
        private void ShowSurveyQuickMenu(bool basicMenu)
        {
            List<QuickAction> quickActions = new List<QuickAction>();


            if (basicMenu)
            {
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167539)], ResourceIds.GetInt(167543)));
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167547)], ResourceIds.GetInt(167551)));
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167555)], ResourceIds.GetInt(167559)));

                // The connection is checked when the menu is built. The entry does not appear or
                // disappear if the connection changes while the dialog is open.
                if (MainActivity.AppActivity.XLiveManager.Connected)
                {
                    quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167563)], ResourceIds.GetInt(167567)));
                }
            } // if
            else
            {
                // This is the only title taken from StringTable rather than PageTitles. It is
                // placed first so that it comes before the three fixed entries.
                if (LicenseManager.IsFeatureThree())
                {
                    quickActions.Add(new QuickAction(StringTable.GetString2(32903), ResourceIds.GetInt(167571)));
                } // if

                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167575)], ResourceIds.GetInt(167579)));
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167583)], ResourceIds.GetInt(167587)));
                quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167591)], ResourceIds.GetInt(167595)));

                if (MainActivity.AppActivity.XLiveManager.Connected)
                {
                    quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167599)], ResourceIds.GetInt(167603)));
                }
            } // else

            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(167607)], quickActions, ResourceIds.GetInt(167611) != 0, ResourceIds.GetInt(167615) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(167619)), new Dialogs.DialogMenuListItemClick(OnQuickMenuItemClicked));
        }

        /// <summary>
        /// Public, unlike the other menu builders. It shows four fixed entries with no conditions,
        /// and its selections go through the same click handler as the other menus.
        /// </summary>
        public void ShowMenuOrder_TopoPoint()
        {
            List<QuickAction> quickActions = new List<QuickAction>();


            quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167623)], ResourceIds.GetInt(167627)));
            quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167631)], ResourceIds.GetInt(167635)));
            quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167639)], ResourceIds.GetInt(167643)));
            quickActions.Add(new QuickAction(PageTitles[ResourceIds.GetInt(167647)], ResourceIds.GetInt(167651)));

            Dialogs.DialogMenuList(this, PageTitles[ResourceIds.GetInt(167655)], quickActions, ResourceIds.GetInt(167659) != 0, ResourceIds.GetInt(167663) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(167667)), new Dialogs.DialogMenuListItemClick(OnQuickMenuItemClicked));
        }

        /***  -----------------------------------------------------------  ***/

        private void OnQuickMenuItemClicked(int pos)
        {
            // Every menu shares this callback, so the handler cannot know which menu was opened.
            // It only knows the mapped index of the current page and the value in pos. It compares
            // pos against ResourceIds lookups in order, and the first match wins. A value that
            // matches no branch does nothing.
            int presentPage = MapPageIndex(Indicator.CurrentPage);

            if (presentPage == 0)
            {
                if (pos == ResourceIds.GetInt(167671))
                {
                    FirstPointsFragment.PointsAdapter.SetMultiDeleteMode();
                } // if
                else if (pos == ResourceIds.GetInt(167675))
                {
                    // Asks for yes/no confirmation. The delete itself is left to the fragment's
                    // OnDeleteOverlappedResult, which receives the answer.
                    Messages.MessageWarningYesNo(this, PageTitles[ResourceIds.GetInt(167679)], PageTitles[ResourceIds.GetInt(167683)], new Messages.MessageProc(FirstPointsFragment.OnDeleteOverlappedResult));
                } // if
                else if (pos == ResourceIds.GetInt(167687))
                {
                    // If GPS is running, it is shut down and the list refreshed before the station
                    // flag changes.
                    if (FirstPointsFragment.GpsActive)
                    {
                        FirstPointsFragment.ShutdownGps(ResourceIds.GetInt(167691) != 0);
                        FirstPointsFragment.PointsAdapter.NotifyDataSetChanged();
                    } // if

                    // The new flag is true only when the old flag as 0 or 1 equals the looked-up
                    // value. For example, if that value is 0, a true flag (1) gives false and a
                    // false flag (0) gives true. The adapter is then notified so the list redraws
                    // with the new setting.
                    SurveyData.LineStore.m_TpView.m_StationsVisible = (SurveyData.LineStore.m_TpView.m_StationsVisible ? 1 : 0) == ResourceIds.GetInt(167695);
                    FirstPointsFragment.PointsAdapter.NotifyDataSetChanged();
                } // if
                else if (pos == ResourceIds.GetInt(167699))
                {
                    FirstPointsFragment.StartGps();
                } // if
                else if (pos == ResourceIds.GetInt(167703))
                {
                    MainActivity.AppActivity.SavePointToArchPF();
                } // if
                else if (pos == ResourceIds.GetInt(167707))
                {
                    // The command is armed only when the list holds more items than the looked-up
                    // threshold. Otherwise the choice does nothing and shows no message.
                    if (FirstPointsFragment.PointsAdapter.Count > ResourceIds.GetInt(167711))
                    {
                        // ActiveSelectionMode is set before multi-select starts. This field is
                        // what tells the three multi-select commands apart, because all three call
                        // the same SetMultiSelectMode.
                        ActiveSelectionMode = MultiSelectCommand.inv_append_rp_pf;
                        FirstPointsFragment.PointsAdapter.SetMultiSelectMode();
                    } // if
                }
                else if (pos == ResourceIds.GetInt(167719))
                {
                    // The start path joins two StringTable strings, each followed by the directory
                    // separator, so it ends with a separator. PagedTextRequest is cast to int and
                    // passed with two flags from ResourceIds.
                    MainActivity.AppActivity.DoOpenFileDialog(this, string.Concat(StringTable.GetString2(14410), CommandLineInvoker.DirectorySeparator, StringTable.GetString2(3921), CommandLineInvoker.DirectorySeparator), (int)PagedTextRequest, ResourceIds.GetInt(167723) != 0, ResourceIds.GetInt(167727) != 0);
                } // if
                else if (pos == ResourceIds.GetInt(167731))
                {
                    if (FirstPointsFragment.PointsAdapter.Count > ResourceIds.GetInt(167735))
                    {
                        // This follows the same count guard as the branch above, but it records
                        // the text-export command.
                        ActiveSelectionMode = MultiSelectCommand.export_txt;
                        FirstPointsFragment.PointsAdapter.SetMultiSelectMode();
                    } // if
                }
                else if (pos == ResourceIds.GetInt(167743))
                {
                    if (FirstPointsFragment.PointsAdapter.Count > ResourceIds.GetInt(167747))
                    {
                        // This records the DXF-export command after the same kind of count guard.
                        ActiveSelectionMode = MultiSelectCommand.export_dxf;
                        FirstPointsFragment.PointsAdapter.SetMultiSelectMode();
                    } // if
                }
                else if (pos == ResourceIds.GetInt(167755))
                {
                    // The four sort choices differ only in the SortType they pass to
                    // SortTopoPoints.
                    SortTopoPoints(SortType.Number);
                }
                else if (pos == ResourceIds.GetInt(167763))
                {
                    SortTopoPoints(SortType.Descr);
                }
                else if (pos == ResourceIds.GetInt(167771))
                {
                    SortTopoPoints(SortType.Date);
                }
                else if (pos == ResourceIds.GetInt(167779))
                {
                    SortTopoPoints(SortType.Index);
                }
                else if (pos == ResourceIds.GetInt(167787))
                {
                    // This opens another menu instead of acting directly. The entries below it act
                    // right away.
                    ShowMenuInvertSignCoords_TopoPoint();
                }
                else if (pos == ResourceIds.GetInt(167791))
                {
                    // Resetting Z and clearing flags are handled for the first page only. The
                    // second page's branch has no matching cases.
                    ResetZCoordinates();
                }
                else if (pos == ResourceIds.GetInt(167795))
                {
                    ClearPointFlags();
                }
            } // if
            else
            {
                // Among non-zero pages, only the one whose index equals this looked-up value is
                // handled. A pick made while any other page is showing is ignored.
                if (presentPage == ResourceIds.GetInt(167799))
                {
                    if (pos == ResourceIds.GetInt(167803))
                    {
                        // From here down, the branches repeat the first page's delete, station,
                        // GPS, append, file-open and export actions, but against
                        // SecondPointsFragment and with their own key lookups.
                        SecondPointsFragment.PointsAdapter.SetMultiDeleteMode();
                    } // if
                    else if (pos == ResourceIds.GetInt(167807))
                    {
                        Messages.MessageWarningYesNo(this, PageTitles[ResourceIds.GetInt(167811)], PageTitles[ResourceIds.GetInt(167815)], new Messages.MessageProc(SecondPointsFragment.OnDeleteOverlappedResult));
                    } // if
                    else if (pos == ResourceIds.GetInt(167819))
                    {
                        if (SecondPointsFragment.GpsActive)
                        {
                            SecondPointsFragment.ShutdownGps(ResourceIds.GetInt(167823) != 0);
                            SecondPointsFragment.PointsAdapter.NotifyDataSetChanged();
                        } // if

                        // The new value comes from the same equality test as on the first page.
                        // Both pages write this single flag in SurveyData, so changing it here
                        // also changes what the first page's list reads.
                        SurveyData.LineStore.m_TpView.m_StationsVisible = (SurveyData.LineStore.m_TpView.m_StationsVisible ? 1 : 0) == ResourceIds.GetInt(167827);
                        SecondPointsFragment.PointsAdapter.NotifyDataSetChanged();
                    } // if
                    else if (pos == ResourceIds.GetInt(167831))
                    {
                        SecondPointsFragment.StartGps();
                    } // if
                    else if (pos == ResourceIds.GetInt(167835))
                    {
                        // The same count guard applies, measured on the second fragment's adapter.
                        if (SecondPointsFragment.PointsAdapter.Count > ResourceIds.GetInt(167839))
                        {
                            ActiveSelectionMode = MultiSelectCommand.inv_append_rp_pf;
                            SecondPointsFragment.PointsAdapter.SetMultiSelectMode();
                        } // if
                    }
                    else if (pos == ResourceIds.GetInt(167847))
                    {
                        // This builds the same folder path as the first page's file-open branch
                        // and uses the same PagedTextRequest code.
                        MainActivity.AppActivity.DoOpenFileDialog(this, string.Concat(StringTable.GetString2(14410), CommandLineInvoker.DirectorySeparator, StringTable.GetString2(3921), CommandLineInvoker.DirectorySeparator), (int)PagedTextRequest, ResourceIds.GetInt(167851) != 0, ResourceIds.GetInt(167855) != 0);
                    } // if
                    else if (pos == ResourceIds.GetInt(167859))
                    {
                        if (SecondPointsFragment.PointsAdapter.Count > ResourceIds.GetInt(167863))
                        {
                            ActiveSelectionMode = MultiSelectCommand.export_txt;
                            SecondPointsFragment.PointsAdapter.SetMultiSelectMode();
                        } // if
                    }
                    else if (pos == ResourceIds.GetInt(167871))
                    {
                        if (SecondPointsFragment.PointsAdapter.Count > ResourceIds.GetInt(167875))
                        {
                            // After this export branch, the second page has no sort, save, invert,
                            // Z-reset or flag-clearing cases. Those picks fall through and do
                            // nothing here.
                            ActiveSelectionMode = MultiSelectCommand.export_dxf;
                            SecondPointsFragment.PointsAdapter.SetMultiSelectMode();
                        } // if
                    }
                } // if
            } // else
        }
    }
}
