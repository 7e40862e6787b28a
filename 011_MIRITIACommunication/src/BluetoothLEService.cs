/*
 * Adapts a Bluetooth LE GATT connection to the Serial request/response base. Open connects by
 * device address with the assigned GattCallback and spins until that callback reports the outcome
 * through SetState or SetWaiting. Incoming values reach the base through ProcessDataReceived,
 * called from the callback side. Close releases the GATT handle and disposes the callback, so a
 * new callback has to be assigned before the next Open.
 */
using System.Collections.Generic;
using Java.Util;
using Java.IO;
using Android.OS;
using Android.Content;
using Android.Util;

namespace MIRITIA.Communication
{
    public class BluetoothLEService : Serial
    {
        #region Pubilc variables
        /// <summary>
        /// Characteristics still to be enabled; the GATT callback fills and drains it, and nulls it
        /// on each new connection.
        /// </summary>
        public Stack<Android.Bluetooth.BluetoothGattCharacteristic> notificationStack;
        public Android.Bluetooth.BluetoothGatt BTGatt;
        public Android.Bluetooth.BluetoothGattCallback GattCallback;
        #endregion

        #region Private variables
        private bool m_bWaiting = false;
        #endregion

        #region Methods
        public BluetoothLEService(Context context)
            : base(context)
        {
            m_bConnected = false;
            BTGatt = null;
            m_bWaiting = false;
            notificationStack = new Stack<Android.Bluetooth.BluetoothGattCharacteristic>();
        }

        internal Context Context
        {
            get { return g; }
        }

        /// <summary>
        /// Synchronized locks on this instance, so these setters are serialized against each other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void SetWaiting(bool value)
        {
            m_bWaiting = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void SetState(bool bConnected)
        {
            m_bConnected = bConnected;
            // Clearing the waiting flag here lets a state report alone end Open's loop.
            m_bWaiting = false;
        }

        #region Serial
        public override bool Open(CommSettings comm)
        {
            Android.Bluetooth.BluetoothDevice remoteDevice = 
                Android.Bluetooth.BluetoothAdapter.DefaultAdapter.GetRemoteDevice(comm.BTAddress);

            if (remoteDevice != null)
            {
                SetWaiting(true);
                // The callback reports connected as soon as the link is up, before services are
                // discovered, so a true result does not mean indications are already on.
                BTGatt = remoteDevice.ConnectGatt(Android.App.Application.Context, false, GattCallback);
                while (m_bWaiting) ;
                return m_bConnected;
            }
            return false;
        } // Open

        public override void Close()
        {
            if (BTGatt != null)
            {
                BTGatt.Disconnect();
                BTGatt.Close();
                if (GattCallback != null)
                    GattCallback.Dispose();
                GattCallback = null;
                BTGatt = null;
            }
            SetState(false);
        }

        public override PortType Port { get { return PortType.BlueToothLE; } }

        public override void WriteData(byte[] sendData, bool bWaitResponse)
        {
        }

        public override bool IsOpen
        {
            get { return m_bConnected; }
        }
        #endregion
        #endregion
    }
}
