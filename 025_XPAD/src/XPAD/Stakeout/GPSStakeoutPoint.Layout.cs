/*
 * Rearranges the stakeout screen between a graphic view (cadView, mapView or the optional
 * glViewer) and the stakeoutPanel, with separate rules for tablets and phones and for portrait and
 * landscape. LayoutViews reads the views' current visibility to pick a branch, then sets new
 * visibility and layout parameters, using activeView to decide which graphic view gets a new
 * state. It finishes through UpdateToggleIcon, which reads that new state to choose the toggle
 * button's image. CheckLocalization sets elapsedInterval from the survey configuration and the GPS
 * store, and OnAutoZoomClick flips autoZoomEnabled and its icon.
 */
using System;
using Android.Widget;
using Android.Views;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutPoint : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Event-handler signature; sender and e are not read, so it can be wired to any
        /// EventHandler. Its branch depends only on current visibilities, so each call moves the
        /// screen from its present state to the next.
        /// </summary>
        private void LayoutViews(object sender, EventArgs e)
        {
            RelativeLayout.LayoutParams layoutParams;
            // Tablets follow a three-way branch on the current visibilities; other devices use a
            // two-way branch below.
            if (Utils.IsTablet(this))
            {
                // First case: at least one graphic view and the panel are both Visible. glViewer
                // may be null, so it is checked before its Visibility is read.
                if ((cadView.Visibility == ViewStates.Visible || mapView.Visibility == ViewStates.Visible || (glViewer != null && glViewer.Visibility == ViewStates.Visible)) && (stakeoutPanel.Visibility == ViewStates.Visible))
                {
                    // hidePosition runs before any visibility changes, so the views are still
                    // in their previous state when it is invoked.
                    hidePosition.Invoke();
                    cadView.Visibility = (ViewStates)ResourceIds.GetInt(158163);
                    mapView.Visibility = (ViewStates)ResourceIds.GetInt(158167);
                    if (glViewer != null)
                        glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158171);

                    // The container's width, height and rules come from looked-up values, plus one
                    // more rule in landscape only.
                    RelativeLayout visualizationLinearLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(158175));
                    layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158179), ResourceIds.GetInt(158183));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158187), ResourceIds.GetInt(158191));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158195), ResourceIds.GetInt(158199));
                    if (Utils.IsLandscape(this))
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158203), ResourceIds.GetInt(158207));
                    visualizationLinearLayout.LayoutParameters = layoutParams;

                    // In portrait the bubbleView is also repositioned; landscape keeps its current
                    // parameters.
                    if (!Utils.IsLandscape(this))
                    {
                        layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158211), ResourceIds.GetInt(158215));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158219));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158223), ResourceIds.GetInt(158227));
                        bubbleView.LayoutParameters = layoutParams;
                    }
                }
                else if (cadView.Visibility == (ViewStates)ResourceIds.GetInt(158231) && mapView.Visibility == (ViewStates)ResourceIds.GetInt(158235) && (glViewer == null || glViewer.Visibility == (ViewStates)ResourceIds.GetInt(158239)) && stakeoutPanel.Visibility == ViewStates.Visible)
                {
                    // Second case: every graphic view is in the looked-up state (a null glViewer
                    // counts as matching) and the panel is Visible. Only the panel's visibility
                    // changes before the info container is resized.
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(158243);
                    RelativeLayout infoLinearLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(158247));
                    // Landscape uses looked-up width and height; portrait converts its height from
                    // dp to pixels so it scales with screen density.
                    if (Utils.IsLandscape(this))
                        layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158251), ResourceIds.GetInt(158255));
                    else
                        layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158259), Graphics.DPToPixel(this, ResourceIds.GetInt(158263)));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158267), ResourceIds.GetInt(158271));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158275), ResourceIds.GetInt(158279));
                    infoLinearLayout.LayoutParameters = layoutParams;

                    // Only the view that activeView selects gets a new state. If activeView
                    // matches none of the three values, or selects glViewer while it is null, none
                    // of them changes.
                    if (activeView == 0)
                        cadView.Visibility = (ViewStates)ResourceIds.GetInt(158283);
                    else if ((int)activeView == ResourceIds.GetInt(158287))
                        mapView.Visibility = (ViewStates)ResourceIds.GetInt(158291);
                    else if ((int)activeView == ResourceIds.GetInt(158295) && glViewer != null)
                        glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158299);

                    if (!Utils.IsLandscape(this))
                    {
                        // One LayoutParams instance is assigned to all graphic views, so they
                        // share the same size and rules.
                        layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158303), ResourceIds.GetInt(158307));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158311), ResourceIds.GetInt(158315));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158319), ResourceIds.GetInt(158323));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158327), ResourceIds.GetInt(158331));
                        cadView.LayoutParameters = layoutParams;
                        mapView.LayoutParameters = layoutParams;
                        if (glViewer != null)
                            glViewer.LayoutParameters = layoutParams;
                    }
                }
                else
                {
                    // Any other state, such as the panel not Visible, falls here; the graphic
                    // views are repositioned first, in portrait only.
                    if (!Utils.IsLandscape(this))
                    {
                        layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158335), ResourceIds.GetInt(158339));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158343), ResourceIds.GetInt(158347));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158351), ResourceIds.GetInt(158355));
                        cadView.LayoutParameters = layoutParams;
                        mapView.LayoutParameters = layoutParams;
                        if (glViewer != null)
                            glViewer.LayoutParameters = layoutParams;
                    }

                    // Landscape fixes the info container's width in dp, portrait its height, each
                    // converted to pixels.
                    RelativeLayout infoLinearLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(158359));
                    if (Utils.IsLandscape(this))
                        layoutParams = new RelativeLayout.LayoutParams(Graphics.DPToPixel(this, ResourceIds.GetInt(158363)), ResourceIds.GetInt(158367));
                    else
                        layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158371), Graphics.DPToPixel(this, ResourceIds.GetInt(158375)));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158379), ResourceIds.GetInt(158383));
                    if (Utils.IsLandscape(this))
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158387), ResourceIds.GetInt(158391));
                    infoLinearLayout.LayoutParameters = layoutParams;

                    if (!Utils.IsLandscape(this))
                    {
                        layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158395), ResourceIds.GetInt(158399));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158403));
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158407), ResourceIds.GetInt(158411));
                        bubbleView.LayoutParameters = layoutParams;
                    }

                    // The panel and the selected graphic view get their new states last, after all
                    // layout parameters are set.
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(158415);
                    if (activeView == 0)
                        cadView.Visibility = (ViewStates)ResourceIds.GetInt(158419);
                    else if ((int)activeView == ResourceIds.GetInt(158423))
                        mapView.Visibility = (ViewStates)ResourceIds.GetInt(158427);
                    else if ((int)activeView == ResourceIds.GetInt(158431) && glViewer != null)
                        glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158435);
                }
                // Runs after every tablet branch, so the panel is reset whichever state was
                // chosen.
                stakeoutPanel.ResetAll();
            }
            else
            {
                // Phones use only two states, keyed on whether any graphic view is Visible; the
                // panel's own visibility is not tested.
                if (cadView.Visibility == ViewStates.Visible || mapView.Visibility == ViewStates.Visible || (glViewer != null && glViewer.Visibility == ViewStates.Visible))
                {
                    // As on tablets, hidePosition is called before the graphic views' visibility
                    // changes.
                    hidePosition.Invoke();
                    cadView.Visibility = (ViewStates)ResourceIds.GetInt(158439);
                    mapView.Visibility = (ViewStates)ResourceIds.GetInt(158443);
                    if (glViewer != null)
                        glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158447);
                    RelativeLayout linearLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(158451));
                    layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158455), ResourceIds.GetInt(158459));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158463), ResourceIds.GetInt(158467));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158471), ResourceIds.GetInt(158475));
                    if (Utils.IsLandscape(this))
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158479), ResourceIds.GetInt(158483));
                    linearLayout.LayoutParameters = layoutParams;
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(158487);
                }
                else
                {
                    // The panel's new state is set before the container is resized and the
                    // selected graphic view is updated.
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(158491);
                    RelativeLayout linearLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(158495));
                    // Width is the display's pixel width divided by a looked-up value with integer
                    // division, so any remainder is dropped; for example 1081 pixels over 2 gives
                    // 540.
                    layoutParams = new RelativeLayout.LayoutParams(this.Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(158499), ResourceIds.GetInt(158503));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158507), ResourceIds.GetInt(158511));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158515), ResourceIds.GetInt(158519));
                    linearLayout.LayoutParameters = layoutParams;

                    // In landscape one more rule is added before the shared parameters go to
                    // cadView and mapView.
                    layoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(158523), ResourceIds.GetInt(158527));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158531), ResourceIds.GetInt(158535));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158539), ResourceIds.GetInt(158543));
                    layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158547), ResourceIds.GetInt(158551));
                    if (Utils.IsLandscape(this))
                        layoutParams.AddRule((LayoutRules)ResourceIds.GetInt(158555), ResourceIds.GetInt(158559));
                    cadView.LayoutParameters = layoutParams;
                    mapView.LayoutParameters = layoutParams;

                    // Same selection as on tablets: activeView 0 picks cadView, and the other two
                    // values are looked up.
                    if (activeView == 0)
                    {
                        cadView.Visibility = (ViewStates)ResourceIds.GetInt(158563);
                    }
                    else if ((int)activeView == ResourceIds.GetInt(158567))
                    {
                        mapView.Visibility = (ViewStates)ResourceIds.GetInt(158571);
                    }
                    else if ((int)activeView == ResourceIds.GetInt(158575) && glViewer != null)
                    {
                        glViewer.Visibility = (ViewStates)ResourceIds.GetInt(158579);
                    }
                }
            }
            // Called after either branch, so the icon always matches the visibilities just set.
            UpdateToggleIcon();
        }

        /// <summary>
        /// Chooses among three images by testing conditions in order and returning on the first
        /// match; if none matches, the image stays unchanged.
        /// </summary>
        private void UpdateToggleIcon()
        {
            // Checked first: a graphic view and the panel are both Visible. The return keeps the
            // next test from replacing this image.
            if (cadView.Visibility == ViewStates.Visible ||
               mapView.Visibility == ViewStates.Visible ||
               (glViewer != null && glViewer.Visibility == ViewStates.Visible))
            {
                if (stakeoutPanel.Visibility == ViewStates.Visible)
                {
                    panelToggleButton.SetImageResource(ResourceIds.GetInt(158583));
                    return;
                }
            }
            // Same graphic-view test, but the panel must be in a looked-up state instead of
            // Visible.
            if (cadView.Visibility == ViewStates.Visible ||
                mapView.Visibility == ViewStates.Visible ||
                (glViewer != null && glViewer.Visibility == ViewStates.Visible))
            {
                if (stakeoutPanel.Visibility == (ViewStates)ResourceIds.GetInt(158587))
                {
                    panelToggleButton.SetImageResource(ResourceIds.GetInt(158591));
                    return;
                }
            }
            // Last case: all graphic views are in looked-up states (a null glViewer passes) while
            // the panel is Visible.
            if (cadView.Visibility == (ViewStates)ResourceIds.GetInt(158595))
            {
                if (mapView.Visibility == (ViewStates)ResourceIds.GetInt(158599))
                {
                    if (glViewer == null || glViewer.Visibility == (ViewStates)ResourceIds.GetInt(158603))
                    {
                        if (stakeoutPanel.Visibility == ViewStates.Visible)
                        {
                            panelToggleButton.SetImageResource(ResourceIds.GetInt(158607));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets elapsedInterval to the first looked-up value only when the config flag is set,
        /// IsProjectable() returns true and SurveyMode matches a looked-up value. Every other
        /// combination gives the second value.
        /// </summary>
        private void CheckLocalization()
        {
            // The first else binds to the inner if and the second to the outer one; both assign
            // the same value.
            if (session.SurveyConfig.CheckLocalizationArea)
                if (session.GpsStore.IsProjectable() == true && (int)session.GpsStore.SurveyMode == ResourceIds.GetInt(158611))
                    elapsedInterval = ResourceIds.GetInt(158615);
                else
                    elapsedInterval = ResourceIds.GetInt(158619);
            else
                elapsedInterval = ResourceIds.GetInt(158619);
        }
        /// <summary>
        /// Each click flips autoZoomEnabled, so two clicks restore the original state.
        /// </summary>
        private void OnAutoZoomClick(object sender, EventArgs e)
        {
            // The flag is flipped before the image is chosen, so the icon shows the new state:
            // pressed when auto-zoom is on, plain when it is off.
            autoZoomEnabled = !autoZoomEnabled;

            if (autoZoomEnabled == true)
                autoZoomImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
            else
                autoZoomImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);
        }
    }
}
