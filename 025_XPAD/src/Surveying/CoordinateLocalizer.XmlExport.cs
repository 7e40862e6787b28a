/*
 * Writes the localizer's current setup to an XML project file and tells the user through a dialog
 * whether it worked. SaveProjectXml builds the whole XmlDocument in memory. It starts with a
 * Project root carrying type, modality and epoch attributes. Next comes at most one element chosen
 * by HorizontalMode, then the base geographic position and the min/max height limits, and only
 * then does it save to the given path. All the class state it reads must be set before the call:
 * the mode fields, ActiveCoordSystem, HorizontalLocalizer, Adjustments, FirstPoints,
 * DestinationTable and BasePosition. Any exception while building or saving becomes a warning
 * dialog instead of reaching the caller.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using MIRITIA.Dialogs;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Util;

namespace Surveying
{
    public partial class CoordinateLocalizer
    {
        #region Save
        /// <summary>
        /// Saves the project to sAbsolutePath; context is used only to show the result dialogs. The
        /// two XDouble limits are written with both their validity flag and their value. The method
        /// returns nothing and swallows exceptions, so callers can't tell from the call whether the
        /// file was written.
        /// </summary>
        public void SaveProjectXml(Context context, string sAbsolutePath,
            XDouble xdMinHeight, XDouble xdMaxHeight)
        {
            // The tree exists only in memory until Save, so an exception at any step before it
            // leaves sAbsolutePath untouched.
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                //Add Xml declaration
                XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "");
                // The declaration is appended before any element so it is the first node in the
                // saved output.
                XmlNode xmlNodeRoot = xmlDocument.AppendChild(xmlDeclaration);

                XmlNode xmlNodeProject = xmlDocument.CreateElement("Project");
                // Project is the one document element; XmlDocument rejects a second root element,
                // so every other element below must be appended under this node. AppendChild
                // returns the node it appended, so elementProject and xmlNodeProject are the same
                // node.
                XmlNode elementProject = xmlDocument.AppendChild(xmlNodeProject);

                XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("Type");
                // Each mode value is compared against a ResourceIds lookup in turn, and the first
                // match picks the Type text. A mode matching none of them falls through to the
                // last string, so an attribute is always written. Adding a mode means extending
                // this chain and the element branches further down.
                if ((int)this.HorizontalMode == ResourceIds.GetInt(148733))
                    xmlAttribute.Value = StringTable.GetString2(27400);
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148737))
                    xmlAttribute.Value = StringTable.GetString2(27433);
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148741))
                    xmlAttribute.Value = StringTable.GetString2(27466);
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148745))
                    xmlAttribute.Value = StringTable.GetString2(27499);
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148749))
                    xmlAttribute.Value = StringTable.GetString2(27534);
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148753))
                    xmlAttribute.Value = StringTable.GetString2(27567);
                else
                    xmlAttribute.Value = StringTable.GetString2(27592);
                xmlNodeProject.Attributes.Append(xmlAttribute);


                // Modality follows VerticalMode the same way. In the third case GeoidFileName is
                // appended directly to the looked-up text, so a reader has to split that prefix
                // off to recover the file name.
                xmlAttribute = xmlDocument.CreateAttribute("Modality");
                if ((int)VerticalMode == ResourceIds.GetInt(148757))
                    xmlAttribute.Value = StringTable.GetString2(27620);
                else if ((int)VerticalMode == ResourceIds.GetInt(148761))
                    xmlAttribute.Value = StringTable.GetString2(27631);
                else if ((int)VerticalMode == ResourceIds.GetInt(148765))
                    xmlAttribute.Value = StringTable.GetString2(27668) + GeoidFileName;
                else
                    xmlAttribute.Value = StringTable.GetString2(27592);
                xmlNodeProject.Attributes.Append(xmlAttribute);

                // Both the attribute name and the number format come from the string table. Every
                // number in this method is formatted through the same MIRITIA.Core.Common.nfs.nfi
                // provider rather than the current culture, so a loader must parse with that
                // provider to get the same values back.
                xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(27681));
                xmlAttribute.Value = Epoch.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                xmlNodeProject.Attributes.Append(xmlAttribute);

                XmlNode xmlNodeActiveCRS;
                // These branches are tested independently of the Type chain above. If
                // HorizontalMode matches none of them, no mode-specific element is written and
                // PointGeographic follows the root attributes directly.
                if ((int)this.HorizontalMode == ResourceIds.GetInt(148769))
                {

                    // This branch writes the active coordinate system in full: name and projection
                    // code, indexed projection parameters, a Datum child and an Ellipsoid child.
                    // Together they let the system be rebuilt from the file.
                    xmlNodeActiveCRS = xmlDocument.CreateElement(StringTable.GetString2(27400));
                    XmlNode elementActiveCRS = elementProject.AppendChild(xmlNodeActiveCRS);

                    xmlAttribute = xmlDocument.CreateAttribute("Name");
                    xmlAttribute.Value = ActiveCoordSystem.Name;
                    XmlAttribute xmlActiveRS = xmlNodeActiveCRS.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("ProjectedRS");
                    xmlAttribute.Value = ActiveCoordSystem.ProjectionCodex;
                    XmlAttribute xmlProactionCodex = xmlNodeActiveCRS.Attributes.Append(xmlAttribute);
                    // Each parameter becomes its own attribute named by its index, e.g. index 2
                    // gives "Parameter2". Distinct names matter because
                    // XmlAttributeCollection.Append replaces an existing attribute with the same
                    // name instead of adding a second one.
                    for (int ik = ResourceIds.GetInt(148773); ik < ResourceIds.GetInt(148781); ik += ResourceIds.GetInt(148777))
                    {
                        xmlAttribute = xmlDocument.CreateAttribute("Parameter" + ik.ToString());
                        xmlAttribute.Value = ActiveCoordSystem.Parameters[ik].ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlAttributeParam = xmlNodeActiveCRS.Attributes.Append(xmlAttribute);
                    }
                    // Datum goes under the coordinate-system element, not under Project. It
                    // carries the shifts, rotations, scale, datum type and rotation point as
                    // attributes.
                    XmlNode xmlNodeDatum = xmlDocument.CreateElement("Datum");
                    XmlNode elemnetDatum = xmlNodeActiveCRS.AppendChild(xmlNodeDatum);
                    xmlAttribute = xmlDocument.CreateAttribute("Name");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.Name;
                    XmlAttribute xmlDatName = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("ShiftX");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.ShiftX.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlSX = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("ShiftY");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.ShiftY.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlSY = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("ShiftZ");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.ShiftZ.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlSZ = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotX");
                    // "F6" always gives exactly six decimals, e.g. a rotation of 1.23456789
                    // becomes "1.234568" and 0.5 becomes "0.500000".
                    xmlAttribute.Value = ActiveCoordSystem.Datum.RotX.ToString("F6", MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRX = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotY");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.RotY.ToString("F6", MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRY = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotZ");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.RotZ.ToString("F6", MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRZ = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Scale");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.Scale.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlSc = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("DType");
                    // DatumType is written as its underlying integer, not its enum name, so
                    // reading it back needs a cast from the number.
                    xmlAttribute.Value = ((int)ActiveCoordSystem.Datum.DatumType).ToString();
                    XmlAttribute xmlDT = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotPointX");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.RotPointX.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRPX = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotPointY");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.RotPointY.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRPY = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotPointZ");
                    xmlAttribute.Value = ActiveCoordSystem.Datum.RotPointZ.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRPZ = xmlNodeDatum.Attributes.Append(xmlAttribute);

                    // Ellipsoid is appended to elementActiveCRS, which is the same node as
                    // xmlNodeActiveCRS. That makes it a sibling of Datum, not its child.
                    XmlNode xmlNodeEllipsoid = xmlDocument.CreateElement("Ellipsoid");
                    XmlNode elementEllipsoid = elementActiveCRS.AppendChild(xmlNodeEllipsoid);
                    xmlAttribute = xmlDocument.CreateAttribute("Name");
                    xmlAttribute.Value = ActiveCoordSystem.Ellipsoid.Name;
                    XmlAttribute xmlName = xmlNodeEllipsoid.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("A");
                    // "0.0000" gives four decimals, e.g. A = 6378137 becomes "6378137.0000" and
                    // InvF = 298.257223563 becomes "298.2572".
                    xmlAttribute.Value = ActiveCoordSystem.Ellipsoid.A.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlA = xmlNodeEllipsoid.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("InvF");
                    xmlAttribute.Value = ActiveCoordSystem.Ellipsoid.InvF.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlInvF = xmlNodeEllipsoid.Attributes.Append(xmlAttribute);
                }
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148785))
                {
                    // This branch stores a single station. The first child element holds its
                    // geographic latitude, longitude and height. The second holds its Address as
                    // Name plus its Cartesian X, Y and Z.
                    xmlNodeActiveCRS = xmlDocument.CreateElement(StringTable.GetString2(27433));
                    XmlNode elementActiveCRS = xmlNodeProject.AppendChild(xmlNodeActiveCRS);

                    XmlNode xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27592));
                    xmlNodeActiveCRS.AppendChild(xmlNodePoint);

                    xmlAttribute = xmlDocument.CreateAttribute("Name");
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.Name;
                    XmlAttribute xmlStationName = xmlNodePoint.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Latitude");
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.GpsPosition.Latitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlLatitude = xmlNodePoint.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Longitude");
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.GpsPosition.Longitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                    xmlNodePoint.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Height");
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.GpsPosition.Height.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlHeight = xmlNodePoint.Attributes.Append(xmlAttribute);

                    // Reassigning xmlNodePoint doesn't detach the first element, which is already
                    // in the tree. Later attributes therefore go only to this second element.
                    xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27620));
                    XmlNode elementBase = xmlNodeActiveCRS.AppendChild(xmlNodePoint);

                    xmlAttribute = xmlDocument.CreateAttribute("Name");
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.Address;
                    xmlNodePoint.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("X");
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.CartesianPosition.X.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    xmlNodePoint.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Y");
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.CartesianPosition.Y.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlY = xmlNodePoint.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Z");
                    // Z is read through .Value while X and Y are used directly. If that read
                    // throws, the exception lands in the catch below and nothing is saved.
                    xmlAttribute.Value = HorizontalLocalizer.StationInfo.CartesianPosition.Z.Value.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlZ = xmlNodePoint.Attributes.Append(xmlAttribute);
                }
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148789) ||
                     (int)this.HorizontalMode == ResourceIds.GetInt(148793))
                {
                    // Two HorizontalMode values share this layout. It writes the UTM zone and
                    // hemisphere, one Routings element per adjustment record, and then a
                    // transformation element with the parameters computed from those records.
                    xmlNodeActiveCRS = xmlDocument.CreateElement(StringTable.GetString2(27466));
                    XmlNode elementActive = xmlNodeProject.AppendChild(xmlNodeActiveCRS);

                    xmlAttribute = xmlDocument.CreateAttribute("UtmZone");
                    xmlAttribute.Value = Adjustments.UtmZone.ToString();
                    XmlAttribute xmlActiveRS = xmlNodeActiveCRS.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Hemisphere");
                    xmlAttribute.Value = Adjustments.utm_Hemisphere.ToString();
                    XmlAttribute xmlHemisphere = xmlNodeActiveCRS.Attributes.Append(xmlAttribute);

                    // NumberOfRouting tells a reader how many indexed Routings elements to look
                    // for, since they have no common tag name to iterate over.
                    xmlAttribute = xmlDocument.CreateAttribute("NumberOfRouting");
                    xmlAttribute.Value = Adjustments.Count.ToString();
                    xmlNodeActiveCRS.Attributes.Append(xmlAttribute);

                    for (int i = ResourceIds.GetInt(148797); i < Adjustments.Count; i += ResourceIds.GetInt(148801))
                    {
                        LocationRecord hRecord = Adjustments.Points[i];
                        //Add Point
                        XmlNode xmlNodeRouting = xmlDocument.CreateElement("Routings" + i.ToString());
                        xmlNodeActiveCRS.AppendChild(xmlNodeRouting);

                        xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28017));
                        // bool.ToString writes "True" or "False", so a reader must parse those
                        // exact strings.
                        xmlAttribute.Value = hRecord.IsValid.ToString();
                        XmlAttribute xmlValid = xmlNodeRouting.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28026));
                        xmlAttribute.Value = hRecord.IsActive.ToString();
                        XmlAttribute xmlActive = xmlNodeRouting.Attributes.Append(xmlAttribute);

                        XmlNode xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27592));
                        XmlNode elementPoint = xmlNodeRouting.AppendChild(xmlNodePoint);

                        xmlAttribute = xmlDocument.CreateAttribute("Name");
                        xmlAttribute.Value = hRecord.Name;
                        XmlAttribute xmlPointName = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Latitude");
                        xmlAttribute.Value = hRecord.GpsPosition.Latitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                        xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Longitude");
                        xmlAttribute.Value = hRecord.GpsPosition.Longitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlLongitude = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Height");
                        xmlAttribute.Value = hRecord.GpsPosition.Height.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlHeight = xmlNodePoint.Attributes.Append(xmlAttribute);

                        // The second child of each routing holds the record's Address as Name and
                        // its Cartesian X, Y and Z. This pairs the geographic point above with its
                        // local coordinates.
                        xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27620));
                        xmlNodeRouting.AppendChild(xmlNodePoint);

                        xmlAttribute = xmlDocument.CreateAttribute("Name");
                        xmlAttribute.Value = hRecord.Address;
                        XmlAttribute xmlBaseName = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("X");
                        xmlAttribute.Value = hRecord.CartesianPosition.X.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlX = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Y");
                        xmlAttribute.Value = hRecord.CartesianPosition.Y.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlY = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Z");
                        xmlAttribute.Value = hRecord.CartesianPosition.Z.Value.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlZ = xmlNodePoint.Attributes.Append(xmlAttribute);
                    }

                    XmlNode xmlNodeTransformation = xmlDocument.CreateElement(StringTable.GetString2(28035));
                    XmlNode elementTransformation = xmlNodeActiveCRS.AppendChild(xmlNodeTransformation);

                    double dShiftX, dShiftY, dShiftZ, dRotX, dRotY, dRotZ, dScale, dValue8, dValue9;
                    // C# requires every out parameter to be assigned before the call returns, so
                    // the attributes below always have a value. They are written from these
                    // outputs whatever flag the call returns, and the flag itself is not stored in
                    // the file.
                    bool bHasParameters = Adjustments.GetTransformationParameters(out dShiftX, out dShiftY, out dShiftZ,
                        out dRotX, out dRotY, out dRotZ, out dScale, out dValue8, out dValue9);

                    xmlAttribute = xmlDocument.CreateAttribute("ShiftX");
                    xmlAttribute.Value = dShiftX.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlSX = xmlNodeTransformation.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("ShiftY");
                    xmlAttribute.Value = dShiftY.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlSY = xmlNodeTransformation.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("ShiftZ");
                    xmlAttribute.Value = dShiftZ.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                    xmlNodeTransformation.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotX");
                    xmlAttribute.Value = dRotX.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRX = xmlNodeTransformation.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotY");
                    xmlAttribute.Value = dRotY.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRY = xmlNodeTransformation.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("RotZ");
                    xmlAttribute.Value = dRotZ.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlRZ = xmlNodeTransformation.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDocument.CreateAttribute("Scale");
                    // Scale uses a fixed four-decimal pattern, e.g. 1.5 becomes "1.5000". The
                    // rotations above use a string-table format instead.
                    xmlAttribute.Value = dScale.ToString("0.0000", MIRITIA.Core.Common.nfs.nfi);
                    XmlAttribute xmlSc = xmlNodeTransformation.Attributes.Append(xmlAttribute);
                }
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148805))
                {
                    // This branch writes FirstPoints with the same per-record layout as the
                    // adjustment branch: a count, then one indexed Routings element per record
                    // with validity and active flags, a geographic point and a Cartesian point. It
                    // writes no zone, hemisphere or transformation element.
                    xmlNodeActiveCRS = xmlDocument.CreateElement(StringTable.GetString2(28070));
                    XmlNode elementActive = xmlNodeProject.AppendChild(xmlNodeActiveCRS);

                    xmlAttribute = xmlDocument.CreateAttribute("NumberOfRouting");
                    xmlAttribute.Value = FirstPoints.Count.ToString();
                    xmlNodeActiveCRS.Attributes.Append(xmlAttribute);

                    for (int i = ResourceIds.GetInt(148809); i < FirstPoints.Count; i += ResourceIds.GetInt(148813))
                    {
                        LocationRecord hRecord = FirstPoints.Points[i];
                        //Add Point
                        XmlNode xmlNodeRouting = xmlDocument.CreateElement("Routings" + i.ToString());
                        XmlNode elementRouting = xmlNodeActiveCRS.AppendChild(xmlNodeRouting);

                        xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28017));
                        xmlAttribute.Value = hRecord.IsValid.ToString();
                        xmlNodeRouting.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28026));
                        xmlAttribute.Value = hRecord.IsActive.ToString();
                        xmlNodeRouting.Attributes.Append(xmlAttribute);

                        XmlNode xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27592));
                        XmlNode elementPoint = xmlNodeRouting.AppendChild(xmlNodePoint);

                        xmlAttribute = xmlDocument.CreateAttribute("Name");
                        xmlAttribute.Value = hRecord.Name;
                        XmlAttribute xmlPointName = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Latitude");
                        xmlAttribute.Value = hRecord.GpsPosition.Latitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlLatitude = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Longitude");
                        xmlAttribute.Value = hRecord.GpsPosition.Longitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                        xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Height");
                        xmlAttribute.Value = hRecord.GpsPosition.Height.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27620));
                        XmlNode elementBase = xmlNodeRouting.AppendChild(xmlNodePoint);

                        xmlAttribute = xmlDocument.CreateAttribute("Name");
                        xmlAttribute.Value = hRecord.Address;
                        XmlAttribute xmlBaseName = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("X");
                        xmlAttribute.Value = hRecord.CartesianPosition.X.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Y");
                        xmlAttribute.Value = hRecord.CartesianPosition.Y.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlY = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Z");
                        xmlAttribute.Value = hRecord.CartesianPosition.Z.Value.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlZ = xmlNodePoint.Attributes.Append(xmlAttribute);
                    }
                }
                else if ((int)this.HorizontalMode == ResourceIds.GetInt(148817))
                {
                    // This branch uses the same element name and per-record layout as the
                    // FirstPoints branch but takes its records from DestinationTable. A file from
                    // either mode has the same shape, and only the root Type attribute tells them
                    // apart.
                    xmlNodeActiveCRS = xmlDocument.CreateElement(StringTable.GetString2(28070));
                    XmlNode elementActive = xmlNodeProject.AppendChild(xmlNodeActiveCRS);

                    xmlAttribute = xmlDocument.CreateAttribute("NumberOfRouting");
                    xmlAttribute.Value = DestinationTable.Count.ToString();
                    XmlAttribute xmlNumberOfRouting = xmlNodeActiveCRS.Attributes.Append(xmlAttribute);

                    for (int i = ResourceIds.GetInt(148821); i < DestinationTable.Count; i += ResourceIds.GetInt(148825))
                    {
                        LocationRecord hRecord = DestinationTable.Points[i];
                        //Add Point
                        XmlNode xmlNodeRouting = xmlDocument.CreateElement("Routings" + i.ToString());
                        XmlNode elementRouting = xmlNodeActiveCRS.AppendChild(xmlNodeRouting);

                        xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28017));
                        xmlAttribute.Value = hRecord.IsValid.ToString();
                        XmlAttribute xmlValid = xmlNodeRouting.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28026));
                        xmlAttribute.Value = hRecord.IsActive.ToString();
                        XmlAttribute xmlActive = xmlNodeRouting.Attributes.Append(xmlAttribute);

                        XmlNode xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27592));
                        XmlNode elementPoint = xmlNodeRouting.AppendChild(xmlNodePoint);

                        xmlAttribute = xmlDocument.CreateAttribute("Name");
                        xmlAttribute.Value = hRecord.Name;
                        XmlAttribute xmlPointName = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Latitude");
                        xmlAttribute.Value = hRecord.GpsPosition.Latitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlLatitude = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Longitude");
                        xmlAttribute.Value = hRecord.GpsPosition.Longitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlLongitude = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Height");
                        xmlAttribute.Value = hRecord.GpsPosition.Height.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlHeight = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlNodePoint = xmlDocument.CreateElement(StringTable.GetString2(27620));
                        XmlNode elementBase = xmlNodeRouting.AppendChild(xmlNodePoint);

                        xmlAttribute = xmlDocument.CreateAttribute("Name");
                        xmlAttribute.Value = hRecord.Address;
                        XmlAttribute xmlBaseName = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("X");
                        xmlAttribute.Value = hRecord.CartesianPosition.X.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlX = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Y");
                        xmlAttribute.Value = hRecord.CartesianPosition.Y.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlY = xmlNodePoint.Attributes.Append(xmlAttribute);

                        xmlAttribute = xmlDocument.CreateAttribute("Z");
                        xmlAttribute.Value = hRecord.CartesianPosition.Z.Value.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                        XmlAttribute xmlZ = xmlNodePoint.Attributes.Append(xmlAttribute);
                    }
                }

                // PointGeographic is written for every mode, including when no mode-specific
                // element was added. It stores BasePosition's latitude, longitude and height.
                XmlNode xmlNodePointGeog = xmlDocument.CreateElement("PointGeographic");
                XmlNode elementPointGeog = xmlNodeProject.AppendChild(xmlNodePointGeog);

                xmlAttribute = xmlDocument.CreateAttribute("Latitude");
                xmlAttribute.Value = BasePosition.Latitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                XmlAttribute xmlLatitudeGeographic = xmlNodePointGeog.Attributes.Append(xmlAttribute);

                xmlAttribute = xmlDocument.CreateAttribute("Longitude");
                xmlAttribute.Value = BasePosition.Longitude.ToString(StringTable.GetString2(27734), MIRITIA.Core.Common.nfs.nfi);
                XmlAttribute xmlLongitudeGeographic = xmlNodePointGeog.Attributes.Append(xmlAttribute);
                
                xmlAttribute = xmlDocument.CreateAttribute("Height");
                xmlAttribute.Value = BasePosition.Height.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                XmlAttribute xmlHeightGeograph = xmlNodePointGeog.Attributes.Append(xmlAttribute);

                // The heights element holds a validity flag and a value for each limit. Its
                // attribute names come from the string table.
                XmlNode xmlNodeHeights = xmlDocument.CreateElement(StringTable.GetString2(28128));
                xmlNodeProject.AppendChild(xmlNodeHeights);

                xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28163));
                xmlAttribute.Value = System.Convert.ToString(xdMinHeight.IsValue);
                XmlAttribute xmlMinValid = xmlNodeHeights.Attributes.Append(xmlAttribute);

                xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28184));
                // The value is written even when IsValue is false, so a loader must check the
                // matching flag before using the number.
                xmlAttribute.Value = xdMinHeight.Value.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                XmlAttribute xmlMinHeight = xmlNodeHeights.Attributes.Append(xmlAttribute);

                xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28211));
                xmlAttribute.Value = System.Convert.ToString(xdMaxHeight.IsValue);
                XmlAttribute xmlMaxValid = xmlNodeHeights.Attributes.Append(xmlAttribute);

                xmlAttribute = xmlDocument.CreateAttribute(StringTable.GetString2(28250));
                xmlAttribute.Value = xdMaxHeight.Value.ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi);
                xmlNodeHeights.Attributes.Append(xmlAttribute);

                // Save writes the finished tree to the absolute path. Any I/O failure here goes to
                // the catch like every earlier step.
                xmlDocument.Save(sAbsolutePath);

                // The success message is shown only once Save has returned without throwing. Its
                // text comes from the errorMessages table and its title is empty.
                MIRITIA.Messages.MessageInformationOK(context, "", errorMessages[ResourceIds.GetInt(148829)]);
            }
            catch (Exception ex)
            {
                // Every exception from the try block ends here: a failed lookup, a bad value read
                // or a failed save. The user sees a warning made of a fixed prefix, the CRCR
                // separator and the exception message, and nothing is rethrown.
                MIRITIA.Messages.MessageWarningOK(context, "",
                    StringTable.GetString2(28295) + MIRITIA.Core.Common.CRCR + ex.Message);
            }
        }
        #endregion	
    }
}
