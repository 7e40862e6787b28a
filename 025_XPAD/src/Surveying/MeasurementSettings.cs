/*
 * Holds one survey session's display settings and uses them to turn raw numbers into display
 * strings: units, a precision value per kind of quantity, coordinate names and order, report
 * header fields and picture-point options. The constructor loads a string table and then fills
 * each field from resource values through LoadDefaults. ReadFrom replaces those values from a
 * stored record, and the record's version decides how many trailing fields are present. WriteTo
 * saves the current values back, either appending a new record or editing the one whose id is in
 * Revision. The Format methods read Units and Precision on every call, so a change to either shows
 * up in the next formatted string.
 */
using System;
using System.Linq;
using System.Text;
using MIRITIA;
using MIRITIA.Core;
using Surveying;

namespace Surveying
{
    public partial class MeasurementSettings
    {
        /// <summary>
        /// Record id of these settings in the RecordFile. ReadFrom sets it to the session id, and
        /// WriteTo replaces it with the id of a newly appended record, so later saves edit that
        /// same record instead of adding another.
        /// </summary>
        internal long Revision;

        /// <summary>
        /// Supplies the unit and style arguments for the Format methods: Units for distances,
        /// stations, areas and volumes, HorizontalAngleType and Direction for angles, SlopeMode for
        /// slopes, StationKind for stations and VerticalAngleType for lat/long.
        /// </summary>
        public SurveySettings2 Units;
        /// <summary>
        /// Precision cell used by each Format method: M11 distances, M12 elevations and heights,
        /// M13 coordinate distances, M21 angles, M22 stations, M23 slopes, M31 areas, M32 volumes
        /// and M33 lat/long.
        /// </summary>
        public ShortMatrix Precision;
        public XPAD.Document.Coordinates Coordinates = new XPAD.Document.Coordinates();
        public ReportHeader Report;
        public XPAD.Document.PicPointSettings PicPoints;
        // The screens read the coordinate names and the picture point options under these names.
        public XPAD.Document.Coordinates CoordinateOptions { get { return Coordinates; } }
        /// <summary>
        /// CoordinateNames returns the same Coordinates instance as CoordinateOptions, so a name
        /// changed through one is seen through the other.
        /// </summary>
        public XPAD.Document.Coordinates CoordinateNames { get { return Coordinates; } }
        public XPAD.Document.PicPointSettings PicPointOptions { get { return PicPoints; } }
        /// <summary>
        /// String table loaded by the constructor. LoadDefaults reads the default coordinate names
        /// and report title from it by resource-supplied indexes.
        /// </summary>
        private string[] _strings;

        public MeasurementSettings()
        {
            // The table has to be loaded before LoadDefaults runs, because LoadDefaults indexes
            // into _strings and would fail on a null array.
            _strings = LanguageManager.LoadStrings(ResourceIds.GetInt(105678));
            LoadDefaults();
        }

        //------------------------------------------------------------------

