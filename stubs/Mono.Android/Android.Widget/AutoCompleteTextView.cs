// Stand-in for the Android platform: AutoCompleteTextView (an EditText with a suggestion adapter; no drop-down is drawn).
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public partial class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AutoCompleteTextView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public IListAdapter Adapter { get; set; }
        public int Threshold { get; set; } = 2;
        public void SetAdapter(IListAdapter adapter) => Adapter = adapter;
        public void ShowDropDown() { }
        public void DismissDropDown() { }
    }
}
