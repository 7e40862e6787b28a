// Stand-in for Rebex.Ftp (Rebex.Net.Ftp): an FTP client session (server, login, current folder) whose
// file commands go through .NET's FtpWebRequest.
using System;
using System.IO;
using System.Net;

namespace Rebex.Net
{
    public class Ftp : IDisposable
    {
        private NetworkCredential m_credential;
        private string m_folder = "/";

        /// <summary>The server connected to: its host, and its port where that is not FTP's own.</summary>
        public string ServerName { get; private set; }

        /// <summary>Takes a host name, or an ftp:// address whose host (and port) is used.</summary>
        public void Connect(string serverName)
        {
            // Only the server name is recorded here, unlike Rebex, whose Connect opens the control
            // connection; nothing reaches the server until Login or a file command builds a
            // request.
            Uri uri;
            if (Uri.TryCreate(serverName, UriKind.Absolute, out uri) && uri.Scheme == Uri.UriSchemeFtp)
            {
                ServerName = uri.Authority;
            }
            else
            {
                ServerName = serverName;
            }
            m_folder = "/";
        }

        public void Login(string userName, string password)
        {
            m_credential = new NetworkCredential(userName, password);
            Request("", WebRequestMethods.Ftp.PrintWorkingDirectory).Dispose();
        }

        public void ChangeDirectory(string remotePath)
        {
            string folder = remotePath.StartsWith("/") ? remotePath : m_folder + remotePath;
            if (!folder.EndsWith("/"))
            {
                folder += "/";
            }
            string previous = m_folder;
            m_folder = folder;
            try
            {
                Request("", WebRequestMethods.Ftp.ListDirectory).Dispose();
            }
            catch
            {
                m_folder = previous;
                throw;
            }
        }

        /// <summary>Uploads a local file under remotePath in the current folder; gives the bytes sent.</summary>
        public long PutFile(string localPath, string remotePath)
        {
            FtpWebRequest request = Create(remotePath, WebRequestMethods.Ftp.UploadFile);
            byte[] data = File.ReadAllBytes(localPath);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            ((FtpWebResponse)request.GetResponse()).Dispose();
            return data.Length;
        }

        public bool FileExists(string remotePath)
        {
            try
            {
                Request(remotePath, WebRequestMethods.Ftp.GetFileSize).Dispose();
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        public void Disconnect()
        {
            // Only the recorded server is forgotten; unlike Rebex's Disconnect, no QUIT is sent
            // and there is no open connection to close.
            ServerName = null;
        }

        public void Dispose()
        {
            Disconnect();
        }

        private FtpWebRequest Create(string name, string method)
        {
            if (ServerName == null)
            {
                throw new InvalidOperationException("Not connected.");
            }
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new UriBuilder(Uri.UriSchemeFtp + "://" + ServerName) { Path = m_folder + name }.Uri);
            request.Method = method;
            request.Credentials = m_credential;
            return request;
        }

        private FtpWebResponse Request(string name, string method)
        {
            return (FtpWebResponse)Create(name, method).GetResponse();
        }
    }
}
