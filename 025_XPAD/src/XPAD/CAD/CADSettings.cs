/*
 * Holds a drawing's CAD settings (view rectangle, current layer, snap mode, text sizes,
 * per-purpose layer numbers, DXF options) and moves them to and from one record of a
 * Surveying.RecordFile. The constructor calls Reset, which fills every field from
 * Surveying.ResourceIds lookups. Load reads the fields in a fixed order and remembers the record
 * position. Save writes the same fields in the same order, either appending a new record or
 * editing the one at StreamPosition. Load and Save must keep field order and widths in step, or
 * older records will be misread.
 */
namespace XPAD.CAD
{
    public partial class CADSettings
    {
        /// <summary>
        /// Position of this settings record in the file. Save compares it with a looked-up value to
        /// choose between appending and editing, and replaces it with the position AppendRecord
        /// returns.
        /// </summary>
        internal long StreamPosition;

        public MIRITIA.Core.RectangleD CurrentView;
        public int CurrentLayer;
        public MIRITIA.Cad.OsnapType OsnapMode;
        public float TextHeight;
        public float TextAngle;
        public CADOptions CADOptions;
        public short MonoColor;
        public float LineTypeScaleFactor;
        public int LayerPoints;
        public int LayerDatumPoints;
        public int LayerParcels;
        public int LayerMeasures;
        public int LayerEMP;
        public TImportExportDXFOptions DXFOptions;
        public float PointLabelHeight;
        /// <summary>
        /// Load reads this only when the file version is high enough, but Save always writes it.
        /// </summary>
        public System.Int16 ACADVersion;

        public CADSettings()
        {
            // Calling Reset here means every field is set before Load or Save runs.
            Reset();
        }

        /// <summary>
        /// Reset also overwrites StreamPosition, so it changes which record a later Save appends or
        /// edits.
        /// </summary>
        public void Reset()
        {
            StreamPosition = Surveying.ResourceIds.GetInt(104278);
            CurrentView.X1 = Surveying.ResourceIds.GetDouble(104282);
            CurrentView.Y1 = Surveying.ResourceIds.GetDouble(104290);
            CurrentView.X2 = Surveying.ResourceIds.GetDouble(104298);
            CurrentView.Y2 = Surveying.ResourceIds.GetDouble(104306);
            CurrentLayer = Surveying.ResourceIds.GetInt(104314);
            OsnapMode = (MIRITIA.Cad.OsnapType)Surveying.ResourceIds.GetInt(104318);
            TextHeight = Surveying.ResourceIds.GetSingle(104322);
            TextAngle = Surveying.ResourceIds.GetSingle(104326);
            CADOptions = (XPAD.CAD.CADOptions)Surveying.ResourceIds.GetInt(104330);
            MonoColor = (short)Surveying.ResourceIds.GetInt(104334);
            LineTypeScaleFactor = Surveying.ResourceIds.GetSingle(104338);
            LayerPoints = Surveying.ResourceIds.GetInt(104342);
            LayerDatumPoints = Surveying.ResourceIds.GetInt(104346);
            LayerParcels = Surveying.ResourceIds.GetInt(104350);
            LayerMeasures = Surveying.ResourceIds.GetInt(104354);
            LayerEMP = Surveying.ResourceIds.GetInt(104358);
            DXFOptions = (TImportExportDXFOptions)Surveying.ResourceIds.GetInt(104362);
            PointLabelHeight = Surveying.ResourceIds.GetSingle(104366);
            ACADVersion = (short)Surveying.ResourceIds.GetInt(104370);
        }

