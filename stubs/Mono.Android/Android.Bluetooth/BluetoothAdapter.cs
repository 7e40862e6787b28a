// Stand-in for the Android platform: BluetoothAdapter. This machine has no Bluetooth radio: the
// adapter is there but off, and it cannot be turned on, so it finds and connects to nothing.
using System.Collections.Generic;
using Java.Util;

namespace Android.Bluetooth
{
    public enum State { Off = 10, TurningOn = 11, On = 12, TurningOff = 13 }

    public sealed partial class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";

        BluetoothAdapter() { }

        /// <summary>The adapter of the device's radio, which stays off.</summary>
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public bool IsEnabled => false;
        public State State => State.Off;
        public string Address => "";
        public string Name => "";
        public bool IsDiscovering => false;
        public ICollection<BluetoothDevice> BondedDevices => new List<BluetoothDevice>();
        public bool Enable() => false;
        public bool Disable() => false;
        public bool StartDiscovery() => false;
        public bool CancelDiscovery() => false;
        public BluetoothDevice GetRemoteDevice(string address) => new BluetoothDevice(address);
        public BluetoothServerSocket ListenUsingRfcommWithServiceRecord(string name, UUID uuid) => throw new Java.IO.IOException("Bluetooth is off");
        public BluetoothServerSocket ListenUsingInsecureRfcommWithServiceRecord(string name, UUID uuid) => throw new Java.IO.IOException("Bluetooth is off");
    }
}
