using System;
using System.Collections.Generic;
using System.IO;

using XPAD.Document;

namespace XPAD.Misc
{
	// ---------------------------------------------------------------------------
	public class APkFileData : Java.Lang.Object
	{
		/// <summary>
		/// Holds one row of the package list: either a package file with its version and date, or a
		/// message row that carries only Message1 and Message2.
		/// </summary>
		private FileDataType feType;						    // Tipologia file
		private FileInfo loInfo;            					// Oggetto con informazioni sul file
        private string sMessage1;                               // Messaggio 1
        private string sMessage2;                               // Messaggio 2
        private string sApkVer;                                 // Versione apk
        private DateTime dtApkDate;                             // Data modifica apk

        // Costruttore di default
        public APkFileData()
		{
            // A default instance starts as a package row with no file, an empty version and
            // DateTime.MinValue as its date, so callers must fill Info before the row is drawn.
            Info = null;
            Type = FileDataType.fddApk;
            ApkVer = "";
            ApkDate = new DateTime();
        }

        // Costruttore con parametri
        public APkFileData(FileDataType t, FileInfo fi, string version)
		{
			// The date is left at its default here; only the scan loop sets ApkDate from the file.
			Type = t;
			Info = fi;
            ApkVer = version;
        }

        // Costruttore con parametri
        public APkFileData(FileDataType t, string sMessage1, string sMessage2)
		{
			// Message rows keep Info null, so nothing may read the file size or path from them.
			Type = t;
			Message1 = sMessage1;
			Message2 = sMessage2;
            ApkVer = "";
        }

        // Tipo
        public FileDataType Type
		{
			get { return feType; }
			set { feType = value; }
		}

		// Informazioni sul file
		public FileInfo Info
		{
			get { return loInfo; }
			set { loInfo = value; }
		}

		// Accessor della proprieta' Message1
		public string Message1
		{
			get
			{
				return sMessage1;
			}
			set
			{
				sMessage1 = value;
			}
		}

		// Accessor della proprieta' Message2
		public string Message2
		{
			get
			{
				return sMessage2;
			}
			set
			{
				sMessage2 = value;
			}
        }

        // Accessor della proprieta' ApkVer
        public string ApkVer
        {
            get
            {
                return sApkVer;
            }
            set
            {
                sApkVer = value;
            }
        }
        // Accessor della proprieta' ApkDate
        public DateTime ApkDate
        {
            get
            {
                return dtApkDate;
            }
            set
            {
                dtApkDate = value;
            }
        }
    }

    // ---------------------------------------------------------------------------
    // Classe interna di confronto su proprieta FileInfo
    public class TFileApkSortClass : IComparer<FileInfo>
    {
        // Metodo Compare della classe IComparer(of _TY_):
        // confronta i file per nome in ordine decrescente
        int IComparer<FileInfo>.Compare(FileInfo x, FileInfo y)
        {
            // Negating the ordinal name comparison lists names in descending order; the comparison
            // is textual, so a name with a shorter version part can sort out of numeric order.
            return -x.Name.CompareTo(y.Name);
        }
    }

}
