using System;
using System.Collections.Generic;

namespace MIRITIA.CoordTransf
{
    // The Java.IO.ISerializable interface is used to make the Datum class serializable. This way they can put as activity parameter
    public class Datum : Java.Lang.Object, Java.IO.ISerializable
    {
        public string Name;
        // Invariant: the following doesn't happen (errors for Java Framework): (DatumActivity with Datum as parameter ---> putExtra(NewDatum) ---> DatumListActivity with NewDatum as Result)
        // if we would have the access (get, set) declaration for all these properties, otherwise the build succeeds without errors
        public double ShiftX;
        public double ShiftY;
        public double ShiftZ;
        public double RotX;
        public double RotY;
        public double RotZ;
        public double Scale;
        public bool UserDefined;
        public TDatumType DatumType;
        public double RotPointX;
        public double RotPointY;
        public double RotPointZ;

        public Datum()
        {
            Reset();
        }

        /// <summary>
        /// Runs when the runtime wraps an existing Java instance. Reset gives every field a defined
        /// value, so Name is never left null.
        /// </summary>
        public Datum(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            Reset();
        }

        public void Reset()
        {
            Name = "";
            ShiftX = 0.0d;
            ShiftY = 0.0d;
            ShiftZ = 0.0d;
            RotX = 0.0d;
            RotY = 0.0d;
            RotZ = 0.0d;
            Scale = 0.0d;
            UserDefined = false;
            DatumType = TDatumType.Molodensky;
            RotPointX = 0.0d;
            RotPointY = 0.0d;
            RotPointZ = 0.0d;
        }

        /// <summary>
        /// Copies every field. A field added to Datum must also be added here, in Reset and in both
        /// serialization methods.
        /// </summary>
        public void Assign(Datum datum)
        {
            Name = datum.Name;
            ShiftX = datum.ShiftX;
            ShiftY = datum.ShiftY;
            ShiftZ = datum.ShiftZ;
            RotX = datum.RotX;
            RotY = datum.RotY;
            RotZ = datum.RotZ;
            Scale = datum.Scale;
            UserDefined = datum.UserDefined;
            DatumType = datum.DatumType;
            RotPointX = datum.RotPointX;
            RotPointY = datum.RotPointY;
            RotPointZ = datum.RotPointZ;
        }

        // This open trick is used to simulate the java ISerializable interface, using automatically generated methods (for java interoperability)
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void ReadObjectDummy(Java.IO.ObjectInputStream source)
        {
            source.DefaultReadObject();
            Name = source.ReadUTF();
            ShiftX = source.ReadDouble();
            ShiftY = source.ReadDouble();
            ShiftZ = source.ReadDouble();
            RotX = source.ReadDouble();
            RotY = source.ReadDouble();
            RotZ = source.ReadDouble();
            Scale = source.ReadDouble();
            UserDefined = source.ReadBoolean();
            DatumType = (TDatumType)(int)source.ReadShort();
            RotPointX = source.ReadDouble();
            RotPointY = source.ReadDouble();
            RotPointZ = source.ReadDouble();
        }

        // This open trick is used to simulate the java ISerializable interface, using automatically generated methods (for java interoperability)
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void WriteObjectDummy(Java.IO.ObjectOutputStream destination)
        {
            // Fields are written by position with no tags, so readObject must read them in exactly
            // this order and with the same types. A new field goes into both methods at the same
            // place.
            destination.DefaultWriteObject();
            // WriteUTF cannot take null and is limited to 65535 encoded bytes, so Name must be set
            // to a string here.
            destination.WriteUTF(Name);
            destination.WriteDouble(ShiftX);
            destination.WriteDouble(ShiftY);
            destination.WriteDouble(ShiftZ);
            destination.WriteDouble(RotX);
            destination.WriteDouble(RotY);
            destination.WriteDouble(RotZ);
            destination.WriteDouble(Scale);
            destination.WriteBoolean(UserDefined);
            // The enum is written as a 16-bit short, so every TDatumType value must fit in Int16.
            // readObject widens it back through int.
            destination.WriteShort((System.Int16)DatumType);
            destination.WriteDouble(RotPointX);
            destination.WriteDouble(RotPointY);
            destination.WriteDouble(RotPointZ);
        }

    }

    public class DatumSortClass : IComparer<Datum>
    {
        int IComparer<Datum>.Compare(Datum x, Datum y)
        {
            // Culture-sensitive string comparison. A null Name on x throws; a null Name on y sorts
            // y first.
            return x.Name.CompareTo(y.Name);
        }
    }


}
