using System;
using Java.IO;
using MIRITIA.Core;

namespace MIRITIA.Instruments.TPS
{
    /// <summary>
    /// Classe stockant les paramètres d'une station totale
    /// </summary>
    public class TPSSettings : Java.Lang.Object, ISerializable
    {
        /// <summary>
        /// Distance pour la marche arretée avec GPS Hardware en mètres
        /// </summary>
        public const float DEFAULT_WALKSTOOPDISTANCE = 0.5f;

        /// <summary>
        /// Paramètres modifiés
        /// </summary>
        bool m_bModified;
        /// <summary>
        /// Fréquence de mise à jour des données (ms)
        /// </summary>
        public short UpdateFrequency;
        /// <summary>
        /// Type de réflecteur utilisé
        /// </summary>
        TPSReflectorType m_ReflectorType;
        /// <summary>
        /// Type de prisme
        /// </summary>
        public TPSPrismType PrismType;
        /// <summary>
        /// Moode de mesure
        /// </summary>
        TPSEDMMode m_EDMMode;
        /// <summary>
        /// Vise laser pointer
        /// </summary>
        public bool LaserPointer;
        /// <summary>
        /// Lampe beacon allumée
        /// </summary>
        public bool NavLight;
        /// <summary>
        /// Réticule
        /// </summary>
        public bool Reticle;
        /// <summary>
        /// Correction atmosphérique/sphéricité utilisée dans les mesures
        /// </summary>
        public bool AtmosphericCorrection; // prendre en compte la correction sphérique/atmosphérique
        /// <summary>
        /// Température pour le calcul de correction atmosphérique
        /// </summary>
        public double Temperature;
        /// <summary>
        /// Pression pour le calcul de correction atmosphérique
        /// </summary>
        public double Pressure;
        /// <summary>
        /// Coefficient de sphéricité terrestre
        /// </summary>
        public XDouble RefractionSfericity;
        /// <summary>
        /// Manipulation passive du réflecteur
        /// </summary>
        public bool PassiveMode; // mode passif
        /// <summary>
        /// ATR pouvant être commandé à distance
        /// </summary>
        public bool RemoteControl;
        /// <summary>
        /// Recherche auto (passif) du réflecteur
        /// </summary>
        public bool ATRState;
        /// <summary>
        /// Limiter la recherche automatique du réflecteur par des angles horizontaux min/max
        /// </summary>
        public bool SearchArea; // recherches limitées
        /// <summary>
        /// Angle minimal horizontal
        /// </summary>
        public float SearchAreaXMin;
        /// <summary>
        /// Angle minimal vertical
        /// </summary>
        public float SearchAreaYMin;
        /// <summary>
        /// Angle maximal horizontal
        /// </summary>
        public float SearchAreaXMax;
        /// <summary>
        /// Angle maximal vertical
        /// </summary>
        public float SearchAreaYMax;
        /// <summary>
        /// Limiter la recherche automatique du réflecteur par une distance min/max
        /// </summary>
        public bool SearchDistanceRange;// limitation des recherches en distance
        /// <summary>
        /// Distance minimale du réflecteur pour la recherche
        /// </summary>
        public float SearchAreaDistMin;
        /// <summary>
        /// Distance maximale du réflecteur pour la recherche
        /// </summary>
        public float SearchAreaDistMax;
        /// <summary>
        /// Action à effectuer si perte du prisme
        /// </summary>
        public TPSActionOnLost ActionOnLost;
        /// <summary>
        /// Action à effectuer après une mesure
        /// </summary>
        public TPSTurnToPoint AutoPositionOnStakeout;
        /// <summary>
        /// Verrouillage optionnel ou obligatoire de la verticale après visée
        /// </summary>
        public TPSVerticalAngle VerticalAngle; // condition de mesure
        /// <summary>
        /// Niveau idéal (-1 si automatique)
        /// </summary>
        public short Compensator; // index du niveau idéal utilisé en mesures ATR
        /// <summary>
        /// Intensité du faisceau pointeur laser
        /// </summary>
        public short LaserPlummetIntensity;// intensité du niveau plombant laser (niveau longue protée)
        /// <summary>
        /// Élément affiché après une mesure ou désignation
        /// </summary>
        public TPSATRVisibility ATRVisibility;
        /// <summary>
        /// Erreur max du niveau sphérique
        /// </summary>
        public double BubbleMaxLevelError;// erreur max du niveau à bulle
        /// <summary>
        /// Direction verticale inversée
        /// </summary>
        public bool InvertVA;// Vertical angle inverted
        /// <summary>
        /// Arret de marche seuil en mètres pour GPS Hardware
        /// </summary>
        public float SearchPrismGPSHardwareWalkStop;
        /// <summary>
        /// Méthode de recherche du réflecteur
        /// </summary>
        public TPSATRSearchingMode ATRSearchingMode;

