/*
 * Converts between geographic positions on the WGS84 datum and local projected plane coordinates,
 * with an extra height-based scaling and an optional rotation around reference values held in the
 * projection parameters. The constructors build the geographic system in grads. Configure must run
 * before any conversion, because it builds the projection from a LocationRecord's GPS and
 * cartesian positions, creates both transformations, and sets the scale and rotation that the
 * conversion methods share. ToProjected runs the projection and then scales and rotates;
 * ToGeographic undoes the rotation first, then the scaling, and then runs the inverse projection.
 * ToEllipsoidalHeight and ToOrthometricHeight shift heights by the record's offset between its
 * cartesian Z and its GPS height.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using MIRITIA.Core;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace Surveying
{
    public partial class CoordinateConverter2 : Java.Lang.Object
    {
        /// <summary>
        /// Set by Configure. It supplies the projection origin, the height offset used by both
        /// height methods, and the IsEnabled flag that switches the planar scaling and rotation on.
        /// </summary>
        private LocationRecord location;
        private CoordinateSystemFactory factory;
        private IGeographicCoordinateSystem geographicSystem;
        private IProjection projection;
        private IProjectedCoordinateSystem projectedSystem;
        private CoordinateTransformationFactory transformationFactory;
        private ICoordinateTransformation toProjectedTransformation;
        private ICoordinateTransformation toGeographicTransformation;
        /// <summary>
        /// Kept after Configure so the conversion methods can read the values back by index, as the
        /// base point and the rotation pivot.
        /// </summary>
        private List<ProjectionParameter> parameters;
        /// <summary>
        /// Multiplies planar distances in ToProjected and divides them in ToGeographic, so it must
        /// stay nonzero for the inverse step.
        /// </summary>
        private double heightScale;
        /// <summary>
        /// Switches the rotation on; rotationAngle is in radians, as passed to Math.Cos and
        /// Math.Sin.
        /// </summary>
        private bool rotate;
        private double rotationAngle;

        public CoordinateConverter2()
        {
            // A failure is reported through MIRITIA.Messages and leaves the remaining fields at
            // their defaults, so later calls can meet null systems.
            try
            {
                factory = new CoordinateSystemFactory();
                geographicSystem = factory.CreateGeographicCoordinateSystem(StringTable.GetString2(63096), AngularUnit.Grad, HorizontalDatum.WGS84, PrimeMeridian.Greenwich, new AxisInfo(StringTable.GetString2(63076), (AxisOrientationEnum)ResourceIds.GetInt(316357)), new AxisInfo(StringTable.GetString2(63085), (AxisOrientationEnum)ResourceIds.GetInt(316361)));
                heightScale = ResourceIds.GetDouble(316365);
                rotate = ResourceIds.GetInt(316373) != 0;
                rotationAngle = ResourceIds.GetDouble(316377);
            }
            catch (Exception ex)
            {
                MIRITIA.Messages.MessageError(Android.App.Application.Context, ex.Message);
            }
        }

        /// <summary>
        /// Used by the Android binding to wrap an existing Java instance. Unlike the default
        /// constructor, it leaves rotate and rotationAngle at false and zero.
        /// </summary>
        public CoordinateConverter2(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            try
            {
                factory = new CoordinateSystemFactory();
                geographicSystem = factory.CreateGeographicCoordinateSystem(StringTable.GetString2(63096), AngularUnit.Grad, HorizontalDatum.WGS84, PrimeMeridian.Greenwich, new AxisInfo(StringTable.GetString2(63076), (AxisOrientationEnum)ResourceIds.GetInt(316385)), new AxisInfo(StringTable.GetString2(63085), (AxisOrientationEnum)ResourceIds.GetInt(316389)));
                heightScale = ResourceIds.GetDouble(316393);
            }
            catch (Exception ex)
            {
                MIRITIA.Messages.MessageError(Android.App.Application.Context, ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds all per-site state, and calling it again replaces the projection, both
        /// transformations, the scale and the rotation. The first two parameters are the GPS
        /// latitude and longitude scaled by a ratio of looked-up constants, the third comes from
        /// scaleFactor, and the last two are the cartesian X and Y.
        /// </summary>
        public void Configure(LocationRecord record, double scaleFactor, bool useRotation, double angle)
        {
            location = record;
            parameters = new List<ProjectionParameter>(ResourceIds.GetInt(316037));
            parameters.Add(new ProjectionParameter(StringTable.GetString2(62818), location.GpsPosition.Latitude * ResourceIds.GetDouble(316041) / ResourceIds.GetDouble(316049)));
            parameters.Add(new ProjectionParameter(StringTable.GetString2(62855), location.GpsPosition.Longitude * ResourceIds.GetDouble(316057) / ResourceIds.GetDouble(316065)));
            parameters.Add(new ProjectionParameter(StringTable.GetString2(62888), ResourceIds.GetDouble(316073) * scaleFactor));
            parameters.Add(new ProjectionParameter(StringTable.GetString2(62913), location.CartesianPosition.X));
            parameters.Add(new ProjectionParameter(StringTable.GetString2(62940), location.CartesianPosition.Y));
            projection = factory.CreateProjection(StringTable.GetString2(62969), StringTable.GetString2(63008), parameters);
            projectedSystem = factory.CreateProjectedCoordinateSystem(StringTable.GetString2(63047), geographicSystem, projection, LinearUnit.Metre, new AxisInfo(StringTable.GetString2(63076), (AxisOrientationEnum)ResourceIds.GetInt(316081)), new AxisInfo(StringTable.GetString2(63085), (AxisOrientationEnum)ResourceIds.GetInt(316085)));
            transformationFactory = new CoordinateTransformationFactory();
            // Both directions come from the same pair of systems, so ToGeographic's transform
            // inverts ToProjected's projection step.
            toProjectedTransformation = transformationFactory.CreateFromCoordinateSystems(geographicSystem, projectedSystem);
            toGeographicTransformation = transformationFactory.CreateFromCoordinateSystems(projectedSystem, geographicSystem);
            // heightScale grows linearly with the reference record's GPS height: the height is
            // shifted by one constant and then divided by another.
            heightScale = (location.GpsPosition.Height + ResourceIds.GetDouble(316089)) / ResourceIds.GetDouble(316097);
            // With useRotation the caller's angle is kept; otherwise rotate and rotationAngle take
            // looked-up defaults.
            if (useRotation)
            {
                rotate = ResourceIds.GetInt(316105) != 0;
                rotationAngle = angle;
                return;
            }
            rotate = ResourceIds.GetInt(316109) != 0;
            rotationAngle = ResourceIds.GetDouble(316113);
        }

        /// <summary>
        /// Does nothing, so the state stays as the last Configure left it.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Requires Configure first, because location, parameters and the transformation are read
        /// without null checks. Angles are scaled by a ratio of looked-up constants before the
        /// forward transform.
        /// </summary>
        public bool ToProjected(double latitude, double longitude, double height, out double x, out double y, out double z)
        {
            double versorX, versorY, versorP, versorQ, length;
            double rotatedX, rotatedY;
            double[] source = new double[ResourceIds.GetInt(316121)];
            source[ResourceIds.GetInt(316125)] = longitude * ResourceIds.GetDouble(316129) / ResourceIds.GetDouble(316137);
            source[ResourceIds.GetInt(316145)] = latitude * ResourceIds.GetDouble(316149) / ResourceIds.GetDouble(316157);
            source[ResourceIds.GetInt(316165)] = height;
            double[] result = toProjectedTransformation.MathTransform.Transform(source);
            x = result[ResourceIds.GetInt(316169)];
            y = result[ResourceIds.GetInt(316173)];
            z = result[ResourceIds.GetInt(316177)];
            // z is replaced by the input height shifted to the record's cartesian level.
            ToEllipsoidalHeight(height, out z);
            if (location.IsEnabled)
            {
                // Each coordinate is rebuilt from a base parameter value plus the length and
                // component that Maths.Versore returns, multiplied by heightScale.
                Maths.Versore(parameters[ResourceIds.GetInt(316181)].Value, parameters[ResourceIds.GetInt(316185)].Value, x, y, out versorX, out versorY, out versorP, out versorQ, out length);
                x = parameters[ResourceIds.GetInt(316189)].Value + length * heightScale * versorX;
                y = parameters[ResourceIds.GetInt(316193)].Value + length * heightScale * versorY;
                if (rotate)
                {
                    // Rotates the offset from the pivot counter-clockwise by rotationAngle. For
                    // example, an offset of (1, 0) with an angle of π/2 becomes (0, 1).
                    rotatedX = parameters[ResourceIds.GetInt(316197)].Value + (x - parameters[ResourceIds.GetInt(316201)].Value) * Math.Cos(rotationAngle) - (y - parameters[ResourceIds.GetInt(316205)].Value) * Math.Sin(rotationAngle);
                    rotatedY = parameters[ResourceIds.GetInt(316209)].Value + (y - parameters[ResourceIds.GetInt(316213)].Value) * Math.Cos(rotationAngle) + (x - parameters[ResourceIds.GetInt(316217)].Value) * Math.Sin(rotationAngle);
                    x = rotatedX;
                    y = rotatedY;
                }
            }
            return ResourceIds.GetInt(316221) != 0;
        }

        /// <summary>
        /// Runs ToProjected's planar steps in reverse order: the rotation by the negated angle
        /// first, then the division by heightScale, and only then the inverse transform. When
        /// location is null, these local steps are skipped.
        /// </summary>
        public bool ToGeographic(double x, double y, XDouble z, out double latitude, out double longitude, out double height)
        {
            double rotatedX, rotatedY, versorX, versorY, versorP, versorQ, length;
            if (location != null)
            {
                if (location.IsEnabled)
                {
                    if (rotate)
                    {
                        rotatedX = parameters[ResourceIds.GetInt(316225)].Value + (x - parameters[ResourceIds.GetInt(316229)].Value) * Math.Cos(-rotationAngle) - (y - parameters[ResourceIds.GetInt(316233)].Value) * Math.Sin(-rotationAngle);
                        rotatedY = parameters[ResourceIds.GetInt(316237)].Value + (y - parameters[ResourceIds.GetInt(316241)].Value) * Math.Cos(-rotationAngle) + (x - parameters[ResourceIds.GetInt(316245)].Value) * Math.Sin(-rotationAngle);
                        x = rotatedX;
                        y = rotatedY;
                    }
                    Maths.Versore(parameters[ResourceIds.GetInt(316249)].Value, parameters[ResourceIds.GetInt(316253)].Value, x, y, out versorX, out versorY, out versorP, out versorQ, out length);
                    x = parameters[ResourceIds.GetInt(316257)].Value + length * versorX / heightScale;
                    y = parameters[ResourceIds.GetInt(316261)].Value + length * versorY / heightScale;
                }
            }
            double[] source = new double[ResourceIds.GetInt(316265)];
            source[ResourceIds.GetInt(316269)] = x;
            source[ResourceIds.GetInt(316273)] = y;
            source[ResourceIds.GetInt(316277)] = z.Value;
            double[] result = toGeographicTransformation.MathTransform.Transform(source);
            longitude = result[ResourceIds.GetInt(316281)] * ResourceIds.GetDouble(316285) / ResourceIds.GetDouble(316293);
            latitude = result[ResourceIds.GetInt(316301)] * ResourceIds.GetDouble(316305) / ResourceIds.GetDouble(316313);
            height = result[ResourceIds.GetInt(316321)];
            // A z without a value is given looked-up defaults before the output height is chosen.
            if (!z.IsValue)
            {
                z.IsValue = ResourceIds.GetInt(316325) != 0;
                z.Value = ResourceIds.GetDouble(316329);
            }
            // The orthometric height is used only when z has a value, a record is configured, and
            // that record has a cartesian Z. Otherwise height falls back to a looked-up constant.
            if (z.IsValue && location != null && location.CartesianPosition.Z.IsValue)
            {
                ToOrthometricHeight(z.Value, out height);
            }
            else
            {
                height = ResourceIds.GetDouble(316337);
            }
            return ResourceIds.GetInt(316345) != 0;
        }

        /// <summary>
        /// Adds the record's offset between cartesian Z and GPS height. For example, height 10 with
        /// Z 120 and GPS height 75 gives 10 + 45 = 55.
        /// </summary>
        public bool ToEllipsoidalHeight(double height, out double z)
        {
            z = height + (location.CartesianPosition.Z.Value - location.GpsPosition.Height);
            return ResourceIds.GetInt(316349) != 0;
        }

        /// <summary>
        /// Subtracts the same offset that ToEllipsoidalHeight adds, so 55 with the same record
        /// gives back 10.
        /// </summary>
        public bool ToOrthometricHeight(double z, out double height)
        {
            height = z - (location.CartesianPosition.Z.Value - location.GpsPosition.Height);
            return ResourceIds.GetInt(316353) != 0;
        }
    }
}
