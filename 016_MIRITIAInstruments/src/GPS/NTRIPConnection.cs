/*
 * Streams RTK corrections from an NTRIP caster over TCP and reads the caster's source table.
 * StartReceiveCorrections stops any earlier session, connects on the calling thread through Open,
 * Request and Connect, then starts a background ReadLoop that passes each chunk to OnCorrections,
 * writes a fresh GGA from OnRequestGGA, and reconnects after a drop when asked. m_client, m_stream
 * and the two volatile flags are shared by the caller and that thread, and CloseSocket clears
 * them. DownloadMountpoints uses its own connection and touches none of this state.
 * SetConnectionParameters should come first, since Open reads host and port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MIRITIA.Instruments.GPS
{
    /// <summary>
    /// Each call gets an array of its own holding only the bytes received.
    /// </summary>
    public delegate void TEventOnCorrections(byte[] data);
    /// <summary>
    /// A null or empty result sends no GGA; trailing CR and LF are trimmed and a single CRLF is
    /// added.
    /// </summary>
    public delegate string TEventOnRequestGGA();
    public delegate void TEventOnReconnecting();

    /// <summary>
    /// NTRIP client (version 1, over TCP): asks the caster for a mountpoint's correction stream and
    /// hands each chunk received to OnCorrections; sends the rover's GGA with the request and then
    /// every GGA_INTERVAL from OnRequestGGA, as network (VRS) solutions need it. Also reads the
    /// caster's source table into mountpoints.
    /// </summary>
    public class NTRIPConnection : IDisposable
    {
        private const string USER_AGENT = "NTRIP MIRITIA/1.0";
        /// <summary>
        /// In milliseconds: the connect wait, the read timeout during the handshake, and the join
        /// wait in StopReceiveCorrections.
        /// </summary>
        private const int CONNECT_TIMEOUT = 10000;
        private const int GGA_INTERVAL = 10000;
        private const int RECONNECT_DELAY = 3000;

        public event TEventOnCorrections OnCorrections;
        public event TEventOnRequestGGA OnRequestGGA;
        public event TEventOnReconnecting OnReconnecting;

        private string m_sHost = "";
        private int m_iPort = 2101;
        private string m_sUser = "";
        private string m_sPassword = "";

        private TcpClient m_client;
        private Stream m_stream;
        private Thread m_thread;
        /// <summary>
        /// Volatile because the caller sets these flags while the reader thread reads them.
        /// </summary>
        private volatile bool m_bRunning;
        private volatile bool m_bConnected;

        public NTRIPConnection()
        {
        }

        /// <summary>The port is given as text, as the profile keeps it; an empty or bad one keeps 2101.</summary>
        public void SetConnectionParameters(string sHost, string sPort, string sUser, string sPassword)
        {
            m_sHost = sHost ?? "";
            int iPort;
            // A text such as "abc", "0" or "-5" leaves the port as it was, which is 2101 only if
            // no earlier call changed it.
            if (int.TryParse(sPort, out iPort) && iPort > 0)
                m_iPort = iPort;
            m_sUser = sUser ?? "";
            m_sPassword = sPassword ?? "";
        }

        /// <summary>True while the stream of corrections is open.</summary>
        public bool ReceiveingCorrections
        {
            // False during a reconnect gap too, because ReadLoop clears m_bConnected when the
            // stream drops.
            get { return m_bRunning && m_bConnected; }
        }

        /// <summary>
        /// Connects and asks for the mountpoint's stream; true when the caster accepts. The stream is
        /// then read on a thread, pausing iReadDelay ms between reads, until StopReceiveCorrections.
        /// With bAutoReconnect a lost stream is asked for again (OnReconnecting tells of it).
        /// </summary>
        public bool StartReceiveCorrections(string sMountpoint, string sGGA, bool bAutoReconnect, int iReadDelay)
        {
            // The old thread and socket would otherwise share m_stream with the new session.
            StopReceiveCorrections();
            byte[] first;
            // Runs on the calling thread, so this call can block for the connect timeout plus the
            // header reads.
            if (!Connect("/" + sMountpoint, sGGA, out first))
                return false;
            m_bRunning = true;
            // Bytes that came with the header go to the thread so they are delivered before any
            // later read.
            m_thread = new Thread(() => ReadLoop(sMountpoint, first, bAutoReconnect, iReadDelay)) { IsBackground = true };
            m_thread.Start();
            return true;
        }

        public void StopReceiveCorrections()
        {
            // The flag is cleared before the socket closes, so the Read that the close interrupts
            // ends the loop rather than starting a reconnect.
            m_bRunning = false;
            CloseSocket();
            // No join when an event handler on the reader thread calls this, since a thread
            // waiting on itself would only sit out the timeout.
            if (m_thread != null && m_thread != Thread.CurrentThread)
                m_thread.Join(CONNECT_TIMEOUT);
            m_thread = null;
        }

        /// <summary>Fills the list with the caster's mountpoints (the STR lines of its source table).</summary>
        public bool DownloadMountpoints(List<Mountpoint> lstMountpoints)
        {
            try
            {
                using (TcpClient client = Open())
                using (NetworkStream stream = client.GetStream())
                {
                    byte[] request = Encoding.ASCII.GetBytes(Request("/", null));
                    stream.Write(request, 0, request.Length);
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string sLine = reader.ReadLine();
                    // A mountpoint reply ("ICY 200 OK") or a refusal does not start with
                    // "SOURCETABLE 200" and gives false.
                    if (sLine == null || !sLine.StartsWith("SOURCETABLE 200"))
                        return false;
                    while ((sLine = reader.ReadLine()) != null && !sLine.StartsWith("ENDSOURCETABLE"))
                    {
                        string[] vFields = sLine.Split(';');
                        // CAS and NET lines and STR lines with fewer than 13 fields are skipped;
                        // fields 1, 3, 5, 6 and 12 are taken by position.
                        if (vFields[0] != "STR" || vFields.Length < 13)
                            continue;
                        Mountpoint mp = new Mountpoint();
                        mp.Name = vFields[1];
                        mp.DataFormat = vFields[3];
                        mp.Carrier = vFields[5];
                        mp.NavSystem = vFields[6];
                        mp.Solution = vFields[12];
                        lstMountpoints.Add(mp);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                // Mountpoints added before an error stay in the caller's list.
                return false;
            }
        }

        public void Dispose()
        {
            StopReceiveCorrections();
        }

        private TcpClient Open()
        {
            TcpClient client = new TcpClient();
            // The timeout surfaces as an IOException, which both callers catch and turn into
            // false.
            if (!client.ConnectAsync(m_sHost, m_iPort).Wait(CONNECT_TIMEOUT))
            {
                client.Close();
                throw new IOException("NTRIP caster not reached");
            }
            // Limits the handshake reads; Connect sets it back to 0 once the stream is accepted.
            client.ReceiveTimeout = CONNECT_TIMEOUT;
            return client;
        }

        private string Request(string sPath, string sGGA)
        {
            string s = "GET " + sPath + " HTTP/1.0\r\n" +
                "User-Agent: " + USER_AGENT + "\r\n" +
                "Accept: */*\r\n";
            // Basic authentication is sent only with a user name; user "u" and password "p" encode
            // the text "u:p".
            if (m_sUser.Length > 0)
                s += "Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(m_sUser + ":" + m_sPassword)) + "\r\n";
            s += "\r\n";
            // The GGA goes after the blank line that ends the request header.
            if (!string.IsNullOrEmpty(sGGA))
                s += sGGA.TrimEnd('\r', '\n') + "\r\n";
            return s;
        }

        /// <summary>
        /// Sends the request and reads the caster's answer; on "ICY 200 OK" (or HTTP 200) the bytes
        /// that came after the answer's header are the first corrections.
        /// </summary>
        private bool Connect(string sPath, string sGGA, out byte[] first)
        {
            first = new byte[0];
            try
            {
                m_client = Open();
                m_stream = m_client.GetStream();
                byte[] request = Encoding.ASCII.GetBytes(Request(sPath, sGGA));
                m_stream.Write(request, 0, request.Length);

                // Reads are gathered until HeaderEnd finds the header's end; the last read may
                // already hold corrections.
                MemoryStream header = new MemoryStream();
                byte[] buffer = new byte[1024];
                int iEnd = -1;
                while (iEnd < 0)
                {
                    int n = m_stream.Read(buffer, 0, buffer.Length);
                    // If the caster closes before a whole header, iEnd stays -1 and the answer is
                    // refused.
                    if (n <= 0)
                        break;
                    header.Write(buffer, 0, n);
                    iEnd = HeaderEnd(header.ToArray());
                }
                byte[] answer = header.ToArray();
                // For "HTTP/1.1 200 OK", Substring(8) gives " 200 OK", which passes once trimmed.
                string sStatus = Encoding.ASCII.GetString(answer, 0, Math.Min(answer.Length, 64));
                if (iEnd < 0 || !(sStatus.StartsWith("ICY 200") || (sStatus.StartsWith("HTTP/1.") && sStatus.Substring(8).TrimStart().StartsWith("200"))))
                {
                    CloseSocket();
                    return false;
                }
                // With a 30-byte answer and iEnd 12, first holds bytes 12 to 29, which is 18
                // bytes.
                first = new byte[answer.Length - iEnd];
                Array.Copy(answer, iEnd, first, 0, first.Length);
                // No read timeout while streaming, so a quiet caster is not taken for a dropped
                // link.
                m_client.ReceiveTimeout = 0;
                m_bConnected = true;
                return true;
            }
            catch (Exception)
            {
                CloseSocket();
                return false;
            }
        }

        /// <summary>Index after the header: after "ICY 200 OK\r\n" (whose header has one line), or after the blank line of an HTTP header.</summary>
        private static int HeaderEnd(byte[] data)
        {
            string s = Encoding.ASCII.GetString(data);
            if (s.StartsWith("ICY"))
            {
                // For "ICY 200 OK\r\n\r\n" i is 10 and the next CRLF sits at 12, giving 14;
                // without the blank line the result is 12.
                int i = s.IndexOf("\r\n");
                if (i < 0)
                    return -1;
                // Some casters follow the status line with a blank line.
                return s.IndexOf("\r\n", i + 2) == i + 2 ? i + 4 : i + 2;
            }
            // An HTTP header ends at its first empty line; the 4 skips the CRLFCRLF.
            int j = s.IndexOf("\r\n\r\n");
            return j < 0 ? -1 : j + 4;
        }

        private void ReadLoop(string sMountpoint, byte[] first, bool bAutoReconnect, int iReadDelay)
        {
            // The corrections that came with the header are delivered on the reader thread before
            // the first read.
            if (first.Length > 0 && OnCorrections != null)
                OnCorrections(first);
            byte[] buffer = new byte[4096];
            // The timer starts now because the request already carried a GGA.
            DateTime dtLastGGA = DateTime.Now;
            while (m_bRunning)
            {
                int n = 0;
                try
                {
                    n = m_stream.Read(buffer, 0, buffer.Length);
                }
                catch (Exception)
                {
                    n = 0;
                }
                // After StopReceiveCorrections, the failed read comes from the close, so the loop
                // ends without reconnecting.
                if (!m_bRunning)
                    break;
                if (n <= 0)
                {
                    // The caster closed the stream or the link dropped.
                    m_bConnected = false;
                    CloseSocket();
                    if (!bAutoReconnect)
                        break;
                    if (OnReconnecting != null)
                        OnReconnecting();
                    byte[] again = new byte[0];
                    // Each retry takes a fresh GGA and waits RECONNECT_DELAY after a failure; a
                    // stop during the retries ends them and then the outer loop.
                    while (m_bRunning && !Connect("/" + sMountpoint, OnRequestGGA != null ? OnRequestGGA() : null, out again))
                        Thread.Sleep(RECONNECT_DELAY);
                    if (again.Length > 0 && OnCorrections != null)
                        OnCorrections(again);
                    continue;
                }
                byte[] data = new byte[n];
                Array.Copy(buffer, data, n);
                if (OnCorrections != null)
                    OnCorrections(data);

                // A GGA is sent only after a chunk arrives, so a silent caster gets none.
                if (OnRequestGGA != null && (DateTime.Now - dtLastGGA).TotalMilliseconds >= GGA_INTERVAL)
                {
                    dtLastGGA = DateTime.Now;
                    string sGGA = OnRequestGGA();
                    if (!string.IsNullOrEmpty(sGGA))
                    {
                        try
                        {
                            byte[] gga = Encoding.ASCII.GetBytes(sGGA.TrimEnd('\r', '\n') + "\r\n");
                            // Write errors are ignored; a broken link shows up at the next Read.
                            m_stream.Write(gga, 0, gga.Length);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // A longer delay lets more bytes gather per read, up to the 4096-byte buffer.
                if (iReadDelay > 0)
                    Thread.Sleep(iReadDelay);
            }
            // Reached after a stop, or after a drop when there is no auto reconnect.
            m_bConnected = false;
        }

        private void CloseSocket()
        {
            // Errors while closing are ignored, and both fields are nulled so the next Connect
            // starts fresh.
            m_bConnected = false;
            try
            {
                if (m_stream != null)
                    m_stream.Close();
                if (m_client != null)
                    m_client.Close();
            }
            catch (Exception)
            {
            }
            m_stream = null;
            m_client = null;
        }
    }
}
