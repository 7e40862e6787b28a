/*
 * Fills instrument settings from the attributes of XML nodes, with one reader each for GPS, total
 * station (TPS), laser distance and echo sounder settings. Each reader takes the node and a
 * settings value by ref and writes its fields directly. Attributes read without a null check must
 * be present: GetNamedItem returns null for a missing attribute, so reading .Value then throws
 * NullReferenceException. Boolean flags are true only when the attribute text is exactly "1".
 * Numbers go through Common.StringToInt or Common.StringToDouble and are then cast to the field's
 * type.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.ESounder;
using MIRITIA.Instruments.Laser;

namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        // GPS
        //---------------------------------------------------------------------------------------------------
        private void ReadGpsSettings(XmlNode xGPS, ref GPSSettings GPS)
        {
            // UpdateRate, cut_off_angle, DOP_thresold and use_glonass are required; the three
            // numbers are narrowed to Int16 after conversion.
            GPS.UpdateFrequency = (Int16)Common.StringToInt(xGPS.Attributes.GetNamedItem("UpdateRate").Value);
            GPS.CutOffAngle = (Int16)Common.StringToInt(xGPS.Attributes.GetNamedItem("cut_off_angle").Value);
            GPS.DOPThresold = (Int16)Common.StringToInt(xGPS.Attributes.GetNamedItem("DOP_thresold").Value);
            GPS.UseGlonass = xGPS.Attributes.GetNamedItem("use_glonass").Value == "1";
            // Each optional GPS attribute below is assigned only when present; when absent, the
            // field keeps whatever value the passed-in settings already held, since this reader
            // assigns no defaults.
            if (xGPS.Attributes.GetNamedItem("logdata_pp") != null)
                GPS.LogDataPP = xGPS.Attributes.GetNamedItem("logdata_pp").Value == "1";
            if (xGPS.Attributes.GetNamedItem("logging_rate") != null)
                GPS.LoggingRate = (Int16)Common.StringToInt(xGPS.Attributes.GetNamedItem("logging_rate").Value);
            if (xGPS.Attributes.GetNamedItem("use_beidou") != null)
                GPS.UseBeiDou = (xGPS.Attributes.GetNamedItem("use_beidou").Value == "1");
            if (xGPS.Attributes.GetNamedItem("use_galileo") != null)
                GPS.UseGalileo = (xGPS.Attributes.GetNamedItem("use_galileo").Value == "1");
            if (xGPS.Attributes.GetNamedItem("use_sbas") != null)
                GPS.UseSBAS = (xGPS.Attributes.GetNamedItem("use_sbas").Value == "1");
            if (xGPS.Attributes.GetNamedItem("pp_filetype") != null)
                GPS.PPFileType = (MIRITIA.Instruments.GPS.TPPFileType)Common.StringToInt(xGPS.Attributes.GetNamedItem("pp_filetype").Value);
            // Coordinates are read only when both latitude and longitude exist. SettedCoords is
            // set when either value is nonzero: "45.5" and "0" sets it, while "0" and "0" leaves
            // it as it was rather than clearing it.
            if (xGPS.Attributes.GetNamedItem("latitude") != null)
            {
                if (xGPS.Attributes.GetNamedItem("longitude") != null)
                {
                    GPS.Latitude = Common.StringToDouble(xGPS.Attributes.GetNamedItem("latitude").Value);
                    GPS.Longitude = Common.StringToDouble(xGPS.Attributes.GetNamedItem("longitude").Value);
                    if ((GPS.Latitude != 0) || (GPS.Longitude != 0))
                        GPS.SettedCoords = true;
                }
            }
            // pp_memory_type holds the integer value of the enum, cast without a range check.
            if (xGPS.Attributes.GetNamedItem("pp_memory_type") != null)
                GPS.PPMemoryType = (MIRITIA.Instruments.GPS.PPMemoryType)Common.StringToInt(xGPS.Attributes.GetNamedItem("pp_memory_type").Value);
        }

        // TPS
        //---------------------------------------------------------------------------------------------------
        private void ReadTpsSettings(XmlNode xTPS, ref TPSSettings TPS)
        {
            // readATR gates the ATR block further down. It becomes true whenever a RemoteControl
            // attribute exists, whatever its value, so RemoteControl="0" still makes every ATR
            // attribute required.
            bool readATR = false;
            // These attributes, through RefractionSfericity, are required; the enums are cast from
            // integers without a range check.
            TPS.UpdateFrequency = (Int16)Common.StringToInt(xTPS.Attributes.GetNamedItem("UpdateRate").Value);
            TPS.EDMMode = (TPSEDMMode)Common.StringToInt(xTPS.Attributes.GetNamedItem("EDMMode").Value);
            TPS.NavLight = (xTPS.Attributes.GetNamedItem("NavLight").Value == "1");
            TPS.LaserPointer = (xTPS.Attributes.GetNamedItem("LaserPointer").Value == "1");
            TPS.PrismType = (TPSPrismType)Common.StringToInt(xTPS.Attributes.GetNamedItem("PrismType").Value);
            TPS.ReflectorType = (TPSReflectorType)Common.StringToInt(xTPS.Attributes.GetNamedItem("ReflectorType").Value);

            TPS.AtmosphericCorrection = xTPS.Attributes.GetNamedItem("AtmosphericCorrection").Value == "1";
            TPS.Temperature = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("Temperature").Value);
            // Pressure goes through the integer converter before becoming Single, while
            // Temperature uses the double converter.
            TPS.Pressure = (Single)Common.StringToInt(xTPS.Attributes.GetNamedItem("Pressure").Value);
            TPS.RefractionSfericity.IsValue = xTPS.Attributes.GetNamedItem("IsRefractionSfericity").Value == "1";
            TPS.RefractionSfericity.Value = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("RefractionSfericity").Value);
            // Unlike the GPS reader, absent TPS attributes get explicit defaults. int.Parse("0")
            // != 0 is simply false.
            if (xTPS.Attributes.GetNamedItem("PassiveMode") != null)
                TPS.PassiveMode = (xTPS.Attributes.GetNamedItem("PassiveMode").Value == "1");
            else
                TPS.PassiveMode = int.Parse("0") != 0;
            if (xTPS.Attributes.GetNamedItem("RemoteControl") != null)
            {
                TPS.RemoteControl = (xTPS.Attributes.GetNamedItem("RemoteControl").Value == "1");
                readATR = true;
            }
            else
                TPS.RemoteControl = int.Parse("0") != 0;
            // A missing Compensator or LaserPlummetIntensity falls back to 0.
            if (xTPS.Attributes.GetNamedItem("Compensator") != null)
                TPS.Compensator = (Int16)Common.StringToInt(xTPS.Attributes.GetNamedItem("Compensator").Value);
            else
                TPS.Compensator = (Int16)0;
            if (xTPS.Attributes.GetNamedItem("LaserPlummetIntensity") != null)
                TPS.LaserPlummetIntensity = (Int16)Common.StringToInt(xTPS.Attributes.GetNamedItem("LaserPlummetIntensity").Value);
            else
                TPS.LaserPlummetIntensity = (Int16)0;
            if (xTPS.Attributes.GetNamedItem("Reticle") != null)
                TPS.Reticle = xTPS.Attributes.GetNamedItem("Reticle").Value == "1";
            else
                TPS.Reticle = int.Parse("0") != 0;

            // With readATR set, the attributes through ATRAutoPositionOnStakeout must all exist.
            // VerticalAngle and ATRVisibility sit inside this block, so without RemoteControl they
            // keep their previous values instead of taking the defaults given here.
            if (readATR)
            {
                TPS.ATRState = (xTPS.Attributes.GetNamedItem("ATRState").Value == "1");
                TPS.SearchArea = (xTPS.Attributes.GetNamedItem("ATRSearchArea").Value == "1");
                TPS.SearchAreaXMin = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("ATRSearchAreaXMin").Value);
                TPS.SearchAreaYMin = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("ATRSearchAreaYMin").Value);
                TPS.SearchAreaXMax = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("ATRSearchAreaXMax").Value);
                TPS.SearchAreaYMax = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("ATRSearchAreaYMax").Value);
                TPS.SearchDistanceRange = (xTPS.Attributes.GetNamedItem("ATRSearchDistanceRange").Value == "1");
                TPS.SearchAreaDistMin = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("ATRSearchAreaDistMin").Value);
                TPS.SearchAreaDistMax = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("ATRSearchAreaDistMax").Value);
                TPS.ActionOnLost = (TPSActionOnLost)Common.StringToInt(xTPS.Attributes.GetNamedItem("ATRActionOnLost").Value);
                // ATRAutoPositionOnStakeout accepts three forms. "1" maps to Measured, the text
                // "Planned" maps to Planned, and anything else is converted to an integer and
                // cast. For example, "2" becomes (TPSTurnToPoint)2. The attribute is looked up
                // again for each test.
                if (xTPS.Attributes.GetNamedItem("ATRAutoPositionOnStakeout").Value == "1")
                    TPS.AutoPositionOnStakeout = TPSTurnToPoint.Measured;
                else if (xTPS.Attributes.GetNamedItem("ATRAutoPositionOnStakeout").Value == "Planned")
                    TPS.AutoPositionOnStakeout = TPSTurnToPoint.Planned;
                else
                    TPS.AutoPositionOnStakeout = (TPSTurnToPoint)Common.StringToInt(xTPS.Attributes.GetNamedItem("ATRAutoPositionOnStakeout").Value);
                // A missing VerticalAngle defaults to HoldAfterDist, and a missing ATRVisibility
                // to Normal.
                if (xTPS.Attributes.GetNamedItem("VerticalAngle") != null)
                    TPS.VerticalAngle = (TPSVerticalAngle)Common.StringToInt(xTPS.Attributes.GetNamedItem("VerticalAngle").Value);
                else
                    TPS.VerticalAngle = TPSVerticalAngle.HoldAfterDist;
                if (xTPS.Attributes.GetNamedItem("ATRVisibility") != null)
                    TPS.ATRVisibility = (TPSATRVisibility)Common.StringToInt(xTPS.Attributes.GetNamedItem("ATRVisibility").Value);
                else
                    TPS.ATRVisibility = TPSATRVisibility.Normal;
            }
            // The remaining attributes are read whether or not the ATR block ran;
            // BubbleMaxLevelError defaults to 0.0.
            if (xTPS.Attributes.GetNamedItem("BubbleMaxLevelError") != null)
                TPS.BubbleMaxLevelError = Common.StringToDouble(xTPS.Attributes.GetNamedItem("BubbleMaxLevelError").Value);
            else
                TPS.BubbleMaxLevelError = 0.0;
            if (xTPS.Attributes.GetNamedItem("InvertVA") != null)
                TPS.InvertVA = xTPS.Attributes.GetNamedItem("InvertVA").Value == "1";
            else
                TPS.InvertVA = int.Parse("0") != 0;
            // SearchPrismGPSHardwareWalkStop is the only optional TPS value here with a nonzero
            // fallback, 5.0.
            if (xTPS.Attributes.GetNamedItem("SearchPrismGPSHardwareWalkStop") != null)
                TPS.SearchPrismGPSHardwareWalkStop = (Single)Common.StringToDouble(xTPS.Attributes.GetNamedItem("SearchPrismGPSHardwareWalkStop").Value);
            else
                TPS.SearchPrismGPSHardwareWalkStop = (Single)5.0;
        }

        // Laser Disto
        //---------------------------------------------------------------------------------------------------
        private void ReadLaserDistoSettings(XmlNode xLaserDisto, ref LaserDistoSettings LaserDisto)
        {
            // Height is required; it is stored as returned by StringToDouble, with no narrowing.
            LaserDisto.Height = Common.StringToDouble(xLaserDisto.Attributes.GetNamedItem("Height").Value);
        }


        // ESounder
        //---------------------------------------------------------------------------------------------------
        private void ReadESounderSettings(XmlNode xESounder, ref ESounderSettings ESounder)
        {
            // AngleDepth is required and is the only value read for the echo sounder.
            ESounder.AngleDepth = Common.StringToDouble(xESounder.Attributes.GetNamedItem("AngleDepth").Value);
        }
    }
}