        public void LoadDefaults()
        {
            // Revision goes back to its resource default too, so whether the next WriteTo appends
            // a new record or edits one depends on how that default compares with the value
            // WriteTo checks.
            Revision = ResourceIds.GetInt(105326);

            Units.Units = (DistanceUnits)ResourceIds.GetInt(105330);
            Units.HorizontalAngleType = (AngleType)ResourceIds.GetInt(105334);
            Units.Direction = (AngleDirection)ResourceIds.GetInt(105338);
            Units.SlopeMode = (SlopeType)ResourceIds.GetInt(105342);
            Units.StationKind = (StationType)ResourceIds.GetInt(105346);
            Units.VerticalAngleType = (AngleType)ResourceIds.GetInt(105350);

            Precision.M11 = (short)ResourceIds.GetInt(105354);
            Precision.M12 = (short)ResourceIds.GetInt(105358);
            Precision.M13 = (short)ResourceIds.GetInt(105362);
            Precision.M21 = (short)ResourceIds.GetInt(105366);
            Precision.M22 = (short)ResourceIds.GetInt(105370);
            Precision.M23 = (short)ResourceIds.GetInt(105374);
            Precision.M31 = (short)ResourceIds.GetInt(105378);
            Precision.M32 = (short)ResourceIds.GetInt(105382);
            Precision.M33 = (short)ResourceIds.GetInt(105386);

            // Any nonzero resource value turns the flag on; only zero gives false.
            Coordinates.CoordOrderXY = ResourceIds.GetInt(105390) != 0;
            // The resource values used here are indexes into _strings, not the names themselves.
            Coordinates.EastName = _strings[ResourceIds.GetInt(105394)];
            Coordinates.NorthName = _strings[ResourceIds.GetInt(105398)];
            Coordinates.ElevName = _strings[ResourceIds.GetInt(105402)];
            Coordinates.CoordsOrientation = (CoordinatesOrientation)ResourceIds.GetInt(105406);

            Report.Version = (ushort)ResourceIds.GetInt(105410);
            Report.Title = _strings[ResourceIds.GetInt(105414)];
            // The default title is the base string from _strings followed by one of two
            // string-table suffixes; the Italian language suffix picks the first, and every other
            // language gets the second.
            if (XPAD.MainActivity.AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_ITALIAN)
                Report.Title += StringTable.GetString2(16066);
            else
                Report.Title += StringTable.GetString2(16075);
            // The free-text report fields start empty rather than null, so WriteTo can write them
            // before anyone sets them.
            Report.Label = "";
            Report.Note = "";
            Report.Author = "";
            Report.Url = "";
            Report.Key = "";
            Report.Hash = "";
            Report.Path = "";
            Report.Token = "";
            Report.IsActive = ResourceIds.GetInt(105418) != 0;
            Report.IsLocked = ResourceIds.GetInt(105422) != 0;
            Report.IsVisible = ResourceIds.GetInt(105426) != 0;
            Report.IsDeleted = ResourceIds.GetInt(105430) != 0;
            Report.Host = "";
            Report.IsValid = ResourceIds.GetInt(105434) != 0;

            PicPoints.CurrentSessionName = "";
            PicPoints.CameraWizard = ResourceIds.GetInt(105438) != 0;
            PicPoints.AutoMeasureManual = ResourceIds.GetInt(105442) != 0;
            PicPoints.MeasureAutoMode = ResourceIds.GetInt(105446) != 0;
            PicPoints.UseAllPhoto = ResourceIds.GetInt(105450) != 0;
            PicPoints.ViewTopoPoint = ResourceIds.GetInt(105454) != 0;
            PicPoints.ViewRefPoint = ResourceIds.GetInt(105458) != 0;
            PicPoints.ViewEpipolarLine = ResourceIds.GetInt(105462) != 0;
        }

        //------------------------------------------------------------------

