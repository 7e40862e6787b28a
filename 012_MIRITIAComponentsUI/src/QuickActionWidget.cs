using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Popup of QuickActions shown beside an anchor view. A tap on an action hands its position and
    /// tag to the listener and, when DismissOnClick is set, closes the popup.
    /// </summary>
    public abstract class QuickActionWidget : PopupWindow
    {
        public interface IOnQuickActionClickListener
        {
            void OnQuickActionClicked(QuickActionWidget widget, int position, int tag);
        }

        protected readonly Context m_Context;
        protected readonly List<QuickAction> m_QuickActions = new List<QuickAction>();
        private IOnQuickActionClickListener m_Listener;
        private bool m_DismissOnClick = true;

        protected QuickActionWidget(Context context) : base(context)
        {
            m_Context = context;
            Focusable = true;
            OutsideTouchable = true;
        }

        public bool DismissOnClick
        {
            get { return m_DismissOnClick; }
            set { m_DismissOnClick = value; }
        }

        public void SetOnQuickActionClickListener(IOnQuickActionClickListener listener)
        {
            m_Listener = listener;
        }

        public void AddQuickAction(QuickAction action)
        {
            if (action != null)
                m_QuickActions.Add(action);
        }

        public void ClearAllQuickActions()
        {
            m_QuickActions.Clear();
        }

        /// <summary>
        /// Null for a position out of range.
        /// </summary>
        public QuickAction GetQuickAction(int position)
        {
            if (position >= 0 && position < m_QuickActions.Count)
                return m_QuickActions[position];
            return null;
        }

        /// <summary>
        /// Builds the views of the actions, then shows the popup beside the anchor.
        /// </summary>
        public void Show(View anchor)
        {
            ContentView = CreateContentView();
            ShowAsDropDown(anchor);
        }

        protected abstract View CreateContentView();

        protected void DoQuickActionClick(int position)
        {
            if (m_Listener != null)
                m_Listener.OnQuickActionClicked(this, position, (int)m_QuickActions[position].Tag);
            if (m_DismissOnClick)
                Dismiss();
        }
    }
}
