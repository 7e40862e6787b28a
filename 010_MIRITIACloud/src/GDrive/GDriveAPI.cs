/*
 * Wraps the Google Drive v2 REST API for an Android app behind one static GDriveAPI instance.
 * InitGDrive creates that instance, Connect starts an OAuth2 login, and AuthCompleted stores the
 * tokens and then finds or creates an app folder. Listing, existence checks and uploads are scoped
 * to that folder's ID. Every request is a blocking HTTP call that puts the access token in the
 * query string, made through Java's HttpURLConnection or .NET's HttpWebRequest, and JSON replies
 * are mapped onto GDriveFileList and GDriveFile with Newtonsoft. InitGDrive must run first, and
 * most file calls also need a completed login and a non-empty folder ID.
 */
using System;
using System.Net;
using System.Collections.Generic;

using System.IO;

using Android.App;
using Android.OS;
using Android.Views;

using Java.Net;
using Java.IO;

using Android.Content;

using Newtonsoft.Json;

namespace MIRITIA.Cloud.GDrive
{
    /// <summary>
    /// Target for Drive list replies; Newtonsoft matches JSON property names case-insensitively by
    /// default, so the reply's "items" array fills Items.
    /// </summary>
    public class GDriveFileList
    {
        public List<GDriveFile> Items { get; set; }
    }

