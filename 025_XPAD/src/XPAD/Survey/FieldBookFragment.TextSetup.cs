/*
 * Writes one total-station setup record to a StreamWriter as a fixed-width text block. Each line
 * is built from column labels and widths looked up through ResourceIds, padded with PadRightFill
 * or PadLeftFill, and written with WriteLine2. The record opens with a header giving the time,
 * setup mode, instrument, instrument height and station coordinates. For the known, free station,
 * new point and raw data modes it then adds a block specific to that mode and repeats the station
 * table at the end. Measures and points are fetched by ID through AppState.LineProcessor, and the
 * CoordOrderXY option sets which axis comes first in the station and point coordinate rows.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MIRITIA;
using static MIRITIA.Components.UI.PopupWindows;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using Surveying;
using XPAD.Document;
using Uri = Android.Net.Uri;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
    {
        /// <summary>
        /// SetupData supplies the mode, the station and the list of measure IDs. HWriter must
        /// already be open, and each line is appended in order, so the order of the calls below is
        /// the order of the output.
        /// </summary>
        private void WriteSetupRecord(StreamWriter HWriter, FieldbookTPSSetup SetupData)
        {
            // These two names label the first and second coordinate columns. When CoordOrderXY is
            // false, the north name heads the first column and the east name the second, so the
            // headings line up with the Y-then-X value order used in the else branches below.
            String sCoordEast, sCoordNorth;
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
                sCoordEast = AppState.Formatting.CoordinateOptions.EastName;
                sCoordNorth = AppState.Formatting.CoordinateOptions.NorthName;
            }
            else
            {
                sCoordEast = AppState.Formatting.CoordinateOptions.NorthName;
                sCoordNorth = AppState.Formatting.CoordinateOptions.EastName;
            }

            // Header
            WriteLine2(HWriter, "");
            // A title line is framed by two lines from CreateBlankField. Each frame's width comes
            // from its own ResourceIds entry.
            WriteLine2(HWriter, CreateBlankField(ResourceIds.GetInt(172027)));
            WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172031)]);
            WriteLine2(HWriter, CreateBlankField(ResourceIds.GetInt(172035)));

            // Date and time
            WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172047)] + StringTable.GetString2(435)
                + MIRITIA.Core.Common.DateToStringShort(SetupData.RecordDateTime.ToLocalTime()) + StringTable.GetString2(435)
                + MIRITIA.Core.Common.TimeToStringLong(SetupData.RecordDateTime.ToLocalTime()));

            // Setup type
            WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172067)] + StringTable.GetString2(435) + GetSetupModeLabel(SetupData.SetupType));

            // The brand and model are resolved from the stored model ID rather than kept in the
            // record.
            String BrandName, ModelName;
            XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(SetupData.TPSModelID, out BrandName, out ModelName);
            // The instrument line is written only when both the brand and the model come back
            // non-empty. If the model ID gives nothing, the line is left out and the next line
            // follows directly.
            if (BrandName.Length > 0 && ModelName.Length > 0)
            {
                WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172087)], ResourceIds.GetInt(172091))
                    + StringTable.GetString2(435) + BrandName + StringTable.GetString2(2689) + ModelName);
            }
            // The instrument height is cast to double before FormatHeight, so it goes through the
            // same height formatting as the station elevation.
            WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172111)] + StringTable.GetString2(435) + AppState.Formatting.FormatHeight((double)SetupData.InstrumHeight));

            // Station
            WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172115)], ResourceIds.GetInt(172119))
                + PadLeftFill(sCoordEast, ResourceIds.GetInt(172123))
                + PadLeftFill(sCoordNorth, ResourceIds.GetInt(172127))
                + PadLeftFill(AppState.Formatting.CoordinateOptions.ElevName, ResourceIds.GetInt(172131)));

            // The row's values follow the order of the headings written just above. With
            // CoordOrderXY true, a station at X=1000, Y=2000 prints 1000 then 2000. With it false,
            // it prints 2000 then 1000, under the north and east headings in that order.
            if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
            {
                WriteLine2(HWriter, PadRightFill(SetupData.StationName, ResourceIds.GetInt(172135))
                    + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.X), ResourceIds.GetInt(172139))
                    + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.Y), ResourceIds.GetInt(172143))
                    + PadLeftFill(AppState.Formatting.FormatHeight(SetupData.StationPos.Z.Value), ResourceIds.GetInt(172147)));
            }
            else
            {
                WriteLine2(HWriter, PadRightFill(SetupData.StationName, ResourceIds.GetInt(172151))
                    + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.Y), ResourceIds.GetInt(172155))
                    + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.X), ResourceIds.GetInt(172159))
                    + PadLeftFill(AppState.Formatting.FormatHeight(SetupData.StationPos.Z.Value), ResourceIds.GetInt(172163)));
            }

            // Only these four modes get a detail block and the closing station table. Any other
            // mode ends the record after the station row above.
            if (SetupData.SetupType == TPSSetupMode.Known || SetupData.SetupType == TPSSetupMode.FreeStation
                || SetupData.SetupType == TPSSetupMode.NewPoint || SetupData.SetupType == TPSSetupMode.RawData)
            {
                // For a free station, each measure is listed with a column showing whether it fed
                // the horizontal solution, the vertical solution or both. This is followed by the
                // standard deviations of the solved position and of the azimuth correction.
                if (SetupData.SetupType == TPSSetupMode.FreeStation)
                {
                    WriteLine2(HWriter, "");
                    WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172187)]);
                    WriteLine2(HWriter, CreateBlankField(ResourceIds.GetInt(172191)));
                    // iPointNr indexes SetupData.Measures, and FBaseData receives each measure
                    // found by ID.
                    int iPointNr = 0;
                    FieldbookBase FBaseData;
                    while (iPointNr < SetupData.Measures.Count)
                    {
                        // The column header is written on the first pass only, so an empty
                        // Measures list prints the section title with no header. The header still
                        // appears when the first ID cannot be resolved.
                        if (iPointNr == 0)
                        {
                            WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172207)], ResourceIds.GetInt(172211))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172219)], ResourceIds.GetInt(172223))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172231)], ResourceIds.GetInt(172235))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172243)], ResourceIds.GetInt(172247))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172255)], ResourceIds.GetInt(172259))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172267)], ResourceIds.GetInt(172271))
                                + StringTable.GetString2(435)
                                + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172283)], ResourceIds.GetInt(172287)));
                        }
                        // An ID that does not resolve is skipped with no line written, but the
                        // index still advances. A found measure must be a FieldbookMeasureTPS, or
                        // the casts below throw.
                        if (AppState.LineProcessor.FindMeasureByID(SetupData.Measures[iPointNr], out FBaseData))
                        {
                            String Rot = "";
                            // The two flags select one of three labels: one for both, one for H
                            // only and one for V only. When neither flag is set, Rot stays empty
                            // and the column is just padding.
                            bool FreeStationUseH = ((FieldbookMeasureTPS)FBaseData).FreeStationUseH;
                            bool FreeStationUseV = ((FieldbookMeasureTPS)FBaseData).FreeStationUseV;
                            if (FreeStationUseH && FreeStationUseV)
                            {
                                Rot = ColumnLabels.Labels[ResourceIds.GetInt(172291)];
                            }
                            else if (FreeStationUseH)
                            {
                                Rot = ColumnLabels.Labels[ResourceIds.GetInt(172295)];
                            }
                            else if (FreeStationUseV)
                            {
                                Rot = ColumnLabels.Labels[ResourceIds.GetInt(172299)];
                            }
                            // The reflector type is turned into a text description for the last,
                            // left-aligned column.
                            String ReflName = TPSUtilities.GetTargetDesc(((FieldbookMeasureTPS)FBaseData).ReflectorType);

                            WriteLine2(HWriter,
                                PadRightFill(((FieldbookMeasureTPS)FBaseData).PointName, ResourceIds.GetInt(172311)) +
                                PadLeftFill(AppState.Formatting.FormatHzAngle(((FieldbookMeasureTPS)FBaseData).HorizAngle), ResourceIds.GetInt(172319)) +
                                PadLeftFill(AppState.Formatting.FormatVerticalAngle(((FieldbookMeasureTPS)FBaseData).VertAngle), ResourceIds.GetInt(172327)) +
                                PadLeftFill(AppState.Formatting.FormatName(((FieldbookMeasureTPS)FBaseData).SlopeDist.Value), ResourceIds.GetInt(172335)) +
                                PadLeftFill(Rot, ResourceIds.GetInt(172343)) +
                                PadLeftFill(AppState.Formatting.FormatName((double)((FieldbookMeasureTPS)FBaseData).PrismHeight), ResourceIds.GetInt(172351)) +
                                StringTable.GetString2(435) +
                                PadRightFill(ReflName, ResourceIds.GetInt(172363))
                                );
                        }
                        // This increment is the loop's only exit path, so it must stay outside the
                        // found/not-found branch.
                        iPointNr += 1;
                    }

                    // Final section to describe the precision
                    WriteLine2(HWriter, "");
                    // Precision block for a free-station setup. The standard deviations are
                    // printed with extra decimals beyond the user's normal precision, the extra
                    // count coming from ResourceIds. The X and Y values are read with .Value and
                    // must therefore be set.
                    WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172371)] + StringTable.GetString2(435) + AppState.Formatting.CoordinateOptions.EastName + StringTable.GetString2(5410), ResourceIds.GetInt(172375)) +
                        PadLeftFill(MIRITIA.Core.Maths.DistanceToString(SetupData.dFreeStationDevStdX.Value, AppState.Formatting.DistanceUnits2.Unit, AppState.Formatting.Precision.Decimals + ResourceIds.GetInt(172379), ResourceIds.GetInt(172383) != 0), ResourceIds.GetInt(172387)));

                    // The Y deviation row mirrors the X row and is always labelled with the north
                    // name, whatever CoordOrderXY says.
                    WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172391)] + StringTable.GetString2(435) + AppState.Formatting.CoordinateOptions.NorthName + StringTable.GetString2(5410), ResourceIds.GetInt(172395)) +
                        PadLeftFill(MIRITIA.Core.Maths.DistanceToString(SetupData.dFreeStationDevStdY.Value, AppState.Formatting.DistanceUnits2.Unit, AppState.Formatting.Precision.Decimals + ResourceIds.GetInt(172399), ResourceIds.GetInt(172403) != 0), ResourceIds.GetInt(172407)));

                    // The elevation deviation is optional: it is printed only when set, and it
                    // uses the elevation decimals plus the extra count instead of the plan
                    // decimals.
                    if (SetupData.dFreeStationDevStdZ.IsValue)
                    {
                        WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172411)] + StringTable.GetString2(435) + AppState.Formatting.CoordinateOptions.ElevName + StringTable.GetString2(5410), ResourceIds.GetInt(172415)) +
                            PadLeftFill(MIRITIA.Core.Maths.DistanceToString(SetupData.dFreeStationDevStdZ.Value, AppState.Formatting.DistanceUnits2.Unit, AppState.Formatting.Precision.ElevDecimals + ResourceIds.GetInt(172419), ResourceIds.GetInt(172423) != 0), ResourceIds.GetInt(172427)));
                    }

                    // The azimuth correction deviation is written for every free-station record
                    // and is read with .Value without a check.
                    WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172431)], ResourceIds.GetInt(172435)) +
                        StringTable.GetString2(435) +
                        PadLeftFill(AppState.Formatting.FormatHzAngle(SetupData.dFreeStationDevStdCorrAz.Value), ResourceIds.GetInt(172439)));
                }
                else if (SetupData.SetupType == TPSSetupMode.Known)
                {
                    WriteLine2(HWriter, "");
                    // The known-station block uses its own title, rule and width entries, which
                    // are separate from the free-station ones.
                    WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172447)]);
                    WriteLine2(HWriter, CreateBlankField(ResourceIds.GetInt(172451)));
                    // Same loop as the free-station case but without the rotation column, so this
                    // header has one column fewer and its widths are separate constants.
                    int iPointNr = 0;
                    FieldbookBase FBaseData;
                    // The loop runs as in the free-station case: the header is printed on the
                    // first index, unresolved IDs are skipped and the index always advances.
                    while (iPointNr < SetupData.Measures.Count)
                    {
                        if (iPointNr == 0)
                        {
                            WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172467)], ResourceIds.GetInt(172471))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172479)], ResourceIds.GetInt(172483))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172491)], ResourceIds.GetInt(172495))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172503)], ResourceIds.GetInt(172507))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172515)], ResourceIds.GetInt(172519))
                                + StringTable.GetString2(435)
                                + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172531)], ResourceIds.GetInt(172535)));
                        }
                        // A found measure must again be a FieldbookMeasureTPS for the casts in
                        // this line to succeed.
                        if (AppState.LineProcessor.FindMeasureByID(SetupData.Measures[iPointNr], out FBaseData))
                        {
                            String ReflName = TPSUtilities.GetTargetDesc(((FieldbookMeasureTPS)FBaseData).ReflectorType);

                            WriteLine2(HWriter,
                                PadRightFill(((FieldbookMeasureTPS)FBaseData).PointName, ResourceIds.GetInt(172547)) +
                                PadLeftFill(AppState.Formatting.FormatHzAngle(((FieldbookMeasureTPS)FBaseData).HorizAngle), ResourceIds.GetInt(172555)) +
                                PadLeftFill(AppState.Formatting.FormatVerticalAngle(((FieldbookMeasureTPS)FBaseData).VertAngle), ResourceIds.GetInt(172563)) +
                                PadLeftFill(AppState.Formatting.FormatName(((FieldbookMeasureTPS)FBaseData).SlopeDist.Value), ResourceIds.GetInt(172571)) +
                                PadLeftFill(AppState.Formatting.FormatName((double)((FieldbookMeasureTPS)FBaseData).PrismHeight), ResourceIds.GetInt(172579)) +
                                StringTable.GetString2(435) +
                                PadRightFill(ReflName, ResourceIds.GetInt(172591))
                                );
                        }
                        iPointNr += 1;
                    }
                    // The known-station block prints only the azimuth correction deviation, not the
                    // X, Y and Z deviations.
                    WriteLine2(HWriter, "");

                    // Final section to describe the precision
                    WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172599)], ResourceIds.GetInt(172603)) +
                        StringTable.GetString2(435) +
                        PadLeftFill(AppState.Formatting.FormatHzAngle(SetupData.dFreeStationDevStdCorrAz.Value), ResourceIds.GetInt(172607)));
                }
                else if (SetupData.SetupType == TPSSetupMode.NewPoint)
                {
                    // For a new point, the backsight point is looked up by BSPointID. PointData
                    // stays null when it is not found, and the later checks rely on that.
                    AppState.LineProcessor.FindPointByID(SetupData.BSPointID, out TTopoPoint PointData);
                    // Without a backsight point, both its coordinate rows and the comparison block
                    // further down are left out. The backsight measure can still be printed.
                    if (PointData != null)
                    {
                        WriteLine2(HWriter, "");
                        WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172615)], ResourceIds.GetInt(172619)) +
                            PadLeftFill(sCoordEast, ResourceIds.GetInt(172623)) +
                            PadLeftFill(sCoordNorth, ResourceIds.GetInt(172627)) +
                            PadLeftFill(AppState.Formatting.CoordinateOptions.ElevName, ResourceIds.GetInt(172631)));
                        // East and north
                        if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                        {
                            WriteLine2(HWriter, PadRightFill(PointData.PointName, ResourceIds.GetInt(172635)) +
                                PadLeftFill(AppState.Formatting.FormatDistanceAlt(PointData.PointPosition.X), ResourceIds.GetInt(172639)) +
                                PadLeftFill(AppState.Formatting.FormatDistanceAlt(PointData.PointPosition.Y), ResourceIds.GetInt(172643)) +
                                PadLeftFill(AppState.Formatting.FormatHeight(PointData.PointPosition.Z.Value), ResourceIds.GetInt(172647))
                                );
                        }
                        else
                        {
                            WriteLine2(HWriter, PadRightFill(PointData.PointName, ResourceIds.GetInt(172651)) +
                                PadLeftFill(AppState.Formatting.FormatDistanceAlt(PointData.PointPosition.Y), ResourceIds.GetInt(172655)) +
                                PadLeftFill(AppState.Formatting.FormatDistanceAlt(PointData.PointPosition.X), ResourceIds.GetInt(172659)) +
                                PadLeftFill(AppState.Formatting.FormatHeight(PointData.PointPosition.Z.Value), ResourceIds.GetInt(172663))
                                );
                        }
                    }

                    // Only the first measure is used for a new point. An empty list skips the
                    // measure table and the comparison.
                    if (SetupData.Measures.Count > 0)
                    {
                        // The measure table, with its header and single row, appears only when the
                        // first ID resolves.
                        if (AppState.LineProcessor.FindMeasureByID(SetupData.Measures[0], out FieldbookBase MeasureData))
                        {
                            WriteLine2(HWriter, "");
                            WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172675)]);
                            WriteLine2(HWriter, CreateBlankField(ResourceIds.GetInt(172679)));
                            WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172691)], ResourceIds.GetInt(172695))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172703)], ResourceIds.GetInt(172707))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172715)], ResourceIds.GetInt(172719))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172727)], ResourceIds.GetInt(172731))
                                + PadLeftFill(ColumnLabels.Labels[ResourceIds.GetInt(172739)], ResourceIds.GetInt(172743))
                                + StringTable.GetString2(435)
                                + PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172755)], ResourceIds.GetInt(172759)));

                            // The same cast rule applies: MeasureData must be a
                            // FieldbookMeasureTPS.
                            String RefName = TPSUtilities.GetTargetDesc(((FieldbookMeasureTPS)MeasureData).ReflectorType);
                            WriteLine2(HWriter,
                                PadRightFill(((FieldbookMeasureTPS)MeasureData).PointName, ResourceIds.GetInt(172771)) +
                                PadLeftFill(AppState.Formatting.FormatHzAngle(((FieldbookMeasureTPS)MeasureData).HorizAngle), ResourceIds.GetInt(172779)) +
                                PadLeftFill(AppState.Formatting.FormatVerticalAngle(((FieldbookMeasureTPS)MeasureData).VertAngle), ResourceIds.GetInt(172787)) +
                                PadLeftFill(AppState.Formatting.FormatName(((FieldbookMeasureTPS)MeasureData).SlopeDist.Value), ResourceIds.GetInt(172795)) +
                                PadLeftFill(AppState.Formatting.FormatName((double)((FieldbookMeasureTPS)MeasureData).PrismHeight), ResourceIds.GetInt(172803)) +
                                StringTable.GetString2(435) +
                                PadRightFill(RefName, ResourceIds.GetInt(172815))
                                );
                            // The comparison needs both the stored backsight point and the
                            // measure, so it sits inside the found-measure branch and also tests
                            // PointData.
                            if (PointData != null)
                            {
                                WriteLine2(HWriter, "");
                                WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172819)]);
                                WriteLine2(HWriter, CreateBlankField(ResourceIds.GetInt(172823)));

                                // The azimuth difference is the backsight direction minus the
                                // measured horizontal angle plus its azimuth correction, and it is
                                // handled in grades. For example, BSDirection 100, HorizAngle 99.9
                                // and AzimutCorr 0 give 0.1.
                                double dAz = MIRITIA.Core.Maths.AdjustAngle((SetupData.BSDirection - (((FieldbookMeasureTPS)MeasureData).HorizAngle + ((FieldbookMeasureTPS)MeasureData).AzimutCorr)), MIRITIA.Core.AngleType.atGrades);
                                // A result above 200 grades is shifted down by a full circle so
                                // that it prints as a small negative value. For example, 399.95
                                // becomes -0.05, and 200 itself is kept.
                                if (dAz > 200)
                                {
                                    dAz = dAz - 400;
                                }

                                WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172847)] + StringTable.GetString2(435), ResourceIds.GetInt(172851)) +
                                    PadLeftFill(AppState.Formatting.FormatHzAngle(dAz), ResourceIds.GetInt(172855)));

                                // The horizontal distance is measured between the stored backsight
                                // coordinates and the position held on the measure.
                                WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172859)] + StringTable.GetString2(435), ResourceIds.GetInt(172863)) +
                                    PadLeftFill(AppState.Formatting.FormatName(MIRITIA.Core.Maths.Distance2D(PointData.PointPosition, ((FieldbookMeasureTPS)MeasureData).PointPos)), ResourceIds.GetInt(172867)));
                                // The height difference, stored Z minus measured Z, is printed
                                // only when both Z values are set. Otherwise the comparison ends
                                // after the distance line.
                                if (PointData.PointPosition.Z.IsValue && ((FieldbookMeasureTPS)MeasureData).PointPos.Z.IsValue)
                                {
                                    WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172871)] + StringTable.GetString2(435), ResourceIds.GetInt(172875)) +
                                        PadLeftFill(AppState.Formatting.FormatHeight(PointData.PointPosition.Z.Value - ((FieldbookMeasureTPS)MeasureData).PointPos.Z.Value), ResourceIds.GetInt(172879)));
                                }
                            }
                        }
                    }
                }
                else if (SetupData.SetupType == TPSSetupMode.RawData)
                {
                    // In raw data mode, only the backsight direction is written, on one line with
                    // no blank line before it.
                    WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172887)] + StringTable.GetString2(435) + AppState.Formatting.FormatHzAngle(SetupData.BSDirection));
                }

                // This closing station table is written after any of the four detail blocks. It
                // repeats the station name and coordinates under its own title and width entries.
                WriteLine2(HWriter, "");
                WriteLine2(HWriter, ColumnLabels.Labels[ResourceIds.GetInt(172891)]);
                WriteLine2(HWriter, CreateBlankField(ResourceIds.GetInt(172895)));
                WriteLine2(HWriter, PadRightFill(ColumnLabels.Labels[ResourceIds.GetInt(172899)], ResourceIds.GetInt(172903))
                    + PadLeftFill(sCoordEast, ResourceIds.GetInt(172907))
                    + PadLeftFill(sCoordNorth, ResourceIds.GetInt(172911))
                    + PadLeftFill(AppState.Formatting.CoordinateOptions.ElevName, ResourceIds.GetInt(172915)));
                // The coordinate order here follows the same CoordOrderXY rule as the header's
                // station row, so both tables show the axes in the same order.
                if (AppState.Formatting.CoordinateOptions.CoordOrderXY)
                {
                    WriteLine2(HWriter, PadRightFill(SetupData.StationName, ResourceIds.GetInt(172919))
                        + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.X), ResourceIds.GetInt(172923))
                        + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.Y), ResourceIds.GetInt(172927))
                        + PadLeftFill(AppState.Formatting.FormatHeight(SetupData.StationPos.Z.Value), ResourceIds.GetInt(172931)));
                }
                else
                {
                    WriteLine2(HWriter, PadRightFill(SetupData.StationName, ResourceIds.GetInt(172935))
                        + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.Y), ResourceIds.GetInt(172939))
                        + PadLeftFill(AppState.Formatting.FormatDistanceAlt(SetupData.StationPos.X), ResourceIds.GetInt(172943))
                        + PadLeftFill(AppState.Formatting.FormatHeight(SetupData.StationPos.Z.Value), ResourceIds.GetInt(172947)));
                }
            }
        }
    }
}
