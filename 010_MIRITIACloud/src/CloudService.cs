/*
 * Puts one static front over three cloud storage back ends: DropBox, GDrive and SkyDrive.
 * InitCloud stores the keys. InitCloudService then creates the single shared instance for the
 * chosen server and initializes that back end. Each later static call switches on the stored
 * server and forwards to the matching API class. Server, GetCloudServerIcon, GetCloudServerName
 * and IsLogged return fallbacks before setup, but the other calls read m_CloudService without a
 * null check, so InitCloudService must run first. The user-facing strings are loaded when the
 * instance is built, from ProcLanguageLoadStrings if it is set and from English defaults
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

using Dropbox.Api;
using Dropbox.Api.Files;

using MIRITIA;
using MIRITIA.Cloud;
using DradeVo;

namespace MIRITIA.Cloud
{
  public class CloudService
  {
    // The positions of the servers in AvailableCloudServer's list.
    public const int DropboxIndex = 0, GoogleDriveIndex = 1, MicrosoftOneDriveIndex = 2;

    /// <summary>
    /// The one instance read by every static member; each InitCloudService call with a listed
    /// server replaces it, and any other value leaves the previous one in place.
    /// </summary>
    private static CloudService   m_CloudService;

    private CloudServerType       m_Server;
    private Activity              m_activity;

    // DropBox
    static string _dropbox_key;
    static string _dropbox_secret;

    // GDrive
    static string _gdrive_key;

    // SkyDrive
    static string _skydrive_key;

    private string               m_consumerKey;
    private string               m_consumerSecret;
    private string               m_appFolder;
    /// <summary>
    /// Message table read by position: Connect uses entry 0 as the title and entry 1 as the warning
    /// text.
    /// </summary>
    private string[]             m_strList;

    /// <summary>
    /// Must be assigned before InitCloudService to take effect, because the strings are read only
    /// once, in the constructor; the array it returns should hold at least entries 0 and 1.
    /// </summary>
    public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;


    /// <summary>
    /// Only stores the keys; InitCloudService reads them, so this has to be called before it or the
    /// back ends receive null keys.
    /// </summary>
    public static void InitCloud(string dropbox_key, string dropbox_secret, string gdrive_key, string skydrive_key)
    {
      _dropbox_key = dropbox_key;
      _dropbox_secret = dropbox_secret;
      _gdrive_key = gdrive_key;
      _skydrive_key = skydrive_key;
    }

    /// <summary>
    /// Builds the instance before initializing the back end. Only DropBox gets a secret; the other
    /// two get an empty one. OnAuthComplete is passed only to GDrive.
    /// </summary>
    public static void InitCloudService(CloudServerType server, Activity activity, string appFolder, EventHandler_AuthComplete OnAuthComplete = null)
    {
      switch (server)
      {
        case CloudServerType.DropBox:
          m_CloudService = new CloudService(server, activity, _dropbox_key, _dropbox_secret, appFolder);
          DropBox.DropBoxAPI.InitDropBox(activity, _dropbox_key, _dropbox_secret, appFolder);
          break;

        case CloudServerType.GDrive:
          m_CloudService = new CloudService(server, activity, _gdrive_key, "", appFolder);
          GDrive.GDriveAPI.InitGDrive(activity, _gdrive_key, appFolder, OnAuthComplete);
          break;

        case CloudServerType.SkyDrive:
          m_CloudService = new CloudService(server, activity, _skydrive_key, "", appFolder);
          SkyDrive.SkyDriveAPI.InitSkyDrive(activity, _skydrive_key, appFolder);
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// Calls SetStrings first, so the strings source is fixed at construction time. The remaining
    /// assignments only store the arguments.
    /// </summary>
    public CloudService(CloudServerType server, Activity activity, string consumerKey, string consumerSecret, string appFolder) 
    {
      this.SetStrings();

      this.m_Server         = server;
      this.m_activity       = activity;
      this.m_consumerKey    = consumerKey;
      this.m_consumerSecret = consumerSecret;
      this.m_appFolder      = appFolder;
    }

    /// <summary>
    /// When no delegate is set, fills 14 default English strings. Entries 0 and 1 serve the offline
    /// warning; the rest are dialog and progress texts for job download.
    /// </summary>
    private void SetStrings()
    {
      if (ProcLanguageLoadStrings != null) 
        m_strList = ProcLanguageLoadStrings();
      else 
      {
        m_strList = new string[14];
        m_strList[0] = "Cloud Service";
        m_strList[1] = "Internet connection is not available.";
        m_strList[2] = "Cloud Jobs";
        m_strList[3] = "Cloud server";
        m_strList[4] = "The selected job will download to your device.";
        m_strList[5] = "File already exists.";
        m_strList[6] = "Overwrite";
        m_strList[7] = "Rename";
        m_strList[8] = "Job name";
        m_strList[9] = "Cancel";
        m_strList[10] = "Updating data in progress...";
        m_strList[11] = "Download file in progress...";
        m_strList[12] = "Error in the download.";
        m_strList[13] = "Download file complete.";
      }
    }

    /// <summary>
    /// Returns a new list with newly loaded drawables on every call; the order DropBox, Google
    /// Drive, OneDrive matches DropboxIndex, GoogleDriveIndex and MicrosoftOneDriveIndex.
    /// </summary>
    public static List<CloudServer> AvailableCloudServer()
    {
      List<CloudServer> m_listCloudServers = new List<CloudServer>();

      m_listCloudServers.Add(new CloudServer(CloudServerType.DropBox, Application.Context.Resources.GetDrawable(Resource.Drawable.ic_dropbox), "DropBox"));
      m_listCloudServers.Add(new CloudServer(CloudServerType.GDrive, Application.Context.Resources.GetDrawable(Resource.Drawable.ic_gdrive), "Google Drive"));
      m_listCloudServers.Add(new CloudServer(CloudServerType.SkyDrive, Application.Context.Resources.GetDrawable(Resource.Drawable.ic_skydrive), "OneDrive"));

      return m_listCloudServers;
    }
    
    /// <summary>
    /// Asks the current back end; for a server outside the three cases it stays false.
    /// </summary>
    public static bool IsAvailableAccessToken()
    {
      bool isAvailableAccessToken = false;

      switch (m_CloudService.m_Server)
      {
        case CloudServerType.DropBox:
          isAvailableAccessToken = MIRITIA.Cloud.DropBox.DropBoxAPI.IsAvailableAccessToken();
          break;

        case CloudServerType.SkyDrive:
          isAvailableAccessToken = MIRITIA.Cloud.SkyDrive.SkyDriveAPI.IsAvailableAccessToken();
          break;

        case CloudServerType.GDrive:
          isAvailableAccessToken = MIRITIA.Cloud.GDrive.GDriveAPI.IsAvailableAccessToken();
          break;
      }

      return isAvailableAccessToken;
    }

    /// <summary>
    /// When Core.Utils.CheckInternet reports no connection, no back end is contacted and a warning
    /// dialog is shown instead. requestCode is passed unchanged to the back end's Connect.
    /// </summary>
    public static void Connect(int requestCode)
    {
      if (Core.Utils.CheckInternet(m_CloudService.m_activity))
      {
        switch (m_CloudService.m_Server)
        {
          case CloudServerType.DropBox:
            DropBox.DropBoxAPI.Connect(requestCode);
            break;

          case CloudServerType.SkyDrive:
            SkyDrive.SkyDriveAPI.Connect(requestCode);
            break;

          case CloudServerType.GDrive:
            GDrive.GDriveAPI.Connect(requestCode);
            break;
        }
      }
      else
        Messages.MessageWarningOK(m_CloudService.m_activity, m_CloudService.m_strList[0], m_CloudService.m_strList[1]);
    }

    /// <summary>
    /// Collects back-end-specific items into one List&lt;object&gt;: SkyDrive_FolderContentData,
    /// GDriveFile or Dropbox Metadata. Callers must cast them according to Server. Only the DropBox
    /// branch awaits; the other two run synchronously. An unlisted server yields an empty list.
    /// </summary>
    public static async Task<List<object>> GetFiles(string filter)
    {
      List<object> listFileNames = new List<object>();

      switch (m_CloudService.m_Server)
      {
        case CloudServerType.SkyDrive:
          List<SkyDrive.SkyDrive_FolderContentData> listFiles = SkyDrive.SkyDriveAPI.GetFiles(filter);

          for (int i = 0; i < listFiles.Count; i++)
            listFileNames.Add(listFiles[i]);

          break;

        case CloudServerType.GDrive:
          bool error = false;
          List<GDrive.GDriveFile> gdfiles = GDrive.GDriveAPI.GetListFiles(filter, out error);

          for (int i = 0; i < gdfiles.Count; i++)
            listFileNames.Add(gdfiles[i]);
          break;

        case CloudServerType.DropBox:
          List<Dropbox.Api.Files.Metadata> m_listFiles = await DropBox.DropBoxAPI.GetFiles(filter);

          for (int i = 0; i < m_listFiles.Count; i++)
            listFileNames.Add(m_listFiles[i]);
          break;
      }

      return listFileNames;
    }

    /// <summary>
    /// The DropBox upload task is waited on through Result, so this call blocks the calling thread
    /// until it finishes; an unlisted server returns false.
    /// </summary>
    public static bool UploadFile(string fileName)
    {
      switch (m_CloudService.m_Server)
      {
        case CloudServerType.DropBox:
          return DropBox.DropBoxAPI.UploadFile(fileName).Result;

        case CloudServerType.GDrive:
          return GDrive.GDriveAPI.UploadFile(fileName);

        case CloudServerType.SkyDrive:
          return SkyDrive.SkyDriveAPI.UploadFile(fileName);
      }
      return false;
    }

    /// <summary>
    /// sharedLink starts empty so it is always assigned. For DropBox, success means a non-empty
    /// link was returned; GDrive and SkyDrive report success and fill the link themselves.
    /// </summary>
    public static bool UploadFileAndShare(string localFileName, string remoteFileName, out string sharedLink)
    {
      sharedLink = "";

      switch (m_CloudService.m_Server)
      {
        case CloudServerType.DropBox:
          sharedLink = DropBox.DropBoxAPI.UploadFileAndShare(localFileName, remoteFileName).Result;
          return sharedLink.Length > 0;

        case CloudServerType.GDrive:
          return GDrive.GDriveAPI.UploadFileAndShare(localFileName, remoteFileName, out sharedLink);

        case CloudServerType.SkyDrive:
          return SkyDrive.SkyDriveAPI.UploadFileAndShare(localFileName, remoteFileName, out sharedLink);
      }
      return false;
    }


    /// <summary>
    /// file should be an item from GetFiles for the same server; the as casts give null for any
    /// other type. Only DropBox and SkyDrive have a branch here.
    /// </summary>
    public static void DownloadFile(object file, string downloadPath)
    {
      switch (m_CloudService.m_Server)
      {
        case CloudServerType.DropBox:
          DropBox.DropBoxAPI.DownloadFile(file as Metadata, downloadPath);
          break;

        case CloudServerType.SkyDrive:
          SkyDrive.SkyDriveAPI.DownloadFile(file as SkyDrive.SkyDrive_FolderContentData, downloadPath);
          break;
      }
    }

    /// <summary>
    /// Returns None until InitCloudService has created the instance.
    /// </summary>
    public static CloudServerType Server
    {
      get
      {
        if (m_CloudService != null)
          return m_CloudService.m_Server;
        else
          return CloudServerType.None;
      }
    }

    /// <summary>
    /// Loads a fresh drawable on each read; returns null before setup or for an unlisted server.
    /// </summary>
    public static Drawable GetCloudServerIcon
    {
      get
      {
        if (m_CloudService != null)
        {
          switch (m_CloudService.m_Server)
          {
            case CloudServerType.DropBox:
              return Application.Context.Resources.GetDrawable(Resource.Drawable.ic_dropbox);

            case CloudServerType.SkyDrive:
              return Application.Context.Resources.GetDrawable(Resource.Drawable.ic_skydrive);

            case CloudServerType.GDrive:
              return Application.Context.Resources.GetDrawable(Resource.Drawable.ic_gdrive);

            default:
              return null;
          }
        }
        else
          return null;
      }
    }

    /// <summary>
    /// Exact, case-sensitive match on the titles used in AvailableCloudServer, so "OneDrive" maps
    /// to SkyDrive; any other text gives None, and a null name throws on Equals.
    /// </summary>
    public static CloudServerType GetCloudServerType(string serverName)
    {
      if (serverName.Equals("DropBox"))
        return CloudServerType.DropBox;
      else if (serverName.Equals("OneDrive"))
        return CloudServerType.SkyDrive;
      else if (serverName.Equals("Google Drive"))
        return CloudServerType.GDrive;
      else return CloudServerType.None;
    }

    /// <summary>
    /// Returns the same titles that GetCloudServerType accepts, so a name read here converts back
    /// to the same server type.
    /// </summary>
    public static string GetCloudServerName
    {
      get
      {
        if (m_CloudService != null)
        {
          switch (m_CloudService.m_Server)
          {
            case CloudServerType.DropBox:
              return "DropBox";

            case CloudServerType.SkyDrive:
              return "OneDrive";

            case CloudServerType.GDrive:
              return "Google Drive";

            default:
              return "";
          }
        }
        else
          return "";
      }
    }

    /// <summary>
    /// Returns false before setup or for an unlisted server; otherwise the current back end
    /// decides.
    /// </summary>
    public static bool IsLogged
    {
      get
      {
        if (m_CloudService != null)
        {
          switch (m_CloudService.m_Server)
          {
            case CloudServerType.DropBox:
              return DropBox.DropBoxAPI.IsLogged;

            case CloudServerType.SkyDrive:
              return SkyDrive.SkyDriveAPI.IsLogged;

            case CloudServerType.GDrive:
              return GDrive.GDriveAPI.IsLogged;

            default:
              return false;
          }
        }
        else
          return false;
      }
    }

    /// <summary>
    /// Reads the shared instance without a null check, so it throws if read before
    /// InitCloudService.
    /// </summary>
    public static string[] strList
    {
      get { return m_CloudService.m_strList; }
    }
  }
  //-------------------------------------------------------------------------------------------------------------------------------------------
  public abstract class CloudProvider
  {
    public CloudProvider()
    {
    }
  }
}
