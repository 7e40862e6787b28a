/*
 * Restores a localizer's saved settings from a RecordFile and then rebuilds the state that depends
 * on them. ReadSettings reads fields in a fixed order: the modes, the single-station record, the
 * adjustment points, the active coordinate system, and then blocks that only newer file versions
 * contain, each nested inside the previous version check. It then recalculates the transformation
 * for the current horizontal mode, stores the resulting convergence in cachedConvergence, reloads
 * the geoid model when its file name has changed, and passes Position to the GPS base-shifting
 * data. Timestamp and Load are thin wrappers over a field and over WriteSettings.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using MIRITIA.Core;
using MIRITIA.CoordTransf;
using MIRITIA.Cloud;
using MIRITIA.Cad;

using XPAD;
using XPAD.CoordSystems;

namespace Surveying
{
    public partial class CoordinateLocalizer
    {
        /// <summary>
        /// Reads in strict stream order, so every read must match the writer's layout exactly; one
        /// skipped or extra read shifts every later field. The version argument decides how many
        /// optional trailing blocks are present.
        /// </summary>
        private void ReadSettings(RecordFile file, ushort version)
        {
            HorizontalMode = (LocalizationHorizMode)file.ReadShort();
            VerticalMode = (LocalizationVertMode)file.ReadShort();

            HorizontalLocalizer.StationInfo.UseHorizontal = file.ReadBool();
            HorizontalLocalizer.StationInfo.UseVertical = file.ReadBool();
            HorizontalLocalizer.StationInfo.Name = file.ReadString();
            HorizontalLocalizer.StationInfo.Code = file.ReadString();
            HorizontalLocalizer.StationInfo.GeodeticCoordinate = file.ReadGpsPosition();
            HorizontalLocalizer.StationInfo.CartesianPoint = file.ReadPoint3D();
            HorizontalLocalizer.StationInfo.IsFixed = file.ReadBool();
            // Rotation and scale are not stored in the file; they are reset from resource values
            // on each read.
            HorizontalLocalizer.StationInfo.Rotation = ResourceIds.GetDouble(148029);
            HorizontalLocalizer.StationInfo.Scale = ResourceIds.GetDouble(148037);

            // The stored count's sign carries extra meaning: isgeodetic is set by comparing the
            // raw signed value with a resource threshold before Math.Abs removes the sign, so
            // these lines must stay in this order.
            Adjustments.Count = file.ReadShort();
            Adjustments.isgeodetic = Adjustments.Count < ResourceIds.GetInt(148045);
            Adjustments.forpolyhedra = ResourceIds.GetInt(148049) != 0;
            Adjustments.Count = Math.Abs(Adjustments.Count);
            // The number of records read comes from these loop bounds and not from Count, so the
            // file must hold exactly this many point records here.
            for (int i = ResourceIds.GetInt(148053); i < DefaultVerticalIndex; i += ResourceIds.GetInt(148057))
            {
                Adjustments.Points[i].UseHorizontal = file.ReadBool();
                Adjustments.Points[i].UseVertical = file.ReadBool();
                Adjustments.Points[i].Name = file.ReadString();
                Adjustments.Points[i].Code = file.ReadString();
                Adjustments.Points[i].GeodeticCoordinate = file.ReadGpsPosition();
                Adjustments.Points[i].CartesianPoint = file.ReadPoint3D();
            }

            ActiveCoordSystem.Name = file.ReadString();
            ActiveCoordSystem.ProjectionCodex = file.ReadString();
            ActiveCoordSystem.Datum.Name = file.ReadString();
            ActiveCoordSystem.Datum.ShiftX = file.ReadDouble();
            ActiveCoordSystem.Datum.ShiftY = file.ReadDouble();
            ActiveCoordSystem.Datum.ShiftZ = file.ReadDouble();
            ActiveCoordSystem.Datum.RotX = file.ReadDouble();
            ActiveCoordSystem.Datum.RotY = file.ReadDouble();
            ActiveCoordSystem.Datum.RotZ = file.ReadDouble();
            ActiveCoordSystem.Datum.Scale = file.ReadDouble();
            ActiveCoordSystem.Ellipsoid.Name = file.ReadString();
            ActiveCoordSystem.Ellipsoid.A = file.ReadDouble();
            ActiveCoordSystem.Ellipsoid.InvF = file.ReadDouble();

            // Fills Parameters over a fixed index range given by resources; CalcConvergenceAngle
            // later reads one of these entries.
            for (int i = ResourceIds.GetInt(148061); i < ResourceIds.GetInt(148069); i += ResourceIds.GetInt(148065))
            {
                ActiveCoordSystem.Parameters[i] = file.ReadDouble();
            }
            // Each nested check requires a higher version, so a block is read only when every
            // earlier block was present as well. Fields in skipped blocks keep whatever values
            // they already had.
            if (version >= ResourceIds.GetInt(148073))
            {
                GeoidFileName = file.ReadString();
                if (version >= ResourceIds.GetInt(148077))
                {
                    // Count is set from a resource rather than from the file; the short that
                    // follows is read only to move past it.
                    FirstPoints.Count = ResourceIds.GetInt(148081);
                    short count = file.ReadShort();
                    for (int i = ResourceIds.GetInt(148085); i < ResourceIds.GetInt(148093); i += ResourceIds.GetInt(148089))
                    {
                        FirstPoints.Points[i].UseHorizontal = file.ReadBool();
                        FirstPoints.Points[i].UseVertical = file.ReadBool();
                        FirstPoints.Points[i].Name = file.ReadString();
                        FirstPoints.Points[i].Code = file.ReadString();
                        FirstPoints.Points[i].GeodeticCoordinate = file.ReadGpsPosition();
                        FirstPoints.Points[i].CartesianPoint = file.ReadPoint3D();
                    }
                    DestinationTable.Count = ResourceIds.GetInt(148097);
                    // Read and discarded to keep the stream aligned with the destination records
                    // that follow.
                    file.ReadShort();
                    for (int i = ResourceIds.GetInt(148101); i < ResourceIds.GetInt(148109); i += ResourceIds.GetInt(148105))
                    {
                        DestinationTable.Points[i].UseHorizontal = file.ReadBool();
                        DestinationTable.Points[i].UseVertical = file.ReadBool();
                        DestinationTable.Points[i].Name = file.ReadString();
                        DestinationTable.Points[i].Code = file.ReadString();
                        DestinationTable.Points[i].GeodeticCoordinate = file.ReadGpsPosition();
                        DestinationTable.Points[i].CartesianPoint = file.ReadPoint3D();
                    }
                    if (version >= ResourceIds.GetInt(148113))
                    {
                        // Datum type and rotation point exist only in files at or above this
                        // version; older files leave the datum's existing values in place.
                        ActiveCoordSystem.Datum.DatumType = (MIRITIA.CoordTransf.TDatumType)file.ReadShort();
                        ActiveCoordSystem.Datum.RotPointX = file.ReadDouble();
                        ActiveCoordSystem.Datum.RotPointY = file.ReadDouble();
                        ActiveCoordSystem.Datum.RotPointZ = file.ReadDouble();

                        if (version >= ResourceIds.GetInt(148117))
                        {
                            Epoch = file.ReadDouble();

                            if (version >= ResourceIds.GetInt(148121))
                            {
                                // Reads the second range of Adjustments.Points, from
                                // DefaultVerticalIndex up to DefaultHorizontalIndex; older files
                                // leave those entries untouched.
                                for (int i = DefaultVerticalIndex; i < DefaultHorizontalIndex; i += ResourceIds.GetInt(148125))
                                {
                                    Adjustments.Points[i].UseHorizontal = file.ReadBool();
                                    Adjustments.Points[i].UseVertical = file.ReadBool();
                                    Adjustments.Points[i].Name = file.ReadString();
                                    Adjustments.Points[i].Code = file.ReadString();
                                    Adjustments.Points[i].GeodeticCoordinate = file.ReadGpsPosition();
                                    Adjustments.Points[i].CartesianPoint = file.ReadPoint3D();
                                }

                                if (version >= ResourceIds.GetInt(148129))
                                {
                                    BasePosition = file.ReadGpsPosition();
                                    if (version >= ResourceIds.GetInt(148133))
                                    {
                                        // Overrides the resource default set earlier for
                                        // forpolyhedra, but only for the newest layout.
                                        Adjustments.forpolyhedra = file.ReadBool();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            else
            {
                GeoidFileName = "";
            }

            // Recomputes the localization for the selected horizontal mode. Every branch below
            // sets cachedConvergence; for any other mode value it keeps its previous value.
            if (HorizontalMode == LocalizationHorizMode.SinglePoint)
            {
                double convergenceAngle;
                // A convergence angle at the station's longitude and latitude is used only when
                // the coordinate system name passes the length check and the calculation succeeds;
                // otherwise a resource default is passed to Calculate instead.
                if (ActiveCoordSystem.Name.Length > ResourceIds.GetInt(148141) &&
                    ActiveCoordSystem.CalcConvergenceAngle(
                    ActiveCoordSystem.Parameters[ResourceIds.GetInt(148145)], HorizontalLocalizer.StationInfo.GeodeticCoordinate.Longitude,
                    HorizontalLocalizer.StationInfo.GeodeticCoordinate.Latitude, out convergenceAngle))
                {
                    HorizontalLocalizer.Calculate(HorizontalLocalizer.StationInfo, ResourceIds.GetInt(148149) != 0, convergenceAngle);
                }
                else
                {
                    HorizontalLocalizer.Calculate(HorizontalLocalizer.StationInfo, ResourceIds.GetInt(148153) != 0, ResourceIds.GetDouble(148157));
                }
                cachedConvergence = ResourceIds.GetDouble(148165);
            }

            else if (HorizontalMode == LocalizationHorizMode.MultiPoints || HorizontalMode == LocalizationHorizMode.Similarity)
            {
                // cachedConvergence takes ComputedValue whatever Calculate returns.
                bool b = Adjustments.Calculate(Adjustments.Points, ActiveCoordSystem);
                cachedConvergence = Adjustments.ComputedValue;
            }

            else if (HorizontalMode == LocalizationHorizMode.Projection)
            {
                string s;
                // ApplyParameters reports any problem as a string, which is shown only when it
                // passes the length check and the localizer is enabled.
                ActiveCoordSystem.ApplyParameters(out s);
                if (s.Length > ResourceIds.GetInt(148185) &&
                    enabled)
                    XPAD.MainActivity.ShowMessage(s);
                cachedConvergence = ResourceIds.GetDouble(148189);
            }

            else if (HorizontalMode == LocalizationHorizMode.SubSystem)
            {
                // Both flags are reset from resources before the calculation, which runs without a
                // coordinate system.
                FirstPoints.isgeodetic = ResourceIds.GetInt(148201) != 0;
                FirstPoints.forpolyhedra = ResourceIds.GetInt(148205) != 0;
                bool b = FirstPoints.Calculate(FirstPoints.Points, null);
                cachedConvergence = FirstPoints.ComputedValue;
            }

            else if (HorizontalMode == LocalizationHorizMode.LocalSubSystem)
            {
                // Same steps as the sub-system branch, applied to DestinationTable.
                DestinationTable.isgeodetic = ResourceIds.GetInt(148213) != 0;
                DestinationTable.forpolyhedra = ResourceIds.GetInt(148217) != 0;
                bool b = DestinationTable.Calculate(DestinationTable.Points, null);
                cachedConvergence = DestinationTable.ComputedValue;
            }

            ActiveCoordSystem.UserDefined = ResourceIds.GetInt(148221) != 0;

            // The geoid is rebuilt only when none is loaded or its file name differs from the one
            // just read, which avoids reopening an unchanged grid. Any old instance is disposed
            // first.
            if (GeoidModel == null || GeoidModel.GeoidFileName != GeoidFileName)
            {
                if (GeoidModel != null)
                {
                    GeoidModel.Dispose();
                    GeoidModel = null;
                }
                if (GeoidFileName.Length > ResourceIds.GetInt(148225))
                {
                    GeoidModel = new Geoid(MainActivity.AppDataFolder, GeoidFileName);
                    // The east/north hook is attached only in Projection mode, when the geoid
                    // expects projected coordinates as input.
                    if (GeoidModel.EnterEastNorth &&
                         HorizontalMode == LocalizationHorizMode.Projection)
                    {
                        GeoidModel.CalcNEforGeoid = ActiveCoordSystem.GetProcCalcNEforGeoid();
                    }
                    // A failed geoid load is reported with the file name, but only while the
                    // localizer is enabled.
                    if (!GeoidModel.Active() && enabled)
                    {
                        XPAD.MainActivity.ShowMessage(errorMessages[ResourceIds.GetInt(148233)] + MIRITIA.Core.Common.CRCR + GeoidFileName);
                    }
                }
            }

            //Baseshifting 
            if (MainActivity.AppActivity.Gps != null)
            {
                // Pushes the current Position into the GPS data, and only when a GPS object
                // exists.
                MainActivity.AppActivity.Gps.GPSData.BaseShiftingFromRoverPosition = Position;
            }
        }

        /// <summary>
        /// Reads and writes lastSequence directly, with no checks.
        /// </summary>
        public long Timestamp
        {
            get { return lastSequence; }
            set { lastSequence = value; }
        }

        public void Load(RecordFile file)
        {
            // Passes the file to WriteSettings with a version number taken from resources.
            WriteSettings(file, (short)ResourceIds.GetInt(148237));
        }

    }
}
