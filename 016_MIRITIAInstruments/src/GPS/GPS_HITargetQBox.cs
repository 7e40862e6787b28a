using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using MIRITIA.Core;

#if __ANDROID__
using MIRITIA.Communication;
using MIRITIA.Communication.Serial;
using MIRITIA.Communication.Network.Http;
using MIRITIA.Communication.Bluetooth;

using Android.Bluetooth;

#else
#endif

namespace MIRITIA.Instruments.GPS
{
	public class GPS_HITargetQBox : GPS_Nmea
	{
		#region Propiedades
		protected bool bLoggingNMEA;
		protected bool m_bConfiguring;

		#endregion

		#region Constructores

		public GPS_HITargetQBox(Android.Content.Context context, InstrumentProfileGPS profile, BubblePosition bubblePos, bool autoPolling) : base(context, profile, bubblePos, autoPolling)
		{
			bLoggingNMEA = false;
			m_bConfiguring = false;
		}
		#endregion

		#region Metodos publicos
		protected override void StartDeviceConnection()
		{
			base.StartDeviceConnection();
			if (m_Port != null)
				m_Port.OnCheckEndReceive -= new MIRITIA.Communication.Serial.EventHandler_OnCheckEndReceive(m_Port_OnCheckEndReceive);
		}

		public override void DisconnectDevice(bool bStopLog)
		{
			StopPolling();
			if (bStopLog)
				StopLogNMEA();
			
			SetAutoRequestMode(false);
			bLoggingNMEA = false;
			
			// Y desconectamos
			base.DisconnectDevice(bStopLog);
		}

		private void SendSvCommand()
		{
			byte[] data = ConstructCommand("$$SV", new byte[0]);
			if (m_Port != null)
				m_Port.SendData(data);

			Thread.Sleep(200);
		}

		private void SetAutoRequestMode(bool isAuto)
		{
			byte[] tmp = new byte[1];
			tmp[0] = isAuto ? (byte)0x01 : (byte)0x00;
			byte[] data = ConstructCommand("$$MH", tmp);
			if (m_Port != null)
				m_Port.SendData(data);

			Thread.Sleep(200);
		}

		private byte[] ConstructCommand(string strHead, byte[] data)
		{
			byte[] buf = new byte[data.Length + 9];
			byte[] bytesHead = System.Text.Encoding.ASCII.GetBytes(strHead);
			Array.Copy(bytesHead, buf, bytesHead.Length);
			if (data.Length > 0)
			{
				buf[bytesHead.Length] = (byte)(data.Length % 256);
				buf[bytesHead.Length + 1] = (byte)(data.Length / 256);
				Array.Copy(data, 0, buf, bytesHead.Length + 2, data.Length);
			}
			else
				buf[bytesHead.Length] = buf[bytesHead.Length + 1] = 0;

			MakeChecksum(buf);
			buf[data.Length + 7] = 0x0d;	// '\r'
			buf[data.Length + 8] = 0x0a;	// '\n'
			return buf;
		}

		private byte GetChecksum(byte[] buf)
		{
			byte chksum = 0;
			ushort len = (ushort)(GetCommandLength(buf, 0) - 1);
			if (len - 1 < 0 || len - 1 > buf.Length)
				return 0;
			for (int i = 2; i < len; i++) chksum ^= buf[i];
			return chksum;
		}

		private ushort MakeChecksum(byte[] buf)
		{
			ushort len = GetCommandLength(buf, 0);
			if (len - 1 < 0 || len - 1 > buf.Length)
				return 0;

			buf[len - 1] = GetChecksum(buf);

			return len;
		}

		private ushort GetCommandLength(byte[] buf, int start)
		{
			return (ushort)(buf[start + 4] + buf[start + 5] * 256 + 7);
		}

		private ushort GetCommandLength(List<byte> buf, int start)
		{
			return (ushort)(buf[start + 4] + buf[start + 5] * 256 + 7);
		}

