/*
 * Fills ReportLines with label and value rows that describe a station setup, and writes a station
 * report file into the folder of the open document. BuildReportLines clears the list first, so
 * each call replaces the rows instead of appending to them. Rows follow a fixed order: mode
 * header, station name, instrument height, optional station coordinates, coordinate differences
 * and an optional angle. Empty ConfigEntry objects act as spacers between these groups.
 * ExportReport creates the report object and passes it to BuildStationReport before saving it.
 */
namespace XPAD.TPS
{
    using System;
    using System.IO;
    using XPAD.Document;
    using XPAD.ImportExport;
    using MIRITIA.Core;
    using MIRITIA.Report;
    using AllaDex;
    using Surveying;

    public partial class TPSStationSetup : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Which rows appear, and in what order, depends on SetupMode and on CoordOrderXY. The mode
        /// values compared against and each row's boolean flag both come from ResourceIds lookups,
        /// and the flag is the lookup result compared with zero.
        /// </summary>
        private void BuildReportLines()
        {
            // format provides the unit formatting and the coordinate naming and ordering options
            // used by every value row below.
            var format = StationContext.LineStore;
            var coordOptions = format.CoordinateOptions;

            // Clearing first stops a repeated call from leaving duplicate rows.
            ReportLines.Clear();

            // The first row is a header with an empty value, and its label depends on whether
            // SetupMode equals one resource-supplied mode.
            if ((int)SetupMode == ResourceIds.GetInt(289189))
                ReportLines.Add(new ConfigEntry(Labels[ResourceIds.GetInt(289193)], ResourceIds.GetInt(289197) != 0, ""));
            else
                ReportLines.Add(new ConfigEntry(Labels[ResourceIds.GetInt(289201)], ResourceIds.GetInt(289205) != 0, ""));

            ReportLines.Add(new ConfigEntry(Labels[ResourceIds.GetInt(289209)], ResourceIds.GetInt(289213) != 0, StationContext.TpsConfig.StationName));
            // InstrumHeight is cast to double so it can be passed to FormatHeight.
            ReportLines.Add(new ConfigEntry(Labels[ResourceIds.GetInt(289217)], ResourceIds.GetInt(289221) != 0, format.FormatHeight((double)StationContext.TpsConfig.InstrumHeight)));

            // A parameterless ConfigEntry adds a blank separator row.
            ReportLines.Add(new ConfigEntry());

            // Station coordinates are listed only for two of the setup modes. If the point's Z has
            // no value, only the east and north rows are added.
            if ((int)SetupMode == ResourceIds.GetInt(289225) || (int)SetupMode == ResourceIds.GetInt(289229))
            {
                ReportLines.Add(new ConfigEntry(Labels[ResourceIds.GetInt(289233)], ResourceIds.GetInt(289237) != 0, ""));
                // When CoordOrderXY is set, east comes before north, and otherwise north comes
                // first. The same switch orders the differences below, so both blocks list axes in
                // the same order.
                if (coordOptions.CoordOrderXY)
                {
                    ReportLines.Add(new ConfigEntry(coordOptions.EastName, ResourceIds.GetInt(289241) != 0, format.FormatDistanceAlt(StationPoint.X)));
                    ReportLines.Add(new ConfigEntry(coordOptions.NorthName, ResourceIds.GetInt(289245) != 0, format.FormatDistanceAlt(StationPoint.Y)));
                }
                else
                {
                    ReportLines.Add(new ConfigEntry(coordOptions.NorthName, ResourceIds.GetInt(289249) != 0, format.FormatDistanceAlt(StationPoint.Y)));
                    ReportLines.Add(new ConfigEntry(coordOptions.EastName, ResourceIds.GetInt(289253) != 0, format.FormatDistanceAlt(StationPoint.X)));
                }
                if (StationPoint.Z.IsValue)
                    ReportLines.Add(new ConfigEntry(coordOptions.ElevName, ResourceIds.GetInt(289257) != 0, format.FormatHeight(StationPoint.Z.Value)));
            }

            ReportLines.Add(new ConfigEntry());
            // The header for the differences section is added in every mode.
            ReportLines.Add(new ConfigEntry(Labels[ResourceIds.GetInt(289261)], ResourceIds.GetInt(289265) != 0, ""));

            if (coordOptions.CoordOrderXY)
            {
                // A difference counts as out of tolerance only when its magnitude is strictly
                // greater than DistanceTolerance. For example, with a tolerance of 0.005, a delta
                // of -0.007 has magnitude 0.007 and takes the branch that passes a fifth argument
                // to ConfigEntry, while exactly 0.005 does not. The precision is the distance
                // precision plus a resource-supplied offset.
                if (Math.Abs(EastDelta.Value) > StationContext.SurveyConfig.DistanceTolerance)
                    ReportLines.Add(new ConfigEntry(coordOptions.EastName, ResourceIds.GetInt(289269) != 0, MIRITIA.Core.Maths.DistanceToString(EastDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289273), ResourceIds.GetInt(289277) != 0), ResourceIds.GetInt(289281)));
                else
                    ReportLines.Add(new ConfigEntry(coordOptions.EastName, ResourceIds.GetInt(289285) != 0, MIRITIA.Core.Maths.DistanceToString(EastDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289289), ResourceIds.GetInt(289293) != 0)));

