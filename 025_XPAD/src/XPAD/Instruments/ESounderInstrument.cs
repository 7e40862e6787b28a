using System;
using Android.Content;

namespace MIRITIA.Instruments.ESounder
{
    /// <summary>Settings of an echo sounder profile: the mounting angle of the transducer.</summary>
    public struct ESounderSettings
    {
        public double AngleDepth;
    }

    /// <summary>Profile of an echo sounder (InstrumentType.itESounder).</summary>
    public class InstrumentProfileESounder : InstrumentProfile
    {
        public ESounderSettings ESounderSettings;

        public InstrumentProfileESounder()
        {
            IntrumentType = InstrumentType.itESounder;
        }

        public InstrumentProfileESounder(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            IntrumentType = InstrumentType.itESounder;
        }
    }

    /// <summary>The last depth the sounder gave; empty while no reading has arrived.</summary>
    public class ESounder_Data
    {
        private bool hasDepth;
        private double depth;

        /// <summary>False while no depth has been received.</summary>
        public bool GetData(out double depth)
        {
            depth = this.depth;
            return hasDepth;
        }
    }

    public delegate void OnESounderConnectedEventHandler(string manufacturerName);
    public delegate void OnESounderEventHandler();

    /// <summary>
    /// An echo sounder joined over the profile's port. The sounder is a device: on this host none
    /// is present, so ConnectDevice reports it not found and no depth arrives.
    /// </summary>
    public abstract class ESounderInstrument
    {
        protected readonly Context context;
        public InstrumentProfileESounder ESounderProfile;
        public ESounder_Data ESounderData = new ESounder_Data();
        protected bool connected;

        public event OnESounderConnectedEventHandler OnConnected;
        public event OnESounderEventHandler OnDisconnected;
        public event OnESounderEventHandler OnESounderNotFound;

        protected ESounderInstrument(Context context, InstrumentProfileESounder profile)
        {
            this.context = context;
            ESounderProfile = profile;
        }

        public bool IsConnected { get { return connected; } }

        /// <summary>No sounder answers on this host: it is reported not found.</summary>
        public virtual void ConnectDevice()
        {
            connected = false;
            OnESounderNotFound?.Invoke();
        }

        public virtual void DisconnectDevice()
        {
            connected = false;
        }

        public virtual void DisposeDevice(bool bFinalDestroy)
        {
            connected = false;
        }
    }

    /// <summary>SonarMite echo sounder over Bluetooth or a serial port.</summary>
    public class SonarMite : ESounderInstrument
    {
        public SonarMite(Context context, InstrumentProfileESounder profile) : base(context, profile) { }
    }
}