		public override void StartPolling(GPSPollingRequest polReq)
		{
			base.StartPolling(polReq);
			// Ahora comprobamos la conexión con el dispositivo
			if (m_bConnected && !m_bPollingActive)
			{
				m_bTimeout = false;
				m_bPollingActive = true;
				// Activamos los escuchadores de datos
				if ((m_Port != null) && ((m_Port is MIRITIA.Communication.GPSPort)))
					((MIRITIA.Communication.GPSPort)m_Port).ActivateGPSListeners();
			}
			try
			{
				if (m_bConnected && m_Port != null && m_bOpenPort)
				{
					StartLogNMEA(GPSPollingRequest.prStandard);

					if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal && m_ntrip == null)
						ConnectGPRS();

					m_bPollingActive = true;
				}
			}
			catch (System.Exception ex)
			{
				m_bConnected = false;
				m_bPollingActive = false;
			}

			if (m_Port != null)
				m_Port.StartTimeout();
		}

		public override void StopPolling()
		{
			try
			{
				if (m_Port != null && m_bOpenPort)
				{
					if (!m_bTimeout)
					{
						if (m_bConnected)
							m_bPollingActive = false;
					}
				}
			}
			catch (System.Exception ex)
			{
				m_bConnected = false;
				m_bPollingActive = false;
			}
			base.StopPolling();
		}

		private void StartLogNMEA(GPSPollingRequest polReq)
		{
			if (m_Port == null)
				return;
			
			if (!bLoggingNMEA)
			{
				m_bConfiguring = true;
				try
				{
					if (m_bConnected && m_Port != null && m_bOpenPort)
					{
						SendSvCommand();
						SetAutoRequestMode(true);
						m_Port.SendCommand("UNLOGALL" + Common.CR);
						_ = GPSProfile.RTKSettings.RTKDevice;
						m_Port.SendCommand(string.Format("log refstationb ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);

						m_Port.SendCommand(string.Format("log gpgsa ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_Port.SendCommand(string.Format("log gpgsv ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_Port.SendCommand(string.Format("log gpgga ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_Port.SendCommand(string.Format("log gpgst ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_Port.SendCommand(string.Format("log bestposb ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_Port.SendCommand(string.Format("log gprmc ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_Port.SendCommand(string.Format("log gpzda ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_Port.SendCommand(string.Format("log TrackStatb ontime {0}", 1) + Common.CR);
						m_Port.SendCommand("saveconfig" + Common.CR);
						m_pollRequest = polReq;
						bLoggingNMEA = true;
					}
				}
				catch (System.Exception ex)
				{
					m_bConnected = false;
				}
				finally
				{
					m_bConfiguring = false;
				}
			}
		}
		private void StopLogNMEA()
		{
			if (m_bConnected)
			{
				if (m_Port != null)
					m_Port.SendCommand("UNLOGALL" + Common.CR);
				bLoggingNMEA = false;
			}
		}

		public override bool ConnectGPRS()
		{
			if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
			{
				DisconnectGPRS();
				string gga = m_nmeaparser.LastGGA;
				bool success = OpenNTRIPConnection(gga);
				return success;
			}
			else
				return false;
		}

		public override void DisconnectGPRS()
		{
			if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
			{
				StopReceiveNTRIPCorrections();
			}
		}

		public override bool IsConnectedGPRS()
		{
			if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
				return IsReceivingNTRIPCorrections();
			else
				return false;
		}

		protected override void ntrip_OnCorrections(byte[] buffer)
		{
			if (buffer.Length > 0)
			{
				// Nueva versión con cabecera
				byte[] tmpCorr = new byte[buffer.Length + 1];
				tmpCorr[0] = 0x02;
				buffer.CopyTo(tmpCorr, 1);
				byte[] correctionBytes = ConstructCommand("$$GI", tmpCorr);
				if (m_Port != null)
				{
					m_Port.SendData(correctionBytes);
					m_Port.SendCommand(string.Empty);
				}
			}
		}

		protected override string ntrip_OnRequestGGA()
		{
			// Se envía el último GGA que se ha recibido
			return m_nmeaparser.LastGGA;
		}

		protected override void ntrip_OnReconnecting()
		{
			GPSReconnecting();
		}

		public override bool GetMountpointList(bool bFullSetup, List<Mountpoint> lst, bool bFastMode)
		{
			lst.Clear();
			m_sLastErrorMessage = "";
			if (GPSProfile.RTKSettings.RTKDevice == RTKDevice.rtkGPRSExternal)
			{
				DownloadNTRIPMountpointsList(lst);
			}
			return lst.Count > 0;
		}

		#endregion
	}
}
