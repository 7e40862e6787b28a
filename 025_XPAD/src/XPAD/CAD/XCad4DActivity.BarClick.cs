/*
 * Handles taps on the CAD activity's bottom toolbar, choosing an action by the tapped position.
 * Positions 0 to 3 open quick-action popup bars. The draw bar is refilled on every tap because its
 * items depend on whether the map viewer is visible and on import, export and licence checks. The
 * tool, data and measure bars are built on first use, kept in fields and reused. Other positions
 * change the input mode and call cadView.Abort, open activities or menus, run tool actions on the
 * current selection, start a delete task or change which toolbar buttons are visible. Each popup
 * registers this activity as its click listener, so a chosen item is reported back through the
 * quick-action click callback.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using MIRITIA.Components.UI;
using Surveying;
using XPAD.Survey;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// The tapped position picks one case of the switch. A position outside 0 to 19 matches no
        /// case and does nothing, and position 18 has an empty case.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // This is a reference comparison, so taps coming from any toolbar other than BottomBar
            // are ignored completely.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        // The draw bar is created only on the first tap. Its two constructor flags
                        // come from ResourceIds lookups compared with zero, and the listener is
                        // attached once, here.
                        if (drawActionBar == null)
                        {
                            drawActionBar = new QuickActionBar(this, ResourceIds.GetInt(131958) != 0, ResourceIds.GetInt(131962) != 0);
                            drawActionBar.SetOnQuickActionClickListener(this);
                        }
                        else
                        {
                            // The existing bar is cleared rather than replaced, which keeps its
                            // registered listener. Without the clear, every tap would append
                            // another copy of the same actions to the bar.
                            drawActionBar.ClearAllQuickActions();
                        }

                        // The visibility of the map viewer decides which menu is shown: a short
                        // map menu here, or the full drawing-file menu in the else branch.
                        if (mapViewer.Visibility == ViewStates.Visible)
                        {
                            // Each action is built from a drawable, a label taken from
                            // buttonLabels and an identifier, all looked up through ResourceIds.
                            // An action is constructed even when a later check keeps it out of the
                            // bar.
                            QuickAction loadCADAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(131966)), buttonLabels[ResourceIds.GetInt(131970)], ResourceIds.GetInt(131974));
                            QuickAction saveCADAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(131978)), buttonLabels[ResourceIds.GetInt(131982)], ResourceIds.GetInt(131986));
                            QuickAction clearMapAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(131990)), buttonLabels[ResourceIds.GetInt(131994)], ResourceIds.GetInt(131998));
                            QuickAction autoLoadCADAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132002)), buttonLabels[ResourceIds.GetInt(132006)], ResourceIds.GetInt(132010));
                            // Loading is offered only when the main activity reports that import
                            // is enabled, and saving only when export is enabled. Clearing the map
                            // is always offered.
                            if (MainActivity.AppActivity.ImportEnabled())
                                drawActionBar.AddQuickAction(loadCADAction);
                            if (MainActivity.AppActivity.ExportEnabled())
                                drawActionBar.AddQuickAction(saveCADAction);
                            drawActionBar.AddQuickAction(clearMapAction);
                            // The auto-load action is added only for an online map. With import
                            // and export both disabled on an offline map, the bar holds just the
                            // clear action.
                            if (mapViewer.IsOnlineMap)
                            {
                                drawActionBar.AddQuickAction(autoLoadCADAction);
                            }
                        }
                        else
                        {
                            // Eight actions are constructed for the drawing view. Five of them are
                            // always added, and three depend on the import, export and licence
                            // checks below.
                            QuickAction loadWSAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132014)), buttonLabels[ResourceIds.GetInt(132018)], ResourceIds.GetInt(132022));
                            QuickAction loadCADAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132026)), buttonLabels[ResourceIds.GetInt(132030)], ResourceIds.GetInt(132034));
                            QuickAction saveWSAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132038)), buttonLabels[ResourceIds.GetInt(132042)], ResourceIds.GetInt(132046));
                            QuickAction saveAsWSAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132050)), buttonLabels[ResourceIds.GetInt(132054)], ResourceIds.GetInt(132058));
                            QuickAction saveCADAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132062)), buttonLabels[ResourceIds.GetInt(132066)], ResourceIds.GetInt(132070));
                            QuickAction loadAutoCADAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132074)), buttonLabels[ResourceIds.GetInt(132078)], ResourceIds.GetInt(132082));
                            QuickAction loadFileAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132086)), buttonLabels[ResourceIds.GetInt(132090)], ResourceIds.GetInt(132094));
                            QuickAction loadDXFAction = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132098)), buttonLabels[ResourceIds.GetInt(132102)], ResourceIds.GetInt(132106));

                            // For example, with import enabled, export disabled and
                            // IsFeatureEleven false, the bar holds six items: loadWS, loadCAD,
                            // saveAsWS, saveCAD, loadFile and loadDXF. The items appear in the
                            // order they are added.
                            drawActionBar.AddQuickAction(loadWSAction);
                            if (MainActivity.AppActivity.ImportEnabled())
                                drawActionBar.AddQuickAction(loadCADAction);
                            // In this branch the export check gates saveWSAction, while
                            // saveCADAction below is added without any check.
                            if (MainActivity.AppActivity.ExportEnabled())
                                drawActionBar.AddQuickAction(saveWSAction);
                            drawActionBar.AddQuickAction(saveAsWSAction);
                            drawActionBar.AddQuickAction(saveCADAction);
                            if (LicenseManager.IsFeatureEleven())
                            {
                                drawActionBar.AddQuickAction(loadAutoCADAction);
                            }
                            drawActionBar.AddQuickAction(loadFileAction);
                            drawActionBar.AddQuickAction(loadDXFAction);
                        }
                        // The sender toolbar is passed to Show for both menu variants.
                        drawActionBar.Show(sender);
                        break;

                    case 1:
                        // The tool bar's contents never change, so it is built once, cached in
                        // editActionBar2 and shown again on later taps without being rebuilt.
                        if (editActionBar2 == null)
                        {
                            QuickAction toolAction1 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132110)), buttonLabels[ResourceIds.GetInt(132114)], ResourceIds.GetInt(132118));
                            QuickAction toolAction2 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132122)), buttonLabels[ResourceIds.GetInt(132126)], ResourceIds.GetInt(132130));
                            QuickAction toolAction3 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132134)), buttonLabels[ResourceIds.GetInt(132138)], ResourceIds.GetInt(132142));
                            QuickAction toolAction4 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132146)), buttonLabels[ResourceIds.GetInt(132150)], ResourceIds.GetInt(132154));
                            QuickAction toolAction5 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132158)), buttonLabels[ResourceIds.GetInt(132162)], ResourceIds.GetInt(132166));
                            QuickAction toolAction6 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132170)), buttonLabels[ResourceIds.GetInt(132174)], ResourceIds.GetInt(132178));
                            QuickAction toolAction7 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132182)), buttonLabels[ResourceIds.GetInt(132186)], ResourceIds.GetInt(132190));
                            QuickAction toolAction8 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132194)), buttonLabels[ResourceIds.GetInt(132198)], ResourceIds.GetInt(132202));
                            QuickAction toolAction9 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132206)), buttonLabels[ResourceIds.GetInt(132210)], ResourceIds.GetInt(132214));

                            // The bar is created only after its nine actions exist. Its two flags
                            // come from their own ResourceIds lookups, compared with zero.
                            editActionBar2 = new QuickActionBar(this, ResourceIds.GetInt(132218) != 0, ResourceIds.GetInt(132222) != 0);

                            editActionBar2.AddQuickAction(toolAction1);
                            editActionBar2.AddQuickAction(toolAction2);
                            editActionBar2.AddQuickAction(toolAction3);
                            editActionBar2.AddQuickAction(toolAction4);
                            editActionBar2.AddQuickAction(toolAction5);
                            editActionBar2.AddQuickAction(toolAction6);
                            editActionBar2.AddQuickAction(toolAction7);
                            editActionBar2.AddQuickAction(toolAction8);
                            editActionBar2.AddQuickAction(toolAction9);

                            // The listener is registered only inside this first-build block.
                            // Because the bar is cached, that single registration covers all later
                            // taps.
                            editActionBar2.SetOnQuickActionClickListener(this);
                        }

                        editActionBar2.Show(sender);
                        break;

                    case 2:
                        // Position 2 fills editActionBar, not editActionBar2. That field is built
                        // lazily once, in the same way, with eleven actions.
                        if (editActionBar == null)
                        {
                            QuickAction dataAction1 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132226)), buttonLabels[ResourceIds.GetInt(132230)], ResourceIds.GetInt(132234));
                            QuickAction dataAction2 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132238)), buttonLabels[ResourceIds.GetInt(132242)], ResourceIds.GetInt(132246));
                            QuickAction dataAction3 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132250)), buttonLabels[ResourceIds.GetInt(132254)], ResourceIds.GetInt(132258));
                            QuickAction dataAction4 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132262)), buttonLabels[ResourceIds.GetInt(132266)], ResourceIds.GetInt(132270));
                            QuickAction dataAction5 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132274)), buttonLabels[ResourceIds.GetInt(132278)], ResourceIds.GetInt(132282));
                            QuickAction dataAction6 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132286)), buttonLabels[ResourceIds.GetInt(132290)], ResourceIds.GetInt(132294));
                            QuickAction dataAction7 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132298)), buttonLabels[ResourceIds.GetInt(132302)], ResourceIds.GetInt(132306));
                            QuickAction dataAction8 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132310)), buttonLabels[ResourceIds.GetInt(132314)], ResourceIds.GetInt(132318));
                            QuickAction dataAction9 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132322)), buttonLabels[ResourceIds.GetInt(132326)], ResourceIds.GetInt(132330));
                            QuickAction dataAction10 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132334)), buttonLabels[ResourceIds.GetInt(132338)], ResourceIds.GetInt(132342));
                            QuickAction dataAction11 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132346)), buttonLabels[ResourceIds.GetInt(132350)], ResourceIds.GetInt(132354));

                            // The constructor flags come from separate ResourceIds lookups, so
                            // each cached bar can be configured on its own.
                            editActionBar = new QuickActionBar(this, ResourceIds.GetInt(132358) != 0, ResourceIds.GetInt(132362) != 0);

                            editActionBar.AddQuickAction(dataAction1);
                            editActionBar.AddQuickAction(dataAction2);
                            editActionBar.AddQuickAction(dataAction3);
                            editActionBar.AddQuickAction(dataAction4);
                            editActionBar.AddQuickAction(dataAction5);
                            editActionBar.AddQuickAction(dataAction6);
                            editActionBar.AddQuickAction(dataAction7);
                            editActionBar.AddQuickAction(dataAction8);
                            editActionBar.AddQuickAction(dataAction9);
                            editActionBar.AddQuickAction(dataAction10);
                            editActionBar.AddQuickAction(dataAction11);

                            editActionBar.SetOnQuickActionClickListener(this);
                        }

                        // Each tap after the first shows the cached bar as it is. A change to the
                        // action list therefore takes effect only when the field is still null.
                        editActionBar.Show(sender);
                        break;

                    case 3:
                        // The measure bar follows the same build-once pattern, with eight actions
                        // in a fixed order.
                        if (measureActionBar == null)
                        {
                            QuickAction measureAction1 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132366)), buttonLabels[ResourceIds.GetInt(132370)], ResourceIds.GetInt(132374));
                            QuickAction measureAction2 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132378)), buttonLabels[ResourceIds.GetInt(132382)], ResourceIds.GetInt(132386));
                            QuickAction measureAction3 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132390)), buttonLabels[ResourceIds.GetInt(132394)], ResourceIds.GetInt(132398));
                            QuickAction measureAction4 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132402)), buttonLabels[ResourceIds.GetInt(132406)], ResourceIds.GetInt(132410));
                            QuickAction measureAction5 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132414)), buttonLabels[ResourceIds.GetInt(132418)], ResourceIds.GetInt(132422));
                            QuickAction measureAction6 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132426)), buttonLabels[ResourceIds.GetInt(132430)], ResourceIds.GetInt(132434));
                            QuickAction measureAction7 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132438)), buttonLabels[ResourceIds.GetInt(132442)], ResourceIds.GetInt(132446));
                            QuickAction measureAction8 = new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(132450)), buttonLabels[ResourceIds.GetInt(132454)], ResourceIds.GetInt(132458));

                            measureActionBar = new QuickActionBar(this, ResourceIds.GetInt(132462) != 0, ResourceIds.GetInt(132466) != 0);

                            measureActionBar.AddQuickAction(measureAction1);
                            measureActionBar.AddQuickAction(measureAction2);
                            measureActionBar.AddQuickAction(measureAction3);
                            measureActionBar.AddQuickAction(measureAction4);
                            measureActionBar.AddQuickAction(measureAction5);
                            measureActionBar.AddQuickAction(measureAction6);
                            measureActionBar.AddQuickAction(measureAction7);
                            measureActionBar.AddQuickAction(measureAction8);

                            // Without this call, a tap on a measure action would not reach this
                            // activity's quick-action callback.
                            measureActionBar.SetOnQuickActionClickListener(this);
                        }

                        measureActionBar.Show(sender);
                        break;

                    case 4:
                        // Positions 4, 6 and 7 each set inputButtons from a ResourceIds lookup
                        // cast to CADInputButtons, then call cadView.Abort. Both steps run on
                        // every tap.
                        inputButtons = (CADInputButtons)ResourceIds.GetInt(132470);
                        cadView.Abort();
                        break;

                    case 5:
                        // Position 5 serves two purposes. When the panel is visible it changes the
                        // input mode like positions 4, 6 and 7; otherwise it opens the osnap menu.
                        if (isPanelVisible)
                        {
                            inputButtons = (CADInputButtons)ResourceIds.GetInt(132474);
                            cadView.Abort();
                        }
                        else
                        {
                            ShowOsnapMenu();
                        }
                        break;

                    case 6:
                        inputButtons = (CADInputButtons)ResourceIds.GetInt(132478);
                        cadView.Abort();
                        break;

                    case 7:
                        inputButtons = (CADInputButtons)ResourceIds.GetInt(132482);
                        cadView.Abort();
                        break;

                    case 8:
                        // Position 8 delegates to ShowPointActions and passes it no argument.
                        ShowPointActions();
                        break;

                    case 9:
                        // Positions 9, 11 and 12 need a selected topo point; when
                        // selectedTopoPoint is null the tap does nothing.
                        if (selectedTopoPoint == null)
                            break;
                        StartTopoPointActivity();
                        break;

                    case 10:
                        // With no selected entity, position 10 does nothing.
                        if (selectedEntity == null)
                        {
                            break;
                        }
                        // This is an exact type match, so an instance of a subclass of ParcelLine
                        // fails the test and goes to RunToolAction instead.
                        if (selectedEntity.GetType() == typeof(ParcelLine))
                        {
                            Intent editParcelIntent = new Intent(this, typeof(ParcelActivity));
                            // The intent carries no extras. The entity is handed over through
                            // surveyContext's selected-item list instead, which is created on
                            // demand and then reduced to this single entity.
                            if (surveyContext.SelectedItemList.currentSelectedItems == null)
                            {
                                surveyContext.SelectedItemList.currentSelectedItems = new List<CadEntity>();
                            }
                            surveyContext.SelectedItemList.currentSelectedItems.Clear();
                            surveyContext.SelectedItemList.currentSelectedItems.Add(selectedEntity);
                            // The request code comes from a ResourceIds lookup, so the result
                            // handler must compare against the same looked-up value.
                            this.StartActivityForResult(editParcelIntent, ResourceIds.GetInt(132486));
                        }
                        else
                        {
                            // Entities of any other type run a tool action whose identifier also
                            // comes from ResourceIds.
                            RunToolAction(ResourceIds.GetInt(132490));
                        }
                        break;

                    case 11:
                        if (selectedTopoPoint == null)
                            break;
                        // Positions 11 and 12 differ only in the tool-action identifier they pass
                        // to RunToolAction.
                        RunToolAction(ResourceIds.GetInt(132494));
                        break;

                    case 12:
                        if (selectedTopoPoint == null)
                            break;
                        RunToolAction(ResourceIds.GetInt(132498));
                        break;

                    case 13:
                        {
                            // The task receives this activity and a flag from a ResourceIds lookup
                            // compared with zero. Unlike the popups, a new task object is created
                            // on every tap.
                            DeleteEntitiesTask deleteTask = new DeleteEntitiesTask(this, ResourceIds.GetInt(132502) != 0);
                            // Both the array length and the index written next come from
                            // ResourceIds lookups. The index must be below the length, or the
                            // assignment throws IndexOutOfRangeException before the task runs.
                            Java.Lang.Object[] taskArgs = new Java.Lang.Object[ResourceIds.GetInt(132506)];
                            taskArgs[ResourceIds.GetInt(132510)] = "";
                            deleteTask.Execute(taskArgs);
                        }
                        break;

                    case 14:
                        // Position 14 calls RefreshPendingItems directly, without any selection
                        // check.
                        RefreshPendingItems();
                        break;

                    case 15:
                        // Positions 15 and 16 pass the sender on to their quick-action helpers.
                        ShowStandardViewQuickActions(sender);
                        break;

                    case 16:
                        ShowViewQuickActions(sender);
                        break;

                    case 17:
                        // The leading buttons are hidden first, and then four buttons get their
                        // visibility set, with both the indices and the ViewStates values taken
                        // from ResourceIds lookups. The casts throw InvalidCastException if
                        // BottomBar is not a ToolBar.
                        HideLeadingBarButtons();
                        ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(132514), (ViewStates)ResourceIds.GetInt(132518));
                        ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(132522), (ViewStates)ResourceIds.GetInt(132526));
                        ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(132530), (ViewStates)ResourceIds.GetInt(132534));
                        ((ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(132538), (ViewStates)ResourceIds.GetInt(132542));
                        break;

                    case 18:
                        break;

                    case 19:
                        // Position 19 starts the offline map download, with no check on selection
                        // or map state here.
                        StartOfflineMapDownload();
                        break;
                }
            }
        }
    }
}
