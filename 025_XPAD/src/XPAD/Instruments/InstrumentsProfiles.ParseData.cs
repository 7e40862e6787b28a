/*
 * Reads instrument profile settings from XML attributes into communication, RTK and GPS antenna
 * settings objects through three ParseProfileData overloads, chosen by the type of the ref
 * argument. Every attribute name comes from StringTable.GetString2 by numeric id. Each value is
 * converted with Common.StringToInt or Common.StringToDouble, then cast to the target enum or
 * short. Attributes read without a null check are required: GetNamedItem returns null when an
 * attribute is absent, so reading Value then throws NullReferenceException. Guarded attributes are
 * optional; when missing they keep the field's prior value or take a default from
 * ResourceIds.GetInt or an empty string.
 */
using System.Xml;

using MIRITIA.Core;
using MIRITIA.Communication;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.CoordTransf;

using Android.Content;

using Surveying;

namespace XPAD.Instruments
{
    /// <summary>
    /// This class manages all the profiles
    /// </summary>
	public partial class InstrumentsProfiles
	{
		#region Private functions
		/// <summary>
		/// Fills serial and Bluetooth connection fields, and every attribute except the port type
		/// is required. If the port type attribute is absent, PortType keeps whatever value oData
		/// carried in, so callers should pass an already initialised settings object. Parity, data
		/// bits and stop bits are narrowed to short; in an unchecked context a parsed 70000 would
		/// wrap to 4464.
		/// </summary>
		private void ParseProfileData(XmlNode oXMLNode, ref CommSettings oData)
		{
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22540)) != null)
				oData.PortType = (PortType) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22540)).Value);
			oData.COMPort = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22557)).Value;
			oData.BTDevice = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22566)).Value;
			oData.BaudRate = Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22583)).Value);
			oData.Parity = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22592)).Value);
			oData.DataBits = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22605)).Value);
			oData.StopBits = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22614)).Value);
			oData.BTAddress = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22623)).Value;
			oData.BTPIN = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22642)).Value;
		}

		/// <summary>
		/// Fills RTK settings in a fixed order: device, provider credentials, NTRIP server,
		/// mountpoint and message type, radio options, then the RTCM and GPUID flags. The device,
		/// the provider name, APN, user, password and PIN, the NTRIP name, IP, port, user and
		/// password, the mountpoint and the message type are required. All other attributes are
		/// optional.
		/// </summary>
		private void ParseProfileData(XmlNode oXMLNode, ref RTKSettings oData)
		{
			oData.RTKDevice = (RTKDevice) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22653)).Value);
			oData.Provider.Name = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22672)).Value;
			oData.Provider.APN = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22697)).Value;
			oData.Provider.UserID = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22720)).Value;
			oData.Provider.Password = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22749)).Value;
			oData.Provider.PIN = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22782)).Value;
            // A boolean attribute is true only when its text equals StringTable.GetString2(10403)
            // exactly, since == is an ordinal comparison. Any other text, including a different
            // letter case, gives false. When the attribute is absent, the default comes from a
            // ResourceIds entry, where a nonzero value means true.
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22805)) != null)
                oData.Provider.AllowRoaming = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22805)).Value == StringTable.GetString2(10403);
            else
                oData.Provider.AllowRoaming = ResourceIds.GetInt(127314) != 0;

			oData.NTRIPServer.Name = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22846)).Value;
			oData.NTRIPServer.IP = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22865)).Value;
			oData.NTRIPServer.Port = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22880)).Value;
			oData.NTRIPServer.UserID = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22899)).Value;
			oData.NTRIPServer.Password = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22922)).Value;
			// Optional numeric NTRIP fields have no else branch, so a missing attribute leaves the
			// incoming value untouched. The boolean flags in this method differ: each one is
			// always assigned, either from the attribute or from a default.
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22949)) != null)
				oData.NTRIPServer.NetworkMode = (NetworkMode) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22949)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22968)) != null)
				oData.NTRIPServer.Protocol = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22968)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22987)) != null)
				oData.NTRIPServer.Speed = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22987)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23008)) != null)
				oData.NTRIPServer.Connection = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23008)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23027)) != null)
				oData.NTRIPServer.ServiceProvider = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23027)).Value;
			oData.CurrentMountpoint = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23068)).Value;
			// The integer is cast straight to RTKMessageType. C# accepts values with no matching
			// enum member, so an out-of-range number is stored as is.
			oData.MessageType = (RTKMessageType) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23099)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23128)) != null)
				oData.RadioChannel = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23128)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23153)) != null)
				oData.RadioMode = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23153)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23172)) != null)
				oData.RadioSpacing = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23172)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23197)) != null)
				oData.RadioPower = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23197)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23218)) != null)
				oData.RadioFrequenceList = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23218)).Value;
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23245)) != null)
				oData.BaseID = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23245)).Value;
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23258)) != null)
				oData.GPRSPort = (short) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23258)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23275)) != null)
				oData.GPRSDevice = (RTKDeviceModel) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23275)).Value);
			if(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23296)) != null)
				oData.NetworkType = (RTKNetworkType) Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23296)).Value);
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23319)) != null)
                oData.UseBaseID = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23319)).Value == StringTable.GetString2(10403);
            else
                oData.UseBaseID = ResourceIds.GetInt(127318) != 0;
            // Unlike the other radio values, the external baud rate is kept as a full int and is
            // not narrowed to short.
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23338)) != null)
                oData.RadioExtBaudRate = Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23338)).Value);
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23371)) != null)
                oData.RTCM31 = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23371)).Value == StringTable.GetString2(10403);
            else
                oData.RTCM31 = ResourceIds.GetInt(127322) != 0;
            // This step must come after the RTCM31 step, because when this attribute is missing
            // the default depends on the RTCM31 value just set. For example, with no RTCM31
            // attribute and ResourceIds.GetInt(127322) nonzero, RTCM31 becomes true and the mode
            // is taken from resource 127326 instead of 127330.
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23384)) != null)
                oData.RTCM31ProcessMode = (RTCM31ProcessMode)Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23384)).Value);
            else
                if (oData.RTCM31)
                    oData.RTCM31ProcessMode = (RTCM31ProcessMode)ResourceIds.GetInt(127326);
                else
                    oData.RTCM31ProcessMode = (RTCM31ProcessMode)ResourceIds.GetInt(127330);
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23405)) != null)
                oData.RTCM1025 = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23405)).Value == StringTable.GetString2(10403);
            else
                oData.RTCM1025 = ResourceIds.GetInt(127334) != 0;
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23422)) != null)
                oData.SendGPUID = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23422)).Value == StringTable.GetString2(10403);
            else
                oData.SendGPUID = ResourceIds.GetInt(127338) != 0;
            // A missing GPUID job id or user id becomes an empty string, so a missing attribute
            // never leaves either field null.
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23441)) != null)
                oData.GPUIDJobID = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23441)).Value;
            else
                oData.GPUIDJobID = "";
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23462)) != null)
                oData.GPUIDUserID = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23462)).Value;
            else
                oData.GPUIDUserID = "";
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23485)) != null)
                oData.UseRTKExtraSafe = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23485)).Value == StringTable.GetString2(10403);
            else
                oData.UseRTKExtraSafe = ResourceIds.GetInt(127342) != 0;
		}

		/// <summary>
		/// Reads the antenna model, the L1 and L2 offsets and the height as required attributes,
		/// converting the offsets and height with Common.StringToDouble. Only the pole type is
		/// optional; when it is absent, the value of resource 127346 is cast to TPoleType and used
		/// instead.
		/// </summary>
		private void ParseProfileData(XmlNode oXMLNode, ref GPSAntenna oData)
		{
			oData.Model = oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23516)).Value;
			oData.OffsetL1 = Common.StringToDouble(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23527)).Value);
			oData.OffsetL2 = Common.StringToDouble(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23544)).Value);
			oData.Height = Common.StringToDouble(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(22516)).Value);
            if (oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23561)) != null)
                oData.PoleType = (TPoleType)Common.StringToInt(oXMLNode.Attributes.GetNamedItem(StringTable.GetString2(23561)).Value);
            else
                oData.PoleType = (TPoleType)ResourceIds.GetInt(127346);
		}
		#endregion
	}
}
