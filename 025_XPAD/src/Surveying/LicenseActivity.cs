/*
 * An Android screen that licenses the device by exchanging text files in the external storage
 * root. Send writes the machine code to ID.txt, but only while Bluetooth is enabled. Read takes
 * the first line of RSP.txt, deletes the file and, if the line is longer than MIN_SIZE_RSP and
 * reactivation succeeds, activates and saves the license and then leaves through
 * _CallBack_DoContinue. SaveStatusReport and ApplyStoredSelection do the same file exchange
 * without the UI, taking a Context instead of the activity.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Bluetooth;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using XPAD;


namespace Surveying
{

	[Activity(Label = "ActivateLicense")]
	public class	LicenseActivity		:	BaseActivity
										,	ToolBar.IOnBarListener
	{
		#region	CONST field(s)

		public	const	string	StartupKey		=	"_startup";

		#endregion


		#region private field(s)

		/// <summary>
		/// Read from the launching Intent's StartupKey extra at the end of OnCreate; if true, a
		/// successful activation relaunches SplashActivity.
		/// </summary>
		bool	_isStartup;

		/// <summary>
		/// Localized strings loaded from the "Device" set and read by fixed index for every label
		/// and message.
		/// </summary>
		string[]	_txt;

		#endregion

		#region constructor(s)

		public LicenseActivity() : base(
			AppBarOptions.None
		)
		{
		}

		#endregion


		#region public method(s)

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(	Resource.Layout.activation);
			_txt	=	LanguageManager.LoadStrings("Device");
			AppBar.Title	=	_txt[167];
			AppBar.SetDefaultAppIcon(	Resource.Drawable.upload,	false);

			BottomBar.AddButton(
					Resource.Drawable.OK32x32,
				1
			);
			BottomBar.AddButton(
					Resource.Drawable.Cancel32x32,
				0
			);
			BottomBar.RegisterBarListener(this);

			TextView	_txtView;
			_txtView	=	FindViewById<TextView>(Resource.Id.txt1);
			_txtView.Text	=	_txt[168];
			_txtView	=	FindViewById<TextView>(Resource.Id.txt2);
			_txtView.Text	=	_txt[169];
			_txtView	=	FindViewById<TextView>(Resource.Id.txt3);
			_txtView.Text	=	_txt[170];
			_txtView	=	FindViewById<TextView>(Resource.Id.txt4);
			_txtView.Text	=	_txt[171];

			Button	btn;
			btn	=	FindViewById<Button>(Resource.Id.btnSend);
			btn.Text	=	_txt[174];
			btn.Click	+=	delegate {

				BluetoothAdapter	ble;
				ble	=	BluetoothAdapter.DefaultAdapter;
				// When Bluetooth is off, no file is written and only a warning is shown.
				if(ble.IsEnabled)
				{
					bool	mustDisplay	=	true;
					string	filename	=	Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
					filename	=	filename + "/ID.txt";
					// Any old ID.txt is removed before writing so it holds only the current
					// machine code.
					if( File.Exists(filename))
					{
						File.Delete(filename);
					}

					StreamWriter	sw	=	null;

					try
					{
						sw	=	new StreamWriter(filename);
						sw.WriteLine(
							LicenseManager.GetMachineCode()
						);
						mustDisplay	=	true;
					}
					catch(Exception err)
					{
						Messages.MessageError(
							this,
							_txt[175] + Common.CRCR + err.Message
						);
						mustDisplay	=	false;
					}
					finally
					{
						if(sw != null)
						{
							sw.Close();
							sw.Dispose();
						}
						// Runs in finally, so the confirmation appears only when the write raised
						// no exception.
						if(mustDisplay)
						{
							Messages.MessageWarningOK(
								this,
								MainActivity.APP_NAME,
								_txt[179]
							);
						}
					}
				}
				else
				{
					Messages.MessageWarningOK(
						this,
						this.AppBar.Title,
						_txt[178]
					);
				}

			};

			btn	=	FindViewById<Button>(Resource.Id.btnRead);
			btn.Text	=	_txt[176];
			btn.Click	+=	delegate {

				string	filename	=	Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
				filename	=	filename + "/RSP.txt";
				if( File.Exists(filename) )
				{
					StreamReader	sr	=	null;
					string	str	=	"";

					try
					{
						sr	=	new StreamReader(filename);
						// Only the first line is used; an empty file yields "" and fails the
						// length check below.
						str	=	sr.ReadLine() ?? "";
					}
					catch(Exception err)
					{
						Messages.MessageError(
							this,
							_txt[177] + Common.CRCR + err.Message
						);
						str	=	"";
					}
					finally
					{
						if(sr != null)
						{
							sr.Close();
							sr.Dispose();
						}
					}
					// The response file is deleted whether or not it was read, so each response is
					// used at most once.
					File.Delete(filename);

					// Stays 0 when the line is too short, so the message below then reports a
					// count of 0; a -1 set by TryReactivateLicense selects the activation-text
					// message instead.
					long	count	=	0;
					if(str.Length > LicenseManager.MIN_SIZE_RSP)
					{
						if(LicenseManager.TryReactivateLicense( this, str, out count))
						{
							LicenseManager.ActivateLicense( this, str);
							LicenseManager.SaveLicenseTier( this, TextSize.New);
							_CallBack_DoContinue( Messages.DialogButton.Yes);
							return;
						}
					}
					if(count == -1)
					{
						string	s	=	LicenseManager.TXT_ACTIVATE + Common.CRCR;
						s	+=	_txt[180];
						Messages.MessageWarningOK(
							this,
							MainActivity.APP_NAME,
							s
						);
					}
					else
					{
						Messages.MessageWarningOK(
							this,
							MainActivity.APP_NAME,
							_txt[181]
							+ Common.CRCR
							+ _txt[182]
							+ count.ToString()
							+ _txt[183]
						);
					}
				}
				else
				{
					Messages.MessageWarningOK(
						this,
						MainActivity.APP_NAME,
						_txt[172]
					);
				}
			};

			_isStartup	=	Intent.GetBooleanExtra(
				StartupKey,
				false
			);
		}

		public void	OnBarItemClicked(
				ToolBar		sender,
				int			position
			)
		{
			if(sender == BottomBar)
			{
				// The Cancel icon was added with id 0 and is the only case; it closes with
				// Result.Ok. Id 1 from the OK icon falls through unhandled.
				switch(position)
				{
					case	0:
						SetResult(Result.Ok);
						Finish();
						break;
				}
			}
		}

		#endregion



		#region private method(s)

		/// <summary>
		/// The button argument is ignored. After a startup launch it opens SplashActivity with the
		/// license flag set, and in every case it finishes with Result.Ok.
		/// </summary>
		void	_CallBack_DoContinue( Messages.DialogButton	button)
		{
			if(_isStartup)
			{
				Intent	i	=	new Intent(this,	typeof(SplashActivity));
				i.PutExtra(SplashActivity.EXTRA_CALLED_FROM_LICENSE,	true);
				this.StartActivity(
					i
				);
			}
			this.SetResult(Result.Ok);
			Finish();
		}

		#endregion


		#region public static method(s)

		///	<summary>	Creat a file with ExternalStorageDirectory path
		///	which contains computer and licence ID</summary>
		public static void	SaveStatusReport( Context	context)
		{
			BluetoothAdapter	ble;
			ble	=	BluetoothAdapter.DefaultAdapter;
			if(ble.IsEnabled)
			{
				string	filename	=	Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
				filename	=	filename + "/ID.txt";
				if( File.Exists(filename))
				{
					File.Delete(filename);
				}

				StreamWriter	sw	=	null;

				try
				{
					sw	=	new StreamWriter(filename);
					sw.Write(
						LicenseManager.GetMachineCode()
						+	Common.CR
					);

					// Runs before GetLicenseInfo. The license line is added only when that info is
					// non-empty and IsFeatureSeven returns false.
					LicenseManager.CheckStoredLicense(	context);
					string	id	=	LicenseManager.GetLicenseInfo();
					if(id.Length > 0)
					{
						if(!LicenseManager.IsFeatureSeven())
						{
							sw.Write(
								id
								+	Common.CR
							);
						}
					}

				}
				catch {}
				finally
				{
					if(sw != null)
					{
						sw.Close();
						sw.Dispose();
					}
				}
			}
		}

		#endregion


		/// <summary>
		/// Returns true only when reactivation succeeds and every feature listed in content has a
		/// flag of 0 or less. An OK or KO marker is then written for the caller.
		/// </summary>
		public static	bool	ApplyStoredSelection(	Context	context,	string	content)
		{
			string	filename	=	Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
			filename	+=	"/RSP.txt";

			bool	b	=	false;
			if(File.Exists(filename + "/RSP.txt") )
			{
				File.Delete(filename + "/RSP.txt");
			}
			if(File.Exists(filename))
			{
				StreamReader	sr	=	null;
				string	str	=	"";

				try
				{
					sr	=	new StreamReader(filename);
					str	=	sr.ReadLine() ?? "";
				}
				catch(Exception)
				{
					str	=	"";
				}
				finally
				{
					if(sr != null)
					{
						sr.Close();
						sr.Dispose();
					}
				}
				File.Delete(filename);

				long	count	=	0;
				if(str.Length > LicenseManager.MIN_SIZE_RSP)
				{
					if(LicenseManager.TryReactivateLicense( context, str, out count))
					{
						int[]	results	=	LicenseManager.GetFeatureFlags();
						b	=	true;
						// Only even positions are read, each as one hex digit giving an index into
						// the flags. For content "3A5B", flags 3 and 5 are checked. A non-hex
						// digit or an out-of-range index throws out of this method.
						for(int i=0; i<content.Length; i+=2)
						{
							int	state	=	Convert.ToInt32( content[i] + "", 16);
							b	=	b	&&	(results[state] <= 0);
						}

						// Activation runs even when b is false; only the OK/KO marker depends on
						// the feature check.
						LicenseManager.ActivateLicense( context, str);
						LicenseManager.SaveLicenseTier( context, TextSize.New);

						StreamWriter	sw	=	null;
						try
						{
							sw	=	new StreamWriter(filename + "/RSP.txt");
							if(b)
							{
								sw.Write("OK" + Common.CR);
							}
							else
							{
								sw.Write("KO" + Common.CR);
							}
						}
						catch {}
						finally
						{
							if(sw != null)
							{
								sw.Close();
								sw.Dispose();
							}
						}
					}
				}
			}

			return(b);
		}
	}

}
