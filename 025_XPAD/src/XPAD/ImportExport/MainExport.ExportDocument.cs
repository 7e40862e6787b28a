/*
 * Exports the open surveying project to an interchange file, or to two files for one format, as
 * part of the MainExport activity class. ExportDocument takes the document from
 * MainActivity.AppActivity and builds an output path in the export subfolder next to the project
 * file. It then switches on AppSettings.ExportType. Each case swaps in its own extension from the
 * string table, builds a format-specific writer and hands it delegates bound to methods of the
 * document and its Survey and Drawing parts, so the writer pulls points, measurement books and
 * entities itself while writing. Option flags and thresholds are read from ResourceIds, and the
 * method needs a loaded document with FilePath set before it is called.
 */
using System.Collections;
using System.IO;

using MIRITIA.ImportExport;
using static MIRITIA.Report.XPADReport;

using Android.Content;

using Surveying;

namespace XPAD.ImportExport
{
  public partial class MainExport : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
  {
    /// <summary>
    /// Writes the open project to one file in the export folder beside the project file, in the
    /// format chosen by AppSettings.ExportType. Each case sets its own extension, builds its
    /// exporter and passes survey callbacks into it. A type with no case (for example 20, 29 or 30)
    /// creates the folder but writes nothing.
    /// </summary>
    public static void ExportDocument()
    {
      // FileName holds three values in turn: the export folder, then the project file name inside
      // that folder, then that path with the chosen format's extension. Every case starts from
      // this last form, and case 22 derives two further names from it.
      string FileName;
      // Holding the document in a local binds every delegate created below to this one instance,
      // even if the activity's Document property is reassigned while the export runs.
      CommandLineInvoker Document;

      // A null document ends the method with a NullReferenceException at the first member access
      // below. If FilePath is null, Path.GetDirectoryName returns null and Path.Combine then
      // throws ArgumentNullException, so no folder is created and nothing is written.
      Document = MainActivity.AppActivity.Document;

      // The export folder is always a subfolder of the project file's own directory, so exports
      // from different projects in one directory share this folder.
      FileName = Path.Combine(Path.GetDirectoryName(Document.FilePath), CommandLineInvoker.StrDefaultExportFolder);//exportuje se do distinct existujiciho adresare

      // The folder is created on demand so that every exporter below can assume its target
      // directory exists. Directory.CreateDirectory also creates any missing parent folders.
      if (!Directory.Exists(FileName))
      {
        // Only the side effect matters here, and the returned DirectoryInfo stays in this local.
        // CreateDirectory does not fail when the folder already exists, so a folder created
        // between the Exists check and this call raises no error.
        DirectoryInfo TempDirectoryInfo = Directory.CreateDirectory(FileName);
      }

      // The output name is the project file name moved into the export folder; each case then
      // swaps the extension. For example, "site.prj" becomes "export/site.prj" and then
      // "export/site.ext". Cases 1, 6, 7, 10, 14, 16, 17 and 32 all use string 33023, so for one
      // project they resolve to the same path. Cases 8 and 9 likewise share 59357.
      FileName = Path.Combine(FileName, Path.GetFileName(Document.FilePath));//nazev souboru se vytvari podle uzivatelem zadaneho podle jmena pracovniho souboru
  
      // ExportType is read once, so the whole call follows one setting even if it changes
      // meanwhile. The switch has no default branch and every case ends with break, so at most one
      // case body runs, and any number without a case leaves the switch at once.
      switch (MainActivity.AppActivity.AppSettings.ExportType)
      {
        // DXF is the one format handed the whole activity and document instead of a list of
        // callbacks, so DxfExporter2 reaches drawing data through the document itself rather than
        // through delegates chosen in this method.
        case 0:
          // Path.ChangeExtension replaces only the last extension, and it adds one if the name has
          // none.
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(4074));

          // Unlike most writers here, DxfExporter2 gets the output path in the export call rather
          // than in its constructor, so the same instance is not tied to one file until ExportDxf
          // runs.
          DxfExporter2 TempDxfExporter = new DxfExporter2(MainActivity.AppActivity, Document);

          // The second argument is a bit test: DXFOptions is masked with one resource value and
          // compared with another. This makes the flag depend on selected bits only, not on the
          // whole options value.
          TempDxfExporter.ExportDxf(FileName,
                                    (((int)Document.CadConfig.DXFOptions & ResourceIds.GetInt(250549)) == ResourceIds.GetInt(250553)));

          break;
        // Case 1 writes delimited text laid out by the user's ASCII scheme named in
        // AppSettings.ExportASCIISchema. The scheme is loaded first, then one of four calls runs
        // according to ExportDataType: topo points, reference points, GPS measurement books or TPS
        // measurement books.
        case 1:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));

          // One list gathers problems from both stages. LoadSchemeData adds scheme errors to it,
          // and the same list is then handed to the export call that runs, so anything collected
          // during the export ends up in one place.
          ArrayList ReportErrors;
          // The null start value is never read. Because ErrorText is an out argument,
          // LoadSchemeData has to assign it before it returns normally.
          string ErrorText = null;
          bool SetHeading = false, IgnoreDataInPolylines = false;
          char Separator = '\0';
          // Each export call gets a boolean made by comparing SchemeFieldCount with a resource
          // threshold. For example, if that threshold were 2, a scheme with 3 fields would pass
          // true and one with 2 fields would pass false.
          int SchemeFieldCount = 0;
          // CleanedPointCount receives the count reported by whichever export call runs. If
          // ExportData matches none of the four kinds, it keeps its starting value of 0.
          int CleanedPointCount = 0;
          short ExportCoordX_StartPosition = 0, ExportCoordY_StartPosition = 0, ExportCoordZ_StartPosition = 0;
          short ExportCoordX_Lenght = 0, ExportCoordY_Lenght = 0, ExportCoordZ_Lenght = 0;

          // A new list is made on every call, so errors from an earlier export never appear in
          // this one.
          ReportErrors = new ArrayList();