        public void ReadFrom(RecordFile file, long sessId, ushort actVer)
        {
            // The caller's session id becomes the record id, so a later WriteTo goes through
            // TryBeginEdit on this record instead of appending a new one.
            Revision = sessId;

            // Fields must be read in exactly the order WriteTo writes them, because the stream
            // carries no field tags. Each enum is stored as a short and cast back.
            Units.Units = (DistanceUnits)file.ReadShort();
            Units.HorizontalAngleType = (AngleType)file.ReadShort();
            Units.Direction = (AngleDirection)file.ReadShort();
            Units.SlopeMode = (SlopeType)file.ReadShort();
            Units.StationKind = (StationType)file.ReadShort();

            Precision.M11 = file.ReadShort();
            Precision.M12 = file.ReadShort();
            Precision.M13 = file.ReadShort();
            Precision.M21 = file.ReadShort();
            Precision.M22 = file.ReadShort();
            Precision.M23 = file.ReadShort();
            Precision.M31 = file.ReadShort();
            Precision.M32 = file.ReadShort();

            Coordinates.CoordOrderXY = file.ReadBool();
            Coordinates.EastName = file.ReadString();
            Coordinates.NorthName = file.ReadString();
            Coordinates.ElevName = file.ReadString();

            Report.Version = file.ReadUShort();
            Report.Title = file.ReadString();
            Report.Label = file.ReadString();
            Report.Note = file.ReadString();
            Report.Author = file.ReadString();
            Report.IsActive = file.ReadBool();
            Report.IsLocked = file.ReadBool();
            Report.Key = file.ReadString();
            Report.IsVisible = file.ReadBool();

            // each newer record version appends further values
            if (actVer < ResourceIds.GetInt(105466))
                return;
            // Reading stops at the first threshold that actVer does not reach. Fields after that
            // point keep the values they already had, from LoadDefaults or an earlier read, so
            // older records still load.
            Report.Url = file.ReadString();

            if (actVer < ResourceIds.GetInt(105470))
                return;
            Report.IsDeleted = file.ReadBool();

            if (actVer < ResourceIds.GetInt(105474))
                return;
            Report.Hash = file.ReadString();

            if (actVer < ResourceIds.GetInt(105478))
                return;
            Report.Host = file.ReadString();

            if (actVer < ResourceIds.GetInt(105482))
                return;
            Coordinates.CoordsOrientation = (CoordinatesOrientation)file.ReadShort();

            if (actVer < ResourceIds.GetInt(105486))
                return;
            Report.Path = file.ReadString();

            if (actVer < ResourceIds.GetInt(105490))
                return;
            Report.Token = file.ReadString();

            if (actVer < ResourceIds.GetInt(105494))
                return;
            PicPoints.CurrentSessionName = file.ReadString();
            PicPoints.CameraWizard = file.ReadBool();

            if (actVer < ResourceIds.GetInt(105498))
                return;
            PicPoints.AutoMeasureManual = file.ReadBool();
            PicPoints.MeasureAutoMode = file.ReadBool();
            PicPoints.UseAllPhoto = file.ReadBool();
            PicPoints.ViewTopoPoint = file.ReadBool();
            PicPoints.ViewRefPoint = file.ReadBool();

            if (actVer < ResourceIds.GetInt(105502))
                return;
            PicPoints.ViewEpipolarLine = file.ReadBool();

            if (actVer < ResourceIds.GetInt(105506))
                return;
            // VerticalAngleType and M33 are stored near the end of the record, so a record below
            // this version keeps their default values even though they are among the first fields
            // LoadDefaults sets.
            Units.VerticalAngleType = (AngleType)file.ReadShort();
            Precision.M33 = file.ReadShort();

            if (actVer < ResourceIds.GetInt(105510))
                return;
            // These three doubles and two ints are read only to move past them so the later fields
            // line up. Their values are not kept.
            file.ReadDouble();
            file.ReadDouble();
            file.ReadDouble();
            file.ReadInt();
            file.ReadInt();

            if (actVer < ResourceIds.GetInt(105514))
                return;
            // A string and, in the next version, a short are skipped the same way before the last
            // flag.
            file.ReadString();

            if (actVer < ResourceIds.GetInt(105518))
                return;
            file.ReadShort();

            if (actVer < ResourceIds.GetInt(105522))
                return;
            // Report.IsValid is the last field read; a field added later has to come after it,
            // behind its own version check here and in the matching place in WriteTo.
            Report.IsValid = file.ReadBool();
        }

        //------------------------------------------------------------------------------------

