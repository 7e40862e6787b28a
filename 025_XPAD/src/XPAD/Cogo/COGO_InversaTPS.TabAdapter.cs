/*
 * Holds part of an activity's code: a pager adapter that builds its four tab fragments once and
 * stores them on the activity, code that sets the measure and confirm button labels and the
 * reflector icon from the instrument's TPS profile, a click-sound helper, and an async task that
 * reads TPS data off the UI thread. The adapter and the task both keep a reference to the owning
 * activity and read or write its fields directly. ReadDataTask fills the activity's prism
 * constant, prism offset and optional height from the background thread. If that read succeeds, it
 * then starts a measurement on the UI thread.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Cogo
{
    public partial class COGO_InversaTPS : BaseTabFormActivity, IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener, Android.Hardware.ISensorEventListener
    {
        //------------------------------------------------------------------------------------------------------------
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// Fragments are cached in the activity's own fields rather than here, so any adapter
            /// built over the same activity hands back the same instances.
            /// </summary>
            private COGO_InversaTPS ownerActivity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, COGO_InversaTPS activity) : base(fm)
            {
                this.ownerActivity = activity;
            }
            //--------------------------------------------------------------------------------------------------------
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                // Positions 0 to 3 each map to one activity field, created only while that field
                // is null and reused afterwards. Any other position gets a new empty Fragment on
                // every call.
                Android.Support.V4.App.Fragment retFrag = null;
                switch (position)
                {
                    case 0: if (ownerActivity.RifFragment == null)
                        {
                            ownerActivity.RifFragment = new InversaRifTPSFragment(ownerActivity);
                        }
                        retFrag = ownerActivity.RifFragment;
                        break;
                    case 1: if (ownerActivity.ParamFragment == null)
                        {
                            ownerActivity.ParamFragment = new InversaParamTPSFragment(ownerActivity);
                        }
                        retFrag = ownerActivity.ParamFragment;
                        break;
                    case 2: if (ownerActivity.PosFragment == null)
                        {
                            ownerActivity.PosFragment = new InversaPosTPSFragment(ownerActivity);
                        }
                        retFrag = ownerActivity.PosFragment;
                        break;
                    case 3:
                        if (ownerActivity.ResultFragment == null)
                        {
                            ownerActivity.ResultFragment = new InversaResultTPSFragment(ownerActivity);
                        }
                        retFrag = ownerActivity.ResultFragment;
                        break;
                    default: retFrag = new Android.Support.V4.App.Fragment();
                        break;
                }

                return retFrag;
            }
            //--------------------------------------------------------------------------------------------------------
            public override int Count
            {
                // The tab count follows ExtraNames, not the four cases in GetItem. With six names,
                // positions 4 and 5 show empty fragments.
                get { return ownerActivity.ExtraNames.Length; }
            }
            //---------------------------------------------------------------------------------
            public override int GetItemPosition(Java.Lang.Object p0)
            {
                // Every fragment gets the same position result, taken from the resource table
                // regardless of p0.
                return ResourceIds.GetInt(349262);
            }
            //---------------------------------------------------------------------------------
            public string GetTitle(int position)
            {
                // The modulo wraps the index, so with four names position 5 reads index 1.
                // ExtraNames must not be empty, because a modulo by zero throws.
                return ownerActivity.ExtraNames[position % ownerActivity.ExtraNames.Length].ToUpper();
            }
            //---------------------------------------------------------------------------------
            public bool IsVisible(int position)
            {
                // No tab is ever hidden.
                return true;
            }
            //---------------------------------------------------------------------------------
        }
        //---------------------------------------------------------------------------------------------------
        private delegate void CogoPanelState();
        private delegate void CogoSettings();
        //---------------------------------------------------------------------------------------------------
        private void UpdateTargetLabels()
        {
            // The second argument is true only when the looked-up resource value is nonzero.
            MeasureButton.Text = TPSUtilities.GetTargetDesc(this.Instrument.TPSProfile, ResourceIds.GetInt(349134) != 0);
            // Three spaces separate the item name from the target height, which goes through the
            // survey height formatter.
            ConfirmButton.Text = ItemNames[ResourceIds.GetInt(349138)] + "   " + SurveyContext.Formatting.FormatHeight((double)GetTargetHeight());
            //--------------------------------------------------------------
            int reflDrawable = ResourceIds.GetInt(349142);
            int reflectorType = (int)this.Instrument.TPSProfile.TPSSettings.ReflectorType;
            // For this one reflector type the icon depends on the IR target's prism type. Two
            // prism types share one icon, and any unlisted prism type falls to the final else.
            if (reflectorType == ResourceIds.GetInt(349146))
            {
                int prismType = (int)this.Instrument.TPSProfile.TargetIR.PrismType;
                if (prismType == ResourceIds.GetInt(349150))
                    reflDrawable = ResourceIds.GetInt(349154);
                else if (prismType == ResourceIds.GetInt(349158))
                    reflDrawable = ResourceIds.GetInt(349162);
                else if (prismType == ResourceIds.GetInt(349166) || prismType == ResourceIds.GetInt(349170))
                    reflDrawable = ResourceIds.GetInt(349174);
                else if (prismType == ResourceIds.GetInt(349178))
                    reflDrawable = ResourceIds.GetInt(349182);
                else
                    reflDrawable = ResourceIds.GetInt(349186);
            }
            else
            {
                // The other reflector types map one-to-one to an icon, and there is no final else
                // here.
                if (reflectorType == ResourceIds.GetInt(349190))
                    reflDrawable = ResourceIds.GetInt(349194);
                else if (reflectorType == ResourceIds.GetInt(349198))
                    reflDrawable = ResourceIds.GetInt(349202);
                else if (reflectorType == ResourceIds.GetInt(349206))
                    reflDrawable = ResourceIds.GetInt(349210);
            }
            // The icon is applied only when it differs from the compared value. It goes in the top
            // slot in landscape and the left slot in portrait, following the left, top, right,
            // bottom order of the Android call.
            if (reflDrawable != ResourceIds.GetInt(349214))
            {
                if (MIRITIA.Core.Utils.IsLandscape(this))
                    MeasureButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(349218), reflDrawable, ResourceIds.GetInt(349222), ResourceIds.GetInt(349226));
                else
                    MeasureButton.SetCompoundDrawablesWithIntrinsicBounds(reflDrawable, ResourceIds.GetInt(349230), ResourceIds.GetInt(349234), ResourceIds.GetInt(349238));
            }
        }
        //-------------------------------------------------------------------
        static private void PlayTone()
        {
            //----------------------------------------------------------
            Sound.PlaySound(MainActivity.AppActivity.RootSounds + @"click.mp3");
        }
        //-------------------------------------------------------------------
        #region ReadDataTask
        private class ReadDataTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// The task keeps the activity so it can read the instrument settings and write the
            /// read results back into the activity's fields.
            /// </summary>
            private COGO_InversaTPS activity;

            public ReadDataTask(COGO_InversaTPS activity)
            {
                this.activity = activity;
            }
            //--------------------------------------------------------
            protected override void OnPreExecute()
            {
                // Both EDM modes put the activity into its measuring state before the background
                // read begins.
                if (activity.Instrument.TPSProfile.TPSSettings.EDMMode == MIRITIA.Instruments.TPS.TPSEDMMode.Continuous)
                    activity.UpdateMeasureState(true);
                else
                    activity.UpdateMeasureState(true);

            }
            //------------------------------------------------------------------------
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // ReadTPSData writes prism constant, offset and optional height straight into
                    // the activity's fields through out parameters, and its bool result becomes
                    // the task result.
                    if (activity.Instrument.ReadTPSData(true, true, out activity.PrismConstant, out activity.PrismOffset, out activity.OptionalHeight))
                        return true;
                    else
                        return false;
                }
                catch
                {
                    // Any exception from the read is reported as false, so OnPostExecute takes the
                    // failure path instead of the exception leaving the task.
                    return false;
                }
            }
            //--------------------------------------------------------------------
            protected override void OnPostExecute(bool result)
            {
                // This runs on the UI thread, and nothing is done once the activity is null or
                // finishing.
                if ((activity != null) && (!activity.IsFinishing))
                {

                    // When the window is active or the EDM mode is continuous, the task returns
                    // and leaves the state set in OnPreExecute as it is.
                    if ((activity.IsFinishing) || (activity.IsWindowActive) || (activity.Instrument.TPSProfile.TPSSettings.EDMMode == MIRITIA.Instruments.TPS.TPSEDMMode.Continuous))
                        return;
                    if (result)
                    {
                        // A successful read goes on to a measurement. A failed one calls
                        // UpdateMeasureState(true) again.
                        activity.StartMeasure(true);
                    }
                    else
                        activity.UpdateMeasureState(true);
                }
            }
        }
        #endregion
        //---------------------------------------------------------------------------------------------------------------------
    }
}
