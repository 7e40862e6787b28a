// Stand-in for the Android platform: TextView's editor-action listener and text-layout settings.
namespace Android.Widget
{
    public partial class TextView
    {
        public virtual int CompoundDrawablePadding { get; set; }
        /// <summary>
        /// Ignored; nothing here measures text.
        /// </summary>
        public void SetIncludeFontPadding(bool includepad) { }
        public void SetOnEditorActionListener(IOnEditorActionListener l) => editorActionListener = l;
        IOnEditorActionListener editorActionListener;
        public interface IOnEditorActionListener : Android.Runtime.IJavaObject
        {
            bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, Android.Views.KeyEvent e);
        }
    }

    public partial class ImageView
    {
        protected virtual bool SetFrame(int l, int t, int r, int b) { Layout(l, t, r, b); return true; }
    }
}
