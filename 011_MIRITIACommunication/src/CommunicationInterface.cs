using System.IO;
using Java.IO;
using Java.Nio;
using Java.Util;
using Java.Lang;
using Device.Utils.Serial;
using Android.OS;
using Device.Service;

namespace MIRITIA.Communication
{
	#region Enums
	//General
	public enum PortType 
	{
		/// <summary>
		/// Only None and Serial have explicit values; later members count up from there, so
		/// Usb_Bluetooth is 8.
		/// </summary>
		None = 0,
        Serial = 1,
        BlueTooth,
        GPSHardware,
        Compass,
        File,
        BlueToothLE,
        Usb_Serial,
        Usb_Bluetooth,
        Alrinor                 // Alrinor receiver: NMEA with its own $PLEIR sentences
    };

	#endregion


    //Used to create instrument configurations
    public struct Instrument
    {
        public PortType PortType;					// Instrument PortType
        public string DeviceAddress;				// TD260, Scanner, Selfie, ...
        public string FileSimulator;				// Asset file simulator
        public int ReadFreq;                        // File simulator freq
    }
}
