/*
 * Parses arrays of text fields, each holding a fixed-position mark and a value from a fixed
 * offset, and writes the values into the stores of the shared project object. Every method walks
 * its array in order, skips fields shorter than the mark length, switches on the mark and ignores
 * unknown marks, so the last field with a given mark wins. Grid names go to the line store,
 * elevation and scale settings go to the survey configuration, and localization modes, the station
 * location and new point records go to the GPS store. Each reader except the elevation one saves
 * its store with the project context once the loop ends.
 */
namespace Surveying {
    using XPAD.CoordSystems;
    using MIRITIA.Core;
    using Android.Content;
    using Android.Content.Res;
    using Android.Graphics;

    internal partial class SurveyExporter
    {
        /// <summary>
        /// Takes the three axis labels and the axis order as plain text, not numbers. The same
        /// northing, easting and elevation marks carry numeric coordinates in ReadPointCoordinates
        /// and ReadStationRecords, so what a mark means depends on which reader receives the array.
        /// </summary>
        private void ReadGridNames(string[] arfields)
        {
            for (int i = 0; i < arfields.Length; i++)
            {
                // Fields too short to hold a mark are skipped without error; an empty array
                // changes no option but still reaches the Save call below.
                if (arfields[i].Length >= XPADConstants.SectionMarkSubLength)
                {
                    string strsectionmark =  arfields[i].Substring(XPADConstants.SectionMarkStart, XPADConstants.SectionMarkSubLength);
                    // The value runs from KeyValueStart to the end of the field and is used
                    // untrimmed, so trailing spaces would become part of a name or make the
                    // equality tests below fail.
                    string strvalue =   arfields[i].Substring(XPADConstants.KeyValueStart);
                    switch (strsectionmark)
                    {
                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_NORTHING:
                            project.LineStore.CoordinateOptions.NorthName = strvalue;
                            break;
                        
                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_EASTING:
                            project.LineStore.CoordinateOptions.EastName = strvalue;
                            break;
                        
                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_ELEVATION:
                            project.LineStore.CoordinateOptions.ElevName = strvalue;
                            break;
                        
                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_ORDER:
                            // Only a value exactly equal to XPADPropertyValues.XY sets the XY
                            // order, because string == is an ordinal, case-sensitive comparison;
                            // any other text, including an empty value, clears it.
                            project.LineStore.CoordinateOptions.CoordOrderXY = strvalue == XPADPropertyValues.XY; 
                            break;
                    }
                }
            }
            // Runs once after the whole array is applied, so one save covers every changed name.
            project.LineStore.Save(project.Context);
        }

