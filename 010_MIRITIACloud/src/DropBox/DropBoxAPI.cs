using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Dropbox.Api;
using Dropbox.Api.Files;

namespace MIRITIA.Cloud.DropBox
{
    /// <summary>
    /// Dropbox behind static methods over one shared instance, as GDriveAPI does for Google Drive:
    /// sign-in through DropBoxAuth, then listing, download and upload in the app's folder. The
    /// access token is kept in the app's preferences, so a later start is signed in.
    /// </summary>
    public class DropBoxAPI
    {
        public const string SERVICE_NAME = "DropBox";
        private const string PREFS_NAME = "DropBoxAPI";
        private const string PREF_TOKEN = "access_token";

        private static DropBoxAPI m_DropBoxAPI = null;

        private Activity m_activity;
        private string m_appKey;
        private string m_appSecret;
        private string m_AppPath;
        private string m_accessToken = "";
        private bool m_IsAuthenticated;

        public DropBoxAPI(Activity activity, string appKey, string appSecret, string appPath)
        {
            m_activity = activity;
            m_appKey = appKey;
            m_appSecret = appSecret;
            m_AppPath = "/" + (appPath ?? "").Trim('/');
            m_accessToken = activity.GetSharedPreferences(PREFS_NAME, FileCreationMode.Private).GetString(PREF_TOKEN, "");
        }

        public static void InitDropBox(Activity activity, string appKey, string appSecret, string appPath)
        {
            m_DropBoxAPI = new DropBoxAPI(activity, appKey, appSecret, appPath);
        }

        /// <summary>
        /// True when a token is kept; the logged-in flag follows it.
        /// </summary>
        public static bool IsAvailableAccessToken()
        {
            m_DropBoxAPI.m_IsAuthenticated = m_DropBoxAPI.m_accessToken.Length > 0;
            return m_DropBoxAPI.m_IsAuthenticated;
        }

        /// <summary>
        /// Starts the sign-in screen for a result with this request code.
        /// </summary>
        public static void Connect(int requestCode)
        {
            m_DropBoxAPI.m_IsAuthenticated = false;
            new DropBoxAuth(AuthCompleted).ShowAuthUI(m_DropBoxAPI.m_activity, m_DropBoxAPI.m_appKey, requestCode);
        }

        private static void AuthCompleted(object sender, Xamarin.Auth.AuthenticatorCompletedEventArgs e)
        {
            string token;
            if (!e.Account.Properties.TryGetValue("access_token", out token) || string.IsNullOrEmpty(token))
                return;
            m_DropBoxAPI.m_accessToken = token;
            m_DropBoxAPI.m_IsAuthenticated = true;
            var editor = m_DropBoxAPI.m_activity.GetSharedPreferences(PREFS_NAME, FileCreationMode.Private).Edit();
            editor.PutString(PREF_TOKEN, token);
            editor.Commit();
        }

        public static bool IsLogged
        {
            get { return m_DropBoxAPI != null && m_DropBoxAPI.m_IsAuthenticated; }
        }

        private static DropboxClient Client()
        {
            return new DropboxClient(m_DropBoxAPI.m_accessToken);
        }

        /// <summary>
        /// The files of the app's folder whose name ends with the filter (e.g. ".xpad"); an empty
        /// filter gives every file. Empty when not signed in or on an error.
        /// </summary>
        public static async Task<List<Metadata>> GetFiles(string filter)
        {
            var files = new List<Metadata>();
            if (!IsLogged)
                return files;
            try
            {
                using (var client = Client())
                {
                    var list = await client.Files.ListFolderAsync(m_DropBoxAPI.m_AppPath);
                    foreach (var item in list.Entries)
                        if (item.IsFile && (string.IsNullOrEmpty(filter) || item.Name.EndsWith(filter, StringComparison.OrdinalIgnoreCase)))
                            files.Add(item);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("DROPBOX list", ex.Message);
            }
            return files;
        }

        /// <summary>
        /// Writes the file into the download folder under its own name.
        /// </summary>
        public static async Task<bool> DownloadFile(Metadata file, string downloadPath)
        {
            if (!IsLogged || file == null)
                return false;
            try
            {
                using (var client = Client())
                using (var response = await client.Files.DownloadAsync(file.PathDisplay))
                {
                    byte[] data = await response.GetContentAsByteArrayAsync();
                    File.WriteAllBytes(Path.Combine(downloadPath, Path.GetFileName(file.Name)), data);
                }
                return true;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("DROPBOX download", ex.Message);
                return false;
            }
        }

        public static async Task<bool> UploadFile(string localFileName)
        {
            return await DoUploadFile(localFileName, Path.GetFileName(localFileName)) != null;
        }

        /// <summary>
        /// Uploads under the remote name and gives the shared link, or "" on failure.
        /// </summary>
        public static async Task<string> UploadFileAndShare(string localFileName, string remoteFileName)
        {
            string path = await DoUploadFile(localFileName, remoteFileName);
            if (path == null)
                return "";
            try
            {
                using (var client = Client())
                    return (await client.Sharing.CreateSharedLinkWithSettingsAsync(path)).Url;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("DROPBOX share", ex.Message);
                return "";
            }
        }

        private static async Task<string> DoUploadFile(string localFileName, string remoteFileName)
        {
            if (!IsLogged)
                return null;
            try
            {
                string path = m_DropBoxAPI.m_AppPath + "/" + remoteFileName;
                using (var client = Client())
                using (var stream = File.OpenRead(localFileName))
                    await client.Files.UploadAsync(path, WriteMode.Overwrite, body: stream);
                return path;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("DROPBOX upload", ex.Message);
                return null;
            }
        }
    }
}
