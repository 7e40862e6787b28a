// Stand-in for the Android platform: RadioGroup (one checked radio button among its children).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class RadioGroup : LinearLayout
    {
        IOnCheckedChangeListener listener;
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int CheckedRadioButtonId { get; private set; } = NoId;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;
        public void Check(int id)
        {
            if (id == CheckedRadioButtonId) return;
            // Clicking a child RadioButton never reaches this group, whereas an Android group
            // tracks its buttons' own check changes.
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton r) r.Checked = r.Id == id && id != NoId;
            CheckedRadioButtonId = id;
            listener?.OnCheckedChanged(this, id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }
        public void ClearCheck() => Check(NoId);
        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject { void OnCheckedChanged(RadioGroup group, int checkedId); }
        public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; } public int CheckedId { get; } }
    }
}
