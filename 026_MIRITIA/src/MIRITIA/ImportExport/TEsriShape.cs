/*
 * Moves survey data between ESRI shapefiles and the host program, reading and writing only through
 * caller-supplied delegates. Import opens one .shp file. For a point shapefile that has a matching
 * .dbf and GIS callbacks, it creates a feature named after the file and passes each record's
 * columns as an attribute string; otherwise it hands plain points, polylines and polygons to the
 * callbacks. Export rebuilds a folder named after the target file and fills it with line, polygon
 * and point shapefiles, split by GIS feature. ExportLines runs first so that points used as line
 * vertices are left out of the point files. Both directions report percentages through the
 * OnSetProgressBar event.
 */
using System;
using System.IO;

using Android.Graphics;
using Android.Widget;

using EGIS.ShapeFileLib;
using MIRITIA.Core;

using Path = System.IO.Path;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// Holds one shapefile path, fixed by the constructor; Import and Export both work on that
    /// path, so each file needs its own instance.
    /// </summary>
    public class TEsriShape
    {
        /// <summary>
        /// Three description|pattern pairs, one for each spelling of the extension: .shp, .Shp and
        /// .SHP.
        /// </summary>
        public const String DEFAULT_FILTER = "ESRI Shape file (*.shp)|*.shp|ESRI Shape file (*.shp)|*.Shp|ESRI Shape file (*.shp)|*.SHP";
        /// <summary>
        /// Also used by DeleteUnusedFiles to build the .shp name of an output that ended up empty.
        /// </summary>
        public const String DEFAULT_EXT = ".shp";

        /// <summary>
        /// Separators for the attribute string built in ImportShapeFileWithAttribute:
        /// FIELD_SEPARATOR ends each top-level part, and ATTRIBUTE_SEPARATOR splits an attribute's
        /// leading number from its cell value.
        /// </summary>
        private const char FIELD_SEPARATOR = (char)0x6;
        private const char ATTRIBUTE_SEPARATOR = (char)0x7;
        private const char FEATURE_SEPARATOR = (char)0x8;

        /// <summary>
        /// Full path given to the constructor; Import reads it, and its directory and base name
        /// make up sShapeDir.
        /// </summary>
        private String sFileName;
        /// <summary>
        /// Output folder for Export: the target path without its extension, e.g.
        /// /data/out/survey.shp gives /data/out/survey. Export deletes and recreates it, so
        /// anything already there is lost.
        /// </summary>
        private String sShapeDir;

        /// <summary>
        /// Used only to show the import error toast.
        /// </summary>
        private Android.Content.Context m_context;

        /// <summary>
        /// Progress callback taking a percentage; it stays null until a handler is added, which is
        /// why every call site tests it first.
        /// </summary>
        private UpdateProgressProc m_setProgressBar;
        public event UpdateProgressProc OnSetProgressBar
        {
            add { m_setProgressBar += value; }
            remove { m_setProgressBar -= value; }
        }

        /// <summary>
        /// Column names shared by both directions: CreateFieldDesc writes them as the first four
        /// columns of every point file, and GetDbfFields and GetXPadAttributeValues recognise them
        /// on import, compared in upper case so any letter case matches.
        /// </summary>
        private const String FIELD_XPAD_ATTRIBUTE_POINT_NAME = "PT_NAME";
        private const String FIELD_XPAD_ATTRIBUTE_POINT_CODE = "PT_CODE";
        private const String FIELD_XPAD_ATTRIBUTE_POINT_DESCR = "PT_DESCR";
        private const String FIELD_XPAD_ATTRIBUTE_POINT_HEIGHT = "PT_HEIGHT";

        /// <summary>
        /// The two fixed leading columns of every line and polygon file built by
        /// CreatePolylineFieldDesc.
        /// </summary>
        private const String FIELD_XPAD_ATTRIBUTE_LINE_ID = "LN_ID";
        private const String FIELD_XPAD_ATTRIBUTE_LINE_CODE = "LN_CODE";

        /// <summary>
        /// Stores the context and the path and derives the export folder; no file is touched until
        /// Import or Export is called.
        /// </summary>
        public TEsriShape(Android.Content.Context context, String sShapeFile)
        {
            m_context = context;
            sFileName = sShapeFile;

            sShapeDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sFileName), System.IO.Path.GetFileNameWithoutExtension(sFileName));

            m_setProgressBar = null;
        }

        /// <summary>
        /// Returns true when the shapefile was read without an exception. It returns false when the
        /// file is missing, when any of the point, polyline or 3D polyline callbacks is null, or
        /// when reading throws. The counters are set to zero first and then accumulated by the
        /// import helpers. bSaveGISFeature becomes true only when a GIS feature was created for the
        /// file.
        /// </summary>
        public bool Import(TExternal_AddPoint addPointProc,
                           TExternal_AddPolyLine addPolyLineProc, TExternal_AddPolyLine3D addPolyLine3DProc,
                           TExternal_AddGISFeature AddGISFeatureProc, TExternal_AddGISAttribute AddGISAttributeProc,
                           TExternal_CalculateNEZ CalculateNEZProc, bool bENZData, out int iAdded, out int iIgnored, out int iRenamed,
                           out bool bSaveGISFeature)
        {
            bool bRes = false;
            iAdded = 0;
            iIgnored = 0;
            iRenamed = 0;
            bSaveGISFeature = false;

            if (File.Exists(sFileName))
            {
                if (addPointProc != null && addPolyLineProc != null && addPolyLine3DProc != null)
                {
                    try
                    {
                        ShapeFile sf = new ShapeFile(sFileName);
                        // Only point-type shapefiles can take the attribute path; lines and
                        // polygons always use the plain import, and their DBF columns are not
                        // read.
                        if (sf.ShapeType == ShapeType.Point || sf.ShapeType == ShapeType.PointZ ||
                            sf.ShapeType == ShapeType.MultiPoint || sf.ShapeType == ShapeType.MultiPointZ)
                        {
                            // The .dbf must sit beside the .shp with the same base name, e.g.
                            // roads.shp and roads.dbf.
                            if (File.Exists(Path.ChangeExtension(sFileName, ".dbf")))
                            {
                                if (AddGISFeatureProc != null && AddGISAttributeProc != null)
                                {
                                    // Building RenderSettings for the same file is what gives
                                    // access to its DbfReader.
                                    sf.RenderSettings = new RenderSettings(sFileName, "");
                                    DbfReader dbfr = sf.RenderSettings.DbfReader;

                                    // Prepare the attribute header...
                                    DbfFieldDesc[] fieldDescs = dbfr.DbfRecordHeader.GetFieldDescriptions();
                                    System.Collections.ArrayList fields, fieldsXPad;
                                    // Splits column indices into the recognised PT_* columns and
                                    // the other character, number or logical columns.
                                    GetDbfFields(fieldDescs, out fieldsXPad, out fields);
                                    // If the table has neither kind, for instance only columns of
                                    // other types, no feature is created and the points are
                                    // imported plain.
                                    if (fields.Count > 0 || fieldsXPad.Count > 0)
                                    {
                                        ImportShapeFileWithAttribute(sf, addPointProc, AddGISFeatureProc, AddGISAttributeProc, fields, fieldsXPad, fieldDescs, dbfr, CalculateNEZProc, bENZData, ref iAdded, ref iRenamed, ref bSaveGISFeature);
                                    }
                                    else
                                    {
                                        ImportShapeFile(sf, addPointProc, addPolyLineProc, addPolyLine3DProc, CalculateNEZProc, bENZData, ref iAdded, ref iRenamed);
                                    }
                                }
                                else
                                {
                                    ImportShapeFile(sf, addPointProc, addPolyLineProc, addPolyLine3DProc, CalculateNEZProc, bENZData, ref iAdded, ref iRenamed);
                                }
                            }
                            else
                            {
                                ImportShapeFile(sf, addPointProc, addPolyLineProc, addPolyLine3DProc, CalculateNEZProc, bENZData, ref iAdded, ref iRenamed);
                            }
                        }
                        else
                        {
                            ImportShapeFile(sf, addPointProc, addPolyLineProc, addPolyLine3DProc, CalculateNEZProc, bENZData, ref iAdded, ref iRenamed);
                        }
                        sf.Close();
                        sf.Dispose();
                        bRes = true;
                    }
                    catch (System.Exception exc)
                    {
                        bRes = false;
                        // The error is shown to the user as a toast and the method returns false;
                        // the counters keep whatever was counted before the failure.
                        Core.Toast.MakeText(m_context, "ImpESRIShape - Import" + Common.CRCR + exc.Message, ToastLength.Long).Show();
                    }
                    finally
                    {
                        // Runs on success and failure alike, so the progress bar ends at 100
                        // whenever reading was attempted.
                        if (m_setProgressBar != null)
                            m_setProgressBar(100);
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Walks every record and converts it according to the file's shape type. Point types
        /// become individual points, PolyLine and Polygon become open and closed 2D polylines, and
        /// PolyLineZ and PolygonZ become 3D polylines. Each part of a multi-part record is sent as
        /// its own polyline. Shape types not listed in the switch add nothing but still advance
        /// progress. Only points change iAdded and iRenamed.
        /// </summary>
        private void ImportShapeFile(ShapeFile sf, TExternal_AddPoint addPointProc, TExternal_AddPolyLine addPolyLineProc, TExternal_AddPolyLine3D addPolyLine3DProc, TExternal_CalculateNEZ CalculateNEZProc, bool bENZData, ref int iAdded, ref int iRenamed)
        {
            bool iRen = false;
            int iRec = 0;
            // IntersectionType.None asks for every record, with no spatial filter.
            ShapeFileEnumerator shpEnum = sf.GetShapeFileEnumerator(ShapeFileEnumerator.IntersectionType.None);
            while (shpEnum.MoveNext())
            {
                iRec++;
                iRen = false;

                switch (sf.ShapeType)
                {
                    case ShapeType.Point:
                    case ShapeType.MultiPoint:
                    case ShapeType.MultiPointZ:
                    case ShapeType.PointZ:
                        // Each record holds one or more parts, each an array of points; a single
                        // Point record is one part with one point.
                        System.Collections.ObjectModel.ReadOnlyCollection<PointD[]> aPt = shpEnum.Current;
                        System.Collections.ObjectModel.ReadOnlyCollection<Double[]> pnZ = null;
                        // Z values are fetched only for PointZ, so MultiPointZ points arrive with
                        // Z 0 and no height flag.
                        if (sf.ShapeType == ShapeType.PointZ)
                        {
                            pnZ = shpEnum.GetCurrentZValues();
                        }
                        int ip = 0;

                        foreach (PointD[] p in aPt)
                        {
                            for (int j = 0; j < p.Length; j++)
                            {
                                double X = 0;
                                double Y = 0;
                                double Z = 0;
                                bool bHasHeight = false;

                                if (sf.ShapeType == ShapeType.PointZ)
                                {
                                    // Z is used only when the Z data mirror the XY data part for
                                    // part and point for point; e.g. 1 part of 3 points needs 1 Z
                                    // array of length 3. Otherwise the point keeps Z 0 and is
                                    // marked as having no height.
                                    if (pnZ != null && pnZ.Count == aPt.Count && pnZ[ip].Length == p.Length)
                                    {
                                        Z = (Double)pnZ[ip][j];
                                        bHasHeight = true;
                                    }
                                }

                                // May replace X, Y and Z with projected values; see GetXY.
                                GetXY(CalculateNEZProc, bENZData, p[j].X, p[j].Y, Z, out X, out Y, out Z);

                                // Plain import has no attributes, so name, code, description and
                                // attribute text are empty and the GPS position is zero; the out
                                // flag tells whether the receiver renamed the point.
                                addPointProc("", "", "", "", new XYZPoint(X, Y, Z, bHasHeight), true, new GPSPosition(0, 0, 0), "", false, out iRen);
                                if (iRen) iRenamed++;
                                iAdded++;
                            }
                            // ip tracks the part index so that the next part reads its own Z
                            // array.
                            ip++;
                        }
                        break;

                    case ShapeType.PolyLine:
                        System.Collections.ObjectModel.ReadOnlyCollection<PointD[]> pnts = shpEnum.Current;
                        foreach (PointD[] plines in pnts)
                        {
                            System.Collections.ArrayList x = new System.Collections.ArrayList();
                            System.Collections.ArrayList y = new System.Collections.ArrayList();
                            Double dX = 0, dY = 0, dZ = 0;
                            foreach (PointD p in plines)
                            {
                                // Height 0 goes in and the returned dZ is dropped, since a
                                // PolyLine carries only X and Y.
                                GetXY(CalculateNEZProc, bENZData, p.X, p.Y, 0, out dX, out dY, out dZ);
                                x.Add(dX);
                                y.Add(dY);
                            }
                            // false marks the polyline as open; the Polygon case passes true.
                            addPolyLineProc(x, y, false);
                        }
                        break;

                    case ShapeType.PolyLineZ:
                        pnts = shpEnum.Current;
                        // i indexes parts and k indexes vertices, so pntsZ[i][k] is the height of
                        // vertex k in part i.
                        System.Collections.ObjectModel.ReadOnlyCollection<Double[]> pntsZ = shpEnum.GetCurrentZValues();
                        int i = 0;
                        foreach (PointD[] plines in pnts)
                        {
                            System.Collections.ArrayList x = new System.Collections.ArrayList();
                            System.Collections.ArrayList y = new System.Collections.ArrayList();
                            System.Collections.ArrayList z = new System.Collections.ArrayList();
                            int k = 0;
                            Double dX = 0, dY = 0, dZ = 0;
                            foreach (PointD p in plines)
                            {
                                dZ = 0;
                                // Same shape check as for points; on a mismatch every vertex of
                                // the part gets height 0.
                                if (pntsZ != null && pntsZ.Count == pnts.Count && pntsZ[i].Length == plines.Length)
                                    dZ = pntsZ[i][k];
                                // When GetXY projects the point, its height replaces the file's Z
                                // value.
                                GetXY(CalculateNEZProc, bENZData, p.X, p.Y, dZ, out dX, out dY, out dZ);
                                x.Add(dX);
                                y.Add(dY);
                                z.Add(dZ);
                                k++;
                            }
                            addPolyLine3DProc(x, y, z, false);
                            i++;
                        }
                        break;

                    case ShapeType.Polygon:
                        pnts = shpEnum.Current;
                        foreach (PointD[] plines in pnts)
                        {
                            System.Collections.ArrayList x = new System.Collections.ArrayList();
                            System.Collections.ArrayList y = new System.Collections.ArrayList();
                            Double dX = 0, dY = 0, dZ = 0;
                            foreach (PointD p in plines)
                            {
                                GetXY(CalculateNEZProc, bENZData, p.X, p.Y, 0, out dX, out dY, out dZ);
                                x.Add(dX);
                                y.Add(dY);
                            }
                            // Each ring is sent as a separate closed polyline; inner and outer
                            // rings are handled alike.
                            addPolyLineProc(x, y, true);
                        }
                        break;

                    case ShapeType.PolygonZ:
                        pnts = shpEnum.Current;
                        pntsZ = shpEnum.GetCurrentZValues();
                        i = 0;
                        foreach (PointD[] plines in pnts)
                        {
                            System.Collections.ArrayList x = new System.Collections.ArrayList();
                            System.Collections.ArrayList y = new System.Collections.ArrayList();
                            System.Collections.ArrayList z = new System.Collections.ArrayList();
                            int k = 0;
                            Double dX = 0, dY = 0, dZ = 0;
                            foreach (PointD p in plines)
                            {
                                dZ = 0; dX = 0; dY = 0;
                                if (pntsZ != null && pntsZ.Count == pnts.Count && pntsZ[i].Length == plines.Length)
                                    dZ = pntsZ[i][k];
                                GetXY(CalculateNEZProc, bENZData, p.X, p.Y, dZ, out dX, out dY, out dZ);
                                x.Add(dX);
                                y.Add(dY);
                                z.Add(dZ);
                                k++;
                            }
                            // true closes the 3D polyline, matching the Polygon case.
                            addPolyLine3DProc(x, y, z, true);
                            i++;
                        }
                        break;
                }

                // Percent of records read, truncated: record 1 of 3 gives 33, record 3 of 12 gives
                // 25.
                if (m_setProgressBar != null)
                    m_setProgressBar((int)(100.0 * iRec / shpEnum.TotalRecords));
            }
            shpEnum.Dispose();
        }

        /// <summary>
        /// Creates one GIS feature named after the file and registers one attribute per non-PT
        /// column. It then reads shape record and DBF row by the same index and adds every point
        /// with the row's values packed into an attribute string, so the .dbf must hold one row per
        /// shape record in the same order. If AddGISFeatureProc returns 0, nothing is added and
        /// bSaveGISFeature stays false.
        /// </summary>
        private void ImportShapeFileWithAttribute(ShapeFile sf, TExternal_AddPoint addPointProc, TExternal_AddGISFeature AddGISFeatureProc, TExternal_AddGISAttribute AddGISAttributeProc, System.Collections.ArrayList fields, System.Collections.ArrayList fieldsXPad, DbfFieldDesc[] fieldDescs, DbfReader dbfr, TExternal_CalculateNEZ CalculateNEZProc, bool bENZData, ref int iAdded, ref int iRenamed, ref bool bSaveGISFeature)
        {
            // e.g. /data/trees.shp gives the feature name TREES.
            String sFeatName = Path.GetFileNameWithoutExtension(sFileName).ToUpper();
            uint dbFeatureID = AddGISFeatureProc(sFeatName);
            if (dbFeatureID > 0)
            {
                bSaveGISFeature = true;

                System.Collections.ArrayList aAttributeTypes = new System.Collections.ArrayList();
                // Registers attributes in the order of fields, so aAttributeTypes[j] lines up with
                // fields[j]; GetDbfFields keeps only the three types handled here, so no index is
                // skipped.
                for (int c = 0; c < fields.Count; c++)
                {
                    DbfFieldDesc fieldDesc = fieldDescs[(int)fields[c]];
                    if (fieldDesc.FieldType == DbfFieldType.Character)
                    {
                        // The codes 0 to 3 passed here are the same codes that CreateFieldDesc
                        // maps back to DBF column types on export.
                        aAttributeTypes.Add(AddGISAttributeProc(dbFeatureID, fieldDesc.FieldName, 0)); // ATTRIBUTE_TYPE.atString;
                    }
                    else if (fieldDesc.FieldType == DbfFieldType.Number)
                    {
                        // A numeric column with decimals, e.g. N(9,3), gets code 2; one without
                        // decimals, e.g. N(9,0), gets code 1.
                        if (fieldDesc.DecimalCount > 0)
                        {
                            aAttributeTypes.Add(AddGISAttributeProc(dbFeatureID, fieldDesc.FieldName, 2)); // ATTRIBUTE_TYPE.atFloat;
                        }
                        else
                        {
                            aAttributeTypes.Add(AddGISAttributeProc(dbFeatureID, fieldDesc.FieldName, 1)); // ATTRIBUTE_TYPE.atInteger;
                        }
                    }
                    else if (fieldDesc.FieldType == DbfFieldType.Logical)
                    {
                        aAttributeTypes.Add(AddGISAttributeProc(dbFeatureID, fieldDesc.FieldName, 3)); // ATTRIBUTE_TYPE.atBoolean;
                    }
                }

                String[] attFields;

                String sGISAttributes = "";
                bool bRen = false;

                for (int iRow = 0; iRow < sf.RecordCount; iRow++)
                {
                    attFields = dbfr.GetFields(iRow);
                    // Attribute text layout: the feature ID, the field count, then for each field
                    // the value AddGISAttributeProc returned and the trimmed cell. With ID 7,
                    // columns SPECIES='OAK  ' and DBH='3.5', and returns 11 and 12, it reads 7 F 2
                    // F 11 A OAK F 12 A 3.5 F, where F is FIELD_SEPARATOR and A is
                    // ATTRIBUTE_SEPARATOR.
                    sGISAttributes = dbFeatureID.ToString() + FIELD_SEPARATOR;
                    sGISAttributes = sGISAttributes + fields.Count.ToString() + FIELD_SEPARATOR;
                    for (int j = 0; j < fields.Count; j++)
                    {
                        // TrimEnd(' ') strips the space padding that DBF character cells carry.
                        sGISAttributes = sGISAttributes + ((uint)aAttributeTypes[j]).ToString() + ATTRIBUTE_SEPARATOR + attFields[(int)fields[j]].TrimEnd(' ') + FIELD_SEPARATOR;
                    }

                    // Shape data are read by row index rather than through an enumerator, so
                    // record iRow pairs with DBF row iRow.
                    System.Collections.ObjectModel.ReadOnlyCollection<PointD[]> aPt = sf.GetShapeDataD(iRow);
                    System.Collections.ObjectModel.ReadOnlyCollection<float[]> pnZ = null;
                    if (sf.ShapeType == ShapeType.PointZ)
                    {
                        // Heights here come back as float arrays, fetched only for PointZ.
                        pnZ = sf.GetShapeZData(iRow);
                    }
                    int ip = 0;
                    String sPtName = "";
                    String sPtCode = "";
                    String sPtDesc = "";
                    Double dHeight = 0;
                    foreach (PointD[] p in aPt)
                    {
                        for (int j = 0; j < p.Length; j++)
                        {
                            Double X = 0;
                            Double Y = 0;
                            Double Z = 0;
                            bool bHasHeight = false;

                            if (sf.ShapeType == ShapeType.PointZ || sf.ShapeType == ShapeType.MultiPointZ)
                            {
                                // Same part-for-part length check as in ImportShapeFile; on a
                                // mismatch the point has no height.
                                if (pnZ != null && pnZ.Count == aPt.Count && pnZ[ip].Length == p.Length)
                                {
                                    Z = pnZ[ip][j];
                                    bHasHeight = true;
                                }
                            }

                            // Name and description come from the PT_NAME and PT_DESCR cells, so
                            // every point of a multi-point record gets the same values.
                            GetXPadAttributeValues(attFields, fieldDescs, fieldsXPad, out sPtName, out sPtCode, out sPtDesc, out dHeight);

                            GetXY(CalculateNEZProc, bENZData, p[j].X, p[j].Y, Z, out X, out Y, out Z);

                            // The point carries the row's PT_NAME, the upper-case feature name as
                            // second argument, the PT_DESCR text and the attribute string; an
                            // empty PT_NAME cell gives an empty name.
                            addPointProc(sPtName, sFeatName, sPtDesc, "", new XYZPoint(X, Y, Z, bHasHeight), true, new GPSPosition(0, 0, 0), sGISAttributes, false, out bRen);
                            if (bRen) iRenamed++;
                            iAdded++;
                        }
                        ip++;
                    }

                    // Progress counts rows from 1, so the last row reports exactly 100.
                    if (m_setProgressBar != null)
                        m_setProgressBar((int)(100.0 * (iRow + 1) / sf.RecordCount));
                }
            }
        }

        /// <summary>
        /// Passes the input through unchanged unless the data are not already grid coordinates
        /// (bENZData false) and a NEZ converter is given. In that case Y is taken as latitude and X
        /// as longitude in degrees, both are converted to radians, and the converter is called with
        /// height 0. If the converter succeeds, its easting, northing and height replace X, Y and
        /// Z; if it fails, the inputs are returned as they came.
        /// </summary>
        private void GetXY(TExternal_CalculateNEZ CalculateNEZProc, bool bENZData, Double X, Double Y, Double Z, out Double dX, out Double dY, out Double dZ)
        {
            dX = X;
            dY = Y;
            dZ = Z;
            if (!bENZData && CalculateNEZProc != null)
            {
                Double dLatitude = Maths.AngleTypeToRadians(dY, AngleType.atDegree);
                Double dLongitude = Maths.AngleTypeToRadians(dX, AngleType.atDegree);
                Double dN, dE;
                XDouble dH;
                // Height 0 is passed, so a converted Z does not depend on the Z read from the
                // file.
                if (CalculateNEZProc(dLatitude, dLongitude, 0, out dE, out dN, out dH))
                {
                    dX = dE;
                    dY = dN;
                    dZ = dH.Value;
                }
            }
        }

        /// <summary>
        /// Returns indices into fieldDescs, not field objects. A column named PT_NAME, PT_CODE,
        /// PT_DESCR or PT_HEIGHT in any letter case goes to the first list whatever its type; any
        /// other column goes to the second list only if it is character, number or logical. For
        /// [pt_name C, SPECIES C, PLANTED D, DBH N] the lists are [0] and [1, 3].
        /// </summary>
        private void GetDbfFields(DbfFieldDesc[] fieldDescs, out System.Collections.ArrayList fieldsXPADAttribute, out System.Collections.ArrayList fieldsAttribute)
        {
            fieldsXPADAttribute = new System.Collections.ArrayList();
            fieldsAttribute = new System.Collections.ArrayList();
            for (int k = 0; k < fieldDescs.Length; k++)
            {
                if (fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_NAME ||
                    fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_CODE ||
                    fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_DESCR ||
                    fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_HEIGHT)
                {
                    fieldsXPADAttribute.Add(k);
                }
                else
                    if (fieldDescs[k].FieldType == DbfFieldType.Character)
                {
                    fieldsAttribute.Add(k);
                }
                else if (fieldDescs[k].FieldType == DbfFieldType.Number)
                {
                    fieldsAttribute.Add(k);
                }
                else if (fieldDescs[k].FieldType == DbfFieldType.Logical)
                {
                    fieldsAttribute.Add(k);
                }
            }
        }

        /// <summary>
        /// Reads the recognised PT_* cells of one DBF row. values is indexed by column position,
        /// the same index stored in fields. Text values lose trailing whitespace, and PT_HEIGHT is
        /// parsed with Common.StringToDouble. The outputs stay as empty strings and 0 when the row
        /// is empty, when no PT_* column exists, or for any column that is absent. If two columns
        /// differ only in letter case, the later one wins.
        /// </summary>
        private void GetXPadAttributeValues(String[] values, DbfFieldDesc[] fieldDescs,
                                        System.Collections.ArrayList fields, out String sPointName, out String sPointCode, out String sPointDesc, out Double dHeight)
        {
            sPointName = "";
            sPointCode = "";
            sPointDesc = "";
            dHeight = 0;

            if (values.Length > 0 && fields.Count > 0)
            {
                int k = 0;
                for (int i = 0; i < fields.Count; i++)
                {
                    k = (int)fields[i];
                    if (fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_NAME)
                    {
                        sPointName = values[k].TrimEnd();
                    }
                    else
                        if (fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_CODE)
                    {
                        sPointCode = values[k].TrimEnd();
                    }
                    else
                            if (fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_DESCR)
                    {
                        sPointDesc = values[k].TrimEnd();
                    }
                    else
                                if (fieldDescs[k].FieldName.ToUpper() == FIELD_XPAD_ATTRIBUTE_POINT_HEIGHT)
                    {
                        dHeight = Common.StringToDouble(values[k]);
                    }
                }
            }
        }

        /// <summary>
        /// Writes all output into sShapeDir and returns true only if no exception escapes; any
        /// exception makes it return false with no message. The point count and point export
        /// callbacks are required. Null drawing callbacks mean no line output, and null GIS
        /// attribute callbacks skip the per-feature point files.
        /// </summary>
        public bool Export(TExternal_PointCount pointCountProc,
                           TExternal_FindPointByID findPointByIDProc,
                           TExternal_ExportPoint exportPointProc,
                           TExternal_GetGISFeature GetGISFeaturesProc,
                           TExternal_GetGISAttributesHeader GetGISAttributesHeaderProc, TExternal_GetGISAttributes GetGISAttributesProc,
                           TExternal_CalculateNEZ CalculateNEZProc, TExternal_CalculateLLH CalculateLLHProc,
                           TExternal_SurveyDrawingEntitiesCount SurveyDrawingEntitiesCountProc,
                           TExternal_GetSurveyDrawingEntity SurveyDrawingEntityProc, bool bENZData, out int iExported)
        {
            bool bRes = false;
            iExported = 0;
            // Filled by ExportLines with the indices of points used as line vertices; both point
            // exports skip those indices.
            System.Collections.Generic.List<int> lstPointsOnLine = new System.Collections.Generic.List<int>();
            if (pointCountProc != null && exportPointProc != null)
            {
                try
                {
                    // The result bounds the point indices, 0 to indexCount - 1.
                    int indexCount = pointCountProc(false);
                    if (m_setProgressBar != null)
                        m_setProgressBar(0);

                    System.Collections.ArrayList aGISFeatures = null;

                    System.Collections.ArrayList aGISFeaturesAll = new System.Collections.ArrayList();
                    System.Collections.ArrayList aPointsNoAttributes = new System.Collections.ArrayList();
                    // Points are scanned from the last index down. Each distinct feature entry, an
                    // ID|name string, is collected once, compared by value; points with no feature
                    // list go to aPointsNoAttributes.
                    for (int i = indexCount - 1; i >= 0; i--)
                    {
                        // When GetGISFeaturesProc is null, aGISFeatures stays null and every point
                        // is treated as having no attributes.
                        if (GetGISFeaturesProc != null)
                        {
                            aGISFeatures = GetGISFeaturesProc(i);
                        }
                        if (aGISFeatures != null)
                        {
                            for (int k = 0; k < aGISFeatures.Count; k++)
                            {
                                if (aGISFeaturesAll.IndexOf(aGISFeatures[k]) < 0)
                                {
                                    aGISFeaturesAll.Add(aGISFeatures[k]);
                                }
                            }
                        }
                        else
                        {
                            aPointsNoAttributes.Add(i);
                        }
                    }

                    if (m_setProgressBar != null)
                        m_setProgressBar(25);

                    // The folder is removed recursively, so files from an earlier export to the
                    // same name do not remain.
                    if (Directory.Exists(sShapeDir))
                    {
                        Directory.Delete(sShapeDir, true);
                    }

                    Directory.CreateDirectory(sShapeDir);

                    if (m_setProgressBar != null)
                        m_setProgressBar(50);

                    // Must run before both point exports, because it fills lstPointsOnLine.
                    ExportLines(SurveyDrawingEntitiesCountProc, SurveyDrawingEntityProc, findPointByIDProc, exportPointProc,
                            GetGISFeaturesProc, GetGISAttributesHeaderProc, GetGISAttributesProc, lstPointsOnLine);

                    ExportPoints(aPointsNoAttributes, exportPointProc, CalculateNEZProc, CalculateLLHProc, bENZData, lstPointsOnLine);

                    if (m_setProgressBar != null)
                        m_setProgressBar(75);

                    // Skipped when there are no points or either attribute callback is missing.
                    if (GetGISAttributesHeaderProc != null && GetGISAttributesProc != null && indexCount > 0)
                    {
                        ExportPointsWithGISAttribute(aGISFeaturesAll, GetGISAttributesHeaderProc, GetGISAttributesProc, indexCount, exportPointProc, CalculateNEZProc, CalculateLLHProc, bENZData, lstPointsOnLine);
                    }
                    if (m_setProgressBar != null)
                        m_setProgressBar(100);
                    
                    bRes = true;
                }
                catch
                {
                }
            }
            return bRes;
        }

        /// <summary>
        /// Writes the points that have no GIS features to Points.shp in sShapeDir, as PointZ with
        /// the four PT_* columns, skipping line vertices. The file set is created whenever the list
        /// is non-empty and removed again if every point was skipped.
        /// </summary>
        private void ExportPoints(System.Collections.ArrayList lstPointsNoAttributes, TExternal_ExportPoint exportPointProc, TExternal_CalculateNEZ CalculateNEZProc, TExternal_CalculateLLH CalculateLLHProc, bool bENZData, System.Collections.Generic.List<int> lstPointsOnLine)
        {
            bool bHasPoints = false;
            if (lstPointsNoAttributes.Count > 0)
            {
                DbfFieldDesc[] fieldDescs = CreateFieldDesc(null);

                // The writer is created before it is known whether any point qualifies, which is
                // why the files may be deleted afterwards.
                ShapeFileWriter shpFileWriter = ShapeFileWriter.CreateWriter(sShapeDir, "Points", ShapeType.PointZ, fieldDescs);
                for (int i = 0; i < lstPointsNoAttributes.Count; i++)
                {
                    if (!lstPointsOnLine.Contains((int)lstPointsNoAttributes[i]))
                    {
                        WritePoint(shpFileWriter, exportPointProc, (int)lstPointsNoAttributes[i], null, CalculateNEZProc, CalculateLLHProc, bENZData);
                        bHasPoints = true;
                    }
                }
                shpFileWriter.Close();
                if (!bHasPoints)
                {
                    DeleteUnusedFiles("Points");
                }
            }
        }

        /// <summary>
        /// Builds the DBF column layout of a point file: PT_NAME C255, PT_CODE C100, PT_DESCR C255
        /// and PT_HEIGHT N9.3, then one column per header entry. Each entry is name|code: codes 0
        /// and 4 give C255, 1 gives N9.0, 2 gives N9.3 and 3 gives L1, while other codes leave the
        /// column at its defaults. On any exception the array built so far is returned, possibly
        /// with null slots.
        /// </summary>
        private DbfFieldDesc[] CreateFieldDesc(System.Collections.ArrayList GISAttributesHeader)
        {
            DbfFieldDesc[] fieldDescs = null;

            try
            {
                string[] attrib;
                int iOffset = 0;
                int nFields = 4;
                if (GISAttributesHeader != null)
                {
                    nFields = nFields + GISAttributesHeader.Count;
                }
                fieldDescs = new DbfFieldDesc[nFields];
                for (int i = 0; i < nFields; i++)
                {
                    fieldDescs[i] = new DbfFieldDesc();
                    // RecordOffset is the running sum of the earlier lengths: 0, 255, 355 and 610,
                    // then 619 for the first header column.
                    fieldDescs[i].RecordOffset = iOffset;
                    if (i == 0)
                    {
                        fieldDescs[i].FieldName = FIELD_XPAD_ATTRIBUTE_POINT_NAME;
                        fieldDescs[i].FieldType = DbfFieldType.Character;
                        fieldDescs[i].FieldLength = 255;
                    }
                    else if (i == 1)
                    {
                        fieldDescs[i].FieldName = FIELD_XPAD_ATTRIBUTE_POINT_CODE;
                        fieldDescs[i].FieldType = DbfFieldType.Character;
                        fieldDescs[i].FieldLength = 100;
                    }
                    else if (i == 2)
                    {
                        fieldDescs[i].FieldName = FIELD_XPAD_ATTRIBUTE_POINT_DESCR;
                        fieldDescs[i].FieldType = DbfFieldType.Character;
                        fieldDescs[i].FieldLength = 255;
                    }
                    else if (i == 3)
                    {
                        fieldDescs[i].FieldName = FIELD_XPAD_ATTRIBUTE_POINT_HEIGHT;
                        fieldDescs[i].FieldType = DbfFieldType.Number;
                        fieldDescs[i].FieldLength = 9;
                        fieldDescs[i].DecimalCount = 3;
                    }
                    else if (GISAttributesHeader != null)
                    {
                        // i - 4 maps column i back to its header entry, since the first four
                        // columns are fixed.
                        attrib = ((string)GISAttributesHeader[i - 4]).Split('|');
                        string sAttributeName = attrib[0];
                        // Names are cut to the 10-character dBase field name limit, so
                        // SPECIES_NAME becomes SPECIES_NA.
                        if (sAttributeName.Length > 10)
                        {
                            sAttributeName = sAttributeName.Substring(0, 10);
                        }
                        fieldDescs[i].FieldName = sAttributeName;
                        if (Convert.ToInt16(attrib[1]) == 0 || Convert.ToInt16(attrib[1]) == 4)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Character;
                            fieldDescs[i].FieldLength = 255;
                        }
                        else
                            if (Convert.ToInt16(attrib[1]) == 1)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Number;
                            fieldDescs[i].FieldLength = 9;
                            fieldDescs[i].DecimalCount = 0;
                        }
                        else
                                if (Convert.ToInt16(attrib[1]) == 2)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Number;
                            fieldDescs[i].FieldLength = 9;
                            fieldDescs[i].DecimalCount = 3;
                        }
                        else
                                if (Convert.ToInt16(attrib[1]) == 3)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Logical;
                            fieldDescs[i].FieldLength = 1;
                        }
                    }
                    iOffset = iOffset + fieldDescs[i].FieldLength;
                }
            }
            catch
            {
            }

            return fieldDescs;
        }

        /// <summary>
        /// Writes one PointZ file set per feature, named Points_ plus the feature name, e.g.
        /// 12|TREES gives Points_TREES. For each feature it fetches the attribute header and builds
        /// the columns. It then writes every point that has attributes for that feature and is not
        /// a line vertex, scanning indices from the last down. Entries without a | separator, and
        /// features whose header is null, produce no file.
        /// </summary>
        private void ExportPointsWithGISAttribute(System.Collections.ArrayList GISFeatures, TExternal_GetGISAttributesHeader GetGISAttributesHeaderProc, TExternal_GetGISAttributes GetGISAttributesProc, int iPointCount, TExternal_ExportPoint exportPointProc, TExternal_CalculateNEZ CalculateNEZProc, TExternal_CalculateLLH CalculateLLHProc, bool bENZData, System.Collections.Generic.List<int> lstPointsOnLine)
        {
            try
            {
                bool bHasPoints;

                System.Collections.ArrayList attribHeader = null;
                string[] attrib = null;
                for (int i = 0; i < GISFeatures.Count; i++)
                {
                    bHasPoints = false;
                    string[] aGISFeatureIDName = ((string)GISFeatures[i]).Split('|');
                    if (aGISFeatureIDName.Length >= 2)
                    {
                        // Convert.ToUInt32 throws on a non-numeric ID, which ends the whole export
                        // through the rethrow below.
                        uint GISFeatureID = System.Convert.ToUInt32(aGISFeatureIDName[0]);
                        string GISFeatureName = aGISFeatureIDName[1];

                        attribHeader = GetGISAttributesHeaderProc(GISFeatureID);
                        if (attribHeader != null)
                        {
                            DbfFieldDesc[] fieldDescs = CreateFieldDesc(attribHeader);

                            ShapeFileWriter shpFileWriter = ShapeFileWriter.CreateWriter(sShapeDir, "Points_" + GISFeatureName, ShapeType.PointZ, fieldDescs);

                            // A point that belongs to several features appears in each of their
                            // files.
                            for (int j = iPointCount - 1; j >= 0; j--)
                            {
                                attrib = GetGISAttributesProc(j, GISFeatureID);
                                if (attrib != null && !lstPointsOnLine.Contains(j))
                                {
                                    WritePoint(shpFileWriter, exportPointProc, j, attrib, CalculateNEZProc, CalculateLLHProc, bENZData);
                                    bHasPoints = true;
                                }
                            }
                            shpFileWriter.Close();
                            if (!bHasPoints)
                            {
                                DeleteUnusedFiles("Points_" + GISFeatureName);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are logged and passed on, so Export reports failure.
                Android.Util.Log.Debug("SHAPE", exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Fetches one point through exportPointProc and adds it as a single-vertex record. The DBF
        /// values follow CreateFieldDesc's order: name, code, description, height with three
        /// decimals, then the GIS attributes. Coordinates are chosen by bENZData and by the point's
        /// GPS and grid flags. Any exception is caught here, so that point is left out while the
        /// caller still counts it as written. A null writer writes nothing.
        /// </summary>
        private void WritePoint(ShapeFileWriter shpFileWriter, TExternal_ExportPoint exportPointProc, int indexPoint, string[] GISAttributes, TExternal_CalculateNEZ CalculateNEZProc, TExternal_CalculateLLH CalculateLLHProc, bool bENZData)
        {
            if (shpFileWriter != null)
            {
                String sPointName = "";
                String sPointDescription = "";
                String sPointCode = "";
                XYZPoint enz = new XYZPoint();
                GPSPosition pos = new GPSPosition();
                bool bPositionValid = false;
                bool bGPS = false;
                bool bInGrids = false;
                bool bHorizontal = false;
                String sCoordinateSystemID = "";

                try
                {
                    exportPointProc(indexPoint, out sPointName, out sPointCode, out sPointDescription, out enz, out pos, out bGPS, out bInGrids, out sCoordinateSystemID, out bHorizontal, out bPositionValid);

                    string[] attrib = null;
                    if (GISAttributes != null)
                    {
                        attrib = new string[4 + GISAttributes.Length];
                    }
                    else
                    {
                        attrib = new string[4];
                    }

                    attrib[0] = sPointName;
                    attrib[1] = sPointCode;
                    attrib[2] = sPointDescription;
                    // Height uses F3 with the program's number format, e.g. 12.3456 becomes
                    // 12.346.
                    attrib[3] = enz.Z.Value.ToString("F3", Common.nfs.nfi);
                    if (GISAttributes != null)
                    {
                        for (int i = 0; i < GISAttributes.Length; i++)
                        {
                            attrib[4 + i] = GISAttributes[i];
                        }
                    }

                    double[] dValues = new double[3];

                    // Grid output: a point flagged in grids but not as GPS is projected from its
                    // stored latitude, longitude and height; every other point uses its stored
                    // easting, northing and height.
                    if (bENZData)
                    {
                        if (!bGPS && bInGrids != false)
                        {
                            double dN, dE;
                            XDouble dH;
                            CalculateNEZProc(pos.Latitude, pos.Longitude, pos.Height, out dE, out dN, out dH);

                            dValues[0] = dE;
                            dValues[1] = dN;
                            dValues[2] = dH.Value;
                        }
                        else
                        {
                            dValues[0] = enz.X;
                            dValues[1] = enz.Y;
                            dValues[2] = enz.Z.Value;
                        }
                    }
                    else
                    {
                        // Geographic output: a GPS point not in grids has its grid coordinates
                        // converted to longitude and latitude, both turned into degrees; every
                        // other point uses its stored position, converted to degrees, and its
                        // stored height.
                        if (!bInGrids && bGPS != false)
                        {
                            double dLatitude, dLongitude, dHeight;
                            CalculateLLHProc(enz.X, enz.Y, enz.Z, out dLongitude, out dLatitude, out dHeight);
                            dLongitude = Maths.RadiansToAngleType(dLongitude, AngleType.atDegree);
                            dLatitude = Maths.RadiansToAngleType(dLatitude, AngleType.atDegree);
                            dValues[0] = dLongitude;
                            dValues[1] = dLatitude;
                            dValues[2] = dHeight;
                        }
                        else
                        {
                            double dE;
                            double dN = Maths.RadiansToAngleType(pos.Latitude, AngleType.atDegree);
                            dE = Maths.RadiansToAngleType(pos.Longitude, AngleType.atDegree);

                            dValues[0] = dE;
                            dValues[1] = dN;
                            dValues[2] = pos.Height;
                        }
                    }

                    // dValues holds one X, Y, Z triple, so the vertex count is 1.
                    shpFileWriter.AddRecord(dValues, 1, attrib);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Exports drawing entities with at least two points as lines or polygons, in three passes.
        /// The first pass records every vertex's point index in lstPointsOnLine and sorts entities
        /// by whether the point at their first vertex has GIS features. The second pass writes
        /// entities without features to Lines and Polygon files with LN_ID and LN_CODE columns. The
        /// third pass writes, for each collected feature, every entity whose first point has
        /// attributes for that feature to Lines_ and Polygon_ files named after it. Only X and Y
        /// are written.
        /// </summary>
        private void ExportLines(TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount, TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
                                TExternal_FindPointByID pFindPointByID, TExternal_ExportPoint pExportPoint,
                                TExternal_GetGISFeature GetGISFeaturesProc,
                                TExternal_GetGISAttributesHeader GetGISAttributesHeaderProc, TExternal_GetGISAttributes GetGISAttributesProc,
                                System.Collections.Generic.List<int> lstPointsOnLine)
        {
            if (pSurveyDrawingEntitiesCount != null && pGetSurveyDrawingEntity != null)
            {
                bool bHasLines = false, bHasPolygon = false;
                System.Collections.Generic.List<int> lstLinesNoAttributes = new System.Collections.Generic.List<int>();
                System.Collections.ArrayList aGISFeaturesAll = new System.Collections.ArrayList();
                int iLinesCount = pSurveyDrawingEntitiesCount();
                System.Collections.ArrayList attribHeader = null;
                if (iLinesCount > 0)
                {
                    XYZPoint[] pts;
                    uint[] ptids;
                    Double[] tickLengths;
                    Color dwColor;

                    ShapeFileWriter shpFileWriterLines = null;
                    ShapeFileWriter shpFileWriterPolygon = null;

                    try
                    {
                        bool bLineIsClosed;
                        Double Distance;
                        String[] attrib = new String[2];
                        System.Collections.ArrayList aGISFeatures = null;
                        for (int i = 0; i < iLinesCount; i++)
                        {
                            String sDrawingEntityCode;
                            int iEntityNumber;
                            uint iPointAssociatedID;
                            if (pGetSurveyDrawingEntity(i, out pts, out tickLengths, out ptids, out dwColor, out bLineIsClosed,
                                                                            out sDrawingEntityCode, out iEntityNumber, out iPointAssociatedID))
                            {
                                // An entity with a single point is neither exported nor counted as
                                // a line vertex.
                                if (pts.Length > 1)
                                {
                                    foreach (uint ptid in ptids)
                                    {
                                        lstPointsOnLine.Add(pFindPointByID(ptid, false));
                                    }
                                    // A line takes its features and attributes from the point at
                                    // its first vertex.
                                    int pointIndex = pFindPointByID(ptids[0], false);
                                    if (GetGISFeaturesProc != null)
                                    {
                                        aGISFeatures = GetGISFeaturesProc(pointIndex);
                                    }
                                    if (aGISFeatures != null)
                                    {
                                        for (int k = 0; k < aGISFeatures.Count; k++)
                                        {
                                            if (aGISFeaturesAll.IndexOf(aGISFeatures[k]) < 0)
                                            {
                                                aGISFeaturesAll.Add(aGISFeatures[k]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        lstLinesNoAttributes.Add(i);
                                    }
                                }
                            }
                        }

                        bHasLines = bHasPolygon = false;

                        if (lstLinesNoAttributes.Count > 0)
                        {
                            DbfFieldDesc[] fieldDescsLine = CreatePolylineFieldDesc(null);

                            // Both writers share one column layout; either file set is deleted
                            // afterwards if nothing went into it.
                            shpFileWriterLines = ShapeFileWriter.CreateWriter(sShapeDir, "Lines", ShapeType.PolyLine, fieldDescsLine);
                            shpFileWriterPolygon = ShapeFileWriter.CreateWriter(sShapeDir, "Polygon", ShapeType.Polygon, fieldDescsLine);
                            foreach (int iSegmentForLine in lstLinesNoAttributes)
                            {
                                String sDrawingEntityCode;
                                uint iPointAssociatedID;
                                int iEntityNumber;
                                bool bIsClosed;
                                // The entity is fetched again by index, so the drawing must not
                                // change between passes.
                                if (pGetSurveyDrawingEntity(iSegmentForLine, out pts, out tickLengths, out ptids, out dwColor, out bIsClosed,
                                                                                    out sDrawingEntityCode, out iEntityNumber, out iPointAssociatedID))
                                {
                                    if (pts.Length > 1)
                                    {
                                        // Closedness is decided by geometry, not by the entity's
                                        // closed flag: a first and last vertex closer than 0.001
                                        // in plan, e.g. (100,200) and (100.0005,200), make a
                                        // polygon.
                                        Distance = Maths.Distance2D(pts[0].X, pts[0].Y, pts[pts.Length - 1].X, pts[pts.Length - 1].Y);
                                        bLineIsClosed = ((Distance < 0.001) ? true : false);
                                        double[] dValues;
                                        // Vertices are interleaved X then Y: (1,2),(3,4) becomes
                                        // [1,2,3,4].
                                        dValues = new double[pts.Length * 2];
                                        for (int k = 0; k < pts.Length; k++)
                                        {
                                            dValues[k * 2] = pts[k].X;
                                            dValues[k * 2 + 1] = pts[k].Y;
                                        }
                                        // LN_ID gets the associated point ID, and LN_CODE gets the
                                        // entity code, or an empty string when the code is null.
                                        attrib[0] = iPointAssociatedID.ToString();
                                        attrib[1] = sDrawingEntityCode == null ? "" : sDrawingEntityCode;
                                        if (bLineIsClosed)
                                        {
                                            shpFileWriterPolygon.AddRecord(dValues, pts.Length, attrib);
                                            bHasPolygon = true;
                                        }
                                        else
                                        {
                                            shpFileWriterLines.AddRecord(dValues, pts.Length, attrib);
                                            bHasLines = true;
                                        }
                                    }
                                }
                            }

                            if (shpFileWriterLines != null)
                                shpFileWriterLines.Close();
                            if (shpFileWriterPolygon != null)
                                shpFileWriterPolygon.Close();

                            if (!bHasPolygon)
                            {
                                DeleteUnusedFiles("Polygon");
                            }
                            if (!bHasLines)
                            {
                                DeleteUnusedFiles("Lines");
                            }
                        }

                        bHasLines = bHasPolygon = false;

                        if (aGISFeaturesAll.Count > 0)
                        {
                            String[] attribLine = null;
                            attrib = null;
                            for (int i = 0; i < aGISFeaturesAll.Count; i++)
                            {
                                string[] aGISFeatureIDName = ((string)aGISFeaturesAll[i]).Split('|');
                                if (aGISFeatureIDName.Length >= 2)
                                {
                                    uint GISFeatureID = System.Convert.ToUInt32(aGISFeatureIDName[0]);
                                    string GISFeatureName = aGISFeatureIDName[1];

                                    attribHeader = GetGISAttributesHeaderProc(GISFeatureID);
                                    if (attribHeader != null)
                                    {
                                        DbfFieldDesc[] fieldDescsLine = CreatePolylineFieldDesc(attribHeader);

                                        shpFileWriterLines = ShapeFileWriter.CreateWriter(sShapeDir, "Lines_" + GISFeatureName, ShapeType.PolyLine, fieldDescsLine);
                                        shpFileWriterPolygon = ShapeFileWriter.CreateWriter(sShapeDir, "Polygon_" + GISFeatureName, ShapeType.Polygon, fieldDescsLine);
                                        // Every entity is examined again for each feature, so one
                                        // entity can land in several feature files.
                                        for (int iLine = 0; iLine < iLinesCount; iLine++)
                                        {
                                            String sDrawingEntityCode;
                                            uint iPointAssociatedID;
                                            int iEntityNumber;
                                            bool bIsClosed;
                                            if (pGetSurveyDrawingEntity(iLine, out pts, out tickLengths, out ptids, out dwColor, out bIsClosed,
                                                                                                out sDrawingEntityCode, out iEntityNumber, out iPointAssociatedID))
                                            {
                                                if (pts.Length > 1)
                                                {
                                                    int pointIndex = pFindPointByID(ptids[0], false);
                                                    if (GetGISAttributesProc != null)
                                                    {
                                                        attrib = GetGISAttributesProc(pointIndex, GISFeatureID);
                                                    }
                                                    if (attrib != null)
                                                    {
                                                        Distance = Maths.Distance2D(pts[0].X, pts[0].Y, pts[pts.Length - 1].X, pts[pts.Length - 1].Y);
                                                        bLineIsClosed = ((Distance < 0.001) ? true : false);
                                                        double[] dValues;
                                                        dValues = new double[pts.Length * 2];
                                                        for (int k = 0; k < pts.Length; k++)
                                                        {
                                                            dValues[k * 2] = pts[k].X;
                                                            dValues[k * 2 + 1] = pts[k].Y;
                                                        }
                                                        // The row width follows the column layout: ID, code,
                                                        // then the attributes, padded with empty strings
                                                        // when fewer attributes than header columns come
                                                        // back; attributes beyond the header are dropped.
                                                        attribLine = new String[fieldDescsLine.Length];
                                                        attribLine[0] = iPointAssociatedID.ToString();
                                                        attribLine[1] = sDrawingEntityCode == null ? "" : sDrawingEntityCode;
                                                        for (int k = 2; k < fieldDescsLine.Length; k++)
                                                        {
                                                            if (k - 2 < attrib.Length)
                                                                attribLine[k] = attrib[k - 2];
                                                            else
                                                                attribLine[k] = "";
                                                        }
                                                        if (bLineIsClosed)
                                                        {
                                                            shpFileWriterPolygon.AddRecord(dValues, pts.Length, attribLine);
                                                            bHasPolygon = true;
                                                        }
                                                        else
                                                        {
                                                            shpFileWriterLines.AddRecord(dValues, pts.Length, attribLine);
                                                            bHasLines = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (shpFileWriterLines != null)
                                            shpFileWriterLines.Close();
                                        if (shpFileWriterPolygon != null)
                                            shpFileWriterPolygon.Close();
                                        if (!bHasPolygon)
                                        {
                                            DeleteUnusedFiles("Polygon_" + GISFeatureName);
                                        }
                                        if (!bHasLines)
                                        {
                                            DeleteUnusedFiles("Lines_" + GISFeatureName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the .cpg, .dbf, .shp and .shx files with the given base name from sShapeDir,
        /// each one only if it exists. The parameter hides the sFileName field, so the import path
        /// plays no part here.
        /// </summary>
        private void DeleteUnusedFiles(String sFileName)
        {
            if (File.Exists(Path.Combine(sShapeDir, sFileName + ".cpg")))
            {
                File.Delete(Path.Combine(sShapeDir, sFileName + ".cpg"));
            }
            if (File.Exists(Path.Combine(sShapeDir, sFileName + ".dbf")))
            {
                File.Delete(Path.Combine(sShapeDir, sFileName + ".dbf"));
            }
            if (File.Exists(Path.Combine(sShapeDir, sFileName + DEFAULT_EXT)))
            {
                File.Delete(Path.Combine(sShapeDir, sFileName + DEFAULT_EXT));
            }
            if (File.Exists(Path.Combine(sShapeDir, sFileName + ".shx")))
            {
                File.Delete(Path.Combine(sShapeDir, sFileName + ".shx"));
            }
        }

        /// <summary>
        /// Same scheme as CreateFieldDesc, for lines: LN_ID N4.0 and LN_CODE C255, then the header
        /// columns mapped by the same codes. With a header the offsets run 0, 4, 259 and onward,
        /// and i - 2 selects the header entry for column i. On an exception the partly built array
        /// is returned.
        /// </summary>
        private DbfFieldDesc[] CreatePolylineFieldDesc(System.Collections.ArrayList GISAttributesHeader)
        {
            DbfFieldDesc[] fieldDescs = null;

            try
            {
                string[] attrib;
                int iOffset = 0;
                int nFields = 2;
                if (GISAttributesHeader != null)
                {
                    nFields = nFields + GISAttributesHeader.Count;
                }
                fieldDescs = new DbfFieldDesc[nFields];
                for (int i = 0; i < nFields; i++)
                {
                    fieldDescs[i] = new DbfFieldDesc();
                    fieldDescs[i].RecordOffset = iOffset;
                    if (i == 0)
                    {
                        fieldDescs[i].FieldName = FIELD_XPAD_ATTRIBUTE_LINE_ID;
                        fieldDescs[i].FieldType = DbfFieldType.Number;
                        fieldDescs[i].FieldLength = 4;
                        fieldDescs[i].DecimalCount = 0;
                    }
                    else if (i == 1)
                    {
                        fieldDescs[i].FieldName = FIELD_XPAD_ATTRIBUTE_LINE_CODE;
                        fieldDescs[i].FieldType = DbfFieldType.Character;
                        fieldDescs[i].FieldLength = 255;
                    }
                    else if (GISAttributesHeader != null)
                    {
                        attrib = ((string)GISAttributesHeader[i - 2]).Split('|');
                        string sAttributeName = attrib[0];
                        if (sAttributeName.Length > 10)
                        {
                            sAttributeName = sAttributeName.Substring(0, 10);
                        }
                        fieldDescs[i].FieldName = sAttributeName;
                        if (Convert.ToInt16(attrib[1]) == 0 || Convert.ToInt16(attrib[1]) == 4)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Character;
                            fieldDescs[i].FieldLength = 255;
                        }
                        else
                            if (Convert.ToInt16(attrib[1]) == 1)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Number;
                            fieldDescs[i].FieldLength = 9;
                            fieldDescs[i].DecimalCount = 0;
                        }
                        else
                                if (Convert.ToInt16(attrib[1]) == 2)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Number;
                            fieldDescs[i].FieldLength = 9;
                            fieldDescs[i].DecimalCount = 3;
                        }
                        else
                                if (Convert.ToInt16(attrib[1]) == 3)
                        {
                            fieldDescs[i].FieldType = DbfFieldType.Logical;
                            fieldDescs[i].FieldLength = 1;
                        }
                    }
                    iOffset = iOffset + fieldDescs[i].FieldLength;
                }
            }
            catch
            {
            }

            return fieldDescs;
        }
    }
}
