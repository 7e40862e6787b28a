using System;

namespace XPAD.CoordSystems
{
    /// <summary>
    /// État de lecture du localization file: enregistrement trouvé, positions de lecture, version
    /// et sous-projet de l'enregistrement en cours.
    /// </summary>
    public class SmartLocalizationData
    {
        /// <summary>
        /// Indique si le localization file est a jour.
        /// </summary>
        public bool RecordFound = false;

        /// <summary>
        /// Position courante dans le localization file
        /// </summary>
        public long Position = 0;

        /// <summary>
        /// Position de l'enregistrement en cours dans le localization file
        /// </summary>
        public long RecordPosition = 0;

        /// <summary>
        /// Version de l'enregistrement en cours dans le localization file
        /// </summary>
        public ushort RecordVersion = 0;

        /// <summary>
        /// Identifiant du sous-projet deployé.
        /// </summary>
        public uint RecordSubPrjID = 0;

        public SmartLocalizationData()
        {
        }

        /// <summary>
        /// Remet tous les champs à leurs valeurs initiales, comme après le constructeur.
        /// </summary>
        public void Reset()
        {
            RecordFound = false; 
            Position = 0;
            RecordPosition = 0;
            RecordVersion = 0;
            RecordSubPrjID = 0;
        }

    }
}
