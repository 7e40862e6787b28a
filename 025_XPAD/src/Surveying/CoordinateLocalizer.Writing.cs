/*
 * Saves the localizer's settings as one record in a RecordFile, then recomputes the active
 * horizontal transformation and reloads the geoid model from those settings. It also converts a
 * geodetic point into local northing, easting and height. WriteSettings first appends a new record
 * or reopens the one identified by lastSequence, writes the fields in a fixed order under the
 * file's lock and commits. After releasing the lock, it picks a solver according to
 * HorizontalMode. The field order written here is the record layout, so code that reads this
 * record type depends on it. TryConvertPoint chains TryForward and ResolveHeight, and fills in a
 * fixed height when the forward step fails.
 */
using System;
using MIRITIA;
using MIRITIA.CoordTransf;
using MIRITIA.Core;
using XPAD;
using XPAD.CoordSystems;

namespace Surveying
{
    public partial class CoordinateLocalizer
    {
        /// <summary>
        /// Writes the settings under recordType, then rebuilds derived state. The rebuild sits
        /// outside the write branch, so it runs even when the record could not be written.
        /// </summary>
        public void WriteSettings(RecordFile file, short recordType)
        {
            // Holding SyncRoot across append-or-edit, field writes and commit keeps other writers
            // from interleaving with this record; the recalculation below runs after the lock is
            // released.
            lock (file.SyncRoot)
            {
                bool write;
                // When lastSequence equals this ResourceIds value, a new record is appended and
                // its sequence is kept, so later calls edit that record instead of appending
                // another.
                if (lastSequence == ResourceIds.GetInt(148249))
                {
                    lastSequence = file.AppendRecord(recordType, (ushort)ResourceIds.GetInt(148253), (uint)ResourceIds.GetInt(148257));
                    // LastSourceTick stores the file position right after the append, not a time
                    // value.
                    LastSourceTick = file.Position;
                    // Writing goes ahead only if the returned sequence exceeds the ResourceIds
                    // threshold; otherwise nothing is written, though lastSequence still keeps the
                    // returned value.
                    write = lastSequence > ResourceIds.GetInt(148261);
                }
                else
                {
                    // An existing record is reopened for editing; if TryBeginEdit returns false,
                    // that record is left unchanged.
                    write = file.TryBeginEdit(lastSequence);
                }
                if (write)
                {
                    file.Write((short)HorizontalMode);
                    file.Write((short)VerticalMode);
                    file.Write(HorizontalLocalizer.Station.UseHorizontal);
                    file.Write(HorizontalLocalizer.Station.UseVertical);
                    file.WriteString(HorizontalLocalizer.Station.Name);
                    file.WriteString(HorizontalLocalizer.Station.Code);
                    file.Write(HorizontalLocalizer.Station.Geodetic);
                    file.Write(HorizontalLocalizer.Station.Cartesian);
                    file.Write(HorizontalLocalizer.Station.IsFixed);
                    // The sign of the count encodes Adjustments.Reversed: with 4 points and
                    // Reversed set, the file stores -4.
                    if (Adjustments.Reversed)
                    {
                        file.Write((short)(0 - Adjustments.Count));
                    }
                    else
                    {
                        file.Write((short)Adjustments.Count);
                    }
                    // Only the points below DefaultVerticalIndex are written here; the rest of
                    // Adjustments.Points, up to DefaultHorizontalIndex, follows after Epoch, so
                    // the point list is split across the record.
                    for (int i = ResourceIds.GetInt(148265); i < DefaultVerticalIndex; i += ResourceIds.GetInt(148269))
                    {
                        file.Write(Adjustments.Points[i].UseHorizontal);
                        file.Write(Adjustments.Points[i].UseVertical);
                        file.WriteString(Adjustments.Points[i].Name);
                        file.WriteString(Adjustments.Points[i].Code);
                        file.Write(Adjustments.Points[i].Geodetic);
                        file.Write(Adjustments.Points[i].Cartesian);
                    }
                    // Coordinate system block: names, three datum shifts, three rotations and a
                    // scale, then the ellipsoid's semi-major axis and inverse flattening.
                    file.WriteString(ActiveCoordSystem.Name);
                    file.WriteString(ActiveCoordSystem.ProjectionCodex);
                    file.WriteString(ActiveCoordSystem.Datum.Name);
                    file.Write(ActiveCoordSystem.Datum.ShiftX);
                    file.Write(ActiveCoordSystem.Datum.ShiftY);
                    file.Write(ActiveCoordSystem.Datum.ShiftZ);
                    file.Write(ActiveCoordSystem.Datum.RotX);
                    file.Write(ActiveCoordSystem.Datum.RotY);
                    file.Write(ActiveCoordSystem.Datum.RotZ);
                    file.Write(ActiveCoordSystem.Datum.Scale);
                    file.WriteString(ActiveCoordSystem.Ellipsoid.Name);
                    file.Write(ActiveCoordSystem.Ellipsoid.A);
                    file.Write(ActiveCoordSystem.Ellipsoid.InvF);
                    int j;
                    // Projection parameters are written over an index range taken from
                    // ResourceIds, not from the length of Parameters.
                    for (j = ResourceIds.GetInt(148273); j < ResourceIds.GetInt(148281); j += ResourceIds.GetInt(148277))
                    {
                        file.Write(ActiveCoordSystem.Parameters[j]);
                    }
                    file.WriteString(GeoidFileName);
                    // The count written before the FirstPoints block comes from ResourceIds rather
                    // than from the collection, as do the loop bounds below.
                    file.Write((short)ResourceIds.GetInt(148285));
                    for (j = ResourceIds.GetInt(148289); j < ResourceIds.GetInt(148297); j += ResourceIds.GetInt(148293))
                    {
                        file.Write(FirstPoints.Points[j].UseHorizontal);
                        file.Write(FirstPoints.Points[j].UseVertical);
                        file.WriteString(FirstPoints.Points[j].Name);
                        file.WriteString(FirstPoints.Points[j].Code);
                        file.Write(FirstPoints.Points[j].Geodetic);
                        file.Write(FirstPoints.Points[j].Cartesian);
                    }
                    file.Write((short)ResourceIds.GetInt(148301));
                    for (j = ResourceIds.GetInt(148305); j < ResourceIds.GetInt(148313); j += ResourceIds.GetInt(148309))
                    {
                        file.Write(DestinationTable.Points[j].UseHorizontal);
                        file.Write(DestinationTable.Points[j].UseVertical);
                        file.WriteString(DestinationTable.Points[j].Name);
                        file.WriteString(DestinationTable.Points[j].Code);
                        file.Write(DestinationTable.Points[j].Geodetic);
                        file.Write(DestinationTable.Points[j].Cartesian);
                    }
                    // Datum type and rotation point are stored after the point tables, apart from
                    // the other datum fields.
                    file.Write((short)ActiveCoordSystem.Datum.DatumType);
                    file.Write(ActiveCoordSystem.Datum.RotPointX);
                    file.Write(ActiveCoordSystem.Datum.RotPointY);
                    file.Write(ActiveCoordSystem.Datum.RotPointZ);
                    file.Write(Epoch);
                    // Second part of Adjustments.Points, from DefaultVerticalIndex up to
                    // DefaultHorizontalIndex.
                    for (j = DefaultVerticalIndex; j < DefaultHorizontalIndex; j += ResourceIds.GetInt(148317))
                    {
                        file.Write(Adjustments.Points[j].UseHorizontal);
                        file.Write(Adjustments.Points[j].UseVertical);
                        file.WriteString(Adjustments.Points[j].Name);
                        file.WriteString(Adjustments.Points[j].Code);
                        file.Write(Adjustments.Points[j].Geodetic);
                        file.Write(Adjustments.Points[j].Cartesian);
                    }
                    file.Write(BasePosition);
                    file.Write(Adjustments.KeepScale);
                    // CommitRecord completes the record opened by AppendRecord or TryBeginEdit and
                    // runs only on the write path.
                    file.CommitRecord();
                }
            }
            // Each matching HorizontalMode branch sets cachedConvergence; if no branch matches,
            // cachedConvergence keeps its previous value.
            if ((int)HorizontalMode == ResourceIds.GetInt(148321))
            {
                // The convergence angle is computed only when the system name is longer than the
                // ResourceIds threshold and CalcConvergenceAngle succeeds at the station's
                // longitude and latitude; otherwise the station is calculated with a fixed angle
                // from ResourceIds.
                if (ActiveCoordSystem.Name.Length > ResourceIds.GetInt(148325) && ActiveCoordSystem.CalcConvergenceAngle(ActiveCoordSystem.Parameters[ResourceIds.GetInt(148329)], HorizontalLocalizer.Station.Geodetic.Longitude, HorizontalLocalizer.Station.Geodetic.Latitude, out var convergence))
                {
                    HorizontalLocalizer.Calculate(HorizontalLocalizer.Station, ResourceIds.GetInt(148333) != 0, convergence);
                }
                else
                {
                    HorizontalLocalizer.Calculate(HorizontalLocalizer.Station, ResourceIds.GetInt(148337) != 0, ResourceIds.GetDouble(148341));
                }
                // In this mode cachedConvergence is set to a constant, even when a convergence was
                // computed just above.
                cachedConvergence = ResourceIds.GetDouble(148349);
            }
            else if ((int)HorizontalMode == ResourceIds.GetInt(148357) || (int)HorizontalMode == ResourceIds.GetInt(148361))
            {
                // Adjustments are solved against the active coordinate system, and the solver's
                // ComputedValue becomes the cached convergence.
                Adjustments.Calculate(Adjustments.Points, ActiveCoordSystem);
                cachedConvergence = Adjustments.ComputedValue;
            }
            else if ((int)HorizontalMode == ResourceIds.GetInt(148365))
            {
                // Reversed and KeepScale are overwritten with constants before FirstPoints is
                // solved, and no coordinate system is passed.
                FirstPoints.Reversed = ResourceIds.GetInt(148369) != 0;
                FirstPoints.KeepScale = ResourceIds.GetInt(148373) != 0;
                FirstPoints.Calculate(FirstPoints.Points, null);
                cachedConvergence = FirstPoints.ComputedValue;
            }
            else if ((int)HorizontalMode == ResourceIds.GetInt(148377))
            {
                DestinationTable.Reversed = ResourceIds.GetInt(148381) != 0;
                DestinationTable.KeepScale = ResourceIds.GetInt(148385) != 0;
                DestinationTable.Calculate(DestinationTable.Points, null);
                cachedConvergence = DestinationTable.ComputedValue;
            }
            else if ((int)HorizontalMode == ResourceIds.GetInt(148389))
            {
                // Applying the parameters may produce a message, which is shown only when enabled
                // is set and the message is longer than the ResourceIds threshold.
                ActiveCoordSystem.ApplyParameters(out var message);
                if (message.Length > ResourceIds.GetInt(148393) && enabled)
                {
                    MainActivity.ShowMessage(message);
                }
                cachedConvergence = ResourceIds.GetDouble(148397);
            }
            // The geoid model is rebuilt only when none is loaded or its file name differs from
            // GeoidFileName, so repeated saves with the same file reuse the loaded model.
            if (this.GeoidModel == null || this.GeoidModel.GeoidFileName != GeoidFileName)
            {
                if (this.GeoidModel != null)
                {
                    // The old model is disposed before it is replaced; if the new name is not
                    // longer than the threshold, the field stays null.
                    this.GeoidModel.Dispose();
                    this.GeoidModel = null;
                }
                if (GeoidFileName.Length > ResourceIds.GetInt(148405))
                {
                    this.GeoidModel = new Geoid(MainActivity.AppDataFolder, GeoidFileName);
                    // Models that take east/north input get the coordinate system's conversion
                    // routine, but only in the mode that matches this ResourceIds value.
                    if (this.GeoidModel.EnterEastNorth && (int)HorizontalMode == ResourceIds.GetInt(148409))
                    {
                        this.GeoidModel.CalcNEforGeoid = this.ActiveCoordSystem.GetProcCalcNEforGeoid();
                    }
                    // A model that fails to become active is still kept, and the error with the
                    // file name is shown only when enabled.
                    if (!this.GeoidModel.Active() && enabled)
                    {
                        MainActivity.ShowMessage(errorMessages[ResourceIds.GetInt(148413)] + Common.CRCR + GeoidFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Returns TryForward's result; northing and easting come straight from it, and
        /// ResolveHeight derives height from the position, the local height and the ellipsoid
        /// height.
        /// </summary>
        public bool TryConvertPoint(double latitude, double longitude, double ellipsoidHeight, out double northing, out double easting, out XDouble height)
        {
            bool converted = TryForward(latitude, longitude, ellipsoidHeight, out northing, out easting, out var localHeight);
            if (converted)
            {
                height = ResolveHeight(latitude, longitude, northing, easting, localHeight, ellipsoidHeight);
            }
            else
            {
                // On failure, height gets a fixed flag and value from ResourceIds so the out
                // parameter is always assigned; the return value tells whether it means anything.
                height.IsValue = ResourceIds.GetInt(148417) != 0;
                height.Value = ResourceIds.GetDouble(148421);
            }
            return converted;
        }
    }
}
