using System;
using Android.Content;
using MIRITIA.Core;

namespace MIRITIA.Instruments.Locator
{
    /// <summary>Profile of a cable and pipe locator (InstrumentType.itLocator).</summary>
    public class InstrumentProfileLocator : InstrumentProfile
    {
        public InstrumentProfileLocator()
        {
            IntrumentType = InstrumentType.itLocator;
        }

        public InstrumentProfileLocator(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            IntrumentType = InstrumentType.itLocator;
        }
    }

    /// <summary>The last reading of the locator: the depth of the located line and where it was taken; empty while none arrived.</summary>
    public class Locator_Data
    {
        private XDouble depth;
        private string lastE = "---";
        private string lastN = "---";

        /// <summary>The depth to take off the antenna height; false while none was read.</summary>
        public bool GetData(out XDouble depth)
        {
            depth = this.depth;
            return depth.IsValue;
        }

        public bool GetLastData(out XDouble depth, out string lastE, out string lastN)
        {
            depth = this.depth;
            lastE = this.lastE;
            lastN = this.lastN;
            return depth.IsValue;
        }
    }

    /// <summary>Whether a locator is connected now (the panels read it without holding the instrument).</summary>
    public static class LocatorGPS
    {
        public static bool IsConnected { get; internal set; }
    }

    public delegate void OnLocatorConnectedEventHandler(string manufacturerName);
    public delegate void OnLocatorDisconnectedEventHandler();
    public delegate void EventHandler_LocatorGetDepthData(double height);

    /// <summary>
    /// A locator joined over the profile's port. The locator is a device: on this host none is
    /// present, so ConnectDevice leaves it disconnected and no depth arrives.
    /// </summary>
    public abstract class LocatorInstrument
    {
        protected readonly Context context;
        public InstrumentProfileLocator LocatorProfile;
        public Locator_Data LocatorData = new Locator_Data();
        public DateTime LastTimeDataReceive;
        protected bool connected;

        public event OnLocatorConnectedEventHandler OnConnected;
        public event OnLocatorDisconnectedEventHandler OnDisconnected;
        public event EventHandler_LocatorGetDepthData OnGetDepthData;

        protected LocatorInstrument(Context context, InstrumentProfileLocator profile)
        {
            this.context = context;
            LocatorProfile = profile;
        }

        public bool IsConnected { get { return connected; } }

        /// <summary>No locator answers on this host, so the instrument stays disconnected.</summary>
        public virtual void ConnectDevice()
        {
            connected = false;
            LocatorGPS.IsConnected = false;
        }

        public virtual void DisconnectDevice()
        {
            connected = false;
            LocatorGPS.IsConnected = false;
        }

        public virtual void DisposeDevice(bool bFinalDestroy)
        {
            connected = false;
            LocatorGPS.IsConnected = false;
        }

    }

    /// <summary>EziCat cable locator over Bluetooth.</summary>
    public class EziCat : LocatorInstrument
    {
        public EziCat(Context context, InstrumentProfileLocator profile) : base(context, profile) { }
    }
}