          // Casting an int to an enum never throws in C#. A stored value outside the enum's named
          // members therefore still reaches the comparisons below and simply matches none of them.
          TImportExportASCIIData ExportData = (TImportExportASCIIData)MainActivity.AppActivity.AppSettings.ExportDataType;
          // The constructor gets the app data folder and the project's own East, North and
          // elevation names from CoordinateOptions, so a project that renames its axes passes
          // different names here. The activity is cast to Android.Content.Context, which it
          // derives from.
          TImpExpASCII TImpExpASCIIInstance = new TImpExpASCII((Android.Content.Context)MainActivity.AppActivity,
                                                               MainActivity.AppDataFolder,
                                                               Document.LineStore.CoordinateOptions.EastName,
                                                               Document.LineStore.CoordinateOptions.NorthName,
                                                               Document.LineStore.CoordinateOptions.ElevName);
          // LoadSchemeData must run before any export below, because it fills Separator,
          // SchemeFieldCount and the coordinate positions through out parameters. Without it the
          // exports would get the initial values, such as Separator '\0' and a field count of 0.
          // Problems with the scheme are collected in ErrorText and ReportErrors rather than
          // stopping the export.
          TImpExpASCIIInstance.LoadSchemeData(ExportData, MainActivity.AppActivity.AppSettings.ExportASCIISchema, out Separator, out SchemeFieldCount, out ErrorText, out IgnoreDataInPolylines, out SetHeading, ReportErrors, ResourceIds.GetInt(250557) != 0, out ExportCoordX_StartPosition, out ExportCoordY_StartPosition, out ExportCoordZ_StartPosition, out ExportCoordX_Lenght, out ExportCoordY_Lenght, out ExportCoordZ_Lenght);

          // Only the four data kinds tested here produce a file. Any other ExportDataType leaves
          // the ASCII output unwritten even though the scheme was loaded.
          if ((int)ExportData == ResourceIds.GetInt(250561))
            TImpExpASCIIInstance.ExportPoints(new TExternal_PointCount(Document.Survey.External_PointCount),
                                              new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                              new TExternal_PointType(Document.Survey.External_PointType),
                                              ResourceIds.GetInt(250565) != 0,
                                              FileName,
                                              Document.LineStore.Options.SwapAxes,
                                              Document.LineStore.Options.UseLonLat,
                                              (int)Document.LineStore.Ellipsoid.Axis_a,
                                              (int)Document.LineStore.Ellipsoid.Axis_b,
                                              (int)Document.LineStore.Ellipsoid.Flattening,
                                              Separator,
                                              (SchemeFieldCount > ResourceIds.GetInt(250569)),
                                              ReportErrors,
                                              ResourceIds.GetInt(250573) != 0,
                                              out CleanedPointCount);
          else if ((int)ExportData == ResourceIds.GetInt(250577))
            TImpExpASCIIInstance.ExportPoints(new TExternal_PointCount(Document.Survey.External_PointCount),
                                              new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                              new TExternal_PointType(Document.Survey.External_PointType),
                                              ResourceIds.GetInt(250581) != 0,
                                              FileName, 
                                              Document.LineStore.Options.SwapAxes,
                                              Document.LineStore.Options.UseLonLat,
                                              (int)Document.LineStore.Ellipsoid.Axis_a,
                                              (int)Document.LineStore.Ellipsoid.Axis_b,
                                              (int)Document.LineStore.Ellipsoid.Flattening,
                                              Separator,
                                              (SchemeFieldCount > ResourceIds.GetInt(250585)),
                                              ReportErrors,
                                              ResourceIds.GetInt(250589) != 0,
                                              out CleanedPointCount);
          else if ((int)ExportData == ResourceIds.GetInt(250593))
            TImpExpASCIIInstance.ExportMeasuresGPS(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                                   new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                                   new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                                   new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                                   new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                   new TExternal_ExportGetMeasBookGPSExtraData(Document.Survey.External_ExportMeasBookGPSExtraData),//pro vypocet MSE
                                                   FileName,
                                                   Document.LineStore.CoordinateOptions.CoordOrderXY,
                                                   Document.LineStore.Options.SwapAxes,
                                                   Document.LineStore.Options.DrawingDecimalPoint,
                                                   Document.LineStore.Options.UseElevation,
                                                   (int)Document.LineStore.Ellipsoid.Axis_a,
                                                   (int)Document.LineStore.Ellipsoid.Axis_b,
                                                   (int)Document.LineStore.Ellipsoid.Eccentricity,
                                                   (int)Document.LineStore.Ellipsoid.Flattening,
                                                   (int)Document.LineStore.Ellipsoid.InverseFlattening,
                                                   Separator,
                                                   (SchemeFieldCount > ResourceIds.GetInt(250597)),
                                                   ReportErrors,
                                                   out CleanedPointCount);
          else if ((int)ExportData == ResourceIds.GetInt(250601))
            TImpExpASCIIInstance.ExportMeasuresTPS(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                                   new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                                   new TExternal_ExportMeasBookMonitorTPS(Document.Survey.External_ExportMeasBookMonitorTPS),
                                                   new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                                   new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                   FileName,
                                                   Document.LineStore.CoordinateOptions.CoordOrderXY,
                                                   Document.LineStore.Options.SwapAxes,
                                                   Document.LineStore.Options.DrawingDecimalPoint,
                                                   Document.LineStore.Options.UseElevation,
                                                   (int)Document.LineStore.Ellipsoid.Axis_a,
                                                   (int)Document.LineStore.Ellipsoid.Axis_b,
                                                   (int)Document.LineStore.Ellipsoid.Eccentricity,
                                                   (int)Document.LineStore.Ellipsoid.InverseFlattening,
                                                   Separator,
                                                   (SchemeFieldCount > ResourceIds.GetInt(250605)),
                                                   ReportErrors,
                                                   out CleanedPointCount,
                                                   ResourceIds.GetInt(250609) != 0);
          