        /// <summary>
        /// Instanciation
        /// </summary>
        public TPSSettings()
        {
            // Defaults are set in both constructors so that a freshly built object and a Java-side
            // peer start from the same values.
            Reset();
        }

        /// <summary>
        /// Construction pour la classe Android
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="transfer"></param>
        public TPSSettings(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle,transfer)
        {
            Reset();
		}

        /// <summary>
        /// Initialisation aux valeurs par défaut
        /// </summary>
        private void Reset()
        {
            UpdateFrequency = 500;
            m_EDMMode = TPSEDMMode.Standard;
            NavLight = false;
            Reticle = false;
            LaserPointer = false;
            m_ReflectorType = TPSReflectorType.Prism;
            PassiveMode = false;
            RemoteControl = false;
            ATRState = false;
            SearchArea = false;
            SearchAreaXMin = 0;
            SearchAreaYMin = 0;
            SearchAreaXMax = 0;  
            SearchAreaYMax = 0;
            SearchDistanceRange = false;
            SearchAreaDistMin = 1;
            SearchAreaDistMax = 200;
            ActionOnLost = TPSActionOnLost.Aim360Scout;
            AutoPositionOnStakeout = TPSTurnToPoint.None;
            VerticalAngle = TPSVerticalAngle.HoldAfterDist;
            Compensator = -1;// auto
            LaserPlummetIntensity = 1;
            ATRVisibility = TPSATRVisibility.Normal;
            InvertVA = false;
            AtmosphericCorrection = false;
            Temperature = 20;
            Pressure = 900;
            // RefractionSfericity is assigned member by member, so it must already exist here; the
            // default marks it as set to 0.13.
            RefractionSfericity.IsValue = true;
            RefractionSfericity.Value = 0.13; // Valeur par défaut dans l'instrument
            // This default is a raw value with no unit written beside it; readers must interpret
            // it the same way BubbleMaxLevelError is interpreted everywhere else.
            BubbleMaxLevelError = 0.0010995574287564279;
            ATRSearchingMode = TPSATRSearchingMode.Standard;

            // Reset leaves the object unmodified. SearchPrismGPSHardwareWalkStop is set after the
            // flag and outside the stream, so a read never restores it.
            m_bModified = false;
            SearchPrismGPSHardwareWalkStop = DEFAULT_WALKSTOOPDISTANCE;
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
            // The field order here must match WriteObjectDummy exactly, type for type; any
            // insertion shifts every later field and breaks existing streams.
            source.DefaultReadObject();
            // Compensator, LaserPlummetIntensity, PrismType and SearchPrismGPSHardwareWalkStop are
            // not part of the stream, so after a read they keep their Reset values.
            UpdateFrequency = source.ReadShort();
            // This goes through the EDMMode and ReflectorType setters, so reading can raise
            // Modified when a stored value differs from the default.
            EDMMode = (TPSEDMMode)source.ReadShort();
            NavLight = source.ReadBoolean();
            LaserPointer = source.ReadBoolean();
            ReflectorType = (TPSReflectorType)source.ReadShort();
            PassiveMode = source.ReadBoolean();
            RemoteControl = source.ReadBoolean();
            ATRState = source.ReadBoolean();
            SearchArea = source.ReadBoolean();
            SearchAreaXMin = source.ReadFloat();
            SearchAreaYMin = source.ReadFloat();
            SearchAreaXMax = source.ReadFloat();
            SearchAreaYMax = source.ReadFloat();
            SearchDistanceRange = source.ReadBoolean();
            SearchAreaDistMin = source.ReadFloat();
            SearchAreaDistMax = source.ReadFloat();
            ActionOnLost = (TPSActionOnLost)source.ReadShort();
            AutoPositionOnStakeout = (TPSTurnToPoint)source.ReadShort();
            VerticalAngle = (TPSVerticalAngle)source.ReadShort();
            AtmosphericCorrection = source.ReadBoolean();
            Temperature = source.ReadDouble();
            Pressure = source.ReadDouble();
            // RefractionSfericity is read as a flag then a value; both are always written, even
            // when the flag is false.
            RefractionSfericity.IsValue = source.ReadBoolean();
            RefractionSfericity.Value = source.ReadDouble();
            ATRVisibility = (TPSATRVisibility)source.ReadShort();
            Reticle = source.ReadBoolean();
            BubbleMaxLevelError = source.ReadDouble();
            ATRSearchingMode = (TPSATRSearchingMode)source.ReadShort();
            InvertVA = source.ReadBoolean();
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
            // Writes the same sequence that ReadObjectDummy reads; adding a field means appending
            // it to both methods in the same position.
            destination.DefaultWriteObject();
            destination.WriteShort(UpdateFrequency);
            // The enums are narrowed to short; members must stay within the short range to survive
            // a round trip.
            destination.WriteShort((short)EDMMode);
            destination.WriteBoolean(NavLight);
            destination.WriteBoolean(LaserPointer);
            destination.WriteShort((short)ReflectorType);
            destination.WriteBoolean(PassiveMode);
            destination.WriteBoolean(RemoteControl);
            destination.WriteBoolean(ATRState);
            destination.WriteBoolean(SearchArea);
            destination.WriteFloat(SearchAreaXMin);
            destination.WriteFloat(SearchAreaYMin);
            destination.WriteFloat(SearchAreaXMax);
            destination.WriteFloat(SearchAreaYMax);
            destination.WriteBoolean(SearchDistanceRange);
            destination.WriteFloat(SearchAreaDistMin);
            destination.WriteFloat(SearchAreaDistMax);
            destination.WriteShort((short)ActionOnLost);
            destination.WriteShort((short)AutoPositionOnStakeout);
            destination.WriteShort((short)VerticalAngle);
            destination.WriteBoolean(AtmosphericCorrection);
            destination.WriteDouble(Temperature);
            destination.WriteDouble(Pressure);
            destination.WriteBoolean(RefractionSfericity.IsValue);
            destination.WriteDouble(RefractionSfericity.Value);
            destination.WriteShort((short)ATRVisibility);
            destination.WriteBoolean(Reticle);
            destination.WriteDouble(BubbleMaxLevelError);
            destination.WriteShort((short)ATRSearchingMode);
            destination.WriteBoolean(InvertVA);
        }

