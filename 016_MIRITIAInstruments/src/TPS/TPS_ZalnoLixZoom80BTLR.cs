/*
 * On the Nautiz X8, replaces the normal connection path with an AT-command sequence for the
 * controller's Bluetooth module. It then switches the module to data mode and runs the ZalnoLix
 * handshake. OpenPort rewrites the stored communication settings before opening, so the changes
 * stay in m_tpsSettings. AT replies are read up to "OK" plus CR by temporarily changing
 * m_sEndAnswer. Mode switches and bonding steps are separated by fixed sleeps.
 */
using System;
using MIRITIA.Core;
using Android.Content;

namespace MIRITIA.Instruments.TPS
{
    /// <summary>
    /// Variant of the ZalnoLix Zoom80 driver that, on the Nautiz X8 controller, talks through the
    /// controller's built-in long-range Bluetooth module over a serial device instead of a normal
    /// Bluetooth socket. On any other controller it behaves exactly like the base class.
    /// </summary>
    public class TPS_ZalnoLixZoom80BTLR : TPS_ZalnoLixZoom80
    {
        public TPS_ZalnoLixZoom80BTLR(Context context, InstrumentProfileTPS profile)
            : base(context, profile)
        { }

        protected override bool OpenPort()
        {
            if (Utils.ControllerModel == TControllerModel.NautizX8)
            {
                // The colon-free address is the form later AT commands use, and the port settings
                // are overwritten before base.OpenPort runs.
                m_tpsSettings.ComSettings.BTAddress = m_tpsSettings.ComSettings.BTAddress.Replace(":", "");
                m_tpsSettings.ComSettings.PortType = MIRITIA.Communication.PortType.Serial;
                m_tpsSettings.ComSettings.COMPort = "/dev/ttyO0";
                m_tpsSettings.ComSettings.BaudRate = 57600;
                return base.OpenPort();
            }
            else
                return base.OpenPort();
        }

        public override bool Reconnect()
        {
            if (Utils.ControllerModel == TControllerModel.NautizX8)
            {
                // On the X8 a reconnect reruns the full sequence, including bonding.
                StartDeviceConnectionNautizX8();
                return m_bConnected;
            }
            else
                return base.Reconnect();
        }

        protected override void StartDeviceConnection()
        {
            if (Utils.ControllerModel == TControllerModel.NautizX8)
                StartDeviceConnectionNautizX8();
            else
                base.StartDeviceConnection();
        }

        public override void DisconnectDevice()
        {
            // The base disconnect runs on every controller, after the X8 bond removal.
            if (Utils.ControllerModel == TControllerModel.NautizX8)
            {
                DisconnectDeviceNautizX8();
            }

            base.DisconnectDevice();
        }

        public void DisconnectDeviceNautizX8()
        {
            // Does nothing without a port, and the bond removal reply is not read.
            if (m_port != null)
            {
                //switch to AT mode

                ChangeModeNautizX8(true);

                //cancel all bonds to unit
                m_port.SendCommand("AT*AGUB=" + m_tpsSettings.ComSettings.BTAddress + Common.CR);
                Android.OS.SystemClock.Sleep(600);
            }
        }

