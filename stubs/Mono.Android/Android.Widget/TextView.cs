// Stand-in for the Android platform: TextView, EditText, Button, CheckBox, ImageView, layouts, Toast.
// Text, checked state and listeners work; nothing is drawn. Shown toasts are told to the host.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<Android.Text.TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        readonly List<Android.Text.ITextWatcher> watchers = new List<Android.Text.ITextWatcher>();

        public virtual string Text
        {
            get => text;
            set
            {
                var old = text; var v = ApplyFilters(value ?? "");
                // Unlike Android, which passes the text as it was before the change, this stub
                // passes the new text to BeforeTextChanged.
                BeforeTextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(v, 0, old.Length, v.Length));
                text = v;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(v, 0, old.Length, v.Length));
                // Unlike Android, this stub never calls a watcher's BeforeTextChanged, and it
                // passes null to AfterTextChanged, where Android passes the view's editable text.
                foreach (var w in watchers.ToArray()) { w.OnTextChanged(new Java.Lang.String(v), 0, old.Length, v.Length); w.AfterTextChanged(null); }
                AfterTextChanged?.Invoke(this, new Android.Text.AfterTextChangedEventArgs(null));
            }
        }
        public virtual Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(text); set => Text = value?.ToString(); }
        public void SetText(int resid) => Text = Context?.GetString(resid) ?? "";
        public void SetText(string text, BufferType type) => Text = text;
        public void Append(string s) => Text = text + s;
        public virtual string Hint { get; set; }
        public virtual float TextSize { get; set; } = 14f;
        public virtual Android.Graphics.Typeface Typeface { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public virtual Android.Text.InputTypes InputType { get; set; }
        public virtual Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        /// <summary>
        /// This stub counts the pieces split at newlines, so empty text gives 1. Android counts
        /// laid-out lines, including wrapped ones, and gives 0 before layout.
        /// </summary>
        public virtual int LineCount => text.Split('\n').Length;
        public virtual string Error { get; set; }
        public virtual Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public virtual Android.Text.Method.IKeyListener KeyListener { get; set; }
        public virtual Android.Text.ITransformationMethod TransformationMethod { get; set; }
        public Android.Graphics.Color CurrentTextColor { get; private set; } = Android.Graphics.Color.Black;
        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color;
        /// <summary>
        /// The unit is ignored and the size is kept as given. Android converts the size to pixels
        /// by the unit first.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        /// <summary>
        /// The style is ignored here, unlike Android, which applies it (fake bold or italic when
        /// the typeface lacks it).
        /// </summary>
        public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style) => Typeface = tf;
        /// <summary>
        /// These line-limit setters and SetTextAppearance below do nothing in this stub, while
        /// Android changes the view's line count or text style.
        /// </summary>
        public void SetSingleLine(bool singleLine) { }
        public void SetSingleLine() { }
        public void SetLines(int lines) { }
        public void SetMaxLines(int maxlines) { }
        // The widest the view may be, in pixels; as on Android, no limit (int.MaxValue) until one is set.
        public int MaxWidth { get; set; } = int.MaxValue;
        public void SetMaxWidth(int maxPixels) => MaxWidth = maxPixels;
        public void SetHint(int resid) => Hint = Context?.GetString(resid);
        public void SetTextAppearance(Context context, int resId) { }
        public void SetTextAppearance(int resId) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) => SetCompoundDrawablesWithIntrinsicBounds(DrawableOf(left), DrawableOf(top), DrawableOf(right), DrawableOf(bottom));
        Android.Graphics.Drawables.Drawable DrawableOf(int id) => id == 0 ? null : Resources.GetDrawable(id);
        public virtual void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom) { compoundDrawables[0] = left; compoundDrawables[1] = top; compoundDrawables[2] = right; compoundDrawables[3] = bottom; }
        public void AddTextChangedListener(Android.Text.ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(Android.Text.ITextWatcher watcher) => watchers.Remove(watcher);
        public void SetFilters(Android.Text.IInputFilter[] filters) => inputFilters = filters ?? new Android.Text.IInputFilter[0];
        public bool OnEditorAction(Android.Views.InputMethods.ImeAction action) { if (editorActionListener != null && editorActionListener.OnEditorAction(this, action, null)) return true; var e = new EditorActionEventArgs(false, action, null); EditorAction?.Invoke(this, e); return e.Handled; }

        public enum BufferType { Normal, Spannable, Editable }
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected EditText(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public void SetSelection(int index) { SelectionStart = SelectionEnd = index; }
        public void SetSelection(int start, int stop) { SelectionStart = start; SelectionEnd = stop; }
        public void SelectAll() => SetSelection(0, Text.Length);
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Button(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public partial class CompoundButton : Button
    {
        bool isChecked;
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener listener;
        public virtual bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; listener?.OnCheckedChanged(this, value); CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }
        public void Toggle() => Checked = !Checked;
        public override bool PerformClick() { if (!Enabled) return false; Toggle(); base.PerformClick(); return true; }
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;
        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }
        public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public int ImageResource { get; private set; }
        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        /// <summary>
        /// Unlike Android, this stub does not load the resource, so Drawable stays as it was.
        /// </summary>
        public virtual void SetImageResource(int resId) => ImageResource = resId;
        public virtual void SetImageBitmap(Android.Graphics.Bitmap bm) => Drawable = new Android.Graphics.Drawables.BitmapDrawable(bm);
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;
        /// <summary>
        /// Ignored here, while Android tints the image with the colour.
        /// </summary>
        public void SetColorFilter(Android.Graphics.Color color) { }
        public void SetScaleType(ScaleType scaleType) { }
        public enum ScaleType { Center, CenterCrop, CenterInside, FitCenter, FitEnd, FitStart, FitXy, Matrix }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; set; }
        public float WeightSum { get; set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public new partial class LayoutParams : MarginLayoutParams
        {
            public float Weight;
            public GravityFlags Gravity;
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public partial class Toast : Java.Lang.Object
    {
        /// <summary>Every toast shown, for the host to print.</summary>
        public static event Action<string> Shown;
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public Toast(Context context) { }
        /// <summary>As on Android, the toast's view is a text view of id android.R.id.message.</summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration, View = new TextView(context) { Id = Android.Resource.Id.Message, Text = text } };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context?.GetString(resId), duration);
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);
        /// <summary>
        /// Only Text changes here. Android also sets the text of the toast's message view, which
        /// this stub leaves unchanged.
        /// </summary>
        public void SetText(string s) => Text = s;
        /// <summary>
        /// Position and offsets are ignored in this stub.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public virtual void Show() => Shown?.Invoke(Text);
        public void Cancel() { }
    }
}
