// Stand-in for the Android platform: AbsSpinner, Spinner and Gallery (adapter views with one selected item).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract partial class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsSpinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected AbsSpinner(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public void SetSelection(int position, bool animate) => SetSelection(position);
    }

    public partial class Gallery : AbsSpinner
    {
        public Gallery(Context context) : base(context) { }
        public Gallery(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Gallery(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected Gallery(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public int Spacing { get; private set; }
        public void SetSpacing(int spacing) => Spacing = spacing;
        /// <summary>
        /// Does nothing in this stub, unlike Android, which sets the alpha of the items that are
        /// not selected.
        /// </summary>
        public void SetUnselectedAlpha(float unselectedAlpha) { }
        public void SetAnimationDuration(int animationDurationMillis) { }
        public new partial class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
}
