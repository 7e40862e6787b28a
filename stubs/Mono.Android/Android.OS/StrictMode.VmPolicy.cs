// Stand-in for the Android platform: StrictMode's VM policy (kept; nothing is checked here).
namespace Android.OS
{
    public sealed partial class StrictMode
    {
        public static VmPolicy CurrentVmPolicy { get; private set; }
        public static void SetVmPolicy(VmPolicy policy) => CurrentVmPolicy = policy;

        public sealed partial class VmPolicy : Java.Lang.Object
        {
            VmPolicy() { }
            public sealed partial class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}
