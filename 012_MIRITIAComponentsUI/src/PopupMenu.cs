/*
 * Builds a vertical list of rows, one per PopupItem, inside the popup's content view, and routes
 * row taps to the item-click listener. AddPopupItem appends the item and its views together and
 * stores the row and any separator on the item. Because of that, the setters below can find an
 * item by action id through FindItem and change both its own state and what is on screen. m_Items
 * is the only record of order: the track also holds separators, so its child indices don't match
 * item positions.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Context menu of PopupItems, one row each (icon and title) in the order added. A tap on a row
    /// hands its position and action id to the item-click listener and closes the menu, unless
    /// the item is sticky.
    /// </summary>
    public class PopupMenu : PopupWindows
    {
        /// <summary>
        /// Where the menu opens beside its anchor view.
        /// </summary>
        public enum PopupAnchor { Auto, Top, Bottom, Left, Right, Center }

        /// <summary>
        /// Positions reported to the item-click listener are indices into this list.
        /// </summary>
        private readonly List<PopupItem> m_Items = new List<PopupItem>();
        private readonly LinearLayout m_Track;
        private readonly PopupAnchor m_Anchor;

        /// <summary>
        /// The popup wraps its content in both directions, so it is as wide as the widest row and
        /// as tall as all rows together.
        /// </summary>
        public PopupMenu(Context context, PopupAnchor anchor) : base(context)
        {
            m_Anchor = anchor;
            m_Track = new LinearLayout(context);
            m_Track.Orientation = Orientation.Vertical;
            ContentView = m_Track;
            Width = ViewGroup.LayoutParams.WrapContent;
            Height = ViewGroup.LayoutParams.WrapContent;
        }

        public PopupAnchor Anchor
        {
            get { return m_Anchor; }
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public PopupItem GetPopupItem(int position)
        {
            return m_Items[position];
        }

        public void AddPopupItem(PopupItem item)
        {
            // The position is taken before the add, so the first item is 0 and gets no separator,
            // and every later item carries the separator placed above its row.
            int position = m_Items.Count;
            m_Items.Add(item);

            if (position > 0)
            {
                item.separator = new Separator(m_Context, Separator.SeparatorOriantation.orizontal, 1, Android.Graphics.Color.Argb(255, 192, 192, 192), 0);
                m_Track.AddView(item.separator);
            }

            LinearLayout row = new LinearLayout(m_Context);
            row.Orientation = Orientation.Horizontal;
            row.Clickable = true;
            // The icon must stay child 0 and the title child 1 of the row, because
            // SetActionItemIcon and SetActionItemText fetch them by these indices.
            ImageView icon = new ImageView(m_Context);
            icon.SetImageDrawable(item.GetIcon());
            // With no icon the ImageView is Gone and takes no space, so the title starts at the
            // row's edge.
            icon.Visibility = item.GetIcon() != null ? ViewStates.Visible : ViewStates.Gone;
            TextView title = new TextView(m_Context);
            title.Text = item.GetTitle();
            row.AddView(icon);
            row.AddView(title);
            row.Selected = item.IsSelected();
            // The position is looked up at tap time rather than captured here; items are only ever
            // appended, so it equals the index the item got when added.
            row.Click += (s, e) => DoItemClick(m_Items.IndexOf(item));
            item.view = row;
            m_Track.AddView(row);
        }

        private void DoItemClick(int position)
        {
            // The listener, when set, is told before the menu closes; a sticky item leaves the
            // menu open after the tap.
            PopupItem item = m_Items[position];
            if (m_ItemClickListener != null)
                m_ItemClickListener.OnPopUpMenuItemClick(this, position, item.GetActionId());
            if (!item.IsSticky())
                Dismiss();
        }

        private PopupItem FindItem(int actionId)
        {
            // With duplicate action ids only the first item added is found; with no match the
            // result is null, and every setter below then does nothing.
            return m_Items.Find(i => i.GetActionId() == actionId);
        }

        /// <summary>
        /// Hides or shows the row of the item with this action id, with its separator.
        /// </summary>
        public void SetActionItemVisibility(int actionId, ViewStates visibility)
        {
            PopupItem item = FindItem(actionId);
            if (item == null) return;
            // AddPopupItem always sets item.view, so a found item has a row; its separator is null
            // only for the first item added.
            item.view.Visibility = visibility;
            if (item.separator != null)
                item.separator.Visibility = visibility;
        }

        public void SetActionItemText(int actionId, string text)
        {
            PopupItem item = FindItem(actionId);
            if (item == null) return;
            item.SetTitle(text);
            ((TextView)((ViewGroup)item.view).GetChildAt(1)).Text = text;
        }

        public void SetActionItemIcon(int actionId, Drawable icon)
        {
            PopupItem item = FindItem(actionId);
            if (item == null) return;
            item.SetIcon(icon);
            // As in AddPopupItem, a null icon hides the ImageView instead of leaving an empty
            // slot.
            ImageView image = (ImageView)((ViewGroup)item.view).GetChildAt(0);
            image.SetImageDrawable(icon);
            image.Visibility = icon != null ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetSelectItem(int actionId, bool selected)
        {
            PopupItem item = FindItem(actionId);
            if (item == null) return;
            item.SetSelected(selected);
            item.view.Selected = selected;
        }
    }
}
