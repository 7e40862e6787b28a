/*
 * Receives Android GATT callbacks for one BluetoothLEService and drives its connection state. A
 * successful connection marks the service connected and starts service discovery. Discovery finds
 * the expected service, enables characteristic 1 at once and stacks 2, 3 and 4. Each finished
 * descriptor write then pops and enables the next, so the descriptor writes run one after another.
 * Values of characteristic 1, whether read or notified, are turned into bytes and handed to the
 * service's ProcessDataReceived.
 */
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Runtime;
using Java.Nio;
using Java.Util;

namespace MIRITIA.Communication
{
    public class BluetoothGattCallbackBase : BluetoothGattCallback
    {
        #region Private variables
        /// <summary>
        /// The service whose flags, GATT handle and pending-characteristic stack these callbacks
        /// read and change; it is used without null checks, so the constructor must get a non-null
        /// service.
        /// </summary>
        private BluetoothLEService m_BluetoothLEManager;
        #endregion

        #region "Public Vars"
        /// <summary>
        /// UUIDs of the one service this code looks for and its four characteristics; only
        /// characteristic 1 is parsed, while 2 to 4 only get indications enabled.
        /// </summary>
        public static UUID BTLE_SERVICE = UUID.FromString("3ab10100-f831-4395-b29d-570977d5bf94");
        public static UUID BTLE_CHARACTERISTIC_GENERIC_1 = UUID.FromString("3ab10101-f831-4395-b29d-570977d5bf94");
        public static UUID BTLE_CHARACTERISTIC_GENERIC_2 = UUID.FromString("3ab10102-f831-4395-b29d-570977d5bf94");
        public static UUID BTLE_CHARACTERISTIC_GENERIC_3 = UUID.FromString("3ab10103-f831-4395-b29d-570977d5bf94");
        public static UUID BTLE_CHARACTERISTIC_GENERIC_4 = UUID.FromString("3ab10104-f831-4395-b29d-570977d5bf94");
        /// <summary>
        /// Descriptor that EnableNotification writes the enable-indication value into on each
        /// characteristic.
        /// </summary>
        public static UUID BTLE_DESCRIPTOR = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");
        #endregion

        #region overrides
        public BluetoothGattCallbackBase(BluetoothLEService BluetoothLEManager)
        {
            m_BluetoothLEManager = BluetoothLEManager;
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, Android.Bluetooth.ProfileState newState)
        {
            if (status == GattStatus.Success && newState == Android.Bluetooth.ProfileState.Connected)
            {
                // On a successful connect, any stack left from an earlier session is dropped and
                // the service is marked connected, which also releases the wait loop in Open; the
                // stack is rebuilt in OnServicesDiscovered.
                if (m_BluetoothLEManager.notificationStack != null)
                    m_BluetoothLEManager.notificationStack.Clear();
                m_BluetoothLEManager.notificationStack = null;
                m_BluetoothLEManager.SetState(true);
                m_BluetoothLEManager.SetWaiting(false);
                m_BluetoothLEManager.BTGatt.DiscoverServices();
            }
            else if (status != GattStatus.Success || newState == Android.Bluetooth.ProfileState.Disconnected)
            {
                // Any failure status, or a clean disconnect, ends the wait in Open with the
                // service marked disconnected; a successful Connecting or Disconnecting state
                // takes neither branch.
                m_BluetoothLEManager.SetWaiting(false);
                m_BluetoothLEManager.SetState(false);
            }
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status)
        {
            try
            {
                // A fresh stack is built per discovery; entries are popped in reverse order, so
                // with all four characteristics the enable order is 1, 4, 3, 2.
                m_BluetoothLEManager.notificationStack = new Stack<Android.Bluetooth.BluetoothGattCharacteristic>();
                bool bFound = false;
                foreach (Android.Bluetooth.BluetoothGattService svc in gatt.Services)
                {
                    if (svc.Uuid.Equals(BTLE_SERVICE))
                    {
                        bFound = true;
                        // Characteristic 1 is enabled directly, and its descriptor write starts
                        // the chain that OnDescriptorWrite continues.
                        EnableNotification(svc.GetCharacteristic(BTLE_CHARACTERISTIC_GENERIC_1));
                        m_BluetoothLEManager.notificationStack.Push(svc.GetCharacteristic(BTLE_CHARACTERISTIC_GENERIC_2));
                        // Characteristics 3 and 4 are stacked only when 3 exists; 4 is not
                        // checked, and a null entry, once popped, ends the chain.
                        if (svc.GetCharacteristic(BTLE_CHARACTERISTIC_GENERIC_3) != null)
                        {
                            m_BluetoothLEManager.notificationStack.Push(svc.GetCharacteristic(BTLE_CHARACTERISTIC_GENERIC_3));
                            m_BluetoothLEManager.notificationStack.Push(svc.GetCharacteristic(BTLE_CHARACTERISTIC_GENERIC_4));
                        }
                    }
                }
                if (!bFound)
                {
                    // Discovery is repeated until the expected service shows up.
                    gatt.DiscoverServices();
                }
            }
            catch (Exception)
            {
            }
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            // Each finished descriptor write, whatever its status, enables the next stacked
            // characteristic; when EnableNotification writes nothing (null entry, refused setting,
            // missing descriptor) no further callback comes and the chain stops.
            if (m_BluetoothLEManager.notificationStack.Count > 0)
            {
                Android.Bluetooth.BluetoothGattCharacteristic bgc = m_BluetoothLEManager.notificationStack.Pop();
                EnableNotification(bgc);
            }
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            // Notified values go through the same path as reads, with the status fixed at Success,
            // which OnCharacteristicRead does not look at.
            OnCharacteristicRead(gatt, characteristic, GattStatus.Success);
        }