        public void WriteTo(RecordFile file)
        {
            // Any failure inside, whether in locking, appending, editing or writing, is replaced
            // by an exception carrying only a string-table message.
            try
            {
                // The lock covers the choice between append and edit as well as all the writes and
                // the commit, so two writers on the same file cannot mix fields into one record.
                lock (file.SyncRoot)
                {
                    bool bExists;
                    // When Revision holds this resource value, the settings have no record yet,
                    // and a new one is appended with resource-supplied type, version and size
                    // arguments.
                    if (Revision == ResourceIds.GetInt(105534))
                    {
                        Revision = file.AppendRecord((short)ResourceIds.GetInt(105538), (ushort)ResourceIds.GetInt(105542), (uint)ResourceIds.GetInt(105546));
                        // The returned id is stored in Revision even when it fails the comparison,
                        // and only an id greater than the resource value counts as a usable
                        // record.
                        bExists = Revision > ResourceIds.GetInt(105550);
                    }
                    else
                        bExists = file.TryBeginEdit(Revision);

                    // When neither the append nor TryBeginEdit gives a usable record, nothing is
                    // written and no commit is made.
                    if (bExists)
                    {
                        // The full, newest layout is always written, in the same order ReadFrom
                        // reads it, so a saved record is readable at every version threshold.
                        file.Write((short)Units.Units);
                        file.Write((short)Units.HorizontalAngleType);
                        file.Write((short)Units.Direction);
                        file.Write((short)Units.SlopeMode);
                        file.Write((short)Units.StationKind);

                        file.Write(Precision.M11);
                        file.Write(Precision.M12);
                        file.Write(Precision.M13);
                        file.Write(Precision.M21);
                        file.Write(Precision.M22);
                        file.Write(Precision.M23);
                        file.Write(Precision.M31);
                        file.Write(Precision.M32);

                        file.Write(Coordinates.CoordOrderXY);
                        file.WriteString(Coordinates.EastName);
                        file.WriteString(Coordinates.NorthName);
                        file.WriteString(Coordinates.ElevName);

                        file.Write(Report.Version);
                        file.WriteString(Report.Title);
                        file.WriteString(Report.Label);
                        file.WriteString(Report.Note);
                        file.WriteString(Report.Author);
                        file.Write(Report.IsActive);
                        file.Write(Report.IsLocked);
                        file.WriteString(Report.Key);
                        file.Write(Report.IsVisible);
                        // From here on each value matches one version-gated step in ReadFrom, in
                        // the same order.
                        file.WriteString(Report.Url);
                        file.Write(Report.IsDeleted);
                        file.WriteString(Report.Hash);
                        file.WriteString(Report.Host);
                        file.Write((short)Coordinates.CoordsOrientation);
                        file.WriteString(Report.Path);
                        file.WriteString(Report.Token);

                        file.WriteString(PicPoints.CurrentSessionName);
                        file.Write(PicPoints.CameraWizard);
                        file.Write(PicPoints.AutoMeasureManual);
                        file.Write(PicPoints.MeasureAutoMode);
                        file.Write(PicPoints.UseAllPhoto);
                        file.Write(PicPoints.ViewTopoPoint);
                        file.Write(PicPoints.ViewRefPoint);
                        file.Write(PicPoints.ViewEpipolarLine);

                        file.Write((short)Units.VerticalAngleType);
                        file.Write(Precision.M33);

                        // These values fill the slots that ReadFrom skips: resource doubles and
                        // ints, an empty string and a resource short.
                        file.Write(ResourceIds.GetDouble(105554));
                        file.Write(ResourceIds.GetDouble(105562));
                        file.Write(ResourceIds.GetDouble(105570));
                        file.Write(ResourceIds.GetInt(105578));
                        file.Write(ResourceIds.GetInt(105582));
                        file.WriteString("");
                        file.Write((short)ResourceIds.GetInt(105586));

                        file.Write(Report.IsValid);

                        // The commit comes only after every field is written. A failure before
                        // this point ends up in the catch block.
                        file.CommitRecord();
                    }
                }
            }
            catch
            {
                throw new Exception(StringTable.GetString2(16084));
            }
        }

        //------------------------------------------------------------------------------------

