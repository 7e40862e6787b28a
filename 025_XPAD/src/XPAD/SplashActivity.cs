/*
 * Shows the launch screen and decides where the app goes next: it loads the interface language and
 * the "Splash" string table, fills in the logo, version and status labels, and then routes the
 * user on every resume. The route depends on intent flags, the system font scale, a pending
 * language choice and the stored licence state. The flow can end in the main activity, the about,
 * licence or end-user-licence screens, or a dialog whose callback re-enters the same chain.
 * Because OnResume restarts the routing, coming back from display settings runs the whole check
 * again.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Bluetooth;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views.Animations;
using Android.Views;
using System.Timers;
using MIRITIA.Components.UI;
using MIRITIA;
using Surveying;
using XPAD.Settings;

namespace XPAD {
  /// <summary>
  /// MainLauncher makes this activity the entry point opened from the launcher icon.
  /// </summary>
  [Activity(Label = "X•PAD", MainLauncher = true)]
  public class SplashActivity : Activity {
    #region Constants
    public const String PARAM_CHECK_ENDUSERLICENSE = "_chkEndUserLicense";
    #endregion Constants

    #region Properties

    #region Attributes

    private ImageView ivLogo, ivCross, ivCircle1;
    private TextView tvVersion, tvWelcome1, tvWelcome2, tvLicense, tvWait;
    private LinearLayout llWarning;

    /// <summary>
    /// Splash strings addressed by position; indices up to 52 are read, so the table must have at
    /// least 53 entries.
    /// </summary>
    private string[] _arrStBoardStrings;

    // The about screen reopens the splash with this flag (read in OnCreate as "_backFromAbout").
    public const string PARAM_SKIPSPLASH = "_backFromAbout";
    // The licence screen reopens the splash with this flag after an activation at startup; the splash runs its whole check again.
    public const string EXTRA_CALLED_FROM_LICENSE = "_calledFromLicense";
    /// <summary>
    /// Intent flags read once in OnCreate; they pick the first matching branch in
    /// OnLoadingFinished.
    /// </summary>
    private bool _bReOpenedFromAbout = false;
    private bool _bProtectedApp = false;
    private String _sSerialNumber = "";

    private bool _bLanguageChange;
    /// <summary>
    /// Language codes parallel to the menu positions built in CreateMenuPage, so a chosen position
    /// indexes straight into this array.
    /// </summary>
    string[] _stLanguages = new string[3];

    #region Animations

    private Animation _animRotate;
    private Timer _timerImageRotate;

    #endregion Animations

    #endregion Attributes
    #region Constructors
    #endregion Constructors
    #region Activity Events (Override)

    protected override void OnCreate(Bundle bundle) {
      base.OnCreate(bundle);

      _bReOpenedFromAbout = Intent.GetBooleanExtra("_backFromAbout", false);
      _bProtectedApp = Intent.GetBooleanExtra("_bProtectedApp", false);
      // A missing serial becomes an empty string, so ApplyStoredSelection never receives null.
      _sSerialNumber = Intent.GetStringExtra("_sSerialNumber") ?? "";

      _bLanguageChange = Intent.GetBooleanExtra("_bLanguageChange", false);

      // Language and theme setup runs on every creation, a restore from saved state included: the
      // views below read the strings, and a process killed in the background has no language loaded.
      MainActivity.SetThemesAndStyles();
      LanguageManager.InitializeLanguageManager(System.Reflection.Assembly.GetExecutingAssembly(), "Resources.Strings", ApplicationSettings.GetLanguage(this));

      // Loaded before any label is set, because the label texts below come from this table.
      _arrStBoardStrings = LanguageManager.LoadStrings("Splash");

      SetContentView(Resource.Layout.SplashLayout);
      // Sets the enter animation for this screen and the exit fade for the one it replaces.
      OverridePendingTransition(Resource.Animation.splash_container_in, Resource.Animation.activity_fade_out);

      ivLogo = (ImageView)FindViewById(Resource.Id.ivLogo);
      ivLogo.SetImageResource(Resource.Drawable.xpadlogobest);
      ivCross = (ImageView)FindViewById(Resource.Id.ivCross);
      ivCircle1 = (ImageView)FindViewById(Resource.Id.ivCircle1);

      tvVersion = (TextView)FindViewById(Resource.Id.tvVersion);
      tvVersion.Text = MainActivity.APP_VERSION;
      tvWelcome1 = (TextView)FindViewById(Resource.Id.tvWelcome1);
      tvWelcome2 = (TextView)FindViewById(Resource.Id.tvWelcome2);
      tvLicense = (TextView)FindViewById(Resource.Id.tvLicense);
      tvLicense.Text = _arrStBoardStrings[0];
      tvWait = (TextView)FindViewById(Resource.Id.tvWait);
      tvWait.Text = _arrStBoardStrings[2];
      llWarning = (LinearLayout)FindViewById(Resource.Id.llWarning);
    }

    protected override void OnStart() {
      base.OnStart();
    }

    protected override void OnStop() {
      base.OnStop();
    }

    protected override void OnResume() {
      base.OnResume();
      // Routing runs on each resume, not only on the first one, so returning from a launched
      // settings screen repeats the checks.
      OnLoadingFinished();
    }

    /// <summary>
    /// Branches are tried in order and only the first match runs; the about and protected-app cases
    /// finish the splash at once, while the others leave it open behind a dialog or the next
    /// activity.
    /// </summary>
    private void OnLoadingFinished() {
      if (_bReOpenedFromAbout) {
        LicenseActivity.SaveStatusReport(this);
        Finish();
      } else if (_bProtectedApp) {
        bool bLicFromAbout = LicenseActivity.ApplyStoredSelection(this, _sSerialNumber);
        // The result of applying the stored selection decides whether CheckLicense may go on to
        // Start; the splash finishes either way.
        CheckLicense(bLicFromAbout);
        Finish();
      } else if (CheckIsFontScaleMore()) {
        MIRITIA.Messages.MessageInformationYesNo(this, _arrStBoardStrings[4], _arrStBoardStrings[5] + MIRITIA.Core.Common.CR + _arrStBoardStrings[6] + MIRITIA.Core.Common.CRCR + _arrStBoardStrings[45], _arrStBoardStrings[7], DialogAbout);
      } else if (_bLanguageChange && !ApplicationSettings.GetEndUserLicense(this)) {
        CreateMenuPage();
      } else {
        CheckLicense(true);
      }
    }

    private void CreateMenuPage() {
      int cuurentLanguage;
      string[] stData = new string [3];
      _stLanguages = new string[3];
      // GetLanguagesList fills the display names (stData) and the codes (_stLanguages) through
      // ref, and the arrays may be replaced.
      MIRITIA.LanguageManager.GetLanguagesList(ref stData, ref _stLanguages, "", out cuurentLanguage);

      List<QuickAction> list = new List<QuickAction>();
      // Each menu item's id is its index, which OnMenuItemListDetection later uses to look up the
      // code.
      for (int i = 0; i < stData.Length; i = i + 1) {
        list.Add(new QuickAction(stData[i], i));
      }

      Dialogs.DialogMenuList(this, "Languages", list, false, true, Resources.GetDimensionPixelSize(Resource.Dimension.DiameterMedium), OnMenuItemListDetection, OnMenuItemListCancel);
    }

    /// <summary>
    /// An out-of-range position leaves the language unchanged, but the end-user licence screen
    /// still opens.
    /// </summary>
    private void OnMenuItemListDetection(int iPos) {
      if (iPos >= 0 && iPos < _stLanguages.Length) {
        ApplicationSettings.SetLanguage(this, _stLanguages[iPos]);
      }

      Intent itent = new Intent(this, typeof(License.EndUserLicense));
      this.StartActivity(itent);
    }

    private void OnMenuItemListCancel() {
      Finish();
    }

    protected override void OnPause() {
      base.OnPause();
    }
    #endregion Activity Events (Override)

    #region Methods

    /// <summary>
    /// Returns the stored "show warning" setting only when the font scale is not exactly 1.0; for
    /// example, a scale of 1.15 with the setting true shows the dialog, and a scale of 1.0 never
    /// does.
    /// </summary>
    private bool CheckIsFontScaleMore() {
      bool bFromConf = ApplicationSettings.GetShowMessageCheckFontSize(this);
      float _fScale = this.Resources.Configuration.FontScale;
      if (_fScale < 1.0f || _fScale > 1.0f) { return bFromConf; }
      return false;
    }

    private void DialogAbout(MIRITIA.Messages.DialogButton eDialogButton, bool bCheckBoxChecked) {
      // The checkbox state becomes the stored flag, so the re-run in the No branch skips the font
      // dialog only when the box was left unchecked.
      ApplicationSettings.SetShowMessageCheckFontSize(this, bCheckBoxChecked == true);
      if (eDialogButton == MIRITIA.Messages.DialogButton.Yes) {
        Intent itent = new Intent("android.settings.DISPLAY_SETTINGS");
        this.StartActivity(itent);
      } else {
        OnLoadingFinished();
      }
    }

    /// <summary>
    /// bStart only controls the final Start call; the About launch, the expiry dialog and the
    /// unlicensed paths run whatever its value.
    /// </summary>
    public void CheckLicense(bool bStart) {
      if (LicenseManager.CheckStoredLicense(this)) {
        if (LicenseManager.IsFeatureSeven()) {
          tvLicense.Visibility = ViewStates.Gone;
          tvWait.Visibility = ViewStates.Visible;
        }
        else if (LicenseManager.IsFeatureSixteen()) {
          tvLicense.Visibility = ViewStates.Gone;
          tvLicense.Text = "";
          tvWait.Visibility = ViewStates.Visible;
          tvWait.Text = "";
        }
        else {
          tvLicense.Visibility = ViewStates.Visible;
          tvWait.Visibility = ViewStates.Gone;
        }
        var _licAuthCode = LicenseManager.LoadLicenseTier(this);
        // With a fully valid tier the About screen opens with the same "_bProtectedApp" extra that
        // OnCreate reads, and the tier is stored.
        if (_licAuthCode == TextSize.LicOK) {
          Intent intentLaunch = new Intent(this, typeof(XPAD.Misc.AboutActivity));
          intentLaunch.PutExtra("_bProtectedApp", true);
          this.StartActivity(intentLaunch);
          LicenseManager.SaveLicenseTier(this, _licAuthCode);
          return;
        }

        int _n;
        // The expiry dialog appears only when a day count is available and it is zero or less;
        // otherwise the flow falls through to Start.
        if(LicenseManager.TryGetDaysRemaining(out _n)) {
          if(_n <= 0) {
            string _sMsg = "";
            if (LicenseManager.IsFeatureSeven()) {
              _sMsg = _arrStBoardStrings[41] + MIRITIA.Core.Common.CRCR;
            }
            else {
              _sMsg = _arrStBoardStrings[42] + MIRITIA.Core.Common.CRCR;
            }
            // The remaining-day count is printed after " *", so a licence three days past expiry
            // shows " *-3".
            string _sLicExpirateMessage = _sMsg + _arrStBoardStrings[43] + MIRITIA.Core.Common.CRCR + _arrStBoardStrings[44] + " *" + _n + MIRITIA.Core.Common.CRCR + _arrStBoardStrings[46];
            MIRITIA.Messages.MessageInformationYesNo(this, MainActivity.APP_NAME, _sLicExpirateMessage, OnMessageInformationYesNo);
            return;
          }
        }
        if (bStart) {
          Start();
        }
      } else {
        if (LicenseManager.IsLicenseBlocked()) {
          MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, _arrStBoardStrings[49] + MIRITIA.Core.Common.CRCR + _arrStBoardStrings[52], StartWithoutLic);
          return;
        }
        if (LicenseManager.HasStoredLicense()) {
          if (!LicenseManager.IsActivationValid()) {
            string _sMsg = _arrStBoardStrings[36] + MIRITIA.Core.Common.CRCR;
            _sMsg = _sMsg + _arrStBoardStrings[39] + MIRITIA.Core.Common.CRCR;
            _sMsg = _sMsg + _arrStBoardStrings[38] + LicenseManager.GetLicenseInfo();
            MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, _sMsg, StartWithoutLic);
            return;
          }
        }
        // With no stored licence problem to report, the flow goes straight to the unlicensed
        // choice, passing Ok only because the callback signature requires a button.
        StartWithoutLic(MIRITIA.Messages.DialogButton.Ok);
      }
    }

    private void Start() {
      // The sound and the 1750 ms pause run on a separate thread so they do not block the UI
      // thread.
      System.Threading.Thread threadStart = new System.Threading.Thread(ActivityStart);
      threadStart.Start();
    }

    private void ActivityStart() {
      MIRITIA.Core.Sound.PlaySound(Assets.OpenFd("SOUNDS/football.ogg"));
      System.Threading.Thread.Sleep(1750);
      StartActivity(typeof(MainActivity));
    }

    /// <summary>
    /// No leads to the unlicensed path; Yes, or any other button, starts the app despite the
    /// expiry.
    /// </summary>
    private void OnMessageInformationYesNo(MIRITIA.Messages.DialogButton result) {
      if (result == MIRITIA.Messages.DialogButton.No) {
        StartWithoutLic(result);
      } else {
        Start();
      }
    }

    /// <summary>
    /// The button argument is not read. A two-option menu is offered only when licensing is enabled
    /// and a connection exists; otherwise the licence screen opens directly.
    /// </summary>
    private void StartWithoutLic(MIRITIA.Messages.DialogButton result) {
      if (LicenseManager.IsLicensingEnabled) {
        if (MIRITIA.Core.Utils.CheckInternet(this)) {
          List<QuickAction> _lstItems = new List<QuickAction>();
          // Ids 0 and 1 match the positions OnMenuItemValidation tests, so any other position does
          // nothing.
          _lstItems.Add(new QuickAction(_arrStBoardStrings[28], ((long)0)));
          _lstItems.Add(new QuickAction(_arrStBoardStrings[29], ((long)1)));

          Dialogs.DialogMenuList(this, _arrStBoardStrings[27], _lstItems, true, false, Resources.GetDimensionPixelSize(Resource.Dimension.DiameterMedium), OnMenuItemValidation);
          return;
        }
      }
      OpenLicenseActivity();
    }

    private void OnMenuItemValidation(int iPos) {
      if (iPos == 0) { 
        OpenAutoLicenseActivity();
      }	else if(iPos == 1) {
        OpenLicenseActivity();
      }
    }

    private void OpenAutoLicenseActivity() {
      // Asking for Bluetooth does not wait for the user's answer; the licence activity is started
      // straight after.
      if (!BluetoothAdapter.DefaultAdapter.IsEnabled) {
        ActivateBT activateBT = new ActivateBT(this);
        activateBT.Execute("");
      }
      var intent = new Intent(this, typeof(AutoLicenseActivity));
      intent.PutExtra("fromFileManager", false);
      // ClearTop brings an existing instance of the target activity forward and removes the
      // activities above it.
      intent.SetFlags(ActivityFlags.ClearTop);
      this.StartActivity(intent);
    }

    private void OpenLicenseActivity() {
      if (!BluetoothAdapter.DefaultAdapter.IsEnabled) {
        ActivateBT activateBT = new ActivateBT(this);
        activateBT.Execute("");
      }
      var intent = new Intent(this, typeof(LicenseActivity));
      intent.PutExtra("fromFileManager", false);
      intent.SetFlags(ActivityFlags.ClearTop);
      this.StartActivity(intent);
    }

    /// <summary>
    /// Its only background work is sending the system request to enable Bluetooth through the
    /// stored context; the pre and post steps are empty and the result is always true.
    /// </summary>
    public class ActivateBT : AsyncTask<Java.Lang.String, int, bool> {
      Context context;

      public ActivateBT(Context context) {
        this.context = context;
      }

      protected override void OnPreExecute() {
      }

      protected override bool RunInBackground(params Java.Lang.String[] @params) {
        Intent discoverableIntent = new Intent(BluetoothAdapter.ActionRequestEnable);
        context.StartActivity(discoverableIntent);
        return true;
      }

      protected override void OnPostExecute(bool result) {
      }
    }
    #endregion Methods

    #endregion Properties
  }
}
