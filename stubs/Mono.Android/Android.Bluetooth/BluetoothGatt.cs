// Stand-in for the Android platform: Bluetooth LE GATT client. With no radio, a connection never
// comes up and the callback is never called.
using System.Collections.Generic;
using Java.Util;

namespace Android.Bluetooth
{
    public enum GattStatus { Success = 0, ReadNotPermitted = 2, WriteNotPermitted = 3, Failure = 257 }
    public enum ProfileState { Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }

    public sealed partial class BluetoothGatt : Java.Lang.Object
    {
        readonly BluetoothGattCallback callback;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            Device = device;
            this.callback = callback;
        }

        public BluetoothDevice Device { get; }
        /// <summary>
        /// Services is always a new empty list, and DiscoverServices, SetCharacteristicNotification
        /// and WriteDescriptor always return false, where Android starts the operation and returns
        /// true.
        /// </summary>
        public IList<BluetoothGattService> Services => new List<BluetoothGattService>();
        public bool DiscoverServices() => false;
        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) => false;
        public bool WriteDescriptor(BluetoothGattDescriptor descriptor) => false;
        public void Disconnect() { }
        public void Close() { }
    }

    public abstract partial class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
    }

    public partial class BluetoothGattService : Java.Lang.Object
    {
        readonly List<BluetoothGattCharacteristic> characteristics = new List<BluetoothGattCharacteristic>();
        public BluetoothGattService(UUID uuid) { Uuid = uuid; }
        public UUID Uuid { get; }
        /// <summary>
        /// No characteristic can be added in this stub, so this always gives null; likewise
        /// GetDescriptor below.
        /// </summary>
        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => characteristics.Find(c => c.Uuid.Equals(uuid));
    }

    public partial class BluetoothGattCharacteristic : Java.Lang.Object
    {
        readonly List<BluetoothGattDescriptor> descriptors = new List<BluetoothGattDescriptor>();
        byte[] value;
        public BluetoothGattCharacteristic(UUID uuid) { Uuid = uuid; }
        public UUID Uuid { get; }
        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => descriptors.Find(d => d.Uuid.Equals(uuid));
        public byte[] GetValue() => value;
        public bool SetValue(byte[] value) { this.value = value; return true; }
    }

    public partial class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static IList<byte> EnableIndicationValue => new byte[] { 2, 0 };
        byte[] value;
        public BluetoothGattDescriptor(UUID uuid) { Uuid = uuid; }
        public UUID Uuid { get; }
        public byte[] GetValue() => value;
        public bool SetValue(byte[] value) { this.value = value; return true; }
    }
}
