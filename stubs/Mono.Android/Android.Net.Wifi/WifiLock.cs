// Stand-in for the Android platform: WifiManager.WifiLock. A lock keeps its held state; there is
// no Wi-Fi radio for it to keep awake.
namespace Android.Net.Wifi
{
    public partial class WifiManager
    {
        public virtual WifiLock CreateWifiLock(Android.Net.WifiMode lockType, string tag) => new WifiLock(tag);

        public partial class WifiLock : Java.Lang.Object
        {
            readonly string tag;
            int count;
            internal WifiLock(string tag) { this.tag = tag; }
            public virtual bool IsHeld => count > 0;
            public virtual void Acquire() { count++; }
            public virtual void Release() { if (count > 0) count--; }
            public override string ToString() => "WifiLock{" + tag + "; held: " + IsHeld + "}";
        }
    }
}