                if (Math.Abs(NorthDelta.Value) > StationContext.SurveyConfig.DistanceTolerance)
                    ReportLines.Add(new ConfigEntry(coordOptions.NorthName, ResourceIds.GetInt(289297) != 0, MIRITIA.Core.Maths.DistanceToString(NorthDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289301), ResourceIds.GetInt(289305) != 0), ResourceIds.GetInt(289309)));
                else
                    ReportLines.Add(new ConfigEntry(coordOptions.NorthName, ResourceIds.GetInt(289313) != 0, MIRITIA.Core.Maths.DistanceToString(NorthDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289317), ResourceIds.GetInt(289321) != 0)));
            }
            else
            {
                if (Math.Abs(NorthDelta.Value) > StationContext.SurveyConfig.DistanceTolerance)
                    ReportLines.Add(new ConfigEntry(coordOptions.NorthName, ResourceIds.GetInt(289325) != 0, MIRITIA.Core.Maths.DistanceToString(NorthDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289329), ResourceIds.GetInt(289333) != 0), ResourceIds.GetInt(289337)));
                else
                    ReportLines.Add(new ConfigEntry(coordOptions.NorthName, ResourceIds.GetInt(289341) != 0, MIRITIA.Core.Maths.DistanceToString(NorthDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289345), ResourceIds.GetInt(289349) != 0)));

                if (Math.Abs(EastDelta.Value) > StationContext.SurveyConfig.DistanceTolerance)
                    ReportLines.Add(new ConfigEntry(coordOptions.EastName, ResourceIds.GetInt(289353) != 0, MIRITIA.Core.Maths.DistanceToString(EastDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289357), ResourceIds.GetInt(289361) != 0), ResourceIds.GetInt(289365)));
                else
                    ReportLines.Add(new ConfigEntry(coordOptions.EastName, ResourceIds.GetInt(289369) != 0, MIRITIA.Core.Maths.DistanceToString(EastDelta.Value, format.DistanceUnits2.Unit, format.Precision.Distance + ResourceIds.GetInt(289373), ResourceIds.GetInt(289377) != 0)));
            }

            // When ElevDelta has no value, no elevation difference row is added. Otherwise
            // ElevTolerance and the elevation precision take the place of the distance settings.
            if (ElevDelta.IsValue)
            {
                if (Math.Abs(ElevDelta.Value) > StationContext.SurveyConfig.ElevTolerance)
                    ReportLines.Add(new ConfigEntry(coordOptions.ElevName, ResourceIds.GetInt(289381) != 0, MIRITIA.Core.Maths.DistanceToString(ElevDelta.Value, format.DistanceUnits2.Unit, format.Precision.Elevation + ResourceIds.GetInt(289385), ResourceIds.GetInt(289389) != 0), ResourceIds.GetInt(289393)));
                else
                    ReportLines.Add(new ConfigEntry(coordOptions.ElevName, ResourceIds.GetInt(289397) != 0, MIRITIA.Core.Maths.DistanceToString(ElevDelta.Value, format.DistanceUnits2.Unit, format.Precision.Elevation + ResourceIds.GetInt(289401), ResourceIds.GetInt(289405) != 0)));
            }

            // These modes add a blank row and then an angle row, with AuxValue formatted by the
            // line store.
            if ((int)SetupMode == ResourceIds.GetInt(289409) || (int)SetupMode == ResourceIds.GetInt(289413))
            {
                ReportLines.Add(new ConfigEntry());
                ReportLines.Add(new ConfigEntry(Labels[ResourceIds.GetInt(289417)], ResourceIds.GetInt(289421) != 0, format.FormatAngle(AuxValue.Value)));
            }
        }

        /// <summary>
        /// The report path is the folder of the current document combined with
        /// CommandLineInvoker.ReportFileName. The title comes from StringTable, and
        /// ShareFileActivity2.ShowShareFile is passed in as the share callback.
        /// </summary>
        private void ExportReport()
        {
            string databaseFolder = System.IO.Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath);
            string fileName = System.IO.Path.Combine(databaseFolder, CommandLineInvoker.ReportFileName);
            XPADReport report = new XPADReport(fileName, StringTable.GetString2(20586), new XPADReport.TExternal_ShowShareFile(ShareFileActivity2.ShowShareFile));
            // The report has to be filled before Save, which receives this activity.
            BuildStationReport(report);
            report.Save(this);
        }
    }
}