        /// <summary>
        /// Fills the average elevation and scale factor pairs, each made of an on/off flag and a
        /// number that arrive as separate fields, so either half can be set without the other. It
        /// calls no Save, so the new values exist only in project.SurveyConfig.
        /// </summary>
        private void ReadElevationSettings(string[] arfields)
        {
            for (int i = 0; i < arfields.Length; i++)
            {
                if (arfields[i].Length >= XPADConstants.SectionMarkSubLength)
                {
                    string strsectionmark =  arfields[i].Substring(XPADConstants.SectionMarkStart, XPADConstants.SectionMarkSubLength);
                    string strvalue =   arfields[i].Substring(XPADConstants.KeyValueStart);
                    switch (strsectionmark)
                    {
                        case XPADPropertyNames.LAYER_OPTIONS_FEATURES_SETTINGS_AVERAGE_ELEVATION_IS_VALUE:
                            // True only for the exact ON value; any other text gives false.
                            project.SurveyConfig.AverageElevation.IsValue  = ( strvalue == XPADPropertyValues.ON );
                            break;
                        
                        case XPADPropertyNames.LAYER_OPTIONS_FEATURES_SETTINGS_AVERAGE_ELEVATION_DOUBLE_VALUE:
                             // The number is parsed whatever the flag says, so a value is stored
                             // even when the matching flag is off.
                             project.SurveyConfig.AverageElevation.Value = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;
                        case XPADPropertyNames.LAYER_OPTIONS_FEATURES_SETTINGS_SCALE_FACTOR_IS_VALUE:
                            project.SurveyConfig.ScaleFactor.IsValue = (  strvalue == XPADPropertyValues.ON );
                            break;
                        
                        case XPADPropertyNames.LAYER_OPTIONS_FEATURES_SETTINGS_SCALE_FACTOR_DOUBLE_VALUE:
                            project.SurveyConfig.ScaleFactor.Value = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns text codes into the horizontal and vertical localization modes of the GPS store,
        /// then saves that store.
        /// </summary>
        private void ReadLocalizationSettings(string[] arfields)
        {
            for (int i = 0; i < arfields.Length; i++)
            {
                if (arfields[i].Length >= XPADConstants.SectionMarkSubLength)
                {
                    string strsectionmark =  arfields[i].Substring(XPADConstants.SectionMarkStart, XPADConstants.SectionMarkSubLength);
                    string strvalue =   arfields[i].Substring(XPADConstants.KeyValueStart);
                    switch (strsectionmark)
                    {
                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_HORIZ_MODE:
                            // The value is checked in order against four known codes. Anything
                            // else, such as an empty or unknown value, falls through to DoubleTap,
                            // so an unrecognised code still sets a mode instead of keeping the
                            // previous one.
                            if(strvalue == XPADPropertyValues.HORIZ_MODE_GPS)
                            {
                                project.GpsStore.LocalizationOptionsHoriz = LocalizationHorizMode.GPS;
                            }
                            else if(strvalue == XPADPropertyValues.HORIZ_MODE_CAMERA2D)
                            {
                                project.GpsStore.LocalizationOptionsHoriz = LocalizationHorizMode.Camera2D;
                            }
                            else if(strvalue == XPADPropertyValues.HORIZ_MODE_PHYSENS)
                            {
                                project.GpsStore.LocalizationOptionsHoriz = LocalizationHorizMode.Sensors;
                            }
                            else if(strvalue == XPADPropertyValues.HORIZ_MODE_LINECHAIN)
                            {
                                project.GpsStore.LocalizationOptionsHoriz = LocalizationHorizMode.LineChain;
                            }
                            else
                            {
                                project.GpsStore.LocalizationOptionsHoriz = LocalizationHorizMode.DoubleTap;
                            }
                           break;
                        
                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_VERT_MODE:
                         // Same pattern for the vertical mode, with Manual as the fallback for any
                         // value that matches none of the three codes.
                         if(strvalue == XPADPropertyValues.VERT_MODE_GPS)
                         {
                             project.GpsStore.LocalizationOptionsVert= LocalizationVertMode.GPS;
                         }
                         else if(strvalue == XPADPropertyValues.VERT_MODE_ELEV_2D)
                         {
                             project.GpsStore.LocalizationOptionsVert= LocalizationVertMode.Elev2D;
                         }
                         else if(strvalue == XPADPropertyValues.VERT_MODE_ELEVCAMERA)
                         {
                             project.GpsStore.LocalizationOptionsVert= LocalizationVertMode.ElevCamera;
                         }
                         else
                         {
                             project.GpsStore.LocalizationOptionsVert= LocalizationVertMode.Manual;
                         }
                            break;
                    }
                }
            }
            project.GpsStore.Save(project.Context);
        }

        /// <summary>
        /// Overwrites the single station location held by the GPS store. Name and address are
        /// copied as text, and every other value goes through StringToDouble.
        /// </summary>
        private void ReadPointCoordinates(string[] arfields)
        {
            for (int i = 0; i < arfields.Length; i++)
            {
                if (arfields[i].Length >= XPADConstants.SectionMarkSubLength)
                {
                    string strsectionmark =  arfields[i].Substring(XPADConstants.SectionMarkStart, XPADConstants.SectionMarkSubLength);
                    string strvalue =   arfields[i].Substring(XPADConstants.KeyValueStart);
                    switch (strsectionmark)
                    {
                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_NAME:
                            project.GpsStore.Station.Location.Name = strvalue;
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_LATITUDE:
                            // Latitude, longitude and height fill the GPS position, while
                            // northing, easting and elevation fill a separate cartesian position,
                            // so one array can set both views of the station.
                            project.GpsStore.Station.Location.GpsPosition.Latitude = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_LONGITUDE:
                            project.GpsStore.Station.Location.GpsPosition.Longitude = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_ELEVATION:
                            project.GpsStore.Station.Location.GpsPosition.Height = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_ADDRESS:
                            project.GpsStore.Station.Location.Address = strvalue;
                            break;

                        // Northing is stored as Y and easting as X; this mapping does not consult
                        // the CoordOrderXY option that ReadGridNames sets.
                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_NORTHING:
                            project.GpsStore.Station.Location.CartesianPosition.Y = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_EASTING:
                            project.GpsStore.Station.Location.CartesianPosition.X = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_ELEVATION:
                            // Elevation is the only coordinate kept as a number plus a flag. The
                            // flag StringToDouble reports through its out parameter is stored as
                            // Z.IsValue beside the parsed number, so both always come from the
                            // same parse.
                            bool flagOut;
                            project.GpsStore.Station.Location.CartesianPosition.Z.Value = MIRITIA.Core.Common.StringToDouble(strvalue, out flagOut);
                            project.GpsStore.Station.Location.CartesianPosition.Z.IsValue = flagOut;
                            break;
                    }
                }
            }
            // Saves the whole GPS store once, after every field has been applied.
            project.GpsStore.Save(project.Context);
        }

        /// <summary>
        /// Builds one point list entry per call from the fields of one station record, using the
        /// same marks as ReadPointCoordinates but writing to the new record instead of the station
        /// location.
        /// </summary>
        private void ReadStationRecords(string[] arfields)
        {
            // The record is appended before any field is read. An empty array, or one with no
            // known marks, therefore still grows the list by one, leaving a record with whatever
            // values AddNew gives it.
            LocationRecord record = project.GpsStore.PointList.AddNew();
            for (int i = 0; i < arfields.Length; i++)
            {
                if (arfields[i].Length >= XPADConstants.SectionMarkSubLength)
                {
                    string strsectionmark =  arfields[i].Substring(XPADConstants.SectionMarkStart, XPADConstants.SectionMarkSubLength);
                    string strvalue =   arfields[i].Substring(XPADConstants.KeyValueStart);
                    switch (strsectionmark)
                    {
                        // Here the horizontal and vertical mode marks act as on/off switches: the
                        // horizontal mark sets IsValid and the vertical mark sets IsActive, each
                        // true only for the exact ON value.
                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_HORIZ_MODE:
                            record.IsValid = ( strvalue == XPADPropertyValues.ON );
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_VERT_MODE:
                            record.IsActive = ( strvalue == XPADPropertyValues.ON );
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_NAME:
                            record.Name = strvalue;
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_LATITUDE:
                            record.GpsPosition.Latitude = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_LONGITUDE:
                            record.GpsPosition.Longitude = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_ELEVATION:
                            record.GpsPosition.Height = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_ADDRESS:
                            record.Address = strvalue;
                            break;

                        // Axis mapping matches ReadPointCoordinates: northing goes to Y, easting
                        // to X, and elevation to Z with its flag.
                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_NORTHING:
                            record.CartesianPosition.Y = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_EASTING:
                            record.CartesianPosition.X = MIRITIA.Core.Common.StringToDouble(strvalue);
                            break;

                        case XPADPropertyNames.LAYER_OPTIONS_COORDINATE_SYSTEM_ELEVATION:
                            bool flagOut;
                            record.CartesianPosition.Z.Value = MIRITIA.Core.Common.StringToDouble(strvalue, out flagOut);
                            record.CartesianPosition.Z.IsValue = flagOut;
                            break;
                    }
                }
            }
            // Saves the GPS store once per call, including the newly appended record.
            project.GpsStore.Save(project.Context);
        }

    }//end of partial class SurveyExporter 
}//end of name space 
