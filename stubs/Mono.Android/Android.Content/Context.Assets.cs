// Stand-in for the Android platform: the app's assets, reached from any context.
namespace Android.Content
{
    public abstract partial class Context
    {
        public virtual Android.Content.Res.AssetManager Assets => new Android.Content.Res.AssetManager();
    }
}
