/*
 * Holds one total-station measurement in a fieldbook: the occupied station, the sighted point, the
 * raw angle and distance readings, offset inputs, derived helper points and instrument and
 * reflector details. The same fields travel along several paths: Load and Save for the record
 * file, where Load reads trailing fields only for newer file versions, and readObject and
 * writeObject for Java object streams, which must list fields in matching order. CalcCoordinate
 * turns the raw measure into PointPos and the helper points, and CalcNewMeasureFromOffset turns
 * stored coordinates back into equivalent raw readings. DrawBase and DxfOut render the result as
 * lines whose layout depends on MeasureMode. Status bits such as deleted and backsight all live in
 * the one _State field, which every persistence path stores.
 */
using System;
using System.IO;
using Java.IO;
using Android.Content.Res;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Instruments.TPS;
using Surveying;

namespace XPAD
{
    public partial class FieldbookMeasureTPS : FieldbookBase
    {
        public string StationName;
        /// <summary>
        /// Coordinates of the instrument point. Its Z is lifted by InstrumentHeight wherever a
        /// sight line's start elevation is needed.
        /// </summary>
        public XYZPoint StationPos;
        public uint StationID;
        public Single InstrumentHeight;
        public string PointName;
        public string PointCode;
        public string PointDesc;
        /// <summary>
        /// Computed target coordinates, filled by CalcCoordinate. CalcNewMeasureFromOffset reads
        /// them back to rebuild raw readings.
        /// </summary>
        public XYZPoint PointPos;
        public uint PointID;
        public Single PrismHeight;
        /// <summary>
        /// Horizontal circle reading in radians. DrawBase feeds HorizAngle + AzimutCorr to Math.Sin
        /// and Math.Cos as an azimuth, and CalcNewMeasureFromOffset rebuilds it by subtracting
        /// AzimutCorr from a computed azimuth.
        /// </summary>
        public Double HorizAngle;
        public Double VertAngle;
        /// <summary>
        /// Slope distance with an IsValue flag telling whether it holds a reading. The constructor
        /// starts it unset at 0.
        /// </summary>
        public XDouble SlopeDist;
        public Double AzimutCorr;
        public XDouble Refraction;
        // Prism
        public Double OffsetDistance;
        public Double OffsetOffset;
        public Double OffsetVertical;
        public double HorizAngle2;
        public double VertAngle2;
        public double SlopeDist2;
        /// <summary>
        /// Helper points written by CalcCoordinate. In offset-line mode DrawBase links station to
        /// PointAux1, PointAux1 to PointAux2 and PointAux2 to PointPos. Offset-offset mode uses
        /// only PointAux1.
        /// </summary>
        public XYZPoint PointAux1;
        public XYZPoint PointAux2;
        public TPSMeasureMode MeasureMode;
        public TPSReflectorType ReflectorType;
        public TPSPrismAimMode PrismAimMode;
        /// <summary>
        /// Bit set behind Deleted, Backsight, UseForTPSSetup and the linework and free-station
        /// properties. Each property sets or clears only its own bits, so several flags can be on
        /// at once. Every persistence path stores it as a 16-bit short.
        /// </summary>
        private MeasureTPSState _State;
        public Int16 TPSModelID;
        public Int16 TargetModelID;                                                     // TPSPrismType / TPSReflectorType
        public Single PrismConstant;
        public Double PPM;
        /// <summary>
        /// Any value above zero makes GetMeasureType choose its own label, unless a free-station or
        /// backsight test matches first. It is read from the record file only from version
        /// kVersPrismInfo2 on.
        /// </summary>
        public uint StkPointID;

        /// <summary>
        /// Leaves a new record in a known empty state. Any field that Load skips for an older file
        /// version keeps the default set here.
        /// </summary>
        public FieldbookMeasureTPS()
        {
            RecordType = FieldbookType.ftMeasureTPS;
            StationName = "";
            StationPos.Reset();
            StationID = 0;
            InstrumentHeight = 0;
            PointName = "";
            PointCode = "";
            PointDesc = "";
            PointPos.Reset();
            PointID = 0;
            PrismHeight = 0;
            HorizAngle = 0;
            VertAngle = 0;
            SlopeDist.IsValue = false;
            SlopeDist.Value = 0;
            AzimutCorr = 0;
            Refraction.IsValue = false;
            Refraction.Value = 0;
            OffsetDistance = 0;
            OffsetOffset = 0;
            OffsetVertical = 0;
            HorizAngle2 = 0;
            VertAngle2 = 0;
            SlopeDist2 = 0;
            PointAux1.Reset();
            PointAux2.Reset();
            MeasureMode = TPSMeasureMode.tmmNone;
            ReflectorType = TPSReflectorType.Prism;
            PrismAimMode = TPSPrismAimMode.Manual;
            // Deleted is a view of one bit in _State, so the following line only clears that bit
            // of the value just reset.
            _State = MeasureTPSState.mtsNone;
            Deleted = false;
            TPSModelID = 0;
            TargetModelID = 0;
            PrismConstant = 0;
            PPM = 0;
            StkPointID = 0;
        }

