/*
 * Android screen that lists survey points whose type matches one of four values, taken from either
 * the survey's datum points or its topo points depending on a boolean intent extra. From this
 * screen the user can add, measure, edit, search for, toggle and delete those points. The activity
 * owns one EntityCollection and hands that same instance to the nested PointsAdapter as its items,
 * so every list change goes through it and is followed by an adapter redraw or RefreshView.
 * Editing and manual entry pass points to and from child activities through the survey's temporary
 * point list: it is filled before a child starts, then read and cleared in OnActivityResult.
 * Deletions remove a point from the database, from the survey collection for the current mode and
 * from the list, either one at a time after a confirm dialog or in bulk inside a progress task.
 */
namespace XPAD.Monitor
{
    using System;
    using System.Collections.Generic;

    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using MIRITIA;
    using MIRITIA.Components.UI;
    using Surveying;
    using XPAD.Survey;

    using H = MIRITIA.Components.UI.PopupWindows;
    using J = MIRITIA.Components.UI.ToolBar;
    using O = MIRITIA.Components.UI.AdvanceListViewAdapter;
    using P = Android.Views.View;
    using T = XPAD.Survey.TTopoPoint;
    using Z = MIRITIA.Components.UI.PopupMenu;


    #region MonitorTPSPoints
    /// <summary>
    /// The activity itself receives bottom-bar clicks, popup item clicks and popup dismissal; it
    /// registers for them in InitControls and ShowPointPopup.
    /// </summary>
    [global::Android.App.ActivityAttribute(Label = "MonitorTPSRefPoints")]
    public class MonitorTPSPoints : MIRITIA.Components.UI.BaseActivity, J.IOnBarListener, H.IActionItemClickListener, H.IPopupDismissListener
    {
        public const string PARAM_REFPOINTS = "_refPoints";

        private const short BOTTOMBAR_BACK = 0;
        private const short BOTTOMBAR_MENU = 1;
        private const short BOTTOMBAR_ADD = 2;
        private const short BOTTOMBAR_DELETE = 3;

        private const short REQUEST_NEW_POINT = 1;
        private const short REQUEST_MEASURE_POINT = 2;
        private const short REQUEST_EDIT_POINT = 3;

        private const short POPUP_EDIT = 1;
        private const short POPUP_DELETE = 2;

        /// <summary>
        /// Points shown in the list
        /// </summary>
        private EntityCollection points;

        private ListView listView;
        private TextView lbEmpty;
        private TextView lbCount;

        /// <summary>
        /// Created once in InitControls over the same collection as points, so its Count and Items
        /// follow every change made to points.
        /// </summary>
        private PointsAdapter adapter;
        /// <summary>
        /// Rebuilt on each row tap; its Tag carries the tapped position to the edit and delete
        /// callbacks that run later.
        /// </summary>
        private Z popupMenu;

        /// <summary>
        /// <see cref="CommandLineInvoker"/>
        /// </summary>
        private CommandLineInvoker document;

        /// <summary>
        /// True when the list shows the reference (datum) points
        /// </summary>
        private bool refPoints;

        /// <summary>
        /// Sent to the measuring screen. It starts from the survey configuration in InitControls
        /// and is then replaced by whatever value that screen returns.
        /// </summary>
        private bool checkBubble;
        /// <summary>
        /// Localized texts. Every title, label and message here is picked from this array by an
        /// index read from ResourceIds, so the array must be loaded before InitControls runs.
        /// </summary>
        private string[] strings;

        public MonitorTPSPoints()
            : base((AppBarOptions)ResourceIds.GetInt(321917))
        {
        }

        /// <summary>
        /// The order here matters. InitControls needs strings for titles and refPoints to choose
        /// the datum or topo collection, and it looks up views that exist only after
        /// SetContentView.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.strings = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(321189));
            // When the extra is missing, the default is whether a value read from ResourceIds is
            // non-zero.
            this.refPoints = this.Intent.GetBooleanExtra(StringTable.GetString2(12680), ResourceIds.GetInt(321193) != 0);

            this.SetContentView(ResourceIds.GetInt(321197));

            this.InitControls();
        }

        /// <summary>
        /// Dispatches bottom-bar taps by button position. Clicks from any bar other than BottomBar
        /// are ignored, and positions matching none of the branches do nothing.
        /// </summary>
        public void OnBarItemClicked(J sender, int position)
        {
            if ((object)sender != this.BottomBar)
            {
                return;
            }

            if (position == BOTTOMBAR_BACK)
            {
                // While the adapter is in the state matched here, Back only clears the selection
                // and the screen stays open. In any other state it sets the result code and
                // finishes.
                if ((int)this.adapter.State == ResourceIds.GetInt(321201))
                {
                    this.adapter.ClearSelection();
                    return;
                }

                this.SetResult((Result)ResourceIds.GetInt(321205));
                this.Finish();
            }
            else if (position == ResourceIds.GetInt(321209))
            {
                this.ShowMenu();
            }
            else if (position == ResourceIds.GetInt(321213))
            {
                this.AddNewPoint();
            }
            else if (position == ResourceIds.GetInt(321217))
            {
                this.DeleteCheckedPoints();
            }
        }