        /// <summary>
        /// Paramètres modifiés
        /// </summary>
        public bool Modified
		{
            // Only property setters raise the flag; the public fields change without touching it,
            // so callers must set Modified themselves after editing them.
            get { return m_bModified; }
            set { m_bModified = value; }
        }

        /// <summary>
        /// Type de réflecteur
        /// </summary>
        public TPSReflectorType ReflectorType
        {
            get { return m_ReflectorType; }
            set
            {
                // Once raised, the flag stays set even if the value is later changed back; only
                // Modified = false or Reset clears it.
                if (!m_bModified)
                    m_bModified = m_ReflectorType != value;

                m_ReflectorType = value;
            }
        }

        /// <summary>
        /// Mode Mesure
        /// </summary>
        public TPSEDMMode EDMMode
        {
            get { return m_EDMMode; }
            set
            {
                if (!m_bModified)
                    m_bModified = m_EDMMode != value;

                m_EDMMode = value;
            }
        }

        /// <summary>
        /// Utiliser la position du GPS si perte du prisme
        /// </summary>
        public bool UseGpsAfterLost
        {
            get
            {
                // True only for UseGPSPosition; every other lost-prism action reports false.
                return ActionOnLost == TPSActionOnLost.UseGPSPosition;
            }
        }
    }
}
