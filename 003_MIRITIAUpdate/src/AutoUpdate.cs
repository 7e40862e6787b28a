/*
 * Checks a server folder for a newer build of the app, downloads that build and its release-notes
 * page into a local folder, and hands the package to the system installer. Initialization must run
 * first, because it fixes the server and local folder paths, the language and the current version
 * that every other member reads. CheckUpdate then stores the server's version in shared static
 * state. DownloadUpdate, DownloadNews, GetNewsUrl and UpdateApkName all build file names from that
 * stored version, so they depend on an earlier successful CheckUpdate. All requests run
 * synchronously and carry a tick count as a query string, so every request URL differs.
 */
using System;
using System.IO;
using System.Net;
using Android.Util;
using Android.Content;
using Android.Webkit;
using Java.Net;
using Java.IO;
using Java.Lang;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;

namespace MIRITIA.Update
{
	/// <summary>
	/// Outcome of a version probe; only Yes makes the public checks return true, so callers treat
	/// ServerError, InternetUnavailable and No alike as no update.
	/// </summary>
	enum AutoUpdateResult {ServerError, InternetUnavailable, Yes, No}

	public class AutoUpdate
	{
		public const string LOCAL_UPDATE_FOLDER = @"Update/";		//Local 디리렉토리
		public const string FTP_UPDATE_FOLDER = @"Release/";		//FTP 디리랙토리
		private const string FILE_UPDATE_VER = @"updatever.txt";	//정보 파일 이름
		private const string FILE_MAJOR_VER = @"majorver.txt";	//정보 파일 이름
		/// <summary>
		/// The format slots are the version with dots turned into underscores and the language
		/// code; version 1.2.3 with language KO gives update_1_2_3-KO.html.
		/// </summary>
		private const string FILE_UPDATE_NEWS = @"update_{0}-{1}.html"; //HTML 파일 이름

		/// <summary>
		/// Holds the last version read from the server's version file; until CheckUpdate succeeds
		/// it stays at the default 0.0, which GetUpdateVer turns into 0_0.
		/// </summary>
		private static System.Version m_updatever = new System.Version();
		/// <summary>
		/// Holds the last version read from the major-version file by CheckNewMajorVer;
		/// UpgradeMajorVer reads it back.
		/// </summary>
		private static System.Version m_majorver = new System.Version();

		private static Android.Content.Context m_context;
		private static string m_packageName;
		private static string m_appName;
		private static string m_url_server_update;
		private static string m_updatePath;
		private static string m_language;
		private static System.Version m_currVersion;

		/// <summary>
		/// Optional supplier of the UI strings; it must be assigned before the first SetStrings
		/// call, because strList is filled only once.
		/// </summary>
		public static MIRITIA.Core.OnLanguageStringsEventHandler ProcLanguageLoadStrings = null;

		public static void Initialization(Android.Content.Context context, string packageName, string appName, 
			string url_server_update, string language, string currentVersion, string updatePath)
		{
			SetStrings();

			m_context = context;
			m_packageName = packageName;
			m_appName = appName;
			// The folder constant is appended directly, so the base URL must already end in a
			// separator to form a valid folder path; the same holds for updatePath below.
			m_url_server_update = url_server_update + FTP_UPDATE_FOLDER;
			m_language = language;
			m_updatePath = updatePath + LOCAL_UPDATE_FOLDER;
			// System.Version throws on a malformed string, so a bad currentVersion makes
			// initialisation fail here.
			m_currVersion = new System.Version(currentVersion);
		}

		/// <summary>
		/// Both activities index these strings by position: 0 news title, 1 Install label, 2
		/// progress title, 3 progress message, 4 warning title, 5 no-internet message, 6 saved-to
		/// notice. A supplied list needs at least these seven entries in this order.
		/// </summary>
		public static string[] strList = null;

		public static void SetStrings()
		{
			if (strList == null)
			{
				//Before context started this event ever raised up !!
				if (AutoUpdate.ProcLanguageLoadStrings != null)
				{
					strList = AutoUpdate.ProcLanguageLoadStrings();
				}
				else
				{
					strList = new string[7] 
					{ 
						"News update",
						"Install",
						"New update",
						"Download update in progress...",
						"Warning", 
						"Unavailable internet connection.", 
						"News file has been stored to"
					};
				}
			}
		}

		public static bool CheckUpdate()
		{
			bool bUpdateYes = false;
			bool bCheck = true;

			if (bCheck == true)
			{
				if (UpdateAvailable(m_context, m_currVersion, m_url_server_update + FILE_UPDATE_VER) == AutoUpdateResult.Yes)
				{
					bUpdateYes = true;
				}
			}
			return bUpdateYes;
		}

