/*
 * Holds the saved settings for each kind of survey instrument: the base profile with its name, ID
 * and port settings; a total station variant with reflector targets; and a GNSS variant with
 * receiver, RTK link and antenna settings. Each serializable class writes and reads its own fields
 * through Java object streams, field by field and in one fixed order, so a writer and its reader
 * must change together. The two instrument profiles share one update callback, fired by
 * UpdateProfile only when a child settings object reports a change. Pole offsets come from
 * GetPoleOffseByType and are applied by each profile's SetSmartPoleH.
 */
using System;
using MIRITIA.CoordTransf;

namespace MIRITIA.Instruments {
    /// <summary>
    /// Base profile for every instrument: the name, ID, current flag, type and communication
    /// settings that both profile subclasses extend and serialize first.
    /// </summary>
    public class InstrumentProfile : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {
        /// <summary>
        /// Height offset for the smart pole type, in the same units as the target and antenna
        /// heights it is applied to (about 0.059).
        /// </summary>
        public const double OFFSET_SMARTPOLE = 0.05900000035762787;

        /// <summary>
        /// Drives the text from InstrumentTypeAsString and ConnectionData. It is written to the
        /// stream as a short, so its enum values must fit in 16 bits.
        /// </summary>
        public InstrumentType IntrumentType;
        public bool Current;
        public int IDInstrument;
        public string Name;
        public MIRITIA.Communication.CommSettings ComSettings;
        /// <summary>
        /// Optional callback that the subclasses' UpdateProfile calls with the profile itself.
        /// Reset sets it to null, and it is neither serialized nor copied by Clone, so it has to be
        /// set again after loading or cloning.
        /// </summary>
        private TProcUpdateProfile m_ProcUpdateProfil;

        /// <summary>
        /// Maps a pole type to its height offset: SmartPole gives OFFSET_SMARTPOLE, while Default
        /// and any other value give 0.0, so an unknown pole type adds nothing to a height.
        /// </summary>
        public static double GetPoleOffseByType(TPoleType pPoleType) {
            switch (pPoleType) {
                case TPoleType.Default:
                    return 0.0;
                case TPoleType.SmartPole:
                    return OFFSET_SMARTPOLE;
                default:
                    return 0.0;
            }
        }

        public TProcUpdateProfile ProcUpdateProfile { get => m_ProcUpdateProfil; set => m_ProcUpdateProfil = value; }

        /// <summary>
        /// Both constructors end in Reset, so a new profile starts as a non-current GPS rover with
        /// ID 0, an empty name and fresh port settings.
        /// </summary>
        public InstrumentProfile() { 
            this.Reset();
        }

        /// <summary>
        /// Used by the Android runtime when it wraps an existing Java object; base takes over the
        /// handle before Reset sets the defaults.
        /// </summary>
        public InstrumentProfile(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        /// <summary>
        /// Private, so a subclass's own Reset does not replace it: in a subclass this one runs
        /// first from the base constructor, then the subclass constructor runs its own.
        /// </summary>
        private void Reset() {
            this.IntrumentType = InstrumentType.itGPSRover;
            this.Current = false;
            this.IDInstrument = 0;
            this.Name = "";
            // Each profile gets its own CommSettings object with a port type of None, so no port
            // is in use until the settings are changed.
            this.ComSettings = new MIRITIA.Communication.CommSettings(MIRITIA.Communication.PortType.None, "COM1", "", "", "", 9600, 0, 8, 1, "");
            this.m_ProcUpdateProfil = null;
        }

        /// <summary>
        /// Returns the short label for the instrument type: Rover, Base, TPS or Laser Disto, and an
        /// empty string for any other type.
        /// </summary>
        public string InstrumentTypeAsString() {
            if (this.IntrumentType == InstrumentType.itGPSRover)
                return "Rover";
            else if (this.IntrumentType == InstrumentType.itGPSBase)
                return "Base";
            else if (this.IntrumentType == InstrumentType.itTotalStation)
                return "TPS";
            else if (this.IntrumentType == InstrumentType.itLaserDisto)
                return "Laser Disto";
            else
                return "";
        }

        /// <summary>
        /// Exported as the Java readObject hook, so Java serialization calls it for this class's
        /// part of the stream. It must read the fields in exactly the order WriteObjectDummy writes
        /// them.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            // Reads the default serialized fields first, matching DefaultWriteObject on the
            // writing side, before the explicit values that follow.
            source.DefaultReadObject();
            this.Name = source.ReadUTF();
            this.Current = source.ReadBoolean();
            this.IDInstrument = source.ReadInt();
            // The type comes back as a short and is cast to the enum with no range check, so a
            // stored number outside the enum still loads as that raw value.
            this.IntrumentType = (InstrumentType)source.ReadShort();
            // ComSettings is a nested serialized object; the cast assumes the stream holds a
            // CommSettings at this position.
            this.ComSettings = (MIRITIA.Communication.CommSettings)source.ReadObject();
        }
        /// <summary>
        /// Writes name, current flag, ID, type and port settings in the order ReadObjectDummy
        /// expects them. Adding a field means appending it to both methods in the same place.
        /// </summary>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteUTF(this.Name);
            destination.WriteBoolean(this.Current);
            destination.WriteInt(this.IDInstrument);
            destination.WriteShort((short)this.IntrumentType);
            destination.WriteObject(this.ComSettings);
        }
    }
}

