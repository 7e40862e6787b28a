// Stand-in for the Android platform: ProgressBar, AbsSeekBar and SeekBar (progress kept within 0..Max; changes run the listeners).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ProgressBar : View
    {
        int progress, max = 100;
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ProgressBar(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual int Max { get => max; set { max = Math.Max(0, value); if (progress > max) Progress = max; } }
        public virtual bool Indeterminate { get; set; }
        /// <summary>
        /// No clamping here; Android keeps secondary progress within 0..Max.
        /// </summary>
        public virtual int SecondaryProgress { get; set; }
        public virtual Android.Graphics.Drawables.Drawable ProgressDrawable { get; set; }
        public virtual int Progress
        {
            get => progress;
            // Progress changes even while Indeterminate is true; Android ignores setProgress in
            // that mode.
            set { var v = Math.Max(0, Math.Min(max, value)); if (v == progress) return; progress = v; OnProgressRefresh(v, false); }
        }
        internal virtual void OnProgressRefresh(int value, bool fromUser) { }
        public void IncrementProgressBy(int diff) => Progress = progress + diff;
    }

    public abstract partial class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }
        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsSeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AbsSeekBar(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public Android.Graphics.Drawables.Drawable Thumb { get; set; }
        public int ThumbOffset { get; set; }
    }

    public partial class SeekBar : AbsSeekBar
    {
        IOnSeekBarChangeListener listener;
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected SeekBar(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;
        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => listener = l;
        internal override void OnProgressRefresh(int value, bool fromUser)
        {
            listener?.OnProgressChanged(this, value, fromUser);
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, fromUser));
        }
        /// <summary>Drags the thumb to a value as the user would.</summary>
        public void Drag(int value)
        {
            listener?.OnStartTrackingTouch(this);
            StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
            int v = Math.Max(0, Math.Min(Max, value));
            // This goes through the Progress setter, so listeners get fromUser false, although a
            // real drag on Android reports true.
            if (v != Progress) { base.Progress = v; }
            listener?.OnStopTrackingTouch(this);
            StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
        }

        public interface IOnSeekBarChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }
        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
        public class StartTrackingTouchEventArgs : EventArgs { public StartTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; } public SeekBar SeekBar { get; } }
        public class StopTrackingTouchEventArgs : EventArgs { public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; } public SeekBar SeekBar { get; } }
    }
}