        public void CopyTo(MeasurementSettings sett)
        {
            // Values are assigned field by field into the target's existing Units, Precision,
            // Coordinates, Report and PicPoints members rather than replacing those members.
            sett.Units.Units = Units.Units;
            sett.Units.HorizontalAngleType = Units.HorizontalAngleType;
            sett.Units.Direction = Units.Direction;
            sett.Units.SlopeMode = Units.SlopeMode;
            sett.Units.StationKind = Units.StationKind;
            sett.Units.VerticalAngleType = Units.VerticalAngleType;

            sett.Precision.M11 = Precision.M11;
            sett.Precision.M12 = Precision.M12;
            sett.Precision.M13 = Precision.M13;
            sett.Precision.M21 = Precision.M21;
            sett.Precision.M22 = Precision.M22;
            sett.Precision.M23 = Precision.M23;
            sett.Precision.M31 = Precision.M31;
            sett.Precision.M32 = Precision.M32;
            sett.Precision.M33 = Precision.M33;

            sett.Coordinates.CoordOrderXY = Coordinates.CoordOrderXY;
            sett.Coordinates.EastName = Coordinates.EastName;
            sett.Coordinates.NorthName = Coordinates.NorthName;
            sett.Coordinates.ElevName = Coordinates.ElevName;

            sett.Report.Version = Report.Version;
            sett.Report.Title = Report.Title;
            sett.Report.IsActive = Report.IsActive;
            sett.Report.IsLocked = Report.IsLocked;
            sett.Report.IsVisible = Report.IsVisible;
            sett.Report.IsDeleted = Report.IsDeleted;
            sett.Report.Host = Report.Host;
            sett.Report.IsValid = Report.IsValid;
            // The target's free-text report fields are set to empty strings, not copied, so only
            // the flags, version, title and host carry over.
            sett.Report.Label = "";
            sett.Report.Note = "";
            sett.Report.Author = "";
            sett.Report.Key = "";
            sett.Report.Url = "";
            sett.Report.Hash = "";
            sett.Report.Path = "";
            sett.Report.Token = "";

            // The picture-point options copied here stop at ViewRefPoint.
            sett.PicPoints.CurrentSessionName = PicPoints.CurrentSessionName;
            sett.PicPoints.CameraWizard = PicPoints.CameraWizard;
            sett.PicPoints.AutoMeasureManual = PicPoints.AutoMeasureManual;
            sett.PicPoints.MeasureAutoMode = PicPoints.MeasureAutoMode;
            sett.PicPoints.UseAllPhoto = PicPoints.UseAllPhoto;
            sett.PicPoints.ViewTopoPoint = PicPoints.ViewTopoPoint;
            sett.PicPoints.ViewRefPoint = PicPoints.ViewRefPoint;
        }

        //------------------------------------------------------------------

        // various utility functions used in any part of the program where we need to convert
        // distances, angles or lat/long/elev values into formatted strings

        public string FormatAngle(double ang)
        {
            // Angles use the horizontal angle type, the configured direction and the M21
            // precision; the two trailing flags come from resources.
            return Maths.AngleToString(ang, Units.HorizontalAngleType, Units.Direction, (int)Precision.M21, ResourceIds.GetInt(105590) != 0, ResourceIds.GetInt(105594) != 0);
        }

        public string FormatAngleByDirection(double ang)
        {
            // Same as FormatAngle, except that the direction is fixed by a resource value instead
            // of Units.Direction. FormatAngleSigned below follows the same pattern with its own
            // resource values.
            return Maths.AngleToString(ang, Units.HorizontalAngleType, (AngleDirection)ResourceIds.GetInt(105598), (int)Precision.M21, ResourceIds.GetInt(105602) != 0, ResourceIds.GetInt(105606) != 0);
        }

        public string FormatAngleSigned(double ang)
        {
            return Maths.AngleToString(ang, Units.HorizontalAngleType, (AngleDirection)ResourceIds.GetInt(105610), (int)Precision.M21, ResourceIds.GetInt(105614) != 0, ResourceIds.GetInt(105618) != 0);
        }

        public string FormatDistance(double dist)
        {
            // Overloads without hideExtDist take that flag from a resource value, while the
            // overload below lets the caller choose it.
            return Maths.DistanceToString(dist, Units.Units, (int)Precision.M11, ResourceIds.GetInt(105622) != 0);
        }

        public string FormatDistance(double dist, bool hideExtDist)
        {
            return Maths.DistanceToString(dist, Units.Units, (int)Precision.M11, hideExtDist);
        }

        public string FormatDistanceAlt(double dist)
        {
            return Maths.DistanceToString(dist, Units.Units, (int)Precision.M13, ResourceIds.GetInt(105626) != 0);
        }

        public string FormatDistanceAlt(double dist, bool hideExtDist)
        {
            return Maths.DistanceToString(dist, Units.Units, (int)Precision.M13, hideExtDist);
        }

        public string FormatHeight(double height)
        {
            // A height is formatted exactly like an elevation, with the M12 precision.
            return FormatElevation(height);
        }