namespace MIRITIA.Instruments.TPS {
    /// <summary>
    /// Total station profile: adds station settings and three reflector targets, infrared,
    /// reflectorless and tape, to the base fields, and fires the update callback when any of them
    /// changes.
    /// </summary>
    public class InstrumentProfileTPS : InstrumentProfile {

        /// <summary>Update periods (TPSSettings.UpdateFrequency, in ms) of 1 and 3 readings a second.</summary>
        public const short UVALUE_1_HZ = 1000;
        public const short UVALUE_3_HZ = 333;

        /// <summary>
        /// Its ReflectorType decides which target TargetHeight reads and writes.
        /// </summary>
        public TPSSettings TPSSettings;
        public TPSTarget TargetIR;
        public TPSTarget TargetRL;
        public TPSTarget TargetTape;
        public TProcUpdateProfile m_ProcUpdateProfil;

        /// <summary>
        /// The base constructor first sets the type to GPS rover; this class's Reset then changes
        /// it to total station and builds the settings and targets.
        /// </summary>
        public InstrumentProfileTPS() {
            this.Reset();
        }

        public InstrumentProfileTPS(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        /// <summary>
        /// Starts the infrared target as a round prism with constant 0 and height 1.8; the
        /// reflectorless and tape targets start with no prism and height 0.
        /// </summary>
        private void Reset() {
            this.IntrumentType = InstrumentType.itTotalStation;
            this.TPSSettings = new TPSSettings();
            this.TargetIR = new TPSTarget();
            this.TargetIR.PrismType = TPSPrismType.RoundPrism;
            this.TargetIR.PrismConstant = 0.0f;
            this.TargetIR.Height = 1.8f;
            this.TargetRL = new TPSTarget();
            this.TargetRL.PrismType = TPSPrismType.None;
            this.TargetRL.PrismConstant = 0.0f;
            this.TargetRL.Height = 0.0f;
            this.TargetTape = new TPSTarget();
            this.TargetTape.PrismType = TPSPrismType.None;
            this.TargetTape.PrismConstant = 0.0f;
            this.TargetTape.Height = 0.0f;
        }

        /// <summary>
        /// Copies the base fields, with a new CommSettings made by Clone. TPSSettings and the three
        /// targets are assigned by reference, so the copy and the original share those objects and
        /// a change through one is seen by the other. The update callback is not copied.
        /// </summary>
        public InstrumentProfileTPS Clone() {
            InstrumentProfileTPS retVal;
            retVal = new InstrumentProfileTPS();
            retVal.ComSettings = this.ComSettings.Clone();
            retVal.Current = this.Current;
            retVal.IDInstrument = this.IDInstrument;
            retVal.IntrumentType = this.IntrumentType;
            retVal.Name = this.Name;
            retVal.TPSSettings = this.TPSSettings;
            retVal.TargetIR = this.TargetIR;
            retVal.TargetRL = this.TargetRL;
            retVal.TargetTape = this.TargetTape;
            return retVal;
        }

        /// <summary>
        /// Java serialization runs the base class's readObject first, so this one reads only the
        /// four TPS objects, in the order WriteObjectDummy writes them.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            this.TPSSettings = (TPSSettings)source.ReadObject();
            this.TargetIR = (TPSTarget)source.ReadObject();
            this.TargetRL = (TPSTarget)source.ReadObject();
            this.TargetTape = (TPSTarget)source.ReadObject();
        }
        /// <summary>
        /// Writes the station settings and then the IR, RL and tape targets; this order must stay
        /// in step with ReadObjectDummy.
        /// </summary>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.WriteObject(this.TPSSettings);
            destination.WriteObject(this.TargetIR);
            destination.WriteObject(this.TargetRL);
            destination.WriteObject(this.TargetTape);
        }

        /// <summary>
        /// Builds two lines of status text, the connection label and then brand and model, each
        /// ending with Common.CR.
        /// </summary>
        public string ConnectionData(string sBrand, string sModel) {
            string s;
            s = "";
            s = "Connesso: TPS" + MIRITIA.Core.Common.CR;
            s += "Modello " + sBrand + " - " + sModel + MIRITIA.Core.Common.CR;
            return s;
        }

        /// <summary>
        /// Clears the change flags of the settings and all three targets, so a later UpdateProfile
        /// fires only for changes made after this call.
        /// </summary>
        public void ResetModified() {
            this.TPSSettings.Modified = false;
            this.TargetIR.Modified = false;
            this.TargetRL.Modified = false;
            this.TargetTape.Modified = false;
        }

        /// <summary>
        /// Invokes the callback with this profile only when at least one of the four objects is
        /// flagged as modified and a callback is set. It does not clear the flags; ResetModified
        /// does that.
        /// </summary>
        public void UpdateProfile() {
            if (this.TPSSettings.Modified || this.TargetIR.Modified || this.TargetRL.Modified || this.TargetTape.Modified) {
                if (this.ProcUpdateProfile != null)
                    this.ProcUpdateProfile.Invoke(this);
            }
        }

