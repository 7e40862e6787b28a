/*
 * Holds the parameters for one serial or Bluetooth link as public fields. As a Java object, it can
 * pass through Java serialization: the exported writeObject and readObject methods write and read
 * the ten fields in one fixed order after the default data. Bluetooth.Open reads only BTAddress
 * from it.
 */
using System;
using Android.OS;
using Android.Util;
using Android.Bluetooth;
using System.IO;
using Java.IO;
using Java.Lang;

namespace MIRITIA.Communication
{
	/// <summary>
	/// Communication parameters
	/// </summary>
	/// 
	
	public class CommSettings : Java.Lang.Object, ISerializable
	{
		#region "Public End"
		public PortType PortType;
		public string COMPort;
		public string BTDevice;
		public int BaudRate;
		public short Parity;
		public short DataBits;
		public short StopBits;
		public string BTAddress;
		public string BTPIN;
		public string FileSimulator;
		#endregion

		#region "Constructors"
		/// <summary>
		/// Both this and the JNI constructor call Reset, so a fresh instance holds PortType.None,
		/// zeros and empty strings until fields are assigned or readObject fills them.
		/// </summary>
		public CommSettings()
		{
			Reset();
		}
		public CommSettings(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
			Reset();
		}
		/// <summary>
		/// Constructor form argument
		/// </summary>
		/// <param name="type">Type of comm adapter</param>
		/// <param name="sPort">COM name for RS232</param>
		/// <param name="sBTDevice">Bluetooth device name for BT</param>
		/// <param name="sBTAddress">Bluetooth MAC address</param>
		/// <param name="sBTPIN">BlueTooth PIN</param>
		/// <param name="iBaud">Baud rate</param>
		/// <param name="iParity">Parity</param>
		/// <param name="iData">Data bits</param>
		/// <param name="iStop">Stop bits</param>
		/// <param name="sFileSimulation">File simulation for testing</param>
		public CommSettings(PortType type, string sPort, string sBTDevice, string sBTAddress, string sBTPIN, int iBaud, short iParity, 
			short iData, short iStop, string sFileSimulation)
		{
			PortType = type;
			COMPort = sPort;
			BTDevice = sBTDevice;
			BaudRate = iBaud;
			Parity = iParity;
			DataBits = iData;
			StopBits = iStop;
			BTAddress = sBTAddress;
			BTPIN = sBTPIN;
			FileSimulator = sFileSimulation;
		}
		/// <summary>
		/// Strings start empty rather than null, which CommSettingsAsString relies on when it reads
		/// Length.
		/// </summary>
		private void Reset()
		{
			PortType = PortType.None;
			COMPort = "";
			BTDevice = "";
			BaudRate = 0;
			Parity = 0;
			DataBits = 0;
			StopBits = 0;
			BTAddress = "";
			BTPIN = "";
			FileSimulator = "";
		}

        /// <summary>
        /// Copies field by field into a new instance; strings are immutable, so changing one copy
        /// never changes the other.
        /// </summary>
        public CommSettings Clone()
        {
            CommSettings clone = new CommSettings();
            clone.PortType = PortType; 
            clone.BaudRate = BaudRate;
            clone.BTAddress = BTAddress;
            clone.BTDevice = BTDevice;
            clone.BTPIN = BTPIN;
            clone.COMPort = COMPort;
            clone.DataBits = DataBits;
            clone.Parity = Parity;
            clone.StopBits = StopBits;
            clone.FileSimulator = FileSimulator;
            return clone;
        }
		#endregion

		#region "Public Functions"
		/// <summary>
		/// Describes only a Bluetooth device. BTDevice "X" gives "BT: X", and an empty BTDevice
		/// gives "" whatever COMPort holds.
		/// </summary>
		public string CommSettingsAsString()
		{
			string s; 
			if (this.BTDevice.Length > 0)
				s = "BT: " + this.BTDevice;
			else
				s = "";
			return s;
		}
		#endregion

		/// <summary>
		/// Must read the same types in the same order that writeObject writes: PortType as short,
		/// BaudRate as int, four UTF strings, three shorts, then FileSimulator. Any change to one
		/// side without the other misreads the stream.
		/// </summary>
		[Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
		private void ReadObjectDummy(ObjectInputStream source)
		{
			source.DefaultReadObject();				
			this.PortType = (PortType)source.ReadShort();
			this.BaudRate = source.ReadInt();
			this.BTAddress = source.ReadUTF();
			this.BTDevice = source.ReadUTF();
			this.BTPIN = source.ReadUTF();
			this.COMPort = source.ReadUTF();
			this.DataBits = source.ReadShort();
			this.Parity = source.ReadShort();
			this.StopBits = source.ReadShort();
			this.FileSimulator = source.ReadUTF();
		}
		
		[Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
		private void WriteObjectDummy(ObjectOutputStream destination)
		{
			destination.DefaultWriteObject();
			// PortType is written as a short, so its values must fit in a short for readObject to
			// restore them.
			destination.WriteShort((short)this.PortType);
			destination.WriteInt(this.BaudRate);
			destination.WriteUTF(this.BTAddress);
			destination.WriteUTF(this.BTDevice);
			destination.WriteUTF(this.BTPIN);
			destination.WriteUTF(this.COMPort);
			destination.WriteShort(this.DataBits);
			destination.WriteShort(this.Parity);
			destination.WriteShort(this.StopBits);
			destination.WriteUTF(this.FileSimulator);
		}
	}
}