        public string FormatElevation(double dist)
        {
            return Maths.DistanceToString(dist, Units.Units, (int)Precision.M12, ResourceIds.GetInt(105630) != 0);
        }

        public string FormatElevation(double dist, bool hideExtDist)
        {
            return Maths.DistanceToString(dist, Units.Units, (int)Precision.M12, hideExtDist);
        }

        public string FormatLatLong(double lat, bool boSigned)
        {
            // Latitude and longitude are formatted with VerticalAngleType and M33, not with the
            // horizontal angle settings.
            return Maths.LatLongToString(lat, Units.VerticalAngleType, (int)Precision.M33, boSigned, ResourceIds.GetInt(105634) != 0);
        }

        public string FormatStation(double dist)
        {
            // Stations use both the distance unit and StationKind, with the M22 precision.
            return Maths.StationToString(dist, Units.Units, Units.StationKind, (int)Precision.M22, ResourceIds.GetInt(105638) != 0);
        }

        public string FormatStation(double dist, bool hideExtDist)
        {
            return Maths.StationToString(dist, Units.Units, Units.StationKind, (int)Precision.M22, hideExtDist);
        }

        public string FormatSlope(double slope)
        {
            return Maths.SlopeToString(slope, Units.SlopeMode, (int)Precision.M23, ResourceIds.GetInt(105642) != 0);
        }

        public string FormatSlope(double slope, bool hideExtDist)
        {
            return Maths.SlopeToString(slope, Units.SlopeMode, (int)Precision.M23, hideExtDist);
        }

        public string FormatArea(double area, bool ExtendedDigit = true)
        {
            // ExtendedDigit defaults to true here and in FormatVolume, unlike the resource-driven
            // flag in the one-argument distance overloads.
            return Maths.AreaToString(area, Units.Units, (int)Precision.M31, ExtendedDigit);
        }

        public string FormatVolume(double volume, bool ExtendedDigit = true)
        {
            return Maths.VolumeToString(volume, Units.Units, (int)Precision.M32, ExtendedDigit);
        }

        //------------

        // utility function used to display coordinates of a point
        public string FormatCoordinates(double x, double y, XDouble z)
        {
            // Builds either "East, x, North, y" or "North, y, East, x", with a resource-supplied
            // separator character before each value and between the pairs, and then optionally
            // adds the elevation.
            StringBuilder ss = new StringBuilder();

            // Whatever the order, x always goes with EastName and y with NorthName; only their
            // position in the string changes.
            if (Coordinates.CoordOrderXY)
            {
                ss.Append(Coordinates.EastName);
                ss.Append((char)ResourceIds.GetInt(105646));
                // Planar coordinates use FormatDistanceAlt, so the M13 precision applies here
                // rather than the M11 used for ordinary distances.
                ss.Append(FormatDistanceAlt(x));
                ss.Append((char)ResourceIds.GetInt(105650));
                ss.Append(Coordinates.NorthName);
                ss.Append((char)ResourceIds.GetInt(105654));
                ss.Append(FormatDistanceAlt(y));
            }
            else
            {
                ss.Append(Coordinates.NorthName);
                ss.Append((char)ResourceIds.GetInt(105658));
                ss.Append(FormatDistanceAlt(y));
                ss.Append((char)ResourceIds.GetInt(105662));
                ss.Append(Coordinates.EastName);
                ss.Append((char)ResourceIds.GetInt(105666));
                ss.Append(FormatDistanceAlt(x));
            }

            // The elevation part is added only when z holds a value, so a 2D point gives just the
            // two planar pairs.
            if (z.IsValue)
            {
                ss.Append((char)ResourceIds.GetInt(105670));
                ss.Append(Coordinates.ElevName);
                ss.Append((char)ResourceIds.GetInt(105674));
                ss.Append(FormatElevation(z.Value));
            }

            return ss.ToString();
        }

        public string FormatCoordinates(XYZPoint point)
        {
            // Passes the point's X, Y and Z straight through, so the same ordering and
            // optional-elevation rules apply.
            return FormatCoordinates(point.X, point.Y, point.Z);
        }
    }
}
