/*
 * Reads coordinate-system settings from arrays of cells into the shared
 * this.project.LocalizationService. Each of the four loaders walks its array from a start index
 * with a fixed stride and splits each long-enough cell into a fixed-width type code and a trailing
 * value. The code is matched against StringTable strings, and the value is stored as text or
 * parsed with StringToDouble. After its loop, each loader calls ApplyCoordinateSystem with
 * project.Settings, so the service picks up what that section set. Sections write into the same
 * Project object, so a field set by two sections keeps whichever was loaded last.
 */
using MIRITIA.CoordTransf;
using MIRITIA;

namespace Surveying
{
    internal partial class SurveyExporter
    {

        #region Private Methods
        /// <summary>
        /// Fills the projection's name, codex, datum and ellipsoid names, and seven numeric slots
        /// of Project.Parameters. Cell codes that match none of the branches are ignored.
        /// </summary>
        private void LoadProjectionSection(string[] cells)
        {
            // Start index and stride both come from ResourceIds, so which cells are read depends
            // on those table values rather than on the array contents.
            for (int n = ResourceIds.GetInt(160671); n < cells.Length; n += ResourceIds.GetInt(160767))
            {
                // Cells not longer than this threshold are skipped. This keeps the two Substring
                // calls below from reading past short or empty cells.
                if (cells[n].Length > ResourceIds.GetInt(160675))
                {
                    // The type code is a fixed slice at a fixed offset. Everything from the value
                    // offset to the end of the cell becomes the value.
                    string c = cells[n].Substring(ResourceIds.GetInt(160679), ResourceIds.GetInt(160683));       // CELL TYPE
                    string e = cells[n].Substring(ResourceIds.GetInt(160687));           // cell value

                    // Codes are compared with ordinal string equality against table strings, and
                    // the first matching branch wins. If a code appears in several cells, the last
                    // one read overwrites the earlier ones.
                    if (c == StringTable.GetString2(30095))
                    {
                        this.project.LocalizationService.Project.Name = e;
                    }
                    else if (c == StringTable.GetString2(30100))
                    {
                        this.project.LocalizationService.Project.ProjectionCodex = e;
                    }
                    else if (c == StringTable.GetString2(30105))
                    {
                        // Setting the datum name here can be overwritten later by LoadDatumSection
                        // if that section is read afterwards. The same applies to the ellipsoid
                        // name and LoadEllipsoidSection.
                        this.project.LocalizationService.Project.Datum.Name = e;
                    }
                    else if (c == StringTable.GetString2(30110))
                    {
                        this.project.LocalizationService.Project.Ellipsoid.Name = e;
                    }
                    else if (c == StringTable.GetString2(30075))
                    {
                        // Each numeric branch writes to a distinct Parameters index taken from
                        // ResourceIds, and the value text is converted by StringToDouble.
                        this.project.LocalizationService.Project.Parameters[ResourceIds.GetInt(160739)] = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30080))
                    {
                        this.project.LocalizationService.Project.Parameters[ResourceIds.GetInt(160743)] = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30115))
                    {
                        this.project.LocalizationService.Project.Parameters[ResourceIds.GetInt(160747)] = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30120))
                    {
                        this.project.LocalizationService.Project.Parameters[ResourceIds.GetInt(160751)] = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(16056))
                    {
                        // The same table code is used for the datum scale in LoadDatumSection, but
                        // here it fills a Parameters slot. A code's meaning depends on which
                        // loader reads it.
                        this.project.LocalizationService.Project.Parameters[ResourceIds.GetInt(160755)] = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(5528))
                    {
                        this.project.LocalizationService.Project.Parameters[ResourceIds.GetInt(160759)] = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(5533))
                    {
                        this.project.LocalizationService.Project.Parameters[ResourceIds.GetInt(160763)] = MIRITIA.Core.Common.StringToDouble(e);
                    }
                }
            }

            // Applies the combined projection state once, after every cell has been read, rather
            // than once per field.
            this.project.LocalizationService.ApplyCoordinateSystem(this.project.Settings);
        }
        /// <summary>
        /// Reads datum fields in the same cell layout: name, three shifts, three rotations, scale,
        /// datum type, and rotation point coordinates.
        /// </summary>
        private void LoadDatumSection(string[] cells)
        {
            for (int n = ResourceIds.GetInt(160771); n < cells.Length; n += ResourceIds.GetInt(160851))
            {
                if (cells[n].Length > ResourceIds.GetInt(160775))
                {
                    string c = cells[n].Substring(ResourceIds.GetInt(160779), ResourceIds.GetInt(160783));       // CELL TYPE
                    string e = cells[n].Substring(ResourceIds.GetInt(160787));           // cell value

                    // In this section the code that names the project in LoadProjectionSection
                    // sets the datum name instead.
                    if (c == StringTable.GetString2(30095))
                    {
                        this.project.LocalizationService.Project.Datum.Name = e;
                    }
                    else if (c == StringTable.GetString2(30125))
                    {
                        this.project.LocalizationService.Project.Datum.ShiftX = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30130))
                    {
                        this.project.LocalizationService.Project.Datum.ShiftY = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30135))
                    {
                        this.project.LocalizationService.Project.Datum.ShiftZ = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30140))
                    {
                        this.project.LocalizationService.Project.Datum.RotX = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30145))
                    {
                        this.project.LocalizationService.Project.Datum.RotY = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30150))
                    {
                        this.project.LocalizationService.Project.Datum.RotZ = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(16056))
                    {
                        this.project.LocalizationService.Project.Datum.Scale = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30155))
                    {
                        // Only a value exactly equal to this table string selects topocentric.
                        if (e == StringTable.GetString2(30175))
                        {
                            this.project.LocalizationService.Project.Datum.DatumType = TDatumType.datTypeTopocentric;
                        }
                        else
                        {
                            // Any other value, including an empty string, falls through to
                            // geocentric.
                            this.project.LocalizationService.Project.Datum.DatumType = TDatumType.datTypeGeocentric;
                        }
                    }
                    else if (c == StringTable.GetString2(30160))
                    {
                        this.project.LocalizationService.Project.Datum.RotPointX = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30165))
                    {
                        this.project.LocalizationService.Project.Datum.RotPointY = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30170))
                    {
                        this.project.LocalizationService.Project.Datum.RotPointZ = MIRITIA.Core.Common.StringToDouble(e);
                    }
                }
            }

            // Applies the datum settings immediately, so the service reflects them even if no
            // further section is loaded.
            this.project.LocalizationService.ApplyCoordinateSystem(this.project.Settings);
        }
        /// <summary>
        /// Reads the ellipsoid's name, semi-major axis A, and inverse flattening InvF.
        /// </summary>
        private void LoadEllipsoidSection(string[] cells)
        {
            for (int n = ResourceIds.GetInt(160855); n < cells.Length; n += ResourceIds.GetInt(160875))
            {
                if (cells[n].Length > ResourceIds.GetInt(160859))
                {
                    string c = cells[n].Substring(ResourceIds.GetInt(160863), ResourceIds.GetInt(160867));       // CELL TYPE
                    string e = cells[n].Substring(ResourceIds.GetInt(160871));           // cell value

                    if (c == StringTable.GetString2(30095))
                    {
                        this.project.LocalizationService.Project.Ellipsoid.Name = e;
                    }
                    else if (c == StringTable.GetString2(30188))
                    {
                        this.project.LocalizationService.Project.Ellipsoid.A = MIRITIA.Core.Common.StringToDouble(e);
                    }
                    else if (c == StringTable.GetString2(30193))
                    {
                        this.project.LocalizationService.Project.Ellipsoid.InvF = MIRITIA.Core.Common.StringToDouble(e);
                    }
                }
            }
            // Like the other loaders, this applies the coordinate system using project.Settings
            // after the loop.
            this.project.LocalizationService.ApplyCoordinateSystem(this.project.Settings);
        }
        /// <summary>
        /// Recognizes only the shared name code, which here fills SourcePath. All other cells in
        /// this section are ignored.
        /// </summary>
        private void LoadRemarksSection(string[] cells)
        {
            for (int n = ResourceIds.GetInt(160879); n < cells.Length; n += ResourceIds.GetInt(160899))
            {
                if (cells[n].Length > ResourceIds.GetInt(160883))
                {
                    string c = cells[n].Substring(ResourceIds.GetInt(160887), ResourceIds.GetInt(160891));       // CELL TYPE
                    string e = cells[n].Substring(ResourceIds.GetInt(160895));           // cell value

                    if (c == StringTable.GetString2(30095))
                    {
                        // When several cells carry this code, SourcePath keeps the last value
                        // read.
                        this.project.LocalizationService.SourcePath = e;
                    }
                }
            }
            // The coordinate system is reapplied even though this section touches only SourcePath
            // and no projection, datum or ellipsoid field.
            this.project.LocalizationService.ApplyCoordinateSystem(this.project.Settings);
        }
        #endregion
    }
}
