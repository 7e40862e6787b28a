/*
 * Wraps a 3D surface view in a relative layout, with a small axis view in the bottom-left corner
 * and overlay buttons for zoom all, zoom in, zoom out and close, plus any extra buttons a caller
 * adds. Lifting a finger from the main view or clicking a zoom button reveals the overlay and
 * restarts a five-second System.Timers countdown. When the countdown elapses, the tick handler
 * switches to the UI thread to hide the overlay again. Zoom clicks go to the main view, and close
 * raises OnClose. InitControl must run first, because every other member relies on the views and
 * buttons it creates.
 */
using System;
using System.Collections.Generic;
using System.Timers;

using MIRITIA.Core;
using MIRITIA.Components;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;
using Android.Media;

using Resource = FendaVel.Resource;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Implements the touch listener only for its own overlay buttons, so it can swap their pressed
    /// and normal images.
    /// </summary>
    public class GL3DViewer : RelativeLayout, View.IOnTouchListener
    {
        private Context m_context;
        private GL3DSurfaceView m_glsurfaceview;
        /// <summary>
        /// Draws only axes, ignores touches, and is linked to the main view through
        /// SetAxisSurfaceView.
        /// </summary>
        private GL3DSurfaceView m_glaxisview;
        private ImageView m_btnZoomAll;
        private ImageView m_btnZoomPlus;
        private ImageView m_btnZoomMinus;
        private ImageView m_btnClose;
        /// <summary>
        /// Stays null until the first AddExternalButton call. Once filled, these buttons are shown
        /// and hidden together with the built-in ones.
        /// </summary>
        private List<ImageView> m_lstExtButtons;
        /// <summary>
        /// Created lazily by the first ShowZoomButtons call. Its Elapsed event runs on a
        /// thread-pool thread, not the UI thread.
        /// </summary>
        private Timer m_tmZoomButtons;
        /// <summary>
        /// Guards Dispose so the child views are released only once.
        /// </summary>
        private bool m_bDisposed;

        /// <summary>
        /// Raised only by a click on the close button, with that button as the sender.
        /// </summary>
        public event EventHandler OnClose = null;

        public GL3DViewer(Context context)
            : base(context)
        {
            InitControl(context, null);
        }

        public GL3DViewer(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            InitControl(context, attrs);
        }

        public GL3DViewer(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            InitControl(context, attrs);
        }

        /// <summary>
        /// AddZoomButtons must run before ShowZoomButtons, which reads the button fields and would
        /// otherwise hit null.
        /// </summary>
        protected virtual void InitControl(Context context, IAttributeSet attrs)
        {
            m_context = context;
            m_bDisposed = false;

            m_glaxisview = new GL3DSurfaceView(context);
            m_glaxisview.AcceptTouchEvents = false;
            m_glaxisview.AxisViewerOnly = true;

            // The axis view gets a fixed 80 by 80 box. These numbers are raw pixels, not converted
            // by DpToPixel as the button margins are.
            LayoutParams lpaxes = new LayoutParams(80, 80);
            lpaxes.BottomMargin = 4;
            lpaxes.LeftMargin = 4;
            lpaxes.AddRule(LayoutRules.AlignParentBottom);
            lpaxes.AddRule(LayoutRules.AlignParentLeft);
            AddView(m_glaxisview, lpaxes);

            m_glsurfaceview = new GL3DSurfaceView(context);
            m_glsurfaceview.SetAxisSurfaceView(m_glaxisview);
            // Touch events from the main view feed OnMyTouchEvent, which is how gestures on the
            // model bring back the overlay.
            m_glsurfaceview.OnTouch += new OnTouchEventHandler(OnMyTouchEvent);
            AddView(m_glsurfaceview);

            AddZoomButtons();
            ShowZoomButtons();

            m_lstExtButtons = null;
        }



        public GL3DSurfaceView GLView
        {
            get { return m_glsurfaceview; }
        }


        /// <summary>
        /// Acts only when a finger lifts, including one finger of several (PointerUp). Drags and
        /// presses leave the overlay and its countdown alone.
        /// </summary>
        public void OnMyTouchEvent(MotionEvent e)
        {
            if (e.Action == Android.Views.MotionEventActions.Up || e.Action == Android.Views.MotionEventActions.PointerUp)
            {
                ShowZoomButtons();
            }
        }

        /// <summary>
        /// Returns false so the event is not consumed and the button's Click handler still fires.
        /// The method itself only switches each button between its pressed and normal image.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v == m_btnZoomPlus)
            {
                if (e.Action == Android.Views.MotionEventActions.Down)
                {
                    m_btnZoomPlus.SetImageResource(Resource.Drawable.ic_zoomPlusPressed);
                }
                else if (e.Action == Android.Views.MotionEventActions.Up)
                {
                    m_btnZoomPlus.SetImageResource(Resource.Drawable.ic_zoomPlus);
                }
            }
            else if (v == m_btnZoomMinus)
            {
                if (e.Action == Android.Views.MotionEventActions.Down)
                {
                    m_btnZoomMinus.SetImageResource(Resource.Drawable.ic_zoomMinusPressed);
                }
                else if (e.Action == Android.Views.MotionEventActions.Up)
                {
                    m_btnZoomMinus.SetImageResource(Resource.Drawable.ic_zoomMinus);
                }
            }
            else if (v == m_btnZoomAll)
            {
                if (e.Action == Android.Views.MotionEventActions.Down)
                {
                    m_btnZoomAll.SetImageResource(Resource.Drawable.ic_zoomAllPressed);
                }
                else if (e.Action == Android.Views.MotionEventActions.Up)
                {
                    m_btnZoomAll.SetImageResource(Resource.Drawable.ic_zoomAll);
                }
            }
            else if (v == m_btnClose)
            {
                if (e.Action == Android.Views.MotionEventActions.Down)
                {
                    m_btnClose.SetImageResource(Resource.Drawable.ic_cadClosePressed);
                }
                else if (e.Action == Android.Views.MotionEventActions.Up)
                {
                    m_btnClose.SetImageResource(Resource.Drawable.ic_cadClose);
                }
            }
            else
            {
                // Any other view that uses this listener brings back the overlay when a finger
                // lifts, just as the main view does.
                if (e.Action == Android.Views.MotionEventActions.Up || e.Action == Android.Views.MotionEventActions.PointerUp)
                {
                    ShowZoomButtons();
                }
            }
            return false;
        }

        /// <summary>
        /// Child objects are disposed only when disposing is true, but the fields are cleared in
        /// both cases. A second call skips straight to the base call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    if (m_glaxisview != null)
                    {
                        m_glaxisview.Dispose();
                    }

                    if (m_glsurfaceview != null)
                    {
                        m_glsurfaceview.Dispose();
                    }

                    if (m_tmZoomButtons != null)
                    {
                        // The tick handler is detached and the timer stopped before the timer is
                        // disposed.
                        m_tmZoomButtons.Elapsed -= new ElapsedEventHandler(tmZoomButtons_Tick);
                        m_tmZoomButtons.Stop();
                        m_tmZoomButtons.Dispose();
                    }
                    // These four buttons are disposed without null checks, since InitControl
                    // always creates them.
                    m_btnZoomAll.Dispose();
                    m_btnClose.Dispose();
                    m_btnZoomMinus.Dispose();
                    m_btnZoomPlus.Dispose();

                    if (m_lstExtButtons != null)
                    {
                        foreach (ImageView btn in m_lstExtButtons)
                        {
                            btn.Dispose();
                        }
                        m_lstExtButtons.Clear();
                    }
                }
                m_tmZoomButtons = null;
                m_btnZoomAll = null;
                m_btnClose = null;
                m_btnZoomMinus = null;
                m_btnZoomPlus = null;
                m_glaxisview = null;
                m_glsurfaceview = null;

                m_bDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides the overlay, then pauses the main view before the axis view. OnResume does the
        /// reverse and restarts the countdown.
        /// </summary>
        public void OnPause()
        {
            HideZoomButtons();
            m_glsurfaceview.OnPause();
            m_glaxisview.OnPause();
        }
        public void OnResume()
        {
            m_glaxisview.OnResume();
            m_glsurfaceview.OnResume();
            ShowZoomButtons();
        }



        /// <summary>
        /// Places zoom all at top left, zoom in at top right, zoom out at bottom right and close at
        /// top centre. All four start invisible until ShowZoomButtons runs.
        /// </summary>
        private void AddZoomButtons()
        {
            //Zoom All
            int iMargin = this.DpToPixel(4);
            m_btnZoomAll = new ImageView(m_context);
            LayoutParams lpred = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            lpred.AddRule(LayoutRules.AlignParentLeft);
            lpred.AddRule(LayoutRules.AlignParentTop);
            // The margin is 4 dp. At density 2.0 this is 8 pixels.
            lpred.SetMargins(iMargin, iMargin, 0, 0);
            m_btnZoomAll.LayoutParameters = lpred;
            m_btnZoomAll.SetImageResource(Resource.Drawable.ic_zoomAll);
            m_btnZoomAll.Click += new EventHandler(btnZoomAllClick);
            m_btnZoomAll.SetOnTouchListener(this);
            // The ids 98 and 99 let layout rules refer to these buttons. Id 98, on zoom all, is
            // the default anchor for external buttons.
            m_btnZoomAll.Id = 98;
            m_btnZoomAll.Visibility = ViewStates.Invisible;
            AddView(m_btnZoomAll);

            //Zoom Plus
            m_btnZoomPlus = new ImageView(m_context);
            lpred = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            lpred.AddRule(LayoutRules.AlignParentRight);
            lpred.AddRule(LayoutRules.AlignParentTop);
            lpred.SetMargins(0, iMargin, iMargin, 0);
            m_btnZoomPlus.LayoutParameters = lpred;
            m_btnZoomPlus.SetImageResource(Resource.Drawable.ic_zoomPlus);
            m_btnZoomPlus.Click += new EventHandler(btnZoomPlusClick);
            m_btnZoomPlus.SetOnTouchListener(this);
            m_btnZoomPlus.Id = 99;
            m_btnZoomPlus.Visibility = ViewStates.Invisible;
            AddView(m_btnZoomPlus);

            //Zoom Minus
            m_btnZoomMinus = new ImageView(m_context);
            lpred = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            lpred.SetMargins(0, 0, iMargin, iMargin);
            lpred.AddRule(LayoutRules.AlignParentRight);
            lpred.AddRule(LayoutRules.AlignParentBottom);
            m_btnZoomMinus.LayoutParameters = lpred;
            m_btnZoomMinus.SetImageResource(Resource.Drawable.ic_zoomMinus);
            m_btnZoomMinus.Click += new EventHandler(btnZoomMinusClick);
            m_btnZoomMinus.SetOnTouchListener(this);
            m_btnZoomMinus.Visibility = ViewStates.Invisible;
            AddView(m_btnZoomMinus);

            //Close
            m_btnClose = new ImageView(m_context);
            lpred = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            lpred.AddRule(LayoutRules.AlignParentTop);
            lpred.AddRule(LayoutRules.CenterHorizontal);
            lpred.SetMargins(0, iMargin, 0, 0);
            m_btnClose.LayoutParameters = lpred;
            m_btnClose.SetImageResource(Resource.Drawable.ic_cadClose);
            m_btnClose.Click += new EventHandler(btnCloseClick);
            m_btnClose.SetOnTouchListener(this);
            m_btnClose.Visibility = ViewStates.Invisible;
            AddView(m_btnClose);
        }

        /// <summary>
        /// Turning the timer off and on again restarts its full five-second interval. For example,
        /// taps at 0 s and 3 s hide the overlay at 8 s, not at 5 s.
        /// </summary>
        public void ShowZoomButtons()
        {
            if (m_tmZoomButtons == null)
            {
                m_tmZoomButtons = new Timer();
                m_tmZoomButtons.Enabled = false;
                m_tmZoomButtons.Interval = 5000;
                m_tmZoomButtons.Elapsed += new ElapsedEventHandler(tmZoomButtons_Tick);
            }
            if (m_tmZoomButtons.Enabled)
            {
                m_tmZoomButtons.Enabled = false;
            }

            if (m_btnZoomAll.Visibility == ViewStates.Invisible)
            {
                m_btnZoomAll.Visibility = ViewStates.Visible;
                m_btnZoomPlus.Visibility = ViewStates.Visible;
                m_btnZoomMinus.Visibility = ViewStates.Visible;
                m_btnClose.Visibility = ViewStates.Visible;
                if (m_lstExtButtons != null)
                {
                    foreach (ImageView btn in m_lstExtButtons)
                    {
                        btn.Visibility = ViewStates.Visible;
                    }
                }
            }
            m_tmZoomButtons.Enabled = true;
        }

        /// <summary>
        /// Any exception, such as a null reference after Dispose has cleared the buttons, is
        /// swallowed and logged at debug level under the tag XCAD.
        /// </summary>
        public void HideZoomButtons()
        {
            try
            {
                //Hide Zoom buttons
                m_btnZoomAll.Visibility = ViewStates.Invisible;
                m_btnZoomPlus.Visibility = ViewStates.Invisible;
                m_btnZoomMinus.Visibility = ViewStates.Invisible;
                m_btnClose.Visibility = ViewStates.Invisible;
                if (m_lstExtButtons != null)
                {
                    foreach (ImageView btn in m_lstExtButtons)
                    {
                        btn.Visibility = ViewStates.Invisible;
                    }
                }
            }
            catch
            {
                Android.Util.Log.Debug("XCAD", "XCAD - HideZoomButtons");
            }
        }

        /// <summary>
        /// Turning the timer off makes each countdown fire once. The UI change is then posted
        /// through RunOnUiThread because this runs off the UI thread. The cast requires the context
        /// to be an Activity.
        /// </summary>
        private void tmZoomButtons_Tick(object sender, ElapsedEventArgs e)
        {
            m_tmZoomButtons.Enabled = false;
            ((Activity)m_context).RunOnUiThread(() =>
            {
                this.HideZoomButtons();
            });
        }

        /// <summary>
        /// Stacks the new button below the zoom-all button, with -1 meaning "use the default
        /// anchor".
        /// </summary>
        public ImageView AddExternalButton(int iResID, EventHandler btnClickEvent)
        {
            return this.AddExternalButton(iResID, btnClickEvent, LayoutRules.Below, -1);
        }

        public ImageView AddExternalButtonBelow(int iResID, EventHandler btnClickEvent, int iBelow)
        {
            return this.AddExternalButton(iResID, btnClickEvent, LayoutRules.Below, iBelow);
        }

        /// <summary>
        /// When the rule is Below, the button is also aligned to the left edge, so repeated calls
        /// build a column down the left side. The returned view gets no id here, so a caller
        /// chaining buttons must set one. An unset id of -1 falls back to the zoom-all anchor.
        /// </summary>
        public ImageView AddExternalButton(int iResID, EventHandler btnClickEvent, LayoutRules rules, int iBelow)
        {
            int iMargin = this.DpToPixel(4);

            ImageView ivBtn = new ImageView(m_context);
            RelativeLayout.LayoutParams lpred = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            if (rules == LayoutRules.Below)
            {
                lpred.AddRule(LayoutRules.AlignParentLeft);
            }
            if (iBelow == -1)
            {
                lpred.AddRule(rules, m_btnZoomAll.Id);
            }
            else
            {
                lpred.AddRule(rules, iBelow);
            }
            lpred.SetMargins(iMargin, iMargin, 0, 0);
            ivBtn.LayoutParameters = lpred;
            ivBtn.SetImageResource(iResID);
            ivBtn.Click += new EventHandler(btnClickEvent);
            // Unlike the built-in buttons, this one has no touch listener. It starts visible
            // whatever the overlay's state and follows the group from the next show or hide.
            AddView(ivBtn);

            if (m_lstExtButtons == null)
            {
                m_lstExtButtons = new List<ImageView>();
            }
            m_lstExtButtons.Add(ivBtn);

            return ivBtn;
        }



        /// <summary>
        /// Each zoom click also restarts the overlay countdown, so the buttons stay up while the
        /// user keeps zooming.
        /// </summary>
        private void btnZoomAllClick(object sender, EventArgs args)
        {
            m_glsurfaceview.ZoomAll();
            ShowZoomButtons();
        }

        private void btnZoomPlusClick(object sender, EventArgs args)
        {
            m_glsurfaceview.ZoomIn();
            ShowZoomButtons();
        }

        private void btnZoomMinusClick(object sender, EventArgs args)
        {
            m_glsurfaceview.ZoomOut();
            ShowZoomButtons();
        }

        /// <summary>
        /// Raises OnClose only if someone has subscribed. Unlike the zoom clicks, it does not
        /// restart the countdown.
        /// </summary>
        private void btnCloseClick(object sender, EventArgs args)
        {
            if (OnClose != null)
            {
                OnClose(sender, args);
            }
        }

        /// <summary>
        /// Truncates rather than rounds. For example, 4 dp at density 2.625 gives 10.5, which
        /// becomes 10 pixels.
        /// </summary>
        int DpToPixel(float dp)
        {
            int iRes = (int)(dp * Resources.DisplayMetrics.Density);
            return iRes;
        }

        /// <summary>
        /// Setting visibility also applies the value to the main surface view, so it is shown and
        /// hidden with the layout. The axis view is not touched here.
        /// </summary>
        public override ViewStates Visibility
        {
            get
            {
                return base.Visibility;
            }
            set
            {
                m_glsurfaceview.Visibility = value;
                base.Visibility = value;
            }
        }


        /// <summary>
        /// This and the position methods below pass their arguments unchanged to the main view.
        /// </summary>
        public void ShowCurrentPosition(double dX, double dY, XDouble dZ, double dDir, bool bInAccuracy, bool bConnectToCurrentPoint)
        {
            m_glsurfaceview.ShowCurrentPosition(dX, dY, dZ, dDir, bInAccuracy, bConnectToCurrentPoint);
        }

        public void HideCurrentPosition()
        {
            m_glsurfaceview.HideCurrentPosition();
        }

        /// <summary>
        /// Returns whatever the main view reports for the target.
        /// </summary>
        public bool SetTargetPosition(double dX, double dY, XDouble dZ)
        {
            return m_glsurfaceview.SetTargetPosition(dX, dY, dZ);
        }

        public void ResetTargetPosition()
        {
            m_glsurfaceview.ResetTargetPosition();
        }

        /// <summary>
        /// Returns whatever the main view reports for the named point.
        /// </summary>
        public bool SetCurrentPoint(double dX, double dY, XDouble dZ, string sName)
        {
            return m_glsurfaceview.SetCurrentPoint(dX, dY, dZ, sName);
        }

        public void ResetCurrentPoint()
        {
            m_glsurfaceview.ResetCurrentPoint();
        }
    }
}