        /// <summary>
        /// Copies every persisted field and the base-class attributes from fm, including RecordType
        /// and Handle. When fm.Handle is not kIDNone, a later Save on this object edits that same
        /// stored record instead of appending one. Deleted and the other flag properties follow
        /// because _State is copied.
        /// </summary>
        public void Assign(FieldbookMeasureTPS fm)
        {
            AzimutCorr = fm.AzimutCorr;
            ColorIndex = fm.ColorIndex;
            HorizAngle = fm.HorizAngle;
            DataFlags = fm.DataFlags;
            SecondaryFlags = fm.SecondaryFlags;
            InstrumentHeight = fm.InstrumentHeight;
            Handle = fm.Handle;
            LayerIndex = fm.LayerIndex;
            LineTypeIndex = fm.LineTypeIndex;
            LineTypeScale2 = fm.LineTypeScale2;
            PointCode = fm.PointCode;
            PointDesc = fm.PointDesc;
            PointID = fm.PointID;
            PointName = fm.PointName;
            PointPos = fm.PointPos;
            PrismHeight = fm.PrismHeight;
            RecordDateTime = fm.RecordDateTime;
            RecordType = fm.RecordType;
            IsEnabled = fm.IsEnabled;
            SlopeDist = fm.SlopeDist;
            _State = fm._State;
            StationID = fm.StationID;
            StationName = fm.StationName;
            StationPos = fm.StationPos;
            VertAngle = fm.VertAngle;
            Refraction = fm.Refraction;
            OffsetDistance = fm.OffsetDistance;
            OffsetOffset = fm.OffsetOffset;
            OffsetVertical = fm.OffsetVertical;
            HorizAngle2 = fm.HorizAngle2;
            VertAngle2 = fm.VertAngle2;
            SlopeDist2 = fm.SlopeDist2;
            PointAux1 = fm.PointAux1;
            PointAux2 = fm.PointAux2;
            MeasureMode = fm.MeasureMode;
            ReflectorType = fm.ReflectorType;
            PrismAimMode = fm.PrismAimMode;
            TPSModelID = fm.TPSModelID;
            TargetModelID = fm.TargetModelID;
            PrismConstant = fm.PrismConstant;
            PPM = fm.PPM;
            StkPointID = fm.StkPointID;
        }

        /// <summary>
        /// Reports this record's kind to the CAD layer as the integer value of
        /// FieldbookCadType.EtFBTPS.
        /// </summary>
        public override int EntityType()
        {
            return (int)FieldbookCadType.EtFBTPS;
        }

        /// <summary>
        /// Draws the measurement according to MeasureMode and returns the result of the last
        /// DrawLine call only; earlier line and mark results are ignored. Elevations are passed as
        /// Z.Value without checking IsValue.
        /// </summary>
        public override bool DrawBase(XCAD cad, DrawingMode mode, Int16 iColor, Int16 iLType, Int16 iWidth, float dGlobalLTScale)
        {
            if (Deleted == false)
            {
                // Offset-line mode traces the whole construction: PointAux2 to the point,
                // PointAux1 to PointAux2, marks on both helper points, and finally the sight line
                // from the station to PointAux1.
                if (MeasureMode == TPSMeasureMode.tmmOffsetLine)
                {
                    // segmentp model
                    cad.DrawLine(PointAux2.X,
                                 PointAux2.Y,
                                 PointAux2.Z.Value,
                                 PointPos.X,
                                 PointPos.Y,
                                 PointPos.Z.Value,
                                 iColor,
                                 iLType,
                                 iWidth,
                                 dGlobalLTScale,
                                 mode);
                    // offset
                    cad.DrawLine(PointAux1.X,
                                 PointAux1.Y,
                                 PointAux1.Z.Value,
                                 PointAux2.X,
                                 PointAux2.Y,
                                 PointAux2.Z.Value,
                                 iColor,
                                 iLType,
                                 iWidth,
                                 dGlobalLTScale,
                                 mode);
                    // aux1
                    cad.DrawMarkPoint(PointAux1.X, PointAux1.Y, PointAux1.Z.Value);
                    // aux2
                    cad.DrawMarkPoint(PointAux2.X, PointAux2.Y, PointAux2.Z.Value);
                    // station line
                    return cad.DrawLine(StationPos.X,
                                        StationPos.Y,
                                        StationPos.Z.Value,
                                        PointAux1.X,
                                        PointAux1.Y,
                                        PointAux1.Z.Value,
                                        iColor,
                                        iLType,
                                        iWidth,
                                        dGlobalLTScale,
                                        mode);
                }
                else if (MeasureMode == TPSMeasureMode.tmmOffsetOffset)
                {
                    // Offset-offset mode has one helper: a line from PointAux1 to the point, a
                    // mark on PointAux1, then the sight from the station to PointAux1.
                    cad.DrawLine(PointAux1.X,
                                 PointAux1.Y,
                                 PointAux1.Z.Value,
                                 PointPos.X,
                                 PointPos.Y,
                                 PointPos.Z.Value,
                                 iColor,
                                 iLType,
                                 iWidth,
                                 dGlobalLTScale,
                                 mode);
                    // aux1
                    cad.DrawMarkPoint(PointAux1.X, PointAux1.Y, PointAux1.Z.Value);
                    // station line
                    return cad.DrawLine(StationPos.X,
                                        StationPos.Y,
                                        StationPos.Z.Value,
                                        PointAux1.X,
                                        PointAux1.Y,
                                        PointAux1.Z.Value,
                                        iColor,
                                        iLType,
                                        iWidth,
                                        dGlobalLTScale,
                                        mode);
                }
                else if (MeasureMode == TPSMeasureMode.tmmAzimutFromTarget)
                {
                    // Draws a fixed-length horizontal ray from the station along azimuth
                    // HorizAngle + AzimutCorr, with X from the sine and Y from the cosine, so the
                    // angle turns from the +Y axis toward +X. For example, an azimuth of π/2 gives
                    // sin = 1 and cos ≈ 0, a ray along +X of length kTPSMaxDistance. Both ends use
                    // the station elevation.
                    Double x1 = StationPos.X + Math.Sin(HorizAngle + AzimutCorr) * Constants.kTPSMaxDistance;
                    Double y1 = StationPos.Y + Math.Cos(HorizAngle + AzimutCorr) * Constants.kTPSMaxDistance;
                    return cad.DrawLine(StationPos.X,
                                        StationPos.Y,
                                        StationPos.Z.Value,
                                        x1,
                                        y1,
                                        StationPos.Z.Value,
                                        iColor,
                                        iLType,
                                        iWidth,
                                        dGlobalLTScale,
                                        mode);
                }
                // Standard mode and every mode not tested above draw one straight line from the
                // station to the computed point.
                return cad.DrawLine(StationPos.X, StationPos.Y, StationPos.Z.Value,
                                    PointPos.X, PointPos.Y, PointPos.Z.Value,
                                    iColor, iLType, iWidth, dGlobalLTScale, mode);
            }
            // Deleted records draw nothing but still report success.
            return true;
        }

