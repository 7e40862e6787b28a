using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Base of the program's popups: a PopupWindow shown beside an anchor view, with a Tag for the
    /// caller's data and listeners for a chosen item and for the close.
    /// </summary>
    public abstract class PopupWindows : PopupWindow, PopupWindow.IOnDismissListener
    {
        public interface IActionItemClickListener
        {
            void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId);
        }

        public interface IPopupDismissListener
        {
            void OnPopupDismiss();
        }

        protected Context m_Context;
        protected IActionItemClickListener m_ItemClickListener;
        private IPopupDismissListener m_DismissListener;

        /// <summary>
        /// Free for the caller, e.g. the row a context menu was opened for.
        /// </summary>
        public object Tag;

        protected PopupWindows(Context context) : base(context)
        {
            m_Context = context;
            Focusable = true;
            OutsideTouchable = true;
            base.SetOnDismissListener(this);
        }

        public void SetOnActionItemClickListener(IActionItemClickListener listener)
        {
            m_ItemClickListener = listener;
        }

        public void SetOnDismissListener(IPopupDismissListener listener)
        {
            m_DismissListener = listener;
        }

        public virtual void Show(View anchor)
        {
            ShowAsDropDown(anchor);
        }

        void PopupWindow.IOnDismissListener.OnDismiss()
        {
            if (m_DismissListener != null)
                m_DismissListener.OnPopupDismiss();
        }
    }
}
