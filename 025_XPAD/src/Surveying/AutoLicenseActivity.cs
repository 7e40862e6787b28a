/*
 * Runs a two-page licence activation screen: a contact-data page and a questionnaire page share
 * one layout, and ShowDataPage and ShowVerifyPage switch between them by toggling view visibility.
 * The bottom bar drives every step through OnBarItemClicked: forward validates the input and sends
 * everything as one HTTP GET in a background waiting task, while the third button asks the server
 * for this device's licence and applies it. Background work and its completion handler communicate
 * only through a bool return value plus the activationStatus field. CheckLicenseOnServer writes
 * activationStatus, and OnLicenseChecked later reads it to pick the message to show.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using System;
using System.Collections;
using System.Net;
using XPAD;

namespace Surveying
{
	[Activity(Label = "ActivateLicenseAuto")]
	public partial class AutoLicenseActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		// QUESTIONARIO
		private const string SurveyUrlFormat = "http://www.activation-portal.example/xpadandroid/survey/default.asp?LANG={0}&SNDAUTO=true&newlic={1}&code1={2}&id1={3}&code2={4}&id2={5}&code3={6}&id3={7}&code4={8}&id4={9}&code5={10}&id5={11}&company={12}&user={13}&emailto={14}&hostid={15}&guid={16}&disp_brand={17}&disp_model={18}&disp_so={19}&disp_serial={20}&country={21}&phone={22}";
		private const string ConfirmUrlFormat = "http://www.activation-portal.example/xpadandroid/survey/default.asp?LANG={0}&CNFL=true&guid={1}";

		public const string StartupSuffix = "_startup";

		/// <summary>
		/// Its text is swapped between translations[18] and translations[19] so the same label
		/// heads whichever page is visible.
		/// </summary>
		private TextView hostIdLabel;
		private TextView confirmLabel;
		private TextView conditionsLabel;
		/// <summary>
		/// Five answer boxes, paired by index with the five questionEdits; SendSurvey and
		/// ValidateInput both rely on that pairing.
		/// </summary>
		private MIRITIA.Components.UI.TextEdit[] answerEdits;
		private MIRITIA.Components.UI.TextEdit[] questionEdits;
		private MIRITIA.Components.UI.PanelTextInput emailPanel;
		private MIRITIA.Components.UI.PanelTextInput companyPanel;
		private MIRITIA.Components.UI.PanelTextInput userPanel;
		private MIRITIA.Components.UI.PanelComboInput countryPanel;
		private MIRITIA.Components.UI.PanelTextInput phonePanel;

		/// <summary>
		/// When true, SendSurvey sends an empty string instead of the current licence info.
		/// </summary>
		private bool newLicense;
		/// <summary>
		/// Holds 0 while the data page is shown and 1 on the verify page; OnBarItemClicked reads it
		/// to decide what each button does.
		/// </summary>
		private int currentPage;
		/// <summary>
		/// Read from the launching intent; when set, ReturnToPrevious restarts SplashActivity
		/// before closing.
		/// </summary>
		private bool fromSplash;
		/// <summary>
		/// Result code shared between the background check and its completion handler: 99 means no
		/// usable reply, 30 means the server was unreachable, 0 means success, and any other value
		/// comes from LicenseManager.TryReactivateLicense.
		/// </summary>
		private long activationStatus;

		private ArrayList countryList;
		private string[] translations;

		public AutoLicenseActivity()
			: base(MIRITIA.Components.UI.AppBarOptions.None)
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			// The base class must be created and the layout set before any FindViewById call below
			// can find its views.
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.activatelicenseauto);

			// TRADUZIONE
			translations = MIRITIA.LanguageManager.LoadStrings("ACTIVATELICENSE");

			// DATI DA INTENT
			fromSplash = (Intent.GetBooleanExtra(StringTable.GetString2(32558), false));
			// Resets the per-screen state so every launch starts on the data page with no pending
			// result.
			newLicense = false;
			currentPage = 0;
			activationStatus = 0;

			// APP BAR
			base.AppBar.Title = (translations[0]);
			base.AppBar.SetDefaultAppIcon(Resource.Drawable.chiavi32, false);

			// BOTTOM BAR
			base.BottomBar.AddButton(Resource.Drawable.fwd);
			// The order of the AddButton calls fixes the positions that OnBarItemClicked receives:
			// 0, 1, then 2 for the text button.
			base.BottomBar.AddButton(Resource.Drawable.fwd);
			// This text button is position 2; ShowDataPage and ShowVerifyPage later replace its
			// caption.
			base.BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.None, translations[1]);
			base.BottomBar.RegisterBarListener(this);

			// *********************
			// COMPONENTI 
			// *********************

			// HOST ID
			MIRITIA.Components.UI.PanelLabelInput panHostID = FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.panHostID);
			panHostID.Caption = translations[2];
			hostIdLabel = FindViewById<TextView>(Resource.Id.txtHostID);


			// COMPANY
			companyPanel = FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panCompanyAuto);
			companyPanel.EditComponent.SetUpperCaseEdit();
			companyPanel.Caption = translations[3];
			// The company field is shown but cannot be edited or focused, and ValidateInput never
			// checks it.
			companyPanel.EditComponent.ReadOnly = (true);
			companyPanel.EditComponent.Enabled = (false);

			// USER
			userPanel = FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panUserAuto);
			userPanel.EditComponent.SetUpperCaseEdit();
			userPanel.Caption = translations[4];

			// EMAIL
			emailPanel = FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panEmailAuto);
			emailPanel.Caption = translations[5];

			// SEI SICURO?
			confirmLabel = FindViewById<TextView>(Resource.Id.txtSeiSicuraAuto);
			confirmLabel.Text = translations[6];

			// CONDIZIONI
			conditionsLabel = FindViewById<TextView>(Resource.Id.txtCondizioniAuto);
			conditionsLabel.Text = translations[7];

			// DOMANDE DEL QUESTIONARIO
			answerEdits = new MIRITIA.Components.UI.TextEdit[5];
			answerEdits[0] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtRispAuto1);
			answerEdits[0].SetUpperCaseEdit();
			answerEdits[1] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtRispAuto2);
			answerEdits[1].SetUpperCaseEdit();
			answerEdits[2] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtRispAuto3);
			answerEdits[2].SetUpperCaseEdit();
			answerEdits[3] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtRispAuto4);
			answerEdits[3].SetUpperCaseEdit();
			answerEdits[4] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtRispAuto5);
			answerEdits[4].SetUpperCaseEdit();

			questionEdits = new MIRITIA.Components.UI.TextEdit[5];
			questionEdits[0] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtQuestAuto1);
			questionEdits[0].SetUpperCaseEdit();
			questionEdits[1] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtQuestAuto2);
			questionEdits[1].SetUpperCaseEdit();
			questionEdits[2] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtQuestAuto3);
			questionEdits[2].SetUpperCaseEdit();
			questionEdits[3] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtQuestAuto4);
			questionEdits[3].SetUpperCaseEdit();
			questionEdits[4] = FindViewById<MIRITIA.Components.UI.TextEdit>(Resource.Id.txtQuestAuto5);
			questionEdits[4].SetUpperCaseEdit();

			// DOMANDE DELLO SPINNER
			countryList = new ArrayList();
			// The list must be filled before SetSpinner receives it below, because the spinner is
			// built from its contents.
			FillCountryList();

			// PAESE
			countryPanel = FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resource.Id.panUSBAuto);
			countryPanel.ComboComponent.SetUpperCaseEdit();
			countryPanel.Caption = translations[8];
			// The panel caption doubles as the spinner title, so the caption has to be set first.
			countryPanel.ComboComponent.SetSpinner(countryPanel.Caption, countryList, 20);

			// PHONE
			phonePanel = FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.panPhoneAuto);
			phonePanel.EditComponent.SetUpperCaseEdit();
			phonePanel.Caption = translations[9];

			// *********************
			// INIZIO
			// *********************

			// FIRST STEP
			ShowDataPage();

			UpdateTimeZone();

			// FOCUS
			answerEdits[0].RequestFocus();
		}

		// ELENCO DEI PAESI
		private void FillCountryList()
		{
			// Each id is resolved through StringTable in array order, and that order becomes the
			// order of entries in the country spinner.
			int[] nameIds =
			{
				43014, 43037, 43064, 43079, 43094, 43123, 43138, 43151, 43168, 43189,
				43228, 43247, 43262, 43273, 43292, 43307, 43328, 43343, 43358, 43379,
				43396, 43411, 43426, 43439, 43450, 43465, 43478, 43493, 43538, 43555,
				43582, 43595, 43656, 43701, 43714, 43731, 43756, 43771, 43788, 43805,
				43818, 43839, 43868, 43917, 43926, 43937, 43948, 43981, 44028, 44045,
				44060, 44099, 44132, 44157, 44178, 44205, 44220, 44229, 44242, 44271,
				44286, 44303, 44320, 44357, 44368, 44403, 44418, 44441, 44456, 44471,
				44488, 44521, 44548, 44557, 44572, 44585, 44612, 44645, 44700, 44711,
				44724, 44739, 44754, 44765, 44784, 44797, 44816, 44831, 44852, 44861,
				44880, 44897, 44910, 44937, 44950, 44961, 45028, 45045, 45084, 45099,
				45114, 45125, 45144, 45153, 45162, 45175, 45190, 45213, 45224, 45239,
				45250, 45263, 45276, 45297, 45308, 45325, 45338, 45359, 45368, 45381,
				45396, 45411, 45426, 45437, 45464, 45483, 45504, 45535, 45554, 45575,
				45588, 45605, 45622, 45631, 45642, 45675, 45696, 45717, 45736, 45751,
				45790, 45803, 45824, 45839, 45852, 45869, 45890, 45911, 45926, 45947,
				45978, 45993, 46004, 46015, 46038, 46079, 46104, 46131, 46154, 46173,
				46184, 46199, 46208, 46237, 46260, 46309, 46322, 46331, 46348, 46359,
				46406, 46419, 46452, 46527, 46550, 46583, 46600, 46609, 46622, 46639,
				46662, 46673, 46688, 46703, 46716, 46729, 46762, 46787, 46830, 46853,
				46878, 46929, 46994, 47005, 47026, 47069, 47094, 47109, 47122, 47165,
				47186, 47211, 47230, 47247, 47264, 47295, 47310, 47335, 47424, 47447,
				47458, 47477, 47488, 47505, 47550, 47569, 47582, 47605, 47616, 47629,
				47650, 47667, 47684, 47707, 47716, 47731, 47742, 47781, 47796, 47809,
				47834, 47883, 47896, 47909, 47924, 47995, 48036, 48065, 48092, 48147,
				48186, 48201, 48222, 48237, 48262, 48281, 48296, 48309, 48326, 48361,
				48390
			};

			foreach (int id in nameIds)
			{
				countryList.Add(StringTable.GetString2(id));
			}
		}

		// GESTIONE BOTTOM BAR
		public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
		{
			// INDIETRO
			if (position == 0)
			{
				// On the data page, back cancels the activity; on the verify page it only returns
				// to the data page.
				if (currentPage == 0)
				{
					// USCITA
					base.SetResult(Result.Canceled);
					Finish();
				}
				else
				{
					// VISUALIZZO LA PRIMA PAGINA
					ShowDataPage();
				}

				// AVANTI
			}
			else if (position == 1 && currentPage == 0)
			{
				// Forward acts only on the data page, and only after every input check passes.
				if (ValidateInput())
				{
					if (BluetoothAdapter.DefaultAdapter.IsEnabled)
					{
						// SendSurvey runs as the task's main step, and OnSurveySent receives its
						// bool result to decide what to show.
						WaitingDialogTask ocb = new WaitingDialogTask(this, base.AppBar.Title, translations[10], new WaitingDialogTaskMainProc(SendSurvey), new ProgressDialogTaskCompleteProc(OnSurveySent));
						ocb.Execute(new Java.Lang.Object[] { "" });
					}
					else
					{
						MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[12]);
					}
				}

				// AVANTI
			}
			else if (position == 2 && currentPage == 0)
			{
				// CON I DATI INSERITI VERIFICO L'ATTIVAZIONE SUL SERVER

				WaitingDialogTask ocb2 = new WaitingDialogTask(this, base.AppBar.Title, translations[11], new WaitingDialogTaskMainProc(CheckLicenseOnServer), new ProgressDialogTaskCompleteProc(OnLicenseChecked));
				ocb2.Execute(new Java.Lang.Object[] { "" });
			}
		}

		// VALIDAZIONE DELLE RICHIESTE INSERITE
		private bool ValidateInput()
		{
			// The email must be non-blank and contain '@' after the first character: "a@b" has
			// IndexOf 1 and passes, while "@b" (0) or "ab" (-1) fail.
			if (emailPanel.EditComponent.Text.ToUpper().Trim().Length == 0 || emailPanel.EditComponent.Text.IndexOf('@') <= 0)
			{
				MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[13]);
				emailPanel.EditComponent.RequestFocus();
				return false;
			}

			if (userPanel.EditComponent.Text.ToUpper().Trim().Length == 0)
			{
				MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[14]);
				userPanel.EditComponent.RequestFocus();
				return false;
			}

			if (countryPanel.ComboComponent.Text.ToUpper().Trim().Length == 0)
			{
				MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[15]);
				countryPanel.ComboComponent.RequestFocus();
				return false;
			}

			bool flag = true;

			// The scan stops at the first blank answer. Only a blank first answer is an error; for
			// example, if answers 1 and 2 are filled and answer 3 is blank, questions 1 and 2 are
			// checked and the method returns true.
			for (int n = 0; n < 5; n += 1)
			{
				if (answerEdits[n].Text.ToUpper().Trim().Length == 0)
				{
					if (n == 0)
					{
						MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[16]);
						answerEdits[n].RequestFocus();
						flag = false;
					}

					break;
				}

				// Every non-blank answer needs a non-blank question with the same index.
				if (questionEdits[n].Text.ToUpper().Trim().Length == 0)
				{
					MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[17]);
					questionEdits[n].RequestFocus();
					flag = false;
					break;
				}
			}

			return flag;
		}

		// MOSTRO LE FORM DI RACCOLTA DATI
		private void ShowDataPage()
		{
			// Resetting currentPage here is what lets the back button cancel again from this page.
			currentPage = 0;
			hostIdLabel.Text = translations[18];

			confirmLabel.Visibility = (ViewStates.Gone);
			conditionsLabel.Visibility = (ViewStates.Gone);

			for (int n = 0; n < 5; n += 1)
			{
				answerEdits[n].Visibility = (ViewStates.Gone);
				questionEdits[n].Visibility = (ViewStates.Gone);
			}

			companyPanel.Visibility = (ViewStates.Visible);
			emailPanel.Visibility = (ViewStates.Visible);
			userPanel.Visibility = (ViewStates.Visible);
			countryPanel.Visibility = (ViewStates.Visible);
			phonePanel.Visibility = (ViewStates.Visible);

			// BOTTOM BAR
			base.BottomBar.SetButtonText(2, translations[1]);
		}

		// MOSTRO LA FORM DI VERIFICA
		private void ShowVerifyPage(MIRITIA.Messages.DialogButton button)
		{
			// Taking the DialogButton parameter lets this method be passed as the callback of the
			// success message in OnSurveySent.
			currentPage = 1;

			hostIdLabel.Text = translations[19];
			confirmLabel.Visibility = (ViewStates.Visible);
			conditionsLabel.Visibility = (ViewStates.Visible);

			for (int n = 0; n < 5; n += 1)
			{
				answerEdits[n].Visibility = (ViewStates.Visible);
				questionEdits[n].Visibility = (ViewStates.Visible);
			}

			companyPanel.Visibility = (ViewStates.Gone);
			emailPanel.Visibility = (ViewStates.Gone);
			userPanel.Visibility = (ViewStates.Gone);
			countryPanel.Visibility = (ViewStates.Gone);
			phonePanel.Visibility = (ViewStates.Gone);

			// BOTTOM BAR
			base.BottomBar.SetButtonText(2, translations[0]);
		}

		// ATTIVAZIONE LICENZA
		private bool SendSurvey(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
		{
			// The licence tier is saved before any network call, so it stays saved even if the
			// request below fails.
			LicenseManager.SaveLicenseTier(this, TextSize.Activation);

			string[] questD = new string[5];
			string[] questC = new string[5];

			// The arrays are pre-filled with empty strings and then overwritten with the field
			// texts.
			for (int n = 0; n < questD.Length; n += 1)
			{
				questD[n] = "";
			}

			for (int n = 0; n < 5; n += 1)
			{
				questD[n] = answerEdits[n].Text;
			}

			for (int n = 0; n < questC.Length; n += 1)
			{
				questC[n] = "";
			}

			for (int n = 0; n < 5; n += 1)
			{
				questC[n] = questionEdits[n].Text;
			}

			string lsCodLanguage;

			// The language code depends on the main activity's language suffix; if that activity
			// or its settings are null, the non-Italian code is used.
			if (XPAD.MainActivity.AppActivity != null && XPAD.MainActivity.AppActivity.AppSettings != null && XPAD.MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ITALIAN)
			{
				lsCodLanguage = StringTable.GetString2(467);
			}
			else
			{
				lsCodLanguage = StringTable.GetString2(540);
			}

			string lsMachineCode = LicenseManager.GetMachineCode();
			string lsAuto;
			string lsEmail = emailPanel.EditComponent.Text;

			if (newLicense)
			{
				lsAuto = "";
			}
			else
			{
				lsAuto = LicenseManager.GetLicenseInfo();
			}

			string lsODTInc = "";
			string lsODTTran = "";

			// INFO MACCHINA DA PASSARE
			string lsHostID = LicenseManager.GetOrCreateDeviceId(this);
			// Manufacturer and model are upper-cased; the OS release string is sent unchanged.
			string lsBrand = Build.Manufacturer.ToUpper();
			string lsModel = Build.Model.ToUpper();
			string lsSO = Build.VERSION.Release;

			// UTENTE, PAESE e PHONE
			string lsUser = userPanel.EditComponent.Text;
			string lsCountry = countryPanel.ComboComponent.Text;

			string lsPhone = phonePanel.EditComponent.Text;

			bool isSuccessful = false;

			// The 23 values are substituted positionally, in exactly this argument order, into the
			// format string fetched from StringTable; reordering them changes which query value
			// each one fills.
			Uri oUri = new Uri(string.Format(StringTable.GetString2(48401), lsCodLanguage, lsAuto, questD[0], questC[0], questD[1], questC[1], questD[2], questC[2], questD[3], questC[3], questD[4], questC[4], lsODTInc, lsODTTran, lsEmail, lsMachineCode, lsHostID, lsBrand, lsModel, lsSO, lsUser, lsCountry, lsPhone));

			try
			{
				HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(oUri);
				// With redirects off, a redirect response comes back as a non-OK status, so only a
				// direct 200 counts as success.
				oRequest.AllowAutoRedirect = false;
				HttpWebResponse oResponse = (HttpWebResponse)oRequest.GetResponse();
				isSuccessful = (oResponse.StatusCode == HttpStatusCode.OK);
				oResponse.Close();

			}
			catch { }

			return isSuccessful;
		}


		private void OnSurveySent(bool success)
		{
			if (success)
			{
				// Both success texts are joined by Common.CRCR, and ShowVerifyPage runs as the
				// message callback.
				MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[20] + MIRITIA.Core.Common.CRCR + translations[21], new MIRITIA.Messages.MessageProc(ShowVerifyPage), true);
			}
			else
			{
				MIRITIA.Messages.MessageWarningOK(this, base.AppBar.Title, translations[22] + MIRITIA.Core.Common.CRCR + translations[23]);
			}
		}

		// RICHIESTA ATTIVAZIONE
		private void SendActivationRequest()
		{
			// The same device id is sent to the server in CheckLicenseOnServer and
			// IsServerReachable.
			string lsGUID = LicenseManager.GetOrCreateDeviceId(this);
			Uri oUri = new Uri(string.Format(StringTable.GetString2(49055), StringTable.GetString2(467), lsGUID));

			try
			{
				HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(oUri);
				oRequest.AllowAutoRedirect = false;

				HttpWebResponse oResponse = (HttpWebResponse)oRequest.GetResponse();
				// The status code is not checked here: any response that does not throw lets
				// ClearDeviceId run.
				oResponse.Close();

				// If the request throws, ClearDeviceId is skipped and the device id is left as it
				// was.
				LicenseManager.ClearDeviceId(this);
			}
			catch
			{
			}
		}

		// VERIFICO LA CHIAVE NEL SERVER
		private bool CheckLicenseOnServer(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
		{
			bool flag = false;
			// Starts at 99 so that any exception in the try block leaves the "no reply" code for
			// OnLicenseChecked.
			activationStatus = 99;

			// IsServerReachable sends a request to the same URL first, so a full check makes two
			// requests before the download.
			if (IsServerReachable())
			{
				try
				{
					string lsGUID = LicenseManager.GetOrCreateDeviceId(this);
					Uri oUri = new Uri(StringTable.GetString2(49227) + lsGUID + StringTable.GetString2(49328));
					WebClient oWClient = new WebClient();
					string response = oWClient.DownloadString(oUri);

					string loError = response;

					// This runs after the reply is downloaded and before it is applied, whatever
					// the reply holds.
					SendActivationRequest();

					// TryReactivateLicense parses the server reply and writes activationStatus
					// through its out parameter; only if it returns true is the reply applied and
					// the tier switched to Unlock.
					if (LicenseManager.TryReactivateLicense(this, loError, out activationStatus))
					{
						LicenseManager.ActivateLicense(this, loError);
						LicenseManager.SaveLicenseTier(this, TextSize.Unlock);

						activationStatus = 0;
						flag = true;
					}
				}
				catch
				{

				}

			}
			else
			{
				// 30 marks the unreachable case, which OnLicenseChecked reports with its own
				// message.
				activationStatus = 30;
			}

			return flag;
		}

		/// <summary>
		/// The status codes are checked in order: 99, then 30, then anything above 1. A failure
		/// with status 0 or 1 shows no message; status 5, for example, shows translations[27]
		/// followed by the code 5 between two fixed strings.
		/// </summary>
		private void OnLicenseChecked(bool success)
		{
			if (success)
			{
				ReturnToPrevious(MIRITIA.Messages.DialogButton.Ok);
			}
			else if (activationStatus == 99)
			{
				MIRITIA.Messages.MessageWarningOK(this, XPAD.MainActivity.APP_NAME, translations[24] + MIRITIA.Core.Common.CRCR + translations[25]);
			}
			else if (activationStatus == 30)
			{
				MIRITIA.Messages.MessageWarningOK(this, XPAD.MainActivity.APP_NAME, translations[26]);
			}
			else if (activationStatus > 1)
			{
				MIRITIA.Messages.MessageWarningOK(this, XPAD.MainActivity.APP_NAME, translations[27] + MIRITIA.Core.Common.CRCR + StringTable.GetString2(26964) + activationStatus.ToString() + StringTable.GetString2(2681));
			}
		}

		// VERIFICA DI ATTIVAZIONE CON RITORNO ALLA SCHERMATA PRECEDENTE
		private void ReturnToPrevious(MIRITIA.Messages.DialogButton button)
		{
			// SE VIENE DA SPLASH VISUALIZZO
			if (fromSplash)
			{
				// A splash launch is restarted with a boolean extra set to true.
				Intent g = new Intent(this, typeof(XPAD.SplashActivity));
				g.PutExtra(StringTable.GetString2(4644), true);
				StartActivity(g);
			}

			// The result is Canceled here as well, so callers get the same result code as when the
			// user presses back.
			base.SetResult(Result.Canceled);
			Finish();
		}

		// PRESENZA DELLA CONNESSIONE AD INTERNET
		private bool IsServerReachable()
		{
			// Stays false unless a request completes with a direct 200; any exception also leaves
			// it false.
			bool c = false;

			string lsGUID = LicenseManager.GetOrCreateDeviceId(this);
			// This is the same URL that CheckLicenseOnServer downloads, so this call probes the
			// exact resource used afterwards.
			Uri oUri = new Uri(StringTable.GetString2(49227) + lsGUID + StringTable.GetString2(49328));

			try
			{
				HttpWebRequest oRequest = (HttpWebRequest)System.Net.WebRequest.Create(oUri);
				oRequest.AllowAutoRedirect = false;
				HttpWebResponse oResponse = (HttpWebResponse)oRequest.GetResponse();
				c = (oResponse.StatusCode == HttpStatusCode.OK);
				oResponse.Close();
			}
			catch
			{ }

			return c;
		}
	}
}