        /// <summary>
        /// Three child results are told apart by request code: a manually entered point, a
        /// measurement and an edited point. Any other request code, or a result without the
        /// expected code, changes nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == ResourceIds.GetInt(321221) && (int)resultCode == ResourceIds.GetInt(321225))
            {
                if (data != null)
                {
                    // The child activity leaves the point in the survey's temporary list. It is
                    // read at an index from ResourceIds and the list is cleared right away, so the
                    // next handoff cannot pick up a stale point.
                    TTopoPoint point = this.document.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(321229));
                    this.document.Survey.ClearTmpTopoPointList();

                    // AddPoint returns at once if the temporary list gave back null.
                    this.AddPoint(point);
                }
            }
            else if (requestCode == ResourceIds.GetInt(321233))
            {
                // The bubble-check choice made on the measuring screen is kept, so the next
                // MeasurePoint passes it back. Back on that screen returns no data and keeps it.
                if (data != null)
                {
                    this.checkBubble = data.GetBooleanExtra(StringTable.GetString2(5823), ResourceIds.GetInt(321237) != 0);
                }

                // Only a result matching this code stores anything. checkBubble above is updated
                // for any result that carried data, whatever its code.
                if ((int)resultCode == ResourceIds.GetInt(321241))
                {
                    // The list is rebuilt from the survey collection for the current mode, so it
                    // shows what the survey holds now; the item at the index read below is then
                    // finished off.
                    if (this.refPoints)
                    {
                        this.LoadPoints(this.document.Survey.DatumPoints);
                    }
                    else
                    {
                        this.LoadPoints(this.document.Survey.TopoPoints);
                    }

                    // In order, that item gets a datum point type when reference points are
                    // listed, the Used flag, and the distance and elevation tolerances from the
                    // monitor's TPS settings. It is then saved to the database before the rows are
                    // redrawn.
                    TTopoPoint point = this.adapter.Items[ResourceIds.GetInt(321245)] as TTopoPoint;
                    if (this.refPoints)
                    {
                        point.PointType = (XPAD.Survey.TPointType)ResourceIds.GetInt(321249);
                    }

                    point.Used = ResourceIds.GetInt(321253) != 0;
                    point.DistanceTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance;
                    point.ElevationTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.ElevationTolerance;
                    point.Save(this.document.Database);

                    // NotifyDataSetChanged redraws the rows only. RefreshView updates the empty
                    // label, the bottom-bar button and the counter, which the adapter does not
                    // touch.
                    this.adapter.NotifyDataSetChanged();
                    this.RefreshView();
                }
            }
            else if (requestCode == ResourceIds.GetInt(321257) && (int)resultCode == ResourceIds.GetInt(321261) && data != null)
            {
                // EditPoint sent the row position out under this same extra key, and it comes back
                // here. The default for a missing value is read from ResourceIds, and UpdatePoint
                // rejects any value outside the list.
                int position = data.GetIntExtra(StringTable.GetString2(14007), ResourceIds.GetInt(321265));

                TTopoPoint point = this.document.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(321269));
                this.document.Survey.ClearTmpTopoPointList();

                this.UpdatePoint(position, point);
            }
        }

        /// <summary>
        /// Initializes the controls
        /// </summary>
        private void InitControls()
        {
            // The document is captured once here and reused for the activity's lifetime.
            // checkBubble starts from the survey configuration until a measurement returns another
            // choice.
            this.document = MainActivity.AppActivity.Document;
            this.checkBubble = this.document.SurveyConfig.CheckEBubble;

            if (this.refPoints)
            {
                this.AppBar.Title = this.strings[ResourceIds.GetInt(321273)];
            }
            else
            {
                this.AppBar.Title = this.strings[ResourceIds.GetInt(321277)];
            }

            // Four buttons are added. OnBarItemClicked and the visibility calls elsewhere address
            // them by the positions they get here, and the next call hides or shows one of them
            // right away.
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(321281));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(321285));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(321289));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(321293));
            ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321297), (ViewStates)ResourceIds.GetInt(321301));
            ((J)this.BottomBar).RegisterBarListener(this);

            this.listView = this.FindViewById<ListView>(ResourceIds.GetInt(321305));
            this.lbEmpty = this.FindViewById<TextView>(ResourceIds.GetInt(321309));
            this.lbEmpty.Text = this.strings[ResourceIds.GetInt(321313)];
            this.lbCount = this.FindViewById<TextView>(ResourceIds.GetInt(321317));

            // A first popup is built so popupMenu is non-null from the start; ShowPointPopup
            // replaces it before each row action.
            this.popupMenu = new Z(this, (Z.PopupAnchor)ResourceIds.GetInt(321321));

            // The collection is created and filled before the adapter, so the adapter's first
            // Update already sees the points.
            this.points = new EntityCollection();
            if (this.refPoints)
            {
                this.LoadPoints(this.document.Survey.DatumPoints);
            }
            else
            {
                this.LoadPoints(this.document.Survey.TopoPoints);
            }

            // This collection instance becomes the adapter's items. LoadPoints later clears and
            // refills it in place rather than replacing it, and that is what keeps the adapter in
            // step with the list.
            this.adapter = new PointsAdapter(this, this.points, this.listView);
            this.listView.Adapter = this.adapter;
            this.listView.FastScrollEnabled = ResourceIds.GetInt(321325) != 0;

            // Row taps lead to the edit/delete popup; state changes swap the bottom-bar buttons.
            this.adapter.OnItemClick += new O.EventHandler_ItemClick(this.OnAdapterItemClick);
            this.adapter.OnStateChange += new O.EventHandler_StateChange(this.OnAdapterStateChange);

            // This must run after the adapter exists, because RefreshView reads adapter.Count.
            this.RefreshView();
        }

        /// <summary>
        /// Copies the monitoring points of the given collection into the list
        /// </summary>
        /// <param name="source">Source collection</param>
        private void LoadPoints(EntityCollection source)
        {
            // Clearing first means a repeated load, such as the one after a measurement, replaces
            // the list instead of appending duplicates.
            this.points.Clear();

            for (int i = 0; i < source.Count; i++)
            {
                TTopoPoint point = (TTopoPoint)source[i];

                // Only points whose type equals one of four values read from ResourceIds are
                // copied. For example, a source of ten points of which three match yields a list
                // of three. The other seven stay in the survey but never appear here.
                if ((int)point.PointType == ResourceIds.GetInt(321333)
                    || (int)point.PointType == ResourceIds.GetInt(321337)
                    || (int)point.PointType == ResourceIds.GetInt(321341)
                    || (int)point.PointType == ResourceIds.GetInt(321345))
                {
                    this.points.Add((CadEntity)point);
                }
            }
        }

        /// <summary>
        /// Updates the list visibility and the points counter
        /// </summary>
        internal void RefreshView()
        {
            // adapter.Count is points.Count, so this reflects the list after any load, add or
            // delete.
            if (this.adapter.Count > 0)
            {
                this.listView.Visibility = (ViewStates)ResourceIds.GetInt(321357);
                this.lbEmpty.Visibility = (ViewStates)ResourceIds.GetInt(321361);
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321365), (ViewStates)ResourceIds.GetInt(321369));
            }
            else
            {
                // With no points, the empty label is shown and the bottom-bar button at that
                // position gets the visibility read from ResourceIds.
                this.lbEmpty.Visibility = (ViewStates)ResourceIds.GetInt(321373);
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321377), (ViewStates)ResourceIds.GetInt(321381));
            }

            if (this.refPoints)
            {
                // The counter is a localized prefix, a separator from the string table and the
                // count; for 7 points the text ends with 7.
                this.lbCount.Text = this.strings[ResourceIds.GetInt(321385)] + StringTable.GetString2(10143) + this.adapter.Count.ToString();
            }
            else
            {
                this.lbCount.Text = this.strings[ResourceIds.GetInt(321389)] + StringTable.GetString2(10143) + this.adapter.Count.ToString();
            }
        }

        /// <summary>
        /// A tap clears any earlier selection and selects only that row, then opens the row popup
        /// anchored on the sender.
        /// </summary>
        private void OnAdapterItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            this.adapter.ClearSelection();
            this.adapter.SetSelectedItem(e.Position, ResourceIds.GetInt(321393) != 0);

            this.ShowPointPopup(sender, e.Position);
        }

        /// <summary>
        /// Each adapter state swaps the visibility of two bottom-bar buttons. A state matching no
        /// branch leaves the bar as it was.
        /// </summary>
        private void OnAdapterStateChange(O.AdapterState state)
        {
            if (state == O.AdapterState.Normal)
            {
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321397), (ViewStates)ResourceIds.GetInt(321401));
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321405), (ViewStates)ResourceIds.GetInt(321409));
            }
            else if ((int)state == ResourceIds.GetInt(321413))
            {
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321417), (ViewStates)ResourceIds.GetInt(321421));
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321425), (ViewStates)ResourceIds.GetInt(321429));
            }
            else if ((int)state == ResourceIds.GetInt(321433))
            {
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321437), (ViewStates)ResourceIds.GetInt(321441));
                ((J)this.BottomBar).SetButtonVisibility(ResourceIds.GetInt(321445), (ViewStates)ResourceIds.GetInt(321449));
            }
        }

        /// <summary>
        /// Shows the edit / delete popup for a point
        /// </summary>
        /// <param name="sender">Anchor view</param>
        /// <param name="position">Position</param>
        private void ShowPointPopup(object sender, int position)
        {
            // A row whose item is not a point gets no popup.
            TTopoPoint point = this.adapter.Items[position] as TTopoPoint;
            if (point == null)
            {
                return;
            }

            // A fresh popup is built for every tap, so its Tag holds the position of the latest
            // row. The edit and delete handlers read the position from this Tag, not from the
            // adapter selection.
            this.popupMenu = new Z(this, (Z.PopupAnchor)ResourceIds.GetInt(321453));
            this.popupMenu.AddPopupItem(new PopupItem(ResourceIds.GetInt(321457), this.strings[ResourceIds.GetInt(321461)], this.Resources.GetDrawable(ResourceIds.GetInt(321465))));
            this.popupMenu.AddPopupItem(new PopupItem(ResourceIds.GetInt(321469), this.strings[ResourceIds.GetInt(321473)], this.Resources.GetDrawable(ResourceIds.GetInt(321477))));
            this.popupMenu.SetOnActionItemClickListener(this);
            this.popupMenu.SetOnDismissListener(this);
            this.popupMenu.Tag = position;
            this.popupMenu.Show((View)sender);
        }

        public void OnPopUpMenuItemClick(H source, int pos, int actionId)
        {
            // Action ids are mapped relative to a base value from ResourceIds: the base itself
            // opens the editor, and the base plus one asks to delete. Any other id falls through
            // and does nothing.
            switch (actionId - ResourceIds.GetInt(321481))
            {
                case 0:
                    // The selection is cleared before the editor opens. For delete it stays until
                    // the confirm dialog is answered.
                    this.adapter.ClearSelection();
                    this.EditPoint((int)this.popupMenu.Tag);
                    break;

                case 1:
                    this.DeletePoint((int)this.popupMenu.Tag);
                    break;
            }
        }

        /// <summary>
        /// Closing the popup without a choice also removes the row highlight set in
        /// OnAdapterItemClick.
        /// </summary>
        public void OnPopupDismiss()
        {
            this.adapter.ClearSelection();
        }

        /// <summary>
        /// Opens the point editor
        /// </summary>
        /// <param name="position">Position</param>
        private void EditPoint(int position)
        {
            // Positions outside the list are ignored, which also covers an empty list.
            if (position < 0 || position >= this.adapter.Count)
            {
                return;
            }

            TTopoPoint point = this.adapter.Items[position] as TTopoPoint;

            Intent intent = new Intent(this, typeof(TopoPointActivity));
            intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(321489) != 0);
            // The row position goes along with the intent, so OnActivityResult can hand it back to
            // UpdatePoint.
            intent.PutExtra(StringTable.GetString2(14007), position);
            intent.PutExtra(StringTable.GetString2(60630), ResourceIds.GetInt(321493) != 0);

            // The temporary list is cleared and then given only this point, so the editor receives
            // exactly one point. OnActivityResult reads the edited copy back from the same list.
            this.document.Survey.ClearTmpTopoPointList();
            this.document.Survey.AddTmpTopoPointObj(point);

            // The mode flag tells the editor whether it is working on a reference point.
            intent.PutExtra(StringTable.GetString2(26604), this.refPoints);

            this.StartActivityForResult(intent, ResourceIds.GetInt(321497));
        }

        /// <summary>
        /// Replaces the point at the given position with the edited one
        /// </summary>
        /// <param name="position">Position</param>
        /// <param name="point">Edited point</param>
        internal void UpdatePoint(int position, TTopoPoint point)
        {
            // Does nothing for a null point or a position outside the list.
            if (point == null || position < 0 || position >= this.adapter.Count)
            {
                return;
            }

            // These start empty and default. If no survey point matches the id, they stay that
            // way, and the two comparisons at the end run against them.
            string oldName = "";
            MIRITIA.Core.XYZPoint oldPosition = default(MIRITIA.Core.XYZPoint);

            if (this.refPoints)
            {
                TTopoPoint found;
                // Reference points are looked up by the point's DataFlags id. The returned index
                // replaces the entry in DatumPoints, so the list and the survey collection hold
                // the same edited object, which is then saved.
                int index = this.document.Survey.FindReferencePointByID(point.DataFlags, out found, ResourceIds.GetInt(321505) != 0);
                if (found != null)
                {
                    oldName = found.PointName;
                    oldPosition = found.PointPosition;

                    this.points[position] = (CadEntity)point;
                    this.document.Survey.DatumPoints[index] = (CadEntity)point;
                    ((TTopoPoint)this.document.Survey.DatumPoints[index]).Save(this.document.Database);
                }
            }
            else
            {
                TTopoPoint found;
                // The same replacement is made for topo points, found by id in TopoPoints and
                // saved through the survey entry.
                int index = this.document.Survey.FindPointByID(point.DataFlags, out found);
                if (found != null)
                {
                    oldName = found.PointName;
                    oldPosition = found.PointPosition;

                    this.points[position] = (CadEntity)point;
                    this.document.Survey.TopoPoints[index] = (CadEntity)point;
                    ((TTopoPoint)this.document.Survey.TopoPoints[index]).Save(this.document.Database);
                }
            }

            // Clearing the selection and scrolling keep the edited row in view.
            this.adapter.ClearSelection();
            MIRITIA.Components.UI.Utils.EnsureVisible(this.listView, position);

            // A move larger than the tolerance read from ResourceIds is reported to the document
            // with the new position. When no match was found, oldPosition is still default, so a
            // point farther than the tolerance from that default counts as moved.
            if (!MIRITIA.Core.Maths.SamePoint(oldPosition, point.PointPosition, ResourceIds.GetDouble(321509)))
            {
                this.document.AddTopoPoint(point.DataFlags, point.PointPosition);
            }

            // A changed name is pushed to the field book under the same id. An unmatched id leaves
            // oldName empty, so any non-empty name triggers this update.
            if (oldName != point.PointName)
            {
                this.document.Survey.UpdateFieldBookPointName(point.DataFlags, point.PointName);
            }
        }

        /// <summary>
        /// Asks to delete the point at the given position
        /// </summary>
        /// <param name="position">Position</param>
        private void DeletePoint(int position)
        {
            // Positions outside the list are ignored.
            if (position < 0 || position >= this.adapter.Count)
            {
                return;
            }

            TTopoPoint point = this.adapter.Items[position] as TTopoPoint;

            string title;
            if (this.refPoints)
            {
                title = this.strings[ResourceIds.GetInt(321521)];
            }
            else
            {
                title = this.strings[ResourceIds.GetInt(321525)];
            }

            // The message is the localized question, a line break, then the point name between two
            // string-table pieces.
            string message = string.Concat(new string[]
            {
                this.strings[ResourceIds.GetInt(321537)],
                MIRITIA.Core.Common.CR,
                StringTable.GetString2(470),
                point.PointName,
                StringTable.GetString2(9393)
            });

            // Deletion itself happens in OnDeletePointConfirmed, which finds the point again
            // through popupMenu.Tag.
            MIRITIA.Messages.MessageWarningYesNo(this, title, message, new MIRITIA.Messages.MessageProc(this.OnDeletePointConfirmed));
        }

        private void OnDeletePointConfirmed(MIRITIA.Messages.DialogButton button)
        {
            // Any button other than the one matched by the value from ResourceIds cancels and only
            // clears the selection.
            if ((int)button != ResourceIds.GetInt(321557))
            {
                this.adapter.ClearSelection();
                return;
            }

            // The position is read again from the popup's Tag and checked against the current list
            // length before anything is removed.
            int position = (int)this.popupMenu.Tag;
            if (position >= 0 && position < this.adapter.Count)
            {
                TTopoPoint point = this.adapter.Items[position] as TTopoPoint;

                // The point is deleted from the database and its id recorded as deleted in the
                // document. It is then removed from the survey collection for the current mode and
                // from the list, so all of them agree.
                point.Delete(MainActivity.AppActivity.Document.Database);
                this.document.AddDeletedTopoId(point.DataFlags);

                if (this.refPoints)
                {
                    this.document.Survey.DatumPoints.Remove((CadEntity)point);
                }
                else
                {
                    this.document.Survey.TopoPoints.Remove((CadEntity)point);
                }

                this.points.Remove((CadEntity)point);

                this.adapter.ClearSelection();
                MIRITIA.Components.UI.Utils.EnsureVisible(this.listView, position);
            }

            // RefreshView runs even when the position was out of range, so the counter and empty
            // label match the list in every case.
            this.RefreshView();
        }

        /// <summary>
        /// Asks to delete the checked points
        /// </summary>
        private void DeleteCheckedPoints()
        {
            // With nothing checked, no dialog is shown.
            if (this.adapter.CheckedItems.Count <= 0)
            {
                return;
            }

            string title;
            if (this.refPoints)
            {
                title = this.strings[ResourceIds.GetInt(321569)];
            }
            else
            {
                title = this.strings[ResourceIds.GetInt(321573)];
            }

            // The removal itself runs in OnDeleteCheckedConfirmed after the user answers.
            MIRITIA.Messages.MessageWarningYesNo(this, title, this.strings[ResourceIds.GetInt(321577)], new MIRITIA.Messages.MessageProc(this.OnDeleteCheckedConfirmed));
        }

        internal void OnDeleteCheckedConfirmed(MIRITIA.Messages.DialogButton button)
        {
            // Any button but the confirming one cancels and clears the selection, so no task
            // starts.
            if ((int)button != ResourceIds.GetInt(321581))
            {
                this.adapter.ClearSelection();
                return;
            }

            string title;
            string message;
            if (this.refPoints)
            {
                title = this.strings[ResourceIds.GetInt(321585)];
                message = this.strings[ResourceIds.GetInt(321589)];
            }
            else
            {
                title = this.strings[ResourceIds.GetInt(321593)];
                message = this.strings[ResourceIds.GetInt(321597)];
            }

            // DeleteCheckedPointsProc does the work inside a progress dialog task and reports
            // progress, then DeleteCheckedPointsComplete redraws the screen. The length of the
            // argument array comes from ResourceIds.
            new MIRITIA.Dialogs.ProgressDialogTask(
                this,
                title,
                message + StringTable.GetString2(438),
                new MIRITIA.Dialogs.ProgressDialogTaskMainProc(this.DeleteCheckedPointsProc),
                new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(this.DeleteCheckedPointsComplete),
                ResourceIds.GetInt(321601) != 0,
                null).Execute(new Java.Lang.String[ResourceIds.GetInt(321605)]);
        }

        /// <summary>
        /// Deletes the checked points in the background
        /// </summary>
        private bool DeleteCheckedPointsProc(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args)
        {
            // Returns false if any step throws, and true once the loop finishes.
            try
            {
                // The document is told a bulk update is running for the whole loop; the flag is
                // cleared once all checked items are handled.
                this.document.BulkUpdate = true;

                // count is taken once before the loop, so progress is scaled by the number of
                // items checked at the start.
                int count = this.adapter.CheckedItems.Count;
                int done = 0;

                // Checked items are visited from the last one to the first.
                for (int i = count - 1; i >= 0; i--)
                {
                    // done counts every visited item, including those that are not points, so the
                    // last step reaches the full scale.
                    done++;

                    TTopoPoint point = this.adapter.CheckedItems[i] as TTopoPoint;
                    if (point != null)
                    {
                        // These are the same steps as a single delete: database, deleted-id
                        // record, survey collection for the mode, then the list.
                        point.Delete(this.document.Database);
                        this.document.AddDeletedTopoId(point.DataFlags);

                        if (this.refPoints)
                        {
                            this.document.Survey.DatumPoints.Remove((CadEntity)point);
                        }
                        else
                        {
                            this.document.Survey.TopoPoints.Remove((CadEntity)point);
                        }

                        this.points.Remove((CadEntity)point);
                    }

                    // Progress is the scale factor from ResourceIds times done over count,
                    // truncated to int. With count 4, the second item reports half of the factor
                    // and the fourth reports all of it.
                    updateProgress((int)(ResourceIds.GetDouble(321625) * done / count));
                }

                this.document.BulkUpdate = false;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs after the task ends. It clears the selection, scrolls to an index from ResourceIds
        /// and refreshes the counter and empty label.
        /// </summary>
        private void DeleteCheckedPointsComplete(bool result)
        {
            this.adapter.ClearSelection();
            MIRITIA.Components.UI.Utils.EnsureVisible(this.listView, ResourceIds.GetInt(321653));

            this.RefreshView();
        }

        /// <summary>
        /// Shows the menu of the list
        /// </summary>
        private void ShowMenu()
        {
            // Each adapter state gets a different menu. A state matching neither branch shows
            // nothing.
            if (this.adapter.State == O.AdapterState.Normal)
            {
                List<QuickAction> actions = new List<QuickAction>();
                actions.Add(new QuickAction(this.strings[ResourceIds.GetInt(321657)], ResourceIds.GetInt(321661)));
                actions.Add(new QuickAction(this.strings[ResourceIds.GetInt(321665)], ResourceIds.GetInt(321669)));

                // The third entry's label depends on the current coordinate display mode, while
                // its action in OnMenuItemClick flips that mode whichever label was shown.
                if (!this.document.LineStore.Settings.Coord3DisGPS)
                {
                    actions.Add(new QuickAction(this.strings[ResourceIds.GetInt(321673)], ResourceIds.GetInt(321677)));
                }
                else
                {
                    actions.Add(new QuickAction(this.strings[ResourceIds.GetInt(321681)], ResourceIds.GetInt(321685)));
                }

                MIRITIA.Components.UI.Dialogs.DialogMenuList(
                    this,
                    this.strings[ResourceIds.GetInt(321689)],
                    actions,
                    ResourceIds.GetInt(321693) != 0,
                    ResourceIds.GetInt(321697) != 0,
                    this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(321701)),
                    new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(this.OnMenuItemClick));
            }
            else if ((int)this.adapter.State == ResourceIds.GetInt(321705))
            {
                List<QuickAction> actions = new List<QuickAction>();
                actions.Add(new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(321709)), this.strings[ResourceIds.GetInt(321713)], ResourceIds.GetInt(321717)));
                actions.Add(new QuickAction(this.Resources.GetDrawable(ResourceIds.GetInt(321721)), this.strings[ResourceIds.GetInt(321725)], ResourceIds.GetInt(321729)));

                MIRITIA.Components.UI.Dialogs.DialogMenuList(
                    this,
                    this.strings[ResourceIds.GetInt(321733)],
                    actions,
                    ResourceIds.GetInt(321737) != 0,
                    ResourceIds.GetInt(321741) != 0,
                    this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(321745)),
                    new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(this.OnSelectionMenuItemClick));
            }
        }

        /// <summary>
        /// Indexes follow the order in which ShowMenu added the actions: 0 searches by name, 1
        /// enters multi-delete mode and 2 toggles the coordinate display.
        /// </summary>
        private void OnMenuItemClick(int index)
        {
            switch (index)
            {
                case 0:
                    this.PromptPointName();
                    break;

                case 1:
                    this.adapter.SetMultiDeleteMode();
                    break;

                case 2:
                    // This flips a shared LineStore setting that decides how every row draws its
                    // coordinates. NotifyDataSetChanged makes GetView redraw all rows through the
                    // other branch.
                    this.document.LineStore.Settings.Coord3DisGPS = !this.document.LineStore.Settings.Coord3DisGPS;
                    this.adapter.NotifyDataSetChanged();
                    break;
            }
        }

        /// <summary>
        /// Indexes follow the selection menu order: 0 checks all rows and 1 unchecks them.
        /// </summary>
        private void OnSelectionMenuItemClick(int index)
        {
            switch (index)
            {
                case 0:
                    this.adapter.SelectAll();
                    break;

                case 1:
                    this.adapter.DeselectAll();
                    break;
            }
        }

        /// <summary>
        /// Asks for the name of the point to search
        /// </summary>
        internal void PromptPointName()
        {
            // The entered name is handled in OnPointNameEntered.
            MIRITIA.Messages.MessagePrompt_Text(
                this,
                this.strings[ResourceIds.GetInt(321753)],
                this.strings[ResourceIds.GetInt(321757)],
                new MIRITIA.Messages.MessagePromptTextProc(this.OnPointNameEntered));
        }

        private void OnPointNameEntered(MIRITIA.Messages.DialogButton button, string name)
        {
            // Any button but the one matched here ends without a search or a message.
            if ((int)button != ResourceIds.GetInt(321761))
            {
                return;
            }

            bool found = false;

            TTopoPoint point;
            // The second argument is true when the mode, taken as 1 for reference points and 0
            // otherwise, equals a value from ResourceIds.
            if (this.document.Survey.FindPointByName(name, (this.refPoints ? 1 : 0) == ResourceIds.GetInt(321769), this.refPoints, out point) && point != null)
            {
                // IndexOf gives -1 for a survey point that LoadPoints filtered out. Such a point
                // leads to the not-found message even though the survey holds it.
                int index = this.points.IndexOf((CadEntity)point);
                if (index >= 0)
                {
                    this.adapter.SetSelectedItem(index, ResourceIds.GetInt(321781) != 0);
                    MIRITIA.Components.UI.Utils.EnsureVisible(this.listView, index);

                    found = true;
                }
            }

            if (!found)
            {
                // The message shows a localized text, then the searched name between two
                // string-table pieces.
                MIRITIA.Messages.MessageInformationOK(
                    this,
                    string.Concat(this.strings[ResourceIds.GetInt(321789)], StringTable.GetString2(10301), name, StringTable.GetString2(9393)),
                    this.strings[ResourceIds.GetInt(321793)]);
            }
        }

        /// <summary>
        /// Adds a new point
        /// </summary>
        private void AddNewPoint()
        {
            // In reference mode the user picks one of two actions, handled by OnAddMenuItemClick.
            // In topo mode the flow goes straight to the measuring checks.
            if (this.refPoints)
            {
                List<QuickAction> actions = new List<QuickAction>();
                actions.Add(new QuickAction(this.strings[ResourceIds.GetInt(321797)], ResourceIds.GetInt(321801)));
                actions.Add(new QuickAction(this.strings[ResourceIds.GetInt(321805)], ResourceIds.GetInt(321809)));

                MIRITIA.Components.UI.Dialogs.DialogMenuList(
                    this,
                    this.strings[ResourceIds.GetInt(321813)],
                    actions,
                    ResourceIds.GetInt(321817) != 0,
                    ResourceIds.GetInt(321821) != 0,
                    this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(321825)),
                    new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(this.OnAddMenuItemClick));
                return;
            }

            // Measuring needs both the TPS setup and the session setup. If either is missing, a
            // warning is shown and its close handler runs MonitorCheckTPSSetup instead.
            if (!this.document.TpsConfig.SetupDone || !this.document.TpsConfig.SessionSetupDone)
            {
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, this.strings[ResourceIds.GetInt(321829)], new MIRITIA.Messages.MessageProc(this.OnSetupWarningClosed), ResourceIds.GetInt(321833) != 0);
                return;
            }

            // MeasurePoint starts only when MonitorCheckTPSSetup returns true.
            if (MainActivity.AppActivity.MonitorCheckTPSSetup(this))
            {
                this.MeasurePoint();
            }
        }

        private void OnAddMenuItemClick(int index)
        {
            // Index 0 opens the point editor for a new point with the mode flag. Its result comes
            // back through OnActivityResult under the request code passed here.
            if (index == 0)
            {
                Intent intent = new Intent(this, typeof(TopoPointActivity));
                intent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(321837) != 0);
                intent.PutExtra(StringTable.GetString2(26604), this.refPoints);

                this.StartActivityForResult(intent, ResourceIds.GetInt(321841));
            }
            else if (index == ResourceIds.GetInt(321845))
            {
                // The other option repeats the setup checks of AddNewPoint before measuring.
                if (!this.document.TpsConfig.SetupDone || !this.document.TpsConfig.SessionSetupDone)
                {
                    MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, this.strings[ResourceIds.GetInt(321849)], new MIRITIA.Messages.MessageProc(this.OnSetupWarningClosed), ResourceIds.GetInt(321853) != 0);
                    return;
                }

                if (MainActivity.AppActivity.MonitorCheckTPSSetup(this))
                {
                    this.MeasurePoint();
                }
            }
        }

        private void OnSetupWarningClosed(MIRITIA.Messages.DialogButton button)
        {
            // The setup check runs again whichever button closed the warning.
            MainActivity.AppActivity.MonitorCheckTPSSetup(this);
        }

        /// <summary>
        /// Adds a point to the survey and to the list
        /// </summary>
        /// <param name="point">Point</param>
        internal void AddPoint(TTopoPoint point)
        {
            // A null point changes nothing.
            if (point == null)
            {
                return;
            }

            // The point is flagged and saved to the database before it enters any collection.
            point.Used = ResourceIds.GetInt(321857) != 0;
            point.Save(this.document.Database);

            if (this.refPoints)
            {
                // In reference mode the point goes into DatumPoints and its name becomes the last
                // datum point name. In topo mode it goes into TopoPoints and its name becomes the
                // report's last point name. The code is stored as the last point code in both
                // modes.
                this.document.Survey.DatumPoints.Insert(ResourceIds.GetInt(321861), (CadEntity)point);
                this.document.LineStore.LastPoint.LastDatumPointName = point.PointName;
                this.document.LineStore.LastPoint.PointCode = point.PointCode;
            }
            else
            {
                this.document.Survey.TopoPoints.Insert(ResourceIds.GetInt(321865), (CadEntity)point);
                this.document.LineStore.Report.LastPointName = point.PointName;
                this.document.LineStore.LastPoint.PointCode = point.PointCode;
            }

            // The list gets the point at an index from ResourceIds. LineStore is written to the
            // database so the last-point values set above persist.
            this.points.Insert(ResourceIds.GetInt(321869), (CadEntity)point);
            this.document.LineStore.WriteTo(this.document.Database);

            this.adapter.ClearSelection();
            MIRITIA.Components.UI.Utils.EnsureVisible(this.listView, ResourceIds.GetInt(321873));

            this.RefreshView();
        }

        /// <summary>
        /// Starts the measurement of a point with the total station
        /// </summary>
        private void MeasurePoint()
        {
            // A connection is tried first. If afterwards no instrument exists or it is not
            // connected, nothing starts and this method shows no message.
            MainActivity.AppActivity.ConnectInstrument(null, ResourceIds.GetInt(321877) != 0);

            if (MainActivity.AppActivity.TpsInstrument == null || !MainActivity.AppActivity.TpsInstrument.IsConnected)
            {
                return;
            }

            string title;
            if (this.refPoints)
            {
                title = this.strings[ResourceIds.GetInt(321881)];
            }
            else
            {
                // The topo title ends with the list count plus an offset from ResourceIds: with 5
                // points listed, it is 5 plus that offset.
                title = string.Concat(this.strings[ResourceIds.GetInt(321885)], (this.adapter.Count + ResourceIds.GetInt(321889)).ToString());
            }

            Intent intent = new Intent(this, typeof(TPSSurveyPos));
            // checkBubble goes out here and comes back in OnActivityResult, so the user's choice
            // carries over from one measurement to the next.
            intent.PutExtra(StringTable.GetString2(5823), this.checkBubble);
            intent.PutExtra(StringTable.GetString2(10184), title);
            intent.PutExtra(StringTable.GetString2(6337), ResourceIds.GetInt(321893) != 0);

            if (this.refPoints)
            {
                // The suggested name comes from NextPointNameFromList7 for reference points and
                // from NextPointName otherwise.
                intent.PutExtra(StringTable.GetString2(6301), this.document.NextPointNameFromList7());
            }
            else
            {
                intent.PutExtra(StringTable.GetString2(6301), this.document.NextPointName());
            }

            intent.PutExtra(StringTable.GetString2(6282), ResourceIds.GetInt(321897) != 0);
            intent.PutExtra(StringTable.GetString2(6354), ResourceIds.GetInt(321901) != 0);
            intent.PutExtra(StringTable.GetString2(10195), ResourceIds.GetInt(321905) != 0);
            intent.PutExtra(StringTable.GetString2(10208), ResourceIds.GetInt(321909) != 0);
            intent.PutExtra(StringTable.GetString2(60955), this.refPoints);

            this.StartActivityForResult(intent, ResourceIds.GetInt(321913));
        }

        #region PointsAdapter
        /// <summary>
        /// Points list adapter
        /// </summary>
        public class PointsAdapter : O
        {
            /// <summary>
            /// <see cref="MonitorTPSPoints"/>
            /// </summary>
            private MonitorTPSPoints activity;

            /// <summary>
            /// <see cref="EntityCollection"/>
            /// </summary>
            private EntityCollection items;

            /// <summary>
            /// <see cref="CommandLineInvoker"/>
            /// </summary>
            private CommandLineInvoker document;

            /// <summary>
            /// The base adapter receives the activity twice, the list view, the collection and two
            /// values read from ResourceIds.
            /// </summary>
            public PointsAdapter(MonitorTPSPoints activity, EntityCollection objects, ListView listView)
                : base(activity, activity, listView, objects, ResourceIds.GetInt(322141), ResourceIds.GetInt(322145))
            {
                this.activity = activity;
                this.document = MainActivity.AppActivity.Document;
                // items is the very collection the activity fills, so Count and Items reflect the
                // activity's list without any copying.
                this.items = objects;                

                base.Update(this.items);
            }
            
            /// <summary>
            /// Builds or reuses a row view and fills it from the point at the given position.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);
                ViewHolder viewHolder = null;

                // A new row is inflated and its child views are cached in a ViewHolder kept in the
                // view's Tag. A recycled row reads the holder back from Tag, so the view lookups
                // happen once per row view.
                if (convertView == null)
                {
                    view = this.activity.LayoutInflater.Inflate(Resource.Layout.survey_tps_points_item, null);

                    viewHolder = new ViewHolder();

                    viewHolder.btnCurrent = view.FindViewById<LinearLayout>(Resource.Id.survey_tps_points_btnCurrent);
                    viewHolder.icoCurrent = view.FindViewById<ImageView>(Resource.Id.survey_tps_points_icoCurrent);
                    viewHolder.ico = view.FindViewById<ImageView>(Resource.Id.survey_tps_points_ico);
                    viewHolder.lbPointName = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbPointName);

                    viewHolder.lbPointCode = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbPointCode);
                    viewHolder.lbCoordE = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbCoordE);
                    viewHolder.lbCoordN = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbCoordN);
                    viewHolder.lbCoordZ = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbCoordZ);

                    viewHolder.lbPointE = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbPointE);
                    viewHolder.lbPointN = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbPointN);
                    viewHolder.lbPointZ = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbPointZ);
                    viewHolder.chDelete = view.FindViewById<CheckBox>(Resource.Id.survey_tps_points_chDelete);

                    viewHolder.pnlCoord = view.FindViewById<LinearLayout>(Resource.Id.survey_tps_points_pnlCoord);
                    viewHolder.pnlDist = view.FindViewById<LinearLayout>(Resource.Id.survey_tps_points_pnlDist);

                    viewHolder.lbDist = view.FindViewById<TextView>(Resource.Id.survey_tps_points_lbDist);
                    viewHolder.Compass = view.FindViewById<CompassView>(Resource.Id.survey_tps_points_Compass);


                    // The click handler is attached only when the row is created, so a recycled
                    // row does not collect extra handlers.
                    viewHolder.btnCurrent.Click += new EventHandler(this.OnCurrentClick);

                    // The delete checkbox is made visible if the adapter is in multi-delete state
                    // at the moment the row is created.
                    if (this.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
                    {
                        viewHolder.chDelete.Visibility = ViewStates.Visible;
                    }

                    view.Tag = viewHolder;
                }
                else
                {
                    view = convertView;
                    viewHolder = (ViewHolder)view.Tag;
                }

                T point = (T)this.items[position];
                if (point != null)
                {
                    // The current-point icon reflects Used, which OnCurrentClick toggles.
                    if (point.Used)
                    {
                        viewHolder.icoCurrent.SetImageResource(Resource.Drawable.ico_survey_orientation);
                    }
                    else
                    {
                        viewHolder.icoCurrent.SetImageResource(Resource.Drawable.ico_survey_currentpoint_empty);
                    }

                    // Most types share the orientation icon. Other uses the coded-point icon only
                    // for external reference points, and RefLevel picks between the reflectorless
                    // and reflector icons. A type without a case keeps the icon the row already
                    // had.
                    switch (point.PointType)
                    {
                        case XPAD.Survey.TPointType.Orientation:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_orientation);
                            break;

                        case XPAD.Survey.TPointType.Other:
                            if(point.ExternalReferencePoint)
                            {
                                viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_point_with_code);
                            }
                            else 
                            {
                                viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_orientation);
                            }
                            break;

                        case XPAD.Survey.TPointType.Point:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_orientation);
                            break;

                        case XPAD.Survey.TPointType.PointFreeStation:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_orientation);
                            break;

                        case XPAD.Survey.TPointType.PointGround:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_orientation);
                            break;

                        case XPAD.Survey.TPointType.PointStake:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_orientation);
                            break;

                        case XPAD.Survey.TPointType.PointWithCode:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_point_with_code);
                            break;

                        case XPAD.Survey.TPointType.Reference:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_point_reference);
                            break;

                        case XPAD.Survey.TPointType.RefLevel:
                            if (point.ReflectorLess)
                            {
                                viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_point_reflectorless);
                            }
                            else
                            {
                                viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_point_reflector);
                            }
                            break;

                        case XPAD.Survey.TPointType.RefLedge:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_traverse);
                            break;

                        case XPAD.Survey.TPointType.Control:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_axis);
                            break;

                        case XPAD.Survey.TPointType.Cupola:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_targetpoints);
                            break;

                        case XPAD.Survey.TPointType.Pillar:
                            viewHolder.ico.SetImageResource(Resource.Drawable.ico_survey_direct);
                            break;
                    }

                    // A deleted point replaces the type icon with the delete icon.
                    if (point.Deleted)
                    {
                        viewHolder.ico.SetImageResource(Resource.Drawable.ico_delete);
                    }

                    viewHolder.lbPointName.Text = point.PointName;
                    viewHolder.lbPointCode.Text = point.PointCode;

                    // Both panels are hidden on every row.
                    viewHolder.pnlCoord.Visibility = ViewStates.Gone;
                    viewHolder.pnlDist.Visibility = ViewStates.Gone;

                    // In GPS mode the row shows latitude, longitude and height when the point has
                    // GPS data, and empty values otherwise. The labels come from the string table.
                    if (this.document.LineStore.Settings.Coord3DisGPS)
                    {
                        string valueE = "";
                        string valueN = "";
                        string valueZ = "";
                        if (point.GPSData)
                        {
                            valueE = this.document.LineStore.FormatCoordinate(point.PointGPSPosition.Latitude, false);
                            valueN = this.document.LineStore.FormatCoordinate(point.PointGPSPosition.Longitude, false);
                            valueZ = this.document.LineStore.FormatHeight(point.PointGPSPosition.Height);
                        }

                        viewHolder.lbCoordE.Text = StringTable.GetString2(33173);
                        viewHolder.lbCoordN.Text = StringTable.GetString2(33173);
                        viewHolder.lbCoordZ.Text = StringTable.GetString2(33176);

                        viewHolder.lbPointE.Text = valueE;
                        viewHolder.lbPointN.Text = valueN;
                        viewHolder.lbPointZ.Text = valueZ;
                    }
                    else 
                    {
                        string valueE = "";
                        string valueN = "";
                        string valueZ = "";
                        // In plane mode X and Y are shown when XYZ data exists, and Z only when it
                        // holds a value; otherwise the fields stay empty.
                        if (point.XYZData)
                        {
                            valueE = this.document.LineStore.FormatAngle(point.PointPosition.X);
                            valueN = this.document.LineStore.FormatAngle(point.PointPosition.Y);
                            if (point.PointPosition.Z.IsValue)
                            {
                                valueZ = this.document.LineStore.FormatHeight(point.PointPosition.Z.Value);
                            }
                        }

                        // When CoordOrderXY is false, labels and values swap places: the first row
                        // shows the north name with Y and the second shows the east name with X.
                        if (this.document.LineStore.CoordinateOptions.CoordOrderXY)
                        {
                            viewHolder.lbCoordE.Text = this.document.LineStore.CoordinateOptions.EastName;
                            viewHolder.lbCoordN.Text = this.document.LineStore.CoordinateOptions.NorthName;
                            viewHolder.lbPointE.Text = valueE;
                            viewHolder.lbPointN.Text = valueN;
                        }
                        else
                        {
                            viewHolder.lbCoordE.Text = this.document.LineStore.CoordinateOptions.NorthName;
                            viewHolder.lbCoordN.Text = this.document.LineStore.CoordinateOptions.EastName;
                            viewHolder.lbPointE.Text = valueN;
                            viewHolder.lbPointN.Text = valueE;
                        }

                        viewHolder.lbPointZ.Text = valueZ;
                    }
                }

                return view;
            }

            /// <summary>
            /// Event handler - current point button
            /// </summary>
            /// <param name="sender">Sender</param>
            /// <param name="e">Event arguments</param>
            private void OnCurrentClick(object sender, System.EventArgs e)
            {
                // The button's parent is the row view, and GetPositionForView maps that row back
                // to its list position.
                P parentView = ((View)sender).Parent as P;
                int position = ((ListView)this.activity.listView).GetPositionForView(parentView);

                SetSelectedPoint(position);
            }

            /// <summary>
            /// Toggles the used state of the point
            /// </summary>
            /// <param name="position">Position</param>
            public void SetSelectedPoint(int position)
            {
                // Flips Used, saves at once and redraws so the icon updates. A null item is
                // skipped.
                T topoPointObj = (T)this.items[position];
                if (topoPointObj != null)
                {
                    topoPointObj.Used = (!topoPointObj.Used);
                    topoPointObj.Save(this.document.Database);

                    this.NotifyDataSetChanged();
                }
            }
            
            /// <summary>
            /// Gets the number of <see cref="Items"/>
            /// </summary>
            public override int Count
            {
                get
                {
                    // This is the activity's shared collection, so the count drops as soon as the
                    // activity removes a point.
                    return this.items.Count;
                }
            }

            /// <summary>
            /// Gets <see cref="items"/>
            /// </summary>
            public EntityCollection Items
            {
                get
                {
                    return this.items;
                }
            }
            
            #region ViewHolder
            /// <summary>
            /// Derives from Java.Lang.Object because View.Tag only holds Java objects. GetView
            /// keeps one holder per row view.
            /// </summary>
            public class ViewHolder : Java.Lang.Object
            {
                public LinearLayout btnCurrent;
                public ImageView icoCurrent;

                public ImageView ico;
                public TextView lbPointName;

                public TextView lbPointCode;
                public TextView lbCoordN;
                public TextView lbCoordE;
                public TextView lbCoordZ;

                public TextView lbPointN;
                public TextView lbPointE;
                public TextView lbPointZ;
                public CheckBox chDelete;

                public LinearLayout pnlCoord;
                public LinearLayout pnlDist;

                public TextView lbDist;                
                public CompassView Compass;

                public ViewHolder()
                    : base()
                {
                }
            }
            #endregion ViewHolder
        }
        #endregion PointsAdapter
    }
    #endregion MonitorTPSPoints
}
