/*
 * Recomputes the stakeout screen's arrangement from four inputs: whether stakeoutMode matches one
 * of two looked-up mode values, whether Utils.IsTablet reports a tablet, stakeoutStatus together
 * with the current visibility of cadView and mapViewer, and Utils.IsLandscape. Each branch builds
 * new RelativeLayout.LayoutParams objects, with every size, rule and visibility value drawn from
 * ResourceIds.GetInt. It assigns them to a container found by id and to the bubble, CAD and map
 * views. In the expanded layouts, resultCallback decides whether the CAD view or the map viewer
 * has its visibility set. Every path ends by refreshing the state icon and, only when hasTarget is
 * set, the stakeout display, so both run after the new layout parameters have been assigned.
 */
using Android.Hardware;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using Surveying;
using System;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
	public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{

        /// <summary>
        /// Has the (sender, EventArgs) shape, so it can be attached to an EventHandler event as
        /// well as called directly. The collapse tests read the current visibility of cadView and
        /// mapViewer, which earlier calls to this method set. So the result depends on what the
        /// screen showed before, not only on mode, status and orientation.
        /// </summary>
        private void RefreshPanelLayout(object sender, EventArgs e)
        {
            // Reassigned many times below. Each assignment creates a new LayoutParams instance, so
            // a view that was given params earlier keeps them when the variable moves on to
            // another view.
            RelativeLayout.LayoutParams layoutParameters;
            // The enum is cast to int and compared with two looked-up values. Any other mode falls
            // to the else branch further down, which on tablets splits into three status cases
            // instead of two.
            if ((int)this.stakeoutMode == ResourceIds.GetInt(244665) || (int)this.stakeoutMode == ResourceIds.GetInt(244669))
            {
                if (Utils.IsTablet(this))
                {
                    // Collapse case: it needs status 0 and at least one of the two views currently
                    // visible. For example, with status 0 but both views not visible, control goes
                    // to the else branch and the expanded layout is applied instead.
                    if ((int)this.stakeoutStatus == 0 && (this.cadView.Visibility == ViewStates.Visible || this.mapViewer.Visibility == ViewStates.Visible))
                    {
                        // Called before either view's visibility changes or any layout parameters
                        // are assigned.
                        this.hideGpsHandler();
                        this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(244673);
                        this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(244677);
                        // The container is looked up by a resource id on every call rather than
                        // held in a field, so it always refers to the view currently in the
                        // activity's layout.
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(244681));
                        layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244685), ResourceIds.GetInt(244689));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244693), ResourceIds.GetInt(244697));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244701), ResourceIds.GetInt(244705));
                        // The third rule is added only in landscape. In portrait the container
                        // gets two rules and the bubble is given its own params just below.
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244709), ResourceIds.GetInt(244713));
                        }
                        // The container's params are assigned before the variable is reused for
                        // the bubble, so the container keeps the object built above.
                        relativeLayout.LayoutParameters = layoutParameters;
                        if (!Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244717), ResourceIds.GetInt(244721));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244725));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244729), ResourceIds.GetInt(244733));
                            this.bubbleView.LayoutParameters = layoutParameters;
                        }
                    }
                    else
                    {
                        // Expanded tablet layout. One dimension of the container goes through
                        // Graphics.DPToPixel with the activity as context: the width in landscape,
                        // the height in portrait. The other dimension is used exactly as looked
                        // up.
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(244737));
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(Graphics.DPToPixel(this, ResourceIds.GetInt(244741)), ResourceIds.GetInt(244745));
                        }
                        else
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244749), Graphics.DPToPixel(this, ResourceIds.GetInt(244753)));
                        }
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244757), ResourceIds.GetInt(244761));
                        // Landscape adds two more rules. Portrait keeps the single rule and then
                        // gives the bubble new params instead.
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244765), ResourceIds.GetInt(244769));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244773), ResourceIds.GetInt(244777));
                        }
                        relativeLayout.LayoutParameters = layoutParameters;
                        if (!Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244781), ResourceIds.GetInt(244785));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244789));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244793), ResourceIds.GetInt(244797));
                            this.bubbleView.LayoutParameters = layoutParameters;
                        }
                        // resultCallback picks which view changes visibility. A value of 0 selects
                        // cadView, the looked-up value selects mapViewer, and any other value
                        // leaves both views as they were.
                        if ((int)this.resultCallback == 0)
                        {
                            this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(244801);
                        }
                        else if ((int)this.resultCallback == ResourceIds.GetInt(244805))
                        {
                            this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(244809);
                        }
                    }
                    // Runs on tablets after either branch, so the panel is reset whether the
                    // screen collapsed or expanded.
                    this.stakeoutPanel.ResetAll();
                }
                else
                {
                    // Phone version of the same collapse test. Instead of repositioning the
                    // bubble, it sets stakeoutPanel's visibility after the container has been laid
                    // out.
                    if ((int)this.stakeoutStatus == 0 && (this.cadView.Visibility == ViewStates.Visible || this.mapViewer.Visibility == ViewStates.Visible))
                    {
                        this.hideGpsHandler();
                        this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(244813);
                        this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(244817);
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(244821));
                        layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244825), ResourceIds.GetInt(244829));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244833), ResourceIds.GetInt(244837));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244841), ResourceIds.GetInt(244845));
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244849), ResourceIds.GetInt(244853));
                        }
                        relativeLayout.LayoutParameters = layoutParameters;
                        this.stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(244857);
                    }
                    else
                    {
                        // Here the panel's visibility is set first, before the container and the
                        // shared CAD and map params are built.
                        this.stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(244861);
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(244865));
                        // The container width is the display's pixel width divided by a looked-up
                        // integer. Integer division drops any remainder, so a 1081-pixel width
                        // loses its leftover pixel whenever the divisor doesn't divide it evenly.
                        // A zero divisor would raise DivideByZeroException before the container
                        // gets new params.
                        layoutParameters = new RelativeLayout.LayoutParams(this.Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(244869), ResourceIds.GetInt(244873));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244877), ResourceIds.GetInt(244881));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244885), ResourceIds.GetInt(244889));
                        relativeLayout.LayoutParameters = layoutParameters;
                        // One params object with three rules, plus a fourth in landscape, is
                        // assigned to both cadView and mapViewer. The two views are therefore
                        // placed by the same rules, and only their visibility tells them apart.
                        layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244893), ResourceIds.GetInt(244897));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244901), ResourceIds.GetInt(244905));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244909), ResourceIds.GetInt(244913));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244917), ResourceIds.GetInt(244921));
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244925), ResourceIds.GetInt(244929));
                        }
                        this.cadView.LayoutParameters = layoutParameters;
                        this.mapViewer.LayoutParameters = layoutParameters;
                        // The same resultCallback selection as on tablets: 0 for cadView, the
                        // looked-up value for mapViewer, otherwise neither is changed.
                        if ((int)this.resultCallback == 0)
                        {
                            this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(244933);
                        }
                        else if ((int)this.resultCallback == ResourceIds.GetInt(244937))
                        {
                            this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(244941);
                        }
                    }
                }
            }
            else
            {
                // Outside the two listed modes the tablet layout has three cases: the collapse
                // test, a status equal to a looked-up value, and everything else.
                if (Utils.IsTablet(this))
                {
                    if ((int)this.stakeoutStatus == 0 && (this.cadView.Visibility == ViewStates.Visible || this.mapViewer.Visibility == ViewStates.Visible))
                    {
                        this.hideGpsHandler();
                        this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(244945);
                        this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(244949);
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(244953));
                        layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244957), ResourceIds.GetInt(244961));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244965), ResourceIds.GetInt(244969));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244973), ResourceIds.GetInt(244977));
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244981), ResourceIds.GetInt(244985));
                        }
                        relativeLayout.LayoutParameters = layoutParameters;
                        if (!Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(244989), ResourceIds.GetInt(244993));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(244997));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245001), ResourceIds.GetInt(245005));
                            this.bubbleView.LayoutParameters = layoutParameters;
                        }
                    }
                    else if ((int)this.stakeoutStatus == ResourceIds.GetInt(245009))
                    {
                        this.stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(245013);
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(245017));
                        // Unlike the other expanded tablet layouts, the landscape size here uses
                        // both looked-up values directly, with no Graphics.DPToPixel conversion.
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245021), ResourceIds.GetInt(245025));
                        }
                        else
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245029), Graphics.DPToPixel(this, ResourceIds.GetInt(245033)));
                        }
                        // Both rules apply in both orientations, unlike the mode-matching expanded
                        // case, where the extra rules are added only in landscape.
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245037), ResourceIds.GetInt(245041));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245045), ResourceIds.GetInt(245049));
                        relativeLayout.LayoutParameters = layoutParameters;
                        // Visibility is chosen before the CAD and map views receive new params. So
                        // in landscape, the view that is made visible keeps the params it already
                        // had.
                        if ((int)this.resultCallback == 0)
                        {
                            this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(245053);
                        }
                        else if ((int)this.resultCallback == ResourceIds.GetInt(245057))
                        {
                            this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(245061);
                        }
                        // Only portrait gives the CAD and map views new shared params in this
                        // case, built with three rules.
                        if (!Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245065), ResourceIds.GetInt(245069));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245073), ResourceIds.GetInt(245077));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245081), ResourceIds.GetInt(245085));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245089), ResourceIds.GetInt(245093));
                            this.cadView.LayoutParameters = layoutParameters;
                            this.mapViewer.LayoutParameters = layoutParameters;
                        }
                    }
                    else
                    {
                        // Fallback tablet case for any other status. In portrait, the CAD and map
                        // views first get shared params with two rules. The container and bubble
                        // are then laid out in the same way as in the mode-matching expanded case.
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(245097));
                        if (!Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245101), ResourceIds.GetInt(245105));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245109), ResourceIds.GetInt(245113));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245117), ResourceIds.GetInt(245121));
                            this.cadView.LayoutParameters = layoutParameters;
                            this.mapViewer.LayoutParameters = layoutParameters;
                        }
                        // The container size follows the same split as before: in landscape the
                        // width is converted through Graphics.DPToPixel, in portrait the height
                        // is.
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(Graphics.DPToPixel(this, ResourceIds.GetInt(245125)), ResourceIds.GetInt(245129));
                        }
                        else
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245133), Graphics.DPToPixel(this, ResourceIds.GetInt(245137)));
                        }
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245141), ResourceIds.GetInt(245145));
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245149), ResourceIds.GetInt(245153));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245157), ResourceIds.GetInt(245161));
                        }
                        relativeLayout.LayoutParameters = layoutParameters;
                        // The bubble gets new params only in portrait. In landscape its existing
                        // params are left in place.
                        if (!Utils.IsLandscape(this))
                        {
                            layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245165), ResourceIds.GetInt(245169));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245173));
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245177), ResourceIds.GetInt(245181));
                            this.bubbleView.LayoutParameters = layoutParameters;
                        }
                        // In this case the panel's visibility is set after all the layout work,
                        // whereas the status-matching case sets it first.
                        this.stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(245185);
                        if ((int)this.resultCallback == 0)
                        {
                            this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(245189);
                        }
                        else if ((int)this.resultCallback == ResourceIds.GetInt(245193))
                        {
                            this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(245197);
                        }
                    }
                    // As in the mode-matching tablet branch, the panel is reset once, whichever of
                    // the three cases ran.
                    this.stakeoutPanel.ResetAll();
                }
                else
                {
                    // Phone collapse for the remaining modes. The steps match the earlier phone
                    // collapse, ending with the panel's visibility set after the container params
                    // are assigned.
                    if ((int)this.stakeoutStatus == 0 && (this.cadView.Visibility == ViewStates.Visible || this.mapViewer.Visibility == ViewStates.Visible))
                    {
                        this.hideGpsHandler();
                        this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(245201);
                        this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(245205);
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(245209));
                        layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245213), ResourceIds.GetInt(245217));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245221), ResourceIds.GetInt(245225));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245229), ResourceIds.GetInt(245233));
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245237), ResourceIds.GetInt(245241));
                        }
                        relativeLayout.LayoutParameters = layoutParameters;
                        this.stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(245245);
                    }
                    else
                    {
                        this.stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(245249);
                        RelativeLayout relativeLayout = base.FindViewById<RelativeLayout>(ResourceIds.GetInt(245253));
                        // Same width calculation as the earlier phone layout: an integer division
                        // of the display's pixel width, so a remainder is dropped and a zero
                        // divisor throws.
                        layoutParameters = new RelativeLayout.LayoutParams(this.Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(245257), ResourceIds.GetInt(245261));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245265), ResourceIds.GetInt(245269));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245273), ResourceIds.GetInt(245277));
                        relativeLayout.LayoutParameters = layoutParameters;
                        // A single object with three rules, plus a fourth in landscape, is again
                        // shared by both cadView and mapViewer.
                        layoutParameters = new RelativeLayout.LayoutParams(ResourceIds.GetInt(245281), ResourceIds.GetInt(245285));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245289), ResourceIds.GetInt(245293));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245297), ResourceIds.GetInt(245301));
                        layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245305), ResourceIds.GetInt(245309));
                        if (Utils.IsLandscape(this))
                        {
                            layoutParameters.AddRule((LayoutRules)ResourceIds.GetInt(245313), ResourceIds.GetInt(245317));
                        }
                        this.cadView.LayoutParameters = layoutParameters;
                        this.mapViewer.LayoutParameters = layoutParameters;
                        if ((int)this.resultCallback == 0)
                        {
                            this.cadView.Visibility = (ViewStates)ResourceIds.GetInt(245321);
                        }
                        else if ((int)this.resultCallback == ResourceIds.GetInt(245325))
                        {
                            this.mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(245329);
                        }
                    }
                    // Refreshes the state icon once the phone layout has been applied.
                    // UpdateStakeoutDisplay runs only when hasTarget is true.
                    this.UpdateStateIcon();
                    if (this.hasTarget)
                    {
                        this.UpdateStakeoutDisplay();
                    }
                }
                this.UpdateStateIcon();
                if (this.hasTarget)
                {
                    this.UpdateStakeoutDisplay();
                }
            }
            // Reached by every path through the method, so the state icon reflects the newly
            // applied layout in all cases. When hasTarget is false, UpdateStakeoutDisplay is
            // skipped.
            this.UpdateStateIcon();
            if (this.hasTarget)
            {
                this.UpdateStakeoutDisplay();
            }
        }
    }
}
