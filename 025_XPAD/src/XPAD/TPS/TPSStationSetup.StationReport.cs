/*
 * Builds a formatted station-setup report into the report object r. It defines a handful of cell
 * styles and writes a header block with the job file name, date and time. It then writes a table
 * with one row per measurement flagged by both FreeStationUseH and FreeStationUseV, showing
 * computed, reference and difference coordinates plus an angular correction, followed by residual
 * and station-coordinate blocks. Cells attach to the most recent AddRow in call order, so the
 * order of AddRow and AddCell calls alone defines the layout. Cell types, widths, borders, row
 * flags, loop bounds and numeric constants are all read through ResourceIds, and captions come
 * from Labels and StringTable.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Support.V4.View;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Components.UI;
using Android.Provider;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;

namespace XPAD.TPS
{
   public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
   {
      #region Private Methods
      /// <summary>
      /// Appends the whole station report to r and returns nothing. It reads StationPoint,
      /// AzimuthCorrection, Measures, EastDelta, NorthDelta, ElevDelta and the AppState formatting
      /// options, so the station computation must already have filled them. It also writes into
      /// each qualifying measurement (StationPos, AzimutCorr, PointAux2, and sometimes MeasureMode
      /// and SlopeDist), so calling it changes the measurement list, not only the report.
      /// </summary>
      private void BuildStationReport(MIRITIA.Report.XPADReport r)
      {
         // A single try covers the whole build. If anything throws part-way, r keeps every row and
         // cell added so far, and the user sees a warning instead of an exception.
         try
         {
            // Five styles are created once and shared by every cell below. By use, rsTitle is for
            // column headings, rsParL for captions, rsParC for names and blank filler cells,
            // rsParD for plan coordinates and angles, and rsParDZ for elevations.
            MIRITIA.Report.ReportStyle rsTitle = r.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(289425),(MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(289429),ResourceIds.GetInt(289433));
            // AddStyle returns the style, so its font can be adjusted after it is added to r.
            rsTitle.StyleFont.Bold = ResourceIds.GetInt(289437) != 0;
            MIRITIA.Report.ReportStyle rsParL = r.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(289441),(MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(289445),ResourceIds.GetInt(289449));
            rsParL.StyleFont.Bold = ResourceIds.GetInt(289453) != 0;
            MIRITIA.Report.ReportStyle rsParD = r.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(289457),(MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(289461),ResourceIds.GetInt(289465));
            // The number format is a prefix from StringTable followed by one pad character per
            // linear decimal. For example, LinearDecimals = 3 gives the prefix plus three pad
            // characters, and 0 decimals leaves only the prefix. This keeps the cell format in
            // step with the precision passed to DistanceToString below.
            rsParD.NumberFormat = StringTable.GetString2(61206)+"".PadRight((int)AppState.Formatting.Precision.LinearDecimals,(char)ResourceIds.GetInt(289469));
            MIRITIA.Report.ReportStyle rsParDZ = r.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(289473),(MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(289477),ResourceIds.GetInt(289481));
            // Elevation cells get their own format sized by AltitudeDecimals, so heights can show
            // a different number of decimals than plan coordinates.
            rsParDZ.NumberFormat = StringTable.GetString2(61206)+"".PadRight((int)AppState.Formatting.Precision.AltitudeDecimals,(char)ResourceIds.GetInt(289485));
            MIRITIA.Report.ReportStyle rsParC = r.AddStyle((MIRITIA.Report.ReportStyle_HorizontalAlignment)ResourceIds.GetInt(289489),(MIRITIA.Report.ReportStyle_VerticalAlignment)ResourceIds.GetInt(289493),ResourceIds.GetInt(289497));
            r.Orientation = (MIRITIA.Report.ReportOrientation)ResourceIds.GetInt(289501);

            // The header text and logo come from the application report settings, so every report
            // shares them.
            r.SetReportHeader(MainActivity.AppActivity.AppSettings.ReportSettings.Header,MainActivity.AppActivity.AppSettings.ReportSettings.LogoFileName);
            // The first row holds a single caption cell.
            r.AddRow(ResourceIds.GetInt(289505) != 0,ResourceIds.GetInt(289509) != 0);
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289513),Labels[ResourceIds.GetInt(289517)],rsParL,ResourceIds.GetInt(289521),(uint)ResourceIds.GetInt(289525),(uint)ResourceIds.GetInt(289529),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289533));

            // Path.GetFileName drops the directory part of AppState.FilePath, so "/jobs/site1.job"
            // becomes "site1.job". The caption, a StringTable joiner and the file name are
            // concatenated and then split again, so caption and name land in separate cells.
            string buff = Labels[ResourceIds.GetInt(289537)]+StringTable.GetString2(5679)+System.IO.Path.GetFileName(AppState.FilePath);
            // The array length comes from ResourceIds and only one slot is assigned. Any other
            // slots keep the default '\0' character, which then also acts as a split character.
            char[] separators = new char[ResourceIds.GetInt(289541)];
            separators[ResourceIds.GetInt(289545)] = (char)ResourceIds.GetInt(289549);
            // Split must yield at least as many pieces as the indices read below. If the separator
            // is absent, Split returns a single piece, indexing past it throws, and the catch
            // block reports the error.
            string[] strBuff = buff.Split(separators);
            r.AddRow(ResourceIds.GetInt(289553) != 0,ResourceIds.GetInt(289557) != 0);
            // The caption goes in rsParL and the file name in rsParC, matching the caption/value
            // pattern used throughout the header.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289561),strBuff[ResourceIds.GetInt(289565)],rsParL,ResourceIds.GetInt(289569),(uint)ResourceIds.GetInt(289573),(uint)ResourceIds.GetInt(289577),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289581));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289585),strBuff[ResourceIds.GetInt(289589)],rsParC,ResourceIds.GetInt(289593),(uint)ResourceIds.GetInt(289597),(uint)ResourceIds.GetInt(289601),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289605));

            // Five pieces are joined: a caption, the same joiner as above, the short date, a
            // second StringTable string and the short time. The result is split again so each part
            // can be placed in its own cell of one row.
            string[] respaldo = new string[ResourceIds.GetInt(289609)];
            respaldo[ResourceIds.GetInt(289613)] = Labels[ResourceIds.GetInt(289617)];
            respaldo[ResourceIds.GetInt(289621)] = StringTable.GetString2(5679);
            // DateTime.Now is read separately for the date and for the time, and each is formatted
            // with the Common helpers used elsewhere in the app.
            respaldo[ResourceIds.GetInt(289625)] = Common.DateToStringShort(System.DateTime.Now);
            respaldo[ResourceIds.GetInt(289629)] = StringTable.GetString2(61211);
            respaldo[ResourceIds.GetInt(289633)] = Common.TimeToStringShort(System.DateTime.Now);
            buff = string.Concat(respaldo);
            separators = new char[ResourceIds.GetInt(289637)];
            separators[ResourceIds.GetInt(289641)] = (char)ResourceIds.GetInt(289645);
            strBuff = buff.Split(separators);
            // This row alternates caption and value cells: the first caption, the date, the second
            // caption, then the time.
            r.AddRow(ResourceIds.GetInt(289649) != 0,ResourceIds.GetInt(289653) != 0);
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289657),strBuff[ResourceIds.GetInt(289661)],rsParL,ResourceIds.GetInt(289665),(uint)ResourceIds.GetInt(289669),(uint)ResourceIds.GetInt(289673),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289677));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289681),strBuff[ResourceIds.GetInt(289685)],rsParC,ResourceIds.GetInt(289689),(uint)ResourceIds.GetInt(289693),(uint)ResourceIds.GetInt(289697),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289701));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289705),strBuff[ResourceIds.GetInt(289709)],rsParL,ResourceIds.GetInt(289713),(uint)ResourceIds.GetInt(289717),(uint)ResourceIds.GetInt(289721),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289725));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289729),strBuff[ResourceIds.GetInt(289733)],rsParC,ResourceIds.GetInt(289737),(uint)ResourceIds.GetInt(289741),(uint)ResourceIds.GetInt(289745),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289749));
            // No cells are added between these two AddRow calls, so the first row stays without
            // cells and separates the header from the next block.
            r.AddRow(ResourceIds.GetInt(289753) != 0,ResourceIds.GetInt(289757) != 0);
            r.AddRow(ResourceIds.GetInt(289761) != 0,ResourceIds.GetInt(289765) != 0);
            // Filler cells with empty text and rsParC sit between three caption cells, so the
            // captions line up over the column groups of the table that follows.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289769),"",rsParC,ResourceIds.GetInt(289773),(uint)ResourceIds.GetInt(289777),(uint)ResourceIds.GetInt(289781),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289785));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289789),Labels[ResourceIds.GetInt(289793)],rsParL,ResourceIds.GetInt(289797),(uint)ResourceIds.GetInt(289801),(uint)ResourceIds.GetInt(289805),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289809));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289813),"",rsParC,ResourceIds.GetInt(289817),(uint)ResourceIds.GetInt(289821),(uint)ResourceIds.GetInt(289825),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289829));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289833),"",rsParC,ResourceIds.GetInt(289837),(uint)ResourceIds.GetInt(289841),(uint)ResourceIds.GetInt(289845),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289849));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289853),Labels[ResourceIds.GetInt(289857)],rsParL,ResourceIds.GetInt(289861),(uint)ResourceIds.GetInt(289865),(uint)ResourceIds.GetInt(289869),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289873));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289877),"",rsParC,ResourceIds.GetInt(289881),(uint)ResourceIds.GetInt(289885),(uint)ResourceIds.GetInt(289889),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289893));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289897),"",rsParC,ResourceIds.GetInt(289901),(uint)ResourceIds.GetInt(289905),(uint)ResourceIds.GetInt(289909),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289913));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289917),Labels[ResourceIds.GetInt(289921)],rsParL,ResourceIds.GetInt(289925),(uint)ResourceIds.GetInt(289929),(uint)ResourceIds.GetInt(289933),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289937));
            r.AddRow(ResourceIds.GetInt(289941) != 0,ResourceIds.GetInt(289945) != 0);
            // This row opens with a caption and then receives every column heading of the
            // measurement table. The headings must match, in count and order, the cells each
            // measurement row emits below.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289949),Labels[ResourceIds.GetInt(289953)],rsParL,ResourceIds.GetInt(289957),(uint)ResourceIds.GetInt(289961),(uint)ResourceIds.GetInt(289965),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289969));

            // Each pass writes one East/North/Elevation heading group. The bounds and step are
            // read from ResourceIds, so the number of groups is set there rather than here.
            for(int t=ResourceIds.GetInt(289973);t <= ResourceIds.GetInt(290081);t+=ResourceIds.GetInt(290077))
            {
               // CoordOrderXY chooses East before North when true, and North before East
               // otherwise. The same test is repeated for every coordinate pair in this method, so
               // headings and values always follow one order.
               if(AppState.Formatting.CoordinateOptions.CoordOrderXY)
               {
                  r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289977),AppState.Formatting.CoordinateOptions.EastName,rsTitle,ResourceIds.GetInt(289981),(uint)ResourceIds.GetInt(289985),(uint)ResourceIds.GetInt(289989),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(289993));
                  r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(289997),AppState.Formatting.CoordinateOptions.NorthName,rsTitle,ResourceIds.GetInt(290001),(uint)ResourceIds.GetInt(290005),(uint)ResourceIds.GetInt(290009),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290013));
               }
               else
               {
                  r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290017),AppState.Formatting.CoordinateOptions.NorthName,rsTitle,ResourceIds.GetInt(290021),(uint)ResourceIds.GetInt(290025),(uint)ResourceIds.GetInt(290029),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290033));
                  r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290037),AppState.Formatting.CoordinateOptions.EastName,rsTitle,ResourceIds.GetInt(290041),(uint)ResourceIds.GetInt(290045),(uint)ResourceIds.GetInt(290049),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290053));
               }
               // The elevation heading is written after the pair, whatever order the pair uses.
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290057),AppState.Formatting.CoordinateOptions.ElevName,rsTitle,ResourceIds.GetInt(290061),(uint)ResourceIds.GetInt(290065),(uint)ResourceIds.GetInt(290069),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290073));
            }
            // One more heading group is written after the loop, outside it. With the last heading
            // it completes the header row for the data rows.
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY) 
            {
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290085),AppState.Formatting.CoordinateOptions.EastName,rsTitle,ResourceIds.GetInt(290089),(uint)ResourceIds.GetInt(290093),(uint)ResourceIds.GetInt(290097),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290101));
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290105),AppState.Formatting.CoordinateOptions.NorthName,rsTitle,ResourceIds.GetInt(290109),(uint)ResourceIds.GetInt(290113),(uint)ResourceIds.GetInt(290117),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290121));
            }
            else 
            {
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290125),AppState.Formatting.CoordinateOptions.NorthName,rsTitle,ResourceIds.GetInt(290129),(uint)ResourceIds.GetInt(290133),(uint)ResourceIds.GetInt(290137),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290141));
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290145),AppState.Formatting.CoordinateOptions.EastName,rsTitle,ResourceIds.GetInt(290149),(uint)ResourceIds.GetInt(290153),(uint)ResourceIds.GetInt(290157),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290161));
            }
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290165),AppState.Formatting.CoordinateOptions.ElevName,rsTitle,ResourceIds.GetInt(290169),(uint)ResourceIds.GetInt(290173),(uint)ResourceIds.GetInt(290177),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290181));
            // The final heading, a StringTable prefix plus a label, sits over the angular
            // correction column that closes each data row.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290185),StringTable.GetString2(10289)+Labels[ResourceIds.GetInt(290189)],rsTitle,ResourceIds.GetInt(290193),(uint)ResourceIds.GetInt(290197),(uint)ResourceIds.GetInt(290201),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290205));
            // Walks the list by index with a step read from ResourceIds. Each measurement object
            // is changed in place, so its state after this loop differs from before.
            for (int i=ResourceIds.GetInt(290209); i < Measures.Count; i+=ResourceIds.GetInt(290745))
            {   
               FieldbookMeasureTPS p = Measures[i];
               // A measurement produces a row only when both FreeStationUseH and FreeStationUseV
               // are set. Any other measurement is skipped and leaves no row at all.
               if (p.FreeStationUseH) 
               {
                  if (p.FreeStationUseV)
                  {
                     // The current station coordinates and azimuth correction are copied into the
                     // measurement before CalcCoordinate, so the point is recomputed from the
                     // newly set-up station rather than from older values.
                     p.StationPos.X = StationPoint.X;
                     p.StationPos.Y = StationPoint.Y;
                     p.StationPos.Z = StationPoint.Z;
                     p.AzimutCorr = AzimuthCorrection;
                     // ptoAux is the reference point read from PointAux1; the coordinate and
                     // difference cells below compare against it. PointAux2 is cleared for this
                     // measurement.
                     XYZPoint ptoAux = p.PointAux1;
                     p.PointAux2.Reset();
                     // A new row is started per measurement, and its first cell is the point name.
                     r.AddRow(ResourceIds.GetInt(290213) != 0,ResourceIds.GetInt(290217) != 0);
                     r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290221),p.PointName,rsParC,ResourceIds.GetInt(290225),(uint)ResourceIds.GetInt(290229),(uint)ResourceIds.GetInt(290233),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290237));
                     // inc records whether MeasureMode and SlopeDist were rewritten here and must
                     // be overwritten again after the row is written.
                     bool inc;
                     // For the one MeasureMode value read here, the measurement is switched to
                     // another mode and given a synthesized slope distance.
                     if ((int)p.MeasureMode == ResourceIds.GetInt(290241))
                     {
                        inc = ResourceIds.GetInt(290245) != 0;
                        p.MeasureMode = (TPSMeasureMode)ResourceIds.GetInt(290249);
                        // The slope distance is derived from the plan distance between the station
                        // and the reference point. It is divided by the cosine of a fixed angle
                        // minus VertAngle, so a plan distance of 10 with a cosine of 0.5 gives
                        // SlopeDist = 20.
                        double distAux = Maths.Distance2D(StationPoint.X, StationPoint.Y, ptoAux.X, ptoAux.Y);
                        p.SlopeDist.IsValue = ResourceIds.GetInt(290253) != 0;
                        p.SlopeDist.Value = distAux / Math.Cos(ResourceIds.GetDouble(290257) - p.VertAngle);
                     }
                     else 
                     {
                        inc = ResourceIds.GetInt(290265) != 0;
                     }
                     // CalcCoordinate uses the survey average elevation and scale factor. When it
                     // returns false, the row keeps only the name cell, and the inc block below
                     // still runs.
                     if (p.CalcCoordinate(AppState.SurveySettings2.AverageElevation,AppState.SurveySettings2.ScaleFactor))
                     {
                        if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                        {
                           // The first group is the computed position of the measured point,
                           // formatted with linear precision in the chosen East/North order.
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290269),Maths.DistanceToString(p.PointPos.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290273) != 0),rsParD,ResourceIds.GetInt(290277),(uint)ResourceIds.GetInt(290281),(uint)ResourceIds.GetInt(290285),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290289));
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290293),Maths.DistanceToString(p.PointPos.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290297) != 0),rsParD,ResourceIds.GetInt(290301),(uint)ResourceIds.GetInt(290305),(uint)ResourceIds.GetInt(290309),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290313));
                        }
                        else
                        {
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290317),Maths.DistanceToString(p.PointPos.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290321) != 0),rsParD,ResourceIds.GetInt(290325),(uint)ResourceIds.GetInt(290329),(uint)ResourceIds.GetInt(290333),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290337));
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290341),Maths.DistanceToString(p.PointPos.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290345) != 0),rsParD,ResourceIds.GetInt(290349),(uint)ResourceIds.GetInt(290353),(uint)ResourceIds.GetInt(290357),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290361));
                        }
                        // Elevation is optional. An empty rsParC cell is written in its place so
                        // the later columns stay aligned under their headings.
                        if (p.PointPos.Z.IsValue)
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290365),Maths.DistanceToString(p.PointPos.Z.Value,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.AltitudeDecimals,ResourceIds.GetInt(290369) != 0),rsParDZ,ResourceIds.GetInt(290373),(uint)ResourceIds.GetInt(290377),(uint)ResourceIds.GetInt(290381),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290385));
                        else
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290389),"",rsParC,ResourceIds.GetInt(290393),(uint)ResourceIds.GetInt(290397),(uint)ResourceIds.GetInt(290401),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290405));
                        if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                        {  
                           // The second group is the reference point from PointAux1, in the same
                           // order and precision as the computed group.
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290409),Maths.DistanceToString(ptoAux.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290413) != 0),rsParD,ResourceIds.GetInt(290417),(uint)ResourceIds.GetInt(290421),(uint)ResourceIds.GetInt(290425),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290429));
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290433),Maths.DistanceToString(ptoAux.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290437) != 0),rsParD,ResourceIds.GetInt(290441),(uint)ResourceIds.GetInt(290445),(uint)ResourceIds.GetInt(290449),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290453));
                        }
                        else 
                        {
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290457),Maths.DistanceToString(ptoAux.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290461) != 0),rsParD,ResourceIds.GetInt(290465),(uint)ResourceIds.GetInt(290469),(uint)ResourceIds.GetInt(290473),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290477));
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290481),Maths.DistanceToString(ptoAux.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290485) != 0),rsParD,ResourceIds.GetInt(290489),(uint)ResourceIds.GetInt(290493),(uint)ResourceIds.GetInt(290497),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290501));
                        }
                        if (ptoAux.Z.IsValue)
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290505),Maths.DistanceToString(ptoAux.Z.Value,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.AltitudeDecimals,ResourceIds.GetInt(290509) != 0),rsParDZ,ResourceIds.GetInt(290513),(uint)ResourceIds.GetInt(290517),(uint)ResourceIds.GetInt(290521),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290525));
                        else
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290529),"",rsParC,ResourceIds.GetInt(290533),(uint)ResourceIds.GetInt(290537),(uint)ResourceIds.GetInt(290541),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290545));

                        // The third group is reference minus computed. For example, ptoAux.X =
                        // 100.50 and PointPos.X = 100.47 gives 0.03, and a negative value means
                        // the computed point lies beyond the reference on that axis.
                        if(AppState.Formatting.CoordinateOptions.CoordOrderXY)
                        {
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290549),Maths.DistanceToString(ptoAux.X-p.PointPos.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290553) != 0),rsParD,ResourceIds.GetInt(290557),(uint)ResourceIds.GetInt(290561),(uint)ResourceIds.GetInt(290565),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290569));
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290573),Maths.DistanceToString(ptoAux.Y-p.PointPos.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290577) != 0),rsParD,ResourceIds.GetInt(290581),(uint)ResourceIds.GetInt(290585),(uint)ResourceIds.GetInt(290589),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290593));
                        }
                        else
                        {
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290597),Maths.DistanceToString(ptoAux.Y-p.PointPos.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290601) != 0),rsParD,ResourceIds.GetInt(290605),(uint)ResourceIds.GetInt(290609),(uint)ResourceIds.GetInt(290613),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290617));
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290621),Maths.DistanceToString(ptoAux.X-p.PointPos.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(290625) != 0),rsParD,ResourceIds.GetInt(290629),(uint)ResourceIds.GetInt(290633),(uint)ResourceIds.GetInt(290637),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290641));
                        }
                        // A height difference is written only when both elevations exist.
                        // Otherwise an empty cell keeps the row width.
                        if(p.PointPos.Z.IsValue && ptoAux.Z.IsValue)
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290645),Maths.DistanceToString(ptoAux.Z.Value-p.PointPos.Z.Value,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.AltitudeDecimals,ResourceIds.GetInt(290649) != 0),rsParDZ,ResourceIds.GetInt(290653),(uint)ResourceIds.GetInt(290657),(uint)ResourceIds.GetInt(290661),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290665));
                        else
                           r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290669),"",rsParC,ResourceIds.GetInt(290673),(uint)ResourceIds.GetInt(290677),(uint)ResourceIds.GetInt(290681),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290685));
	                     
                        // Two azimuths are taken from the station: one to the reference point and
                        // one to the computed point. Their difference is the angle by which the
                        // computed direction misses the reference.
                        double azim = Maths.SegmentAzimut(StationPoint.X, StationPoint.Y, ptoAux.X, ptoAux.Y);
                        double azim2 = Maths.SegmentAzimut(StationPoint.X, StationPoint.Y, p.PointPos.X, p.PointPos.Y);
                        // AdjustAngle normalizes the raw difference using an angle type from
                        // ResourceIds. Values above a threshold are then reduced by a fixed
                        // amount, so the correction is shown in a range centred on zero rather
                        // than as a large positive angle.
                        double corr = Maths.AdjustAngle(azim - azim2, (AngleType)ResourceIds.GetInt(290689));
                        if (corr > ResourceIds.GetDouble(290693)) 
                        {
                           corr -= ResourceIds.GetDouble(290701);
                        }
                        // FormatAngle applies the app's angle units and precision. This is the
                        // last cell of the data row and matches the final heading.
                        r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290709),AppState.Formatting.FormatAngle(corr),rsParD,ResourceIds.GetInt(290713),(uint)ResourceIds.GetInt(290717),(uint)ResourceIds.GetInt(290721),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290725));
                     }
                     // When a slope distance was synthesized above, MeasureMode and SlopeDist are
                     // set to fixed values from ResourceIds. The values held before the synthesis
                     // are not saved, so they are not put back as they were.
                     if (inc)
                     {
                        p.MeasureMode = (TPSMeasureMode)ResourceIds.GetInt(290729);
                        p.SlopeDist.IsValue = ResourceIds.GetInt(290733) != 0;
                        p.SlopeDist.Value = ResourceIds.GetDouble(290737);
                     }
                  }
               }
            }
            // Two AddRow calls with no cells between them separate the table from the residual
            // block.
            r.AddRow(ResourceIds.GetInt(290749) != 0,ResourceIds.GetInt(290753) != 0); r.AddRow(ResourceIds.GetInt(290757) != 0,ResourceIds.GetInt(290761) != 0);
            // Plan residual caption, built from two labels joined by a StringTable string.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290765),Labels[ResourceIds.GetInt(290769)]+StringTable.GetString2(435)+Labels[ResourceIds.GetInt(290773)],rsParL,ResourceIds.GetInt(290777),(uint)ResourceIds.GetInt(290781),(uint)ResourceIds.GetInt(290785),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290789));
         
            // The plan residual is the length of the East/North delta vector, for example 0.003
            // and 0.004 give 0.005. The deltas' Value fields are read here without checking
            // IsValue.
            double dxy = Math.Sqrt(EastDelta.Value * EastDelta.Value + NorthDelta.Value * NorthDelta.Value);
            // The residual is printed with LinearDecimals plus an extra count from ResourceIds, so
            // it can show more decimals than the coordinates.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290793),Maths.DistanceToString(dxy,AppState.Formatting.DistanceUnits2.CoordinatesFormat,AppState.Formatting.Precision.LinearDecimals+ResourceIds.GetInt(290797),ResourceIds.GetInt(290801) != 0),rsParD,ResourceIds.GetInt(290805),(uint)ResourceIds.GetInt(290809),(uint)ResourceIds.GetInt(290813),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290817));
            r.AddRow(ResourceIds.GetInt(290821) != 0,ResourceIds.GetInt(290825) != 0);
            // The elevation residual caption reuses the joiner and appends the configured
            // elevation name.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290829),Labels[ResourceIds.GetInt(290833)]+StringTable.GetString2(435)+AppState.Formatting.CoordinateOptions.ElevName,rsParL,ResourceIds.GetInt(290837),(uint)ResourceIds.GetInt(290841),(uint)ResourceIds.GetInt(290845),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290849));
            // ElevDelta gets AltitudeDecimals plus an extra count and the elevation style rsParDZ.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290853),Maths.DistanceToString(ElevDelta.Value,AppState.Formatting.DistanceUnits2.CoordinatesFormat,AppState.Formatting.Precision.AltitudeDecimals+ResourceIds.GetInt(290857),ResourceIds.GetInt(290861) != 0),rsParDZ,ResourceIds.GetInt(290865),(uint)ResourceIds.GetInt(290869),(uint)ResourceIds.GetInt(290873),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290877));
            // Another empty row separates the residuals from the station block.
            r.AddRow(ResourceIds.GetInt(290881) != 0,ResourceIds.GetInt(290885) != 0);r.AddRow(ResourceIds.GetInt(290889) != 0,ResourceIds.GetInt(290893) != 0);
            // An empty filler cell precedes the station block caption so it lines up with the
            // table columns.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290897),"",rsParC,ResourceIds.GetInt(290901),(uint)ResourceIds.GetInt(290905),(uint)ResourceIds.GetInt(290909),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290913));
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290917),Labels[ResourceIds.GetInt(290921)],rsParL,ResourceIds.GetInt(290925),(uint)ResourceIds.GetInt(290929),(uint)ResourceIds.GetInt(290933),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290937));
            r.AddRow(ResourceIds.GetInt(290941) != 0,ResourceIds.GetInt(290945) != 0);
            // This row starts with a caption and then carries the headings for the station
            // coordinates in the chosen East/North order.
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290949),Labels[ResourceIds.GetInt(290953)],rsParL,ResourceIds.GetInt(290957),(uint)ResourceIds.GetInt(290961),(uint)ResourceIds.GetInt(290965),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290969));
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290973),AppState.Formatting.CoordinateOptions.EastName,rsTitle,ResourceIds.GetInt(290977),(uint)ResourceIds.GetInt(290981),(uint)ResourceIds.GetInt(290985),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(290989));
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(290993),AppState.Formatting.CoordinateOptions.NorthName,rsTitle,ResourceIds.GetInt(290997),(uint)ResourceIds.GetInt(291001),(uint)ResourceIds.GetInt(291005),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291009));
            }
            else
            {
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291013),AppState.Formatting.CoordinateOptions.NorthName,rsTitle,ResourceIds.GetInt(291017),(uint)ResourceIds.GetInt(291021),(uint)ResourceIds.GetInt(291025),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291029));
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291033),AppState.Formatting.CoordinateOptions.EastName,rsTitle,ResourceIds.GetInt(291037),(uint)ResourceIds.GetInt(291041),(uint)ResourceIds.GetInt(291045),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291049));
            }
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291053),AppState.Formatting.CoordinateOptions.ElevName,rsTitle,ResourceIds.GetInt(291057),(uint)ResourceIds.GetInt(291061),(uint)ResourceIds.GetInt(291065),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291069));
            
            // The last row holds the station name from AppState.StationSetup, followed by the
            // station coordinates.
            r.AddRow(ResourceIds.GetInt(291073) != 0,ResourceIds.GetInt(291077) != 0);
            r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291081),AppState.StationSetup.StationName,rsParC,ResourceIds.GetInt(291085),(uint)ResourceIds.GetInt(291089),(uint)ResourceIds.GetInt(291093),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291097));
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
               // Station coordinates come from StationPoint, the same values copied into every
               // measurement above, formatted with linear precision.
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291101),Maths.DistanceToString(StationPoint.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(291105) != 0),rsParD,ResourceIds.GetInt(291109),(uint)ResourceIds.GetInt(291113),(uint)ResourceIds.GetInt(291117),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291121));
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291125),Maths.DistanceToString(StationPoint.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(291129) != 0),rsParD,ResourceIds.GetInt(291133),(uint)ResourceIds.GetInt(291137),(uint)ResourceIds.GetInt(291141),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291145));
            }
            else
            {
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291149),Maths.DistanceToString(StationPoint.Y,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(291153) != 0),rsParD,ResourceIds.GetInt(291157),(uint)ResourceIds.GetInt(291161),(uint)ResourceIds.GetInt(291165),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291169));
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291173),Maths.DistanceToString(StationPoint.X,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.LinearDecimals,ResourceIds.GetInt(291177) != 0),rsParD,ResourceIds.GetInt(291181),(uint)ResourceIds.GetInt(291185),(uint)ResourceIds.GetInt(291189),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291193));
            }
            // When the station has no elevation, the shorter AddCell overload writes an empty cell
            // with its own defaults instead of rsParC.
            if (StationPoint.Z.IsValue)
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291197),Maths.DistanceToString(StationPoint.Z.Value,AppState.Formatting.DistanceUnits2.CoordinatesFormat,(int)AppState.Formatting.Precision.AltitudeDecimals,ResourceIds.GetInt(291201) != 0),rsParDZ,ResourceIds.GetInt(291205),(uint)ResourceIds.GetInt(291209),(uint)ResourceIds.GetInt(291213),(MIRITIA.Report.ReportCellBorder)ResourceIds.GetInt(291217));
            else
               r.AddCell((MIRITIA.Report.ReportCellDataType)ResourceIds.GetInt(291221),"");
         }
         catch (Exception e)
         {
            // The warning caption and prefix come from StringTable, and CRCR puts the exception
            // message on its own lines. The exception is not rethrown, so the caller still gets
            // whatever r holds at that point.
            Messages.MessageWarningOK(this, StringTable.GetString2(15482), StringTable.GetString2(61224)+Common.CRCR+e.Message);
         }
      }
      #endregion

   }
}