        public void onCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            if (characteristic != null)
            {
                parseResult(characteristic);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Only characteristic 1 yields data: its first four bytes are read as a little-endian
        /// float, formatted with the current culture and passed on as bytes. Example: 00 00 80 3F
        /// is 1.0f, formatted as "1". The value needs at least four bytes, as GetFloat(0) throws
        /// otherwise.
        /// </summary>
        private void parseResult(Android.Bluetooth.BluetoothGattCharacteristic characteristic)
        {
            if (characteristic == null)
            {
                return;
            }

            byte[] value = characteristic.GetValue();
            if (value == null)
            {
                return;
            }

            ByteBuffer buffer = ByteBuffer.Wrap(value).Order(ByteOrder.LittleEndian);
            if (characteristic.Uuid.Equals(BTLE_CHARACTERISTIC_GENERIC_1))
            {
                String strValue = buffer.GetFloat(0).ToString();
                byte[] abt = MIRITIA.Core.Common.StringToByteArray(strValue);
                m_BluetoothLEManager.ProcessDataReceived(abt, abt.Length);
            }
        }

        /// <summary>
        /// Turns on local notification for the characteristic, then writes the enable-indication
        /// value to its descriptor; returns false without writing when the GATT handle or
        /// characteristic is null, the local setting is refused or the descriptor is missing.
        /// </summary>
        private bool EnableNotification(Android.Bluetooth.BluetoothGattCharacteristic characteristic)
        {
            if (m_BluetoothLEManager.BTGatt == null || characteristic == null)
            {
                return false;
            }
            bool flag = m_BluetoothLEManager.BTGatt.SetCharacteristicNotification(characteristic, true);
            if (flag == false)
            {
                return false;
            }
            // Enabling characteristic 2 marks the service connected even before its descriptor
            // write is sent.
            if (characteristic.Uuid.Equals(BTLE_CHARACTERISTIC_GENERIC_2))
            {
                m_BluetoothLEManager.SetState(true);
            }
            BluetoothGattDescriptor descriptor = characteristic.GetDescriptor(BTLE_DESCRIPTOR);
            if (descriptor == null)
            {
                return false;
            }
            Android.Util.Log.Debug("GattCallback", "enable notification");
            // EnableIndicationValue is a collection, so its bytes are copied into an array for
            // SetValue.
            byte[] abt = new byte[BluetoothGattDescriptor.EnableIndicationValue.Count];
            BluetoothGattDescriptor.EnableIndicationValue.CopyTo(abt, 0);
            descriptor.SetValue(abt);
            return m_BluetoothLEManager.BTGatt.WriteDescriptor(descriptor);
        }
        #endregion
    }
}