        /// <summary>
        /// Reads from db's current position. iPos is only stored, not used to seek, so the caller
        /// must position db before calling.
        /// </summary>
        public void Load(Surveying.RecordFile db, long iPos, System.UInt16 iVersion)
        {
            this.StreamPosition = iPos;

            CurrentView.X1 = db.ReadDouble();
            CurrentView.Y1 = db.ReadDouble();
            CurrentView.X2 = db.ReadDouble();
            CurrentView.Y2 = db.ReadDouble();

            // If any one coordinate is NaN or infinite, all four are replaced, so a half-broken
            // view rectangle is never kept.
            if (double.IsNaN(CurrentView.X1) || double.IsInfinity(CurrentView.X1) ||
                double.IsNaN(CurrentView.X2) || double.IsInfinity(CurrentView.X2) ||
                double.IsNaN(CurrentView.Y1) || double.IsInfinity(CurrentView.Y1) ||
                double.IsNaN(CurrentView.Y2) || double.IsInfinity(CurrentView.Y2))
            {
                //View empty
                CurrentView.X1 = Surveying.ResourceIds.GetDouble(104374);
                CurrentView.Y1 = Surveying.ResourceIds.GetDouble(104382);
                CurrentView.X2 = Surveying.ResourceIds.GetDouble(104390);
                CurrentView.Y2 = Surveying.ResourceIds.GetDouble(104398);
            }

            CurrentLayer = db.ReadInt();
            // A layer index below a looked-up minimum is replaced with a looked-up value.
            if (CurrentLayer < Surveying.ResourceIds.GetInt(104406))
            {
                CurrentLayer = Surveying.ResourceIds.GetInt(104410);
            }
            // The snap mode is stored as a short, so Save casts it back to short.
            OsnapMode = (MIRITIA.Cad.OsnapType)db.ReadShort();
            TextHeight = db.ReadFloat();
            TextAngle = db.ReadFloat();
            // The file order differs from the declaration order: LineTypeScaleFactor comes before
            // CADOptions and MonoColor, and Save writes it the same way.
            LineTypeScaleFactor = db.ReadFloat();
            CADOptions = (XPAD.CAD.CADOptions)db.ReadInt();
            MonoColor = db.ReadShort();
            LayerPoints = db.ReadInt();
            LayerDatumPoints = db.ReadInt();
            LayerParcels = db.ReadInt();
            LayerMeasures = db.ReadInt();
            LayerEMP = db.ReadInt();
            DXFOptions = (TImportExportDXFOptions)db.ReadInt();
            PointLabelHeight = db.ReadFloat();
            // For older versions ACADVersion is not read, so it keeps whatever value it held
            // before Load, such as the one Reset gave it in the constructor.
            if (iVersion >= Surveying.ResourceIds.GetInt(104414))
            {
                ACADVersion = db.ReadShort();
            }
        }

        public void Save(Surveying.RecordFile db)
        {
            // Locking SyncRoot keeps the append or begin-edit, the writes and the commit together
            // against other code that locks the same file.
            lock (db.SyncRoot)
            {
                bool bInserted;

                if (this.StreamPosition == Surveying.ResourceIds.GetInt(104426))
                {
                    this.StreamPosition = db.AppendRecord((short)Surveying.ResourceIds.GetInt(104430), (ushort)Surveying.ResourceIds.GetInt(104434), (uint)Surveying.ResourceIds.GetInt(104438));
                    // The append counts as successful only when the returned position is greater
                    // than a looked-up bound.
                    bInserted = this.StreamPosition > Surveying.ResourceIds.GetInt(104442);
                }
                else
                    bInserted = db.TryBeginEdit(this.StreamPosition);

                if (bInserted)
                {
                    try
                    {
                        db.Write(CurrentView.X1);
                        db.Write(CurrentView.Y1);
                        db.Write(CurrentView.X2);
                        db.Write(CurrentView.Y2);
                        db.Write(CurrentLayer);
                        db.Write((short)OsnapMode);
                        db.Write(TextHeight);
                        db.Write(TextAngle);
                        db.Write(LineTypeScaleFactor);
                        db.Write((int)CADOptions);
                        db.Write(MonoColor);
                        db.Write(LayerPoints);
                        db.Write(LayerDatumPoints);
                        db.Write(LayerParcels);
                        db.Write(LayerMeasures);
                        db.Write(LayerEMP);
                        db.Write((int)DXFOptions);
                        db.Write(PointLabelHeight);
                        db.Write(ACADVersion);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Runs whenever the record was opened, even if one of the writes throws.
                        db.CommitRecord();
                    }
                }
            }
        }
    }
}
