/*
 * Discovers cameras on the joined Wi-Fi network with SSDP and builds device objects from their
 * description XML. Search records the current SSID and runs DiscoverThread's body on the calling
 * thread. That body multicasts an M-SEARCH four times, then reads replies until one yields a
 * device offering a "camera" API service, a receive times out, or 10 s have passed. Fetch
 * downloads and parses the LOCATION URL of each new USN, and builds a device only when the
 * manufacturer text matches a fixed marker. Results go into Devices, which each new DiscoverThread
 * clears, and are reported through OnDeviceFound, OnDiscoverComplete and OnDiscoverError.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.OS;
using Android.Net.Wifi;

using Java.IO;
using Java.Lang;
using Java.Net;
using Java.Util;

namespace SolriTra
{
    public delegate void DeviceFound (CameraDevice device);
    /// <summary>
    /// Receives the helper's live Devices list itself, not a copy.
    /// </summary>
    public delegate void DiscoverComplete (List<CameraDevice> Devices);
    public delegate void DiscoverError ();

    public class SonyCameraHelper
    {
        public event DeviceFound OnDeviceFound = null;
        public event DiscoverComplete OnDiscoverComplete = null;
        public event DiscoverError OnDiscoverError = null;

        /// <summary>
        /// Used both as the per-receive socket timeout and as the overall window after sending. The
        /// elapsed check runs only after a receive returns, so a receive that starts near the end
        /// can extend the search by up to another 10 s.
        /// </summary>
        private const int SSDP_RECEIVE_TIMEOUT = 10000;	// unit: ms
        /// <summary>
        /// Replies longer than this are truncated when received, so a header past 1024 bytes isn't
        /// found.
        /// </summary>
        private const int PACKET_BUFFER_SIZE = 1024;
        private const int SSDP_PORT = 1900;
        /// <summary>
        /// Sent in the MX header, which lets devices spread their replies over up to one second.
        /// </summary>
        private const int SSDP_MX = 1;
        private const string SSDP_ADDR = "239.255.255.250";
        private const string SSDP_ST = "urn:schemas-sony-com:service:ScalarWebAPI:1";

        /// <summary>
        /// Set true once sending is done; the receive loop runs while it stays true and sets it
        /// false when a camera device is found or the loop ends.
        /// </summary>
        private bool m_Searching = false;
        /// <summary>
        /// Captured in Search and copied, with quotes removed, onto each device found.
        /// </summary>
        private string m_SSID = null;

        /// <summary>
        /// A Java thread subclass, but Search calls Run directly, so its body runs on Search's own
        /// thread.
        /// </summary>
        private class DiscoverThread : Java.Lang.Thread
        {
            private SonyCameraHelper m_SSDPClient;

            private string CR;
            public DiscoverThread(SonyCameraHelper SSDPClient)
            {
                // SSDP headers end in CRLF; the message ends with an extra CRLF, which forms the
                // blank line that closes the header block.
                CR = '\r' + "" + '\n';
                m_SSDPClient = SSDPClient;
                // Constructing the thread clears the shared Devices list, so each search starts
                // empty.
                m_SSDPClient.Devices.Clear ();
            }

            public override void Run()
            {
                DatagramSocket ds = null;
                DatagramPacket dp_send = null;
                DatagramPacket dp_receive = null;
                try
                {
                    string msg = "M-SEARCH * HTTP/1.1" + CR +
                        string.Format("HOST: {0}:{1}" + CR, SSDP_ADDR, SSDP_PORT) +
                        string.Format("MAN: \"ssdp:discover\"" + CR) +
                        string.Format("MX:  {0}" + CR, SSDP_MX) +
                        string.Format("ST:  {0}" + CR, SSDP_ST) + CR;
                    byte[] data = System.Text.Encoding.ASCII.GetBytes (msg);
                    ds = new DatagramSocket();
                    InetSocketAddress ia = new InetSocketAddress (SSDP_ADDR, SSDP_PORT);
                    dp_send = new DatagramPacket (data, data.Length, ia);

                    // UDP delivery isn't guaranteed, so the datagram is repeated at 100 ms gaps;
                    // duplicate replies are filtered by USN below.
                    Android.Util.Log.Debug ("SSDPClient", "search() Send Datagram packet 4 times.");
                    ds.Send (dp_send);
                    Java.Lang.Thread.Sleep (100);
                    ds.Send (dp_send);
                    Java.Lang.Thread.Sleep (100);
                    ds.Send (dp_send);
                    Java.Lang.Thread.Sleep (100);
                    ds.Send (dp_send);
                    Java.Lang.Thread.Sleep (100);
                }
                catch (InterruptedException e) {
                    // do nothing.
                }
                catch (SocketException e) {
                    // Sending errors raise OnDiscoverError, but a socket that was already created
                    // still falls through to the receive loop.
                    Android.Util.Log.Error ("SSDPClient", "search() DatagramSocket error:", e);
                    if (m_SSDPClient.OnDiscoverError != null) {
                        m_SSDPClient.OnDiscoverError ();
                    }
                }
                catch (Java.IO.IOException e) {
                    Android.Util.Log.Error ("SSDPClient", "search() IOException:", e);
                    if (m_SSDPClient.OnDiscoverError != null) {
                        m_SSDPClient.OnDiscoverError ();
                    }
                }

                // Returns only when the socket was never created; OnDiscoverComplete isn't raised
                // on that path.
                if (ds == null)
                    return;

                m_SSDPClient.m_Searching = true;

                // The 10 s window is measured from the end of sending.
                long time = (long)Java.Lang.JavaSystem.CurrentTimeMillis ();

                // USNs already handled. A device that answers each of the four searches is
                // processed once, and a reply with no USN header is processed only the first time.
                List<string> devlist = new List<string>();
                byte[] buf = new byte[PACKET_BUFFER_SIZE];
                while (m_SSDPClient.m_Searching) {
                    dp_receive = new DatagramPacket (buf, buf.Length);
                    try {
                        // Reset on every pass so that each receive waits at most 10 s.
                        ds.SoTimeout = SSDP_RECEIVE_TIMEOUT;
                        ds.Receive (dp_receive);
                        // Only the received length is decoded, since buf is reused and may hold
                        // bytes from a longer earlier packet.
                        string message = System.Text.Encoding.ASCII.GetString(dp_receive.GetData(), 0, dp_receive.Length);

                        string USN = FindParameterValue (message, "USN");
                        if (!devlist.Contains (USN)) {
                            string DDUrl = FindParameterValue (message, "LOCATION");
                            devlist.Add (USN);

                            // A reply without a LOCATION header yields no device; Fetch makes a
                            // blocking HTTP request.
                            CameraDevice device = DDUrl == null ? null : SonyCameraHelper.Fetch (DDUrl);
                            if (device != null){
                                // Clearing the flag ends the loop after this pass, so at most one
                                // device is added to Devices per search.
                                if (((SonyCameraDevice)device).HasApiService("camera")) {
                                    device.SSID = m_SSDPClient.m_SSID;
                                    // Strips the quotes that the platform puts around the SSID, so
                                    // "Cam1" becomes Cam1.
                                    device.SSID = device.SSID.Replace ("\"", "");
                                    m_SSDPClient.Devices.Add (device);
                                    m_SSDPClient.m_Searching = false;
                                }
                            }

                            if (device != null && ((SonyCameraDevice)device).HasApiService ("camera") && m_SSDPClient.OnDeviceFound != null) {
                                m_SSDPClient.OnDeviceFound (device);
                            }
                        }
                    }
                    catch (InterruptedIOException e) {
                        // A receive timeout arrives as InterruptedIOException, so 10 s of silence
                        // ends the search normally and OnDiscoverComplete still runs.
                        Android.Util.Log.Debug ("SSDPClient", "search() Timeout.");
                        break;
                    }
                    catch (Java.IO.IOException e) {
                        // Other I/O errors end discovery with OnDiscoverError alone;
                        // OnDiscoverComplete isn't raised on this path.
                        Android.Util.Log.Debug ("SSDPClient", "search() IOException.");
                        if (m_SSDPClient.OnDiscoverError != null) {
                            m_SSDPClient.OnDiscoverError ();
                        }
                        return;
                    }

                    long current = (long)Java.Lang.JavaSystem.CurrentTimeMillis();
                    if ((long)(SSDP_RECEIVE_TIMEOUT) < (current - time)) {
                        break;
                    }
                }
                m_SSDPClient.m_Searching = false;

                if (ds != null && !ds.IsClosed)
                    ds.Close();

                // Reports the shared list, which is empty when no camera answered.
                if (m_SSDPClient.OnDiscoverComplete != null) {
                    m_SSDPClient.OnDiscoverComplete (m_SSDPClient.Devices);
                }
            }

            static string FindParameterValue(string SSDPMessage, string paramName)
            {
                string paramName_New = paramName;
                if (!paramName_New.EndsWith(":")) {
                    paramName_New += ":";
                }
                int paramIndex = SSDPMessage.IndexOf(paramName_New);
                // IndexOf with a start of -1 throws, so the CRLF search runs only when the
                // parameter was found.
                int crlfIndex = paramIndex == -1 ? -1 : SSDPMessage.IndexOf("\r\n", paramIndex);
                if (paramIndex != -1 && crlfIndex != -1) {
                    paramIndex += paramName_New.Length;
                    string tmp = SSDPMessage.Substring(paramIndex, crlfIndex - paramIndex);
                    if (tmp != null) {
                        return tmp.Trim ();
                    }
                }
                return null;
            }
        }

        public SonyCameraHelper()
        {
            // Lifts StrictMode checks on the constructing thread, so the blocking network calls in
            // Search and Fetch don't trip them when that thread is the main thread.
            StrictMode.ThreadPolicy policy = new StrictMode.ThreadPolicy.Builder().PermitAll().Build();
            StrictMode.SetThreadPolicy(policy);

            m_SSID = "";

            Devices = new List<CameraDevice> ();
        }

        /// <summary>
        /// Synchronized on the instance, so concurrent Search calls on one helper run one after
        /// another. It returns true whatever the outcome, which arrives only through the events.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool Search(Android.Content.Context context)
        {
            WifiManager wifiManager = (WifiManager)context.GetSystemService (Android.Content.Context.WifiService);
            m_SSID = wifiManager.ConnectionInfo.SSID;

            DiscoverThread st = new DiscoverThread (this);
            st.Run ();

            return true;
        }

        public bool IsSearching
        {
            get { return m_Searching; }
        }

        /// <summary>
        /// Returns null when the download throws IOException or the description has no root element
        /// or no matching manufacturer. The XML loads with no resolver, so no external DTDs or
        /// entities are fetched.
        /// </summary>
        public static CameraDevice Fetch(string ddUrl){
            string desc = "";
            try {
                desc = HttpClientHelper.httpGet(ddUrl);
            }
            catch (System.IO.IOException e) {
                return null;
            }

            XmlDocument xd = new XmlDocument ();
            xd.XmlResolver = null;
            xd.LoadXml (desc);

            CameraDevice device = null;

            XmlNodeList nodes1 = xd.GetElementsByTagName("root");
            if (nodes1 != null && nodes1.Count > 0) {
                string friendlyName = "";
                string modelName = "";
                string udn = "";
                string manufacturer = "";

                XmlNodeList device_lst = xd.GetElementsByTagName("device");
                if (device_lst != null && device_lst.Count > 0) {
                    // Only the first device element in document order is read; tag names are
                    // lowercased so that their case doesn't matter.
                    XmlNode device_node = device_lst [0];
                    for (int i = 0; i < device_node.ChildNodes.Count; i++) {
                        if (device_node.ChildNodes [i].Name.ToLower() == "friendlyname") {
                            friendlyName = device_node.ChildNodes [i].InnerText;
                        } else if (device_node.ChildNodes [i].Name.ToLower() == "modelname") {
                            modelName = device_node.ChildNodes [i].InnerText;
                        } else if (device_node.ChildNodes [i].Name.ToLower() == "udn") {
                            udn = device_node.ChildNodes [i].InnerText;
                        } else if (device_node.ChildNodes [i].Name.ToLower() == "manufacturer") {
                            manufacturer = device_node.ChildNodes [i].InnerText;
                        }
                    }
                }

                // Uppercasing makes the marker match case-insensitive.
                if (manufacturer.ToUpper ().IndexOf ("SONY") >= 0) {
                    device = new SonyCameraDevice ();
                    ((SonyCameraDevice)device).DDUrl = ddUrl;
                    ((SonyCameraDevice)device).FriendlyName = friendlyName;
                    ((SonyCameraDevice)device).ModelName = modelName;
                    ((SonyCameraDevice)device).UDN = udn;
                    ((SonyCameraDevice)device).Manufacter = manufacturer;
                    device.CameraDeviceManufacter = CameraDeviceManufacter.Sony;
                }

                if (device != null) {
                    XmlNodeList iconList = xd.GetElementsByTagName("iconList");
                    if (iconList != null && iconList.Count > 0) {
                        for (int i = 0; i < iconList[0].ChildNodes.Count; i++) {
                            XmlNode icon = iconList[0].ChildNodes[i];

                            bool isPng = false;
                            for (int j = 0; j < icon.ChildNodes.Count; j++) {
                                if (icon.ChildNodes [j].Name.ToLower() == "mimetype" && icon.ChildNodes [j].InnerText == "image/png") {
                                    isPng = true;
                                }
                                if (isPng && icon.ChildNodes [j].Name.ToLower () == "url") {
                                    string iconUrl = icon.ChildNodes [j].InnerText;
                                    string postfix = ToSchemeAndHost (ddUrl);
                                    ((SonyCameraDevice)device).IconUrl = postfix + iconUrl;
                                }
                            }
                        }
                    }

                    // Tag names carry the av: prefix literally. Each service element that has both
                    // a type and an action-list URL is registered, and a "camera" type here is
                    // what the discovery loop requires.
                    XmlNodeList service_lst = xd.GetElementsByTagName("av:X_ScalarWebAPI_Service");
                    if (service_lst != null && service_lst.Count > 0) {
                        for (int i = 0; i < service_lst.Count; i++) {
                            XmlNode service_node = service_lst [i];
                            string type = "";
                            string url = "";

                            for (int j = 0; j < service_node.ChildNodes.Count; j++) {
                                if (service_node.ChildNodes [j].Name.ToLower () == "av:x_scalarwebapi_servicetype") {
                                    type = service_node.ChildNodes [j].InnerText;
                                } else if (service_node.ChildNodes [j].Name.ToLower () == "av:x_scalarwebapi_actionlist_url") {
                                    url = service_node.ChildNodes [j].InnerText;
                                }
                            }
                            if (type.Length > 0 && url.Length > 0) {
                                ((SonyCameraDevice)device).AddApiService (type, url);
                            }
                        }
                    }
                    // Runs after every service is registered, so Initialize can see the full
                    // service list.
                    device.Initialize ();
                }
            }
            return device;
        }

        /// <summary>
        /// Shared between runs and handed directly to OnDiscoverComplete; a new DiscoverThread
        /// clears it.
        /// </summary>
        public List<CameraDevice> Devices;

        static private string ToSchemeAndHost(string url) {
            int index1 = url.IndexOf("://");
            if (index1 == -1) {
                return "";
            }

            int index2 = url.IndexOf("/", index1 + 3);
            if (index2 == -1) {
                return "";
            }
            string result = url.Substring(0, index2);
            return result;
        }
        private string ToHost(string url) {
            int index1 = url.IndexOf("://");
            if (index1 == -1) {
                return "";
            }

            int index2 = url.IndexOf(":", index1 + 3);
            if (index2 == -1) {
                return "";
            }
            string result = url.Substring(index1 + 3, index2 - index1 - 3);
            return result;
        }
    }
}
