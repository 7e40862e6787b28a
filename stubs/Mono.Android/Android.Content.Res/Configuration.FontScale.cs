// Stand-in for the Android platform: Configuration.FontScale, the user's font size setting (1.0 = normal).
namespace Android.Content.Res
{
    public partial class Configuration
    {
        public float FontScale { get; set; } = 1.0f;
    }
}
