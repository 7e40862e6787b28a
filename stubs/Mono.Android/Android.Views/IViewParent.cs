// Stand-in for the Android platform: IViewParent, the parent of a view in the tree.
namespace Android.Views
{
    public partial interface IViewParent : Android.Runtime.IJavaObject
    {
        IViewParent Parent { get; }
        void RequestLayout();
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
}
