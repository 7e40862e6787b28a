// Stand-in for the Android platform: Dialog, AlertDialog (with its Builder) and ProgressDialog.
// Shown dialogs are recorded for the host, which prints them and can press their buttons.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        /// <summary>The dialogs now showing, last on top; Shown fires when one appears.</summary>
        public static readonly List<Dialog> Showing = new List<Dialog>();
        public static event Action<Dialog> Shown;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme id is ignored in this stub.
        /// </summary>
        public Dialog(Context context, int themeResId) { Context = context; }
        public Context Context { get; }
        public virtual string Title { get; set; }
        public bool IsShowing { get; private set; }
        public View ContentView { get; private set; }
        public Window Window => window ??= new Window(Context);
        Window window;
        public bool Cancelable { get; private set; } = true;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;
        IDialogInterfaceOnDismissListener dismissListener;

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null));
        public virtual void SetContentView(View view) => ContentView = view;
        public View FindViewById(int id) => ContentView?.FindViewById(id) ?? FrameViewById(id);
        /// <summary>The views of the dialog's own frame (title, message, buttons) by id.</summary>
        protected virtual View FrameViewById(int id) => null;
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        public void SetTitle(int titleId) => Title = Context?.GetString(titleId);
        public void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Both do nothing in this stub, unlike Android, which applies the setting or the window
        /// feature.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void RequestWindowFeature(int featureId) { }
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener l) => dismissListener = l;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener l) => cancelListener = l;
        IDialogInterfaceOnCancelListener cancelListener;
        bool created;
        public virtual void Show()
        {
            if (!created) { created = true; OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            lock (Showing) Showing.Add(this);
            OnStart();
            ShowEvent?.Invoke(this, EventArgs.Empty);
            Shown?.Invoke(this);
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (Showing) Showing.Remove(this);
            OnStop();
            dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel() { cancelListener?.OnCancel(this); CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
        /// <summary>
        /// Hide here dismisses the dialog, so it leaves Showing and the dismiss listener and
        /// DismissEvent fire; on Android, hide only hides the window and the dialog stays
        /// undismissed.
        /// </summary>
        public void Hide() => Dismiss();
    }

    public partial class AlertDialog : Dialog
    {
        internal readonly Dictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();
        internal string[] items;
        internal EventHandler<DialogClickEventArgs> itemsHandler;
        internal int checkedItem = -1;
        readonly Dictionary<DialogButtonType, Android.Widget.Button> buttonViews = new Dictionary<DialogButtonType, Android.Widget.Button>();

        public AlertDialog(Context context) : base(context) { }
        public AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
        public string Message { get; set; }
        public IReadOnlyList<string> Items => items;
        public void SetMessage(string message) => Message = message;
        public void SetView(View view) => SetContentView(view);
        public void SetIcon(int resId) { }
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => buttons[(DialogButtonType)whichButton] = (text, handler);
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton((int)DialogButtonType.Positive, text, handler);
        public IReadOnlyDictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> Buttons => buttons;

        public Android.Widget.Button GetButton(int whichButton)
        {
            var type = (DialogButtonType)whichButton;
            if (!buttonViews.TryGetValue(type, out var b))
            {
                buttonViews[type] = b = new Android.Widget.Button(Context);
                b.Text = buttons.TryGetValue(type, out var x) ? x.text : "";
                b.Visibility = buttons.ContainsKey(type) ? ViewStates.Visible : ViewStates.Gone;
                b.Click += (s, e) => Press(type, false);
            }
            return b;
        }

        /// <summary>Presses a button as the user would: its handler runs, then the dialog closes.</summary>
        public void Press(DialogButtonType which) => Press(which, true);
        void Press(DialogButtonType which, bool viaView)
        {
            if (viaView && buttonViews.TryGetValue(which, out var view) && view.PerformClick()) return;
            if (buttons.TryGetValue(which, out var b)) b.handler?.Invoke(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        /// <summary>Picks an item of a list dialog as the user would.</summary>
        public void PickItem(int which)
        {
            // Picking an item here never dismisses the dialog; on Android, picking an item of a
            // plain SetItems list also dismisses it.
            checkedItem = which;
            itemsHandler?.Invoke(this, new DialogClickEventArgs(which));
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder(Context context, int themeResId) { dialog = new AlertDialog(context, themeResId); }
            public Context Context => dialog.Context;
            public Builder SetTitle(string title) { dialog.Title = title; return this; }
            public Builder SetTitle(int titleId) { dialog.SetTitle(titleId); return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetMessage(int messageId) { dialog.Message = dialog.Context?.GetString(messageId); return this; }
            public Builder SetIcon(int iconId) => this;
            public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) => this;
            public Builder SetView(View view) { dialog.SetContentView(view); return this; }
            public Builder SetView(int layoutResId) { dialog.SetContentView(layoutResId); return this; }
            /// <summary>
            /// The custom title view is ignored in this stub, unlike Android, which shows it in
            /// place of the title.
            /// </summary>
            public Builder SetCustomTitle(View customTitleView) => this;
            public Builder SetCancelable(bool cancelable) { dialog.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[DialogButtonType.Positive] = (text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(dialog.Context?.GetString(textId), handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[DialogButtonType.Negative] = (text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(dialog.Context?.GetString(textId), handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.buttons[DialogButtonType.Neutral] = (text, handler); return this; }
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(dialog.Context?.GetString(textId), handler);
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.itemsHandler = handler; return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { dialog.items = items; dialog.checkedItem = checkedItem; dialog.itemsHandler = handler; return this; }
            public Builder SetSingleChoiceItems(Android.Widget.IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                var texts = new string[adapter.Count];
                for (int i = 0; i < texts.Length; i++) texts[i] = adapter.GetItem(i)?.ToString();
                return SetSingleChoiceItems(texts, checkedItem, handler);
            }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener l) { dialog.SetOnDismissListener(l); return this; }
            /// <summary>
            /// Create returns the same AlertDialog on every call in this stub; Android builds a new
            /// dialog each time.
            /// </summary>
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context, theme) { }
        public void SetProgressDrawable(Android.Graphics.Drawables.Drawable d) { }
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        /// <summary>
        /// The style and the drawable are ignored in this stub.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }
        /// <summary>
        /// Progress is not clamped to the range 0 to Max here, as Android's progress bar does.
        /// </summary>
        public void IncrementProgressBy(int diff) => Progress += diff;
        public static ProgressDialog Show(Context context, string title, string message) => Show(context, title, message, false);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var d = new ProgressDialog(context) { Title = title, Message = message, Indeterminate = indeterminate };
            d.Show();
            return d;
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }
}

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }
}
