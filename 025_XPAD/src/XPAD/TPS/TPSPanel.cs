/*
 * Builds the control strip for a total station: it inflates the panel layout, finds five buttons
 * and wires their clicks to public events, which fire only while the panel is Enabled. SetTPS must
 * be called first, because it stores the instrument that Update reads. Update redraws the measure
 * button from the ATR, robotic and lock state and from the smart pole's localization status. It
 * redraws only when a cached value differs or a redraw is forced. It also swaps the power button's
 * icon, using the button's Tag as the flag.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Update;
using Surveying;
using XPAD.SmartPole;

namespace XPAD.TPS
{
    public class TPSPanel : RelativeLayout
    {
        private Button btSetup;
        private Button btMode;
        private Button btMeasure;
        private ImageButton btPower;
        private ImageButton btEDMMode;

        private Activity mActivity;
        /// <summary>
        /// Set only by SetTPS, and Update dereferences it, so Update must not run before SetTPS.
        /// </summary>
        private TPSInstrument mTPS;
        private CommandLineInvoker mDoc;

        /// <summary>
        /// Starts as Unknown, so the first robotic Update counts a known lock status as a change
        /// and draws it.
        /// </summary>
        private TPSLockStatus mLockStatus;
        private bool mChanged = false;
        /// <summary>
        /// Snapshot of the smart pole state taken at the last robotic redraw; Update compares it
        /// with the manager's current values to decide whether to redraw.
        /// </summary>
        private SmartLocalSystemStatus mLocStatus;
        private bool mShowLocStatus;

        /// <summary>
        /// Localized command strings, indexed by resource ids in SetTPS, Update and
        /// SetTPSSetupInfo.
        /// </summary>
        private string[] sTexts;

        /// <summary>
        /// Every constructor calls Initialize, so the panel is wired the same way whether it is
        /// built in code or inflated from XML.
        /// </summary>
        public TPSPanel(Context context) : base(context)
        {
            Initialize(context);
        }

        public TPSPanel(Context context, IAttributeSet attrs):base(context, attrs)
        {
            Initialize(context);
        }

        public TPSPanel(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// The measure button raises OnTPSSettingsClick and the power button raises OnEBubbleClick;
        /// each event is raised only while Enabled and only when it has a subscriber.
        /// </summary>
        public event EventHandler OnTPSSetupClick;
        public event EventHandler OnModeClick;
        public event EventHandler OnTPSSettingsClick;
        public event EventHandler OnEBubbleClick;
        public event EventHandler OnEDMClick;

        private void Initialize(Context context)
        {
            sTexts = LanguageManager.LoadStrings(Resource.Array.CommandsArray);
            // Inflating into this panel must come before the FindViewById calls, since the buttons
            // only exist once the layout is attached.
            LayoutInflater.From(context).Inflate(Resource.Layout.TPSPanel, this);
            btSetup = FindViewById<Button>(Resource.Id.btSetup);
            btSetup.Click += btSetup_Click;
            btMode = FindViewById<Button>(Resource.Id.btMode);
            btMode.Click += btMode_Click;
            btMeasure = FindViewById<Button>(Resource.Id.btMeasure);
            btMeasure.Click += btMeasure_Click;
            btEDMMode = FindViewById<ImageButton>(Resource.Id.btEDMMode);
            btEDMMode.Click += btEDMMode_Click;
            btPower = FindViewById<ImageButton>(Resource.Id.btPower);
            btPower.Click += btPower_Click;
            mLockStatus = TPSLockStatus.Unknown;
            mChanged = false;
        }

        public void SetTPS(Activity activity, TPSInstrument tps, CommandLineInvoker doc)
        {
            mActivity = activity;
            mDoc = doc;
            mTPS = tps;

            // Robotic and ATR instruments get their measure label from a forced Update; any other
            // instrument gets a fixed measure icon and text.
            if (mTPS.IsRobotic || mTPS.IsATR)
                Update(true);
            else
            {
                btMeasure.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.ic_measure, 0, 0, 0);
                btMeasure.Text = sTexts[Resource.String.btMeasure];
            }

            SetEDMMode(tps.TPSProfile.TPSSettings.EDMMode);
            // The power icon resets to the laser image, and its Tag is left as it was.
            btPower.SetImageResource(Resource.Drawable.ic_laser);
        }

        public void Update(bool bForce)
        {
            if (mTPS.IsATR && mTPS.TPSProfile.TPSSettings.ATRState)
            {
                // mChanged makes the ATR label a one-time change; it is cleared when the robotic
                // branch redraws the button, so later calls otherwise leave the button alone.
                if (!mChanged)
                {
                    btMeasure.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.measure_prism, 0, 0, 0);
                    btMeasure.Text = "Prisma/riflett.";
                    mChanged = true;
                    mLockStatus = TPSLockStatus.Unknown;
                }
            }
            else if (mTPS.IsRobotic)
            {
                // frissítjük
                bool bDifResult = mTPS.CurrentLockStatus != mLockStatus;
                bool bChangeScan = (MainActivity.AppActivity.SmartPoleManager.SmartLocalSystemStatus != mLocStatus || MainActivity.AppActivity.SmartPoleManager.ChkUseGPSPosition != mShowLocStatus);
                // bForce redraws even when nothing changed, which lets SetTPS draw the button on
                // first use.
                if (bDifResult || bForce || bChangeScan)
                {
                    mLockStatus = mTPS.CurrentLockStatus;
                    mChanged = false;
                    mLocStatus = MainActivity.AppActivity.SmartPoleManager.SmartLocalSystemStatus;
                    mShowLocStatus = MainActivity.AppActivity.SmartPoleManager.ChkAddSmartLocalizationPoint;
                    // Example: status LockedIn shows the release text and icon. Any other status,
                    // with the GPS position option on and a poor localization, shows the search
                    // text with the search_wrong icon.
                    if (mLockStatus == TPSLockStatus.LockedIn)
                    {
                        btMeasure.Text = sTexts[Resource.String.menu_prism_release];
                        btMeasure.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.measure_prism_release, 0, 0, 0);
                    }
                    else
                    {
                        btMeasure.Text = sTexts[Resource.String.menu_prism_search];
                        if (MainActivity.AppActivity.SmartPoleManager.ChkUseGPSPosition)
                        {
                            if (MainActivity.AppActivity.SmartPoleManager.SmartLocalSystemIsGood)
                                btMeasure.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.measure_prism_search_ok, 0, 0, 0);
                            else
                                btMeasure.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.measure_prism_search_wrong, 0, 0, 0);
                        }
                        else
                        {
                            btMeasure.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.measure_prism_search, 0, 0, 0);
                        }
                    }
                }
            }

            // The Tag acts as a flag. OK sets the refresh icon and a non-null Tag once, and
            // MissingMeasure restores the distance icon and clears the Tag. Any other status
            // leaves the icon untouched, so repeated calls do not reload the image.
            if (mTPS.CurrentStatus == TPSMeasureResult.OK)
            {
                if (btPower.Tag == null)
                {
                    btPower.SetImageResource(Resource.Drawable.refresh);
                    btPower.Tag = "Processing";
                }
            }
            else if (mTPS.CurrentStatus == TPSMeasureResult.MissingMeasure)
            {
                if (btPower.Tag != null)
                {
                    btPower.SetImageResource(Resource.Drawable.ic_distance_sm);
                    btPower.Tag = null;
                }
            }
            // Set after every Update call, including ones that changed nothing on screen.
            IsInitialized = true;
        }

        /// <summary>True once Update has shown the instrument's state.</summary>
        public bool IsInitialized { get; private set; }

        private void btMeasure_Click(object sender, EventArgs e)
        {
            if (Enabled)
            {
                if (OnTPSSettingsClick != null)
                    OnTPSSettingsClick(sender, e);
            }
        }

        private void btSetup_Click(object sender, EventArgs e)
        {
            if (Enabled)
            {
                if (OnTPSSetupClick != null)
                    OnTPSSetupClick(sender, e);
            }
        }
        /// <summary>
        /// Builds two lines: the station label and the station name, then the height label and the
        /// height formatted by the document settings. For example, station "S1" gives the
        /// out_station text followed by " S1", a line break, and then the s_height text with the
        /// formatted height.
        /// </summary>
        public void SetTPSSetupInfo(string sStationName, double dInstrumentHeight)
        {
            btSetup.Text = sTexts[Resource.String.out_station] + " " + sStationName +
                                                MIRITIA.Core.Common.CR + sTexts[Resource.String.s_height] + " " + MainActivity.AppActivity.Document.DocumentSettings.FormatHeight(dInstrumentHeight); 
        }

        private void btMode_Click(object sender, EventArgs e)
        {
            if (Enabled)
            {
                if (OnModeClick != null)
                    OnModeClick(sender, e);
            }
        }
        public void SetMeasureMode(string sText, int iResource)
        {
            btMode.Text = sText;
            // iResource becomes the top drawable, with btn_icon kept on the left.
            btMode.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.btn_icon, iResource, 0, 0);
        }

        private void btEDMMode_Click(object sender, EventArgs e)
        {
            if (Enabled)
            {
                if (OnEDMClick != null)
                    OnEDMClick(sender, e);
            }
        }
        /// <summary>
        /// Standard maps to ic_distance_sm and EDM_SILENT to ic_distance_sc; every other mode falls
        /// through to ic_btn_del.
        /// </summary>
        public void SetEDMMode(TPSEDMMode mode)
        {
            if (mode == TPSEDMMode.Standard)
                btEDMMode.SetImageResource(Resource.Drawable.ic_distance_sm);
            else if (mode == TPSEDMMode.EDM_SILENT)
                btEDMMode.SetImageResource(Resource.Drawable.ic_distance_sc);
            else
                btEDMMode.SetImageResource(Resource.Drawable.ic_btn_del);
        }

        private void btPower_Click(object sender, EventArgs e)
        {
            if (Enabled)
            {
                if (OnEBubbleClick != null)
                    OnEBubbleClick(sender, e);
            }
        }
    }
}