          // The two point calls above differ only in the point callback (topo or reference) and
          // their resource flags. The GPS book call adds an extra-data callback and passes
          // Flattening among the ellipsoid values. The TPS book call uses the monitor-book
          // callback, leaves Flattening out and ends with one more resource flag.
          break;
        // Case 2 writes a GSI file and loads no scheme. The layout comes from the GSIExport
        // settings, except in the last two branches, which use resource flags and a string-table
        // separator instead.
        case 2:
          // ExportDataType is read from the settings again here, so the GSI branches below and the
          // ASCII branches use the same setting with different resource comparisons.
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59348));
          // These names differ from case 1's ExportData and CleanedPointCount because all sections
          // of a C# switch share one declaration space. Redeclaring a name already declared in
          // another case would not compile.
          TImportExportASCIIData ExportDataType;
          // Every branch below fills this through its out parameter, so after a matched branch it
          // holds that branch's count, and it stays 0 when none matches.
          int CleanedPointCountGSI = 0;

          ExportDataType = (TImportExportASCIIData)MainActivity.AppActivity.AppSettings.ExportDataType;

          // The output path is fixed in the constructor, so none of the export calls below takes a
          // path, and every branch writes to this one file. There are seven branches: two
          // ExportPoints calls, four ExportMeasureTPS calls and one ExportMeasuredPointsPhytagoras
          // call, which takes both TPS and GPS book callbacks.
          TImpExpGSI ImpExpGSI = new TImpExpGSI((Android.Content.Context)MainActivity.AppActivity, FileName);

          // The two point branches differ only in their resource flags and in the data kind they
          // pass to the exporter. All GSI attribute options come from the user's GSIExport
          // settings.
          if ((int)ExportDataType == ResourceIds.GetInt(250613))
            ImpExpGSI.ExportPoints(new TExternal_PointCount(Document.Survey.External_PointCount),
                                   new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                   new TExternal_PointType(Document.Survey.External_PointType),
                                   new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint),
                                   ResourceIds.GetInt(250617) != 0,
                                   MainActivity.AppActivity.AppSettings.GSIExport.Attribute,
                                   MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute,
                                   MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute,
                                   MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before,
                                   MainActivity.AppActivity.AppSettings.GSIExport.Separator,
                                   (TImportExportASCIIData)ResourceIds.GetInt(250621),
                                   out CleanedPointCountGSI);
          else if ((int)ExportDataType == ResourceIds.GetInt(250625))
            ImpExpGSI.ExportPoints(new TExternal_PointCount(Document.Survey.External_PointCount),
                                   new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                   new TExternal_PointType(Document.Survey.External_PointType),
                                   new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint),
                                   ResourceIds.GetInt(250629) != 0,
                                   MainActivity.AppActivity.AppSettings.GSIExport.Attribute,
                                   MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute,
                                   MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute,
                                   MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before,
                                   MainActivity.AppActivity.AppSettings.GSIExport.Separator,
                                   (TImportExportASCIIData)ResourceIds.GetInt(250633),
                                   out CleanedPointCountGSI);
          else if ((int)ExportDataType == ResourceIds.GetInt(250637))
            ImpExpGSI.ExportMeasureTPS(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                       new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                       new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                       new TExternal_ExportMeasBookNote(Document.Survey.External_ExportMeasBookNote),//komentare
                                       new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                       new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                       new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),//TPS Automatic check
                                       new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),//TPS Automatic check
                                       new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint),
                                       MainActivity.AppActivity.AppSettings.GSIExport.Attribute,
                                       MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute,
                                       MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute,
                                       MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before,
                                       MainActivity.AppActivity.AppSettings.GSIExport.Separator,
                                       ExportDataType,
                                       Document.LineStore.Options.DrawingDecimalPoint,
                                       out CleanedPointCountGSI);
          else if ((int)ExportDataType == ResourceIds.GetInt(250641))
            ImpExpGSI.ExportMeasureTPS(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                       new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                       new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                       new TExternal_ExportMeasBookNote(Document.Survey.External_ExportMeasBookNote),//komentare
                                       new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                       new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                       new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),//TPS Automatic check
                                       new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),//TPS Automatic check
                                       new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint),
                                       MainActivity.AppActivity.AppSettings.GSIExport.Attribute,
                                       MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute,
                                       MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute,
                                       MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before,
                                       MainActivity.AppActivity.AppSettings.GSIExport.Separator,
                                       ExportDataType,
                                       Document.LineStore.Options.DrawingDecimalPoint,
                                       out CleanedPointCountGSI);
          else if ((int)ExportDataType == ResourceIds.GetInt(250645))
            ImpExpGSI.ExportMeasuredPointsPhytagoras(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                                     new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                                     new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                                     new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                                     new TExternal_ExportMeasBookNote(Document.Survey.External_ExportMeasBookNote),//komentare
                                                     new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                                     new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                     MainActivity.AppActivity.AppSettings.GSIExport.Attribute,
                                                     MainActivity.AppActivity.AppSettings.GSIExport.MergeAttribute,
                                                     MainActivity.AppActivity.AppSettings.GSIExport.CodeAsAttribute,
                                                     MainActivity.AppActivity.AppSettings.GSIExport.Attribute_Before,
                                                     MainActivity.AppActivity.AppSettings.GSIExport.Separator,
                                                     out CleanedPointCountGSI);
          else if ((int)ExportDataType == ResourceIds.GetInt(250649))
             ImpExpGSI.ExportMeasureTPS(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                       new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                       new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                       new TExternal_ExportMeasBookNote(Document.Survey.External_ExportMeasBookNote),//komentare
                                       new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                       new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                       new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),//TPS Automatic check
                                       new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),//TPS Automatic check
                                       new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint),
                                       ResourceIds.GetInt(250653) != 0,
                                       ResourceIds.GetInt(250657) != 0,
                                       ResourceIds.GetInt(250661) != 0,
                                       ResourceIds.GetInt(250665) != 0,
                                       StringTable.GetString2(3642),
                                       ExportDataType,
                                       Document.LineStore.Options.DrawingDecimalPoint,
                                       out CleanedPointCountGSI);
          else if ((int)ExportDataType == ResourceIds.GetInt(250669))
            ImpExpGSI.ExportMeasureTPS(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                       new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                       new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                       new TExternal_ExportMeasBookNote(Document.Survey.External_ExportMeasBookNote),//komentare
                                       new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                       new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                       new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),//TPS Automatic check
                                       new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),//TPS Automatic check
                                       new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint),
                                       ResourceIds.GetInt(250673) != 0,
                                       ResourceIds.GetInt(250677) != 0,
                                       ResourceIds.GetInt(250681) != 0,
                                       ResourceIds.GetInt(250685) != 0,
                                       StringTable.GetString2(435),
                                       (TImportExportASCIIData)ResourceIds.GetInt(250689),
                                       Document.LineStore.Options.DrawingDecimalPoint,
                                       out CleanedPointCountGSI);

          // In the last two ExportMeasureTPS branches, the four attribute flags come from
          // resources instead of GSIExport and the separator comes from the string table. Only the
          // final branch also replaces ExportDataType with a resource value. The first two TPS
          // branches pass the user's settings and ExportDataType unchanged.
          break;
        // Case 3 writes LandXML with one export call and no choice of data kind, unlike cases 1
        // and 2.
        case 3:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(15291));

          // As with GSI, the path is fixed at construction and not passed again to Export.
          TLandXML TLandXMLInstance = new TLandXML((Android.Content.Context)MainActivity.AppActivity, FileName);
          // Export fills this with the count it reports, through its out parameter.
          int ExportLandXmlPointCount;

          // LandXML receives both topo and reference point callbacks together with the drawing
          // entities, so one file holds all three.
          TLandXMLInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                  new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                  new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                  new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),
                                  new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),
                                  out ExportLandXmlPointCount);

          break;
        // Case 4 writes a Google Earth KML file. Its constructor takes an altitude mode, an image
        // type and two flags from resources, plus the image folder suffix and export folder name
        // from CommandLineInvoker.
        case 4:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(1678));

          // The KML exporter gets both the project path and the export folder name, and the
          // document title is the output file name without its extension.
          TGoogleEarthKML TGoogleEarthKMLInstance = new TGoogleEarthKML((Android.Content.Context)MainActivity.AppActivity,
                                                                        Document.FilePath,
                                                                        FileName,
                                                                        Path.GetFileNameWithoutExtension(FileName),
                                                                        (Google.KML.geAltitudeModeEnum)ResourceIds.GetInt(250693),
                                                                        CommandLineInvoker.ImageFolderSuffix,
                                                                        CommandLineInvoker.StrDefaultExportFolder,
                                                                        ResourceIds.GetInt(250697) != 0,
                                                                        ResourceIds.GetInt(250701) != 0,
                                                                        (TGoogleEarthKML.TImageType)ResourceIds.GetInt(250705));
          // Export fills the point count through its out parameter, and ExportToGoogleEarthKMLOK
          // holds its boolean result.
          int ExportGoogleEarthKMLPointCount;

          // Surfaces and drawing entities come from the document itself, while points and
          // measurement books come from Survey. Both sources have to be loaded before exporting.
          bool ExportToGoogleEarthKMLOK = TGoogleEarthKMLInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                           new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                           new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                           new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                           new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                           new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                           new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                           new TExternal_CalculateLLH(Document.External_CalculateLLH),
                                           new TExternal_SurfacesCount(Document.External_SurfacesCount),
                                           new TExternal_ExportSurface(Document.External_ExportSurface),
                                           new TExternal_ExportSurfaceTriangle(Document.External_ExportSurfaceTriangle),
                                           new TExternal_DrawingEntitiesCount(Document.Drawing.External_DrawingEntitiesCount),
                                           new TExternal_GetDrawingEntity(Document.Drawing.External_GetDrawingEntity),
                                           new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),//TPS Automatic check
                                           new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),//TPS Automatic check
                                           out ExportGoogleEarthKMLPointCount);
          
          break;
        // Case 5 hands TStarNET the TPS measurement books and the reference points only. No topo
        // point callback is given, so topo points reach this file only if the exporter gets them
        // through the books.
        case 5:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(39277));

          // The path goes in at construction, and Export then takes only callbacks and the out
          // count.
          TStarNET TStarNETInstance = new TStarNET((Android.Content.Context)MainActivity.AppActivity, FileName);
          int ExportStarNetPointCount;

          TStarNETInstance.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                  new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                  new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                  new TExternal_PointCount(Document.Survey.External_PointCount),
                                  new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                  out ExportStarNetPointCount);

          break;
        // Case 6 gives TExportTopko topo and reference points, point types, GPS and TPS books, and
        // the GPS distance-distance and alignment-offset book callbacks.
        case 6:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));

          // TExportTopko also receives the project file path alongside the output name.
          TExportTopko TExportTopkoInstance = new TExportTopko((Android.Content.Context)MainActivity.AppActivity, FileName, Document.FilePath);

          // This Export call has no out parameter and no return value is read, so any outcome
          // stays inside the exporter.
          TExportTopkoInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                      new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                      new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                      new TExternal_PointType(Document.Survey.External_PointType),
                                      new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                      new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                      new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                      new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                      new TExternal_ExportMeasBookGPSDistDist(Document.Survey.External_ExportMeasBookGPSDistDist),
                                      new TExternal_ExportMeasBookGPSAlignOff(Document.Survey.External_ExportMeasBookGPSAlignOff));
          break;
        // Case 7 passes the same callback list as case 6, in the same order, except that the
        // reference point export is left out. It also uses case 6's extension, so both write the
        // same file name.
        case 7:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));
  
          // Only the output path is given here. Unlike TExportTopko, no project file path is
          // passed.
          TExportLGE TExportLGEInstance = new TExportLGE((Android.Content.Context)MainActivity.AppActivity, FileName);

          TExportLGEInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                    new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                    new TExternal_PointType(Document.Survey.External_PointType),
                                    new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                    new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                    new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                    new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                    new TExternal_ExportMeasBookGPSDistDist(Document.Survey.External_ExportMeasBookGPSDistDist),
                                    new TExternal_ExportMeasBookGPSAlignOff(Document.Survey.External_ExportMeasBookGPSAlignOff));
          break;
        // Case 8 exports measurement books only: the GPS, TPS and HIDE book callbacks plus the
        // document's LLH calculation, with no point callbacks.
        case 8:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59357));

          TMeridianaCST MeridianaCST = new TMeridianaCST((Android.Content.Context)MainActivity.AppActivity, FileName);

          MeridianaCST.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                              new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                              new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                              new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                              new TExternal_ExportMeasBookHIDE(Document.Survey.External_ExportMeasBookHIDE),
                              new TExternal_CalculateLLH(Document.External_CalculateLLH));
          break;
        // Case 9 uses case 8's extension and its GPS, TPS and HIDE book callbacks. Instead of the
        // LLH calculation it takes the topo point count and topo point export.
        case 9:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59357));

          TLeonardo Leonardo = new TLeonardo((Android.Content.Context)MainActivity.AppActivity, FileName);

          bool LeonardoExportResult = Leonardo.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                      new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                      new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                      new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                      new TExternal_ExportMeasBookHIDE(Document.Survey.External_ExportMeasBookHIDE),
                      new TExternal_PointCount(Document.Survey.External_PointCount),
                      new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint));

          break;
        // Case 10 writes a GeoMap file from GPS and TPS books and passes the project's decimal
        // point setting.
        case 10:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));

          TGeoMap GeoMapInstance = new TGeoMap((Android.Content.Context)MainActivity.AppActivity, FileName);

          // Out arguments must be assigned by the callee before it returns, so these empty
          // starting values are always replaced when Export returns normally.
          string MeasBookID = "";
          string MeasBookIDXY = "";

          // The export name passed below is the output file name without its extension. MeasBookID
          // and MeasBookIDXY are out parameters that the exporter fills.
          TGeoMap GeoMap = new TGeoMap((Android.Content.Context)MainActivity.AppActivity, FileName);

          // For an output path ending in "site.ext", the first argument is "site". The two book
          // IDs come back through the last two out parameters.
          bool ExportGeoMapFull = GeoMap.Export(Path.GetFileNameWithoutExtension(FileName),
                                                new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                                new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                                new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                                new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                                Document.LineStore.Options.DrawingDecimalPoint,
                                                out MeasBookID,
                                                out MeasBookIDXY);
          break;
        // Case 11 gives TRTKLatvia only the GPS and HIDE book callbacks, with no point or TPS
        // input.
        case 11:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59366));

          TRTKLatvia RTKLatvia = new TRTKLatvia((Android.Content.Context)MainActivity.AppActivity, FileName);

          bool ExportRTK = RTKLatvia.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                            new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                            new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                            new TExternal_ExportMeasBookHIDE(Document.Survey.External_ExportMeasBookHIDE));
          break;
        // Case 12 gives TVZDLatvia the GPS and HIDE books, two receiver strings from GetGPSInfo
        // and the GPS store's file name.
        case 12:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(36280));

          // GetGPSInfo supplies all five GNSS strings and a short through out parameters, so they
          // are always assigned before VZDLatvia uses the first two.
          string GNSSRedMapIDDat, RedModelIDDat, GNSSReceiverModelDat, GNSSRTKMountingTypeDat, GNSSCalibrationDat;
          short GPSTimeZone;
          // If the threshold were 0, a SourcePath such as "/data/gps/region.grd" would pass and
          // GNSSRedMapID would become "region.grd", while an empty path would leave it empty. A
          // null SourcePath throws NullReferenceException at the Length check.
          string GNSSRedMapID = "";

          // GetGPSInfo runs before the exporter is built and fills all six of its out arguments.
          // It does not depend on the GPS store length check that follows.
          GetGPSInfo(out GNSSRedMapIDDat, out RedModelIDDat, out GNSSReceiverModelDat, out GNSSRTKMountingTypeDat, out GNSSCalibrationDat, out GPSTimeZone);

          // GNSSRedMapID stays empty unless the GPS store path is longer than the resource
          // threshold. Only then is its file name passed on.
          if (Document.GpsStore.SourcePath.Length > ResourceIds.GetInt(250709))
            GNSSRedMapID = Path.GetFileName(Document.GpsStore.SourcePath);

          // The constructor gets both the full path and the base name without extension.
          TVZDLatvia VZDLatvia = new TVZDLatvia((Android.Content.Context)MainActivity.AppActivity, FileName, Path.GetFileNameWithoutExtension(FileName));

          bool ExportTXT = VZDLatvia.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                            new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                            new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                            new TExternal_ExportMeasBookHIDE(Document.Survey.External_ExportMeasBookHIDE),
                                            GNSSRedMapIDDat, RedModelIDDat, GNSSRedMapID);
          break;
        // Case 13 gives TNetCadNCN only three callbacks: point count, topo point export and point
        // type. No drawing entities or books are passed.
        case 13:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59375));

          TNetCadNCN NCN = new TNetCadNCN((Android.Content.Context)MainActivity.AppActivity, FileName);

          NCN.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                      new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                      new TExternal_PointType(Document.Survey.External_PointType));
          break;
        // Case 14 gives T3DSystem topo points, point types and survey drawing entities, and passes
        // CoordOrderXY as its last argument.
        case 14:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));

          T3DSystem T3DSystemInstance = new T3DSystem((Android.Content.Context)MainActivity.AppActivity, FileName);

          bool T3DSystemCSVExportResult = T3DSystemInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                                                   new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                                   new TExternal_PointType(Document.Survey.External_PointType),
                                                                   new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),
                                                                   new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),
                                                                   Document.LineStore.CoordinateOptions.CoordOrderXY);
          break;
        // Case 15 writes GPX from topo and reference points, with the application name and version
        // as the first two Export arguments.
        case 15:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59384));

          TGPX TGPXInstance = new TGPX((Android.Content.Context)MainActivity.AppActivity, FileName);
          int LinesCount;
          bool TGPXExportResult = TGPXInstance.Export(MainActivity.APP_NAME,
                                                      MainActivity.APP_VERSION,
                                                      new TExternal_PointCount(Document.Survey.External_PointCount),
                                                      new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                      new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                                      out LinesCount);
          break;
        // Case 16 gives TRTKPolski points of both kinds, point types, GPS books with their extra
        // data and per-point measures. It also reads the name of the GPS store's active coordinate
        // system.
        case 16:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));

          // The operation name comes from the GPS store, so this export expects that store to be
          // loaded.
          string OperationName = Document.GpsStore.ActiveCoordSystem.Name;

          // This needs a name other than case 12's GNSSRedMapID because switch sections share one
          // scope.
          string GNSSRedMapID1 = "";

          // As in case 12, the GNSS file name is used only when the GPS store path is longer than
          // the threshold; otherwise an empty string is passed.
          if (Document.GpsStore.SourcePath.Length > ResourceIds.GetInt(250713))
            GNSSRedMapID1 = Path.GetFileName(Document.GpsStore.SourcePath);

          // This exporter takes the share-file callback and the report header and logo from the
          // settings, so it can offer the produced file for sharing.
          TRTKPolski RTKPolski = new TRTKPolski(FileName,
                                                Document.LineStore.CoordinateOptions.CoordOrderXY,
                                                Document.LineStore.CoordinateOptions.EastName,
                                                Document.LineStore.CoordinateOptions.NorthName,
                                                Document.LineStore.CoordinateOptions.ElevName,
                                                Document.FilePath,
                                                ShareFileActivity2.ShowShareFile,
                                                MainActivity.AppActivity.AppSettings.ReportSettings.Header,
                                                MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

          // ActiveCoordSystem.Name and SourcePath.Length are read above without null checks, so if
          // either object is null the method ends with a NullReferenceException before this export
          // runs.
          RTKPolski.Export(Path.GetFileNameWithoutExtension(FileName),
                           OperationName,
                           GNSSRedMapID1,
                           new TExternal_PointCount(Document.Survey.External_PointCount),
                           new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                           new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                           new TExternal_PointType(Document.Survey.External_PointType),
                           new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                           new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                           new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                           new TExternal_ExportGetMeasBookGPSExtraData(Document.Survey.External_ExportMeasBookGPSExtraData),
                           new TExternal_GetPointMeasures(Document.Survey.External_GetPointMeasures));
          break;
        // Case 17 writes through TRTKPolskiSUD. It uses case 16's extension and the same
        // constructor arguments, and adds receiver data from GetGPSInfo, the project owner and
        // timestamp, HIDE books, and localization, coordinate-system and stakeout callbacks.
        case 17:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));// export format SUD 07-95

          // The SUD exporter gets the same coordinate names, share callback and report settings as
          // case 16, but its constructor does not take a Context.
          TRTKPolskiSUD NewRTKPolskiSUD = new TRTKPolskiSUD(FileName,
                                                            Document.LineStore.CoordinateOptions.CoordOrderXY,
                                                            Document.LineStore.CoordinateOptions.EastName,
                                                            Document.LineStore.CoordinateOptions.NorthName,
                                                            Document.LineStore.CoordinateOptions.ElevName, 
                                                            Document.FilePath,
                                                            ShareFileActivity2.ShowShareFile,
                                                            MainActivity.AppActivity.AppSettings.ReportSettings.Header,   
                                                            MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);

          // These carry the SUD suffix because case 12 already declares GNSSRedMapIDDat and the
          // others in the shared switch scope.
          string GNSSRedMapIDSUD, RedModelIDSUD, GNSSReceiverModelSUD, GNSSRTKMountingTypeSUD, GNSSCalibrationSUD;
          short GPGGALastAge;

          // The sixth value from GetGPSInfo is the same one case 12 stores as GPSTimeZone; here it
          // is passed to the exporter as GPGGALastAge.
          GetGPSInfo(out GNSSRedMapIDSUD, out RedModelIDSUD, out GNSSReceiverModelSUD, out GNSSRTKMountingTypeSUD, out GNSSCalibrationSUD, out GPGGALastAge);

          // Beyond points and measurement books, this export also pulls localization,
          // coordinate-system and stakeout data through the document's callbacks.
          bool DialogBoxSUDResult = NewRTKPolskiSUD.Export(Path.GetFileNameWithoutExtension(FileName),
                                                            Document.VolumeStore.Timestamp,
                                                            Document.VolumeStore.Owner,
                                                            GNSSRedMapIDSUD,
                                                            RedModelIDSUD,
                                                            GNSSReceiverModelSUD,
                                                            GNSSRTKMountingTypeSUD,
                                                            GNSSCalibrationSUD,
                                                            GPGGALastAge,
                                                            new TExternal_PointCount(Document.Survey.External_PointCount),
                                                            new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                            new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                                            new TExternal_PointType(Document.Survey.External_PointType),
                                                            new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                                            new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                                            new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                                            new TExternal_ExportGetMeasBookGPSExtraData(Document.Survey.External_ExportMeasBookGPSExtraData),
                                                            new TExternal_GetPointMeasures(Document.Survey.External_GetPointMeasures),
                                                            new TExternal_ExportMeasBookHIDE(Document.Survey.External_ExportMeasBookHIDE),
                                                            new TExportLocalizationExternal(Document.External_ExportLocalization),
                                                            new TExportCoordinateSystemExternal(Document.External_ExportCoordinateSystemData),
                                                            new TReportStakeoutCountExternal(Document.Survey.ReportStakeoutCountExternal),
                                                            new TReportStakeoutDataExternal(Document.Survey.ReportStakeoutDataExternal),
                                                            new TExportLocalizationMultiPointsCount(Document.External_ExportLocalizationMultiPointsCount),
                                                            new TExportLocalizationMultiPointsData(Document.External_ExportLocalizationMultiPointsData));
          break;
        // Case 18 writes Esri shape output through TEsriShape. Whether the GIS feature and
        // attribute callbacks are supplied depends on the licence check below.
        case 18:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59393));

          TEsriShape TEsriShapeInstance = new TEsriShape((Android.Content.Context)MainActivity.AppActivity, FileName);
          // LST_Count is an out parameter of either Export call below.
          int LST_Count = 0;//pocet exportu do vrstvy LST

          // GIS features and attributes are exported only when the licence allows it. Otherwise
          // the same Export call gets null for the three GIS callbacks, and the exporter must
          // handle them being absent.
          if (LicenseManager.IsFeatureTen())
          {
            // The licensed call takes its boolean option from a different resource id than the
            // unlicensed call, so the two paths can differ in that option as well as in GIS data.
            bool TEsriShapeGISExportResult = TEsriShapeInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                       new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                       new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                       new TExternal_GetGISFeature(Document.Survey.External_GetGISFeature),
                                       new TExternal_GetGISAttributesHeader(Document.Survey.External_GetGISAttributesHeader),
                                       new TExternal_GetGISAttributes(Document.Survey.External_GetGISAttributes),
                                       new TExternal_CalculateNEZ(Document.External_CalculateNEZ),
                                       new TExternal_CalculateLLH(Document.External_CalculateLLH),
                                       new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),//GPS Automatic check
                                       new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),//GPS Automatic check
                                       ResourceIds.GetInt(250717) != 0,
                                       out LST_Count);
          }
          else
          {
            // Each null is cast to its delegate type, so this argument list has the same types as
            // the licensed call.
            bool TEsriShapeExportResult = TEsriShapeInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                       new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                       new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                       (TExternal_GetGISFeature)null,
                                       (TExternal_GetGISAttributesHeader)null,
                                       (TExternal_GetGISAttributes)null,
                                       new TExternal_CalculateNEZ(Document.External_CalculateNEZ),
                                       new TExternal_CalculateLLH(Document.External_CalculateLLH),
                                       new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),//GPS Automatic check
                                       new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),//GPS Automatic check
                                       ResourceIds.GetInt(250721) != 0,
                                       out LST_Count);
          }
          break;

        // Case 19 builds TAlrinorIDX from the path alone, with no Context, and sets three fields
        // on it before exporting.
        case 19:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59402));

          TAlrinorIDX AlrinorIDXInstance = new TAlrinorIDX(FileName);

          // The job name, operator and creation date are set on the instance before Export, so the
          // exporter can read them while writing.
          AlrinorIDXInstance.m_JobName = Path.GetFileNameWithoutExtension(FileName);
          AlrinorIDXInstance.m_operator = Document.VolumeStore.Owner;
          AlrinorIDXInstance.m_JobDateCreateion = Document.VolumeStore.Timestamp;

          // The call passes TPS books, topo points and point types together with the project's
          // decimal point setting.
          bool exportIDX = AlrinorIDXInstance.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                                   new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                                   new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                                   new TExternal_PointCount(Document.Survey.External_PointCount),
                                                   new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                   new TExternal_PointType(Document.Survey.External_PointType),
                                                   Document.LineStore.Options.DrawingDecimalPoint);

          break;
        // Case 21 exports TPS books, topo points and point types. This is case 19's callback set
        // in the same order, without the decimal point setting.
        case 21:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59411));

          // The same path is given for both constructor arguments.
          SokkiaSdr Sokkia = new SokkiaSdr(FileName, FileName);

          bool sdrExportResult = Sokkia.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                               new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                               new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                               new TExternal_PointCount(Document.Survey.External_PointCount),
                                               new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                               new TExternal_PointType(Document.Survey.External_PointType));
          break;
        // Case 22 writes two DGN files rather than one. FileName with its new extension is used
        // only to derive their names and is never passed to an export itself.
        case 22:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59420));

           // The MicroStation exporter is built once from the base name and then used for the two
           // DGN files below.
           TMicroStation TMicroStationInstance = new TMicroStation((Android.Content.Context)MainActivity.AppActivity,
                                                                     Path.GetFileNameWithoutExtension(FileName),
                                                                     Document.LineStore.Options.SwapAxes,
                                                                     (int)Document.LineStore.Ellipsoid.Axis_a,
                                                                     (int)Document.LineStore.Ellipsoid.Axis_b);

          // The suffix is inserted a resource-defined number of characters before the end of
          // FileName, so it lands inside the name rather than after it. This only gives the
          // intended placement if that count matches how the extension ends; changing the
          // extension in 613 means checking this count too.
          string DGNFileName = FileName.Insert(FileName.Length - ResourceIds.GetInt(250725), StringTable.GetString2(59429));
          // Insert counts back from the end. With a path of length 15 and a resource count of 4,
          // the suffix goes in at index 11, just before a four-character ending such as a dot and
          // three letters. A count larger than the length makes Insert throw
          // ArgumentOutOfRangeException.
          int MSPorintCount;

          // The first export uses the first suffixed name and a flag from one resource id.
          // MSPorintCount then holds its reported count.
          TMicroStationInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                      new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                      new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                      new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                      new TExternal_ExportMeasBookGPSDistDist(Document.Survey.External_ExportMeasBookGPSDistDist),
                                      new TExternal_ExportMeasBookGPSAlignOff(Document.Survey.External_ExportMeasBookGPSAlignOff),
                                      DGNFileName,
                                      ResourceIds.GetInt(250729) != 0,
                                      out MSPorintCount);

          // The point count is reset before the second export so that the second file's count
          // starts fresh. The out parameter then overwrites it again in the call below.
          MSPorintCount = ResourceIds.GetInt(250733);
          // The second DGN file differs from the first only by the inserted suffix. Both exports
          // run on the same instance and the same callbacks, so the two names must stay distinct
          // or the second write targets the first file.
          DGNFileName = FileName.Insert(FileName.Length - ResourceIds.GetInt(250737), StringTable.GetString2(59436));

          // The second call repeats the first with the other suffixed name and a flag from a
          // different resource id, so the two files can differ in that option.
          TMicroStationInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                      new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                      new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                      new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                      new TExternal_ExportMeasBookGPSDistDist(Document.Survey.External_ExportMeasBookGPSDistDist),
                                      new TExternal_ExportMeasBookGPSAlignOff(Document.Survey.External_ExportMeasBookGPSAlignOff),
                                      DGNFileName,
                                      ResourceIds.GetInt(250741) != 0,
                                      out MSPorintCount);

          break;
        // Case 23 starts TBrimetoNIS from the survey drawing entities, and also gives it
        // FindPointByID, topo point export, point count and point types.
        case 23:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59443));

          TBrimetoNIS TBrimetoNISinstance = new TBrimetoNIS((Android.Content.Context)MainActivity.AppActivity, FileName);

          bool TBrimetoNISExportResult = TBrimetoNISinstance.Export(new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),
                                                                    new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),
                                                                    new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                                                                    new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                                    new TExternal_PointCount(Document.Survey.External_PointCount),
                                                                    new TExternal_PointType(Document.Survey.External_PointType));
          break;
        // Case 24 gives T12D GPS and TPS measurement books only, with no point callbacks.
        case 24:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59452));

          T12D T12Dinstance = new T12D((Android.Content.Context)MainActivity.AppActivity, FileName);

          bool T12DExportResult = T12Dinstance.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                                      new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                                      new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                                                      new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS));
          break;
        case 25:
          // N4CE also receives a measure-by-ID lookup and the TPS setup callback, so setups and
          // measures can be resolved while writing.
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59461));   

          // The constructor gets the full path and the base name separately.
          TN4CE TN4CEInstance = new TN4CE((Android.Content.Context)MainActivity.AppActivity,
                                           FileName,
                                           Path.GetFileNameWithoutExtension(FileName));

          // Besides GPS and TPS books, this passes TPS setups, GPS extra data, notes, measure and
          // point lookup by id, and the line-number callback that GSI and LSS also use.
          TN4CEInstance.Export(new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                               new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                               new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                               new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                               new TExternal_ExportMeasBookTPSSetup(Document.Survey.External_ExportMeasBookTPSSetup),
                               new TExternal_FindMesureByID(Document.Survey.External_FindMeasureByID),
                               new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                               new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                               new TExternal_ExportGetMeasBookGPSExtraData(Document.Survey.External_ExportMeasBookGPSExtraData),
                               new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint),
                               new TExternal_ExportMeasBookNote(Document.Survey.External_ExportMeasBookNote));

          break;
        // Case 26 gives TImpExpKOF topo points, CoordOrderXY, survey drawing entities, point types
        // and point lookup by id.
        case 26:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59470));

          TImpExpKOF ImpExpKOF = new TImpExpKOF((Android.Content.Context)MainActivity.AppActivity, FileName);

          bool KofExportResult = ImpExpKOF.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                                 new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                                 Document.LineStore.CoordinateOptions.CoordOrderXY,
                                                 new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),
                                                 new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),
                                                 new TExternal_PointType(Document.Survey.External_PointType),
                                                 new TExternal_FindPointByID(Document.Survey.External_FindPointByID));
          break;

        // Case 27 passes case 26's arguments in the same order and adds the IsArc callback for
        // survey drawing entities.
        case 27:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59479));

          TSBG Sbg = new TSBG((Android.Content.Context)MainActivity.AppActivity, FileName);

          Sbg.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                         new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                         Document.LineStore.CoordinateOptions.CoordOrderXY,
                         new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),
                         new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),
                         new TExternal_PointType(Document.Survey.External_PointType),
                         new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                         new TExternal_IsArcSurveyDrawingEntity(Document.Survey.External_IsArcSurveyDrawingEntity));

          break;
        // Case 28 passes case 26's argument list in the same order, plus one resource flag at the
        // end.
        case 28:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59488));

          TKLI KLIinstance = new TKLI((Android.Content.Context)MainActivity.AppActivity, FileName);

          KLIinstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                             new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                             Document.LineStore.CoordinateOptions.CoordOrderXY,
                             new TExternal_SurveyDrawingEntitiesCount(Document.Survey.External_SurveyDrawingEntitiesCount),
                             new TExternal_GetSurveyDrawingEntity(Document.Survey.External_GetSurveyDrawingEntity),
                             new TExternal_PointType(Document.Survey.External_PointType),
                             new TExternal_FindPointByID(Document.Survey.External_FindPointByID),
                             ResourceIds.GetInt(250745) != 0);

          break;

        // Case 31 passes the application version and project timestamp along with point, book,
        // note, setup, line-number and image-path callbacks.
        case 31://Export LSS
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(59497));

          // The base file name is passed separately from the full path, and the application
          // version and project creation date go into the export.
          TLSS TLSSInstance = new TLSS((Android.Content.Context)MainActivity.AppActivity, FileName, Path.GetFileNameWithoutExtension(FileName));

          // Here reference points come before topo points, the reverse of LandXML, KML,
          // TExportTopko, GPX and both Polish RTK writers. Both use the TExternal_ExportPoint
          // type, so the exporter tells them apart only by position, and swapping them would still
          // compile.
          TLSSInstance.Export(MainActivity.APP_VERSION,
                              Document.VolumeStore.Timestamp,
                              ResourceIds.GetInt(250749) != 0,
                              Document.LineStore.Options.DrawingDecimalPoint,
                              new TExternal_PointCount(Document.Survey.External_PointCount),
                              new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                              new TExternal_PointType(Document.Survey.External_PointType),
                              new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                              new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                              new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                              new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                              new TExternal_ExportMeasBookGPS(Document.Survey.External_ExportMeasBookGPS),
                              new TExternal_TGetPointImagePathByPointID(Document.Survey.GetPointImagePathByPointID),
                              new TExternal_ExportMeasBookNote(Document.Survey.External_ExportMeasBookNote),
                              new TExternal_FindMesureByID(Document.Survey.External_FindMeasureByID),
                              new TExternal_ExportMeasBookTPSSetup(Document.Survey.External_ExportMeasBookTPSSetup),
                              new TExternal_GetLineNumberAndTestIfIsLastPoint(Document.Survey.External_GetLineNumberAndTestIfIsLastPoint));

          break;

        // Case 32 is a shorter form of the LSS call: the same point and TPS book callbacks in the
        // same order, plus image paths. It leaves out GPS books, notes, setups, the measure
        // lookup, the line-number callback and the version data.
        case 32:
          FileName = Path.ChangeExtension(FileName, StringTable.GetString2(33023));

          // MGEO gets point image paths through GetPointImagePathByPointID, in addition to
          // reference points, topo points and TPS books.
          TMGEO MGeoInstance = new TMGEO((Android.Content.Context)MainActivity.AppActivity, FileName, Path.GetFileNameWithoutExtension(FileName));

          bool MGeoExportResult = MGeoInstance.Export(new TExternal_PointCount(Document.Survey.External_PointCount),
                                 new TExternal_ExportPoint(Document.Survey.External_ExportRefPoint),
                                 new TExternal_PointType(Document.Survey.External_PointType),
                                 new TExternal_ExportPoint(Document.Survey.External_ExportTopoPoint),
                                 new TExternal_MeasBookCount(Document.Survey.External_MeasBookCount),
                                 new TExternal_MeasBookType(Document.Survey.External_MeasBookType),
                                 new TExternal_ExportMeasBookTPS(Document.Survey.External_ExportMeasBookTPS),
                                 new TExternal_TGetPointImagePathByPointID(Document.Survey.GetPointImagePathByPointID));

          break;
      }
    }
  }
}
