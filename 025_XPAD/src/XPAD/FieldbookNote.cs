/*
 * Represents a fieldbook note made of a text, a sketch path, a code and GIS data, plus the note
 * type and timestamp. It is stored as a record in a record file. Save always writes all four
 * strings, while Load reads Code and GISData only from record versions new enough to hold them. A
 * separate pair of Java serialization hooks carries the note fields through Java object streams.
 */
using System;

using Android.Content;
using Android.Util;

using Java.Interop;

using MIRITIA.Core;

namespace XPAD
{
    public class FieldbookNote : FieldbookBase
    {
        public FieldbookNoteType NoteType;
		public string Note;
		public string PathSketch;
		public string Code;
		public string GISData;
		
		/// <summary>
		/// The base constructor runs Reset first, then Initialize sets the note's own record type
		/// and empties every string.
		/// </summary>
		public FieldbookNote()
		{
			this.Initialize();
		}

		/// <summary>
		/// Code and GISData start empty with this constructor; Save then writes them through
		/// WriteString as they are.
		/// </summary>
		public FieldbookNote(string sNote, string sPath)
		{
            // The base Reset has already set the timestamp; this constructor replaces only the
            // record and note types.
            this.RecordType = (FieldbookType)Surveying.ResourceIds.GetInt(116442);
			this.NoteType = (FieldbookNoteType)Surveying.ResourceIds.GetInt(116446);
			this.Note = sNote;
			this.PathSketch = sPath;
			this.Code = "";
			this.GISData = "";
		}

		private void Initialize()
		{
            this.RecordType = (FieldbookType)Surveying.ResourceIds.GetInt(116390);
            this.NoteType = (FieldbookNoteType)Surveying.ResourceIds.GetInt(116394);
			this.Note = "";
			this.PathSketch = "";
			this.Code = "";
			this.GISData = "";
		}

        public override int EntityType()
        {
            return Surveying.ResourceIds.GetInt(116398);
        }

        /// <summary>
        /// The record type is not read from the record and keeps the value set by the constructor.
        /// The timestamp follows the shared fields, matching Save's order.
        /// </summary>
        public void Load(Surveying.RecordFile db, long iPos, ushort iVersion)
        {
            this.Handle = iPos;
            ReadFrom(db);
            this.RecordDateTime = new DateTime(db.ReadLong());
            this.NoteType = (XPAD.FieldbookNoteType)db.ReadShort();
            this.Note = db.ReadString();
            this.PathSketch = db.ReadString();
            // Older records stop after PathSketch. Code needs at least the first version threshold
            // and GISData also the second, so a record between them loads Code but leaves GISData
            // at its constructor value.
            if (iVersion >= Surveying.ResourceIds.GetInt(116402))
            {
                this.Code = db.ReadString();
                if (iVersion >= Surveying.ResourceIds.GetInt(116406))
                {
                    this.GISData = db.ReadString();
                }
            }
        }

        public override void Save(Surveying.RecordFile db)
        {
            bool bSave;
            lock (db.SyncRoot)
            {
                if (this.DataFlags == 0)
                {
                    this.DataFlags = db.IncrementCounter();
                }
                // New records are appended; an existing handle is written only after TryBeginEdit
                // succeeds.
                if (this.Handle == -1)
                {
                    this.Handle = db.AppendRecord((short)Surveying.ResourceIds.GetInt(116422), (ushort)Surveying.ResourceIds.GetInt(116426), (uint)Surveying.ResourceIds.GetInt(116430));
                    // A zero tick count gets the current UTC time before the first write.
                    if (this.RecordDateTime.Ticks == 0)
                    {
                        this.RecordDateTime = DateTime.Now.ToUniversalTime();
                    }
                    bSave = this.Handle > 0;
                }
                else
                {
                    bSave = db.TryBeginEdit(this.Handle);
                }
                if (bSave)
                {
                    this.WriteTo(db);
                    db.Write(this.RecordDateTime.Ticks);
                    db.Write((short)this.NoteType);
                    db.WriteString(this.Note);
                    db.WriteString(this.PathSketch);
                    // Code and GISData are written on every save, so a record loaded from an older
                    // version is written back in the full layout.
                    db.WriteString(this.Code);
                    db.WriteString(this.GISData);
                    db.CommitRecord();
                }
            }
        }

        /// <summary>
        /// Exported as Java's readObject; the short and the four UTF reads must match WriteObject's
        /// order.
        /// </summary>
        [Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void ReadObject(Java.IO.ObjectInputStream stream)
        {
            this.NoteType = (FieldbookNoteType)stream.ReadShort();
            this.Note = stream.ReadUTF();
            this.PathSketch = stream.ReadUTF();
            this.Code = stream.ReadUTF();
            this.GISData = stream.ReadUTF();
        }

        [Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void WriteObject(Java.IO.ObjectOutputStream stream)
        {
            stream.WriteShort((short)this.NoteType);
            // WriteUTF needs non-null strings; the constructors start each string field as empty
            // rather than null.
            stream.WriteUTF(this.Note);
            stream.WriteUTF(this.PathSketch);
            stream.WriteUTF(this.Code);
            stream.WriteUTF(this.GISData);
        }
    }
}
