/*
 * Lets the user browse files in the active cloud storage (Dropbox, SkyDrive or GDrive, chosen by
 * CloudService.Server) and download one into a local folder given in the launching intent.
 * OnCreate reads the intent extras, binds an adapter to a shared ArrayList and starts
 * FileListTask, which fills that list from CloudService.GetFiles. Tapping a row stores the
 * provider item and asks for confirmation. DownloadFileMessageProc then builds the local path,
 * offering overwrite or rename when the file already exists, and DownloadFileTask fetches it. On
 * success the activity returns the local path under PARAM_SELECTED_JOB and finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Cloud.DropBox;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cloud.SkyDrive;
using DradeVo;

namespace MIRITIA.Cloud
{
    [Activity(Label = "CloudJob")]
	public class CloudJob : BaseActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Intent extra keys: the first four are read from the caller's intent in OnCreate, and
		/// PARAM_SELECTED_JOB names the result extra that carries the downloaded file's local path.
		/// </summary>
		public const string PARAM_APPDOC_ICON = "_appdocico";
		public const string PARAM_APPDOC_EXT = "_appdocext";
		public const string PARAM_WORK_PATH = "_path";
		public const string PARAM_FILE_FILTER = "_filter";
		public const string PARAM_SELECTED_JOB = "_selectedJob";

		CloudFileAdapter m_adapter;

		ListView lwFiles;
		/// <summary>
		/// Backing list for the adapter. CloudFileAdapter keeps this same ArrayList reference, so
		/// FileListTask refreshes the view by clearing and refilling it and then calling
		/// NotifyDataSetChanged.
		/// </summary>
		System.Collections.ArrayList lsFiles = null;

		/// <summary>
		/// The provider item and display name from the last row tap. The confirmation, overwrite
		/// and rename callbacks read them later, so they must stay set until the download starts.
		/// </summary>
		object m_FileToDownload = null;
		string m_FileNameToDownload = null;

		/// <summary>
		/// Local download folder taken from PARAM_WORK_PATH with no default. If the extra is
		/// missing it is null, and the built paths then start with just "/".
		/// </summary>
		internal string m_sPath = null;
		internal string m_sDocExt = null;
		internal int	m_idIcoAppDoc = 0;
		internal string m_sFilter = null;

		public CloudJob () : base(MIRITIA.Components.UI.AppBarOptions.None) {}

		/// <summary>
		/// Loads the remote file list while a progress dialog is shown. The bool result tells
		/// OnPostExecute whether to refresh the adapter.
		/// </summary>
		class FileListTask : AsyncTask<Java.Lang.String, int, bool>
		{
			CloudJob m_activity;
			ProgressDialog dlgLoad;
			bool bWorking;

			public FileListTask(CloudJob activity) : base()
			{
				m_activity = activity;
			}

			protected override void OnPreExecute ()
			{
				// On API levels above 10 the dialog is built with the app theme, and its title and
				// message views are restyled after Show, once its layout is in place. Older levels
				// use the plain ProgressDialog.Show overload.
				if ((int)Build.VERSION.SdkInt > 10)
				{
					dlgLoad = new ProgressDialog (m_activity, MIRITIA.Core.Common.StyleManager.Dialog_Style); 
					dlgLoad.SetMessage("");
					dlgLoad.SetMessage (CloudService.strList [10]);
					dlgLoad.Indeterminate = true;
					dlgLoad.SetCancelable (true);
					dlgLoad.Window.RequestFeature (WindowFeatures.NoTitle);
					dlgLoad.Show ();
					// The framework's alertTitle id is resolved by name from the android package
					// at runtime, because it has no public resource constant.
					int titleId = dlgLoad.Context.Resources.GetIdentifier("alertTitle", "id", "android");
					dlgLoad.FindViewById<TextView> (titleId).SetTextAppearance(dlgLoad.Context, MIRITIA.Core.Common.StyleManager.DialogTitle_Style);
					dlgLoad.FindViewById<TextView> (Android.Resource.Id.Message).SetTextAppearance (dlgLoad.Context, MIRITIA.Core.Common.StyleManager.Dialog_Style);
				}
				else
				{
					dlgLoad = ProgressDialog.Show(m_activity, "", CloudService.strList[10], true);
				}
			}

			protected override bool RunInBackground (params Java.Lang.String[] @params)
			{
				try
				{
					// The flag is raised here and cleared by DoGetFiles, either when the listing
					// fails or after its results are copied on the UI thread.
					bWorking = true;
					DoGetFiles (); 

					while (bWorking) ;

					return true;
				}
				catch
				{
					// An exception reports false, so OnPostExecute skips the adapter refresh but
					// still dismisses the dialog.
					return false;
				}
			}

			/// <summary>
			/// Runs as async void, so an exception after the await would not reach the try in
			/// RunInBackground; a failed listing is caught here and clears bWorking.
			/// </summary>
			private async void DoGetFiles ()
			{
				List<object> ItemList;

				try
				{
					ItemList = await CloudService.GetFiles (m_activity.m_sFilter);
				}
				catch
				{
					bWorking = false;
					return;
				}

				// The copy into lsFiles runs on the UI thread because the ListView's adapter reads
				// that list. bWorking is cleared only after the copy, so the background step ends
				// with the list already filled.
				m_activity.RunOnUiThread (() =>
				{
					m_activity.lsFiles.Clear ();
					for (int i = 0 ; i < ItemList.Count ; i++)
					{
						m_activity.lsFiles.Add (ItemList [i]);
					}
					m_activity.m_adapter.NotifyDataSetChanged ();

					bWorking = false;
				});
			}

			protected override void OnPostExecute (bool result)
			{
				bWorking = false;				
				if (result)
				{
					m_activity.m_adapter.NotifyDataSetChanged ();
				}

				dlgLoad.Dismiss();
			}
		}

		/// <summary>
		/// Downloads one provider item to a local path under a progress dialog. The item's runtime
		/// type must match CloudService.Server, because RunInBackground casts it according to that
		/// value.
		/// </summary>
		class DownloadFileTask : AsyncTask<Java.Lang.String, int, bool>
		{
			CloudJob m_activity;
			ProgressDialog dlgLoad;
			string m_DownloadPath;
			object m_file;

			public DownloadFileTask(CloudJob activity, object file, string filePath)
				: base()
			{
				m_activity = activity;
				m_DownloadPath = filePath;
				m_file = file;
			}

			protected override void OnPreExecute ()
			{
				if ((int)Build.VERSION.SdkInt > 10)
				{
					dlgLoad = new ProgressDialog (m_activity,MIRITIA.Core.Common.StyleManager.DialogProgress_Style ); 
				}
				else
				{
					dlgLoad = new ProgressDialog (m_activity); 			
				}

				dlgLoad.SetMessage(CloudService.strList[11]);
				dlgLoad.Indeterminate = true;
				dlgLoad.SetCancelable(true);
				dlgLoad.Show();
				int titleId = dlgLoad.Context.Resources.GetIdentifier("alertTitle", "id", "android");
				dlgLoad.FindViewById<TextView> (titleId).SetTextAppearance(dlgLoad.Context, MIRITIA.Core.Common.StyleManager.DialogTitle_Style);
				dlgLoad.FindViewById<TextView> (Android.Resource.Id.Message).SetTextAppearance (dlgLoad.Context, MIRITIA.Core.Common.StyleManager.Dialog_Style);
			}

			protected override bool RunInBackground (params Java.Lang.String[] @params)
			{
				try
				{
					switch (CloudService.Server)
					{
					case CloudServerType.DropBox:
						// The Dropbox call is asynchronous, so .Result blocks this background
						// thread until it completes. A failure surfaces as an exception and
						// becomes false in the catch below.
						return DropBoxAPI.DownloadFile ((Dropbox.Api.Files.Metadata)m_file, m_DownloadPath).Result;
					case CloudServerType.SkyDrive:						
						return MIRITIA.Cloud.SkyDrive.SkyDriveAPI.DownloadFile ((SkyDrive_FolderContentData)m_file, m_DownloadPath);
					case CloudServerType.GDrive:
						return MIRITIA.Cloud.GDrive.GDriveAPI.DownloadFile ((MIRITIA.Cloud.GDrive.GDriveFile)m_file, m_DownloadPath);
					default:
						return true;
					}
				}
				catch
				{
					return false;
				}
			}

			protected override void OnPostExecute (bool result)
			{
				dlgLoad.Dismiss();
				if (!result)
				{
					MIRITIA.Core.Toast.MakeText (m_activity, CloudService.strList [12], ToastLength.Short).Show ();					
				}
				else
				{
					// An empty path reports success without returning a result. Otherwise the path
					// goes back to the caller under PARAM_SELECTED_JOB with Result.Ok, and the
					// activity closes.
					if (m_DownloadPath != "")
					{
						MIRITIA.Core.Toast.MakeText (m_activity, CloudService.strList [13], ToastLength.Short).Show ();					
						Intent resultData = new Intent ();
						resultData.PutExtra(CloudJob.PARAM_SELECTED_JOB, m_DownloadPath);
						m_activity.SetResult (Result.Ok, resultData); //ok
						m_activity.Finish (); //cierro		
					}
				}
			}
		}

		/// <summary>
		/// Presents the shared ArrayList of provider items to the ListView as one TextView row per
		/// item.
		/// </summary>
		class CloudFileAdapter : BaseAdapter<object>
		{
			CloudJob activity;
			System.Collections.ArrayList items;

			public CloudFileAdapter (CloudJob activity, Context context, System.Collections.ArrayList objects)
					: base()
			{
				this.activity = activity;
				items = objects;
			}

			public override long GetItemId (int position)
			{
				return position;
			}

			public override object this [int position]
			{
				get 
				{
					return items[position];
				}
			}

			public override int Count
			{
				get 
				{
					return items.Count;				
				}
			}

			/// <summary>
			/// One row a cloud file, showing its name as the provider gives it.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
			{
				// A recycled row is reused only when it is a TextView. Dropbox names pass through
				// Path.GetFileName, so "a/b/report.pdf" is shown as "report.pdf".
				TextView row = convertView as TextView ?? new TextView (activity);
				object item = items [position];
				if (item is Dropbox.Api.Files.Metadata)
					row.Text = Path.GetFileName (((Dropbox.Api.Files.Metadata)item).Name);
				else if (item is SkyDrive_FolderContentData)
					row.Text = ((SkyDrive_FolderContentData)item).Name;
				else if (item is MIRITIA.Cloud.GDrive.GDriveFile)
					row.Text = ((MIRITIA.Cloud.GDrive.GDriveFile)item).Title;
				return row;
			}
		}


		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.CloudJob);

			// Only the work path has no fallback: the icon defaults to 0, and the extension and
			// filter default to empty strings.
			m_sPath = this.Intent.GetStringExtra (PARAM_WORK_PATH);
			m_idIcoAppDoc = this.Intent.GetIntExtra (PARAM_APPDOC_ICON, 0);
			m_sDocExt = this.Intent.GetStringExtra (PARAM_APPDOC_EXT) ?? "";
			m_sFilter = this.Intent.GetStringExtra (PARAM_FILE_FILTER) ?? "";

			AppBar.Title = CloudService.strList [2];

			ActionBar.SetActionBarLayout (MIRITIA.Components.UI.ActionBarLayout.layout_Default);
			ActionBar.SetLeftButtonIcon (CloudService.GetCloudServerIcon);
			ActionBar.Title = CloudService.GetCloudServerName;

			// The order of these calls sets the positions OnBarItemClicked receives: Cancel is 0,
			// Refresh 1 and Delete 2.
			BottomBar.AddButton (MIRITIA.Components.UI.BottomBarButton.Cancel);
			BottomBar.AddButton (MIRITIA.Components.UI.BottomBarButton.Refresh);
			BottomBar.AddButton (MIRITIA.Components.UI.BottomBarButton.Delete);

			BottomBar.RegisterBarListener (this);

			// The list must exist before the adapter is built on it and before FileListTask runs,
			// since both use this same instance.
			lsFiles = new System.Collections.ArrayList();
			lwFiles = FindViewById<ListView>(Resource.Id.lwCloudFile);
			m_adapter = new CloudFileAdapter (this, this, lsFiles);
			lwFiles.Adapter = m_adapter;
			lwFiles.ItemClick += lwFilesItemClick;

			// Starts the initial listing. Refresh on the bottom bar starts a new task the same
			// way.
			new FileListTask (this).Execute ("");
		}

		#region Events

		public void OnBarItemClicked (ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
		        switch (position)
				{
		            case 0: //Cancel
						// Cancel returns Result.Canceled with no data, so the caller gets no path.
						SetResult (Result.Canceled); //cancel
						this.Finish (); //cierro
						break;
		            case 1: //Refresh
						new FileListTask (this).Execute ("");
		                break;
		        }
			}
		}

		void lwFilesItemClick(object sender, ListView.ItemClickEventArgs e)
		{
			string sname = "";

			m_FileToDownload = null;
			m_FileNameToDownload = "";

			// Casts the tapped item according to the current provider. With CloudServerType.None
			// no case matches, m_FileToDownload stays null and no confirmation is shown.
			switch (CloudService.Server)
			{
			case CloudServerType.DropBox:
				Dropbox.Api.Files.Metadata d = ((Dropbox.Api.Files.Metadata)this.m_adapter [e.Position]);
				sname = Path.GetFileName (d.Name);
				m_FileToDownload = d;
				break;
			case CloudServerType.SkyDrive:
				SkyDrive_FolderContentData s = ((SkyDrive_FolderContentData)this.m_adapter [e.Position]);
				sname = s.Name;
				m_FileToDownload = s;
				break;
			case CloudServerType.GDrive:
				MIRITIA.Cloud.GDrive.GDriveFile g = ((MIRITIA.Cloud.GDrive.GDriveFile)this.m_adapter [e.Position]);
				sname = g.Title;
				m_FileToDownload = g;
				break;
			}

			m_FileNameToDownload = sname;
			if (m_FileToDownload != null)
			{
				Messages.MessageInformationOkCancel (this, CloudService.strList[3], 
					CloudService.strList[4] + "\n[" + sname + "]", 
						new Messages.MessageProc (DownloadFileMessageProc));
			}
		}

		void DownloadFileMessageProc (Messages.DialogButton button)
		{
			if (button == Messages.DialogButton.Ok) //ok descargar
			{
				// Joins m_sPath with only the file-name part of the remote name. For example,
				// "/sdcard/docs" and "report.pdf" give "/sdcard/docs/report.pdf"; Path.Combine
				// adds no second slash after the one appended here.
				string sPath = m_sPath + "/";
				string sFile = "";
				bool bExecute = false;

				//Como se les ocurre colocar las rutas de diferente forma ???								
				switch (CloudService.Server)
				{
					case CloudServerType.DropBox:
						Dropbox.Api.Files.Metadata d = (Dropbox.Api.Files.Metadata)m_FileToDownload;
						sFile = System.IO.Path.Combine (sPath, Path.GetFileName (d.Name));
						break;
					case CloudServerType.SkyDrive:
						SkyDrive_FolderContentData s = (SkyDrive_FolderContentData)m_FileToDownload;
						sFile = System.IO.Path.Combine (sPath, Path.GetFileName (s.Name));
						break;
					case CloudServerType.GDrive:
						MIRITIA.Cloud.GDrive.GDriveFile gd = (MIRITIA.Cloud.GDrive.GDriveFile)m_FileToDownload;
						sFile = System.IO.Path.Combine (sPath, Path.GetFileName (gd.Title));
						break;
				}

				// sFile stays empty only when no provider case matched, and then nothing is
				// downloaded.
				if (sFile.Length > 0)
				{
					// An existing local file triggers a warning with three choices: overwrite at
					// the same path, rename through a prompt handled by RenameFileProc, or cancel
					// with no action.
					if (System.IO.File.Exists (sFile))
					{
						//Ya existe
						AlertDialog.Builder builder = Messages.MessageWarning(this, System.IO.Path.GetFileName(sFile),CloudService.strList[5]);
						
						builder.SetPositiveButton(CloudService.strList[6], (s, e) => 
						{
							Execute_DownloadFile(m_FileToDownload,sFile);
						});

						builder.SetNeutralButton(CloudService.strList[7], (s, e) =>
						{
							Messages.MessagePrompt_Text(this, CloudService.strList[7], CloudService.strList[8], new Messages.MessagePromptTextProc(RenameFileProc));
						});

						builder.SetNegativeButton(CloudService.strList[9], (s, e) => 
						{
						});
						
						AlertDialog alert = builder.Create();
						alert.Show();
						var alertTitleId = Resources.GetIdentifier("alertTitle", "id", "android");
						alert.FindViewById<TextView>(alertTitleId).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.Dialog_Style);
						alert.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(this, MIRITIA.Core.Common.StyleManager.Dialog_Style);
					}
					else
					{
						bExecute = true;
					}
				}
				
				// Reached only for a new local file. The overwrite branch starts its download from
				// the button callback instead.
				if (bExecute) Execute_DownloadFile(m_FileToDownload,sFile);
			}
		}

		void RenameFileProc (Messages.DialogButton button, string editValue)
		{
			if (button == Messages.DialogButton.Ok)
			{
				// Keeps the remote extension and drops any extension the user typed. For example,
				// "report.pdf" renamed to "notes.txt" gives m_sPath + "/notes.pdf". The new name
				// is not checked for an existing file.
				string sExtension = Path.GetExtension (m_FileNameToDownload);
				string sFile = m_sPath + "/" + Path.GetFileNameWithoutExtension (editValue) + sExtension;
				Execute_DownloadFile (m_FileToDownload, sFile);
			}
		}

		private void Execute_DownloadFile (object remoteFile, string localFile)
		{
			// Each call starts a fresh task. The activity finishes only from that task's
			// OnPostExecute after a successful download.
			new DownloadFileTask (this, remoteFile, localFile).Execute ("");
		}

		#endregion
	}
}
