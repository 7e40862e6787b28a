using System;
using System.Collections.Generic;

namespace MIRITIA.CoordTransf
{
    // The Java.IO.ISerializable interface is used to make the Ellipsoid class serializable. This way they can put as activity parameter
    public class Ellipsoid : Java.Lang.Object, Java.IO.ISerializable
    {
        public string Name;
        // Invariant: the following doesn't happen (errors for Java Framework): (EllipsoidListActivity with Ellipsoid as parameter ---> putExtra(NewEllipsoid) ---> EllipsoidListActivity with NewEllipsoid as Result)
        // if we would have the access (get, set) declaration for all these properties, otherwise the build succeeds without errors
        public double A;
        public double InvF;
        public bool UserDefined;

        public Ellipsoid()
        {
            Reset();
        }

        /// <summary>
        /// Reset gives Name an empty string when the runtime creates the wrapper for a Java
        /// instance.
        /// </summary>
        public Ellipsoid(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            Reset();
        }

        public void Reset()
        {
            Name = "";
            A = 0.0d;
            InvF = 0.0d;
            UserDefined = false;
        }

        /// <summary>
        /// Copies every field, so a new field also belongs here, in Reset and in both serialization
        /// methods.
        /// </summary>
        public void Assign(Ellipsoid ell)
        {
            Name = ell.Name;
            A = ell.A;
            InvF = ell.InvF;
            UserDefined = ell.UserDefined;
        }

        // This open trick is used to simulate the java ISerializable interface, using automatically generated methods (for java interoperability)
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void ReadObjectDummy(Java.IO.ObjectInputStream source)
        {
            source.DefaultReadObject();
            Name = source.ReadUTF();
            A = source.ReadDouble();
            InvF = source.ReadDouble();
            UserDefined = source.ReadBoolean();
        }

        // This open trick is used to simulate the java ISerializable interface, using automatically generated methods (for java interoperability)
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void WriteObjectDummy(Java.IO.ObjectOutputStream destination)
        {
            // Fields are read back by position, so readObject must keep this order and these
            // types.
            destination.DefaultWriteObject();
            // Name must not be null, because WriteUTF cannot write it.
            destination.WriteUTF(Name);
            destination.WriteDouble(A);
            destination.WriteDouble(InvF);
            destination.WriteBoolean(UserDefined);
        }
    }

    public class EllipsoidSortClass : IComparer<Ellipsoid>
    {
        int IComparer<Ellipsoid>.Compare(Ellipsoid x, Ellipsoid y)
        {
            // A null Name on x throws here.
            return x.Name.CompareTo(y.Name);
        }
    }


}
