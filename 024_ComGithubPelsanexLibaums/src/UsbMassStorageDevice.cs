// Stand-in for the libaums Java class UsbMassStorageDevice, which the binding lacks. No USB
// mass-storage device is attached to this machine: the device list is always empty.
using System.Collections.Generic;
using Android.Content;
using Android.Hardware.Usb;

namespace Com.Github.Pelsanex.Libaums
{
	public class UsbMassStorageDevice : Java.Lang.Object
	{
		UsbMassStorageDevice (UsbDevice usbDevice)
		{
			UsbDevice = usbDevice;
		}

		public UsbDevice UsbDevice { get; }

		public IList<global::Com.Github.Pelsanex.Libaums.Partition.Partition> Partitions { get; } = new List<global::Com.Github.Pelsanex.Libaums.Partition.Partition> ();

		/// <summary>
		/// The mass-storage devices attached over USB: none here.
		/// </summary>
		public static UsbMassStorageDevice[] GetMassStorageDevices (Context context)
		{
			return new UsbMassStorageDevice [0];
		}

		public void Init ()
		{
		}

		public void Close ()
		{
		}
	}
}