        /// <summary>
        /// Stores the height minus the smart pole offset on the infrared target. Example: dH 2.0
        /// gives (float)(2.0 - OFFSET_SMARTPOLE), about 1.941.
        /// </summary>
        public void SetSmartPoleH(double dH) {
            this.TargetIR.Height = (float)(dH - MIRITIA.Instruments.InstrumentProfile.GetPoleOffseByType(TPoleType.SmartPole));
        }

        /// <summary>
        /// Prism and long-range reflector types use the infrared target's height, and every other
        /// reflector type uses the reflectorless target's. The setter follows the same rule, so the
        /// tape target is never reached through this property.
        /// </summary>
        public float TargetHeight { get { if (this.TPSSettings.ReflectorType == TPSReflectorType.Prism || this.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange) return this.TargetIR.Height; else return this.TargetRL.Height; } 
            set { if (this.TPSSettings.ReflectorType == TPSReflectorType.Prism || this.TPSSettings.ReflectorType == TPSReflectorType.ReflectorLongRange) this.TargetIR.Height = value; else this.TargetRL.Height = value; } 
        }

    }

    /// <summary>
    /// Plain pole description, with no serialization hooks: Reset gives a pole named Default,
    /// length 0.5, 5 reflectors 0.1 apart and a calculation tolerance of 0.01.
    /// </summary>
    public class TPoleSettings {
        public string Name;
        public double PoleLength;
        public int NReflector;
        public double ReflectorDist;
        public double CalcTolerance;

        public TPoleSettings() {
            this.Reset();
        }

        void Reset() {
            this.Name = "Default";
            this.PoleLength = 0.5;
            this.NReflector = 5;
            this.ReflectorDist = 0.1;
            this.CalcTolerance = 0.01;
        }
    }
}

namespace MIRITIA.Instruments.GPS {
    /// <summary>
    /// Serializable NMEA output setup: a port, a baud rate and one short value for each of seven
    /// sentence types.
    /// </summary>
    public class TNMEAOutput : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {
        public short Port;
        public int BaudRate;
        public short GGA;
        public short GLL;
        public short GSA;
        public short GSV;
        public short GST;
        public short RMC;
        public short ZDA;

        public TNMEAOutput() {
            this.Reset();
        }

