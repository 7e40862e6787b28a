/*
 * Tests the SolriTra camera code against fakes on this machine. FakeCamera runs a loopback HTTP
 * server on a background thread. It serves a Sony device description whose camera service URL
 * points back to the same server, answers JSON-RPC posts with fixed replies, and records each call
 * for the test to inspect. WifiTablet is an Activity that hands out a Wi-Fi manager that is
 * switched on and whose scan finds one camera network.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SolriTra;
using Xunit;

namespace Surveying.Tests.Camera
{
    /// <summary>A camera on this machine: its device description and its JSON-RPC camera service.</summary>
    sealed class FakeCamera : System.IDisposable
    {
        readonly HttpListener http = new HttpListener();
        public readonly string Url;
        public readonly List<string> Calls = new List<string>();

        public FakeCamera()
        {
            // Binding a TcpListener to port 0 makes the system pick a free port; the listener is
            // released at once so that HttpListener can use that port.
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            http.Prefixes.Add(Url);
            http.Start();
            // The server thread is a background thread, so a test that ends does not have to wait
            // for it.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (http.IsListening)
            {
                HttpListenerContext c;
                // Once Dispose stops the listener, the pending GetContext throws, and returning
                // here ends the thread.
                try { c = http.GetContext(); } catch (HttpListenerException) { return; }
                string body = new StreamReader(c.Request.InputStream).ReadToEnd(), reply;
                // Only /dd.xml is the device description; every other request is read as a
                // JSON-RPC call. The ActionList_URL in the description is Url + "sony", so the
                // device under test posts its camera calls back to this server.
                if (c.Request.Url.AbsolutePath == "/dd.xml")
                    reply = "<root xmlns:av=\"urn:schemas-sony-com:av\"><device><friendlyName>DSC</friendlyName><modelName>QX10</modelName>"
                          + "<manufacturer>Sony Corporation</manufacturer><UDN>uuid:1</UDN><av:X_ScalarWebAPI_DeviceInfo><av:X_ScalarWebAPI_ServiceList>"
                          + "<av:X_ScalarWebAPI_Service><av:X_ScalarWebAPI_ServiceType>camera</av:X_ScalarWebAPI_ServiceType>"
                          + "<av:X_ScalarWebAPI_ActionList_URL>" + Url + "sony</av:X_ScalarWebAPI_ActionList_URL></av:X_ScalarWebAPI_Service>"
                          + "</av:X_ScalarWebAPI_ServiceList></av:X_ScalarWebAPI_DeviceInfo></device></root>";
                else
                {
                    // The method name read from the body selects the reply below.
                    string method = new Org.Json.JSONObject(body).GetString("method");
                    // Calls is filled on the server thread, so additions are locked.
                    lock (Calls) Calls.Add(method + " " + body);
                    // getSupportedStillSize lists two 4:3 sizes and one 16:9 size, and
                    // getStillSize reports 4:3 5M. Any other method gets an error reply.
                    reply = method switch
                    {
                        "getVersions" => "{\"result\":[[\"1.0\"]],\"id\":1}",
                        "getMethodTypes" => "{\"results\":[[\"getStillSize\"],[\"setStillSize\"]],\"id\":2}",
                        "getSupportedStillSize" => "{\"result\":[[{\"aspect\":\"4:3\",\"size\":\"20M\"},{\"aspect\":\"16:9\",\"size\":\"17M\"},{\"aspect\":\"4:3\",\"size\":\"5M\"}]],\"id\":3}",
                        "getStillSize" => "{\"result\":[{\"aspect\":\"4:3\",\"size\":\"5M\"}],\"id\":4}",
                        "setStillSize" => "{\"result\":[0],\"id\":5}",
                        _ => "{\"error\":[1,\"\"],\"id\":0}"
                    };
                }
                byte[] b = Encoding.UTF8.GetBytes(reply);
                c.Response.OutputStream.Write(b, 0, b.Length);
                c.Response.Close();
            }
        }

        public void Dispose() => http.Stop();
    }

    /// <summary>A tablet whose Wi-Fi is on and whose scan finds a camera network that is not saved.</summary>
    sealed class WifiTablet : Android.App.Activity
    {
        sealed class Wifi : Android.Net.Wifi.WifiManager
        {
            public override Android.Net.Wifi.WifiState WifiState => Android.Net.Wifi.WifiState.Enabled;
            public override bool StartScan() => true;
            /// <summary>
            /// The single scanned network is the camera's SSID. The test relies on it not being a
            /// saved network.
            /// </summary>
            public override IList<Android.Net.Wifi.ScanResult> ScanResults => new List<Android.Net.Wifi.ScanResult> { new Android.Net.Wifi.ScanResult { Ssid = "DIRECT-QX10" } };
        }
        readonly Wifi wifi = new Wifi();
        /// <summary>
        /// Only the Wi-Fi service is replaced; every other name goes to the base Activity.
        /// </summary>
        public override Java.Lang.Object GetSystemService(string name) => name == WifiService ? wifi : base.GetSystemService(name);
    }

    public class CameraTests
    {
        [Fact]
        public void WifiConnect_UnsavedCameraNetworkEndsTheAttempt()
        {
            var manager = new CameraDeviceManager();
            manager.ConnectWIFI(new WifiTablet());
            // After ConnectWIFI returns, no attempt may still be running and nothing may be
            // connected.
            Assert.False(manager.WifiManager.Connecting);
            Assert.False(manager.WifiConnected);
        }

        [Fact]
        public void SonyCamera_DescriptionAndStillSizes()
        {
            using var camera = new FakeCamera();
            var device = Assert.IsType<SonyCameraDevice>(SonyCameraHelper.Fetch(camera.Url + "dd.xml"));
            Assert.Equal("QX10", device.ModelName);
            Assert.True(device.HasApiService("camera"));
            // Each size is shown as "aspect - size". The 16:9 entry is absent, so the list holds
            // only the two 4:3 sizes, in server order.
            Assert.Equal(new object[] { "4:3 - 20M", "4:3 - 5M" }, device.CameraResolution.ToArray());
            Assert.Equal("4:3 - 5M", device.GetCurrentCameraResolution());

            // Index 0 is "4:3 - 20M", so the call must send the parameters ["4:3","20M"].
            Assert.True(device.SetStillSize(0));
            Assert.Contains(camera.Calls, c => c.StartsWith("setStillSize") && c.Contains("[\"4:3\",\"20M\"]"));
            // Index 5 is past the two entries, so the call fails.
            Assert.False(device.SetStillSize(5));
        }
    }
}

