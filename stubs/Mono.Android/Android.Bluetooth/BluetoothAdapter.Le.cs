// Stand-in for the Android platform: BluetoothAdapter's discovery broadcast and Bluetooth LE scan.
// The radio is off, so a scan never starts and finds nothing.
namespace Android.Bluetooth
{
    public sealed partial class BluetoothAdapter
    {
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
        public const string ActionDiscoveryStarted = "android.bluetooth.adapter.action.DISCOVERY_STARTED";

        public interface ILeScanCallback
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }

        public bool StartLeScan(ILeScanCallback callback) => false;
        public void StopLeScan(ILeScanCallback callback) { }
    }
}
