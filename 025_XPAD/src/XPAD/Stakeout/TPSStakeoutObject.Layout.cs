/*
 * Repositions the stakeout screen's views and shows or hides them when its layout is toggled, as
 * part of the TPSStakeoutObject activity. The one handler reads shared activity state
 * (stakeoutMode, stakeoutStatus cast to Android's Orientation, Navigation, IsRecording) and the
 * current visibility of cadView and MapViewer. It then writes fresh RelativeLayout parameters to
 * the custom_editText container, bubbleView, cadView and MapViewer. Utils.IsTablet and
 * Utils.IsLandscape pick the sizes and anchors. In every path, when stakeoutStatus is Portrait and
 * Navigation is Plan or Map, repeated calls alternate between hiding the drawing and map views and
 * showing the one Navigation names.
 */
using System;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Method;
using MIRITIA;
using MIRITIA.Chart;
using MIRITIA.Cloud;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.GMaps;
using MIRITIA.Monitor;
using Math = System.Math;
using File = System.IO.File;
using Environment = System.Environment;
using Stream = System.IO.Stream;
using Debug = System.Diagnostics.Debug;
using StringBuilder = System.Text.StringBuilder;
using Utils = MIRITIA.Core.Utils;
using Orientation = Android.Content.Res.Orientation;

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutObject : BaseActivity,
        MIRITIA.Components.UI.ToolBar.IOnBarListener,
        ISensorEventListener
    {
        /// <summary>
        /// Rearranges the screen each time the layout is toggled. The outer split is the mode (Plan
        /// or Map against any other mode), then tablet or phone, then the stakeoutStatus value.
        /// Whatever branch runs, the method always ends by refreshing the state icon and setting
        /// IsSensorReady.
        /// </summary>
        void OnLayoutToggled(object sender,
                             EventArgs e)
        {
            // Declared without a value; every branch builds a new object before assigning it to a
            // view.
            RelativeLayout.LayoutParams layoutParams;
            // Plan and Map share one scheme split by tablet or phone; every other mode goes to the
            // two branches after this one.
            if (stakeoutMode == BottomBarLayout.Mode.Plan ||
                stakeoutMode == BottomBarLayout.Mode.Map)
            {
                if (Utils.IsTablet(this))
                {
                    // The hide case needs both conditions. Example: status Portrait and cadView
                    // Visible lands here; status Portrait with both views Gone goes to the else
                    // branch, which shows a view again; status Landscape always goes to the else
                    // branch.
                    if ((Orientation)stakeoutStatus == Orientation.Portrait &&
                        (cadView.Visibility == ViewStates.Visible || MapViewer.Visibility == ViewStates.Visible))
                    {
                        // hidePosition is invoked before the drawing and map views are hidden, and only
                        // in branches where one of them was visible. Keep this order when adding
                        // branches.
                        hidePosition.Invoke();
                        // Both views are set Gone whichever one was visible, so the branch serves
                        // the map as well as the drawing.
                        cadView.Visibility = ViewStates.Gone;
                        MapViewer.Visibility = ViewStates.Gone;

                        var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);

                        // A new LayoutParams replaces the view's previous rules entirely, so
                        // anchors from an earlier toggle do not carry over.
                        layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
                        // The anchor -1 is RelativeLayout.TRUE, the same value the one-argument
                        // AddRule overload uses for bubbleView below.
                        layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                        layoutParams.AddRule(LayoutRules.CenterHorizontal, -1);
                        // On a landscape screen the full-width strip is also pinned to the left
                        // edge.
                        if (Utils.IsLandscape(this))
                        {
                            layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                        }
                        editText.LayoutParameters = layoutParams;

                        // bubbleView is only moved on a non-landscape screen; on a landscape
                        // screen it keeps whatever parameters it already had.
                        if (!Utils.IsLandscape(this))
                        {
                            layoutParams =
                                new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                                ViewGroup.LayoutParams.WrapContent);
                            layoutParams.AddRule(LayoutRules.AlignParentRight);
                            layoutParams.AddRule(LayoutRules.AlignParentTop, -1);
                            // Top-right placement, sized to its content.
                            bubbleView.LayoutParameters = layoutParams;
                        }
                    }
                    else
                    {

                        // Reached when status is Portrait with both views hidden, or for any
                        // status other than Portrait.
                        var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);
                        if (Utils.IsLandscape(this))
                        {
                            // Landscape screen: a side column of Graphics.DPToPixel(this, 210)
                            // width and full height. Portrait screen: a full-width strip of
                            // Graphics.DPToPixel(this, 110) height. Both are anchored to the
                            // bottom.
                            layoutParams =
                                new RelativeLayout.LayoutParams(
                                                       Graphics.DPToPixel(this, 210),
                                                       ViewGroup.LayoutParams.FillParent);
                        }
                        else
                        {
                            layoutParams =
                                new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                       Graphics.DPToPixel(this, 110));
                        }
                        layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                        if (Utils.IsLandscape(this))
                        {
                            layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                        }
                        editText.LayoutParameters = layoutParams;

                        if (!Utils.IsLandscape(this))
                        {
                            layoutParams =
                                new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                                ViewGroup.LayoutParams.WrapContent);
                            layoutParams.AddRule(LayoutRules.AlignParentRight);
                            layoutParams.AddRule(LayoutRules.AlignParentTop, -1);
                            bubbleView.LayoutParameters = layoutParams;
                        }
                        // If Navigation is neither Plan nor Map, neither visibility changes, so a
                        // view that was already visible stays visible.
                        if (Navigation == ValuesInputLayout.Layout.Plan)
                        {
                            cadView.Visibility = ViewStates.Visible;
                        }
                        else if (Navigation == ValuesInputLayout.Layout.Map)
                        {
                            MapViewer.Visibility = ViewStates.Visible;
                        }
                    }

                    // Runs after both tablet branches. The phone branches below never call
                    // ResetAll.
                    stakeoutPanel.ResetAll();
                }
                else     //Is not tablet
                {
                    // Same test as the tablet path, but here stakeoutPanel is shown when the views
                    // are hidden and hidden when they may be shown.
                    if ((Orientation)stakeoutStatus == Orientation.Portrait &&
                        (cadView.Visibility == ViewStates.Visible || MapViewer.Visibility == ViewStates.Visible))
                    {
                        hidePosition.Invoke();
                        cadView.Visibility = ViewStates.Gone;
                        MapViewer.Visibility = ViewStates.Gone;

                        var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);
                        // Full width, bottom-right; on a landscape screen it is also centred
                        // horizontally.
                        layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
                        layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                        layoutParams.AddRule(LayoutRules.AlignParentRight, -1);
                        if (Utils.IsLandscape(this))
                        {
                            layoutParams.AddRule(LayoutRules.CenterHorizontal, -1);
                        }
                        editText.LayoutParameters = layoutParams;
                        // The panel appears in the space the hidden views left.
                        stakeoutPanel.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // The panel is hidden before the views are laid out, so the edit text and
                        // a view split the screen.
                        stakeoutPanel.Visibility = ViewStates.Gone;
                        var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);
                        // Integer division gives half the screen's pixel width. Example: 1080 px
                        // gives 540; 1081 px also gives 540.
                        layoutParams =
                            new RelativeLayout.LayoutParams(this.Resources.DisplayMetrics.WidthPixels/2,
                                                            ViewGroup.LayoutParams.WrapContent);
                        layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                        layoutParams.AddRule(LayoutRules.AlignParentRight, -1);
                        editText.LayoutParameters = layoutParams;

                        // One params object is built for both views.
                        layoutParams =
                            new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                            ViewGroup.LayoutParams.WrapContent);
                        layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                        layoutParams.AddRule(LayoutRules.AlignParentRight, -1);
                        layoutParams.AddRule(LayoutRules.CenterHorizontal, -1);
                        if (Utils.IsLandscape(this))
                        {
                            layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                        }

                        // cadView and MapViewer receive the same LayoutParams instance, so a later
                        // change to one view's params also moves the other.
                        cadView.LayoutParameters = layoutParams;
                        MapViewer.LayoutParameters = layoutParams;

                        // Only the view Navigation names is made visible; the other keeps its
                        // current visibility.
                        if (Navigation == ValuesInputLayout.Layout.Plan)
                        {
                            cadView.Visibility = ViewStates.Visible;
                        }
                        else if (Navigation == ValuesInputLayout.Layout.Map)
                        {
                            MapViewer.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }
            else if (Utils.IsTablet(this))
            {
                // The hide case matches the Plan/Map tablet path exactly, including the bubbleView
                // move.
                if ((Orientation)stakeoutStatus == Orientation.Portrait &&
                    (cadView.Visibility == ViewStates.Visible || MapViewer.Visibility == ViewStates.Visible))
                {
                    hidePosition.Invoke();
                    cadView.Visibility = ViewStates.Gone;
                    MapViewer.Visibility = ViewStates.Gone;

                    var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);

                    layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                                   ViewGroup.LayoutParams.WrapContent);
                    layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                    layoutParams.AddRule(LayoutRules.CenterHorizontal, -1);
                    if (Utils.IsLandscape(this))
                    {
                        layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                    }
                    editText.LayoutParameters = layoutParams;

                    if (!Utils.IsLandscape(this))
                    {
                        layoutParams =
                            new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                            ViewGroup.LayoutParams.WrapContent);
                        layoutParams.AddRule(LayoutRules.AlignParentRight);
                        layoutParams.AddRule(LayoutRules.AlignParentTop, -1);
                        bubbleView.LayoutParameters = layoutParams;
                    }
                }
                else if ((Orientation)stakeoutStatus == Orientation.Landscape)
                {
                    stakeoutPanel.Visibility = ViewStates.Gone;

                    var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);

                    // Landscape screen: the edit text wraps its width and fills the height.
                    // Portrait screen: a full-width strip of Graphics.DPToPixel(this, 100) height.
                    // Both are anchored bottom-left.
                    if (Utils.IsLandscape(this))
                    {
                        layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                                       ViewGroup.LayoutParams.FillParent);
                    }
                    else
                    {
                        layoutParams = new RelativeLayout.LayoutParams(
                            ViewGroup.LayoutParams.FillParent,
                            Graphics.DPToPixel(this, 100));
                    }
                    layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                    layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                    editText.LayoutParameters = layoutParams;

                    if (Navigation == ValuesInputLayout.Layout.Plan)
                    {
                        cadView.Visibility = ViewStates.Visible;
                    }
                    else if (Navigation == ValuesInputLayout.Layout.Map)
                    {
                        MapViewer.Visibility = ViewStates.Visible;
                    }

                    // On a portrait screen the views stretch full width at the bottom-right; on a
                    // landscape screen they keep their previous params.
                    if (!Utils.IsLandscape(this))
                    {
                        layoutParams =
                            new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                            ViewGroup.LayoutParams.WrapContent);
                        layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                        layoutParams.AddRule(LayoutRules.AlignParentRight, -1);
                        layoutParams.AddRule(LayoutRules.CenterHorizontal, -1);
                        cadView.LayoutParameters = layoutParams;
                        MapViewer.LayoutParameters = layoutParams;
                    }
                }
                else
                {
                    // Covers Portrait status with both views hidden, and statuses that are neither
                    // Portrait nor Landscape, such as Undefined or Square.
                    var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);

                    // Views are re-anchored only on a portrait screen, before the edit text gets
                    // its own params.
                    if (!Utils.IsLandscape(this))
                    {
                        layoutParams =
                                new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                                ViewGroup.LayoutParams.WrapContent);
                        layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                        layoutParams.AddRule(LayoutRules.AlignParentRight, -1);
                        cadView.LayoutParameters = layoutParams;
                        MapViewer.LayoutParameters = layoutParams;
                    }

                    if (Utils.IsLandscape(this))
                    {
                        // Landscape screen: Graphics.DPToPixel(this, 765) wide, full height,
                        // anchored top-left as well as bottom. Portrait screen: a full-width strip
                        // of Graphics.DPToPixel(this, 65) height.
                        layoutParams =
                            new RelativeLayout.LayoutParams(Graphics.DPToPixel(this, 765), ViewGroup.LayoutParams.FillParent);
                    }
                    else
                    {
                        layoutParams =
                            new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, Graphics.DPToPixel(this, 65));
                    }
                    layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                    if (Utils.IsLandscape(this))
                    {
                        layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                        layoutParams.AddRule(LayoutRules.AlignParentTop, -1);
                    }
                    editText.LayoutParameters = layoutParams;

                    if (!Utils.IsLandscape(this))
                    {
                        layoutParams =
                            new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                            ViewGroup.LayoutParams.WrapContent);
                        layoutParams.AddRule(LayoutRules.AlignParentRight);
                        layoutParams.AddRule(LayoutRules.AlignParentTop, -1);
                        bubbleView.LayoutParameters = layoutParams;
                    }

                    // Unlike the Landscape-status branch, this case keeps the panel visible
                    // alongside the shown view.
                    stakeoutPanel.Visibility = ViewStates.Visible;

                    if (Navigation == ValuesInputLayout.Layout.Plan)
                    {
                        cadView.Visibility = ViewStates.Visible;
                    }
                    else if (Navigation == ValuesInputLayout.Layout.Map)
                    {
                        MapViewer.Visibility = ViewStates.Visible;
                    }
                }

                // Runs after any of the three tablet cases.
                stakeoutPanel.ResetAll();
            }
            else     //Is not tablet
            {
                // The phone path for other modes has the same two cases as the Plan/Map phone
                // path. Here the hidden-view case centres the edit text instead of right-aligning
                // it.
                if ((Orientation)stakeoutStatus == Orientation.Portrait &&
                    (cadView.Visibility == ViewStates.Visible || MapViewer.Visibility == ViewStates.Visible))
                {
                    hidePosition.Invoke();
                    cadView.Visibility = ViewStates.Gone;
                    MapViewer.Visibility = ViewStates.Gone;
                    var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);

                    layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                                   ViewGroup.LayoutParams.WrapContent);
                    layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                    layoutParams.AddRule(LayoutRules.CenterHorizontal, -1);
                    if (Utils.IsLandscape(this))
                    {
                        layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                    }
                    editText.LayoutParameters = layoutParams;
                    // The panel takes the place of the hidden views.
                    stakeoutPanel.Visibility = ViewStates.Visible;
                }
                else
                {
                    // Hidden so the half-width edit text and the full-width view share the screen.
                    stakeoutPanel.Visibility = ViewStates.Gone;

                    var editText = FindViewById<RelativeLayout>(Resource.Id.custom_editText);
                    // Half the pixel width by integer division, anchored bottom-right.
                    layoutParams = new RelativeLayout.LayoutParams(this.Resources.DisplayMetrics.WidthPixels / 2,
                                                            ViewGroup.LayoutParams.WrapContent);
                    layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                    layoutParams.AddRule(LayoutRules.AlignParentRight, -1);
                    editText.LayoutParameters = layoutParams;

                    layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                                                   ViewGroup.LayoutParams.WrapContent);
                    layoutParams.AddRule(LayoutRules.AlignParentBottom, -1);
                    layoutParams.AddRule(LayoutRules.AlignParentRight, -1);
                    layoutParams.AddRule(LayoutRules.CenterHorizontal, -1);
                    if (Utils.IsLandscape(this))
                    {
                        layoutParams.AddRule(LayoutRules.AlignParentLeft, -1);
                    }
                    // Again one shared LayoutParams instance for both views.
                    cadView.LayoutParameters = layoutParams;
                    MapViewer.LayoutParameters = layoutParams;

                    if (Navigation == ValuesInputLayout.Layout.Plan)
                    {
                        cadView.Visibility = ViewStates.Visible;
                    }
                    else if (Navigation == ValuesInputLayout.Layout.Map)
                    {
                        MapViewer.Visibility = ViewStates.Visible;
                    }
                }
            }
            // Runs after every branch, once the visibilities are final.
            UpdateStateIcon();
            // The stakeout view is only refreshed while recording. The first argument is whether
            // the mode is Plan or Map; the second is whether stakeoutStatus is Landscape.
            if (IsRecording)
            {
                UpdateStakeoutView(stakeoutMode == BottomBarLayout.Mode.Plan ||
                                   stakeoutMode == BottomBarLayout.Mode.Map, (Orientation)stakeoutStatus == Orientation.Landscape);
            }
            IsSensorReady = true;
        }
    }
}
