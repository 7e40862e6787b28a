using System;
using Java.IO;
using MIRITIA.Core;

namespace MIRITIA.Instruments.TPS
{
    /// <summary>
    /// Holds the target prism (type, constants, height) with change tracking and a Java serialised
    /// form.
    /// </summary>
    public class TPSTarget : Java.Lang.Object, ISerializable
    {
        /// <summary>
        /// Paramètres modifiés
        /// </summary>
        bool m_bModified;
        /// <summary>
        /// Type de prisme
        /// </summary>
        TPSPrismType m_PrismType;
        /// <summary>
        /// Constante de correction d'éloignement du prisme
        /// </summary>
        float m_dPrismConstant;   
        /// <summary>
        /// Constante de correction absolue du prisme
        /// </summary>
        float m_dPrismAbsoluteConstant;
        /// <summary>
        /// Hauteur du prisme en mètres
        /// </summary>
        float m_dHeight;  

        public TPSTarget()
        {
            Reset();
        }

        public TPSTarget(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle,transfer)
        {
            // Java-side peers also start at the defaults; the stream read then overwrites them.
            Reset();
        }

        /// <summary>
        /// Remise à zéro des paramètres
        /// </summary>
        private void Reset()
        {
            m_PrismType = TPSPrismType.None;
            m_dPrismConstant = 0;
            m_dPrismAbsoluteConstant = 0;
            m_dHeight = 0;
        
            // Reset starts clean; only a setter call that changes a value, or setting Modified
            // directly, raises the flag.
            m_bModified = false;
        }

        /// <summary>
        /// Lecture depuis un flux
        /// </summary>
        /// <param name="source"></param>
        /// <exception cref="IOException"></exception>
        /// <exception cref="Java.Lang.ClassNotFoundException"></exception>
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void ReadObjectDummy(ObjectInputStream source)
        {
            source.DefaultReadObject();
            // Fields are assigned directly, bypassing the setters, so reading never marks the
            // target as modified.
            m_PrismType = (TPSPrismType)source.ReadShort();
            m_dPrismConstant = source.ReadFloat();
            m_dPrismAbsoluteConstant = source.ReadFloat();
            m_dHeight = source.ReadFloat();
        }

        /// <summary>
        /// Écriture vers un flux
        /// </summary>
        /// <param name="destination"></param>
        /// <exception cref="IOException"></exception>
        /// <exception cref="Java.Lang.ClassNotFoundException"></exception>
        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(IOException), typeof(Java.Lang.ClassNotFoundException) })]
        void WriteObjectDummy(ObjectOutputStream destination)
        {
            destination.DefaultWriteObject();
            // The getters are used here, and they return the same backing fields that
            // ReadObjectDummy fills.
            destination.WriteShort((short)PrismType);
            destination.WriteFloat(PrismConstant);
            destination.WriteFloat(PrismAbsoluteConstant);
            destination.WriteFloat(Height);
        }

        /// <summary>
        /// Paramètres modifiés
        /// </summary>
        public bool Modified
		{
            get { return m_bModified; }
            set { m_bModified = value; }
        }

        /// <summary>
        /// Constante de correction d'éloignement du prisme en mètres
        /// </summary>
        public float PrismConstant
        {
            get { return m_dPrismConstant; }
            set
            {
                // The flag is sticky: once raised it stays set. The float comparison is exact, so
                // any tiny difference counts as a change.
                if (!m_bModified)
                    m_bModified = m_dPrismConstant != value;

                m_dPrismConstant = value;
            }
        }

        /// <summary>
        /// Constante de correction absolue du prisme en mètres
        /// </summary>
        public float PrismAbsoluteConstant
        {
            get { return m_dPrismAbsoluteConstant; }
            set
            {
                if (!m_bModified)
                    m_bModified = m_dPrismAbsoluteConstant != value;

                m_dPrismAbsoluteConstant = value;
            }
        }

        /// <summary>
        /// Hauteur du prisme en mètres
        /// </summary>
        public float Height
        {
            get { return m_dHeight; }
            set
            {
                if (!m_bModified)
                    m_bModified = m_dHeight != value;

                m_dHeight = value;
            }
        }

        /// <summary>
        /// Type de prisme
        /// </summary>
        public TPSPrismType PrismType
        {
            get { return m_PrismType; }
            set
            {
                // Setting the same prism type again leaves the flag unchanged.
                if (!m_bModified)
                    m_bModified = m_PrismType != value;

                m_PrismType = value;
            }
        }
    }
}