        /// <summary>
        /// Starts the device connection.
        /// </summary>
        private void StartDeviceConnectionNautizX8() 
        {
            m_bConnecting = true;
            m_bOpenPort = OpenPort();

            // && runs each step only if the previous one succeeded: open, configure module, bond
            // and connect. The module enters data mode before any ZalnoLix command is sent.
            if ((m_bOpenPort && ConfigureBTLRNautizX8() && BondAndConnectNautizX8(m_tpsSettings.ComSettings.BTAddress)))
            {
                ChangeModeNautizX8(false);

                // Models other than the two Zoom90 IDs run CheckFirmwareVs before authentication
                // as well as after it.
                if (m_tpsSettings.IDInstrument != TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90 && m_tpsSettings.IDInstrument != TPSInstrument.ID_TPS_ZALNOLIX_ZOOM90_BTLR)
                    CheckFirmwareVs();

                // The second authentication runs only when the first returns false. The connection
                // counts only when 11004 then gets an answer.
                if ((CheckAuthentication() || CheckAuthentication()))
                {
                    CheckFirmwareVs();

                    string sAns;
                    if (m_port.SendCommand("%R1Q,11004" + SequenceNumber + ":" + Common.CR, out sAns))
                    {
                        RequestTPSInfo();
                        m_bConnected = true;
                        TPSConnected("TPS ZalnoLix Zoom80");
                        m_port.TimeoutLength = 2;
                        DeviceConnectionCompleted();
                    }

                }
            }

            if (!m_bConnected)
                TPSNotFound();

            m_bConnecting = false;
        }


        private bool ConfigureBTLRNautizX8()
        {
            // Returns true whenever nothing throws; the AT*AGSM reply is not checked.
            try
            {
                //go to command mode
                ChangeModeNautizX8(true);
                //enable RS
                m_sEndAnswer = "OK" + Common.CR;
                string sResponse;
                m_port.SendCommand("AT*AGSM=1,1" + Common.CR, out sResponse);
                m_sEndAnswer = Common.CR;
                Android.OS.SystemClock.Sleep(1100);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The connect command is tried only after the bond reply contains OK. It is resent only
        /// when the first send gets no answer, not when the reply lacks OK. The finally block
        /// restores the timeout and CR terminator even after an exception.
        /// </summary>
        private bool BondAndConnectNautizX8(string sAddress)
        {
            string sRsp;
            bool bSuccess = false;

            try
            {
                m_port.SetTimeoutTemporary(10);

                //start bond mgmt. and connection
                m_sEndAnswer = "OK" + Common.CR;
                if (m_port.SendCommand("AT*AGB=" + sAddress + ",0" + Common.CR, out sRsp))
                {
                    if (sRsp.IndexOf("OK") >= 0)
                        bSuccess = true;

                    Android.OS.SystemClock.Sleep(600);
                }

                if (bSuccess)
                {
                    //enable callback
                    bSuccess = false;
                    if (m_port.SendCommand(string.Format("AT*ADCP={0},{1},{2},{3}" + Common.CR, sAddress, 0, 0, 0), out sRsp))
                    {
                        if (sRsp.IndexOf("OK") >= 0)
                            bSuccess = true;

                        Android.OS.SystemClock.Sleep(600);
                    }
                    else
                    {
                        if (m_port.SendCommand(string.Format("AT*ADCP={0},{1},{2},{3}" + Common.CR, sAddress, 0, 0, 0), out sRsp))
                        {
                            if (sRsp.IndexOf("OK") >= 0)
                                bSuccess = true;

                            Android.OS.SystemClock.Sleep(600);
                        }
                    }
                }
            }
            catch
            {
                bSuccess = false;
            }
            finally
            {
                m_port.ResetTimeout();
                m_sEndAnswer = Common.CR;
            }

            return bSuccess;
        }

        private void ChangeModeNautizX8(bool AT_Mode)
        {
            // AT mode needs "///" between two silent pauses and reads no reply. Data mode sends
            // AT*ADDM, reads up to "OK" plus CR under a 10-second timeout, then waits 600 ms.
            if (AT_Mode)
            {
                Android.OS.SystemClock.Sleep(1100); // guard time over 1 second 
                m_port.SendCommand("///");
                Android.OS.SystemClock.Sleep(1100); // guard time over 1 second 
            }
            else
            {
                m_port.SetTimeoutTemporary(10);

                m_sEndAnswer = "OK" + Common.CR;
                string sRsp;
                m_port.SendCommand("AT*ADDM" + Common.CR, out sRsp);
                m_sEndAnswer = Common.CR;
                Android.OS.SystemClock.Sleep(600);
            }
        }
    }
}
