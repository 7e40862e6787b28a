// Stand-in for the Android platform: Resources.Assets (the app's assets, through AssetManager).
namespace Android.Content.Res
{
    public partial class Resources
    {
        public AssetManager Assets => new AssetManager();
    }
}
