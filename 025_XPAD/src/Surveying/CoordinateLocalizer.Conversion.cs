/*
 * Converts between geodetic positions (latitude, longitude, height) and local grid coordinates
 * (northing, easting, elevation), and sets up how that conversion is configured. The horizontal
 * step dispatches on HorizontalMode to one of HorizontalLocalizer, Adjustments, ActiveCoordSystem,
 * FirstPoints or DestinationTable. The vertical step then picks a height by VerticalMode,
 * optionally applies a geoid undulation, and applies the Epoch offset. TryInverse runs the reverse
 * horizontal step first and resolves height only when that step succeeds. The setup methods assign
 * HorizontalMode, VerticalMode and related state before calling Load(file).
 */
namespace Surveying {
    public partial class CoordinateLocalizer {
        /// <summary>
        /// Selects the horizontal conversion by comparing HorizontalMode's integer value against
        /// mode codes read from ResourceIds, and two of those codes share the Adjustments path.
        /// When no code matches, the result and every out value come from ResourceIds, so the out
        /// parameters are assigned on each path.
        /// </summary>
        private bool TryForward(double latitude, double longitude, double height, out double northing, out double easting, out double elevation) {
            bool result;
            if ((int)HorizontalMode == ResourceIds.GetInt(148429)) {
                result = HorizontalLocalizer.TryForward(latitude, longitude, height, out northing, out easting, out elevation);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148433) || (int)HorizontalMode == ResourceIds.GetInt(148437)) {
                result = Adjustments.TryForward(latitude, longitude, height, out northing, out easting, out elevation);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148441)) {
                result = ActiveCoordSystem.CalculateNE(latitude, longitude, height, out northing, out easting, out elevation);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148445)) {
                result = FirstPoints.TryForward(latitude, longitude, height, out northing, out easting, out elevation);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148449)) {
                result = DestinationTable.TryForward(latitude, longitude, height, out northing, out easting, out elevation);
            } else {
                result = ResourceIds.GetInt(148453) != 0;
                northing = ResourceIds.GetDouble(148457);
                easting = ResourceIds.GetDouble(148465);
                elevation = ResourceIds.GetDouble(148473);
            }
            return result;
        }
        /// <summary>
        /// Chooses the output height by VerticalMode. Mode 0 passes the input height through, two
        /// other codes take the grid elevation from the horizontal step, and the geoid code
        /// subtracts the undulation N. A valid result then gets Epoch added: for example, elevation
        /// 100, N 30 and Epoch 2 give 100 - 30 + 2 = 72. When CalcN fails, or the geoid code is set
        /// but GeoidModel is null, IsValue and Value come from ResourceIds instead.
        /// </summary>
        private MIRITIA.Core.XDouble ResolveHeight(double latitude, double longitude, double northing, double easting, double elevation, double height) {
            MIRITIA.Core.XDouble result;
            if ((int)VerticalMode == 0) {
                result.IsValue = ResourceIds.GetInt(148481) != 0;
                result.Value = height;
            } else if ((int)VerticalMode == ResourceIds.GetInt(148485) || (int)VerticalMode == ResourceIds.GetInt(148489)) {
                result.IsValue = ResourceIds.GetInt(148493) != 0;
                result.Value = elevation;
            } else if ((int)VerticalMode == ResourceIds.GetInt(148497) && (object)GeoidModel != null) {
                double undulation;
                if (GeoidModel.CalcN(latitude, longitude, easting, northing, out undulation)) {
                    // NToRefEllipsoid decides which input the undulation is removed from: either
                    // the elevation produced by the horizontal step or the ellipsoidal height
                    // passed in.
                    if (GeoidModel.NToRefEllipsoid) {
                        result.Value = elevation - undulation;
                    } else {
                        result.Value = height - undulation;
                    }
                    result.IsValue = ResourceIds.GetInt(148501) != 0;
                } else {
                    result.IsValue = ResourceIds.GetInt(148505) != 0;
                    result.Value = ResourceIds.GetDouble(148509);
                }
            } else {
                result.IsValue = ResourceIds.GetInt(148517) != 0;
                result.Value = ResourceIds.GetDouble(148521);
            }
            // Epoch is applied only when IsValue is set, so a fallback value from a failing branch
            // is returned without the offset.
            if (result.IsValue) {
                result.Value = result.Value + Epoch;
            }
            return result;
        }
        /// <summary>
        /// Converts grid coordinates back to latitude, longitude and height. If the reverse
        /// horizontal step fails, height is set from ResourceIds and false is returned. In that
        /// case latitude and longitude keep whatever the failing step assigned.
        /// </summary>
        public bool TryInverse(double northing, double easting, MIRITIA.Core.XDouble elevation, out double latitude, out double longitude, out double height) {
            double transformedHeight;
            bool success = TryReverseTransform(northing, easting, elevation, out latitude, out longitude, out transformedHeight);
            if (success) {
                height = ResolveInverseHeight(latitude, longitude, northing, easting, elevation, transformedHeight);
            } else {
                height = ResourceIds.GetDouble(148529);
            }
            return success;
        }
        /// <summary>
        /// Uses the same dispatch as TryForward, but with its own set of mode codes read from
        /// ResourceIds. The XDouble elevation is passed through unchanged to the selected
        /// component.
        /// </summary>
        private bool TryReverseTransform(double northing, double easting, MIRITIA.Core.XDouble elevation, out double latitude, out double longitude, out double height) {
            bool result;
            if ((int)HorizontalMode == ResourceIds.GetInt(148537)) {
                result = HorizontalLocalizer.TryReverseTransform(northing, easting, elevation, out latitude, out longitude, out height);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148541) || (int)HorizontalMode == ResourceIds.GetInt(148545)) {
                result = Adjustments.TryReverseTransform(northing, easting, elevation, out latitude, out longitude, out height);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148549)) {
                result = ActiveCoordSystem.CalculateLL(northing, easting, elevation, out latitude, out longitude, out height);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148553)) {
                result = FirstPoints.TryReverseTransform(northing, easting, elevation, out latitude, out longitude, out height);
            } else if ((int)HorizontalMode == ResourceIds.GetInt(148557)) {
                result = DestinationTable.TryReverseTransform(northing, easting, elevation, out latitude, out longitude, out height);
            } else {
                result = ResourceIds.GetInt(148561) != 0;
                latitude = ResourceIds.GetDouble(148565);
                longitude = ResourceIds.GetDouble(148573);
                height = ResourceIds.GetDouble(148581);
            }
            return result;
        }
        /// <summary>
        /// Undoes ResolveHeight: each branch subtracts Epoch where ResolveHeight added it, and the
        /// geoid branch adds the undulation back. Tracing the earlier example with NToRefEllipsoid
        /// false, an elevation of 72, N 30 and Epoch 2 give 72 + 30 - 2 = 100. Mode 0 and the two
        /// elevation codes require elevation.IsValue; without it, the height comes from
        /// ResourceIds.
        /// </summary>
        private double ResolveInverseHeight(double latitude, double longitude, double northing, double easting, MIRITIA.Core.XDouble elevation, double height) {
            double result;
            if ((int)VerticalMode == 0) {
                if (elevation.IsValue) {
                    result = elevation.Value - Epoch;
                } else {
                    result = ResourceIds.GetDouble(148589);
                }
            } else if ((int)VerticalMode == ResourceIds.GetInt(148597) || (int)VerticalMode == ResourceIds.GetInt(148601)) {
                if (elevation.IsValue) {
                    result = height - Epoch;
                } else {
                    result = ResourceIds.GetDouble(148605);
                }
            } else if ((int)VerticalMode == ResourceIds.GetInt(148613) && GeoidFileName.Length > ResourceIds.GetInt(148617)) {
                // The geoid branch is entered based on GeoidFileName's length. This initial value
                // stays the result when CalcN fails, or when NToRefEllipsoid is false and no
                // elevation was supplied.
                result = ResourceIds.GetDouble(148621);
                double undulation;
                if (GeoidModel.CalcN(latitude, longitude, easting, northing, out undulation)) {
                    if (GeoidModel.NToRefEllipsoid) {
                        result = height + undulation - Epoch;
                    } else if (elevation.IsValue) {
                        result = elevation.Value + undulation - Epoch;
                    }
                }
            } else {
                result = ResourceIds.GetDouble(148629);
            }
            return result;
        }
        /// <summary>
        /// Resets both modes to values read from ResourceIds, then hands the file to Load.
        /// </summary>
        public void LoadSettings(RecordFile file) {
            HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148637);
            VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(148641);
            Load(file);
        }
        /// <summary>
        /// Builds a default XYZPoint from ResourceIds (three coordinates and a flag) and forwards
        /// it to SetPositionXyz.
        /// </summary>
        public void SetPosition(RecordFile file, string name, MIRITIA.Core.GPSPosition position) {
            MIRITIA.Core.XYZPoint point = new MIRITIA.Core.XYZPoint(ResourceIds.GetDouble(148645), ResourceIds.GetDouble(148653), ResourceIds.GetDouble(148661), ResourceIds.GetInt(148669) != 0);
            SetPositionXyz(file, name, position, point);
        }
        /// <summary>
        /// Sets up a single-station localization. The modes and Epoch are assigned first. The
        /// station record then gets the name (used for both Name and Address), the GPS position,
        /// and the point's X, Y and Z copied component by component. Load(file) is called only
        /// after all of this is done.
        /// </summary>
        public void SetPositionXyz(RecordFile file, string name, MIRITIA.Core.GPSPosition position, MIRITIA.Core.XYZPoint point) {
            HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148673);
            VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(148677);
            Epoch = ResourceIds.GetDouble(148681);
            HorizontalLocalizer.StationInfo.Name = name;
            HorizontalLocalizer.StationInfo.GpsPosition = position;
            HorizontalLocalizer.StationInfo.IsEnabled = ResourceIds.GetInt(148689) != 0;
            HorizontalLocalizer.StationInfo.Address = name;
            HorizontalLocalizer.StationInfo.CartesianPosition.X = point.X;
            HorizontalLocalizer.StationInfo.CartesianPosition.Y = point.Y;
            HorizontalLocalizer.StationInfo.CartesianPosition.Z = point.Z;
            Load(file);
        }
        /// <summary>
        /// Sets up a two-point localization on FirstPoints. After Reset, the horizontal and
        /// vertical use flags and Epoch are set, and two records are appended and filled from the
        /// paired GPS and grid positions. Compute then runs over FirstPoints.Points with a null
        /// second argument, and Load(file) is called last.
        /// </summary>
        public void ConfigureTransforms(RecordFile file, string firstName, MIRITIA.Core.GPSPosition firstPosition, MIRITIA.Core.XYZPoint firstPoint, string secondName, MIRITIA.Core.GPSPosition secondPosition, MIRITIA.Core.XYZPoint secondPoint) {
            HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148693);
            VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(148697);
            FirstPoints.Reset();
            FirstPoints.UseHorizontal = ResourceIds.GetInt(148701) != 0;
            FirstPoints.UseVertical = ResourceIds.GetInt(148705) != 0;
            Epoch = ResourceIds.GetDouble(148709);
            // AddPoint returns the new record, which is filled in place; the same variable is
            // reused for the second record.
            LocationRecord record = FirstPoints.AddPoint();
            record.GpsPosition = firstPosition;
            record.CartesianPosition = firstPoint;
            record.IsValid = ResourceIds.GetInt(148717) != 0;
            record.IsActive = ResourceIds.GetInt(148721) != 0;
            record = FirstPoints.AddPoint();
            record.GpsPosition = secondPosition;
            record.CartesianPosition = secondPoint;
            record.IsValid = ResourceIds.GetInt(148725) != 0;
            record.IsActive = ResourceIds.GetInt(148729) != 0;
            FirstPoints.Compute(FirstPoints.Points, null);
            Load(file);
        }
        /// <summary>
        /// Returns cachedConvergence as stored; nothing in this file assigns it.
        /// </summary>
        public double ComputedValue {
            get {
                return cachedConvergence;
            }
        }
    }
}
