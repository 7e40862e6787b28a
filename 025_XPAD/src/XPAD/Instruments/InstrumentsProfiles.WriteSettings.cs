/*
 * Turns instrument preference objects for GPS, total station, laser distance meter and echo
 * sounder into XML elements, and reads prism target values back from an XML node. Each Write
 * method creates one element through the supplied document, adds one attribute per setting and
 * appends it under the supplied parent node, so the caller owns both and the node must belong to
 * xmlDoc. Booleans are stored as lowercase "true"/"false" and enums as their numeric short value.
 * Some numbers use the "0.0######" pattern with the shared number format and others use plain
 * ToString(). The reader parses required prism attributes through the common string converters and
 * falls back to NOT_DEFINED for the optional absolute constant.
 */
namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        /// <summary>
        /// Takes the target by ref so the assignments reach the caller's variable even if TPSTarget
        /// is a value type. PrismConstant, PrismH and PrismType are required: GetNamedItem returns
        /// null for a missing attribute, and reading Value on it throws NullReferenceException.
        /// </summary>
        private void ReadTargetAttributes(System.Xml.XmlNode node, ref MIRITIA.Instruments.TPS.TPSTarget targetPref)
		{
            targetPref.PrismConstant = (float)MIRITIA.Core.Common.StringToDouble(node.Attributes.GetNamedItem("PrismConstant").Value);
            // The stored key is "PrismH", but it fills Height.
            targetPref.Height = (float)MIRITIA.Core.Common.StringToDouble(node.Attributes.GetNamedItem("PrismH").Value);
            // The enum is stored as an integer; a cast from int does not check that a matching
            // member exists, so any number is accepted.
            targetPref.PrismType = (MIRITIA.Instruments.TPS.TPSPrismType)MIRITIA.Core.Common.StringToInt(node.Attributes.GetNamedItem("PrismType").Value);

            // Only this attribute is optional; when absent the constant is set to NOT_DEFINED
            // converted to float, marking it as not stored.
            if (node.Attributes.GetNamedItem("PrismAbsoluteConstant") != null) targetPref.PrismAbsoluteConstant = (float)MIRITIA.Core.Common.StringToDouble(node.Attributes.GetNamedItem("PrismAbsoluteConstant").Value);
            else targetPref.PrismAbsoluteConstant = (float) NOT_DEFINED;
        }

        /// <summary>
        /// Writes one "GPSProfile" child under node; saveLatLong decides whether position is
        /// included.
        /// </summary>
        private void WriteGpsSettings(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode node, MIRITIA.Instruments.GPS.GPSSettings gpsPref, bool saveLatLong)
        {
            System.Xml.XmlElement element = xmlDoc.CreateElement("GPSProfile");
            System.Xml.XmlAttribute attribut;

            attribut = xmlDoc.CreateAttribute("UpdateFrequency");
            attribut.Value = gpsPref.UpdateFrequency.ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("CutOffAngle");
            attribut.Value = gpsPref.CutOffAngle.ToString();
            element.Attributes.Append(attribut);

            // Attribute names are the keys a reader passes to GetNamedItem, as
            // ReadTargetAttributes does, so a changed key is not found on reading.
            attribut = xmlDoc.CreateAttribute("DOPThresold");
            attribut.Value = gpsPref.DOPThresold.ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("UseGlonass");
            // The ternary gives lowercase text; bool.ToString() would give "True"/"False".
            attribut.Value = gpsPref.UseGlonass ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("LogDataPP");
            attribut.Value = gpsPref.LogDataPP ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("LoggingRate");
            attribut.Value = gpsPref.LoggingRate.ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("UseBeiDou");
            attribut.Value = (gpsPref.UseBeiDou ? "true" : "false");
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("UseGalileo");
            attribut.Value = (gpsPref.UseGalileo ? "true" : "false");
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("UseSBAS");
            attribut.Value = (gpsPref.UseSBAS ? "true" : "false");
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("PPFileType");
            // Casting to short before ToString writes the number, not the member name; a member
            // with value 2 is saved as "2".
            attribut.Value = ((short)gpsPref.PPFileType).ToString();
            element.Attributes.Append(attribut);

            // When saveLatLong is false, the Latitude and Longitude attributes are left out
            // entirely rather than written empty.
            if (saveLatLong)
            {
                attribut = xmlDoc.CreateAttribute("Latitude");
                attribut.Value = gpsPref.Latitude.ToString();
                element.Attributes.Append(attribut);
                attribut = xmlDoc.CreateAttribute("Longitude");
                attribut.Value = gpsPref.Longitude.ToString();
                element.Attributes.Append(attribut);
            }

            // Attribute order has no effect on lookup by name, so PPMemoryType can follow the
            // optional position.
            attribut = xmlDoc.CreateAttribute("PPMemoryType");
            attribut.Value = ((short)gpsPref.PPMemoryType).ToString();
            element.Attributes.Append(attribut);

            // Until this call the element is created but detached; AppendChild throws
            // ArgumentException if node belongs to a document other than xmlDoc.
            System.Xml.XmlNode elNode = node.AppendChild(element);
        }

        /// <summary>
        /// Writes one "TPSProfile" child holding every total station setting as a flat list of
        /// attributes.
        /// </summary>
        private void WriteTpsSettings(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode node, MIRITIA.Instruments.TPS.TPSSettings tpsPref)
        {
            System.Xml.XmlElement element = xmlDoc.CreateElement("TPSProfile");
            System.Xml.XmlAttribute attribut;

            attribut = xmlDoc.CreateAttribute("UpdateFrequency");
            attribut.Value = tpsPref.UpdateFrequency.ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("EDMMode");
            attribut.Value = ((short)tpsPref.EDMMode).ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("NavLight");
            attribut.Value = tpsPref.NavLight ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("Reticle");
            attribut.Value = tpsPref.Reticle ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("LaserPointer");
            attribut.Value = tpsPref.LaserPointer ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("PrismType");
            attribut.Value = ((short)tpsPref.PrismType).ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("ReflectorType");
            attribut.Value = ((short)tpsPref.ReflectorType).ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("AtmosphericCorrection");
            attribut.Value = tpsPref.AtmosphericCorrection? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("Temperature");
            // Rounded to one decimal, e.g. 21.46 becomes "21.5"; no format provider is passed, so
            // the decimal separator follows the current culture.
            attribut.Value = tpsPref.Temperature.ToString("0.0");
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("Pressure");
            attribut.Value = tpsPref.Pressure.ToString();
            element.Attributes.Append(attribut);

            // RefractionSfericity is split into two attributes: the IsValue flag here and its
            // number in RefractionValue.
            attribut = xmlDoc.CreateAttribute("RefractionSfericity");
            attribut.Value = tpsPref.RefractionSfericity.IsValue ? "true" : "false";
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("RefractionValue");
            // The number is written whatever the flag is. "0.0######" keeps at least one and at
            // most seven decimals: 2 gives "2.0", 0.13 gives "0.13", 0.123456789 gives
            // "0.1234568". The shared nfi format info makes the output independent of the thread
            // culture.
            attribut.Value = tpsPref.RefractionSfericity.Value.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("PassiveMode");
            attribut.Value = tpsPref.PassiveMode ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("RemoteControl");
            attribut.Value = tpsPref.RemoteControl ? "true" : "false";
            element.Attributes.Append(attribut);

            // The key "AutoTrackState" differs from the property name ATRState; the stored key is
            // what matters when reading.
            attribut = xmlDoc.CreateAttribute("AutoTrackState");
            attribut.Value = tpsPref.ATRState ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("SearchArea");
            attribut.Value = tpsPref.SearchArea ? "true" : "false";
            element.Attributes.Append(attribut);

            // The four bounds are saved even when SearchArea is false, so they stay in the file
            // while the search area is off.
            attribut = xmlDoc.CreateAttribute("SearchAreaXMin");
            attribut.Value = tpsPref.SearchAreaXMin.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("SearchAreaYMin");
            attribut.Value = tpsPref.SearchAreaYMin.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("SearchAreaXMax");
            attribut.Value = tpsPref.SearchAreaXMax.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("SearchAreaYMax");
            attribut.Value = tpsPref.SearchAreaYMax.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);

            // As with the search area, the distance bounds below are written whatever this flag
            // is.
            attribut = xmlDoc.CreateAttribute("SearchDistanceRange");
            attribut.Value = tpsPref.SearchDistanceRange ? "true" : "false";
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("SearchAreaDistMin");
            attribut.Value = tpsPref.SearchAreaDistMin.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("SearchAreaDistMax");
            attribut.Value = tpsPref.SearchAreaDistMax.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);

            // ActionOnLost, ATRVisibility, AutoPositionOnStakeout and VerticalAngle all use the
            // short-cast form, so each is stored as its numeric enum value.
            attribut = xmlDoc.CreateAttribute("ActionOnLost");
            attribut.Value = ((short)tpsPref.ActionOnLost).ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("ATRVisibility");
            attribut.Value = ((short)tpsPref.ATRVisibility).ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("AutoPositionOnStakeout");
            attribut.Value = ((short)tpsPref.AutoPositionOnStakeout).ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("VerticalAngle");
            attribut.Value = ((short)tpsPref.VerticalAngle).ToString();
            element.Attributes.Append(attribut);

            // These three values use plain ToString(), so their text depends on each property's
            // type and, for fractional values, on the current culture.
            attribut = xmlDoc.CreateAttribute("Compensator");
            attribut.Value = tpsPref.Compensator.ToString();
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("LaserPlummetIntensity");
            attribut.Value = tpsPref.LaserPlummetIntensity.ToString();
            element.Attributes.Append(attribut);
            attribut = xmlDoc.CreateAttribute("BubbleMaxLevelError");
            attribut.Value = tpsPref.BubbleMaxLevelError.ToString();
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("InvertVA");
            attribut.Value = tpsPref.InvertVA ? "true" : "false";
            element.Attributes.Append(attribut);

            attribut = xmlDoc.CreateAttribute("SearchPrismGPSHardwareWalkStop");
            // Uses the same fixed seven-decimal pattern as the search bounds.
            attribut.Value = tpsPref.SearchPrismGPSHardwareWalkStop.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);

            // Attaches the finished element; attributes added to it after this point would still
            // appear, but all are added before.
            System.Xml.XmlNode elNode = node.AppendChild(element);
        }


        /// <summary>
        /// Writes a "LaserDistoProfile" child holding only the instrument height.
        /// </summary>
        private void WriteLaserDistoSettings(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode node, MIRITIA.Instruments.Laser.LaserDistoSettings laserPref)
        {
            System.Xml.XmlElement element = xmlDoc.CreateElement("LaserDistoProfile");
            System.Xml.XmlAttribute attribut;

            attribut = xmlDoc.CreateAttribute("Height");
            // Height uses the fixed pattern, so 1.5 is saved as "1.5" and 1 as "1.0".
            attribut.Value = laserPref.Height.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);

            System.Xml.XmlNode elNode = node.AppendChild(element);
        }

        /// <summary>
        /// Writes an "ESounderProfile" child holding only the depth angle.
        /// </summary>
        private void WriteESounderSettings(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode node, MIRITIA.Instruments.ESounder.ESounderSettings eSounderPref)
        {
            System.Xml.XmlElement element = xmlDoc.CreateElement("ESounderProfile");
            System.Xml.XmlAttribute attribut;

            attribut = xmlDoc.CreateAttribute("AngleDepth");
            // AngleDepth is formatted like the other pattern values: at most seven decimals, with
            // the separator taken from the shared format info.
            attribut.Value = eSounderPref.AngleDepth.ToString("0.0######", MIRITIA.Core.Common.nfs.nfi);
            element.Attributes.Append(attribut);

            System.Xml.XmlNode elNode = node.AppendChild(element);
        }
    }
}
