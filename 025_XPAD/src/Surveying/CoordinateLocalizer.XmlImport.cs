/*
 * Reads a localization setup from an XML file into this localizer's state and reports through a
 * bool whether the read succeeded. TryLoadCoordinates first checks the document's shape, then maps
 * two mode attributes to HorizontalMode and VerticalMode, and reads the settings element that fits
 * that horizontal mode. That element fills either ActiveCoordSystem,
 * HorizontalLocalizer.StationInfo, or one of the Adjustments, FirstPoints or DestinationTable
 * point lists. A base position and the two out values are read last. A single failed flag carries
 * errors through every step, so the first missing required attribute stops the values that follow
 * it from being applied.
 */
namespace Surveying {
    using Android.Content;
    using System;
    using MIRITIA;
    using MIRITIA.Core;
    using MIRITIA.CoordTransf;
    using System.IO;
    using System.Xml;
    
    
    /// <summary>
    /// Coordinate system localization
    /// </summary>
    public partial class CoordinateLocalizer {
        
        /// <summary>
        /// Loads the localization settings from an XML file
        /// </summary>
        public bool TryLoadCoordinates(Context context, string fileName, bool showMessages, out XDouble firstValue, out XDouble secondValue) {
            // The failure flag starts from a looked-up integer compared with zero. When the file
            // does not exist, nothing else runs, so this starting value alone decides the return
            // value.
            bool failed = ResourceIds.GetInt(148833) != 0;
            // Both out values are given looked-up defaults before the file is opened, so the
            // caller gets defined values when the file is missing, when loading fails, or when the
            // XML lacks the attributes read near the end.
            firstValue = new XDouble(ResourceIds.GetDouble(148837), ResourceIds.GetInt(148845) != 0);
            // secondValue is built the same way as firstValue, but from its own pair of lookups.
            // Only the attributes read near the end of the method change either value.
            secondValue = new XDouble(ResourceIds.GetDouble(148849), ResourceIds.GetInt(148857) != 0);
            // A missing file is not reported and Reset is not called, so the localizer keeps its
            // current state in that case.
            if (File.Exists(fileName)) {
                // Reset runs before any XML is read, so everything assigned below goes onto a
                // freshly reset localizer. On a parse failure it runs again near the end, so
                // values from a partial read go through Reset before the method returns.
                Reset();
                XmlDocument document = new XmlDocument();
                // With no resolver, XmlDocument does not fetch external DTDs or entities that the
                // file refers to. The file is parsed only from its own content.
                document.XmlResolver = null;
                try {
                    // Load throws for malformed XML or an unreadable file. The catch at the bottom
                    // of the try handles that, and none of the parsing below runs.
                    document.Load(fileName);
                    // The document must have an exact number of top-level nodes, a node with an
                    // exact name at one looked-up index, and at least a minimum number of children
                    // under another node. If any of these fail, the else at the end of this block
                    // sets the failure flag and nothing is read.
                    if (document.ChildNodes.Count == ResourceIds.GetInt(148861)
                        && document.ChildNodes[ResourceIds.GetInt(148865)].Name == StringTable.GetString2(27370)
                        && document.ChildNodes[ResourceIds.GetInt(148869)].ChildNodes.Count >= ResourceIds.GetInt(148873)) {
                        // Both mode attributes must exist before either is read. If one is
                        // missing, the whole read is skipped and the matching else sets the
                        // failure flag.
                        if (document.ChildNodes[ResourceIds.GetInt(148877)].Attributes.GetNamedItem(StringTable.GetString2(27379)) != null
                            && document.ChildNodes[ResourceIds.GetInt(148881)].Attributes.GetNamedItem(StringTable.GetString2(27603)) != null) {
                            // The horizontal mode text is compared for exact, case-sensitive
                            // equality with six table strings in turn. The first match picks the
                            // enum value, cast from a looked-up integer.
                            string modeText = document.ChildNodes[ResourceIds.GetInt(148885)].Attributes.GetNamedItem(StringTable.GetString2(27379)).Value;
                            if (modeText == StringTable.GetString2(27400)) {
                                HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148889);
                            }
                            else if (modeText == StringTable.GetString2(27433)) {
                                HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148893);
                            }
                            else if (modeText == StringTable.GetString2(27466)) {
                                HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148897);
                            }
                            else if (modeText == StringTable.GetString2(27499)) {
                                HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148901);
                            }
                            else if (modeText == StringTable.GetString2(27534)) {
                                HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148905);
                            }
                            else if (modeText == StringTable.GetString2(27567)) {
                                HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148909);
                            }
                            else {
                                // Any unrecognized horizontal mode text still gets a mode through
                                // this fallback instead of failing. The settings element for that
                                // mode may then match none of the branches below.
                                HorizontalMode = (XPAD.CoordSystems.LocalizationHorizMode)ResourceIds.GetInt(148913);
                            }
                            // The modeText variable is reused for the vertical mode attribute. It
                            // is read from a node chosen by its own lookup index.
                            modeText = document.ChildNodes[ResourceIds.GetInt(148917)].Attributes.GetNamedItem(StringTable.GetString2(27603)).Value;
                            if (modeText == StringTable.GetString2(27620)) {
                                VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(148921);
                            }
                            else if (modeText == StringTable.GetString2(27631)) {
                                VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(148925);
                            }
                            else if (modeText.IndexOf(StringTable.GetString2(27668)) == 0) {
                                VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(148929);
                                // Substring keeps everything from the looked-up offset to the end
                                // of the text. If the offset is longer than the text, Substring
                                // throws ArgumentOutOfRangeException, which the catch below
                                // handles.
                                GeoidFileName = modeText.Substring(ResourceIds.GetInt(148933));
                            }
                            else {
                                // Unrecognized vertical mode text falls back to a looked-up mode,
                                // and GeoidFileName is left as Reset left it.
                                VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(148937);
                            }
                            // The epoch attribute is optional. When it is absent, Epoch keeps
                            // whatever value it had after Reset.
                            XmlNode attribute = document.ChildNodes[ResourceIds.GetInt(148941)].Attributes.GetNamedItem(StringTable.GetString2(27681));
                            if (attribute != null) {
                                Epoch = Common.StringToDouble(attribute.Value);
                            }
                            XmlNode datumNode;
                            XmlNode ellipsoidNode;
                            XmlNode node;
                            XmlNode childNode;
                            // Only one fixed child of the top-level node is treated as the
                            // settings element. The branches below run only when its element name
                            // matches the horizontal mode just parsed.
                            XmlNode settingsNode = document.ChildNodes[ResourceIds.GetInt(148945)].ChildNodes[ResourceIds.GetInt(148949)];
                            // The mode must equal one looked-up value, and the element name must
                            // equal the same table string that chose this mode from the mode text.
                            // If either differs, no branch reads anything and the failure flag is
                            // left as it was.
                            if ((int)HorizontalMode == ResourceIds.GetInt(148953) && settingsNode.Name == StringTable.GetString2(27400)) {
                                // The name attribute is not guarded by the failure flag, because
                                // it is the first value read in this branch. Every later attribute
                                // in the chain also needs the flag to be unset.
                                attribute = settingsNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                if (attribute != null) {
                                    ActiveCoordSystem.Name = attribute.Value;
                                }
                                else {
                                    // Each missing attribute sends control to an else that assigns
                                    // the flag from its own lookup. Once the flag is set, every
                                    // later test that requires it to be unset also lands in an
                                    // else, so no value after the first gap is applied.
                                    failed = ResourceIds.GetInt(148957) != 0;
                                }
                                attribute = settingsNode.Attributes.GetNamedItem(StringTable.GetString2(27702));
                                if (!failed && attribute != null) {
                                    ActiveCoordSystem.ProjectionCodex = attribute.Value;
                                }
                                else {
                                    failed = ResourceIds.GetInt(148961) != 0;
                                }
                                if (!failed) {
                                    // The loop bounds and step all come from lookups, so how many
                                    // projection parameters are required is set by those values,
                                    // not by the file.
                                    for (int index = ResourceIds.GetInt(148965); index < ResourceIds.GetInt(148977); index += ResourceIds.GetInt(148973)) {
                                        // Each attribute name is a table prefix followed by the
                                        // index in decimal. For index 3, the name is that prefix
                                        // followed by "3", and its value is stored in
                                        // Parameters[3].
                                        attribute = settingsNode.Attributes.GetNamedItem(StringTable.GetString2(27723) + index.ToString());
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Parameters[index] = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            // The loop stops at the first missing parameter.
                                            // Parameters with higher indexes keep the values they
                                            // had after Reset.
                                            failed = ResourceIds.GetInt(148969) != 0;
                                            break;
                                        }
                                    }
                                }
                                if (!failed) {
                                    // The datum element is found by a path relative to the
                                    // settings element. It is read only when the coordinate
                                    // system's name, projection and parameters were all read
                                    // without failure.
                                    datumNode = settingsNode.SelectSingleNode(StringTable.GetString2(27741));
                                    if (datumNode != null) {
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            ActiveCoordSystem.Datum.Name = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(148981) != 0;
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27752));
                                        if (!failed && attribute != null) {
                                            // The datum's three shifts, three rotations and scale
                                            // are all required. Each one is parsed with
                                            // Common.StringToDouble and is applied only while the
                                            // failure flag is unset.
                                            ActiveCoordSystem.Datum.ShiftX = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(148985) != 0;
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27765));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.ShiftY = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(148989) != 0;
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27778));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.ShiftZ = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(148993) != 0;
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27791));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.RotX = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(148997) != 0;
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27805));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.RotY = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149001) != 0;
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27814));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.RotZ = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149005) != 0;
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27823));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.Scale = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149009) != 0;
                                        }
                                        // The datum type and the three rotation point coordinates
                                        // are optional. A missing attribute, or an earlier
                                        // failure, gives them looked-up defaults, and neither case
                                        // sets the failure flag.
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27834));
                                        if (!failed && attribute != null) {
                                            // The attribute text is parsed as an integer and cast
                                            // straight to TDatumType. The cast is not checked
                                            // against the enum's defined values.
                                            ActiveCoordSystem.Datum.DatumType = (TDatumType)Common.StringToInt(attribute.Value);
                                        }
                                        else {
                                            ActiveCoordSystem.Datum.DatumType = (TDatumType)ResourceIds.GetInt(149013);
                                        }
                                        // The rotation point fallbacks come from lookups, so a
                                        // file without rotation point attributes still leaves a
                                        // complete datum.
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27853));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.RotPointX = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            ActiveCoordSystem.Datum.RotPointX = ResourceIds.GetDouble(149017);
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27872));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.RotPointY = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            ActiveCoordSystem.Datum.RotPointY = ResourceIds.GetDouble(149025);
                                        }
                                        attribute = datumNode.Attributes.GetNamedItem(StringTable.GetString2(27891));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Datum.RotPointZ = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            ActiveCoordSystem.Datum.RotPointZ = ResourceIds.GetDouble(149033);
                                        }
                                    }
                                    else {
                                        // If the datum element is missing, the failure flag is
                                        // set. That also stops the ellipsoid from being read,
                                        // because of the guard that follows.
                                        failed = ResourceIds.GetInt(149041) != 0;
                                    }
                                }
                                if (!failed) {
                                    // The ellipsoid is read the same way as the datum: a child
                                    // found by path, then a chain of required attributes.
                                    ellipsoidNode = settingsNode.SelectSingleNode(StringTable.GetString2(27910));
                                    if (ellipsoidNode != null) {
                                        attribute = ellipsoidNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            ActiveCoordSystem.Ellipsoid.Name = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149045) != 0;
                                        }
                                        attribute = ellipsoidNode.Attributes.GetNamedItem(StringTable.GetString2(27929));
                                        if (!failed && attribute != null) {
                                            // A and InvF are parsed with Common.StringToDouble.
                                            // They are applied only if the ellipsoid name and
                                            // every value before them were read.
                                            ActiveCoordSystem.Ellipsoid.A = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149049) != 0;
                                        }
                                        attribute = ellipsoidNode.Attributes.GetNamedItem(StringTable.GetString2(27932));
                                        if (!failed && attribute != null) {
                                            ActiveCoordSystem.Ellipsoid.InvF = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149053) != 0;
                                        }
                                    }
                                    else {
                                        // If the ellipsoid element is missing, the failure flag is
                                        // set, which later leads to the failure message and to
                                        // Reset.
                                        failed = ResourceIds.GetInt(149057) != 0;
                                    }
                                }
                            }
                            else if ((int)HorizontalMode == ResourceIds.GetInt(149061) && settingsNode.Name == StringTable.GetString2(27433)) {
                                // This branch fills HorizontalLocalizer.StationInfo from two child
                                // elements. The first child gives a name and a latitude, longitude
                                // and height, and the second gives an address and a Cartesian X, Y
                                // and Z.
                                node = settingsNode.SelectSingleNode(StringTable.GetString2(27592));
                                if (node != null) {
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                    if (attribute != null) {
                                        HorizontalLocalizer.StationInfo.Name = attribute.Value;
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149065) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(27941));
                                    if (!failed && attribute != null) {
                                        HorizontalLocalizer.StationInfo.GpsPosition.Latitude = Common.StringToDouble(attribute.Value);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149069) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(27948));
                                    if (!failed && attribute != null) {
                                        HorizontalLocalizer.StationInfo.GpsPosition.Longitude = Common.StringToDouble(attribute.Value);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149073) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(22516));
                                    if (!failed && attribute != null) {
                                        HorizontalLocalizer.StationInfo.GpsPosition.Height = Common.StringToDouble(attribute.Value);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149077) != 0;
                                    }
                                }
                                else {
                                    // A missing first child sets the flag here. The guard on the
                                    // second child then fails too, so its else assigns the flag
                                    // again.
                                    failed = ResourceIds.GetInt(149081) != 0;
                                }
                                // The second child is looked up with the same table path that
                                // names one of the vertical modes. It is read only if the first
                                // child was complete.
                                node = settingsNode.SelectSingleNode(StringTable.GetString2(27620));
                                if (!failed && node != null) {
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                    if (attribute != null) {
                                        HorizontalLocalizer.StationInfo.Address = attribute.Value;
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149085) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(2812));
                                    if (!failed && attribute != null) {
                                        HorizontalLocalizer.StationInfo.CartesianPosition.X = Common.StringToDouble(attribute.Value);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149089) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(2815));
                                    if (!failed && attribute != null) {
                                        HorizontalLocalizer.StationInfo.CartesianPosition.Y = Common.StringToDouble(attribute.Value);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149093) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(2818));
                                    if (!failed && attribute != null) {
                                        HorizontalLocalizer.StationInfo.CartesianPosition.Z.Value = Common.StringToDouble(attribute.Value);
                                        // Z carries its own IsValue flag, which is set from a
                                        // lookup whenever the file supplies a Z value. X and Y
                                        // have no such flag.
                                        HorizontalLocalizer.StationInfo.CartesianPosition.Z.IsValue = ResourceIds.GetInt(149097) != 0;
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149101) != 0;
                                    }
                                }
                                else {
                                    // Failure is recorded both when the second child is missing
                                    // and when an earlier failure skipped it. The two cases lead
                                    // to the same result.
                                    failed = ResourceIds.GetInt(149105) != 0;
                                }
                            }
                            else if (((int)HorizontalMode == ResourceIds.GetInt(149109) || (int)HorizontalMode == ResourceIds.GetInt(149113)) 
                                        && settingsNode.Name == StringTable.GetString2(27466)) {
                                // This branch serves two horizontal modes that share one settings
                                // element name. It reads two optional flags and then a numbered
                                // list of points into Adjustments.
                                attribute = settingsNode.Attributes.GetNamedItem(StringTable.GetString2(27957));
                                if (attribute != null) {
                                    // Upper-casing the text before comparing it makes the match
                                    // ignore case. A missing attribute leaves FixedScale unchanged
                                    // and does not count as a failure.
                                    Adjustments.FixedScale = (attribute.Value.ToUpper() == StringTable.GetString2(28362));
                                }
                                // FixedRotation is matched the same way as FixedScale, against the
                                // same table string, and is also optional.
                                attribute = settingsNode.Attributes.GetNamedItem(StringTable.GetString2(27976));
                                if (attribute != null) {
                                    Adjustments.FixedRotation = (attribute.Value.ToUpper() == StringTable.GetString2(28362));
                                }
                                // Points are numbered from a looked-up start up to, but not
                                // including, DefaultHorizontalIndex. The loop steps by a looked-up
                                // amount, so that constant limits how many points a file can
                                // supply.
                                for (int i = ResourceIds.GetInt(149117); i < DefaultHorizontalIndex; i += ResourceIds.GetInt(149173)) {
                                    // The point path is a table string followed by the index. For
                                    // i = 2, it is that string with "2" appended, matched relative
                                    // to the settings element.
                                    node = settingsNode.SelectSingleNode(StringTable.GetString2(28006) + i.ToString());
                                    // The list ends at the first missing numbered element. Points
                                    // after a gap in the numbering are never read, even if the
                                    // file contains them.
                                    if (failed || node == null) {
                                        break;
                                    }
                                    // The record is added to Adjustments before any of its
                                    // attributes are checked. A point that then fails stays in the
                                    // list until the Reset that follows a failure.
                                    LocationRecord point = Adjustments.AddNew();
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28017));
                                    if (attribute != null) {
                                        // IsValid is true only when the text equals the table
                                        // string exactly. Any other text makes it false without
                                        // setting the failure flag.
                                        point.IsValid = attribute.Value == StringTable.GetString2(9379);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149121) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28026));
                                    if (!failed && attribute != null) {
                                        point.IsActive = attribute.Value == StringTable.GetString2(9379);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149125) != 0;
                                    }
                                    // Each point has the same two child elements as the station
                                    // info: a geodetic one and a Cartesian one. They are found
                                    // with the same table paths.
                                    childNode = node.SelectSingleNode(StringTable.GetString2(27592));
                                    if (!failed && childNode != null) {
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            point.Name = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149129) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(27941));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Latitude = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149133) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(27948));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Longitude = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149137) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(22516));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Height = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149141) != 0;
                                        }
                                    }
                                    else {
                                        // A point without its geodetic child sets the failure
                                        // flag. The next loop pass then stops at the break check.
                                        failed = ResourceIds.GetInt(149145) != 0;
                                    }
                                    // The Cartesian child is skipped whenever the point has
                                    // already failed. The else then assigns the failure flag
                                    // again.
                                    childNode = node.SelectSingleNode(StringTable.GetString2(27620));
                                    if (!failed && childNode != null) {
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            point.Address = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149149) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2812));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.X = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149153) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2815));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.Y = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149157) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2818));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.Z.Value = Common.StringToDouble(attribute.Value);
                                            // This mirrors the station Z handling: a Z value read
                                            // from the file gets IsValue set from a lookup.
                                            point.CartesianPosition.Z.IsValue = ResourceIds.GetInt(149161) != 0;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149165) != 0;
                                        }
                                    }
                                    else {
                                        // Once the flag is set here, the loop's break check ends
                                        // the list before the next numbered element is read.
                                        failed = ResourceIds.GetInt(149169) != 0;
                                    }
                                }
                            }
                            else if ((int)HorizontalMode == ResourceIds.GetInt(149177) && settingsNode.Name == StringTable.GetString2(28070)) {
                                // This branch runs only in its own horizontal mode with a settings
                                // element of a second name. It reads the numbered point list into
                                // FirstPoints instead of Adjustments.
                                for (int i = ResourceIds.GetInt(149181); i < DefaultHorizontalIndex; i += ResourceIds.GetInt(149237)) {
                                    node = settingsNode.SelectSingleNode(StringTable.GetString2(28006) + i.ToString());
                                    if (failed || node == null) {
                                        break;
                                    }
                                    // Records go into FirstPoints as each element is found, so the
                                    // list order follows the numeric suffixes from the loop start
                                    // upward.
                                    LocationRecord point = FirstPoints.AddNew();
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28017));
                                    if (attribute != null) {
                                        point.IsValid = attribute.Value == StringTable.GetString2(9379);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149185) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28026));
                                    if (!failed && attribute != null) {
                                        point.IsActive = attribute.Value == StringTable.GetString2(9379);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149189) != 0;
                                    }
                                    childNode = node.SelectSingleNode(StringTable.GetString2(27592));
                                    if (!failed && childNode != null) {
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            point.Name = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149193) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(27941));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Latitude = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149197) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(27948));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Longitude = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149201) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(22516));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Height = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149205) != 0;
                                        }
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149209) != 0;
                                    }
                                    childNode = node.SelectSingleNode(StringTable.GetString2(27620));
                                    if (!failed && childNode != null) {
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            point.Address = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149213) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2812));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.X = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149217) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2815));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.Y = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149221) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2818));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.Z.Value = Common.StringToDouble(attribute.Value);
                                            point.CartesianPosition.Z.IsValue = ResourceIds.GetInt(149225) != 0;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149229) != 0;
                                        }
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149233) != 0;
                                    }
                                }
                            }
                            else if ((int)HorizontalMode == ResourceIds.GetInt(149241) && settingsNode.Name == StringTable.GetString2(28070)) {
                                // This branch uses the same settings element name as the
                                // FirstPoints branch, so only the horizontal mode decides between
                                // the two. Here the points go into DestinationTable.
                                for (int i = ResourceIds.GetInt(149245); i < DefaultHorizontalIndex; i += ResourceIds.GetInt(149301)) {
                                    node = settingsNode.SelectSingleNode(StringTable.GetString2(28006) + i.ToString());
                                    if (failed || node == null) {
                                        break;
                                    }
                                    // As with the other lists, the record exists in
                                    // DestinationTable before any of its attributes are checked.
                                    LocationRecord point = DestinationTable.AddNew();
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28017));
                                    if (attribute != null) {
                                        point.IsValid = attribute.Value == StringTable.GetString2(9379);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149249) != 0;
                                    }
                                    attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28026));
                                    if (!failed && attribute != null) {
                                        point.IsActive = attribute.Value == StringTable.GetString2(9379);
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149253) != 0;
                                    }
                                    childNode = node.SelectSingleNode(StringTable.GetString2(27592));
                                    if (!failed && childNode != null) {
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            point.Name = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149257) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(27941));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Latitude = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149261) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(27948));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Longitude = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149265) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(22516));
                                        if (!failed && attribute != null) {
                                            point.GpsPosition.Height = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149269) != 0;
                                        }
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149273) != 0;
                                    }
                                    childNode = node.SelectSingleNode(StringTable.GetString2(27620));
                                    if (!failed && childNode != null) {
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(9198));
                                        if (attribute != null) {
                                            point.Address = attribute.Value;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149277) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2812));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.X = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149281) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2815));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.Y = Common.StringToDouble(attribute.Value);
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149285) != 0;
                                        }
                                        attribute = childNode.Attributes.GetNamedItem(StringTable.GetString2(2818));
                                        if (!failed && attribute != null) {
                                            point.CartesianPosition.Z.Value = Common.StringToDouble(attribute.Value);
                                            point.CartesianPosition.Z.IsValue = ResourceIds.GetInt(149289) != 0;
                                        }
                                        else {
                                            failed = ResourceIds.GetInt(149293) != 0;
                                        }
                                    }
                                    else {
                                        failed = ResourceIds.GetInt(149297) != 0;
                                    }
                                }
                            }
                            // The base position element is optional. When it is absent,
                            // BasePosition keeps its Reset values and the failure flag does not
                            // change.
                            node = document.ChildNodes[ResourceIds.GetInt(149305)].SelectSingleNode(StringTable.GetString2(28109));
                            if (node != null) {
                                attribute = node.Attributes.GetNamedItem(StringTable.GetString2(27941));
                                // Unlike the other chains, even the first attribute here requires
                                // the failure flag to be unset. An earlier failure in any branch
                                // therefore sends all three attributes to their else branches.
                                if (!failed && attribute != null) {
                                    BasePosition.Latitude = Common.StringToDouble(attribute.Value);
                                }
                                else {
                                    failed = ResourceIds.GetInt(149309) != 0;
                                }
                                attribute = node.Attributes.GetNamedItem(StringTable.GetString2(27948));
                                if (!failed && attribute != null) {
                                    BasePosition.Longitude = Common.StringToDouble(attribute.Value);
                                }
                                else {
                                    failed = ResourceIds.GetInt(149313) != 0;
                                }
                                attribute = node.Attributes.GetNamedItem(StringTable.GetString2(22516));
                                if (!failed && attribute != null) {
                                    BasePosition.Height = Common.StringToDouble(attribute.Value);
                                }
                                else {
                                    failed = ResourceIds.GetInt(149317) != 0;
                                }
                            }
                            // The element for the out values is optional, and each of its four
                            // attributes is optional on its own. None of them touches the failure
                            // flag, so the out values can change even when the read fails overall.
                            node = document.ChildNodes[ResourceIds.GetInt(149321)].SelectSingleNode(StringTable.GetString2(28128));
                            if (node != null) {
                                attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28163));
                                if (attribute != null) {
                                    // IsValue becomes true only when the text matches the table
                                    // string exactly. An attribute that is present with any other
                                    // text sets it to false.
                                    firstValue.IsValue = (attribute.Value == StringTable.GetString2(9379));
                                }
                                attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28184));
                                if (attribute != null) {
                                    // Only the number is replaced here. The IsValue flag set
                                    // above, or the initial one, stays as it is.
                                    firstValue.Value = Common.StringToDouble(attribute.Value);
                                }
                                attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28211));
                                if (attribute != null) {
                                    secondValue.IsValue = (attribute.Value == StringTable.GetString2(9379));
                                }
                                attribute = node.Attributes.GetNamedItem(StringTable.GetString2(28250));
                                if (attribute != null) {
                                    secondValue.Value = Common.StringToDouble(attribute.Value);
                                }
                            }
                        }
                        else {
                            // This else handles a document whose shape is right but which lacks
                            // one of the two mode attributes.
                            failed = ResourceIds.GetInt(149325) != 0;
                        }
                    }
                    else {
                        // This else handles a document whose top-level shape failed the checks. No
                        // part of the localizer state is read in this case.
                        failed = ResourceIds.GetInt(149329) != 0;
                    }
                    // Only the failure flag decides the outcome, whichever step set it. A file
                    // that matched no horizontal branch still reaches the success path here.
                    if (failed) {
                        if (showMessages) {
                            // The failure message joins two errorMessages entries with Common.CRCR
                            // between them.
                            Messages.MessageWarningOK(context, "", (errorMessages[ResourceIds.GetInt(149333)] 
                                            + (Common.CRCR + errorMessages[ResourceIds.GetInt(149337)])));
                        }
                        // This second Reset runs after the message. It discards records added to
                        // the point lists and any values assigned before the failure.
                        Reset();
                    }
                    else {
                        // A successful read also shows a message, using a third errorMessages
                        // entry, but only when showMessages is set.
                        if (showMessages) {
                            Messages.MessageWarningOK(context, "", errorMessages[ResourceIds.GetInt(149341)]);
                        }
                    }
                }
                catch (Exception ex) {
                    // Any exception in loading or parsing sets the failure flag from its own
                    // lookup and skips the message and Reset steps inside the try.
                    failed = ResourceIds.GetInt(149345) != 0;
                    // The exception text is appended to a table string, with Common.CRCR between
                    // them. This call is not wrapped in a showMessages check.
                    Messages.MessageWarningOK(context, "", (StringTable.GetString2(28371) + (Common.CRCR + ex.Message)));
                }
            }
            // The failure flag is turned into 0 or 1 and compared with a looked-up integer. That
            // comparison, and not the flag directly, becomes the returned bool.
            return (failed ? 1 : 0) == ResourceIds.GetInt(149349);
        }
    }
}