    /// <summary>
    /// Subset of a Drive v2 file resource: only these four properties are read from the JSON and
    /// the rest are ignored.
    /// </summary>
    public class GDriveFile
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string MimeType { get; set; }
        /// <summary>
        /// Used by DownloadFile, which appends "&amp;access_token=...", so this URL must already
        /// carry a query string.
        /// </summary>
        public string DownloadUrl { get; set; }
    }

    public class GDriveAPI
    {
        public const string SERVICE_NAME = "Google Drive";

        /// <summary>
        /// Prefix for all metadata calls; the content PUT in DoUploadFile and GetSharedLink build
        /// their own full URLs instead.
        /// </summary>
        protected const string BaseURI = "https://www.googleapis.com/drive/v2/";

        private string m_accessToken;
        private string m_refreshToken;
        private bool m_IsAuthenticated;

        /// <summary>
        /// Set from the login result in AuthCompleted; the tokens are copied out of its Properties.
        /// </summary>
        private Xamarin.Auth.Account m_account;
        /// <summary>
        /// Kept so the login UI and the Auth property can reach the authenticator; Connect replaces
        /// it on every call.
        /// </summary>
        internal Xamarin.Auth.OAuth2Authenticator m_auth;

        // Args for authentication
        private string m_clientID;
        /// <summary>
        /// Used to launch the login UI, show error toasts and open the shared preferences.
        /// </summary>
        private Activity m_activity;

        // Args for app file path
        private string m_AppPath;
        /// <summary>
        /// Drive ID of the app folder, empty until CreateAppFolder resolves it; GetListFiles,
        /// FileExists and the upload parent all depend on it being non-empty.
        /// </summary>
        private string m_AppPathID;
        /// <summary>
        /// Invoked after a successful login, once the app folder lookup has run.
        /// </summary>
        private EventHandler_AuthComplete m_authComplete;

        // Data per collegamento
        public static string[] DataSchemes = new string[3]{ "", "", "" };

        /// <summary>
        /// The single shared instance all static members work on; it stays null until InitGDrive,
        /// so most static calls throw before then.
        /// </summary>
        private static GDriveAPI m_GDriveAPI = null;

        /// <summary>
        /// Inizializza la classe con le credenziali del servizio Google Drive e il path dell'applicazione.
        /// </summary>
        /// <param name="activity">Activity in esecuzione</param>
        /// <param name="clientID">ClientID dell'applicazione (generata sulla google developer console)</param>
        /// <param name="appPath">Path dell'applicazione da utilizzare (se passato '" ", non lo usa)</param>
        public static void InitGDrive(Activity activity, string clientID, string appPath, EventHandler_AuthComplete authComplete)
        {
            // Questo per lasciar eseguire i metodi in SynchonousNetworkCalls in un task a parte 
            // senza doverli rendere asincroni
            StrictMode.ThreadPolicy policy = new StrictMode.ThreadPolicy.Builder().PermitAll().Build();
            // Permitting everything on the calling thread's policy lets the blocking network calls
            // below run without Android's StrictMode stopping them.
            StrictMode.SetThreadPolicy(policy);

            // Replaces any earlier instance, so tokens and the folder ID from a previous login are
            // dropped.
            m_GDriveAPI = new GDriveAPI(activity, clientID, appPath);
            m_GDriveAPI.m_authComplete = authComplete;
        }

        /// <summary>
        /// Starts logged out with empty, never null, strings, because the other members test these
        /// fields with Length.
        /// </summary>
        public GDriveAPI(Activity activity, string clientID, string appPath)
        {
            m_IsAuthenticated = false;

            m_activity = activity;
            m_clientID = clientID;
            m_accessToken = "";
            m_refreshToken = "";
            m_AppPath = appPath;
            m_AppPathID = "";
        }

        /// <summary>
        /// True only when the access token, the refresh token and the app folder ID are all
        /// non-empty; the result also overwrites the logged-in flag. For example, with both tokens
        /// set but no folder ID, this returns false and IsLogged becomes false.
        /// </summary>
        public static bool IsAvailableAccessToken()
        {
            bool retVal = (m_GDriveAPI.m_accessToken.Length > 0 && m_GDriveAPI.m_refreshToken.Length > 0 && m_GDriveAPI.m_AppPathID.Length > 0);
            m_GDriveAPI.m_IsAuthenticated = retVal;
            return retVal;
        }

        /// <summary>
        /// Builds a fresh OAuth2 authenticator that uses the native UI and no client secret,
        /// subscribes AuthCompleted, and starts the login activity with the caller's requestCode.
        /// The logged-in flag is cleared first, so IsLogged stays false until the login completes.
        /// </summary>
        public static void Connect(int requestCode)
        {
            m_GDriveAPI.m_IsAuthenticated = false;

            try
            {
                // Oauth 2:
                m_GDriveAPI.m_auth = new Xamarin.Auth.OAuth2Authenticator(
                                            clientId: m_GDriveAPI.m_clientID,
                                            clientSecret: null,
                                            scope: "https://www.googleapis.com/auth/drive https://www.googleapis.com/auth/drive.file",
                                            authorizeUrl: new Uri("https://accounts.google.com/o/oauth2/auth"),
                                            redirectUrl: new Uri("com.example.cloudapp:/oauth2redirect"),
                                            accessTokenUrl: new Uri("https://www.googleapis.com/oauth2/v4/token"),
                                            getUsernameAsync: null,
                                            isUsingNativeUI: true);
                // Subscribed here and removed at the end of AuthCompleted, so each Connect wires
                // exactly one handler to its own authenticator.
                m_GDriveAPI.m_auth.Completed += AuthCompleted;
                var ui = m_GDriveAPI.m_auth.GetUI(m_GDriveAPI.m_activity);
                m_GDriveAPI.m_activity.StartActivityForResult(ui, requestCode);
            }
            catch (Exception ex)
            {
                // Any failure while building or launching the login only shows this toast; the
                // flag stays false.
                Android.Widget.Toast.MakeText(m_GDriveAPI.m_activity, "Errore nel collegamento a Google Drive", Android.Widget.ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Runs when the login finishes. On success it stores the tokens, resolves the app folder,
        /// and calls the caller's callback; on failure it only leaves the flag false.
        /// </summary>
        private static void AuthCompleted(object sender, Xamarin.Auth.AuthenticatorCompletedEventArgs e)
        {
            // Gestione del completamento dell'autenticazione
            m_GDriveAPI.m_IsAuthenticated = e.IsAuthenticated;
            if (e.IsAuthenticated)
            {
                m_GDriveAPI.m_account = e.Account;
                // The indexer needs the access_token key to be present; a missing key throws here.
                m_GDriveAPI.m_accessToken = e.Account.Properties["access_token"];
                string refreshToken;
                // The refresh token is optional in the reply, so the previous value is kept when
                // it is absent or null.
                if (e.Account.Properties.TryGetValue("refresh_token", out refreshToken) && refreshToken != null)
                    m_GDriveAPI.m_refreshToken = refreshToken;
                
                // Crea il path dell'applicazione se non c'è
                CreateAppFolder(m_GDriveAPI.m_AppPath);
                
                // Without a folder ID the file calls cannot work, so the session counts as not
                // logged in even though OAuth succeeded; the callback below still fires, and
                // callers should check IsLogged.
                if (m_GDriveAPI.m_AppPathID.Length == 0)
                    m_GDriveAPI.m_IsAuthenticated = false;

                if (m_GDriveAPI.m_authComplete != null)
                    m_GDriveAPI.m_authComplete();
            }

            // Runs on both success and failure so the authenticator does not keep a reference to
            // this handler.
            m_GDriveAPI.m_auth.Completed -= AuthCompleted;
        }

        /// <summary>
        /// Sends a bodyless request and returns the reply body joined line by line with the line
        /// breaks dropped. A status other than 200 gives an empty string with error false, and only
        /// an exception sets error to true.
        /// </summary>
        private string ProcessRequest(string uri, string method, out bool error)
        {
            string retVal = string.Empty;

            try
            {
                URL url = new URL(uri);
                HttpURLConnection urlConection = (HttpURLConnection)url.OpenConnection();
                urlConection.RequestMethod = method;
                urlConection.Connect();

                // A 204 reply, such as the one a successful DELETE returns, falls outside this
                // branch and yields an empty body.
                if (urlConection.ResponseCode == HttpStatus.Ok)
                {
                    Stream inStream = urlConection.InputStream;
                    if (inStream != null)
                    {
                        BufferedReader Outputlines = new BufferedReader(new InputStreamReader(inStream));
                        string line = "";
                        var sb = new System.Text.StringBuilder();
                        while ((line = Outputlines.ReadLine()) != null)
                            sb.Append(line);
                        retVal = sb.ToString();
                    }
                    inStream.Close();
                }
                error = false;
            }
            catch (Exception ex)
            {
                error = true;
                Android.Util.Log.Debug("GDRIVE request", ex.Message);
            }

            return retVal;
        }

        /// <summary>
        /// Lists the non-trashed children of a folder, then fetches each child's full metadata with
        /// one extra request per child. When a filter is given, only files whose extension matches
        /// one of its entries are kept. It returns null when no login is active or when an
        /// exception is thrown.
        /// </summary>
        private static List<GDriveFile> DoListFiles(string idFolder, string filter, out bool error)
        {
            try
            {
                error = false;
                if (m_GDriveAPI != null && m_GDriveAPI.m_IsAuthenticated)
                {
                    string uri = BaseURI + string.Format("files/{0}/children?q=trashed=false&access_token={1}", idFolder, m_GDriveAPI.m_accessToken);
                    string response = m_GDriveAPI.ProcessRequest(uri, "GET", out error);
                    // An empty body, as on a non-200 reply, deserializes to null, and this method
                    // then returns an empty list.
                    GDriveFileList f_list = JsonConvert.DeserializeObject<GDriveFileList>(response);
                    List<GDriveFile> ret_list = new List<GDriveFile>();
                    if (f_list != null)
                    {
                        string[] filter_items = new string[0];
                        // The filter is a semicolon-separated list of extensions that include the
                        // dot, because Path.GetExtension returns ".pdf" rather than "pdf". An
                        // empty filter keeps every file.
                        if (filter.Length > 0)
                            filter_items = filter.Split(';');
                        bool ok = true;
                        for (int i = 0; i < f_list.Items.Count; i++)
                        {
                            GDriveFile f = GetFileInfo(f_list.Items[i].Id);
                            if (filter_items.Length > 0)
                            {
                                ok = false;
                                for (int j = 0; j < filter_items.Length; j++)
                                {
                                    // The check ignores case: with the filter ".txt;.PDF", a file
                                    // "report.pdf" gives ".PDF", matches the second entry and is
                                    // kept.
                                    ok = (ok || (Path.GetExtension(f.Title).ToUpper() == filter_items[j].ToUpper()));
                                }
                            }
                            if (ok)
                                ret_list.Add(f);
                        }
                    }
                    return ret_list;
                }
                else
                    return null;
            }
            catch
            {
                error = true;
                return null;
            }

        }

        /// <summary>
        /// Lists the files in the app folder; before a folder ID exists it reports an error and
        /// returns an empty list rather than null.
        /// </summary>
        public static List<GDriveFile> GetListFiles(string filter, out bool error)
        {
            if (m_GDriveAPI.m_AppPathID.Length > 0)
                return DoListFiles(m_GDriveAPI.m_AppPathID, filter, out error);
            else
            {
                error = true;
                return new List<GDriveFile>();
            }
        }

        /// <summary>
        /// Asks for every non-trashed folder anywhere in the Drive, not only at the top level, and
        /// returns the raw list, which can be null.
        /// </summary>
        public static GDriveFileList GetListFolders(out bool error)
        {
            try
            {
                error = false;
                if (m_GDriveAPI != null && m_GDriveAPI.m_IsAuthenticated)
                {
                    string uri = BaseURI + string.Format("files?q=mimeType+%3D+'application%2Fvnd.google-apps.folder'+and+trashed%3Dfalse&access_token={0}", m_GDriveAPI.m_accessToken);
                    string response = m_GDriveAPI.ProcessRequest(uri, "GET", out error);
                    GDriveFileList f_list = JsonConvert.DeserializeObject<GDriveFileList>(response);
                    return f_list;
                }
                else
                    return null;
            }
            catch
            {
                error = true;
                return null;
            }
        }

        /// <summary>
        /// Looks through the app folder's children for a title equal to fileName, ignoring case,
        /// fetching each child's metadata until one matches. Only the return value tells whether it
        /// was found: on a miss, file holds the last child that was checked, or null if there were
        /// none.
        /// </summary>
        public static bool FileExists(string fileName, out GDriveFile file, out bool error)
        {
            bool retVal = false;
            error = false;
            file = null;

            // Without an app folder ID nothing is looked up, and the result is false with no
            // error.
            if (m_GDriveAPI.m_AppPathID.Length > 0)
            {
                try
                {
                    error = false;
                    if (m_GDriveAPI != null && m_GDriveAPI.m_IsAuthenticated)
                    {
                        string uri = BaseURI + string.Format("files/{0}/children?q=trashed=false&access_token={1}", m_GDriveAPI.m_AppPathID, m_GDriveAPI.m_accessToken);
                        string response = m_GDriveAPI.ProcessRequest(uri, "GET", out error);
                        GDriveFileList f_list = JsonConvert.DeserializeObject<GDriveFileList>(response);
                        List<GDriveFile> ret_list = new List<GDriveFile>();
                        if (f_list != null)
                        {
                            for (int i = 0; i < f_list.Items.Count; i++)
                            {
                                file = GetFileInfo(f_list.Items[i].Id);
                                if (file.Title.ToUpper() == fileName.ToUpper())
                                {
                                    retVal = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    error = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Sets m_AppPathID to the first folder whose title matches folderName, ignoring case, and
        /// creates a folder when none matches. If listing fails, the ID keeps its previous value.
        /// </summary>
        private static void CreateAppFolder(string folderName)
        {
            bool error = false;
            bool exists = false;
            // Because the search covers all folders in the Drive, a folder with the same name
            // elsewhere is reused.
            GDriveFileList f_list = GetListFolders(out error);
            if (f_list != null && !error)
            {
                for (int i = 0; i < f_list.Items.Count; i++)
                {
                    if (f_list.Items[i].Title.ToUpper() == folderName.ToUpper())
                    {
                        m_GDriveAPI.m_AppPathID = f_list.Items[i].Id;
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    // A failed create returns null, so the ID stays empty and AuthCompleted then
                    // marks the session as not logged in.
                    GDriveFile f = CreateFolder(folderName);
                    if (f != null)
                        m_GDriveAPI.m_AppPathID = f.Id;
                }
            }
        }

        /// <summary>
        /// POSTs folder metadata to the files endpoint and maps the returned file resource, whose
        /// Id is what CreateAppFolder needs. Any exception, including an error status raised when
        /// the input stream is read, returns null.
        /// </summary>
        private static GDriveFile CreateFolder(string folderName)
        {
            // Crea una cartella con il nome specificato e restituisce l'ID
            try
            {
                string uri = BaseURI + string.Format("files?access_token={0}", m_GDriveAPI.m_accessToken);
                URL url = new URL(uri);
                HttpURLConnection uc = (HttpURLConnection)url.OpenConnection();
                uc.RequestMethod = "POST";
                uc.SetRequestProperty("Content-Type", "application/json;charset=UTF-8");
                uc.SetRequestProperty("Accept", "application/json");
                uc.DoOutput = true;
                uc.DoInput = true;
                // The Drive folder MIME type is what makes the service create a folder rather than
                // an empty file.
                string json = "{\"title\": \"" + folderName + "\",\"mimeType\": \"application/vnd.google-apps.folder\"}";
                DataOutputStream wr = new DataOutputStream(uc.OutputStream);
                // WriteBytes writes only the low byte of each character, so only plain ASCII names
                // arrive unchanged.
                wr.WriteBytes(json);
                wr.Flush();
                wr.Close();

                Stream inStream = uc.InputStream;
                if (inStream != null)
                {
                    BufferedReader Outputlines = new BufferedReader(new InputStreamReader(inStream));
                    string line = "";
                    var sb = new System.Text.StringBuilder();
                    while ((line = Outputlines.ReadLine()) != null)
                        sb.Append(line);
                    json = sb.ToString();
                }
                //Close the connection in StreamReader, the disconnect the connection for the Webrequest
                inStream.Close();
                uc.Disconnect();

                return JsonConvert.DeserializeObject<GDriveFile>(json);

            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Fetches one file's metadata by ID. It returns null when no login is active, when an
        /// exception is thrown, or when the reply is not 200 and the body is empty.
        /// </summary>
        public static GDriveFile GetFileInfo(string idFile)
        {
            bool error = false;
            try
            {
                if (m_GDriveAPI != null && m_GDriveAPI.m_IsAuthenticated)
                {
                    string uri = BaseURI + string.Format("files/{0}?access_token={1}", idFile, m_GDriveAPI.m_accessToken);
                    string response = m_GDriveAPI.ProcessRequest(uri, "GET", out error);
                    GDriveFile f = JsonConvert.DeserializeObject<GDriveFile>(response);
                    return f;
                }
                else
                    return null;
            }
            catch
            {
                error = true;
                return null;
            }

        }

        /// <summary>
        /// Reads the whole download into memory, then writes it to downloadPath, creating or
        /// overwriting that file. It returns true only when both the download and the write
        /// complete; any exception gives false.
        /// </summary>
        public static bool DownloadFile(GDriveFile file, string downloadPath)
        {
            bool retVal = false;
            try
            {
                Uri u = new Uri(string.Format("{0}&access_token={1}",file.DownloadUrl, m_GDriveAPI.m_accessToken));
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(u);
                webReq.Method = "GET";
                WebResponse webResp = webReq.GetResponse();
                using (Stream stream = webResp.GetResponseStream())
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        var buf10k = new byte[1024];
                        int nRead;
                        do
                        {
                            // The loop stops on the first read that returns 0; writing 0 bytes on
                            // that last pass adds nothing.
                            nRead = stream.Read(buf10k, 0, buf10k.Length);
                            memoryStream.Write(buf10k, 0, nRead);
                        } while (nRead > 0);
                        byte[] fileBytes = memoryStream.ToArray();

                        using (var sourceStream = new FileStream(downloadPath, FileMode.Create, FileAccess.ReadWrite))
                        {
                            //write the data to the local file
                            sourceStream.Write(fileBytes, 0, fileBytes.Length);
                            sourceStream.Close();
                        }
                        retVal = true;
                    }
                }
                webResp.Close();
            }
            catch
            {
                return false;
            }

            return retVal;
        }

        /// <summary>
        /// Uploads into the app folder under the local file's name, so "/sdcard/a/data.db" becomes
        /// "data.db"; the new file's ID is thrown away.
        /// </summary>
        public static bool UploadFile(string localFileName)
        {
            string remoteFileName = Path.GetFileName(localFileName);
            string s = "";
            return DoUploadFile(localFileName, remoteFileName, out s);
        }

        /// <summary>
        /// Uploads the file and then makes it readable by anyone, returning a direct download link.
        /// Each step is tried once and then retried up to three times, so there are at most four
        /// upload attempts and four sharing attempts. The result is true only when a link was
        /// produced.
        /// </summary>
        public static bool UploadFileAndShare(string localFileName, string remoteFileName, out string sharedLink)
        {
            sharedLink = "";
            string fileID = "";
            int remaining = 0;
            bool ok = DoUploadFile(localFileName, remoteFileName, out fileID);
            // Example: if the first two attempts fail and the third succeeds, remaining ends at 2
            // and the loop stops.
            while (!ok && remaining < 3)
            {
                ok = DoUploadFile(localFileName, remoteFileName, out fileID);
                remaining++;
            }
            if (ok)
            {
                sharedLink = GetSharedLink(fileID);
                remaining = 0;
                while (sharedLink.Length <= 0 && remaining < 3)
                {
                    sharedLink = GetSharedLink(fileID);
                    remaining++;
                }
                return (sharedLink.Length > 0);
            }

            return false;
        }

        /// <summary>
        /// Replaces any file with the same name in the app folder, then uploads in two requests: a
        /// POST creates the file resource with its title and parent, and a PUT to the upload
        /// endpoint with uploadType=media sends the bytes. fileID is set as soon as the resource
        /// exists, even if the PUT later fails.
        /// </summary>
        private static bool DoUploadFile(string localFileName, string remoteFileName, out string fileID)
        {
            bool retVal = false;
            fileID = "";

            try
            {
                // Controlla se il file esiste già, se si lo cancella
                bool ok = true;
                GDriveFile f;
                bool error = false;
                // If the delete fails, or the lookup reports an error, ok or error blocks the
                // upload and the method returns false without creating a duplicate.
                if (FileExists(remoteFileName, out f, out error))
                {
                    if (f != null)
                        ok = DeleteFile(f.Id);
                    else
                        ok = false;
                }

                if (ok && !error)
                {
                    //First, we need to POST the multipart upload request with some json metadata
                    string uri = BaseURI + string.Format("files?access_token={0}", m_GDriveAPI.m_accessToken);
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(uri));
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.KeepAlive = false;
                    request.Timeout = 5000;
                    request.ReadWriteTimeout = 30000;

                    // Puts the new file inside the app folder; with an empty folder ID the parent
                    // entry would be empty.
                    string parents = "\"parents\": [{\"id\": \"" + m_GDriveAPI.m_AppPathID + "\"}]";
                    string json = "{\"title\": \"" + remoteFileName + "\",\"mimeType\": \"application/octet-stream\"," + parents + " }";

                    // ASCII encoding makes the byte count equal to the character count, which
                    // ContentLength relies on here.
                    var bytes = new System.Text.ASCIIEncoding().GetBytes(json);

                    request.ContentLength = bytes.Length;

                    using (var requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bytes, 0, bytes.Length);
                        requestStream.Close();
                    }

                    var httpResponse = (HttpWebResponse)request.GetResponse();

                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        json = streamReader.ReadToEnd();//response json containing the file Id
                    }

                    f = JsonConvert.DeserializeObject<GDriveFile>(json);

                    if (f != null)
                    {
                        fileID = f.Id;

                        //Now that we got the Id of the file resource, we can PUT the file content up:
                        var fileBytes = System.IO.File.ReadAllBytes(localFileName);
                        var uploadUrl = string.Format("https://www.googleapis.com/upload/drive/v2/files/{0}?uploadType=media&access_token={1}", f.Id, m_GDriveAPI.m_accessToken);

                        request = (HttpWebRequest)WebRequest.Create(uploadUrl);
                        request.Method = "PUT";
                        request.KeepAlive = false;
                        request.Timeout = 5000;
                        request.ReadWriteTimeout = 30000;
                        request.ContentType = "mime/type";
                        request.ContentLength = fileBytes.Length;

                        using (var requestStream = request.GetRequestStream())
                        {
                            requestStream.Write(fileBytes, 0, fileBytes.Length);
                            requestStream.Close();
                        }

                        string r = ((HttpWebResponse)request.GetResponse()).StatusDescription;

                        // Success is judged from the status text, ignoring case; a 200 "OK" or a
                        // 201 "Created" counts.
                        if (r.ToLower() == "created" || r.ToLower() == "ok")
                            retVal = true;
                    }
                    httpResponse.Close();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                // Log del messaggio d'errore
                Android.Util.Log.Debug("GDRIVE", "Upload error:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds a reader permission for anyone to the file, then builds the download link from the
        /// file ID alone, without parsing the permission reply. Any failure, or an empty fileID,
        /// returns an empty string, which UploadFileAndShare treats as a reason to retry.
        /// </summary>
        private static string GetSharedLink(string fileID)
        {
            string retVal = "";

            try
            {
                if (fileID.Length > 0)
                {
                    string uri = string.Format("https://www.googleapis.com/drive/v2/files/{0}/permissions?alt=json&prettyPrint=true&access_token={1}", fileID, m_GDriveAPI.m_accessToken);

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Timeout = 5000;
                    request.ReadWriteTimeout = 30000;
                    string json = "{\"role\": \"reader\",\"type\": \"anyone\"}";
                    var bytes = new System.Text.ASCIIEncoding().GetBytes(json);

                    using (var requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bytes, 0, bytes.Length);
                    }

                    var httpResponse = (HttpWebResponse)request.GetResponse();

                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        json = streamReader.ReadToEnd();
                    }

                    retVal = "https://docs.google.com/uc?id=" + fileID + "&export=download";
                }
            }
            catch
            {
            }

            return retVal;

        }

        /// <summary>
        /// Sends the DELETE through ProcessRequest and treats an empty body with no exception as
        /// success.
        /// </summary>
        public static bool DeleteFile(string idFile)
        {
            bool error = false;
            try
            {
                string uri = BaseURI + string.Format("files/{0}?access_token={1}", idFile, m_GDriveAPI.m_accessToken);
                var request = (HttpWebRequest)WebRequest.Create(new Uri(uri));
                string response = m_GDriveAPI.ProcessRequest(uri, "DELETE", out error);
                // A successful delete returns 204 with no body, which ProcessRequest turns into an
                // empty string with error false, so this returns true.
                if (response.Length == 0 && !error)
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Safe to read before InitGDrive: it reports false instead of throwing.
        /// </summary>
        public static bool IsLogged
        {
            get
            {
                return (m_GDriveAPI != null) ? m_GDriveAPI.m_IsAuthenticated : false;
            }
        }

        /// <summary>
        /// Returns null before InitGDrive, and also before the first Connect.
        /// </summary>
        public static Xamarin.Auth.OAuth2Authenticator Auth
        {
            get
            {
                return (m_GDriveAPI != null) ? m_GDriveAPI.m_auth : null;
            }
        }

        /// <summary>
        /// Reads both tokens from the private "Cloud_Settings" preferences; keys that were never
        /// saved come back as empty strings.
        /// </summary>
        private void LoadAccessToken(out string access_token, out string refresh_token)
        {
            ISharedPreferences preferences = m_activity.GetSharedPreferences("Cloud_Settings", FileCreationMode.Private);
            access_token = preferences.GetString("GoogleDrive_Access_Token", "");
            refresh_token = preferences.GetString("GoogleDrive_Refresh_Token", "");
        }

        /// <summary>
        /// Writes the current tokens to the same keys that LoadAccessToken reads; Commit saves them
        /// synchronously.
        /// </summary>
        private void SaveAccessToken()
        {
            ISharedPreferences preferences = m_activity.GetSharedPreferences("Cloud_Settings", FileCreationMode.Private);
            ISharedPreferencesEditor editor = preferences.Edit();
            editor.PutString("GoogleDrive_Access_Token", m_GDriveAPI.m_accessToken);
            editor.PutString("GoogleDrive_Refresh_Token", m_GDriveAPI.m_refreshToken);
            editor.Commit();
        }
    }

}
