using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// The base of the program's bars (action, app, bottom and title bars): a LinearLayout whose
    /// buttons (items) are numbered from 0 in the order AddItem received them. A click on an item
    /// is handed to the registered bar listeners with its position.
    /// </summary>
    public class ToolBar : LinearLayout, View.IOnClickListener
    {
        /// <summary>
        /// Where a separator goes beside a button; tested as flags, so Before | After gives both.
        /// </summary>
        [Flags]
        public enum SeparatorType { None = 0, Before = 1, After = 2 }

        /// <summary>
        /// The positions of a bar's back, next, options and accept buttons when they are added in
        /// that order (the road axis screen's bar), as its bar listener receives them.
        /// </summary>
        public const int BUTTON_BACK = 0;
        public const int BUTTON_NEXT = 1;
        public const int BUTTON_OPTIONS = 2;
        public const int BUTTON_ACCEPT = 3;
        // The positions of the Bluetooth, previous and next buttons on a bar of home, Bluetooth,
        // previous and next (the instrument profile wizard's).
        public const int BUTTON_TOOLBAR_BLUETOOTH = 1, BUTTON_TOOLBAR_BACK = 2, BUTTON_TOOLBAR_NEXT = 3;
        // The weight of image buttons that share a bar equally (the X-Live dialog's).
        public const int BUTTONS_BALANCE_WITHOUT_BACKGROUND = 1;
        /// <summary>The position of OK when it comes first on a bottom bar (the export screen's bar: OK, share, cancel).</summary>
        public const int BOTTOM_BUTTON_OK = 0;
        /// <summary>The positions of the job data screen's edit (options), delete, insert (add) and last buttons, as the field book page shows and hides them.</summary>
        public const int ID_Menu_Edit = 1, ID_Menu_Delete = 2, ID_Menu_Insert = 3, ID_Menu_Export = 4;
        /// <summary>The positions of the drawing screen's input button (its icon and text follow the
        /// input asked for) and clear button on its bottom bar; no file gives them: the first two.</summary>
        public enum BottomBarButtons { ButtonInput = 0, ClearButton = 1 }
        /// <summary>The kind of image button that the distance-distance screen adds its GPS button as; it is
        /// passed where AddButtonWithImage takes the weight, so it is the equal share (0).</summary>
        public static class ImageTypes { public const int GPS_IMAGE = 0; }

        public interface IOnBarListener
        {
            void OnBarItemClicked(ToolBar sender, int position);
        }

        protected List<View> m_Items = new List<View>();
        private readonly List<IOnBarListener> m_Listeners = new List<IOnBarListener>();

        public ToolBar(Context context) : base(context) { }
        public ToolBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ToolBar(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Run by each bar's constructors; a bar starts with no items.
        /// </summary>
        public virtual void InitControl(Context context)
        {
            m_Items.Clear();
        }

        protected void AddItem(View view)
        {
            m_Items.Add(view);
        }

        public void RegisterBarListener(IOnBarListener listener)
        {
            if (listener != null && !m_Listeners.Contains(listener))
                m_Listeners.Add(listener);
        }

        public void UnregisterBarListener(IOnBarListener listener)
        {
            m_Listeners.Remove(listener);
        }

        /// <summary>
        /// Null for a position out of range.
        /// </summary>
        public View GetButtonView(int position)
        {
            if (position >= 0 && position < m_Items.Count)
                return m_Items[position];
            return null;
        }

        /// <summary>
        /// position may also be the id that a screen gave its button (the settings screen's bar).
        /// </summary>
        public void SetButtonVisibility(int position, ViewStates visibility)
        {
            View view = GetButtonView(position) ?? FindViewById(position);
            if (view != null)
                view.Visibility = visibility;
        }

        public virtual void SetButtonEnabled(int position, bool enabled)
        {
            View view = GetButtonView(position);
            if (view != null)
                view.Enabled = enabled;
        }

        /// <summary>
        /// Marks the item at position as selected and every other item as not selected.
        /// </summary>
        public void SetButtonSelected(int position)
        {
            for (int i = 0; i < m_Items.Count; i++)
                m_Items[i].Selected = i == position;
        }

        /// <summary>
        /// Hands a click on the item at position to the listeners, as a tap on it would.
        /// </summary>
        public void DoClick(ToolBar sender, int position)
        {
            foreach (IOnBarListener listener in m_Listeners.ToArray())
                listener.OnBarItemClicked(sender, position);
        }

        public void OnClick(View v)
        {
            int position = m_Items.IndexOf(v);
            if (position >= 0)
                DoClick(this, position);
            else if (this is AppBar appBar)
                appBar.DoLogoItemClick();
        }
    }
}
