/*
 * Shows the polyline references of the host's current axis as a list and reacts to taps on it.
 * Tapping a row marks it selected and starts a waiting-dialog task that looks up the matching axis
 * and loads its data off the UI thread; a successful load ends with a zoom on the UI thread.
 * Tapping the row that was tapped last also opens a popup with a delete entry. Delete asks for
 * confirmation, then removes the reference from the database and the list and moves the selection.
 * The popup menu's Tag carries the row index between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;

using MIRITIA;
using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.Roads
{
	/// <summary>
	/// Implements the popup listener interfaces so show_menu can register the fragment itself for
	/// item clicks and dismissal.
	/// </summary>
	public class RoadEdgeFragment : Android.Support.V4.App.Fragment, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        public View view = null;
        internal AxisActivity HostActivity;
        private Bundle _bundle;
		internal TextView MessageView;
        internal ListView PolylineList;
        internal PolylineAdapter Adapter;
		/// <summary>
		/// Last tapped position; it starts at 0, so the first tap on row 0 opens the menu at once.
		/// </summary>
		private int selectionId = 0;
		/// <summary>
		/// Kept between show_menu and the delete callbacks because its Tag holds the index of the
		/// row to delete.
		/// </summary>
		internal MIRITIA.Components.UI.PopupMenu actionMenu = null;


        public RoadEdgeFragment()
            :
            base()
        {
        }

        /// <summary>
        /// Only this constructor sets HostActivity; after the parameterless one, OnCreateView takes
        /// it from the hosting activity.
        /// </summary>
        public RoadEdgeFragment(AxisActivity activity)
            :
            base()
        {
            this.HostActivity = activity;
            _bundle = new Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After the parameterless constructor the hosting activity has to be an AxisActivity,
            // as the 'as' cast yields null otherwise.
            if (HostActivity == null)
                HostActivity = Activity as AxisActivity;
            view = inflater.Inflate(Resource.Layout.RoadEdge, container, false);

            PolylineList = (ListView)view.FindViewById(Resource.Id.lstRoadEdges);
            Adapter = new PolylineAdapter(HostActivity, HostActivity, Resource.Layout.RoadEdgesElementsListItem, HostActivity.m_Axis.PolylinesReference);
            PolylineList.Adapter = Adapter;
            PolylineList.ItemClick += lst_ItemClick;

            // With no references, the background lookup throws, the task reports failure and the
            // closing zoom is skipped.
            show_item(0);

			MessageView = (TextView)view.FindViewById(Resource.Id.txtList0);
			MessageView.Text = HostActivity.strList[(int)strListIndexes.strSections];

            UpdateEmptyState();

            // Marks the first row again after show_item(0), so it is drawn
            // highlighted while its axis loads.
            Adapter.SetItemSelected(0, true);
            HostActivity.Drawing.ZoomAll(true);

            return view;
        }

		internal void UpdateEmptyState()
        {
			// The header text and the list are shown or hidden together, depending only on whether
			// any reference exists.
			if (HostActivity.m_Axis.PolylinesReference.Count > 0)
            {
				MessageView.Visibility = ViewStates.Visible;
				PolylineList.Visibility = ViewStates.Visible;
            }
            else
            {
				MessageView.Visibility = ViewStates.Gone;
				PolylineList.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Marks pos selected, then loads that row's axis on a
        /// waiting-dialog task; the position travels as a string parameter.
        /// </summary>
        private void show_item(int pos)
        {
            // The task takes Java strings, so the position travels as text and is parsed back in
            // TaskOnBackground.
            Java.Lang.String[] _params = new Java.Lang.String[1];
            _params[0] = new Java.Lang.String(pos.ToString());

            Adapter.SetItemSelected(pos, true);
            HostActivity.Drawing.ZoomAll(false);
            UpdateList();

            (new MIRITIA.Dialogs.WaitingDialogTask(HostActivity, HostActivity.strList[(int)strListIndexes.strWaiting],
               HostActivity.strList[(int)strListIndexes.strSaving] + "...",
               (MIRITIA.Dialogs.WaitingDialogTaskMainProc)TaskOnBackground, (MIRITIA.Dialogs.ProgressDialogTaskCompleteProc)TaskOnTerminated)).Execute(_params);
        }

        private void lst_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Every tap reloads its row, even a repeat tap on the selected row.
            if (e.Position >= 0)
            {
                show_item(e.Position);
            }

            // A second tap on the same row opens the menu; for example, tapping row 2 while
            // selectionId is 0 only stores 2, and tapping row 2 again opens the menu.
            if (selectionId == e.Position)
            {
                show_menu(e.View, e.Position);
            }
            else
            {
                selectionId = e.Position;
            }
        }

        /// <summary>
        /// Runs off the UI thread, finds the axis by the reference's polyline id and loads it from
        /// the database only when not yet loaded; a missing axis, a bad index or any exception
        /// returns false.
        /// </summary>
        private bool TaskOnBackground(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage _del, params Java.Lang.String[] _params)
        {
            int _position;

            try
            {
                _position = Convert.ToInt32(_params[0].ToString());
                TAxis Axis = HostActivity.m_doc.Axis.FindAxis(HostActivity.m_Axis.PolylinesReference[_position].IDPolyline);

                if (Axis != null)
                {
                    if (!Axis.Loaded)//carga el eje desde la base de datos si no lo estaba
                    {
                        Axis.LoadAxisData(Axis.RecordId);
                    }

                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        private void TaskOnTerminated(bool taskCompleted)
        {
            Action action = null;

            // Only a successful load triggers the zoom, posted to the UI thread.
            if (taskCompleted)
            {
                HostActivity.RunOnUiThread(action ?? (action = () =>
                {
                    HostActivity.Drawing.ZoomAll(true);
                }));
            }
        }

        public void UpdateList()
        {
            Adapter.NotifyDataSetChanged();
        }


        #region popup events

        public void OnPopupDismiss()
        {
        }

        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            int iIndex;

            switch (actionId)
            {
                // Action 1 is the delete entry built in show_menu; the zoom here runs at once,
                // before the user answers the confirmation.
                case 1:
                    iIndex = (int)actionMenu.Tag;
                    DoDeleteSelectedItem(iIndex);
                    HostActivity.Drawing.ZoomAll(true);
                    break;
            }
        }

        #endregion

        #region menu functions

        /// <summary>
        /// Builds a one-entry popup anchored to the tapped row view and keeps the row position in
        /// the menu's Tag; any failure while building or showing it is ignored.
        /// </summary>
        private void show_menu(Object sender, int data)
        {
            try
            {
                actionMenu = new MIRITIA.Components.UI.PopupMenu(HostActivity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);

                actionMenu.AddPopupItem(new PopupItem(1, HostActivity.strList[(int)strListIndexes.strCmdDel],
                        Resources.GetDrawable(Resource.Drawable.ico_delete)));

                actionMenu.SetOnActionItemClickListener(this);
                actionMenu.SetOnDismissListener(this);
                actionMenu.Tag = data;
                actionMenu.Show((View)sender);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only checks the range and asks for confirmation; the removal itself happens in
        /// QuestionDeleteConfirmed, which reads the index from actionMenu.Tag again.
        /// </summary>
        private void DoDeleteSelectedItem(int nPos)
        {
            if (nPos >= 0)
            {
                if (nPos < HostActivity.m_Axis.PolylinesReference.Count)
                {
                    MIRITIA.Messages.MessageWarningYesNo(HostActivity, HostActivity.strList[(int)strListIndexes.strCmdDel], HostActivity.strList[(int)strListIndexes.strMsgConfirmDelete],
                        new MIRITIA.Messages.MessageProc(QuestionDeleteConfirmed));
                }
            }
        }

        private void QuestionDeleteConfirmed(MIRITIA.Messages.DialogButton button)
        {
            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                int iIndex = (int)actionMenu.Tag;

                if (iIndex >= 0)
                {
                    // The range is checked against the current count before anything is deleted.
                    if (iIndex < HostActivity.m_Axis.PolylinesReference.Count)
                    {
                        TPolylineReference _prf = HostActivity.m_Axis.PolylinesReference[iIndex];

                        // The reference is deleted from the document database first, then removed
                        // from the in-memory list the adapter shows.
                        _prf.Delete(HostActivity.m_doc.Database);
                        HostActivity.m_Axis.PolylinesReference.Remove(_prf);

                        // When the last row was removed, the selection steps back one: with 3 rows
                        // and index 2 deleted the count becomes 2 and row 1 is selected, while
                        // deleting the only row leaves -1.
                        if (iIndex == HostActivity.m_Axis.PolylinesReference.Count)
                        {
                            iIndex--;
                        }

                        Adapter.SetItemSelected(iIndex, true);
                        // The Tag follows the new selection, so a later delete through this menu
                        // acts on that row.
                        actionMenu.Tag = iIndex;
                        Adapter.NotifyDataSetChanged();
                        UpdateEmptyState();
                    }
                }
            }
        }

        #endregion
    }
}
