/*
 * Holds one cut-and-fill volume calculation as a document record: the computed cut and fill
 * volumes, 2D and 3D areas, reference elevation or point, correction factors and the triangles
 * that the results were computed from. The scalar results are read from and written to a
 * RecordFile by Load and Save, which must keep the same field order, while the triangles live in
 * an EntityCollection that the Regen methods, RemoveItem, Delete and CalcElevByPosition all work
 * through. ClearAll resets every field to its default, and the constructor relies on it after
 * creating the triangle collection. Static helpers read lists of named cut factors and specific
 * weights from an XML asset chosen by the app language.
 */
namespace XPAD.Surfaces
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using XPAD.Document;
    using MIRITIA.Core;
    using Surveying;

    /// <summary>
    /// Volume calculation
    /// </summary>
    public class TVolume : CadRecord
    {
        #region Public fields

        /// <summary>List of triangles</summary>
        public EntityCollection Triangles;

        /// <summary>Volume calculation mode</summary>
        public TVolumeCalculationMode Mode;

        /// <summary>Cut Volume</summary>
        public double VolumeCut;

        /// <summary>Fill Volume</summary>
        public double VolumeFill;

        /// <summary>Overall area, in 2D</summary>
        public double Area2D;

        /// <summary>Cut area, in 2D</summary>
        public double Area2DCut;

        /// <summary>Fill area, in 2D</summary>
        public double Area2DFill;

        /// <summary>Overall area, in 3D</summary>
        public double Area3D;

        /// <summary>Cut area, in 3D</summary>
        public double Area3DCut;

        /// <summary>Fill area, in 3D</summary>
        public double Area3DFill;

        /// <summary>Reference elevation, used by some calculation methods</summary>
        public double ReferenceElevation;

        /// <summary>Reference point, if a point is being used as a reference elevation</summary>
        public string ReferencePoint;

        /// <summary>First volume is calculated on this surface</summary>
        public uint ReferenceSurface;

        /// <summary>Te - Tt will be adjusted to volume cut/fill</summary>
        public bool AutoAdjust;

        /// <summary>Reference point ID, if the reference point is still in memory. 0 if unknown</summary>
        public uint ReferencePointID;

        /// <summary>Correction factor, applied when volume is displayed</summary>
        public float CutFactor;

        /// <summary>Correction factor, applied when volume is displayed</summary>
        public float FillFactor;

        /// <summary>Specific weight of the material</summary>
        public float SpecificWeight;

        #endregion Public fields

        #region Constructors

        /// <summary>Creates a new calculation for volumes</summary>
        /// <param name="doc">Document that contains this calculation</param>
        /// <param name="sName">Calculation name</param>
        public TVolume(CommandLineInvoker doc, string sName)
            : base(doc, sName, SubDocumentType.dtVolume)
        {
            // The collection must exist before ClearAll runs, because ClearAll calls
            // ClearVolumeTriangles, which clears Triangles; swapping these two lines would throw a
            // NullReferenceException.
            this.Triangles = new EntityCollection();
            this.ClearAll();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>Clears all the data about the calculation</summary>
        public override void ClearAll()
        {
            // Resets the base record state first, then empties the triangles and returns every
            // result, reference and factor to its default.
            base.ClearAll();
            this.ClearVolumeTriangles();
            // The default mode is not fixed here but comes from an integer resource, cast through
            // short to the enum.
            this.Mode = (TVolumeCalculationMode)(short)ResourceIds.GetInt(257809);
            this.VolumeCut = 0;
            this.VolumeFill = 0;
            this.Area2D = 0;
            this.Area2DCut = 0;
            this.Area2DFill = 0;
            this.Area3D = 0;
            this.Area3DCut = 0;
            this.Area3DFill = 0;
            this.ReferenceElevation = 0;
            this.ReferencePoint = "";
            this.ReferencePointID = 0;
            // Factors of 1 make VolumeCut2 and VolumeFill2 return the raw volumes unchanged.
            this.CutFactor = 1;
            this.FillFactor = 1;
            this.SpecificWeight = 1;
            this.ReferenceSurface = 0;
            this.AutoAdjust = false;
        }

        /// <summary>Clears all the volume triangles</summary>
        public void ClearVolumeTriangles()
        {
            // Only the in-memory collection is emptied; triangle records already stored in a file
            // are removed by Delete, not here.
            this.Triangles.Clear();
        }

        /// <summary>Loads the data about this calculation from database</summary>
        /// <param name="db">Input database</param>
        /// <param name="iPos">Start position of the data inside the database</param>
        /// <param name="iVersion">File format version number</param>
        public override void Load(RecordFile db, System.Int64 iPos, System.UInt16 iVersion)
        {
            base.Load(db, iPos, iVersion);
            // Fields from Mode onward are read in exactly the order Save writes them, so adding or
            // moving a field needs the same change in both methods.
            this.Mode = (TVolumeCalculationMode)db.ReadShort();
            this.VolumeCut = db.ReadDouble();
            this.VolumeFill = db.ReadDouble();
            this.Area2D = db.ReadDouble();
            this.Area2DCut = db.ReadDouble();
            this.Area2DFill = db.ReadDouble();
            this.Area3D = db.ReadDouble();
            this.Area3DCut = db.ReadDouble();
            this.Area3DFill = db.ReadDouble();
            this.ReferenceElevation = db.ReadDouble();
            this.ReferencePoint = db.ReadString();
            this.ReferencePointID = db.ReadUInt();
            this.CutFactor = db.ReadFloat();
            this.FillFactor = db.ReadFloat();
            this.SpecificWeight = db.ReadFloat();
            // Older formats stop after SpecificWeight: below version 101, ReferenceSurface and
            // AutoAdjust are not read and keep their current values (0 and false after ClearAll);
            // version 101 adds ReferenceSurface, and 102 adds AutoAdjust.
            if (iVersion >= 101)
            {
                this.ReferenceSurface = (uint)db.ReadUInt();
                if (iVersion >= 102)
                {
                    this.AutoAdjust = db.ReadBool();
                }
            }
        }

        /// <summary>Saves the data about this calculation into database</summary>
        /// <param name="db">Input database</param>
        public override void Save(RecordFile db)
        {
            // Locking the file's SyncRoot keeps the append or edit and the writes that follow from
            // interleaving with other writers of the same RecordFile.
            object lockObject = db.SyncRoot;
            lock
            (lockObject)
            {
                bool bNewData = false;
                // When Offset equals the resource-provided value, the record is treated as not yet
                // stored: it gets a record id from the file counter if it has none (RecordId 0),
                // then a new record is appended and its offset kept.
                if (Offset == ResourceIds.GetInt(257925))
                {
                    if (RecordId == 0)
                    {
                        this.RecordId = db.IncrementCounter();
                    }

                    this.Offset = db.AppendRecord((short)ResourceIds.GetInt(257929), (ushort)ResourceIds.GetInt(257933), (uint)ResourceIds.GetInt(257937));
                    // Writing goes ahead only if the returned offset is greater than another
                    // resource-provided value.
                    bNewData = Offset > ResourceIds.GetInt(257941);
                }
                else
                {
                    // An already stored record is rewritten in place only if the file agrees to
                    // open it for editing at Offset.
                    bNewData = db.TryBeginEdit(Offset);
                }

                if (bNewData)
                {
                    /// Actually NEW DATA
                    db.Write(RecordId);
                    // SubType, Label and IsSelected are written before the volume fields; Save
                    // always writes the newest layout, including ReferenceSurface and AutoAdjust.
                    db.Write((short)SubType);
                    db.WriteString(Label);
                    db.Write(IsSelected);
                    db.Write((short)Mode);
                    db.Write(VolumeCut);
                    db.Write(VolumeFill);
                    db.Write(Area2D);
                    db.Write(Area2DCut);
                    db.Write(Area2DFill);
                    db.Write(Area3D);
                    db.Write(Area3DCut);
                    db.Write(Area3DFill);
                    db.Write(ReferenceElevation);
                    db.WriteString(ReferencePoint);
                    db.Write(ReferencePointID);
                    db.Write(CutFactor);
                    db.Write(FillFactor);
                    db.Write(SpecificWeight);
                    db.Write(ReferenceSurface);
                    db.Write(AutoAdjust);
                    // The record is committed only after every field is written, and only on the
                    // path where writing began.
                    db.CommitRecord();
                }
            }
        }

        /// <summary><see cref="CadRecord.Regen"/></summary>
        public override void Regen(MIRITIA.Cad.XCAD cad, List<CadEntity> lstDisplayList)
        {
            // Drawing a volume means drawing its triangles; the owning document is passed so the
            // collection can resolve what it needs.
            this.Triangles.Regen(OwnerDocument, cad, lstDisplayList);
        }

        /// <summary><see cref="CadRecord.RegenGoogleMap"/></summary>
        public override void RegenGoogleMap(Android.Gms.Maps.GoogleMap map, ref Android.Gms.Maps.Model.LatLngBounds.Builder bounds)
        {
            // Each triangle is added to the Google map, and the bounds builder is passed by
            // reference so it can be extended to cover them.
            this.Triangles.RegenGoogleMap(OwnerDocument, map, ref bounds);
        }

        /// <summary><see cref="CadRecord.RegenGL3DViewer"/></summary>
        public override void RegenGL3DViewer(MIRITIA.Cad.GL3DRenderer renderer, List<MIRITIA.Cad.GLBasicEntity> lstEntities)
        {
            // For the 3D viewer the triangles are built with their elevations.
            Triangles.Regen3DViewerElevation(this.OwnerDocument, renderer, lstEntities);
        }

        /// <summary><see cref="CadRecord.RegenOsmMap"/></summary>
        public override void RegenOsmMap(MIRITIA.GMaps.OsmMapViewer map)
        {
            // Same delegation to the triangle collection, here for the OSM map viewer.
            this.Triangles.RegenOsmMap(this.OwnerDocument, map);
        }

        /// <summary><see cref="CadRecord.RemoveItem"/></summary>
        public override bool RemoveItem(CadEntity data)
        {
            // Removal is tried only among the triangles, and their result is returned as the
            // result for this record.
            return this.Triangles.RemoveItem(data);
        }

        /// <summary><see cref="CadRecord.Delete"/></summary>
        public override void Delete(RecordFile db)
        {
            // AutoReopen stays on while the triangle records are deleted and is turned off before
            // this record's own data is removed.
            db.AutoReopen = true;

            // Any exception, including an InvalidCastException from an entry that is not a
            // TVolumeTriangle, ends the loop and is discarded, so AutoReopen is still reset and
            // base.Delete still runs.
            try
            {
                for (int i = 0; i < this.Triangles.Count; i++)
                {
                    TVolumeTriangle v = (TVolumeTriangle)this.Triangles[i];
                    v.Delete(db);
                }
            }
            catch
            {
            }

            db.AutoReopen = false;
            base.Delete(db);
        }

        #endregion Public Methods

        #region Public properties

        /// <summary>Cut volume, considering also the CutFactor</summary>
        public double VolumeCut2
        {
            // Applies the correction factor; for example, VolumeCut 100 with CutFactor 1.2 gives
            // 120, while a factor of exactly 1 returns VolumeCut as it is.
            get { return (CutFactor != 1.0 ? VolumeCut * CutFactor : VolumeCut); }
        }

        /// <summary>Fill volume, considering also the FillFactor</summary>
        public double VolumeFill2
        {
            // Same rule for fill: VolumeFill 50 with FillFactor 0.9 gives 45.
            get { return (FillFactor != 1.0 ? VolumeFill * FillFactor : VolumeFill); }
        }

        #endregion Public properties

        #region Public Static Methods

        /// <summary>Loads cut factors from XML file, stored in assets</summary>
        /// <param name="context">Application context</param>
        /// <returns>ArrayList with cut factors</returns>
        public static System.Collections.ArrayList LoadCutFactors(Android.Content.Context context)
        {
            System.Collections.ArrayList res = new System.Collections.ArrayList();

            // Italian, English and German get a file named with the language suffix, CutFactors_
            // plus the suffix plus .xml; every other language uses CutFactors.xml.
            string sFileName = "CutFactors.xml";
            if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ITALIAN ||
                MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ENGLISH ||
                MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_GERMAN)
            {
                sFileName = "CutFactors_" + MainActivity.AppActivity.AppSettings.LanguageSuffix + ".xml";
            }

            // If the chosen file is not listed among the assets, nothing is read and an empty list
            // is returned.
            if (context.Assets.List("").Contains(sFileName))
            {
                System.IO.StreamReader file = new System.IO.StreamReader(context.Assets.Open("Data/" + sFileName));
                XmlDocument xmldocLock = new XmlDocument();
                // With no resolver set, the XML loader fetches no external DTDs or entities.
                xmldocLock.XmlResolver = null;
                xmldocLock.Load(file);
                TCutFactor sCutFactor;
                XmlNode node;
                // Every CUTFACTOR element anywhere in the document becomes one TCutFactor, in
                // document order; an element lacking NAME or VALUE makes GetNamedItem return null
                // and the Value access throw.
                XmlNodeList nodes = xmldocLock.GetElementsByTagName("CUTFACTOR");
                for (int i = 0; i < nodes.Count; i++)
                {
                    node = nodes.Item(i);
                    sCutFactor = new TCutFactor();
                    sCutFactor.Name = node.Attributes.GetNamedItem("NAME").Value;
                    // The text of VALUE goes through the library's StringToDouble helper rather
                    // than double.Parse.
                    sCutFactor.Value = MIRITIA.Core.Common.StringToDouble(node.Attributes.GetNamedItem("VALUE").Value);
                    int lAdd = res.Add(sCutFactor);
                }

                file.Close();
            }

            return res;
        }

        /// <summary>Loads specific weights from XML file, stored in assets</summary>
        /// <param name="context">Application context</param>
        /// <returns>ArrayList with specific weights</returns>
        public static System.Collections.ArrayList LoadSpecificWeights(Android.Content.Context context)
        {
            System.Collections.ArrayList res = new System.Collections.ArrayList();

            // Specific weights come from the same language-dependent CutFactors asset file, using
            // its SPECIFICWEIGHT elements.
            string sFileName = "CutFactors.xml";
            if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ITALIAN ||
                MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ENGLISH ||
                MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_GERMAN)
            {
                sFileName = "CutFactors_" + MainActivity.AppActivity.AppSettings.LanguageSuffix + ".xml";
            }

            if (context.Assets.List("").Contains(sFileName))
            {
                System.IO.StreamReader file = new System.IO.StreamReader(context.Assets.Open("Data/" + sFileName));
                XmlDocument xmldocLock = new XmlDocument();
                xmldocLock.XmlResolver = null;
                xmldocLock.Load(file);
                TSpecificWeight sSpecificWeight;
                XmlNode node;
                // Each SPECIFICWEIGHT element needs NAME and VALUE attributes and yields one
                // TSpecificWeight, in document order.
                XmlNodeList nodes = xmldocLock.GetElementsByTagName("SPECIFICWEIGHT");
                for (int i = 0; i < nodes.Count; i++)
                {
                    node = nodes.Item(i);
                    sSpecificWeight = new TSpecificWeight();
                    sSpecificWeight.Name = node.Attributes.GetNamedItem("NAME").Value;
                    sSpecificWeight.Value = MIRITIA.Core.Common.StringToDouble(node.Attributes.GetNamedItem("VALUE").Value);
                    int lAdd = res.Add(sSpecificWeight);
                }

                // The reader is closed only on this path; when the asset is missing no reader is
                // ever opened.
                file.Close();
            }

            return res;
        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary><see cref="CadRecord.UpdateTopoEntities"/></summary>
        public override void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
        {
        }

        /// <summary>Calculates the elevation for the specified X and Y position</summary>
        /// <param name="pPoint">Point</param>
        /// <param name="dZ">Returned elevation, can be 0 if X and Y are out of range</param>
        /// <returns>True if elevation was successfully calculated, false otherwise</returns>
        public bool CalcElevByPosition(MIRITIA.Core.XYZPoint pPoint, out double dZ)
        {
            // Triangles are checked in collection order and the first one containing the point
            // supplies the elevation, so where triangles overlap, the earlier one decides.
            bool res = false;
            // With no triangles, or a point outside all of them, the method returns false and dZ
            // stays 0, which is why the result must be checked rather than dZ.
            dZ = 0;
            TVolumeTriangle t;
            for (int i = 0; i < Triangles.Count; i++)
            {
                t = (TVolumeTriangle)Triangles[i];
                // The point's position is tested against the triangle, and its elevation is then
                // taken on that triangle's plane.
                if (t.PointInTriangle(pPoint))
                {
                    dZ = t.PointElev(pPoint);
                    res = true;
                    break;
                }
            }

            return res;
        }

        #endregion Public Methods
    }
}
