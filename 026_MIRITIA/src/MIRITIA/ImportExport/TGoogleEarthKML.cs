/*
 * Builds a KML document from survey data that caller-supplied delegates hand over, writes it to a
 * file, and can copy the matching per-point images next to it. Export runs the whole flow: it
 * copies the images, creates the document and a root survey folder, adds points, measurement
 * segments, triangulated surfaces and drawing lines in a fixed order, then serializes the tree.
 * The helpers share the fields folderRil, folderPoint and folderDrawing, so each one depends on
 * folders that an earlier step created, and each step removes the folders it left empty. Angles
 * come in as radians and are converted to degrees, while local XYZ positions go through the
 * conversion delegate first. Folder and placemark labels come from strList, which the constructor
 * fills.
 */
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Google.KML;
using MIRITIA.Core;
using MIRITIA.ReportExport;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using XYZPoint = MIRITIA.Core.XYZPoint;
using GPSPosition = MIRITIA.Core.GPSPosition;
using SysColor = System.Drawing.Color;
using AndroidColor = Android.Graphics.Color;
using Path = System.IO.Path;

using XPADImpExp.GoogleKML;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// One instance carries the settings for one export; the constructor stores them and Export
    /// does the work.
    /// </summary>
    public class TGoogleEarthKML
    {
        /// <summary>
        /// Picks which image variant is copied and linked; GetSuffixImage maps each value to a file
        /// name suffix.
        /// </summary>
        public enum TImageType { Sketch, Original, Tag }

        public const string DEFAULT_EXT = ".kml";
        public const string MIME_TYPE = "application/vnd.google-earth.kml+xml";

        private Context m_context;
        private string m_sDocumentPath;
        private string m_sFileName;
        private string m_sDocumentName;
        /// <summary>
        /// Appended to the document name without its extension to form the source image folder that
        /// PointHasImage and WriteSketch read.
        /// </summary>
        private string m_sImgPathSuffix;
        private string m_sExportFolder;
        /// <summary>
        /// Altitude mode set on every point, line string and polygon geometry that this class
        /// writes.
        /// </summary>
        private geAltitudeModeEnum m_groundMode;
        private bool m_bExportImage;
        private bool m_bExportAttributes;
        private TImageType m_ImageType;
        /// <summary>
        /// Progress callback that receives a percentage from 0 to 100; it is null when nobody has
        /// subscribed, so every call site checks it first.
        /// </summary>
        private UpdateProgressProc bn;
        public event UpdateProgressProc OnSetProgressBar { add { bn += value; } remove { bn -= value; } }

        /// <summary>
        /// Replaced on each ExportPoints call, so it only refers to the folder of the pass that is
        /// running.
        /// </summary>
        internal geFolder folderPoint;
        internal geFolder folderRil;
        /// <summary>
        /// Shared by ExportLine and ExportLineSurvey; ExportVertex adds placemarks to whichever
        /// folder the most recent of the two created.
        /// </summary>
        internal geFolder folderDrawing;

        /// <summary>
        /// When set, the array it returns replaces the built-in labels. It must hold at least 11
        /// entries, because indices 0 through 10 are read.
        /// </summary>
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings = null;

        /// <summary>
        /// Labels by index: 0 root folder, 1 and 2 point folders, 3 surface prefix, 4 and 5
        /// measurement folders, 6 drawing folder, 7 to 10 line name prefixes.
        /// </summary>
        private string[] strList;

        public TGoogleEarthKML(Context context, string sDocumentPath, string sKMLFile, string sDocumentName, geAltitudeModeEnum geGroundMode, string sImgPathSuffix, string sExportFolder, bool bExportAttributes, bool bExportImage, TImageType itImageType)
        {

            // Labels are loaded before anything else, because every later folder name reads
            // strList.
            SetStrings();
            m_groundMode = geGroundMode;

            m_context = context;
            m_sFileName = sKMLFile;
            m_sDocumentName = sDocumentName;
            m_sImgPathSuffix = sImgPathSuffix;
            m_sExportFolder = sExportFolder;
            m_bExportImage = bExportImage;
            m_bExportAttributes = bExportAttributes;
            m_ImageType = itImageType;
            m_sDocumentPath = sDocumentPath;

            // A new instance starts with no progress subscribers; handlers attach through
            // OnSetProgressBar after construction.
            bn = null;
        }

        private void SetStrings()
        {
            if (ProcLanguageLoadStrings != null)
            {
                strList = ProcLanguageLoadStrings();
            }
            else
            {
                // Built-in English labels, used when no language hook is installed.
                strList = new string[11];
                strList[0] = "Survey";
                strList[1] = "Reference Points";
                strList[2] = "Topographic Points";
                strList[3] = "Surface";
                strList[4] = "MeasureGPS";
                strList[5] = "MeasureTPS";
                strList[6] = "Drawing";
                strList[7] = "Line";
                strList[8] = "Polyline";
                strList[9] = "SurveyLine";
                strList[10] = "SurveyPolyline";
            }
        }

        /// <summary>
        /// Returns true only after the KML file has been written. iExported ends up as the number
        /// of points placed in both point passes; measurements, surfaces and lines are not counted.
        /// </summary>
        public bool Export(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_ExportPoint exportDatumProc, 
            TExternal_MeasBookCount measureCountProc, TExternal_MeasBookType measureTypeProc, TExternal_ExportMeasBookGPS exportMeasureGPSProc, TExternal_ExportMeasBookTPS exportMeasureTPSProc, TExternal_CalculateLLH exportCalculateLLH,
            TExternal_SurfacesCount exportSurfaceCount, TExternal_ExportSurface exportSurface, TExternal_ExportSurfaceTriangle exportSurfaceTriangle,
            TExternal_DrawingEntitiesCount DrawingEntityCountProc, TExternal_GetDrawingEntity DrawingEntityProc,
            TExternal_SurveyDrawingEntitiesCount SurveyDrawingEntitiesCountProc, TExternal_GetSurveyDrawingEntity SurveyDrawingEntityProc,
            out int iExported)
        {
            bool Result = false;
            iExported = 0;

            // Only these six delegates are checked. If any of them is null, nothing is written, no
            // message is shown, no final progress is reported, and the method returns false with
            // iExported at 0.
            if (pointCountProc != null && exportPointProc != null && exportDatumProc != null &&
                measureCountProc != null && measureTypeProc != null && exportMeasureGPSProc != null)
            {
                try
                {
                    // Images are copied before the document is built; the Picture links written
                    // for points use the same target folder name.
                    WriteSketch();

                    geDocument document = new geDocument();
                    document.Name = m_sDocumentName;

                    // The root survey folder must exist before the helpers run, because every
                    // helper except ExportLine attaches its folders to folderRil.
                    folderRil = new geFolder();
                    folderRil.Name = strList[0];
                    document.Features.Add(folderRil);
                    

                    // Topographic points go first and reference points second. Both passes share
                    // iExported, which also numbers the schema IDs, so IDs stay unique across the
                    // two passes.
                    ExportPoints(pointCountProc, exportPointProc, false, document, ref iExported);
                    ExportPoints(pointCountProc, exportDatumProc, true, document, ref iExported);

                    ExportMeasure(measureCountProc, measureTypeProc, exportMeasureGPSProc, exportMeasureTPSProc, exportCalculateLLH, document);

                    ExportSurface(exportSurfaceCount, exportSurface, exportSurfaceTriangle, document);

                    // ExportLine puts its placemarks at document level, while ExportLineSurvey
                    // puts them under the survey folder.
                    ExportLine(DrawingEntityCountProc, DrawingEntityProc, exportCalculateLLH, document);
                    ExportLineSurvey(SurveyDrawingEntitiesCountProc, SurveyDrawingEntityProc, exportCalculateLLH, document);

                    geKML kml = new geKML(document);
                    // An existing file is deleted first, then the KML text from ToKML is written
                    // through a BinaryWriter over a newly created stream.
                    if (File.Exists(m_sFileName))
                    {
                        File.Delete(m_sFileName);
                    }
                    FileStream fileStream = new FileStream(m_sFileName, FileMode.Create);
                    BinaryWriter writer = new BinaryWriter(fileStream);
                    writer.Write(kml.ToKML());
                    writer.Close();
                    fileStream.Close();

                    Result = true;
                }
                catch (Exception ex)
                {
                    // Any exception from the delegates, the coordinate conversion or the file
                    // operations ends up here: the user sees a long toast with the message and the
                    // method returns false.
                    Result = false;
                    MIRITIA.Core.Toast.MakeText(m_context, "GoogleEarthKML - Export" + Common.CRCR + ex.Message, ToastLength.Long).Show();
                }
                finally
                {
                    // Runs after both success and failure inside the checked branch, so
                    // subscribers always see 100 once an export was attempted.
                    if (bn != null) { bn(100); }
                }
            }

            return Result;
        }

        /// <summary>
        /// Adds one point folder under the survey folder and one placemark per qualifying point.
        /// Each placemark gets its own schema and extended data holding an optional picture link
        /// and the attributes parsed from the parameter string.
        /// </summary>
        private void ExportPoints(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, bool IsDatum, geDocument doc, ref int iExported)
        {
            string sName;
            string sCode;
            string sComment;

            bool bDeleted;
            bool bUsed;
            bool bForced;
            bool b3DForced;

            string szParameter;

            XYZPoint geo = new XYZPoint();
            GPSPosition local = new GPSPosition();
            
            List<string> LstNames = new List<string>();
            List<string> LstValues = new List<string>();
            
            folderPoint = new geFolder();
            // The datum pass uses the reference points label and the other pass uses the
            // topographic label; both folders hang under folderRil.
            if (IsDatum)
            {
                folderPoint.Name = strList[1];
                folderRil.Features.Add(folderPoint);
            }
            else if (!IsDatum)
            {
                folderPoint.Name = strList[2];
                folderRil.Features.Add(folderPoint);
            }

            List<string> lstParameters;
            int iCount = 0;
            int iTotal = pointCountProc(IsDatum);
            // Points are read from the last index down to index 0, so placemarks appear in the
            // folder in reverse index order.
            for (int iPoint = iTotal - 1; iPoint >= 0; iPoint--)
            {
                iCount++;
                exportPointProc(iPoint, out sName, out sCode, out sComment, out geo, out local, out bUsed, out bForced, out szParameter,
                    out b3DForced, out bDeleted);
                // Only points that are not deleted, are forced and are not 3D-forced are exported;
                // the rest are read but still count toward progress.
                if (!bDeleted && bForced && !b3DForced)
                {
                    iExported++;

                    // The parameter text holds pairs separated by '|', for example
                    // "Layer=A|Depth=2" gives the fields Layer and Depth with the values A and 2.
                    lstParameters = szParameter.Split('|').ToList();
                    LstNames.Clear();
                    LstValues.Clear();

                    // Each exported point gets its own schema whose ID ends with the running
                    // count, for example layerScheme1 for the first exported point.
                    geSchema geS = new geSchema("", "layerScheme" + iExported);

                    // The Picture field is added only when images are exported and a file named
                    // after the point with the current suffix exists in the source image folder.
                    if (m_bExportImage && PointHasImage(sName))
                    {
                        LstNames.Add("Picture");
                        // The link is relative to the KML file and points into the "<kml
                        // name>_kml" folder that WriteSketch fills, so the two paths must stay in
                        // step.
                        LstValues.Add("<![CDATA[<img src=\"" + Path.GetFileNameWithoutExtension(m_sFileName) + "_kml//" + sName + GetSuffixImage() + "\"/>]]>");

                        geDisplayName geDNameImage = new geDisplayName(LstNames[LstNames.Count - 1]);
                        geSimpleField geSimpleFieldImage = new geSimpleField(LstNames[LstNames.Count - 1], geSchemaField.FieldTypes.geString);
                        geSimpleFieldImage.DisplayName = geDNameImage;
                        geS.lstSimpleField.Add(geSimpleFieldImage);
                    }

                    if (m_bExportAttributes)
                    {
                        for (int i = 0; i < lstParameters.Count; i++)
                        {
                            // Only entries with exactly one '=' are used. "a=b=c", "flag" and the
                            // single empty entry produced by an empty parameter string are all
                            // skipped.
                            if (lstParameters[i].Split('=').Length == 2)
                            {
                                LstNames.Add(lstParameters[i].Split('=').ToList()[0]);
                                LstValues.Add(lstParameters[i].Split('=').ToList()[1]);

                                geDisplayName geDName = new geDisplayName(LstNames[LstNames.Count - 1]);
                                geSimpleField geSimpleField = new geSimpleField(LstNames[LstNames.Count - 1], geSchemaField.FieldTypes.geString);
                                geSimpleField.DisplayName = geDName;
                                geS.lstSimpleField.Add(geSimpleField);
                            }
                        }
                    }

                    // The schema is registered in the document so that the schema data below can
                    // refer to it by ID.
                    doc.Schemas.Add(geS);

                    gePlacemark Placemark = new gePlacemark();

                    geExtendedData geED = new geExtendedData();
                    geSchemaData geSD = new geSchemaData(geS.ID);
                    geSD.lstSimpleData = new List<geSimpleData>();
                    // Values are added in the same order as the schema fields, because LstNames
                    // and LstValues grow together.
                    for (int i = 0; i < LstNames.Count; i++)
                    {
                        geSimpleData geSimpleData = new geSimpleData(LstNames[i], LstValues[i]);
                        geSD.lstSimpleData.Add(geSimpleData);
                    }
                    geED.schemaData = geSD;
                    Placemark.ExtendedData = geED;

                    
                    // Latitude and longitude are stored in radians and converted to degrees, for
                    // example 0.5 rad × 180 / π ≈ 28.648°; the height is narrowed to float.
                    geCoordinates Coordinates = new geCoordinates(new geAngle90(local.Latitude * 180 / Math.PI), new geAngle180(local.Longitude * 180 / Math.PI), (float)local.Height);
                    gePoint myPoint = new gePoint(Coordinates);
                    myPoint.AltitudeMode = m_groundMode;

                    Placemark.Geometry = myPoint;

                    Placemark.Name = sName;
                    // The snippet shows the code and the comment on two lines separated by CR LF.
                    Placemark.Snippet = sCode+'\r' + '\n' + sComment;
                    Placemark.Description = "";

                    folderPoint.Features.Add(Placemark);
                }

                // Progress follows the count of points processed, not the index. With 25 points,
                // the step at index 20 is the 5th processed, which reports 100 × 5 / 25 = 20.
                if (iPoint % 10 == 0 && bn != null)
                {
                    bn((int)(100 * iCount / (double)iTotal));
                }
            }
            // A pass that exported nothing leaves no empty folder behind.
            if (folderPoint.Features.Count == 0)
            {
                folderRil.Features.Remove(folderPoint);
            }
        }

        /// <summary>
        /// Checks the source image folder, not the copied one. Point "P12" with image type Original
        /// matches "P12_01HR.jpg" exactly and case-sensitively. The method returns false when the
        /// folder does not exist.
        /// </summary>
        private bool PointHasImage(string sPointName)
        {
            bool bExist = false;

            string sDirPrg = Path.GetDirectoryName(m_sDocumentPath) + "//" + Path.GetFileNameWithoutExtension(m_sDocumentName) + m_sImgPathSuffix + "//";
            
            DirectoryInfo di = new DirectoryInfo(sDirPrg);
            if (di.Exists)
            {         
                FileInfo[] fisJPGs = di.GetFiles("*.jpg");
                foreach (FileInfo fiJPG in fisJPGs)
                {
                    if (fiJPG.Name == sPointName + GetSuffixImage())
                    {
                        bExist = true;
                    }
                }
            }
            return bExist;
        }

        /// <summary>
        /// Maps the image type to a file name suffix: Sketch gives "_01.jpg", Original gives
        /// "_01HR.jpg" and Tag gives "_01INFO.jpg". Any other value gives an empty string.
        /// </summary>
        private string GetSuffixImage()
        {
            string Result = "";

            switch (m_ImageType)
            {
                case TImageType.Original: Result = "_01HR.jpg";
                    break;
                case TImageType.Sketch: Result = "_01.jpg";
                    break;
                case TImageType.Tag: Result = "_01INFO.jpg";
                    break;
            }

            return Result;
        }

        /// <summary>
        /// For each surface, adds a folder under the survey folder and a style named after the
        /// surface, then one filled triangle placemark per face that uses that style.
        /// </summary>
        private void ExportSurface(TExternal_SurfacesCount SurfacesCount, TExternal_ExportSurface Surface, TExternal_ExportSurfaceTriangle exportSurfaceTriangle, geDocument doc)
        {
            string sName;
            int nNbFace;

            int nWallCount = SurfacesCount();
            List<geCoordinates> lstCoordinates = new List<geCoordinates>();
            for (int i = 0; i < nWallCount; i++)
            {
                geFolder folderWall = new geFolder();

                geColor geLineColor = new geColor();
                geColor geFillColor = new geColor();
                // The delegate writes the face count, the name and the line color directly into
                // the geColor that was just created.
                Surface(i, out nNbFace, out sName, out geLineColor.SysColor);
                // The style ID is the surface name, and each face placemark refers to it as "#"
                // plus that name, so two surfaces with the same name produce two styles with the
                // same ID.
                geStyle geStyle = new geStyle(sName);
                folderWall.Name = strList[3] + " - " + sName;
                folderRil.Features.Add(folderWall);

                //--------------------
                // Linestyle
                //--------------------
                geStyle.LineStyle = new geLineStyle();
                geStyle.LineStyle.Color = geLineColor;
                geStyle.LineStyle.Width = 2F;

                //--------------------
                // Fill Style
                //--------------------

                SysColor sysFillColor = SysColor.FromArgb(100, geLineColor.SysColor.R, geLineColor.SysColor.G, geLineColor.SysColor.B);
                // The fill keeps the line color's RGB but uses alpha 100 of 255, about 39%
                // opacity, so triangles are see-through while their edges stay opaque.
                geFillColor.SysColor = sysFillColor;

                geStyle.PolyStyle = new gePolyStyle();
                geStyle.PolyStyle.Color = geFillColor;

                //--------------------
                // Add Style
                //--------------------
                doc.StyleSelectors.Add(geStyle);

                for (int j = 0; j < nNbFace; j++)
                {
                    GPSPosition pt1;
                    GPSPosition pt2;
                    GPSPosition pt3;

                    // Each face is three geodetic corners in radians, converted to degrees with
                    // their heights in the same way as points.
                    exportSurfaceTriangle(i, j, out pt1, out pt2, out pt3);
                    lstCoordinates = new List<geCoordinates>();
                    geCoordinates Coordinates1 = new geCoordinates(new geAngle90(pt1.Latitude * 180 / Math.PI), new geAngle180(pt1.Longitude * 180 / Math.PI), (float)pt1.Height);
                    lstCoordinates.Add(Coordinates1);

                    geCoordinates Coordinates2 = new geCoordinates(new geAngle90(pt2.Latitude * 180 / Math.PI), new geAngle180(pt2.Longitude * 180 / Math.PI), (float)pt2.Height);
                    lstCoordinates.Add(Coordinates2);

                    geCoordinates Coordinates3 = new geCoordinates(new geAngle90(pt3.Latitude * 180 / Math.PI), new geAngle180(pt3.Longitude * 180 / Math.PI), (float)pt3.Height);
                    lstCoordinates.Add(Coordinates3);

                    // The first corner is repeated to close the ring, so a triangle becomes four
                    // coordinates.
                    lstCoordinates.Add(Coordinates1);

                    geLinearRing Ring = new geLinearRing(lstCoordinates);
                    geOuterBoundaryIs OuterBoundary = new geOuterBoundaryIs(Ring);
                    gePolygon Polygon = new gePolygon(OuterBoundary);
                    Polygon.AltitudeMode = m_groundMode;

                    gePlacemark myPlacemark = CreateFeature(Polygon);
                    myPlacemark.StyleUrl = "#" + sName;
                    folderWall.Features.Add(myPlacemark);
                }
            }
        }

        /// <summary>
        /// When there are measurements, adds a GPS folder and a TPS folder under the survey folder
        /// and draws one two-point segment per usable measurement. Folders left empty are removed
        /// again.
        /// </summary>
        private void ExportMeasure(TExternal_MeasBookCount measureCountProc, TExternal_MeasBookType measureTypeProc, TExternal_ExportMeasBookGPS exportMeasureGPSProc, TExternal_ExportMeasBookTPS exportMeasureTPSProc, TExternal_CalculateLLH externalCalculateLLH, geDocument doc)
        {
            int iTotal = measureCountProc();

            // With no measurements, no style and no folders are added.
            if (iTotal > 0)
            {
                bool bDeleted;
                bool bUsed;
                int nType;
                int nDetails;
                uint dwCRC;

                string sPointId;
                string sCode;

                //GPS
                string sEntryTime;
                string sComment;
                string sAntennaType;
                string sSVid;
                XYZPoint antennaOffset;
                XYZPoint localPosition;

                GPSPosition llh1;
                GPSPosition llh2;
                
                double dHeightPole;
                double dHeightHV;
                double dEPE;
                double dGlobalEPE;
                double dHRMS;
                double dVDOP;
                double dPDOP;
                double dRMSDiffAge;
                double dDiffAge;
                double dEast;
                double dNorth;
                double dEllHeight;
                double dOrthoHeight;
                double dTime;

                DateTime TimeStartStatic;
                DateTime TimeStopStatic;
                DateTime TimeMeas;

                int nSatNbUsed;
                int nSatNbTracked;
                int nSatNbRef;
                int nSatMinUsed;
                int nSatMinTracked;
                int nDiffAgeUnit;

                short sInteger;

                float fSigmaEast;
                float fSigmaNorth;
                float fSigmaHeight;

                //TPS

                XYZPoint Instrument_Point;
                XYZPoint Device_Point;

                uint uiTPSId;
                string sTPSType;
                string sTPSSerialNumber;
                string sAngleUnit;
                string sDistanceUnit;
                string sPressureUnit;
                double dInstrumentSetupHeight;
                double dPressure;
                XDouble xHeightOffset;
                double dHeight;
                double dTemperature;
                double dPPM;
                double dtheo_Azimut;
                double dtheo_Zenith;
                double dtheo_Gisement;
                double dHorizontalDistance;
                double dSlopeDistance;

                // A gray style, 2 wide, with the ID "Measure" is registered once for this
                // document.
                geStyle geStyle = new geStyle("Measure");
                geColor geColorMeasure = new geColor();
                geColorMeasure.SysColor = SysColor.Gray;
                geStyle.LineStyle = new geLineStyle();
                geStyle.LineStyle.Color = geColorMeasure;
                geStyle.LineStyle.Width = 2F;
                doc.StyleSelectors.Add(geStyle);

                geFolder myFolderGPS = new geFolder();
                myFolderGPS.Name = strList[4];
                folderRil.Features.Add(myFolderGPS);
                geFolder myFolderTPS = new geFolder();
                myFolderTPS.Name = strList[5];
                folderRil.Features.Add(myFolderTPS);

                // Measurements are read from the last index down to index 0. Types other than GPS
                // and TPS measures are read but produce nothing.
                for (int iItem = iTotal - 1; iItem >= 0 ; iItem--)
                {
                    measureTypeProc(iItem, out nType, out nDetails, out dwCRC);

                    if (nType == (int)TMeasType.typeGPS)
                    {
                        exportMeasureGPSProc(
                             iItem,
                             out dwCRC,
                             out sPointId,
                             out sCode,
                             out sEntryTime,
                             out sComment,
                             out sAntennaType,
                             out antennaOffset,
                             out llh1,
                             out localPosition,
                             out llh2,
                             out dHeightPole,
                             out dHeightHV,
                             out dEPE,
                             out dGlobalEPE,
                             out dHRMS,
                             out dVDOP,
                             out dPDOP,
                             out dRMSDiffAge,
                             out sInteger,
                             out sSVid,
                             out dDiffAge,
                             out dEast,
                             out dNorth,
                             out dEllHeight,
                             out dOrthoHeight,
                             out dTime,
                             out nSatNbUsed,
                             out nSatNbTracked,
                             out nSatNbRef,
                             out nSatMinUsed,
                             out nSatMinTracked,
                             out nDiffAgeUnit,
                             out bUsed,
                             out bDeleted,
                             out TimeStartStatic,
                             out TimeStopStatic,
                             out TimeMeas,
                             out fSigmaEast,
                             out fSigmaNorth,
                             out fSigmaHeight);

                        // A GPS segment runs from llh1 to llh2 in degrees without heights. Only
                        // llh1 is validated, and deleted measurements are skipped.
                        if (!bDeleted && llh1.ValidPosition() == true)
                        {
                            geCoordinates coord1 = new geCoordinates(new geAngle90(llh1.Latitude * 180 / Math.PI), new geAngle180(llh1.Longitude * 180 / Math.PI));
                            geCoordinates coord2 = new geCoordinates(new geAngle90(llh2.Latitude * 180 / Math.PI), new geAngle180(llh2.Longitude * 180 / Math.PI));

                            List<geCoordinates> lstCoordinates = new List<geCoordinates>();
                            lstCoordinates.Add(coord1);
                            lstCoordinates.Add(coord2);
                            geLineString ligneRouge = new geLineString(lstCoordinates);
                            ligneRouge.Tessellate = false;
                            ligneRouge.AltitudeMode = m_groundMode;

                            gePlacemark myPlacemark = CreateFeature(ligneRouge);
                            myPlacemark.Name = sPointId;
                            myPlacemark.StyleUrl = "#MeasureGPS";
                            myFolderGPS.Features.Add(myPlacemark);
                        }
                    }
                    else if (nType == (int)TMeasType.typeTPSMeasure)
                    {
                        // The TPS record is read with true as its second argument. Its instrument
                        // and device points are local XYZ values that must be converted before
                        // use.
                        exportMeasureTPSProc(
                            iItem,
                            true,
                            out dwCRC,
                            out uiTPSId,
                            out sPointId,
                            out sCode,
                            out sTPSType,
                            out sTPSSerialNumber,
                            out dInstrumentSetupHeight,
                            out dPressure,
                            out xHeightOffset,
                            out dHeight,
                            out dTemperature,
                            out dPPM,
                            out dtheo_Azimut,
                            out bUsed,
                            out bDeleted,
                            out TimeMeas,
                            out Instrument_Point,
                            out Device_Point,
                            out sAngleUnit,
                            out sDistanceUnit,
                            out sPressureUnit,
                            out dtheo_Zenith,
                            out dtheo_Gisement,
                            out dHorizontalDistance,
                            out dSlopeDistance);

                        double dLat;
                        double dLon;
                        double dHgt;

                        // Both the instrument and the device conversion must succeed; if either
                        // fails, the measurement is skipped. Only latitude and longitude are kept.
                        if (!bDeleted && externalCalculateLLH(Instrument_Point.X, Instrument_Point.Y, Instrument_Point.Z, out dLat, out dLon, out dHgt))
                        {
                            geCoordinates coord1 = new geCoordinates(new geAngle90(dLat * 180 / Math.PI), new geAngle180(dLon * 180 / Math.PI));
                            if (externalCalculateLLH(Device_Point.X, Device_Point.Y, Device_Point.Z, out dLat, out dLon, out dHgt))
                            {
                                geCoordinates coord2 = new geCoordinates(new geAngle90(dLat * 180 / Math.PI), new geAngle180(dLon * 180 / Math.PI));
                                //Coordonnées du segment
                                List<geCoordinates> lstCoordinates = new List<geCoordinates>();
                                lstCoordinates.Add(coord1);
                                lstCoordinates.Add(coord2);
                                geLineString ligneRouge = new geLineString(lstCoordinates);
                                ligneRouge.Tessellate = false;
                                ligneRouge.AltitudeMode = m_groundMode;
                                gePlacemark myPlacemark = CreateFeature(ligneRouge);
                                myPlacemark.Name = sPointId;
                                myPlacemark.StyleUrl = "#MeasureTPS";
                                myFolderTPS.Features.Add(myPlacemark);
                            }
                        }
                    }
                }

                // Each measurement folder is removed when it received no segment.
                if (myFolderGPS.Features.Count == 0)
                {
                    folderRil.Features.Remove(myFolderGPS);
                }

                if (myFolderTPS.Features.Count == 0)
                {
                    folderRil.Features.Remove(myFolderTPS);
                }
            }
        }


        /// <summary>
        /// Creates a document-level drawing folder, then exports each entity the delegate returns.
        /// ExportVertex is called with false, so it adds placemarks straight to the document and
        /// not to this folder, and the final check removes the folder.
        /// </summary>
        private void ExportLine(TExternal_DrawingEntitiesCount DrawingEntitiesCountProc, TExternal_GetDrawingEntity DrawingEntityProc, TExternal_CalculateLLH externalCalculateLLH, geDocument doc)
        {
            folderDrawing = new geFolder();
            folderDrawing.Name = strList[6];
            doc.Features.Add(folderDrawing);

            XYZPoint[] points;
            AndroidColor color;

            int iTotal = DrawingEntitiesCountProc();
            if (iTotal > 0) 
            {
                for (int i = 0; i < iTotal; i++)
                {
                    // An entity is skipped when the delegate returns false.
                    points = null;
                    if (DrawingEntityProc(i, out points, out color))
                    {
                        ExportVertex(points, doc, false, externalCalculateLLH, color, i);
                    }
                }
            }
            if (folderDrawing.Features.Count == 0)
            {
                doc.Features.Remove(folderDrawing);
            }
        }
        /// <summary>
        /// Same pattern as ExportLine, but the folder hangs under the survey folder. ExportVertex
        /// is called with true, so the placemarks land in this folder. Only the points and the
        /// color returned by the delegate are used.
        /// </summary>
        private void ExportLineSurvey(TExternal_SurveyDrawingEntitiesCount SurveyDrawingEntitiesCountProc, TExternal_GetSurveyDrawingEntity SurveyDrawingEntityProc, TExternal_CalculateLLH externalCalculateLLH, geDocument doc)
        {
            folderDrawing = new geFolder();
            folderDrawing.Name = strList[6];
            folderRil.Features.Add(folderDrawing);

            XYZPoint[] points;
            uint[] arrcodeFont;
            double[] arrParameter;
            AndroidColor color;

            int iTotal = SurveyDrawingEntitiesCountProc();
            if (iTotal > 0)
            {
                for (int i = 0; i < iTotal; i++)
                {
                    points = null;
                    string sName;
                    bool bDeleted;
                    int nPattern;
                    uint uiCRC;
                    if (SurveyDrawingEntityProc(i, out points, out arrParameter, out arrcodeFont, out color, out bDeleted, out sName, out nPattern, out uiCRC))
                    {
                        ExportVertex(points, doc, true, externalCalculateLLH, color, i);
                    }
                }
            }
            if (folderDrawing.Features.Count == 0)
            {
                folderRil.Features.Remove(folderDrawing);
            }
        }
        /// <summary>
        /// Turns one vertex list into a polygon when the first and last input vertices coincide,
        /// and into a line string otherwise. The target is the document when bIsDrawing is false
        /// and folderDrawing when it is true.
        /// </summary>
        private void ExportVertex(XYZPoint[] vertex, geDocument doc, bool bIsDrawing, TExternal_CalculateLLH externalCalculateLLH, AndroidColor color, int indexLine)
        {
            double dLat;
            double dLon;
            double dHgt;
            
            // Fetches or creates the document style for this color; entities with the same color
            // share one style object.
            geStyle geStyle = GetStyle(color, doc);

            List<geCoordinates> lstCoordinates = new List<geCoordinates>();

            for (int i = 0; i < vertex.Length; i++)
            {
                // Vertices whose conversion fails are dropped, so the geometry can have fewer
                // coordinates than the input.
                if (externalCalculateLLH(vertex[i].X, vertex[i].Y, vertex[i].Z, out dLat, out dLon, out dHgt))
                {
                    geCoordinates PtGeo = new geCoordinates(new geAngle90(dLat * 180 / Math.PI), new geAngle180(dLon * 180 / Math.PI), (float)dHgt);
                    lstCoordinates.Add(PtGeo);
                }
            }

            // At least two converted coordinates are needed, which also guarantees the vertex
            // array is not empty before it is indexed.
            if (lstCoordinates.Count >= 2) 
            {
                // Closure is judged on the raw input vertices, not on the converted ones, with a
                // tolerance of 0.001.
                if (IsPolygone(vertex[0], vertex[vertex.Length - 1]))
                {
                    geLinearRing Ring = new geLinearRing(lstCoordinates);
                    geOuterBoundaryIs OuterBoundary = new geOuterBoundaryIs(Ring);
                    gePolygon Polygon = new gePolygon(OuterBoundary);
                    Polygon.AltitudeMode = m_groundMode;

                    // These assignments change the shared color style, so every placemark that
                    // uses that color sees the new unfilled poly style and the replaced line
                    // style.
                    gePolyStyle Fill = new gePolyStyle();
                    Fill.Fill = false;
                    
                    geStyle.PolyStyle = Fill;

                    geStyle.LineStyle = new geLineStyle();
                    geStyle.LineStyle.Color = new geColor();
                    geStyle.LineStyle.Color.SysColor = SysColor.FromArgb(color.R, color.G, color.B);

                    gePlacemark myPlacemark = CreateFeature(Polygon);
                    // Polygon placemarks carry the style inline instead of a StyleUrl.
                    myPlacemark.StyleSelectors.Add(geStyle);

                    if (!bIsDrawing)
                    {
                        doc.Features.Add(myPlacemark);
                    }
                    else if (bIsDrawing)
                    {
                        folderDrawing.Features.Add(myPlacemark);
                    }
                }
                else
                {
                    geLineString Line = new geLineString(lstCoordinates);
                    Line.Tessellate = false;
                    Line.AltitudeMode = m_groundMode;

                    gePlacemark myPlacemark = CreateFeature(Line);

                    if (!bIsDrawing)
                    {
                        // Entities with more than two vertices take label 7 or 9, others take
                        // label 8 or 10. The number is 1-based, for example index 0 gives
                        // "Line_1".
                        if (vertex.Length > 2)
                        {
                            myPlacemark.Name = strList[7] + "_" + (indexLine + 1);
                        }
                        else
                        {
                            myPlacemark.Name = strList[8] + "_" + (indexLine + 1);
                        }
                        myPlacemark.StyleUrl = "#" + geStyle.ID;
                        doc.Features.Add(myPlacemark);
                    }
                    else if (bIsDrawing)
                    {
                        if (vertex.Length > 2)
                        {
                            myPlacemark.Name = strList[9] + "_" + (indexLine + 1);
                        }
                        else
                        {
                            myPlacemark.Name = strList[10] + "_" + (indexLine + 1);
                        }
                        myPlacemark.StyleUrl = "#" + geStyle.ID;
                        folderDrawing.Features.Add(myPlacemark);
                    }
                }
            }
        }

        private bool IsPolygone(XYZPoint pt1, XYZPoint pt2)
        {
            // Two points count as the same when Maths.SamePoint accepts them within 0.001, which
            // marks a closed shape.
            return Maths.SamePoint(pt1, pt2, .001);
        }

        /// <summary>
        /// Searches the document's styles by ID. The ID is "Color_" followed by each channel's
        /// decimal text read as hexadecimal, for example R=10, G=0, B=255 gives 16, 0 and 597, so
        /// "Color_160597".
        /// </summary>
        private geStyle CheckColorStyle(AndroidColor color, geDocument doc)
        {
            geStyle Result = null;
            string sStyleName = "Color_" + int.Parse(color.R.ToString(), NumberStyles.HexNumber) + int.Parse(color.G.ToString(), NumberStyles.HexNumber) + int.Parse(color.B.ToString(), NumberStyles.HexNumber);
            for (int i = 0; i < doc.StyleSelectors.Count; i++)
            {
                if ((doc.StyleSelectors[i] as geStyle) != null && doc.StyleSelectors[i].ID == sStyleName)
                {
                    Result = (geStyle)doc.StyleSelectors[i];
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Creates and registers a style, 2 wide, only when none with this ID exists yet, so
        /// repeated colors reuse one style.
        /// </summary>
        private geStyle GetStyle(AndroidColor color, geDocument doc)
        {
            geStyle geStyle = CheckColorStyle(color, doc);
            if (geStyle == null)
            {
                geStyle = new geStyle("Color_" + int.Parse(color.R.ToString(), NumberStyles.HexNumber) + int.Parse(color.G.ToString(), NumberStyles.HexNumber) + int.Parse(color.B.ToString(), NumberStyles.HexNumber));
                geStyle.LineStyle = new geLineStyle();
                geStyle.LineStyle.Color.SysColor = SysColor.FromArgb(color.R, color.G, color.B);
                geStyle.LineStyle.Width = 2F;
                doc.StyleSelectors.Add(geStyle);
            }
            return geStyle;
        }

        public gePlacemark CreateFeature(geGeometry geometry)
        {
            // Wraps a geometry in an otherwise empty placemark; callers set the name and the
            // style.
            return new gePlacemark { Geometry = geometry };
        }

        /// <summary>
        /// When images are exported, copies each image with the current suffix from the source
        /// folder into "&lt;kml name&gt;_kml" next to the KML file, creating that folder if needed.
        /// Nothing is copied when the source folder does not exist.
        /// </summary>
        private void WriteSketch()
        {
            if (m_bExportImage)
            {
                string sOrigineDirPrg = Path.GetDirectoryName(m_sDocumentPath) + "//" + Path.GetFileNameWithoutExtension(m_sDocumentName) + m_sImgPathSuffix + "//";
                string sTargetDirPrg = Path.GetDirectoryName(m_sFileName) + "//" + Path.GetFileNameWithoutExtension(m_sFileName) + "_kml//";
                if (Directory.Exists(sOrigineDirPrg))
                {
                    if (!Directory.Exists(sTargetDirPrg))
                    {
                        Directory.CreateDirectory(sTargetDirPrg);
                    }

                    DirectoryInfo diOrigin = new DirectoryInfo(sOrigineDirPrg);
                    // Only files that end with the current suffix are copied, for example
                    // "*_01.jpg" for sketches.
                    FileInfo[] fisOriginJPGs = diOrigin.GetFiles("*" + GetSuffixImage());
                    foreach (FileInfo fiJPG in fisOriginJPGs)
                    {
                        // Existing copies are overwritten, so repeated exports refresh the images.
                        File.Copy(fiJPG.FullName, sTargetDirPrg + fiJPG.Name, true);
                    }
                }
            }
        }
    }
}