		private static AutoUpdateResult UpdateAvailable(Android.Content.Context context, System.Version currentVersion, string url_server_update)
		{
			AutoUpdateResult bUpdateYes = AutoUpdateResult.ServerError;

			if (Core.Utils.CheckInternet(context))
			{
				try
				{
					// The tick-count query string makes every request URL different, so a cached
					// copy of the version file is not reused.
					HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(new Uri(url_server_update + "?" + System.DateTime.Now.Ticks));
					httpRequest.Timeout = 5000;
					httpRequest.Method = "GET";
					using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
					using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
					{
						string sVer = reader.ReadToEnd();
						// The whole response body is parsed as a version; anything System.Version
						// rejects ends in the catch, which leaves the result at ServerError.
						System.Version newVersion = new System.Version(sVer);

						bUpdateYes = AutoUpdateResult.No;

						// The version is stored even when it is not newer, so UpdateVer and later
						// file names reflect what the server last reported.
						m_updatever = newVersion;
						// Versions compare field by field: current 1.2.3 against server 1.3.0
						// gives Yes, while server 1.2.3 gives No.
						if (newVersion > currentVersion)
						{
							bUpdateYes = AutoUpdateResult.Yes;
						}
					}
				}
				catch
				{
					;
				}
			}
			else
			{
				bUpdateYes = AutoUpdateResult.InternetUnavailable;
			}

			return bUpdateYes;
		}

		// 같은 버전 Major가 다른 패키지 있는지 체크
		public static bool CheckNewMajorVer()
		{
			bool bUpdateYes = false;
			bool bCheck = true;

			if (bCheck == true)
			{
				if (MajorVerAvailable(m_context, m_currVersion, m_url_server_update + FILE_MAJOR_VER) == AutoUpdateResult.Yes)
				{
					bUpdateYes = true;
				}
			}
			return bUpdateYes;
		}

		private static AutoUpdateResult MajorVerAvailable(Android.Content.Context context, System.Version currentVersion, string url_server_update)
		{
			AutoUpdateResult bUpdateYes = AutoUpdateResult.ServerError;

			if (Core.Utils.CheckInternet(context))
			{
				try
				{
					HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(new Uri(url_server_update + "?" + System.DateTime.Now.Ticks));
					httpRequest.Timeout = 5000;
					httpRequest.Method = "GET";
					using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
					using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
					{
						string sVer = reader.ReadToEnd();
						System.Version newVersion = new System.Version(sVer);

						bUpdateYes = AutoUpdateResult.No;

						// The version is kept whatever the outcome, so UpgradeMajorVer can report
						// it.
						m_majorver = newVersion;
						// Both a higher version and a higher major number are required: current
						// 1.4.2 against server 2.0.0 gives Yes, but against 1.9.0 gives No.
						if (newVersion > currentVersion && newVersion.Major > currentVersion.Major)
						{
							bUpdateYes = AutoUpdateResult.Yes;
						}
					}
				}
				catch
				{
					;
				}
			}
			else
			{
				bUpdateYes = AutoUpdateResult.InternetUnavailable;
			}

			return bUpdateYes;
		}

		public static bool DownloadUpdate(ProgressDialogTaskUpdateProgressProc procUpdateProgress)
		{
			try
			{
				if (!Directory.Exists(m_updatePath))
				{
					Directory.CreateDirectory(m_updatePath);
				}

				// The download name comes from the version that CheckUpdate stored; package name
				// app with version 1.2.3 gives app_1_2_3.zip.
				string sVer = GetUpdateVer();

				string sDownloadFileName = m_packageName + "_" + sVer + ".zip";
				URL url = new URL(m_url_server_update + sDownloadFileName + "?" + System.DateTime.Now.Ticks);
				URLConnection ucon = url.OpenConnection();
				ucon.Connect();

				SaveDownload(ucon, m_updatePath + sDownloadFileName, procUpdateProgress);

				// The package is fetched and saved under a .zip name, then copied to the .apk name
				// that UpdateApkName expects, overwriting any earlier copy, and the .zip is
				// removed.
				if (System.IO.File.Exists(m_updatePath + sDownloadFileName))
				{
					System.IO.File.Copy (m_updatePath + sDownloadFileName, Path.ChangeExtension(m_updatePath + sDownloadFileName, ".apk"), true);
					System.IO.File.Delete(m_updatePath + sDownloadFileName);
					return true;
				}
				else
				{			
					return false;
				}
			}
			catch (System.Exception e)
			{
				// Any failure in creating the folder, connecting or writing is logged and reported
				// as false.
				Android.Util.Log.Debug("DownloadUpdate", "ERROR: " + e.Message);
				return false;
			}

		}

		/// <summary>Writes the connection's content to the file, reporting the percentage read, and closes both streams.</summary>
		private static void SaveDownload(URLConnection ucon, string path, ProgressDialogTaskUpdateProgressProc procUpdateProgress)
		{
			// ContentLength is -1 when the server sends no length, and in that case no progress is
			// reported at all.
			int nLength = ucon.ContentLength;

			using (Stream istream = ucon.InputStream)
			{
				Java.IO.OutputStream ostream = new FileOutputStream(path);
				try
				{
					byte[] buffer = new byte[4096]; //4kb buffer
					long total = 0;
					int count;
					while ((count = istream.Read(buffer, 0, 4096)) > 0)
					{
						total += count;

						ostream.Write(buffer, 0, count);
						if (nLength > 0)
						{
							// Reports the percentage of bytes written so far, e.g. 2048 of 8192
							// bytes reports 25; because total is a long, total * 100 cannot
							// overflow an int for large files.
							procUpdateProgress((int)(total * 100 / nLength));
						}
					}
				}
				finally
				{
					// Closing in finally releases the output file even when a read or write
					// throws.
					ostream.Close();
				}
			}
		}

