// Stand-in for the Android platform: RFCOMM sockets. With no radio, Connect fails and Accept never
// gets a client.
using System.IO;

namespace Android.Bluetooth
{
    public sealed partial class BluetoothSocket : Java.Lang.Object
    {
        internal BluetoothSocket(BluetoothDevice device) { RemoteDevice = device; }

        public BluetoothDevice RemoteDevice { get; }
        public bool IsConnected => false;
        public Stream InputStream => throw new Java.IO.IOException("socket not connected");
        public Stream OutputStream => throw new Java.IO.IOException("socket not connected");
        /// <summary>
        /// Connect always throws in this stub, while on Android it returns once the remote device
        /// accepts.
        /// </summary>
        public void Connect() => throw new Java.IO.IOException("read failed, socket might closed or timeout");
        public void Close() { }
    }

    public sealed partial class BluetoothServerSocket : Java.Lang.Object
    {
        BluetoothServerSocket() { }
        public BluetoothSocket Accept() => throw new Java.IO.IOException("Bluetooth is off");
        public void Close() { }
    }
}
