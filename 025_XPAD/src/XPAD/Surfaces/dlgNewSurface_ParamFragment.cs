/*
 * Builds and drives the parameter page of the new-surface dialog: it inflates a layout holding a
 * switch and three read-only list panels, captions them from the host's Labels table and wires
 * their events. The data lives on the host dlgNewSurface (SelectedPoints, Breaklines, Boundaries),
 * and the fragment only reads, clears or fills it. Each panel shows that list's count followed by
 * a label. Tapping a panel opens a menu whose choices call back into the host, clear a list, or
 * launch XCad4DActivity through the host for a result. OnCreateView must run before any other
 * member, because the panel fields are set there.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using static MIRITIA.Components.UI.Dialogs;

using MIRITIA.Components.UI;
using Surveying;


namespace XPAD.Surfaces
{
    public class dlgNewSurface_ParamFragment : Android.Support.V4.App.Fragment
    {
        private const short ghost_postPointCreation = 1;
        private const short ghost_enterCoordinates = 2;
        /// <summary>
        /// Item ids matched against the value the left-points quick action menu passes back to its
        /// callback.
        /// </summary>
        private const short ghostList_postPointCreation = 1;
        private const short ghostList_enterCoordinates = 2;

        /// <summary>
        /// Root view inflated in OnCreateView; it stays null until then.
        /// </summary>
        public Android.Views.View view = null;

        /// <summary>
        /// Host dialog that owns the lists and labels. It is set by the second constructor, or
        /// taken from Activity in OnCreateView.
        /// </summary>
        private dlgNewSurface dlgNewSurface;
        private PanelLabelInput panelProgressiveSelection;

        internal PanelSwitchInput SeparatorSwitchInput;
        internal PanelTextButtonInput FirstListInput;
        internal PanelTextButtonInput SecondListInput;
        internal PanelTextButtonInput ThirdListInput;

        /// <summary>
        /// Switch state kept across view recreation. It is seeded from a resource flag, saved in
        /// OnPause and written back to the switch by RefreshViews.
        /// </summary>
        private bool currentProgressiveSelection;

        /// <summary>
        /// A parameterless constructor lets the platform recreate the fragment. An instance made
        /// this way takes its dlgNewSurface from the hosting activity when its view is created.
        /// </summary>
        public dlgNewSurface_ParamFragment()
        {
            // Any nonzero resource value turns the switch on by default.
            this.currentProgressiveSelection = (MIRITIA.Mobile.Resources.Res_UseProgressiveSelection != 0);
        }

        public dlgNewSurface_ParamFragment(dlgNewSurface activity) : this()
        {
            dlgNewSurface = activity;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Saves the switch before the view may be destroyed, so the next OnCreateView restores
            // it through RefreshViews.
            this.currentProgressiveSelection = SeparatorSwitchInput.SwitchComponent.Checked;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After the platform recreates the fragment this field is null, so the host is
            // recovered from the activity. The as cast yields null when the activity is of another
            // type.
            if (this.dlgNewSurface == null)
            {
                this.dlgNewSurface = this.Activity as dlgNewSurface;
            }

            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.dlgAddSurface_Param, container, false);
            panelProgressiveSelection = view.FindViewById<PanelLabelInput>(Resource.Id.panelProgressiveSelection);

            SeparatorSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelByCenterLine);

            FirstListInput = view.FindViewById<PanelTextButtonInput>(Resource.Id.panelLeftPoints);
            SecondListInput = view.FindViewById<PanelTextButtonInput>(Resource.Id.panelNewCenterLine);
            ThirdListInput = view.FindViewById<PanelTextButtonInput>(Resource.Id.panelRightPoints);


            ((PanelInput)panelProgressiveSelection).Caption = dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrProgressiveSelection];

            ((PanelInput)SeparatorSwitchInput).Caption = dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrByCenterLine];
            ((PanelInput)FirstListInput).Caption = dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrLeftPoints];
            ((PanelInput)SecondListInput).Caption = dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrNewCLine];
            ((PanelInput)ThirdListInput).Caption = dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrRightPoints];


            // The switch shows or hides the three list panels. Each panel's edit button opens its
            // own menu.
            SeparatorSwitchInput.SwitchComponent.OnChangedValue += panelByCenterLine_OnValueChanged;

            FirstListInput.EditComponent.OnEditButtonClick += panelLeftPoints_OnEdit;
            SecondListInput.EditComponent.OnEditButtonClick += panelNewCenterLine_OnEdit;
            ThirdListInput.EditComponent.OnEditButtonClick += panelRightPoints_OnEdit;


            ((TextEdit)FirstListInput.EditComponent).ReadOnly = true;

            ((TextEdit)SecondListInput.EditComponent).ReadOnly = true;
            ((TextEdit)ThirdListInput.EditComponent).ReadOnly = true;



            // Runs only after every panel field is assigned, because RefreshViews dereferences all
            // of them.
            RefreshViews();

            return view;
        }

        /// <summary>
        /// Rewrites the switch and all three counts from the host lists. For example, 3 selected
        /// points, 0 breaklines and 2 boundaries give "3 ", "0 " and "2 ", each followed by the
        /// points label.
        /// </summary>
        internal void RefreshViews()
        {
            SeparatorSwitchInput.SwitchComponent.Checked = this.currentProgressiveSelection;

            ((TextView)FirstListInput.EditComponent).Text = dlgNewSurface.SelectedPoints.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];
            ((TextView)SecondListInput.EditComponent).Text = dlgNewSurface.Breaklines.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];
            ((TextView)ThirdListInput.EditComponent).Text = dlgNewSurface.Boundaries.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];
        }

        /// <summary>
        /// Checked shows the three list panels and hides the switch's separator. Unchecked hides
        /// the panels and shows the separator, so exactly one of the two is visible.
        /// </summary>
        private void panelByCenterLine_OnValueChanged(object sender, EventArgs e)
        {
            if (this.SeparatorSwitchInput.SwitchComponent.Checked)
            {
                this.SeparatorSwitchInput.Separator_Visibility = ViewStates.Gone;

                this.FirstListInput.Visibility = ViewStates.Visible;
                this.SecondListInput.Visibility = ViewStates.Visible;
                this.ThirdListInput.Visibility = ViewStates.Visible;
            }
            else
            {
                this.SeparatorSwitchInput.Separator_Visibility = ViewStates.Visible;

                this.FirstListInput.Visibility = ViewStates.Gone;
                this.SecondListInput.Visibility = ViewStates.Gone;
                this.ThirdListInput.Visibility = ViewStates.Gone;
            }
        }

        private void panelLeftPoints_OnEdit(object sender, EventArgs e)
        {
            // When points are already chosen the list page opens directly; the menu is offered
            // only when the selection is empty.
            if (dlgNewSurface.SelectedPoints.Count > 0)
            {
                dlgNewSurface.ShowListPage();
            }
            else
            {
                // The callback compares the chosen item with two local constants and two ids from
                // ResourceIds. Any other value does nothing.
                dlgNewSurface.ShowQuickActionMenu(((PanelInput)FirstListInput).Caption, delegate (int item)
                    {
                        if (item == ghostList_postPointCreation)
                        {
                            // Points are collected before the list page is shown, so that the page
                            // opens with them.
                            dlgNewSurface.CollectTopoPoints();
                            dlgNewSurface.ShowListPage();
                        }
                        else if (item == ghostList_enterCoordinates)
                        {
                            dlgNewSurface.StartSurveyDataActivity();
                        }
                        else if (item == ResourceIds.GetInt(274273))
                        {
                            dlgNewSurface.StartCadActivity();
                        }
                        else if (item == ResourceIds.GetInt(274277))
                        {
                            dlgNewSurface.ClearSelection();
                        }
                    });
            }
        }

        /// <summary>
        /// Updates only the left count, for callers that change SelectedPoints alone.
        /// </summary>
        internal void RefreshFirstListCount()
        {
            ((TextView)FirstListInput.EditComponent).Text = dlgNewSurface.SelectedPoints.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];
        }

        private void panelNewCenterLine_OnEdit(object sender, EventArgs e)
        {
            opnDlgAddSurface_Param_NewCenterLine_Menu();
        }

        /// <summary>
        /// Two-entry menu for the centre-line panel. Each entry's caption and id come from
        /// ResourceIds, and the callback maps the returned id to either drawing or clearing.
        /// </summary>
        private void opnDlgAddSurface_Param_NewCenterLine_Menu()
        {
            List<QuickAction> actions = new List<QuickAction>();
            actions.Add(new QuickAction(dlgNewSurface.Labels[ResourceIds.GetInt(274285)], ResourceIds.GetInt(274289)));
            actions.Add(new QuickAction(dlgNewSurface.Labels[ResourceIds.GetInt(274293)], ResourceIds.GetInt(274297)));

            Dialogs.DialogMenuList(dlgNewSurface, ((PanelInput)SecondListInput).Caption, actions, ResourceIds.GetInt(274301) != 0, ResourceIds.GetInt(274305) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(274309)), delegate (int item)
            {
                if (item == ResourceIds.GetInt(274313))
                {
                    opnDlgAddSurface_Param_NewCenterLine_Draw();
                }
                else if (item == ResourceIds.GetInt(274317))
                {
                    opnDlgAddSurface_Param_NewCenterLine_ClearPointsFromMenu();
                }
            });
        }

        private void opnDlgAddSurface_Param_NewCenterLine_Draw()
        {
            // The array length, each index and each value all come from ResourceIds. The length
            // must cover both indices written here, or the assignment throws
            // IndexOutOfRangeException.
            int[] selectionFilter = new int[ResourceIds.GetInt(274321)];
            selectionFilter[ResourceIds.GetInt(274325)] = ResourceIds.GetInt(274329);
            selectionFilter[ResourceIds.GetInt(274333)] = ResourceIds.GetInt(274337);

            Intent intent = new Intent(dlgNewSurface, typeof(XPAD.CAD.XCad4DActivity));
            intent.PutExtra(StringTable.GetString2(8854), (short)ResourceIds.GetInt(274341));
            intent.PutExtra(StringTable.GetString2(1894), selectionFilter);
            // Started on the host activity, so the result arrives in the host's OnActivityResult
            // and not in this fragment.
            dlgNewSurface.StartActivityForResult(intent, ResourceIds.GetInt(274345));
        }

        private void opnDlgAddSurface_Param_NewCenterLine_ClearPointsFromMenu()
        {
            // Clears the shared list on the host and at once shows the new count, which is 0.
            dlgNewSurface.Breaklines.Clear();
            ((TextView)SecondListInput.EditComponent).Text = dlgNewSurface.Breaklines.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];
        }

        /// <summary>
        /// Replaces Breaklines with the drawing's current selection. For example, 4 selected
        /// entities leave Breaklines at 4, the label at "4 " plus the points label, and the
        /// selection empty. With a null or empty selection, Breaklines stays cleared and the label
        /// shows 0.
        /// </summary>
        internal void LoadSecondListFromModel()
        {
            opnDlgAddSurface_Param_NewCenterLine_ClearPointsFromMenu();

            if (dlgNewSurface.Project.Drawing.SelectedEntities != null)
            {
                if (dlgNewSurface.Project.Drawing.SelectedEntities.Count >= 1)
                {
                    for (int i = 0; i < dlgNewSurface.Project.Drawing.SelectedEntities.Count; i++)
                    {
                        dlgNewSurface.Breaklines.Add(dlgNewSurface.Project.Drawing.SelectedEntities[i]);
                    }

                    ((TextView)SecondListInput.EditComponent).Text = dlgNewSurface.Breaklines.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];

                    // Empties the drawing selection once it is copied, so a later load into the
                    // other list does not pick up the same entities.
                    dlgNewSurface.Project.Drawing.SelectedEntities.Clear();
                }
            }
        }

        private void panelRightPoints_OnEdit(object sender, EventArgs e)
        {
            opnDlgAddSurface_Param_Right_Menu();
        }

        /// <summary>
        /// Same menu shape as the centre-line menu, with its own ids, applied to the right-hand
        /// panel and to Boundaries.
        /// </summary>
        private void opnDlgAddSurface_Param_Right_Menu()
        {
            List<QuickAction> actions = new List<QuickAction>();
            actions.Add(new QuickAction(dlgNewSurface.Labels[ResourceIds.GetInt(274369)], ResourceIds.GetInt(274373)));
            actions.Add(new QuickAction(dlgNewSurface.Labels[ResourceIds.GetInt(274377)], ResourceIds.GetInt(274381)));

            Dialogs.DialogMenuList(dlgNewSurface, ((PanelInput)ThirdListInput).Caption, actions, ResourceIds.GetInt(274385) != 0, ResourceIds.GetInt(274389) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(274393)), delegate (int item)
            {
                if (item == ResourceIds.GetInt(274397))
                {
                    opnDlgAddSurface_Param_Right_Draw();
                }
                else if (item == ResourceIds.GetInt(274401))
                {
                    opnDlgAddSurface_Param_Right_ClearPointsFromMenu();
                }
            });
        }

        private void opnDlgAddSurface_Param_Right_Draw()
        {
            // Built like the centre-line filter, but with separate resource ids for the size,
            // indices, values, extra and request code.
            int[] selectionFilter = new int[ResourceIds.GetInt(274405)];
            selectionFilter[ResourceIds.GetInt(274409)] = ResourceIds.GetInt(274413);
            selectionFilter[ResourceIds.GetInt(274417)] = ResourceIds.GetInt(274421);

            Intent intent = new Intent(dlgNewSurface, typeof(XPAD.CAD.XCad4DActivity));
            intent.PutExtra(StringTable.GetString2(8854), (short)ResourceIds.GetInt(274425));
            intent.PutExtra(StringTable.GetString2(1894), selectionFilter);
            dlgNewSurface.StartActivityForResult(intent, ResourceIds.GetInt(274429));
        }

        private void opnDlgAddSurface_Param_Right_ClearPointsFromMenu()
        {
            // Boundaries is shared with the host, so clearing it here also empties it for the
            // host.
            dlgNewSurface.Boundaries.Clear();
            ((TextEdit)ThirdListInput.EditComponent).Text = dlgNewSurface.Boundaries.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];
        }

        /// <summary>
        /// Mirror of LoadSecondListFromModel for Boundaries. It clears first, so repeated calls
        /// replace the list rather than append to it.
        /// </summary>
        internal void LoadThirdListFromModel()
        {
            opnDlgAddSurface_Param_Right_ClearPointsFromMenu();

            if (dlgNewSurface.Project.Drawing.SelectedEntities != null)
            {
                if (dlgNewSurface.Project.Drawing.SelectedEntities.Count >= 1)
                {
                    for (int i = 0; i < dlgNewSurface.Project.Drawing.SelectedEntities.Count; i++)
                    {
                        dlgNewSurface.Boundaries.Add(dlgNewSurface.Project.Drawing.SelectedEntities[i]);
                    }

                    ((TextView)ThirdListInput.EditComponent).Text = dlgNewSurface.Boundaries.Count.ToString() + " " + dlgNewSurface.Labels[MIRITIA.Mobile.Resources.Res_MtrPoints];

                    // Clearing the selection here keeps the same entities from also being loaded
                    // into Breaklines.
                    dlgNewSurface.Project.Drawing.SelectedEntities.Clear();
                }
            }
        }
    }
}