		public static bool DownloadNews(ProgressDialogTaskUpdateProgressProc procUpdateProgress)
		{
			try
			{
				if (!Directory.Exists(m_updatePath))
				{
					Directory.CreateDirectory(m_updatePath);
				}

				// The URL may point at the English page when the language page is missing, but the
				// local name below still uses m_language.
				string sDownloadFileUrl = GetNewsUrl();
				string sDownloadFileName = string.Format(FILE_UPDATE_NEWS, GetUpdateVer(), m_language);

				URL url = new URL(sDownloadFileUrl);
				URLConnection ucon = url.OpenConnection();
				ucon.Connect();

				SaveDownload(ucon, m_updatePath + sDownloadFileName, procUpdateProgress);

				return true;
			}
			catch (System.Exception e)
			{
				Android.Util.Log.Debug("DownloadUpdate", "ERROR: " + e.Message);
				return false;
			}
		}

		public static string UpdatePath
		{
			get { return m_updatePath; }
		}

		public static string UpdateApkName
		{
			get 
			{
				string sVer = GetUpdateVer();
				// This must match the name that DownloadUpdate produces when it renames the .zip,
				// or InstallUpdate points at a missing file.
				return m_updatePath + m_packageName + "_" + sVer + ".apk";
			}
		}

		public static string PackageName
		{
			get { return m_packageName; }
		}

		public static string AppName
		{
			get { return m_appName; }
		}

		public static string UpdateVer
		{
			get { return m_updatever.ToString(); }
		}

		public static string UpgradeMajorVer
		{
			// Reports only the major part, so a stored 2.1.5 gives 2.0.
			get { return m_majorver.Major.ToString() + ".0"; }
		}
			

		public static void InstallUpdate()
		{
			DoInstallUpdate(UpdateApkName);
		}

		public static void InstallUpdate(string apkFileName)
		{
			DoInstallUpdate(apkFileName);
		}

		private static void DoInstallUpdate(string apkFileName)
		{
			// The APK is handed over as a file URI, so the installer reads it straight from the
			// update folder.
			Android.Net.Uri uri = Android.Net.Uri.FromFile(new Java.IO.File(apkFileName));

			Intent intent = new Intent(Intent.ActionView);
			intent.SetDataAndType(uri, "application/vnd.android.package-archive");
			// Android requires NewTask when StartActivity is called from a context that is not an
			// activity.
			intent.AddFlags(ActivityFlags.NewTask);
			m_context.StartActivity(intent);
		}

		public static string GetUpdateVer()
		{
			string sVer = m_updatever.ToString();
			// Dots become underscores for use in file names, so 1.2.3 becomes 1_2_3.
			return sVer.Replace('.', '_');
		}

		public static string GetNewsUrl()
		{
			bool bFileExist = false;
			string sDownloadFileUrl = m_url_server_update + string.Format(FILE_UPDATE_NEWS, GetUpdateVer(), m_language);

			try
			{
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(new Uri(sDownloadFileUrl + "?" + System.DateTime.Now.Ticks));
				httpRequest.Timeout = 5000;
				httpRequest.Method = "GET";
				// GetResponse throws on an error status or a timeout, so reaching this block means
				// the page exists.
				using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
				{
					bFileExist = true;
				}
			}
			catch (System.Exception e)
			{
				Android.Util.Log.Debug("AutoUpdate", "Error:" + e.Message);
			}

			if (bFileExist)
			{
				return sDownloadFileUrl;
			}
			else
			{
				// Falls back to the English page without checking that it exists.
				return sDownloadFileUrl = m_url_server_update + string.Format(FILE_UPDATE_NEWS, GetUpdateVer(), "EN");
			}
		}

		public static string GetCurrVerNewsUrl()
		{
			bool bFileExist = false;
			// Uses the installed version rather than the server's, so the page shows the notes for
			// the build already running.
			string sVer = m_currVersion.ToString();
			sVer = sVer.Replace('.', '_');
			string sDownloadFileUrl = m_url_server_update + string.Format(FILE_UPDATE_NEWS, sVer, m_language);

			try
			{
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(new Uri(sDownloadFileUrl + "?" + System.DateTime.Now.Ticks));
				httpRequest.Timeout = 5000;
				httpRequest.Method = "GET";
				using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
				{
					bFileExist = true;
				}
			}
			catch (System.Exception e)
			{
				Android.Util.Log.Debug("AutoUpdate", "Error:" + e.Message);
			}

			if (bFileExist)
			{
				return sDownloadFileUrl;
			}
			else
			{
				// Unlike GetNewsUrl there is no English fallback; a missing page yields an empty
				// string.
				return "";
			}
		}
	}
}
