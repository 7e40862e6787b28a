/*
 * Hosts the update screens. The first shows the release notes for a pending update with an Install
 * button that downloads and launches the package. When started with the news flag, it instead
 * shows the notes for the installed version with no Install button. The second screen shows any
 * page passed in its intent. Both need AutoUpdate initialised with strList filled, and both close
 * through a warning when there is no connection.
 */
using System;

using Android.App;
using Android.OS;
using Android.Util;
using Android.Webkit;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;


namespace MIRITIA.Update
{
	[Activity (Label = "NewUpdate")]		
	public class NewUpdateActivity : BaseActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Intent extra; true switches the screen to read-only notes for the installed version.
		/// </summary>
		public const string PARAM_NEWS = "_news";

		private const short BTN_BACK = 0;
		private const short BTN_INSTALL = 1;

		private bool m_bShowNews = false;
		private string m_sNewsUrl;

		public NewUpdateActivity() : base(AppBarOptions.None)
		{}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//Assign Values
			m_bShowNews = this.Intent.GetBooleanExtra(PARAM_NEWS, false);

			//Assign Layout.
			this.SetContentView(ObdeRo.Resource.Layout.NewUpdateActivity);

			if (Core.Utils.CheckInternet(this))
			{
				//Set Activity 
				SetActivity();
			}
			else
			{
				// With no connection only the warning is shown, and dismissing it finishes the
				// activity with Canceled.
				Messages.MessageWarningOK(this, AutoUpdate.strList[4], AutoUpdate.strList[5], DoClose, false);
			}
		}

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == this.BottomBar)
			{
				if ( position == NewUpdateActivity.BTN_BACK)
				{
					SetResult(Result.Canceled);
					this.Finish();
				}
				else if (position == NewUpdateActivity.BTN_INSTALL)
				{
					DownloadUpdate();
				}
			}
		}

		private void SetActivity()
		{
			this.AppBar.Title = AutoUpdate.strList[0];

			this.BottomBar.AddButton(BottomBarButton.Back);
			this.BottomBar.AddButton(BottomBarButton.Space);

			if (m_bShowNews == true)
			{
				// A spacer replaces the Install button, so the read-only view offers no way to
				// start a download.
				this.BottomBar.AddButton(BottomBarButton.Space);
			}
			else
			{
				this.BottomBar.AddButton(BottomBarButton.None, AutoUpdate.strList[1]);
			}

			this.BottomBar.RegisterBarListener(this);

			WebView wvNews = FindViewById<WebView>(ObdeRo.Resource.Id.wvNews);
			if (m_bShowNews == false)
			{
				// GetNewsUrl relies on the version stored by an earlier CheckUpdate; without one,
				// the URL is built from 0_0.
				wvNews.LoadUrl(AutoUpdate.GetNewsUrl());
			}
			else
			{
				wvNews.LoadUrl(AutoUpdate.GetCurrVerNewsUrl());
			}
		}

		private void DoClose(Messages.DialogButton button)
		{
			SetResult(Result.Canceled);
			this.Finish();
		}

		private void DownloadUpdate()
		{
			// The dialog message names the app and the update version on a separate line block
			// after Common.CRCR.
			MIRITIA.Dialogs.ProgressDialogTask task = new MIRITIA.Dialogs.ProgressDialogTask(this, AutoUpdate.strList[2], AutoUpdate.strList[3] + Common.CRCR + AutoUpdate.AppName + " " + AutoUpdate.UpdateVer,
													DoDownloadUpdate, DoDownloadUpdateComplete, false, null);
			task.Execute("");
		}

		/// <summary>
		/// Work callback of the progress task. The notes are downloaded only after the package
		/// succeeds, and both must succeed for a true result. The same progress callback is reused,
		/// so the bar runs to 100 twice.
		/// </summary>
		private bool DoDownloadUpdate(ProgressDialogTaskUpdateProgressProc procUpdateProgress, params Java.Lang.String[] @params)
		{
			bool bResult = false;

			if (AutoUpdate.DownloadUpdate(procUpdateProgress))
			{
				if (AutoUpdate.DownloadNews(procUpdateProgress))
				{
					bResult = true;
				}
			}

			return bResult;
		}

		private void DoDownloadUpdateComplete(bool bResult)
		{
			if (bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, AutoUpdate.strList[6] + " " + AutoUpdate.UpdatePath, ToastLength.Long).Show();
				// Installation starts only on success; on failure this method shows no message.
				AutoUpdate.InstallUpdate();
			}
		}
	}


	[Activity (Label = "Upgrade")]		
	public class UpgradeActivity : BaseActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Intent extra holding the page to show; a missing extra becomes an empty string.
		/// </summary>
		public const string PARAM_URL = "_url";

		private const short BTN_BACK = 0;

		private string m_sUrl = "";

		public UpgradeActivity() : base(AppBarOptions.None)
		{}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//Assign Values
			m_sUrl = this.Intent.GetStringExtra(PARAM_URL) ?? "";

			//Assign Layout.
			this.SetContentView(ObdeRo.Resource.Layout.NewUpdateActivity);

			if (Core.Utils.CheckInternet(this))
			{
				//Set Activity 
				SetActivity();
			}
			else
			{
				Messages.MessageWarningOK(this, AutoUpdate.strList[4], AutoUpdate.strList[5], DoClose, false);
			}
		}

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == this.BottomBar)
			{
				if ( position == UpgradeActivity.BTN_BACK)
				{
					SetResult(Result.Canceled);
					this.Finish();
				}
			}
		}

		private void DoClose(Messages.DialogButton button)
		{
			SetResult(Result.Canceled);
			this.Finish();
		}

		private void SetActivity()
		{
			// The title is fixed in English rather than taken from strList.
			this.AppBar.Title = "Upgrade";

			this.BottomBar.AddButton(BottomBarButton.Back);
			this.BottomBar.AddButton(BottomBarButton.Space);
			this.BottomBar.AddButton(BottomBarButton.Space);

			this.BottomBar.RegisterBarListener(this);

			WebView wvNews = FindViewById<WebView>(ObdeRo.Resource.Id.wvNews);

			// Without a client of its own, the WebView hands link clicks to another app; this
			// client keeps navigation inside this view.
			wvNews.SetWebViewClient(new CustomWebViewClient());
			WebSettings webSettings = wvNews.Settings;
			webSettings.JavaScriptEnabled = true;

			webSettings.LoadWithOverviewMode = true;
			webSettings.UseWideViewPort = true;

			webSettings.AllowFileAccess = true;

			wvNews.LoadUrl(Android.Net.Uri.Parse(m_sUrl).ToString());
		}
	}

	class CustomWebViewClient : WebViewClient
	{
		public CustomWebViewClient()
		{
		}

		public override bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			// Loads the link in the same view and returns true to tell the WebView that the
			// navigation is handled.
			view.LoadUrl(url);
			return true;
		}

	}
}
