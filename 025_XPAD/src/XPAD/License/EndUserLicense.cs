/*
 * Shows the end-user license in a WebView, with a language combo and a bottom bar. The license
 * pages are copied from the app assets into MainActivity.AppDataFolder and loaded from there by
 * file path, but only once all six runtime permissions in a fixed list are granted. OnResume asks
 * for the permissions at most once per pending request. When all are granted,
 * OnRequestPermissionsResult copies the files and re-applies the combo selection. Accepting
 * records the license in ApplicationSettings, returns Ok and starts SplashActivity with a flag
 * extra.
 */
using Android.App;
using MIRITIA.Components.UI;
using Android.OS;
using Android.Widget;
using Android.Views;
using System;
using System.IO;
using MIRITIA;
using XPAD.Settings;
using Android.Webkit;
using Android.Content;
using Android;
using Android.Content.PM;
using Android.Runtime;

namespace XPAD.License
{
	[Activity(Label = "EndUserLicense")]
	public class EndUserLicense : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		const int iToolBarButtonSize = 100;
		private PanelComboInput m_PanelLanguage;
		private WebView m_WebView;
		private string[] m_sLanguage;
		/// <summary>
		/// Set while a permission request is outstanding; it stops OnResume from asking again and
		/// makes ComboLanguageChange ignore selections until the result arrives.
		/// </summary>
		private bool m_bAlreadyAsked = false;
		/// <summary>
		/// Localized strings: index 0 is the title, 1 and 2 are the language names, 3 is the combo
		/// caption and 4 is the third button's label.
		/// </summary>
		string[] lstrResources;