        public TNMEAOutput(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        /// <summary>
        /// Defaults: port 0 and 115200 baud; GGA, GST, RMC and ZDA at 1000, GSA and GSV at 5000,
        /// and GLL at 0.
        /// </summary>
        private void Reset() {
            this.Port = 0;
            this.BaudRate = 115200;
            this.GGA = 1000;
            this.GLL = 0;
            this.GSA = 5000;
            this.GSV = 5000;
            this.GST = 1000;
            this.RMC = 1000;
            this.ZDA = 1000;
        }

        /// <summary>
        /// Reads port, baud rate and then the seven sentence values in the order the fields are
        /// declared, the same order WriteObjectDummy uses.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            source.DefaultReadObject();
            this.Port = source.ReadShort();
            this.BaudRate = source.ReadInt();
            this.GGA = source.ReadShort();
            this.GLL = source.ReadShort();
            this.GSA = source.ReadShort();
            this.GSV = source.ReadShort();
            this.GST = source.ReadShort();
            this.RMC = source.ReadShort();
            this.ZDA = source.ReadShort();
        }
        /// <summary>
        /// Baud rate is the only int; every other value is written as a short, and ReadObjectDummy
        /// must read each with the same width.
        /// </summary>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteShort(this.Port);
            destination.WriteInt(this.BaudRate);
            destination.WriteShort(this.GGA);
            destination.WriteShort(this.GLL);
            destination.WriteShort(this.GSA);
            destination.WriteShort(this.GSV);
            destination.WriteShort(this.GST);
            destination.WriteShort(this.RMC);
            destination.WriteShort(this.ZDA);
        }
    }

    /// <summary>
    /// Mobile data account for an RTK link: name, APN, user, password, PIN and the roaming flag.
    /// </summary>
    public class GSMProvider : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {
        public string Name;
        public string APN;
        public string UserID;
        public string Password;
        public string PIN;
        public bool AllowRoaming;

        public GSMProvider() {
            this.Reset();
        }

        public GSMProvider(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        public void Reset() {
            this.Name = "";
            this.APN = "";
            this.UserID = "";
            this.Password = "";
            this.PIN = "";
            this.AllowRoaming = false;
        }

        /// <summary>
        /// Copies all six values from prv into this object, so this object stays separate from prv
        /// while holding the same data. prv must not be null.
        /// </summary>
        public void Assign(GSMProvider prv) {
            this.Name = prv.Name;
            this.APN = prv.APN;
            this.UserID = prv.UserID;
            this.Password = prv.Password;
            this.PIN = prv.PIN;
            this.AllowRoaming = prv.AllowRoaming;
        }

        /// <summary>
        /// Reads the five strings with ReadUTF and then the roaming flag, the same order
        /// WriteObjectDummy writes them.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            source.DefaultReadObject();
            this.Name = source.ReadUTF();
            this.APN = source.ReadUTF();
            this.UserID = source.ReadUTF();
            this.Password = source.ReadUTF();
            this.PIN = source.ReadUTF();
            this.AllowRoaming = source.ReadBoolean();
        }
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteUTF(this.Name);
            destination.WriteUTF(this.APN);
            destination.WriteUTF(this.UserID);
            destination.WriteUTF(this.Password);
            destination.WriteUTF(this.PIN);
            destination.WriteBoolean(this.AllowRoaming);
        }
    }

    /// <summary>
    /// Correction server entry: address, port, login, network mode and three dial-up choices kept
    /// as list positions.
    /// </summary>
    public class NTRIPServer : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {
        // The names of the dial-up choices a server's screen lists (Protocol, Speed and Connection
        // hold positions in those lists).
        public const string PROTOCOL_AUTO = "Auto";
        public const string PROTOCOL_NTRIP = "NTRIP";
        public const string SPEED_SLOW = "Slow";
        public const string SPEED_MEDIUM = "Medium";
        public const string SPEED_FAST = "Fast";
        public const string SPEED_TURBO = "Turbo";
        public const string CONNECTION_TYPE_UMTS_HSDPA = "UMTS/HSDPA";
        public const string CONNECTION_TYPE_GPRS = "GPRS";

        public string Name;
        public string IP;
        /// <summary>
        /// The port is kept as text, like the address, not as a number.
        /// </summary>
        public string Port;
        public string UserID;
        public string Password;
        public NetworkMode NetworkMode;
        /// <summary>
        /// Positions in the protocol, speed and connection lists named by the constants above;
        /// Reset puts all three at 0.
        /// </summary>
        public short Protocol;
        public short Speed;
        public short Connection;
        public string ServiceProvider;

        public NTRIPServer() {
            this.Reset();
        }

        public NTRIPServer(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        public void Reset() {
            this.Name = "";
            this.IP = "";
            this.Port = "";
            this.UserID = "";
            this.Password = "";
            this.NetworkMode = NetworkMode.NTRIP;
            this.Protocol = 0;
            this.Speed = 0;
            this.Connection = 0;
            this.ServiceProvider = "";
        }

        /// <summary>
        /// Copies every field of srv into this object, so two server entries can hold the same
        /// values without sharing an instance.
        /// </summary>
        public void Assign(NTRIPServer srv) {
            this.Name = srv.Name;
            this.IP = srv.IP;
            this.Port = srv.Port;
            this.UserID = srv.UserID;
            this.Password = srv.Password;
            this.NetworkMode = srv.NetworkMode;
            this.Protocol = srv.Protocol;
            this.Speed = srv.Speed;
            this.Connection = srv.Connection;
            this.ServiceProvider = srv.ServiceProvider;
        }

        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            source.DefaultReadObject();
            this.Name = source.ReadUTF();
            this.IP = source.ReadUTF();
            this.Port = source.ReadUTF();
            this.UserID = source.ReadUTF();
            this.Password = source.ReadUTF();
            // The network mode is stored as a short and cast back with no range check; the three
            // list positions after it are plain shorts.
            this.NetworkMode = (NetworkMode)source.ReadShort();
            this.Protocol = source.ReadShort();
            this.Speed = source.ReadShort();
            this.Connection = source.ReadShort();
            this.ServiceProvider = source.ReadUTF();
        }
        /// <summary>
        /// Five strings, the network mode, three shorts and the service provider, in the order
        /// ReadObjectDummy reads them.
        /// </summary>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteUTF(this.Name);
            destination.WriteUTF(this.IP);
            destination.WriteUTF(this.Port);
            destination.WriteUTF(this.UserID);
            destination.WriteUTF(this.Password);
            destination.WriteShort((short)this.NetworkMode);
            destination.WriteShort(this.Protocol);
            destination.WriteShort(this.Speed);
            destination.WriteShort(this.Connection);
            destination.WriteUTF(this.ServiceProvider);
        }
    }

    /// <summary>
    /// One mountpoint entry from a correction server: its name, data format, satellite systems,
    /// carrier and solution, all kept as text.
    /// </summary>
    public class Mountpoint : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {
        public string Name;
        public string DataFormat;
        public string NavSystem;
        public string Carrier;
        public string Solution;

        public Mountpoint() {
            this.Reset();
        }

        public Mountpoint(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        /// <summary>
        /// Reads the five strings in declaration order, matching WriteObjectDummy.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            source.DefaultReadObject();
            this.Name = source.ReadUTF();
            this.DataFormat = source.ReadUTF();
            this.NavSystem = source.ReadUTF();
            this.Carrier = source.ReadUTF();
            this.Solution = source.ReadUTF();
        }
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteUTF(this.Name);
            destination.WriteUTF(this.DataFormat);
            destination.WriteUTF(this.NavSystem);
            destination.WriteUTF(this.Carrier);
            destination.WriteUTF(this.Solution);
        }

        public void Reset() {
            this.Name = "";
            this.DataFormat = "";
            this.NavSystem = "";
            this.Carrier = "";
            this.Solution = "";
        }

        /// <summary>
        /// Copies the five strings from mp; mp must not be null.
        /// </summary>
        public void Assign(Mountpoint mp) {
            this.Name = mp.Name;
            this.DataFormat = mp.DataFormat;
            this.NavSystem = mp.NavSystem;
            this.Carrier = mp.Carrier;
            this.Solution = mp.Solution;
        }
    }

    /// <summary>
    /// GNSS receiver settings: update rate, elevation cutoff, DOP limit, which satellite systems to
    /// use, raw data logging and an approximate position.
    /// </summary>
    public class GPSSettings : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {
        public short UpdateFrequency;
        public short CutOffAngle;
        public short DOPThresold;
        public bool UseGlonass;
        public bool UseBeiDou;
        public bool UseGalileo;
        public bool UseSBAS;
        public bool LogDataPP;
        public short LoggingRate;
        public TPPFileType PPFileType;
        public PPMemoryType PPMemoryType;
        public double Latitude;
        public double Longitude;
        /// <summary>
        /// Not written to the stream: on reading it is set again from the coordinates, and Reset
        /// starts it as false.
        /// </summary>
        public bool SettedCoords;

        public GPSSettings() {
            this.Reset();
        }

        public GPSSettings(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset(); 
        }

        private void Reset() {
            // Defaults: update value 200, cutoff 15, DOP limit 5, GLONASS on and the other systems
            // off, logging off at rate 1, and no position.
            this.UpdateFrequency = 200;
            this.CutOffAngle = 15;
            this.DOPThresold = 5;
            this.UseGlonass = true;
            this.UseBeiDou = false;
            this.UseGalileo = false;
            this.UseSBAS = false;
            this.LogDataPP = false;
            this.LoggingRate = 1;
            this.PPFileType = TPPFileType.Default;
            this.PPMemoryType = PPMemoryType.InternalReceiverMemory;
            this.Latitude = 0.0;
            this.Longitude = 0.0;
            this.SettedCoords = false;
        }

        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            source.DefaultReadObject();
            this.UpdateFrequency = source.ReadShort();
            this.CutOffAngle = source.ReadShort();
            this.DOPThresold = source.ReadShort();
            this.UseGlonass = source.ReadBoolean();
            this.UseBeiDou = source.ReadBoolean();
            this.UseGalileo = source.ReadBoolean();
            this.UseSBAS = source.ReadBoolean();
            this.LogDataPP = source.ReadBoolean();
            this.LoggingRate = source.ReadShort();
            this.PPFileType = (TPPFileType)source.ReadShort();
            this.Latitude = source.ReadDouble();
            this.Longitude = source.ReadDouble();
            // Counts the position as set when either coordinate is non-zero. Example: latitude
            // 45.0 and longitude 0.0 give true, while a stored point at exactly 0,0 reads back as
            // not set.
            this.SettedCoords = (this.Latitude != 0.0) || (this.Longitude != 0.0);
            // The memory type comes after the two coordinates in the stream, though it is declared
            // before them; the order here has to match WriteObjectDummy, not the field list.
            this.PPMemoryType = (PPMemoryType)source.ReadShort();
        }

        /// <summary>
        /// The order is the shorts and flags, the logging rate and file type, latitude, longitude
        /// and then the memory type; SettedCoords is not written.
        /// </summary>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteShort(this.UpdateFrequency);
            destination.WriteShort(this.CutOffAngle);
            destination.WriteShort(this.DOPThresold);
            destination.WriteBoolean(this.UseGlonass);
            destination.WriteBoolean(this.UseBeiDou);
            destination.WriteBoolean(this.UseGalileo);
            destination.WriteBoolean(this.UseSBAS);
            destination.WriteBoolean(this.LogDataPP);
            destination.WriteShort(this.LoggingRate);
            destination.WriteShort((short)this.PPFileType);
            destination.WriteDouble(this.Latitude);
            destination.WriteDouble(this.Longitude);
            destination.WriteShort((short)this.PPMemoryType);
        }
    }

    /// <summary>
    /// Antenna model, L1 and L2 offsets, height and pole type, with a change flag that the Height
    /// and PoleType setters raise.
    /// </summary>
    public class GPSAntenna : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {
        /// <summary>
        /// Once true it stays true through later sets, even when a value is set back to what it
        /// was, until something clears it through Modified.
        /// </summary>
        bool m_bModified;
        public string Model; 
        public double OffsetL1;
        public double OffsetL2;
        double m_dHeight;
        /// <summary>
        /// Not serialized: Reset sets it to Default, and it is changed only through PoleType.
        /// </summary>
        TPoleType m_PoleType;

        public GPSAntenna() {
            this.Reset();
        }

        public GPSAntenna(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        private void Reset() {
            this.Model = "";
            this.OffsetL1 = 0.0;
            this.OffsetL2 = 0.0;
            // Antenna height starts at 2.0 with the default pole type and no change recorded.
            this.m_dHeight = 2.0;
            this.m_PoleType = TPoleType.Default;
            this.m_bModified = false;
        }

        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            source.DefaultReadObject();
            this.Model = source.ReadUTF();
            this.OffsetL1 = source.ReadDouble();
            this.OffsetL2 = source.ReadDouble();
            // Goes through the Height property, so a stored height different from the current one
            // sets the change flag while the object is being read.
            this.Height = source.ReadDouble();
        }
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteUTF(this.Model);
            destination.WriteDouble(this.OffsetL1);
            destination.WriteDouble(this.OffsetL2);
            // Only model, the two offsets and height are written; the pole type and change flag
            // are not part of the stream.
            destination.WriteDouble(this.Height);
        }

        /// <summary>
        /// Read by the GPS profile's UpdateProfile to decide whether to call back, and cleared by
        /// its ResetModified.
        /// </summary>
        public bool Modified { get => m_bModified; set => m_bModified = value; }
        public double Height { 
            get => m_dHeight; 
            set { 
                // Marks a change only when the flag is not already set and the new height differs.
                // Example: 2.0 set to 2.0 leaves the flag false, while 2.0 set to 2.1 sets it.
                if (!m_bModified) m_bModified = m_dHeight != value;
                m_dHeight = value; 
            } }
        public TPoleType PoleType { 
            get => m_PoleType; 
            set { 
                // Same rule as Height: only a different pole type raises the flag, and a raised
                // flag is kept.
                if (!m_bModified) m_bModified = m_PoleType != value;
                m_PoleType = value; 
            } }
    }

    /// <summary>
    /// RTK correction link settings: which device carries the corrections, the mobile data account,
    /// correction server and mountpoint, radio values, message formats and related options.
    /// </summary>
    public class RTKSettings : Java.Lang.Object, Java.IO.ISerializable, Android.Runtime.IJavaObject, System.IDisposable {

        public RTKDevice RTKDevice;

        public GSMProvider Provider;
        public NTRIPServer NTRIPServer;
        public string CurrentMountpoint;
        public RTKMessageType MessageType;
        public short RadioChannel;
        public string RadioFrequenceList;
        public string BaseID;
        public short RadioMode;
        public short RadioSpacing;
        public short RadioPower;
        public short GPRSPort;
        public RTKDeviceModel GPRSDevice;
        public RTKNetworkType NetworkType;
        public bool UseBaseID;
        public int RadioExtBaudRate;
        public bool RTCM31;
        public RTCM31ProcessMode RTCM31ProcessMode;
        public bool SendGPUID;
        public string GPUIDJobID;
        public string GPUIDUserID;
        public bool UseRTKExtraSafe;
        public bool RTCM1025;
        public RTKSettings() {
            this.Reset();
        }

        public RTKSettings(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.Reset();
        }

        /// <summary>
        /// Builds a new GSMProvider and NTRIPServer, so a fresh object never has null children; the
        /// device starts as rtkNone with RTCM3 messages, radio channel 1, power 1 and external
        /// radio at 38400.
        /// </summary>
        private void Reset() {
            this.RTKDevice = RTKDevice.rtkNone;
            this.Provider = new GSMProvider();
            this.NTRIPServer = new NTRIPServer();
            this.CurrentMountpoint = "";
            this.MessageType = RTKMessageType.RTCM3;
            this.RadioChannel = 1;
            this.RadioMode = 0;
            this.RadioSpacing = 0;
            this.RadioPower = 1;
            this.RadioFrequenceList = "";
            this.BaseID = "";
            this.GPRSPort = 0;
            this.GPRSDevice = RTKDeviceModel.Unknown;
            this.NetworkType = RTKNetworkType.Nearest;
            this.UseBaseID = false;
            this.RadioExtBaudRate = 38400;
            this.RTCM31 = false;
            this.RTCM31ProcessMode = RTCM31ProcessMode.None;
            this.RTCM1025 = true;
            this.SendGPUID = false; // GPUID
            this.GPUIDJobID = "";
            this.GPUIDUserID = "";
            this.UseRTKExtraSafe = false;
        }

        /// <summary>
        /// Copies every field into a new object. Provider and NTRIPServer are assigned by
        /// reference, so the copy shares those two objects with the original; the other fields are
        /// values or strings.
        /// </summary>
        public RTKSettings Clone() {
            RTKSettings retVal;
            retVal = new RTKSettings();
            retVal.RTKDevice = this.RTKDevice;
            retVal.Provider = this.Provider;
            retVal.NTRIPServer = this.NTRIPServer;
                retVal.CurrentMountpoint = this.CurrentMountpoint;
            retVal.MessageType = this.MessageType;
            retVal.RadioChannel = this.RadioChannel;
            retVal.RadioMode = this.RadioMode;
            retVal.RadioSpacing = this.RadioSpacing;
            retVal.RadioFrequenceList = this.RadioFrequenceList;
            retVal.RadioPower = this.RadioPower;
            retVal.BaseID = this.BaseID;
            retVal.GPRSPort = this.GPRSPort;
            retVal.GPRSDevice = this.GPRSDevice;
            retVal.NetworkType = this.NetworkType;
            retVal.UseBaseID = this.UseBaseID;
            retVal.RadioExtBaudRate = this.RadioExtBaudRate;
            retVal.RTCM31 = this.RTCM31;
            retVal.RTCM31ProcessMode = this.RTCM31ProcessMode;
            retVal.RTCM1025 = this.RTCM1025;
            retVal.SendGPUID = this.SendGPUID;
            retVal.GPUIDJobID = this.GPUIDJobID;
            retVal.GPUIDUserID = this.GPUIDUserID;
            retVal.UseRTKExtraSafe = this.UseRTKExtraSafe;
            return retVal;
        }
        /// <summary>
        /// Reads the device, the provider and server objects, then the remaining values, ending
        /// with RTCM1025. Its order must match WriteObjectDummy exactly, including the enums
        /// written as shorts and the int baud rate.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            source.DefaultReadObject(); 
            this.RTKDevice = (RTKDevice)source.ReadShort();
            this.Provider = (GSMProvider)source.ReadObject();
            this.NTRIPServer = (NTRIPServer)source.ReadObject();
            this.CurrentMountpoint = source.ReadUTF();
            this.MessageType = (RTKMessageType)source.ReadShort();
            this.RadioChannel = source.ReadShort();
            this.RadioMode = source.ReadShort();
            this.RadioSpacing = source.ReadShort();
            this.RadioPower = source.ReadShort();
            this.RadioFrequenceList = source.ReadUTF();
            this.BaseID = source.ReadUTF();
            this.GPRSPort = source.ReadShort();
            this.GPRSDevice = (RTKDeviceModel)source.ReadShort();
            this.NetworkType = (RTKNetworkType)source.ReadShort();
            this.UseBaseID = source.ReadBoolean();
            this.RadioExtBaudRate = source.ReadInt();
            this.RTCM31 = source.ReadBoolean();
            this.RTCM31ProcessMode = (RTCM31ProcessMode)source.ReadShort();
            this.SendGPUID = source.ReadBoolean();
            this.GPUIDJobID = source.ReadUTF();
            this.GPUIDUserID = source.ReadUTF();
            this.UseRTKExtraSafe = source.ReadBoolean();
            this.RTCM1025 = source.ReadBoolean();
        }
        /// <summary>
        /// Writes the same sequence that ReadObjectDummy reads; RTCM1025 comes last in the stream
        /// even though it is declared after UseRTKExtraSafe.
        /// </summary>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.DefaultWriteObject();
            destination.WriteShort((short)this.RTKDevice);
            destination.WriteObject(this.Provider);
            destination.WriteObject(this.NTRIPServer);
            destination.WriteUTF(this.CurrentMountpoint);
            destination.WriteShort((short)this.MessageType);
            destination.WriteShort(this.RadioChannel);
            destination.WriteShort(this.RadioMode);
            destination.WriteShort(this.RadioSpacing);
            destination.WriteShort(this.RadioPower);
            destination.WriteUTF(this.RadioFrequenceList);
            destination.WriteUTF(this.BaseID);
            destination.WriteShort(this.GPRSPort);
            destination.WriteShort((short)this.GPRSDevice);
            destination.WriteShort((short)this.NetworkType);
            destination.WriteBoolean(this.UseBaseID);
            destination.WriteInt(this.RadioExtBaudRate);
            destination.WriteBoolean(this.RTCM31);
            destination.WriteShort((short)this.RTCM31ProcessMode);
            destination.WriteBoolean(this.SendGPUID);
            destination.WriteUTF(this.GPUIDJobID);
            destination.WriteUTF(this.GPUIDUserID);
            destination.WriteBoolean(this.UseRTKExtraSafe);
            destination.WriteBoolean(this.RTCM1025);
        }
        /// <summary>
        /// True only for the internal and external radio devices; GPRS and all other device values
        /// give false.
        /// </summary>
        public bool IsRadio() {
            if (this.RTKDevice == RTKDevice.rtkRadioExternal || this.RTKDevice == RTKDevice.rtkRadioInternal)
                return true;
            return false;
        }
    }

    /// <summary>
    /// GNSS profile for a rover or a base: adds receiver, RTK and antenna settings to the base
    /// fields and fires the update callback when the antenna changes.
    /// </summary>
    public class InstrumentProfileGPS : InstrumentProfile {

        // The RTK radio page's base ID: the number it starts from, the length of a base ID given
        // as text, and the data format position (the receiver's own format) whose ID is text.
        public const int GPS_BASE_ID_DEFAULT = 0;
        public const int GPS_BASE_ID_TEXT_MAX_CHARS = 4;
        public const int GPS_RTK_MESSAGE_TYPE_VALUE_STRING = 0;

        public GPSSettings GPSSettings;
        public RTKSettings RTKSettings;
        public GPSAntenna AntennaSettings;

        /// <summary>
        /// base() first sets the type to rover through the base Reset; the flag then picks rover or
        /// base, and the three settings objects are created new.
        /// </summary>
        public InstrumentProfileGPS(bool bRover) : base() {
            if (bRover)
                this.IntrumentType = InstrumentType.itGPSRover;
            else
                this.IntrumentType = InstrumentType.itGPSBase;
            this.RTKSettings = new RTKSettings();
            this.GPSSettings = new GPSSettings();
            this.AntennaSettings = new GPSAntenna();
        }

        /// <summary>
        /// Built by the runtime from a Java handle: the type stays at the rover default from the
        /// base Reset, and the settings objects start new until the stream overwrites them.
        /// </summary>
        public InstrumentProfileGPS(nint handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) {
            this.RTKSettings = new RTKSettings();
            this.GPSSettings = new GPSSettings();
            this.AntennaSettings = new GPSAntenna();
        }

        /// <summary>
        /// Passes rover or base to the constructor and then copies the base fields, with new port
        /// settings from CommSettings.Clone.
        /// </summary>
        public InstrumentProfileGPS Clone() {
            InstrumentProfileGPS retVal;
            retVal = new InstrumentProfileGPS(this.IntrumentType == InstrumentType.itGPSRover);
            retVal.ComSettings = this.ComSettings.Clone();
            retVal.Current = this.Current;
            retVal.IDInstrument = this.IDInstrument;
            retVal.IntrumentType = this.IntrumentType;
            retVal.Name = this.Name;
            // GPS and antenna settings are shared with the source by reference, while RTK settings
            // go through RTKSettings.Clone (whose provider and server are still shared). The
            // update callback is not copied.
            retVal.GPSSettings = this.GPSSettings;
            retVal.RTKSettings = this.RTKSettings.Clone();
            retVal.AntennaSettings = this.AntennaSettings;
            return retVal;
        }

        /// <summary>
        /// The base readObject runs first for the shared fields; this one reads RTK, GPS and
        /// antenna settings, the same order WriteObjectDummy writes them.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(Java.IO.ObjectInputStream source) {
            this.RTKSettings = (RTKSettings)source.ReadObject();
            this.GPSSettings = (GPSSettings)source.ReadObject();
            this.AntennaSettings = (GPSAntenna)source.ReadObject();
        }
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(Java.IO.ObjectOutputStream destination) {
            destination.WriteObject(this.RTKSettings);
            destination.WriteObject(this.GPSSettings);
            destination.WriteObject(this.AntennaSettings);
        }

        /// <summary>
        /// Builds status text: a connection line for rover or base (empty for any other type), the
        /// brand and model, and the serial number line only when sSN is not empty. sSN must not be
        /// null, since its Length is read.
        /// </summary>
        public string ConnectionData(string sBrand, string sModel, string sSN) {
            string s;
            s = "";
            if (this.IntrumentType == InstrumentType.itGPSRover)
                s = "Connesso: Rover GPS" + MIRITIA.Core.Common.CR;
            else if (this.IntrumentType == InstrumentType.itGPSBase)
                s = "Connesso: Base GPS" + MIRITIA.Core.Common.CR;
            s += "Modello: " + sBrand + " - " + sModel + MIRITIA.Core.Common.CR;
            if (sSN.Length > 0)
                s = s + "S/N: " + sSN + MIRITIA.Core.Common.CR;
            // Both GPRS device values list server name, mountpoint, user and message type; only
            // the internal one adds the data provider line, with no line break after it.
            if (this.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal || this.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal) {
                s += "RTK Device: Internal GPRS" + MIRITIA.Core.Common.CR;
                s = s + "Server: " + this.RTKSettings.NTRIPServer.Name + MIRITIA.Core.Common.CR;
                s = s + "Mountpoint: " + this.RTKSettings.CurrentMountpoint + MIRITIA.Core.Common.CR;
                s = s + "UserID: " + this.RTKSettings.NTRIPServer.UserID + MIRITIA.Core.Common.CR;
                s = s + "Message type: " + this.RTKSettings.MessageType.ToString() + MIRITIA.Core.Common.CR;
                if (this.RTKSettings.RTKDevice == RTKDevice.rtkGPRSInternal)
                    s = s + "Provider: " + this.RTKSettings.Provider.Name;
            } else if (this.RTKSettings.RTKDevice == RTKDevice.rtkRadioInternal) {
                s += "RTK Device: Internal Radio" + MIRITIA.Core.Common.CR;
                s += "Channel: " + this.RTKSettings.RadioChannel;
            }  else
                s += "RTK Device: Nessuno";
            // The internal radio branch adds the channel; every other device value gets the last
            // branch. The last line added has no trailing Common.CR.
            return s;
        }

        /// <summary>
        /// Clears only the antenna change flag, the one flag UpdateProfile checks.
        /// </summary>
        public void ResetModified() {
            this.AntennaSettings.Modified = false;
        }

        /// <summary>
        /// Invokes the callback only when the antenna is flagged as modified and a callback is set.
        /// Changes to GPS or RTK settings do not trigger it.
        /// </summary>
        public void UpdateProfile() {
            if (this.AntennaSettings.Modified) {
                if (this.ProcUpdateProfile != null)
                    this.ProcUpdateProfile.Invoke(this);
            }
        }

        public void SetSmartPoleH(double dH) {
            // The pole type is set before the height, so the offset lookup on the next line uses
            // SmartPole; setting it can also raise the antenna's change flag.
            this.AntennaSettings.PoleType = TPoleType.SmartPole;
            // Adds the smart pole offset, where the TPS profile subtracts it from the target
            // height. Example: dH 2.0 stores about 2.059 and flags a change when that differs from
            // the old height.
            this.AntennaSettings.Height = dH + MIRITIA.Instruments.InstrumentProfile.GetPoleOffseByType(this.AntennaSettings.PoleType);
        }
    }
}
