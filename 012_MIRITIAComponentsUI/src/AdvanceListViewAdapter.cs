/*
 * Backs an Android ListView with rows inflated from one layout resource, drawing each row from
 * either an ArrayList or an IList and from three position-keyed flag sets: which row shows its
 * delete button after a swipe, which row is highlighted, and which rows are checked. Touch input
 * arrives through a swipe listener and the list's ItemClick; both update the flags and the
 * AdapterState. NotifyDataSetChanged then makes the list call GetView again, which turns the flags
 * into visibility, check marks and background. Callers switch modes with SetMultiDeleteMode,
 * SetMultiSelectMode and ClearSelection and learn of changes through the public events.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;

namespace MIRITIA.Components.UI
{
    public class AdvanceListViewAdapter : BaseAdapter
    {
        // Enumeration
        public enum AdapterState
        {
            /// <summary>
            /// Normal passes clicks to OnItemClick; Delete means one row shows its delete button
            /// after a swipe; MultiDelete and MultiSelect show check boxes and make clicks toggle
            /// them.
            /// </summary>
            Normal,
            Delete,
            MultiDelete,
            MultiSelect,
            // The app's lists add these: rows being dragged to a new place, and rows picked for
            // download (the log files' check boxes).
            DRAG,
            DownloadMode
        }

        // Events
        public delegate void EventHandler_Swipe(int position, ref bool cancel);
        public delegate void EventHandler_ContextButtonClick(object sender, System.EventArgs e);
        public delegate void EventHandler_DeleteButtonClick(object sender, System.EventArgs e);
        public delegate void EventHandler_StateChange(AdapterState state);
        public delegate void EventHandler_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e);
        /// <summary>
        /// Raised before a swipe toggles a row's delete button, with the row under the gesture;
        /// setting cancel to true leaves the row as it was.
        /// </summary>
        public event EventHandler_Swipe OnSwipeRight;
        public event EventHandler_Swipe OnSwipeLeft;
        public event EventHandler_ContextButtonClick OnContextButtonClick;
        public event EventHandler_DeleteButtonClick OnDeleteButtonClick;
        /// <summary>
        /// Raised only while multi-delete or multi-select has been allowed, so with both off
        /// ClearSelection reports nothing.
        /// </summary>
        public event EventHandler_StateChange OnStateChange;
        /// <summary>
        /// Receives row clicks only when the state is none of MultiDelete, MultiSelect or Delete;
        /// its sender is the clicked row view.
        /// </summary>
        public event EventHandler_ItemClick OnItemClick;

        // Attributes
        Activity m_activity;
        /// <summary>
        /// Each init and Update sets one of m_items and m_itemsList and nulls the other; every
        /// reader checks m_items first.
        /// </summary>
        ArrayList m_items;
        IList m_itemsList;
        int m_layout;
        /// <summary>
        /// Positions whose delete button is shown; OnSwipeItem clears it before each put, so it
        /// holds at most one entry.
        /// </summary>
        SparseBooleanArray m_SwipeDeleteIdState;
        /// <summary>
        /// Highlighted position; SetSelectedItem clears it first, so it holds at most one entry.
        /// </summary>
        SparseBooleanArray m_SelectIdState;
        /// <summary>
        /// Check-box state per position for the multi modes, with any number of entries.
        /// </summary>
        SparseBooleanArray m_CheckIdState;
        ListView m_listView;
        IOnSwipeTouchListener SwipeTouchListener;
        /// <summary>
        /// These three hold the views of whichever row GetView bound last, not one set per row.
        /// </summary>
        ImageButton m_btnAction;
        Button m_btnDelete;
        CheckBox m_chDelete;
        /// <summary>
        /// A color resource id passed to SetBackgroundResource for the highlighted row.
        /// </summary>
        int m_SelectionColor;
        bool m_AllowDeleteWithSwipe = false;
        /// <summary>
        /// Set to true by SetMultiDeleteMode and SetMultiSelectMode; GetView manages check boxes
        /// and OnStateChange fires only while one of these is true.
        /// </summary>
        bool m_AllowMultiDelete = false;
        bool m_AllowMultiSelect = false;
        AdapterState m_state = AdapterState.Normal;

        /// <summary>
        /// Without idSelectionColor the highlight is transparent, so a selected row looks the same
        /// as any other.
        /// </summary>
        public AdvanceListViewAdapter(Activity activity, Context context, ListView listView, ArrayList objects, int layout)
        {
            InitAdapter(activity, context, listView, objects, layout, Android.Resource.Color.Transparent);
        }

        public AdvanceListViewAdapter(Activity activity, Context context, ListView listView, ArrayList objects, int layout, int idSelectionColor)
        {
            InitAdapter(activity, context, listView, objects, layout, idSelectionColor);
        }

        public AdvanceListViewAdapter(Activity activity, Context context, ListView listView, IList objects, int layout)
        {
            InitAdapter(activity, context, listView, objects, layout, Android.Resource.Color.Transparent);
        }

        public AdvanceListViewAdapter(Activity activity, Context context, ListView listView, IList objects, int layout, int idSelectionColor)
        {
            InitAdapter(activity, context, listView, objects, layout, idSelectionColor);
        }

        /// <summary>
        /// Subscribes to the list's ItemClick event. An adapter that is no longer the list's
        /// adapter drops its handler at the next click.
        /// </summary>
        void InitAdapter(Activity activity, Context context, ListView listView, ArrayList objects, int layout, int idSelectionColor)
        {
            Components.SetStrings();

            m_activity = activity;
            m_listView = listView;
            m_items = objects;
            m_itemsList = null;
            m_layout = layout;
            m_SelectionColor = idSelectionColor;
            m_SwipeDeleteIdState = new SparseBooleanArray();
            m_SelectIdState = new SparseBooleanArray();
            m_CheckIdState = new SparseBooleanArray();
            m_listView.ItemClick += ListItemClick;
            // Each adapter makes its own swipe listener; it reaches the list only when
            // DeleteWithSwipe is set to true.
            SwipeTouchListener = new IOnSwipeTouchListener();
            SwipeTouchListener.OnSwipeLeft += DoOnSwipeLeft;
            SwipeTouchListener.OnSwipeRight += DoOnSwipeRight;
            SwipeTouchListener.OnChanged += DoOnChanged;
        }

        /// <summary>
        /// Same as the ArrayList overload but stores the items in m_itemsList.
        /// </summary>
        void InitAdapter(Activity activity, Context context, ListView listView, IList objects, int layout, int idSelectionColor)
        {
            Components.SetStrings();

            m_activity = activity;
            m_listView = listView;
            m_items = null;
            m_itemsList = objects;
            m_layout = layout;
            m_SelectionColor = idSelectionColor;
            m_SwipeDeleteIdState = new SparseBooleanArray();
            m_SelectIdState = new SparseBooleanArray();
            m_CheckIdState = new SparseBooleanArray();
            m_listView.ItemClick += ListItemClick;
            SwipeTouchListener = new IOnSwipeTouchListener();
            SwipeTouchListener.OnSwipeLeft += DoOnSwipeLeft;
            SwipeTouchListener.OnSwipeRight += DoOnSwipeRight;
            SwipeTouchListener.OnChanged += DoOnChanged;
        }

        /// <summary>
        /// Swaps the item source without clearing the position flags or calling
        /// NotifyDataSetChanged, so flags stay on the same positions and the caller must request
        /// the redraw.
        /// </summary>
        public void Update(ArrayList objects)
        {
            m_items = objects;
            m_itemsList = null;
        }

        public void Update(IList objects)
        {
            m_items = null;
            m_itemsList = objects;
        }

        /// <summary>
        /// Items must be Java.Lang.Object instances; a failed cast or an out-of-range position is
        /// caught and yields null.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            try
            {
                if (m_items != null)
                {
                    return (Java.Lang.Object)m_items[position];
                }
                else
                {
                    return (Java.Lang.Object)m_itemsList[position];
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The id is the position itself, so ids shift when items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reuses convertView when Android offers one, and applies the three flag sets for this
        /// position on every call, since a recycled view still shows another row's state.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = null;

            if (convertView == null)
            {
                row = m_activity.LayoutInflater.Inflate(m_layout, parent, false);
            }
            else
            {
                row = convertView;
            }

            m_btnAction = row.FindViewById<ImageButton>(TalnoNo.Resource.Id.btnAction);
            m_btnDelete = row.FindViewById<Button>(TalnoNo.Resource.Id.btnDelete);
            m_chDelete = row.FindViewById<CheckBox>(TalnoNo.Resource.Id.chDelete);

            // Click handlers are attached only when the view is first inflated, so a recycled row
            // keeps one subscription to each.
            if (convertView == null)
            {
                // Event Button
                if (m_btnAction != null)
                {
                    m_btnAction.Click += ContextMenuClick;
                }

                // Auto setup "Delete" button
                if (m_btnDelete != null)
                {
                    m_btnDelete.Text = Components.strList[6];
                    m_btnDelete.Click += DeleteClick;
                }

                if (m_chDelete != null)
                {
                    m_chDelete.CheckedChange += DeleteCheckChange;
                }
            }

            // Check boxes are left as the layout has them unless a multi mode has been allowed.
            if (m_AllowMultiDelete || m_AllowMultiSelect)
            {
                if (m_chDelete != null)
                {
                    // The tag is set before Checked, so any CheckedChange raised here reports this
                    // row's position, not the one the recycled view showed before.
                    m_chDelete.Tag = position;
                    m_chDelete.Checked = m_CheckIdState.Get(position);
                    // Removing before adding keeps exactly one subscription whether or not the
                    // view was just inflated.
                    m_chDelete.CheckedChange -= DeleteCheckChange;
                    m_chDelete.CheckedChange += DeleteCheckChange;
                    if (m_state == AdapterState.MultiDelete || m_state == AdapterState.MultiSelect)
                    {
                        m_chDelete.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        m_chDelete.Visibility = ViewStates.Gone;
                    }
                }
            }

            if (m_SwipeDeleteIdState != null && m_SwipeDeleteIdState.Get(position))
            {
                if (m_btnAction != null) m_btnAction.Visibility = ViewStates.Gone;
                if (m_btnDelete != null) m_btnDelete.Visibility = ViewStates.Visible;
            }
            else
            {
                if (m_btnAction != null) m_btnAction.Visibility = ViewStates.Visible;
                if (m_btnDelete != null) m_btnDelete.Visibility = ViewStates.Gone;
            }

            // Every row resets its background, because a recycled view may still carry another
            // position's highlight.
            if (m_SelectIdState != null && m_SelectIdState.Get(position))
            {
                row.SetBackgroundResource(m_SelectionColor);
            }
            else
            {
                row.SetBackgroundResource(Android.Resource.Color.Transparent);
            }

            return row;
        }

        /// <summary>
        /// Toggles the delete button of one row and closes any other: with row 3 open, swiping row
        /// 3 closes it and returns to Normal, while swiping row 5 closes row 3 and opens row 5 in
        /// Delete state.
        /// </summary>
        void OnSwipeItem(int position)
        {
            bool value = !m_SwipeDeleteIdState.Get(position);

            m_SwipeDeleteIdState.Clear();
            m_SwipeDeleteIdState.Put(position, value);

            if (value)
            {
                m_state = AdapterState.Delete;
            }
            else
            {
                m_state = AdapterState.Normal;
            }

            NotifyDataSetChanged();
        }

        void ContextMenuClick(object sender, System.EventArgs e)
        {
            if (OnContextButtonClick != null)
            {
                OnContextButtonClick(sender, e);
            }
        }

        void DeleteClick(object sender, System.EventArgs e)
        {
            if (OnDeleteButtonClick != null)
            {
                OnDeleteButtonClick(sender, e);
            }
        }

        void DeleteCheckChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The position comes from the tag GetView stored, because the check box may belong to
            // a recycled row.
            int position = (int)((CheckBox)sender).Tag;

            m_CheckIdState.Put(position, e.IsChecked);

            NotifyDataSetChanged();
         }

        void DoOnSwipeLeft(int x, int y)
        {
            // Swipes are ignored in MultiDelete, where rows show check boxes instead.
            if (m_AllowDeleteWithSwipe && m_listView != null && m_state != AdapterState.MultiDelete)
            {
                // PointToPosition gives -1 when the point lies on no row; that value goes to the
                // handlers unchanged.
                int position = m_listView.PointToPosition(x, y);
                bool cancel = false;

                if (OnSwipeLeft != null)
                {
                    OnSwipeLeft(position, ref cancel);
                }

                if (!cancel)
                {
                    OnSwipeItem(position);
                }
            }
        }

        void DoOnSwipeRight(int x, int y)
        {
            if (m_AllowDeleteWithSwipe && m_listView != null && m_state != AdapterState.MultiDelete)
            {
                int position = m_listView.PointToPosition(x, y);
                bool cancel = false;

                if (OnSwipeRight != null)
                {
                    OnSwipeRight(position, ref cancel);
                }

                if (!cancel)
                {
                    OnSwipeItem(position);
                }
            }
        }

        /// <summary>
        /// Any change the swipe listener reports drops all flags and returns to Normal, except
        /// during MultiDelete, where the checks are kept.
        /// </summary>
        void DoOnChanged()
        {
            if (m_state != AdapterState.MultiDelete)
            {
                ClearSelection();
            }
        }

        public void SetCheckedItem(int position, bool value)
        {
            m_CheckIdState.Put(position, value);

            NotifyDataSetChanged();
        }

        void ListItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if (!this.Equals(m_listView.Adapter))
            {
                m_listView.ItemClick -= ListItemClick;
                return;
            }

            // In the multi modes a click flips the row's check, for example an unchecked position
            // 4 becomes checked and the list redraws.
            if (m_state == AdapterState.MultiDelete || m_state == AdapterState.MultiSelect)
            {
                bool check = m_CheckIdState.Get(e.Position);

                SetCheckedItem(e.Position, !check);
            }
            else if (m_state == AdapterState.Delete)
            {
                // A click while a delete button is shown only closes it and is not passed on to
                // OnItemClick.
                ClearSelection();
                m_state = AdapterState.Normal;
            }
            else
            {
                if (OnItemClick != null)
                {
                    OnItemClick(e.View, e);
                }
            }
        }

        /// <summary>
        /// Clears any other highlight first, so with value false no row remains highlighted.
        /// </summary>
        public void SetSelectedItem(int position, bool value)
        {
            m_SelectIdState.Clear();
            m_SelectIdState.Put(position, value);

            NotifyDataSetChanged();
        }

        /// <summary>Selects the one row at position.</summary>
        public void SetSelectedItem(int position)
        {
            SetSelectedItem(position, true);
        }

        /// <summary>
        /// Resets all three flag sets and the state; OnStateChange reports Normal only if a multi
        /// mode has been allowed.
        /// </summary>
        public void ClearSelection()
        {
            m_SwipeDeleteIdState.Clear();
            m_SelectIdState.Clear();
            m_CheckIdState.Clear();
            m_state = AdapterState.Normal;

            NotifyDataSetChanged();

            if (OnStateChange != null)
            {
                if (m_AllowMultiDelete || m_AllowMultiSelect)
                {
                    OnStateChange(m_state);
                }
            }
        }

        public void SetMultiDeleteMode()
        {
            // Because ClearSelection runs first, an OnStateChange handler may see Normal and then
            // MultiDelete when a multi mode was already allowed.
            ClearSelection();
            m_state = AdapterState.MultiDelete;
            m_AllowMultiDelete = true;

            NotifyDataSetChanged();

            if (OnStateChange != null)
            {
                if (m_AllowMultiDelete || m_AllowMultiSelect)
                {
                    OnStateChange(m_state);
                }
            }
        }

        public void SetMultiSelectMode()
        {
            // As with multi-delete, a handler may first see Normal from ClearSelection and then
            // MultiSelect.
            ClearSelection();
            m_state = AdapterState.MultiSelect;
            m_AllowMultiSelect = true;

            NotifyDataSetChanged();

            if (OnStateChange != null)
            {
                if (m_AllowMultiDelete || m_AllowMultiSelect)
                {
                    OnStateChange(m_state);
                }
            }
        }

        public void SelectAll()
        {
            // Has no effect outside the multi modes; inside them it checks positions 0 through
            // Count-1.
            if (m_state == AdapterState.MultiDelete || m_state == AdapterState.MultiSelect)
            {
                for (int i = 0; i < Count; i++)
                {
                    m_CheckIdState.Put(i, true);
                }

                NotifyDataSetChanged();
            }
        }

        public void DeselectAll()
        {
            if (m_state == AdapterState.MultiDelete || m_state == AdapterState.MultiSelect)
            {
                for (int i = 0; i < Count; i++)
                {
                    m_CheckIdState.Put(i, false);
                }

                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Out-of-range positions are ignored, and nothing is redrawn, so the caller calls
        /// NotifyDataSetChanged.
        /// </summary>
        public void Replace(int position, object newItem)
        {
            if (m_items != null)
            {
                if (position >= 0 && position < m_items.Count)
                {
                    m_items[position] = newItem;
                }
            }
            else if (m_itemsList != null)
            {
                if (position >= 0 && position < m_itemsList.Count)
                {
                    m_itemsList[position] = newItem;
                }
            }
        }

        public bool IsChecked(int position)
        {
            return m_CheckIdState.Get(position);
        }

        public override int Count
        {
            get
            {
                if (m_items != null)
                {
                    return m_items.Count;
                }
                else
                {
                    return m_itemsList.Count;
                }
            }
        }

        public bool DeleteWithSwipe 
        {
            get
            {
                return m_AllowDeleteWithSwipe;
            }

            set
            {
                // Turning it on installs the swipe listener as the list's touch listener; turning
                // it off removes whatever touch listener the list has.
                m_AllowDeleteWithSwipe = value;
                if (m_AllowDeleteWithSwipe && m_listView != null)
                {
                    m_listView.SetOnTouchListener(SwipeTouchListener);
                }
                else
                {
                    m_listView.SetOnTouchListener(null);
                }
            }
        }

        public bool MultiDelete
        {
            get
            {
                return m_AllowMultiDelete;
            }

            // Sets only the flag; the current state and the drawn rows stay as they are until the
            // next redraw.
            set
            {
                m_AllowMultiDelete = value;
            }
        }

        public AdapterState State
        {
            get
            {
                return m_state;
            }
        }

        /// <summary>
        /// Return a list of all checked items
        /// </summary>
        public ArrayList CheckedItems
        {
            get
            {
                ArrayList ret = new ArrayList();

                // Only positions below Count are read, so checks left past the end after the list
                // shrank are not returned; items come back in list order.
                for (int i = 0; i < Count; i++)
                {
                    bool check = m_CheckIdState.Get(i);

                    if (check)
                    {
                        if (m_items != null)
                        {
                            ret.Add(m_items[i]);
                        }
                        else if (m_itemsList != null)
                        {
                            ret.Add(m_itemsList[i]);
                        }
                    }
                }

                return ret;
            }
        }

        public int SelectedItemsCount
        {
            get
            {
                int ret = 0;
                bool value = false;

                // Since m_SelectIdState holds at most one entry set by SetSelectedItem, the result
                // is 0 or 1.
                for (int i = 0; i < Count; i++)
                {
                    value = m_SelectIdState.Get(i);

                    if (value)
                    {
                        ret++;
                    }
                }

                return ret;
            }
        }

        /// <summary>The position that stands for no row (SelectedItemIndex with nothing selected).</summary>
        public const int ITEM_NO_SELECTED = -1;

        /// <summary>
        /// Returns the first highlighted position, or ITEM_NO_SELECTED (-1) when none is
        /// highlighted.
        /// </summary>
        public int SelectedItemIndex
        {
            get
            {
                int ret = -1;
                bool value = false;

                for (int i = 0; i < Count; i++)
                {
                    value = m_SelectIdState.Get(i);

                    if (value)
                    {
                        ret = i;
                        break;
                    }
                }

                return ret;
            }
        }
    }
}
