using System;
using Android.Content;
using MIRITIA.Core;

namespace MIRITIA.Instruments.Laser
{
    /// <summary>Settings of a laser distance meter profile: the height of the meter above the point.</summary>
    public struct LaserDistoSettings
    {
        public double Height;
    }

    /// <summary>Profile of a laser distance meter (InstrumentType.itLaserDisto).</summary>
    public class InstrumentProfileLaserDisto : InstrumentProfile
    {
        public LaserDistoSettings LaserDistoSettings;

        public InstrumentProfileLaserDisto()
        {
            IntrumentType = InstrumentType.itLaserDisto;
        }

        public InstrumentProfileLaserDisto(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            IntrumentType = InstrumentType.itLaserDisto;
        }
    }

    public delegate void OnLaserConnectedEventHandler(string manufacturerName);
    public delegate void OnLaserDisconnectedEventHandler();
    /// <summary>A measure the user took on the meter itself: distance and inclination.</summary>
    public delegate void OnLaserPassiveMeasureDataEventHandler(XDouble distance, XDouble inclination);

    /// <summary>
    /// A laser distance meter joined over the profile's port. The meter is a device: on this host
    /// none is present, so ConnectDevice leaves it disconnected and no measure arrives.
    /// </summary>
    public abstract class LaserDistoInstrument
    {
        protected readonly Context context;
        public InstrumentProfileLaserDisto LaserDistoProfile;
        protected bool connected;

        public event OnLaserConnectedEventHandler OnConnected;
        public event OnLaserDisconnectedEventHandler OnDisconnected;
        public event OnLaserPassiveMeasureDataEventHandler OnPassiveMeasureData;

        protected LaserDistoInstrument(Context context, InstrumentProfileLaserDisto profile)
        {
            this.context = context;
            LaserDistoProfile = profile;
        }

        public bool IsConnected { get { return connected; } }

        /// <summary>No meter answers on this host, so the instrument stays disconnected.</summary>
        public virtual void ConnectDevice()
        {
            connected = false;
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

    /// <summary>Alrinor laser meter over classic Bluetooth.</summary>
    public class AlrinorDisto : LaserDistoInstrument
    {
        public AlrinorDisto(Context context, InstrumentProfileLaserDisto profile) : base(context, profile) { }
    }

    /// <summary>Alrinor laser meter over Bluetooth Low Energy.</summary>
    public class AlrinorDistoBLE : LaserDistoInstrument
    {
        public AlrinorDistoBLE(Context context, InstrumentProfileLaserDisto profile) : base(context, profile) { }
    }

    /// <summary>Bosch laser meter over Bluetooth.</summary>
    public class BoschDisto : LaserDistoInstrument
    {
        public BoschDisto(Context context, InstrumentProfileLaserDisto profile) : base(context, profile) { }
    }
}
