/*
 * Holds a set of job header fields (technician, province and municipality codes, sheet, parcels,
 * averages and precisions) and stores them as one record in a RecordFile. Reset supplies defaults,
 * Load fills the fields from the reader in a fixed order, and Save appends a record on first use
 * and then rewrites every field in that same order. iRecPos links the object to its record and
 * drives IsSaved. Save always writes the version-5 layout.
 */
using System;
using System.Text;
using Surveying;
using XPAD.Survey;

namespace XPAD.Catasto
{
    public class DatiStatistici
    {
        /// <summary>
        /// Position of the backing record in the RecordFile. The value -1 means no record has been
        /// appended yet, which is what Save and IsSaved test.
        /// </summary>
        public long iRecPos;

        public DateTime Date;
        public int Protocollo;
        public string Tecnico;
        public string Qualifica;
        public string CodProvincia, Provincia;
        public string NumeroIscrizioneAlbo;
        public string Mail; 
        public string CodiceFiscale;
        public string CodProvinciaLavoro, ProvinciaLavoro;
        public string CodComune, Comune;
        public string Foglio;
        public string Mappali;
        public double EstMedia;
        public double QuotaMedia;
        public string TipoAggShort;
        public string TipoAggLong;
        public string Nota;
        public short PrecLin;
        public short PrecAng;


        public DatiStatistici()
        {
            Reset();
        }

        public void Reset()
        {
            iRecPos=-1;

            Date=DateTime.Now;
            Protocollo=0;
            Tecnico="";
            // Unlike the other strings, the default Qualifica is looked up in
            // XPWLanguageDictionary instead of being left empty.
            Qualifica=XPWLanguageDictionary.GetString("1182", "LOR");
            CodProvincia="";
            Provincia="";
            NumeroIscrizioneAlbo = "";
            Mail = "";
            CodiceFiscale = "";
            CodProvinciaLavoro="";
            ProvinciaLavoro="";
            CodComune="";
            Comune="";
            Foglio="";
            Mappali="";
            // -9999 and -1 are the reset values these numeric fields keep until Load or a caller
            // assigns others.
            EstMedia=QuotaMedia=-9999;
            TipoAggShort="";
            TipoAggLong="";
            Nota="";
            PrecLin=PrecAng=-1;
        }


		/// <summary>
		/// Reads from db's current position: iPos is only stored, never used to seek, so the caller
		/// must already have positioned db at this record's data. The read order must mirror Save
		/// exactly, or every later field is misread.
		/// </summary>
		public void Load(RecordFile db, long iPos, ushort iVersion)
		{
			this.iRecPos = iPos;
			// Date was saved as Ticks, so the rebuilt DateTime has Kind Unspecified even though
			// Reset uses local time.
			this.Date = new System.DateTime(db.ReadLong());
			this.Protocollo = db.ReadInt();
			this.Tecnico = db.ReadString();
			this.Qualifica = db.ReadString();
			this.CodProvincia = db.ReadString();
			this.Provincia = db.ReadString();
			this.CodProvinciaLavoro = db.ReadString();
			this.ProvinciaLavoro = db.ReadString();
			this.CodComune = db.ReadString();
			this.Comune = db.ReadString();
			this.Foglio = db.ReadString();
			this.Mappali = db.ReadString();
			this.EstMedia = db.ReadDouble();
			this.QuotaMedia = db.ReadDouble();
			this.TipoAggShort = db.ReadString();
			this.TipoAggLong = db.ReadString();
			this.Nota = db.ReadString();
			this.PrecLin = db.ReadShort();
			this.PrecAng = db.ReadShort();
            // Only version 5 and later records carry these three strings. For older records they
            // keep whatever they held before, e.g. the empty strings from Reset on a new object.
            if (iVersion >= 5)
			{
			    this.NumeroIscrizioneAlbo = db.ReadString();
			    this.Mail = db.ReadString();
			    this.CodiceFiscale = db.ReadString();
            }
		}
		
        public void Save(RecordFile db)
        {
            // Appending and editing both happen under the file's SyncRoot, so no other locker can
            // interleave writes between them.
            lock(db.SyncRoot)
            {
                if(iRecPos==-1)
                {
                    // The first save appends a record of type PADDatiStat, layout version 5,
                    // sub-document 0, which is the layout Load's iVersion >= 5 branch expects.
                    iRecPos=db.AppendRecord( (short)XPWDefaultData.DataType.PADDatiStat, (ushort) 5, (uint) 0);
                }

                // If the append did not give a valid position or editing cannot begin, nothing is
                // written and no error is raised.
                if(iRecPos>-1 && db.TryBeginEdit(iRecPos))
                {
                    db.Write(Date.Ticks);
                    db.Write(Protocollo);
                    db.WriteString(Tecnico);
                    db.WriteString(Qualifica);
                    db.WriteString(CodProvincia);
                    db.WriteString(Provincia);
                    db.WriteString(CodProvinciaLavoro);
                    db.WriteString(ProvinciaLavoro);
                    db.WriteString(CodComune);
                    db.WriteString(Comune);
                    db.WriteString(Foglio);
                    db.WriteString(Mappali);
                    db.Write(EstMedia);
                    db.Write(QuotaMedia);
                    db.WriteString(TipoAggShort);
                    db.WriteString(TipoAggLong);
                    db.WriteString(Nota);
                    db.Write(PrecLin);
                    db.Write(PrecAng);
                    // These three go after PrecAng rather than in declaration order, so the
                    // leading part of the record matches what Load reads for versions below 5.
                    db.WriteString(NumeroIscrizioneAlbo);
                    db.WriteString(Mail);
                    db.WriteString(CodiceFiscale);
                    db.CommitRecord();
                }
             }
        }

        public bool IsSaved
        {
            get
            {
                return (iRecPos != -1);
            }
        }

        public bool IsCatastoTNBZ
        {
            get
            {
                // This is an exact, case-sensitive match against two fixed codes. Empty, null or
                // differently cased values give false.
                return (CodProvinciaLavoro == "BSZ"||  CodProvinciaLavoro == "BZD");
            }
        }
    }
}