        /// <summary>
        /// Writes the measurement as DXF line entities, with coordinates formatted in the
        /// document's distance unit. Offset-line records produce three entities and all other
        /// written modes produce one.
        /// </summary>
        public override void DxfOut(StreamWriter sw, CommandLineInvoker docMain, String sDXFFile, bool bDXF3D)
        {
            // Azimuth-from-target records write nothing to the DXF stream.
            if (MeasureMode == TPSMeasureMode.tmmAzimutFromTarget) return;
            // Each entity starts with a header pair taken from the string table, then the base
            // attributes from WriteDxf, then its end points under DXF group codes 10/20/30 for the
            // first point and 11/21/31 for the second.
            WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17089));
            WriteDxf(sw, docMain);
            WriteDxfPair2(sw, "10", FormatDistance(StationPos.X, docMain.LineStore.Settings.DistanceUnit));
            WriteDxfPair2(sw, "20", FormatDistance(StationPos.Y, docMain.LineStore.Settings.DistanceUnit));
            // The elevation group is written only when Z is known and a 3D export was requested;
            // otherwise the 30 group is left out.
            if (StationPos.Z.IsValue)
                if (bDXF3D) WriteDxfPair2(sw, "30", FormatDistance(StationPos.Z.Value, docMain.LineStore.Settings.DistanceUnit));
            WriteDxfPair2(sw, "11", FormatDistance(PointPos.X, docMain.LineStore.Settings.DistanceUnit));
            WriteDxfPair2(sw, "21", FormatDistance(PointPos.Y, docMain.LineStore.Settings.DistanceUnit));
            if (PointPos.Z.IsValue)
                if (bDXF3D) WriteDxfPair2(sw, "31", FormatDistance(PointPos.Z.Value, docMain.LineStore.Settings.DistanceUnit));
            // Offset-line records add two entities after the station-to-point line: point to
            // PointAux1, and PointAux1 to PointAux2. Each repeats the same header and base
            // attributes.
            if (MeasureMode == TPSMeasureMode.tmmOffsetLine)
            {
                WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17089));
                WriteDxf(sw, docMain);
                WriteDxfPair2(sw, "10", FormatDistance(PointPos.X, docMain.LineStore.Settings.DistanceUnit));
                WriteDxfPair2(sw, "20", FormatDistance(PointPos.Y, docMain.LineStore.Settings.DistanceUnit));
                if (PointPos.Z.IsValue)
                    if (bDXF3D) WriteDxfPair2(sw, "30", FormatDistance(PointPos.Z.Value, docMain.LineStore.Settings.DistanceUnit));
                WriteDxfPair2(sw, "11", FormatDistance(PointAux1.X, docMain.LineStore.Settings.DistanceUnit));
                WriteDxfPair2(sw, "21", FormatDistance(PointAux1.Y, docMain.LineStore.Settings.DistanceUnit));
                if (PointAux1.Z.IsValue)
                    if (bDXF3D) WriteDxfPair2(sw, "31", FormatDistance(PointAux1.Z.Value, docMain.LineStore.Settings.DistanceUnit));
                WriteDxfPair2(sw, StringTable.GetString2(467), StringTable.GetString2(17089));
                WriteDxf(sw, docMain);
                WriteDxfPair2(sw, "10", FormatDistance(PointAux1.X, docMain.LineStore.Settings.DistanceUnit));
                WriteDxfPair2(sw, "20", FormatDistance(PointAux1.Y, docMain.LineStore.Settings.DistanceUnit));
                if (PointAux1.Z.IsValue)
                    if (bDXF3D) WriteDxfPair2(sw, "30", FormatDistance(PointAux1.Z.Value, docMain.LineStore.Settings.DistanceUnit));
                WriteDxfPair2(sw, "11", FormatDistance(PointAux2.X, docMain.LineStore.Settings.DistanceUnit));
                WriteDxfPair2(sw, "21", FormatDistance(PointAux2.Y, docMain.LineStore.Settings.DistanceUnit));
                if (PointAux2.Z.IsValue)
                    if (bDXF3D) WriteDxfPair2(sw, "31", FormatDistance(PointAux2.Z.Value, docMain.LineStore.Settings.DistanceUnit));
            }
        }

        //------------------------------------------------------------------------------
        // Salva/apre dati di misura da campagna
        //------------------------------------------------------------------------------
        public void Load(RecordFile db, long iPos, UInt16 iVersion)
        {
            // Handle keeps the file position, so a later Save takes the edit branch instead of
            // appending when iPos is not kIDNone. The read order below must mirror the write order
            // in Save field by field.
            Handle = iPos;
            ReadFrom(db); // Base record data
            // The date is stored as raw ticks; Save writes RecordDateTime.Ticks at the same
            // position.
            RecordDateTime = new DateTime(db.ReadLong());

            StationName = db.ReadString();
            StationPos = db.ReadPoint3D();
            StationID = db.ReadUInt();
            InstrumentHeight = db.ReadFloat();

            PointName = db.ReadString();
            PointCode = db.ReadString();
            PointDesc = db.ReadString();
            PointPos = db.ReadPoint3D();
            PointID = db.ReadUInt();
            PrismHeight = db.ReadFloat();

            HorizAngle = db.ReadDouble();
            VertAngle = db.ReadDouble();
            SlopeDist = db.ReadXDouble();
            AzimutCorr = db.ReadDouble();

            Refraction = db.ReadXDouble();

            OffsetDistance = db.ReadDouble();
            OffsetOffset = db.ReadDouble();
            OffsetVertical = db.ReadDouble();
            HorizAngle2 = db.ReadDouble();
            VertAngle2 = db.ReadDouble();
            SlopeDist2 = db.ReadDouble();
            PointAux1 = db.ReadPoint3D();
            PointAux2 = db.ReadPoint3D();

            // Enums come back from 16-bit shorts, matching the Int16 casts in Save.
            MeasureMode = (TPSMeasureMode)db.ReadShort();
            ReflectorType = (TPSReflectorType)db.ReadShort();
            _State = (MeasureTPSState)db.ReadShort();

            // Trailing groups are read only for newer files, and the nesting makes each threshold
            // require the previous ones. For example, a version at or above kVersPrismInfo but
            // below kVersPrismInfo2 reads model IDs, PrismConstant and PPM. StkPointID and
            // PrismAimMode then keep their previous values, which are 0 and Manual on a freshly
            // constructed record.
            if (iVersion >= Constants.kVersOffset)
            {
                TPSModelID = db.ReadShort();
                TargetModelID = db.ReadShort();

                if (iVersion >= Constants.kVersPrismInfo)
                {
                    PrismConstant = db.ReadFloat();
                    PPM = db.ReadDouble();

                    if (iVersion >= Constants.kVersPrismInfo2)
                    {
                        StkPointID = db.ReadUInt();

                        if (iVersion >= Constants.kVersReflInfo) PrismAimMode = (TPSPrismAimMode)db.ReadShort();
                    }
                }
            }
        }

        /// <summary>
        /// Appends a new record or rewrites an existing one, holding db.SyncRoot for the whole
        /// sequence so no other Save can interleave writes on the same file.
        /// </summary>
        public override void Save(RecordFile db)
        {
            // blocco l'accesso in modifica agli oggetti dell'archivio
            lock (db.SyncRoot)
            {
                bool bNewSt = false;

                // A zero DataFlags takes the file's next counter value; once set, it is kept on
                // later saves.
                if (DataFlags == 0) DataFlags = db.IncrementCounter();

                // controllo se il record e' da inserire in aggiunta o da aggiornare...
                if (Handle == Constants.kIDNone)
                {
                    // Marco il record come nuovo inserimento...
                    Handle = db.AppendRecord(FieldbookBase.kTABLE_CODE, kRECORD_CODE, Constants.kLEN_RECORD);
                    // se la data di registrazione e' nulla la imposto con quella corrente
                    if (RecordDateTime.Ticks == 0) RecordDateTime = DateTime.Now.ToUniversalTime();
                    // A non-positive handle from AppendRecord means the append failed. Nothing is
                    // written and Handle keeps that returned value. For an existing record,
                    // TryBeginEdit decides instead, and the stored date is left untouched.
                    bNewSt = Handle > 0;
                }
                else bNewSt = db.TryBeginEdit(Handle); // aggiorno il posizionatore sul file di archivio

                // se il posizionatore e' OK, aggiorno il record
                if (bNewSt)
                {
                    // salvo la classe base...
                    WriteTo(db);
                    // Altri dati necessari per i records
                    db.Write(RecordDateTime.Ticks);

                    db.WriteString(StationName);
                    db.Write(StationPos);
                    db.Write(StationID);
                    db.Write(InstrumentHeight);

                    db.WriteString(PointName);
                    db.WriteString(PointCode);
                    db.WriteString(PointDesc);
                    db.Write(PointPos);
                    db.Write(PointID);
                    db.Write(PrismHeight);

                    db.Write(HorizAngle);
                    db.Write(VertAngle);
                    db.Write(SlopeDist);
                    db.Write(AzimutCorr);

                    db.Write(Refraction);

                    db.Write(OffsetDistance);
                    db.Write(OffsetOffset);
                    db.Write(OffsetVertical);
                    db.Write(HorizAngle2);
                    db.Write(VertAngle2);
                    db.Write(SlopeDist2);
                    db.Write(PointAux1);
                    db.Write(PointAux2);

                    // State returns _State, so the three shorts here line up with the three
                    // ReadShort calls in Load.
                    db.Write((Int16)MeasureMode);
                    db.Write((Int16)ReflectorType);
                    db.Write((Int16)State);

                    // Save always writes the newest layout, including the fields that Load reads
                    // only for newer versions. A file saved here therefore carries all of them.
                    db.Write(TPSModelID);
                    db.Write(TargetModelID);
                    db.Write(PrismConstant);
                    db.Write(PPM);
                    db.Write(StkPointID);
                    db.Write((Int16)PrismAimMode);

                    // forzo la scrittura su file di tutti i buffer in queue
                    db.CommitRecord();
                }
            }
        }

        //------------------------------------------------------------------------------
        // Serializzazione
        //------------------------------------------------------------------------------
        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void readObject(ObjectInputStream s)
        {
            // Java serialization hook, exported by name through Java.Interop. It reads fields in
            // exactly the order writeObject writes them. The stream has no version gate, unlike
            // Load, so adding a field means changing both methods together.
            StationName = s.ReadUTF();
            // Each point takes four items: X, Y, the Z value, then its IsValue flag.
            StationPos.X = s.ReadDouble();
            StationPos.Y = s.ReadDouble();
            StationPos.Z.Value = s.ReadDouble();
            StationPos.Z.IsValue = s.ReadBoolean();
            // Unsigned IDs travel as Java ints. In C#'s default unchecked context the cast keeps
            // the 32-bit pattern, so 4294967295 is written as -1 and read back as 4294967295.
            StationID = (uint)s.ReadInt();
            InstrumentHeight = s.ReadFloat();

            PointName = s.ReadUTF();
            PointCode = s.ReadUTF();
            PointDesc = s.ReadUTF();
            PointPos.X = s.ReadDouble();
            PointPos.Y = s.ReadDouble();
            PointPos.Z.Value = s.ReadDouble();
            PointPos.Z.IsValue = s.ReadBoolean();
            PointID = (uint)s.ReadInt();
            PrismHeight = s.ReadFloat();

            HorizAngle = s.ReadDouble();
            VertAngle = s.ReadDouble();
            SlopeDist.Value = s.ReadDouble();
            SlopeDist.IsValue = s.ReadBoolean();
            AzimutCorr = s.ReadDouble();

            Refraction.Value = s.ReadDouble();
            Refraction.IsValue = s.ReadBoolean();

            OffsetDistance = s.ReadDouble();
            OffsetOffset = s.ReadDouble();
            OffsetVertical = s.ReadDouble();
            HorizAngle2 = s.ReadDouble();
            VertAngle2 = s.ReadDouble();
            SlopeDist2 = s.ReadDouble();

            PointAux1.X = s.ReadDouble();
            PointAux1.Y = s.ReadDouble();
            PointAux1.Z.Value = s.ReadDouble();
            PointAux1.Z.IsValue = s.ReadBoolean();
            PointAux2.X = s.ReadDouble();
            PointAux2.Y = s.ReadDouble();
            PointAux2.Z.Value = s.ReadDouble();
            PointAux2.Z.IsValue = s.ReadBoolean();

            // The enum and model fields follow as shorts in the same order writeObject emits them.
            MeasureMode = (TPSMeasureMode)s.ReadShort();
            ReflectorType = (TPSReflectorType)s.ReadShort();
            _State = (MeasureTPSState)s.ReadShort();
            TPSModelID = s.ReadShort();
            TargetModelID = s.ReadShort();
            PrismConstant = s.ReadFloat();
            PPM = s.ReadDouble();
            StkPointID = (uint)s.ReadInt();
            PrismAimMode = (TPSPrismAimMode)s.ReadShort();
        }

        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void writeObject(ObjectOutputStream s)
        {
            // Writes the Java stream in the order readObject expects. Points go as X, Y, Z value
            // and Z flag, and enums are narrowed to short.
            s.WriteUTF(StationName);
            s.WriteDouble(StationPos.X);
            s.WriteDouble(StationPos.Y);
            s.WriteDouble(StationPos.Z.Value);
            s.WriteBoolean(StationPos.Z.IsValue);
            // The uint-to-int casts here pair with the (uint) casts in readObject.
            s.WriteInt((int)StationID);
            s.WriteFloat(InstrumentHeight);
            s.WriteUTF(PointName);
            s.WriteUTF(PointCode);
            s.WriteUTF(PointDesc);
            s.WriteDouble(PointPos.X);
            s.WriteDouble(PointPos.Y);
            s.WriteDouble(PointPos.Z.Value);
            s.WriteBoolean(PointPos.Z.IsValue);
            s.WriteInt((int)PointID);
            s.WriteFloat(PrismHeight);
            s.WriteDouble(HorizAngle);
            s.WriteDouble(VertAngle);
            s.WriteDouble(SlopeDist.Value);
            s.WriteBoolean(SlopeDist.IsValue);

            s.WriteDouble(AzimutCorr);

            s.WriteDouble(Refraction.Value);
            s.WriteBoolean(Refraction.IsValue);
            s.WriteDouble(OffsetDistance);
            s.WriteDouble(OffsetOffset);
            s.WriteDouble(OffsetVertical);
            s.WriteDouble(HorizAngle2);
            s.WriteDouble(VertAngle2);
            s.WriteDouble(SlopeDist2);
            s.WriteDouble(PointAux1.X);
            s.WriteDouble(PointAux1.Y);
            s.WriteDouble(PointAux1.Z.Value);
            s.WriteBoolean(PointAux1.Z.IsValue);
            s.WriteDouble(PointAux2.X);
            s.WriteDouble(PointAux2.Y);
            s.WriteDouble(PointAux2.Z.Value);
            s.WriteBoolean(PointAux2.Z.IsValue);
            s.WriteShort((short)MeasureMode);
            s.WriteShort((short)ReflectorType);
            s.WriteShort((short)_State);
            s.WriteShort(TPSModelID);
            s.WriteShort(TargetModelID);
            s.WriteFloat(PrismConstant);
            s.WriteDouble(PPM);
            s.WriteInt((int)StkPointID);
            s.WriteShort((short)PrismAimMode);
        }

        /// <summary>
        /// Only calls Save in the code shown; it has no other effect here.
        /// </summary>
        public void SaveWithSound(RecordFile db)
        {
            Save(db);
        }

        /// <summary>
        /// Deleted is the mtsDELETED bit of _State. For example, with _State = mtsBACKSIGHT,
        /// setting Deleted = true gives mtsBACKSIGHT | mtsDELETED, and Backsight still reads true.
        /// Setting it false clears only that bit.
        /// </summary>
        public override bool Deleted
        {
            get
            {
                return (_State & MeasureTPSState.mtsDELETED) == MeasureTPSState.mtsDELETED;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsDELETED; else _State &= ~MeasureTPSState.mtsDELETED;
            }
        }

        /// <summary>
        /// Backsight is the mtsBACKSIGHT bit, set and cleared without touching other flags.
        /// GetMeasureType treats it like UseForTPSSetup.
        /// </summary>
        public bool Backsight
        {
            get
            {
                return (_State & MeasureTPSState.mtsBACKSIGHT) == MeasureTPSState.mtsBACKSIGHT;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsBACKSIGHT; else _State &= ~MeasureTPSState.mtsBACKSIGHT;
            }
        }

        /// <summary>
        /// UseForTPSSetup is the mtsUSEFORTPSSETUP bit. GetMeasureType gives it the same label as a
        /// backsight.
        /// </summary>
        public bool UseForTPSSetup
        {
            get
            {
                return (_State & MeasureTPSState.mtsUSEFORTPSSETUP) == MeasureTPSState.mtsUSEFORTPSSETUP;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsUSEFORTPSSETUP; else _State &= ~MeasureTPSState.mtsUSEFORTPSSETUP;
            }
        }

        /// <summary>
        /// LineworkFirstPoint and LineworkPoint are independent bits, so both can be true at once.
        /// </summary>
        public bool LineworkFirstPoint
        {
            get
            {
                return (_State & MeasureTPSState.mtsLINEWORKFIRSTPOINT) == MeasureTPSState.mtsLINEWORKFIRSTPOINT;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsLINEWORKFIRSTPOINT; else _State &= ~MeasureTPSState.mtsLINEWORKFIRSTPOINT;
            }
        }

        public bool LineworkPoint
        {
            get
            {
                return (_State & MeasureTPSState.mtsLINEWORKPOINT) == MeasureTPSState.mtsLINEWORKPOINT;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsLINEWORKPOINT; else _State &= ~MeasureTPSState.mtsLINEWORKPOINT;
            }
        }

        /// <summary>
        /// FreeStationError, FreeStationUseH and FreeStationUseV are separate bits. GetMeasureType
        /// tests the combined mtsFREESTATIONEHV mask, not these single bits.
        /// </summary>
        public bool FreeStationError
        {
            get
            {
                return (_State & MeasureTPSState.mtsFREESTATIONERR) == MeasureTPSState.mtsFREESTATIONERR;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsFREESTATIONERR; else _State &= ~MeasureTPSState.mtsFREESTATIONERR;
            }
        }

        public bool FreeStationUseH
        {
            get
            {
                return (_State & MeasureTPSState.mtsFREESTATIONEH) == MeasureTPSState.mtsFREESTATIONEH;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsFREESTATIONEH; else _State &= ~MeasureTPSState.mtsFREESTATIONEH;
            }
        }

        public bool FreeStationUseV
        {
            get
            {
                return (_State & MeasureTPSState.mtsFREESTATIONEV) == MeasureTPSState.mtsFREESTATIONEV;
            }
            set
            {
                if (value) _State |= MeasureTPSState.mtsFREESTATIONEV; else _State &= ~MeasureTPSState.mtsFREESTATIONEV;
            }
        }
        /// <summary>
        /// Read-only view of the flag set. Outside code changes it through the boolean properties,
        /// Assign, Load or readObject.
        /// </summary>
        public MeasureTPSState State
        {
            get
            {
                return _State;
            }
        }

        //****************************************************************************
        //
        //                            PUBLIC METHODS
        //
        //****************************************************************************

        // Ricalcola le coordinate del punto, dopo adeguamento della misura per allineamento con prisma selezionato
        public bool CalcCoordinate(XDouble dAverageElev, XDouble dScaleFactor)
        {
            // Maps MeasureMode onto the calculator's mode. tmmOffsetAngleCorner and any other
            // unmapped mode use Standard, and offset-angle-corner is handled after the call.
            TPSCalcMode iMode;
            if (MeasureMode == TPSMeasureMode.tmmOffsetLine) iMode = TPSCalcMode.CalcOffsetLine;
            else if (MeasureMode == TPSMeasureMode.tmmOffsetOffset) iMode = TPSCalcMode.CalcOffsetOffset;
            else if (MeasureMode == TPSMeasureMode.tmmOffsetMeasSegment) iMode = TPSCalcMode.CalcOffsetMeas;
            else iMode = TPSCalcMode.Standard;
            // C# requires ComputeCurvePoint to assign all three out points before it returns
            // normally, so PointPos, PointAux1 and PointAux2 are overwritten even when it returns
            // false. OffsetDistance is passed in three argument positions.
            bool bRet = TraverseCalculator.ComputeCurvePoint(iMode, StationPos, InstrumentHeight, PrismHeight, HorizAngle, AzimutCorr, VertAngle, SlopeDist.Value,
                                     OffsetDistance, OffsetDistance, OffsetDistance, OffsetOffset, OffsetVertical,
                                     false, dAverageElev, dScaleFactor, Refraction, out PointPos, out PointAux1, out PointAux2);
            // Offset-angle-corner results keep only planimetric coordinates: the computed
            // elevation is dropped and marked unknown.
            if (MeasureMode == TPSMeasureMode.tmmOffsetAngleCorner)
            {
                PointPos.Z.IsValue = false;
                PointPos.Z.Value = 0;
            }
            return bRet;
        }

        //------------------------------------------------------------------------------
        // Estrae le nuove misure dagli eventuali valori di offset
        //------------------------------------------------------------------------------
        public void CalcNewMeasureFromOffset(out Double dHA, out Double dVA, out XDouble dSD, out Double dHP)
        {
            // prepara valori ritornati
            dHA = HorizAngle;
            // Each output starts as the stored reading and changes only in the branches below, so
            // modes not listed return the stored measure unchanged.
            dVA = VertAngle;
            dSD = SlopeDist;
            dHP = PrismHeight;
            // azzera se possibile
            if (MeasureMode == TPSMeasureMode.tmmOffsetLine)
            {
                dHA = OffsetDistance;
            }
            else if (MeasureMode == TPSMeasureMode.tmmOffsetOffset)
            {
                dVA = OffsetDistance;
                // The slope distance can be rebuilt only when both elevations are known; otherwise
                // the stored SlopeDist is returned.
                if (StationPos.Z.IsValue && PointPos.Z.IsValue)
                {
                    dSD.IsValue = true;
                    // Measures from the instrument axis (station Z plus InstrumentHeight) straight
                    // to the point's Z, with no prism height added.
                    dSD.Value = Maths.Distance3D(StationPos.X, StationPos.Y, StationPos.Z.Value + InstrumentHeight, PointPos.X, PointPos.Y, PointPos.Z.Value);
                    // The distance above already ends at the point itself, so a zero prism height
                    // keeps the rebuilt reading consistent.
                    dHP = 0;    // Reimposta l'altezza prisma
                }
            }
            else if (MeasureMode == TPSMeasureMode.tmmOffsetMeasSegment)
            {
                Double dVX, dVY, dVZ, dModulo, dModulo2D;
                // Unit direction from the station to the computed point, used only for its plan
                // azimuth.
                Maths.Versore(StationPos, PointPos, out dVX, out dVY, out dVZ, out dModulo, out dModulo2D);
                // Converts the station-to-point azimuth back into a circle reading by removing
                // AzimutCorr, then normalises it in radians. For example, an azimuth of 0.3 with
                // AzimutCorr 0.5 gives -0.2 before AdjustAngle wraps it.
                dHA = Maths.AdjustAngle(Maths.Versore2Azimut(dVX, dVY) - AzimutCorr, AngleType.atRadians);
                if (StationPos.Z.IsValue && PointPos.Z.IsValue)
                { // if Z points are present works the V angle calc
                    dSD.IsValue = true;
                    // Distance from the instrument axis to the prism, that is PointPos Z plus
                    // PrismHeight. Here the prism height stays in the returned dHP, unlike the
                    // offset-offset branch.
                    dSD.Value = Maths.Distance3D(StationPos.X, StationPos.Y, StationPos.Z.Value + InstrumentHeight, PointPos.X, PointPos.Y, PointPos.Z.Value + PrismHeight);
                    // if distance is not zero I can try to eval the V angle
                    if (dSD.Value > Constants.kTPSMillimeter)
                    {
                        // The height difference is one component of the 3D distance, so |dVD /
                        // dSD| stays within 1 and Math.Asin gets a valid argument, apart from
                        // rounding.
                        Double dVD = (PointPos.Z.Value + PrismHeight) - (StationPos.Z.Value + InstrumentHeight);
                        // The vertical angle is taken from kTopographicVerticalZero. A level sight
                        // (dVD = 0) returns exactly that constant, and a rise of 1 over a distance
                        // of 2 subtracts asin(0.5) ≈ 0.5236. Distances at or below kTPSMillimeter
                        // keep the stored angle, which avoids dividing by a near-zero value.
                        dVA = TPSUtilities.kTopographicVerticalZero - Math.Asin(dVD / dSD.Value);
                    }
                }
            }
        }

        //-------------------------------------------
        //  Estrazione testo rappresentazione mira
        //-------------------------------------------
        public string GetTargetType(bool bShort = false)
        {
            // Reads a localised string array; the indices below are fixed positions within it.
            string[] lsMode = LanguageManager.LoadStrings(Language.izLS040); // letto da risorsa stringhe
            string sRet = "";
            // For prism reflectors, TargetModelID is reinterpreted as a TPSPrismType, and the
            // description comes from TPSUtilities.GetPrismDesc.
            if ((ReflectorType == TPSReflectorType.Prism) || (ReflectorType == TPSReflectorType.rtPrismFree))
                sRet = TPSUtilities.GetPrismDesc((TPSPrismType)TargetModelID, PrismConstant, false, bShort);
            else if (ReflectorType == TPSReflectorType.rtSmartTarget)
            {
                // Smart-target and compact reflectors use fixed entries. The long form appends " |
                // ", the prism constant formatted with "G" and Common.nfs.nfi, and "mm", so a
                // constant of 0 ends in "| 0mm".
                if (bShort) sRet = lsMode[8];
                else sRet = lsMode[7] + " | " + PrismConstant.ToString("G", Common.nfs.nfi) + "mm";
            }
            else if (ReflectorType == TPSReflectorType.rtReflectorCompact)
            {
                if (bShort) sRet = lsMode[44];
                else sRet = lsMode[43] + " | " + PrismConstant.ToString("G", Common.nfs.nfi) + "mm";
            }
            // Any other reflector type returns the empty string.
            return sRet;
        }

        /// <summary>
        /// Chooses a label by priority: every bit of mtsFREESTATIONEHV set comes first, then
        /// backsight or setup use, then a non-zero StkPointID, then the default entry. A record
        /// flagged as both free station and backsight therefore gets the free-station label.
        /// </summary>
        public string GetMeasureType()
        {
            string[] lsMode = LanguageManager.LoadStrings(Language.izLS055); // letto da risorsa stringhe
            string sRet = "";
            // verifico se si tratta di una nuova stazione o di un backsight
            if ((_State & MeasureTPSState.mtsFREESTATIONEHV) == MeasureTPSState.mtsFREESTATIONEHV)
                sRet = lsMode[0];
            else if ((_State & MeasureTPSState.mtsBACKSIGHT) == MeasureTPSState.mtsBACKSIGHT ||
                     (_State & MeasureTPSState.mtsUSEFORTPSSETUP) == MeasureTPSState.mtsUSEFORTPSSETUP)
                sRet = lsMode[1];
            else if (StkPointID > 0)
                sRet = lsMode[4];
            else sRet = lsMode[2];
            return sRet;
        }
    }
}
