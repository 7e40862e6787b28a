/*
 * Turns communication, RTK, antenna and prism-target settings into XML, with each method building
 * one element and appending it as the last child of the node the caller passes in. Every element
 * is created through the given XmlDocument and gets one attribute per setting, so the order of the
 * calls sets the order of the children. Enum settings are stored as integer codes, and the if/else
 * branches write lowercase "true" or "false". Measurements use the "N4" format with nfs.nfi, which
 * is the only outside value these methods read.
 */
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using System.Xml;
using static MIRITIA.Core.Common;
using System;
using MIRITIA.Communication;

namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {


		/// <summary>
		/// Builds a CommDevice element from serial and Bluetooth settings. The order of the
		/// attributes sets only their order in the output.
		/// </summary>
		void AppendCommSettings(XmlDocument doc, XmlNode rootNode, CommSettings commSettings)
        {
			XmlElement xnode = doc.CreateElement("CommDevice");

			XmlAttribute xatrib;

			xatrib = doc.CreateAttribute("PortType");
			// The cast stores the enum's numeric code instead of its name, so an enum member with
			// value 2 is written as "2" and a reader has to map the number back.
			xatrib.Value = ((int)commSettings.PortType).ToString();
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("COMPort");
			xatrib.Value = commSettings.COMPort;
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("BTDevice");
			xatrib.Value = commSettings.BTDevice;
			xnode.Attributes.Append(xatrib);



			xatrib = doc.CreateAttribute("BaudRate");
			xatrib.Value = commSettings.BaudRate.ToString();
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("Parity");
			// Parity, DataBits and StopBits are not cast, so the text is whatever each value's own
			// ToString produces, unlike the numeric code used for PortType.
			xatrib.Value = commSettings.Parity.ToString();
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("DataBits");
			xatrib.Value = commSettings.DataBits.ToString();
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("StopBits");
			xatrib.Value = commSettings.StopBits.ToString();
			xnode.Attributes.Append(xatrib);



			xatrib = doc.CreateAttribute("BTAddress");
			xatrib.Value = commSettings.BTAddress.ToString();
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("BTPIN");
			xatrib.Value = commSettings.BTPIN.ToString();
			xnode.Attributes.Append(xatrib);

			// AppendChild throws ArgumentException if rootNode belongs to a different XmlDocument
			// than doc, because the element was created by doc.
			rootNode.AppendChild(xnode);



		}

		/// <summary>
		/// Flattens rtkSettings together with its Provider and NTRIPServer objects into one
		/// GPSDevice element. Both sub-objects are dereferenced without a check, so a null one
		/// throws NullReferenceException before anything is appended.
		/// </summary>
		void AppendRtkSettings(XmlDocument doc, XmlNode rootNode, RTKSettings rtkSettings)
		{
			XmlElement xnode = doc.CreateElement("GPSDevice");

			XmlAttribute xatrib;


			xatrib = doc.CreateAttribute("RTKDevice");
			xatrib.Value = ((int)rtkSettings.RTKDevice).ToString();
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("GPRSProvider");
			xatrib.Value = rtkSettings.Provider.Name;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSAPN");
			xatrib.Value = rtkSettings.Provider.APN;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSUserID");
			xatrib.Value = rtkSettings.Provider.UserID;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSPassword");
			xatrib.Value = rtkSettings.Provider.Password;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSPinNumber");
			xatrib.Value = rtkSettings.Provider.PIN;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSAllowRoaming");
			// The explicit branches give "true"/"false", whereas bool.ToString would give
			// "True"/"False".
			if (rtkSettings.Provider.AllowRoaming)
				xatrib.Value = "true";
			else
				xatrib.Value = "false";
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("GPRSServer");
			xatrib.Value = rtkSettings.NTRIPServer.Name;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSIP");
			xatrib.Value = rtkSettings.NTRIPServer.IP;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSPort");
			xatrib.Value = rtkSettings.NTRIPServer.Port;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSUser");
			xatrib.Value = rtkSettings.NTRIPServer.UserID;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSPass");
			xatrib.Value = rtkSettings.NTRIPServer.Password;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSMount");
			// The mountpoint comes from rtkSettings itself rather than from NTRIPServer, even
			// though it sits among the server attributes.
			xatrib.Value = rtkSettings.CurrentMountpoint;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSMode");
			// NetworkMode is cast to Int16 rather than int, but for values in that range the
			// decimal text is the same as an int cast would give.
			xatrib.Value = ((Int16)rtkSettings.NTRIPServer.NetworkMode).ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSProtocol");
			xatrib.Value = rtkSettings.NTRIPServer.Protocol.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSSpeed");
			xatrib.Value = rtkSettings.NTRIPServer.Speed.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSConnection");
			xatrib.Value = rtkSettings.NTRIPServer.Connection.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSServiceProvider");
			xatrib.Value = rtkSettings.NTRIPServer.ServiceProvider;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("MessageType");
			xatrib.Value = ((int)rtkSettings.MessageType).ToString();
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("RadioChannel");
			xatrib.Value = rtkSettings.RadioChannel.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("RadioFrequencies");
			xatrib.Value = rtkSettings.RadioFrequenceList;
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("BaseID");
			xatrib.Value = rtkSettings.BaseID;
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("RadioMode");
			xatrib.Value = rtkSettings.RadioMode.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("RadioSpacing");
			xatrib.Value = rtkSettings.RadioSpacing.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("RadioPower");
			xatrib.Value = rtkSettings.RadioPower.ToString();
			xnode.Attributes.Append(xatrib);



			// The attribute name differs from the property name because "GPRSPort" already holds
			// NTRIPServer.Port. A reader has to tell the two apart by name.
			xatrib = doc.CreateAttribute("GPRSDevicePort");
			xatrib.Value = rtkSettings.GPRSPort.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSDevice");
			xatrib.Value = ((int)rtkSettings.GPRSDevice).ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSNetwork");
			xatrib.Value = ((int)rtkSettings.NetworkType).ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPRSUseBase");
			if (rtkSettings.UseBaseID)
				xatrib.Value = "true";
			else
				xatrib.Value = "false";
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("RadioExtBaud");
			xatrib.Value = rtkSettings.RadioExtBaudRate.ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("RTCMv31");
			if (rtkSettings.RTCM31)
				xatrib.Value = "true";
			else
				xatrib.Value = "false";
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("RTCMProc31");
			xatrib.Value = ((int)rtkSettings.RTCM31ProcessMode).ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPUIDSend");
			if (rtkSettings.SendGPUID)
				xatrib.Value = "true";
			else
				xatrib.Value = "false";
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPUIDJobID");
			xatrib.Value = rtkSettings.GPUIDJobID;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("GPUIDUserID");
			xatrib.Value = rtkSettings.GPUIDUserID;
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("UseRTKExtraSafe");
			if (rtkSettings.UseRTKExtraSafe)
				xatrib.Value = "true";
			else
				xatrib.Value = "false";
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("RTCM1025");
			if (rtkSettings.RTCM1025)
				xatrib.Value = "true";
			else
				xatrib.Value = "false";
			xnode.Attributes.Append(xatrib);

			// Nothing reaches the document until this append, so an exception on any earlier
			// attribute leaves rootNode unchanged.
			rootNode.AppendChild(xnode);

		}

		/// <summary>
		/// Writes the antenna model, the L1 and L2 offsets, the height and the pole type into an
		/// Antenna element.
		/// </summary>
		void AppendGpsAntenna(XmlDocument doc, XmlNode rootNode, GPSAntenna gpsAntenna)
        {
			XmlElement xnode = doc.CreateElement("Antenna");

			XmlAttribute xatrib;

			xatrib = doc.CreateAttribute("Model");
			xatrib.Value = gpsAntenna.Model;
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("OffsetL1");
			// "N4" always gives four decimals and inserts whatever group separator nfs.nfi
			// defines. For example, 0.0835 becomes "0.0835" and 1.5 becomes "1.5000" when the
			// decimal separator is '.'. Values of 1000 or more carry group separators, which the
			// parsing side has to accept.
			xatrib.Value = gpsAntenna.OffsetL1.ToString("N4", nfs.nfi);
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("OffsetL2");
			xatrib.Value = gpsAntenna.OffsetL2.ToString("N4", nfs.nfi);
			xnode.Attributes.Append(xatrib);



			xatrib = doc.CreateAttribute("H");
			// Height is stored under the short name "H", the same name the target element uses for
			// its height.
			xatrib.Value = gpsAntenna.Height.ToString("N4", nfs.nfi);
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("PoleType");
			// Pole type is stored as its integer code, like the other enum settings.
			xatrib.Value = ((int)gpsAntenna.PoleType).ToString();
			xnode.Attributes.Append(xatrib);
			XmlNode xEl = rootNode.AppendChild(xnode);


		}

		/// <summary>
		/// The element name is "Target" plus tipo, so several targets can sit under one parent with
		/// different suffixes; for example, tipo "Back" gives "TargetBack". A null tipo
		/// concatenates to plain "Target".
		/// </summary>
		void AppendTpsTarget(XmlDocument doc, XmlNode rootNode, TPSTarget tpsTarget, string tipo)
		{
			XmlElement xnode = doc.CreateElement("Target" + tipo);

			XmlAttribute xatrib;

			xatrib = doc.CreateAttribute("Constant");
			// The prism constant uses the same four-decimal "N4" formatting as the antenna
			// offsets.
			xatrib.Value = tpsTarget.PrismConstant.ToString("N4", nfs.nfi);
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("H");
			xatrib.Value = tpsTarget.Height.ToString("N4", nfs.nfi);
			xnode.Attributes.Append(xatrib);


			xatrib = doc.CreateAttribute("Type");
			xatrib.Value = ((int)tpsTarget.PrismType).ToString();
			xnode.Attributes.Append(xatrib);

			xatrib = doc.CreateAttribute("AbsoluteConstant");
			// The absolute constant comes after Type, and the relative constant at the top of the
			// element is a separate value.
			xatrib.Value = tpsTarget.PrismAbsoluteConstant.ToString("N4", nfs.nfi);
			xnode.Attributes.Append(xatrib);
			rootNode.AppendChild(xnode);


		}

	}
}