        public EndUserLicense ()
		: base()
		{}
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.EndUserLicense);
			m_PanelLanguage = FindViewById<PanelComboInput>(Resource.Id.m_PanelLanguage);
			m_WebView = FindViewById<WebView>(Resource.Id.m_WebView);
			init();
		}

		private void init()
		{
			lstrResources = LanguageManager.LoadStrings(Resource.Array.LicenseToolBarMenu);
		    // Without the permissions the files are not copied here; the copy is done again in
		    // OnRequestPermissionsResult once they are granted.
		    if (this.IsAllPermissionAvailable()) {
				this.CopyEndUserAsset("eula.htm");
				this.CopyEndUserAsset("eula.it.htm");
            }
            AppBar.Title = lstrResources[0];
            AppBar.SetDefaultAppIcon(Resource.Drawable.icon, false);
            BottomBar.AddButton(Resource.Drawable.home);
            BottomBar.AddButton(Resource.Drawable.apply);
            BottomBar.AddButtonWithImage(Resource.Drawable.network_information, lstrResources[4]);

            BottomBar.RegisterBarListener(this);
			m_sLanguage = new string[2] {lstrResources[1], lstrResources[2]};
			m_PanelLanguage.Caption = lstrResources[3];
			// Index 0 is the first language and 1 is Italian, matching the order of m_sLanguage
			// and of the two asset files.
			int iDefaultLanguage = 0;
			if (ApplicationSettings.GetLanguage(this)== MIRITIA.LanguageManager.LANGUAGE_ITALIAN) {
				iDefaultLanguage = 1;
			}
			// Attached before the spinner is filled, so any selection event raised by SetSpinner
			// is already handled.
			m_PanelLanguage.ComboComponent.ItemSelected += ComboLanguageChange;
			m_PanelLanguage.ComboComponent.SetSpinner(m_PanelLanguage.Caption, m_sLanguage, iDefaultLanguage);
            
			Android.Webkit.WebSettings m_Settings = m_WebView.Settings;
			m_Settings.JavaScriptEnabled = true;
			// ClearCache(true) drops both memory and disk cache, so pages are read again from the
			// copied files.
			m_WebView.ClearCache(true);
        }

        protected override void OnResume()
        {
            base.OnResume();
			// Asks only when some permission is missing and no request is pending; the flag is
			// cleared again in OnRequestPermissionsResult.
			if (!this.IsAllPermissionAvailable())
			{
                if (!m_bAlreadyAsked)
                {
					m_bAlreadyAsked = true;
					CheckForPermissions();
				}
			}
		}

		public void OnBarItemClicked (MIRITIA.Components.UI.ToolBar sender, int position)
		{
			// Position 0 is the home button: it leaves with Canceled and changes no settings.
			if (position == 0)
			{
				SetResult(Result.Canceled);
				this.Finish();
				return;
			}
			// Position 1 is apply: acceptance is stored before the result is set, then
			// SplashActivity is started with _bEndUserLicense set to true. Other positions have no
			// branch here.
			if (position == 1)
			{
				ApplicationSettings.SetEndUserLicense(this);
				SetResult(Result.Ok);
				this.Finish();
				Intent mainIntent = new Intent(this, typeof(SplashActivity));
				Intent intentToStart = mainIntent.PutExtra("_bEndUserLicense", true);
                StartActivity(mainIntent);
			}
		}

		/// <summary>
		/// File.Create truncates, so any existing copy is overwritten; an asset that cannot be
		/// opened throws and is not caught here.
		/// </summary>
		public void CopyEndUserAsset(string sFileName)
		{
			using (Stream s00 = Resources.Assets.Open(sFileName))
            using (var stream = File.Create(Path.Combine(MainActivity.AppDataFolder, sFileName)))
			{
				s00.CopyTo(stream);
			}
		}

		private void ComboLanguageChange(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
			// Selections are ignored while a request is pending or while permissions are missing,
			// because the HTML files may not have been copied yet.
			if (!m_bAlreadyAsked)
			{
                if (IsAllPermissionAvailable())
                {
					// Position 0 loads eula.htm, and any other position loads eula.it.htm.
					if (e.Position == 0)
					{
						SaveLicenseToHtml("eula.htm");
					}
					else
					{
						SaveLicenseToHtml("eula.it.htm");
					}
				}
            }
        }

		private void SaveLicenseToHtml(string sHtmlName) {
			Uri webpage = new Uri(Path.Combine(MainActivity.AppDataFolder, sHtmlName));
            m_WebView.LoadUrl(webpage.ToString());
        }

		public bool IsAllPermissionAvailable()
		{
			bool bResult = true;
			// Before API level 23 permissions are granted at install time, so the result stays
			// true.
			if ((int)Build.VERSION.SdkInt >= 23)
			{
				string[] sPermissions = new string[6] { Android.Manifest.Permission.ReadExternalStorage,
                                                Android.Manifest.Permission.WriteExternalStorage,
                                                Android.Manifest.Permission.ReadPhoneState,
                                                Android.Manifest.Permission.BluetoothAdmin,
                                                Android.Manifest.Permission.AccessCoarseLocation,
											    Android.Manifest.Permission.AccessFineLocation };

				foreach (var sPermission in sPermissions)
				{
					// Stops at the first permission that is not granted.
					if (CheckSelfPermission(sPermission) != Permission.Granted)
					{
						bResult = false;
						break;
					}
				}
            }
			return bResult;
		}

		private void CheckForPermissions()
		{
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                string[] sPermissions = new string[6] { Android.Manifest.Permission.ReadExternalStorage,
                                                Android.Manifest.Permission.WriteExternalStorage,
								    			Android.Manifest.Permission.ReadPhoneState,
								    			Android.Manifest.Permission.BluetoothAdmin,
								    			Android.Manifest.Permission.AccessCoarseLocation,
								    			Android.Manifest.Permission.AccessFineLocation  };

                // Request code 0 is the one OnRequestPermissionsResult handles.
                RequestPermissions(sPermissions, 0);
            }
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			switch (requestCode)
			{
				case 0:
					// An empty result array leaves m_bAlreadyAsked set, so OnResume will not ask
					// again.
					if (grantResults.Length > 0)
					{
						bool bAllGranted = true;
						// Ends true only if every entry is Granted, since the loop breaks on the
						// first denial.
						foreach (var result in grantResults)
						{
							if (result != Permission.Granted)
							{
								bAllGranted = false;
                                break;
							}
							else
							{
								bAllGranted = true;
							}
						}

						m_bAlreadyAsked = false;
						if (bAllGranted)
						{
                            this.CopyEndUserAsset("eula.htm");
							this.CopyEndUserAsset("eula.it.htm");
							// Re-applies the current combo position now that the files exist in
							// AppDataFolder.
							m_PanelLanguage.ComboComponent.SetSpinner(m_PanelLanguage.Caption, m_sLanguage, m_PanelLanguage.ComboComponent.SelectedItemPosition);
                        }
					}
				break;
			}
		}
	}
}
