/*
 * Declares only delegate types, so every behaviour lies in the method bound to each one. Export
 * works by index: an int-returning count (points, measurement book, drawing entities, parcels,
 * surfaces, ESounder lines) goes with delegates that take an int index and give the whole record
 * back through out parameters. Records are also named by uint IDs, and FindPointByID and
 * FindMesureByID turn such an ID into an int of that index type. Import runs the other way,
 * through Add delegates that take plain values and return a uint ID or an object that later Add
 * calls take as input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    // The callbacks through which the formats read and write the job. The app (025) hands in the
    // job's own methods; each signature follows both the call here and the method handed in there.

    /// <summary>Progress in percent, 0 to 100.</summary>
    public delegate void UpdateProgressProc(int iProgress);

    // points
    public delegate int TExternal_PointCount(bool bDatumPoints);
    /// <summary>
    /// All four results are out parameters, so by C# rules a bound method must assign each of them
    /// on every path that returns, even for an index it cannot serve.
    /// </summary>
    public delegate void TExternal_PointType(bool bDatumPoint, int indexPoint, out int pointType, out uint pointID, out bool used, out DateTime dtDateTime);
    /// <summary>
    /// Returns the whole point in one call. position and gpsPosition are always assigned, being out
    /// parameters, and the separate flags XYZData and GPSData come beside them.
    /// </summary>
    public delegate void TExternal_ExportPoint(int indexPoint, out string sPointName, out string sPointCode, out string sPointDesc, out XYZPoint position, out GPSPosition gpsPosition, out bool XYZData, out bool GPSData, out string GISData, out bool bDeleted, out bool bError);
    /// <summary>
    /// Returns a uint, the type the Find and Get calls take as a point ID. pointRenamed is an
    /// output set by the bound method and is separate from the bOverwrite input.
    /// </summary>
    public delegate uint TExternal_AddPoint(string sPointName, string sPointCode, string sPointDesc, string sLayer, XYZPoint position, bool bXYZData, GPSPosition gpsPosition, string sGISData, bool bOverwrite, out bool pointRenamed);
    /// <summary>
    /// Maps a uint ID to an int, the type PointType and ExportPoint take as indexPoint.
    /// bDatumPoints is the same flag that PointCount and PointType take.
    /// </summary>
    public delegate int TExternal_FindPointByID(uint iID, bool bDatumPoints);
    /// <summary>
    /// Unlike FindPointByID, success comes back as the bool and the ID comes back through iID. Two
    /// flags can narrow the search.
    /// </summary>
    public delegate bool TExternal_FindPointByName(string sPointName, bool bTopoPoints, bool bDatumPoints, out uint iID);
    public delegate bool TExternal_TGetPointImagePathByPointID(uint iID, out string sFileName);
    /// <summary>
    /// A non-generic ArrayList, so the compiler does not check the element type and callers must
    /// cast each element.
    /// </summary>
    public delegate ArrayList TExternal_GetPointMeasures(uint PointID, bool bCheckDeleted);
    /// <summary>
    /// dZ is an XDouble while dE and dN are plain doubles. The bool result comes back beside three
    /// out doubles.
    /// </summary>
    public delegate bool TExternal_CalculateLLH(double dE, double dN, XDouble dZ, out double dLat, out double dLon, out double dHeight);
    /// <summary>
    /// By its signature this mirrors CalculateLLH: the outputs of that delegate are the inputs
    /// here, and the inputs there are the outputs here, again with dZ as an XDouble.
    /// </summary>
    public delegate bool TExternal_CalculateNEZ(double dLat, double dLon, double dHeight, out double dE, out double dN, out XDouble dZ);

    // codes, lines and drawing
    public delegate void TExternal_AddSurveyCode(string sCode, string sDesc, string sLayerName, short iColor, string sLinetypeName, short iSymbol, float dSymbolSize, short iType, out bool pointRenamed);
    /// <summary>
    /// Points and IDs come as two separate lists, so nothing in the types ties their lengths
    /// together. One code string covers the whole polyline.
    /// </summary>
    public delegate void TExternal_AddSurveyPolyline(List<XYZPoint> lstPoints, List<uint> lstIDs, string sCode);
    public delegate void TExternal_AddLine(XYZPoint startPoint, XYZPoint endPoint, string sLayer);
    /// <summary>
    /// Coordinates come as parallel untyped ArrayLists, one for each axis.
    /// </summary>
    public delegate void TExternal_AddPolyLine(ArrayList x, ArrayList y, bool bClosed);
    public delegate void TExternal_AddPolyLine3D(ArrayList x, ArrayList y, ArrayList z, bool bClosed);
    public delegate int TExternal_SurveyDrawingEntitiesCount();
    /// <summary>
    /// Gives one entity as the parallel arrays vertexes, bulges and idPoints. color is
    /// Android.Graphics.Color here, while ExportSurface gives System.Drawing.Color, so the two
    /// kinds of colour need a conversion to be compared.
    /// </summary>
    public delegate bool TExternal_GetSurveyDrawingEntity(int index, out XYZPoint[] vertexes, out double[] bulges, out uint[] idPoints, out Android.Graphics.Color color, out bool closePolygon, out string code, out int iLineNumber, out uint id);
    /// <summary>
    /// Addressed by iLine and iVertex rather than by the entity index. The radius comes only
    /// through dRadius, beside the bool.
    /// </summary>
    public delegate bool TExternal_IsArcSurveyDrawingEntity(int iLine, int iVertex, out double dRadius);
    /// <summary>
    /// For one code and point ID it gives the line number and four position flags at once.
    /// </summary>
    public delegate void TExternal_GetLineNumberAndTestIfIsLastPoint(string sPointCode, uint iPointID, out int iLineNum, out bool bIsFirstPoint, out bool bIsLastPoint, out bool bIsFirstArcPoint, out bool bIsArcPoint);
    public delegate int TExternal_SurveyDrawingParcelsCount();
    /// <summary>
    /// Vertexes come as a List here, while GetSurveyDrawingEntity gives arrays.
    /// </summary>
    public delegate bool TExternal_GetSurveyDrawingParcel(int index, out List<XYZPoint> lstVertexes, out string sParcelName, out double dArea, out bool bClosePolygon);
    public delegate int TExternal_DrawingEntitiesCount();
    public delegate bool TExternal_GetDrawingEntity(int index, out XYZPoint[] vertexes, out Android.Graphics.Color color);

    // GIS
    public delegate ArrayList TExternal_GetGISFeature(int indexPoint);
    /// <summary>
    /// Keyed by a uint feature ID, while GetGISFeature and GetGISAttributes take the int point
    /// index.
    /// </summary>
    public delegate ArrayList TExternal_GetGISAttributesHeader(uint idGISFeature);
    public delegate string[] TExternal_GetGISAttributes(int indexPoint, uint idFeature);
    public delegate uint TExternal_AddGISFeature(string sName);
    /// <summary>
    /// Attaches to the uint that AddGISFeature returns. iType is an int code.
    /// </summary>
    public delegate uint TExternal_AddGISAttribute(uint idFeature, string sName, int iType);

    // measurement book
    public delegate int TExternal_MeasBookCount();
    /// <summary>
    /// Gives the type code, state code and uint ID of the measure at a book index.
    /// </summary>
    public delegate void TExternal_MeasBookType(int iMeasIdx, out int iTypeMeas, out int iState, out uint iMeasureID);
    /// <summary>
    /// Like FindPointByID, maps a uint ID to an int, the type every MeasIdx parameter takes.
    /// </summary>
    public delegate int TExternal_FindMesureByID(uint iID);
    /// <summary>
    /// A whole GPS measure in one call: base and point positions in both XYZPoint and GPSPosition
    /// form, antenna heights, RMS and DOP values, the six distinct terms of a symmetric 3-by-3
    /// covariance (XX, XY, XZ, YY, YZ, ZZ), five satellite counts, epochs and three timestamps.
    /// XRMS, YRMS and dTilt are float, while the other numbers are double.
    /// </summary>
    public delegate void TExternal_ExportMeasBookGPS(int MeasIdx, out uint iPointID, out string sPointName, out string sPointNameref, out string sPointCode, out string sPointDesc, out string sStationName, out XYZPoint BasePos, out GPSPosition BaseGPSPos, out XYZPoint PointPos, out GPSPosition PointGPSPos, out double dBaseAntennaHeight, out double dRoverAntennaHeight, out double dHRMS, out double dVRMS, out double dPDOP, out double dGDOP, out double dVDOP, out double dHDOP, out short iQuality, out string sQuality, out double dCovXX, out double dCovXY, out double dCovXZ, out double dCovYY, out double dCovYZ, out double dCovZZ, out int iGPSSat, out int iGLSSat, out int iGALSat, out int iSBASSat, out int iBDUSat, out int iEpochs, out bool bError, out bool bDeleted, out DateTime dtaMeas, out DateTime dtaUTCBegin, out DateTime dtaUTCEnd, out float XRMS, out float YRMS, out float dTilt);
    /// <summary>
    /// The vertical distances are XDouble while the horizontal ones are double.
    /// </summary>
    public delegate void TExternal_ExportMeasBookGPSDistDist(int MeasIdx, out string sPointName, out string sPoint1Name, out string sPoint2Name, out XYZPoint Point1Pos, out XYZPoint Point2Pos, out double HDistFromPoint1, out double HDistFromPoint2, out XDouble VDistFromPoint1, out XDouble VDistFromPoint2, out double Sq, out bool bError, out bool bDeleted, out DateTime dtaMeas);
    public delegate void TExternal_ExportMeasBookGPSAlignOff(int MeasIdx, out string sPointName, out string sPoint1Name, out string sPoint2Name, out double Distance, out double HorizOffset, out double Sq, out XDouble VertOffset, out bool bError, out bool bDeleted, out DateTime dtaMeas);
    public delegate void TExternal_ExportGetMeasBookGPSExtraData(int MeasIdx, out uint iPointID, out int iGPSModelID, out string sGPSName, out string sGPSL1, out string sGPSL2);
    /// <summary>
    /// bAdjustMeasureOffset is the only input besides MeasIdx; the monitor variant below has no
    /// such input.
    /// </summary>
    public delegate void TExternal_ExportMeasBookTPS(int MeasIdx, bool bAdjustMeasureOffset, out uint iPointID, out uint iStationID, out string sPointName, out string sPointCode, out string sStationName, out string sPointDesc, out double dHA, out double dVA, out XDouble dSD, out double dHP, out double dIH, out double dHACorr, out double dPK, out bool bError, out bool bDeleted, out DateTime dtaMeas, out XYZPoint StationPos, out XYZPoint PointPos, out string sTargetType, out string sMeasureType, out string sAimMode, out double dPPM, out double dOffsetDistance, out double dOffsetVertical, out double dOffsetOffset);
    public delegate void TExternal_ExportMeasBookTPSSetup(int MeasIdx, out int mode, out uint iStationID, out string sStationName, out string sBSPointName, out XYZPoint StationPos, out double dIH, out DateTime dtaMeas, out List<uint> lstIDs, out bool bError);
    /// <summary>
    /// Beside dHA, dVA and dSD it gives two more sets (F1 and F2), a sessionID, and three deltas as
    /// plain doubles.
    /// </summary>
    public delegate void TExternal_ExportMeasBookMonitorTPS(int MeasIdx, out uint pointID, out string sPointName, out string sPointCode, out string sStationName, out string sPointDesc, out double dHA, out double dVA, out XDouble dSD, out double dHP, out double dIH, out double dHACorr, out double dPK, out bool bError, out bool bDeleted, out DateTime dtaMeas, out XYZPoint StationPos, out XYZPoint PointPos, out short mode, out double dHAF1, out double dVAF1, out double dSDF1, out double dHAF2, out double dVAF2, out double dSDF2, out int sessionID, out double deltaX, out double deltaY, out double deltaZ, out string sTargetType, out string sMeasureType, out string sAimMode, out double dPPM);
    /// <summary>
    /// sessionID has the same name and type as the output of ExportMeasBookMonitorTPS.
    /// </summary>
    public delegate void TExternal_ExportMeasBookMonitorTPSSession(int MeasIdx, out int sessionID, out DateTime dtaSession, out bool sessionData, out uint pointID, out XYZPoint PointPos, out bool bError, out bool bDeleted);
    public delegate void TExternal_ExportMeasBookNote(int MeasIdx, out string sCode, out string sNota, out DateTime dtaNota, out string sGISData, out short iNoteType);
    public delegate void TExternal_ExportMeasBookHIDE(int MeasIdx, out string sPointName, out XYZPoint PointPos, out GPSPosition PointGPSPos, out uint iIDPointA, out uint iIDPointB, out string sPointA, out string sPointB, out int iPosToLineAB, out double dDistFromA, out double dDistFromB, out double dHeightDiffFromA, out double dHeightDiffFromB, out DateTime dtaMeas, out bool bError, out bool bDeleted);
    public delegate int TExternal_ExportESounderLineCount();
    /// <summary>
    /// vertexCount is the count of one line, and the vertex delegate below takes the vertex index
    /// together with lineIdx.
    /// </summary>
    public delegate void TExternal_ExportESounderLine(int lineIdx, out string sName, out int vertexCount, out double dLengthTotal, out DateTime dtaStart, out DateTime dtaEnd);
    public delegate void TExternal_ExportESounderLine_Vertex(int lineIdx, int vertIdx, out XYZPoint pos, out GPSPosition gpsPos, out DateTime dtaVertex, out bool bError);

    // surfaces
    public delegate int TExternal_SurfacesCount();
    /// <summary>
    /// nFaces is the number of triangles of a surface, and ExportSurfaceTriangle takes iFace with
    /// the same surface index.
    /// </summary>
    public delegate void TExternal_ExportSurface(int index, out int nFaces, out string sName, out System.Drawing.Color color);
    public delegate void TExternal_ExportSurfaceTriangle(int index, int iFace, out GPSPosition pt1, out GPSPosition pt2, out GPSPosition pt3);
    /// <summary>
    /// The uint that comes back through iIDSurface is what the triangle and save delegates below
    /// take.
    /// </summary>
    public delegate void TAddSurfaceExternal(string sName, out uint iIDSurface);
    /// <summary>
    /// Takes nine raw doubles, the X, Y and Z of three corners, while export gives triangles as
    /// three GPSPosition values.
    /// </summary>
    public delegate void TAddSurfaceTriangleExternal(uint iIDSurface, double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, double dX3, double dY3, double dZ3);
    public delegate void TSaveSurfaceExternal(uint iIDSurface);

    // roads
    public delegate uint TAddAlignment(string sName, double dStartStation);
    public delegate void TSetAlignmentType(uint iAlignment, int iType);
    /// <summary>
    /// dNewStartStation is an XDouble input, and dDeviation is the only output.
    /// </summary>
    public delegate void TAddHALElement(uint iAlignment, XDouble dNewStartStation, double dXstart, double dYstart, double dAzimuth, double dLength, double dStartRadius, double dEndRadius, double dParA, out double dDeviation);
    public delegate void TAddVALElement(uint iAlignment, double dStat, double dElev, double dSlopeIn, double dSlope, double dLength, bool bParabola);
    public delegate void TAddVALVertexesList(uint iAlignment, List<XYZPoint> lstVertexes, bool bParabola);
    /// <summary>
    /// Returns a plain object, so the compiler does not check that the value handed on to
    /// TAddXSectionSurface as xsec is of the kind it needs; the same holds for the surf object
    /// passed to the vertex and CheckSave delegates.
    /// </summary>
    public delegate object TAddXSection(uint iAlignment, double dStat, string sDesc, out double dElev);
    public delegate object TAddXSectionSurface(object xsec, string sName);
    /// <summary>
    /// bSave comes with every vertex, and TXSectionSurfaceCheckSave takes the same surf object.
    /// </summary>
    public delegate void TAddXSectionSurfaceVertex(object surf, double dX, double dY, string sCode, bool bSave);
    public delegate void TXSectionSurfaceCheckSave(object surf);
    public delegate void TAddPolylineReference(string sMainAxis, string sPolyline);

    // coordinate system, localization and stakeout report
    public delegate void TExportCoordinateSystemExternal(out string sName, out string sOpDesc, out double dWGS84DeltaX, out double dWGS84DeltaY, out double dWGS84DeltaZ, out double dWGS84RotX, out double dWGS84RotY, out double dWGS84RotZ, out double dWGS84Scale, out string sDatumName, out double dA1Factor, out double dA2Factor, out string sTrfName, out string sGridType, out string sTypeProj, out double dTrueOrigin, out double dMeridian, out double dFalseEasting, out double dFalseNorthing, out double dScaleFactor, out double dStd1, out double dStd2, out int iDimension, out double dFalseElevation, out double dCentralParallel, out double dStdVertical);
    public delegate void TExportLocalizationExternal(out int iType, out int i2PointsCount, out string sName, out string sTransType, out string sElevType, out string sRms, out string sGeoidFile);
    /// <summary>
    /// Returns the count and also gives one more number through dValue.
    /// </summary>
    public delegate int TExportLocalizationMultiPointsCount(out double dValue);
    /// <summary>
    /// Gives one localization point by index in three forms: TGPSPositionECEF, GPSPosition and a
    /// local XYZPoint.
    /// </summary>
    public delegate bool TExportLocalizationMultiPointsData(int index, out string sDescription, out TGPSPositionECEF PositionECEF, out GPSPosition PositionWGS84, out string sName, out XYZPoint pLocal, out double dHRMS, out double dVRMS, out bool bCanUseHoriz, out bool bCanUseVert);
    /// <summary>
    /// Gives the count through an out parameter, unlike the other count delegates, which return it.
    /// </summary>
    public delegate void TReportStakeoutCountExternal(out int iCount);
    public delegate bool TReportStakeoutDataExternal(int iIndex, out int iType, out string sTargetPoint, out string sStakePoint, out XYZPoint pTargetPos, out XYZPoint pStakePos);
}
