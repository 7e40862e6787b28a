/*
 * An Android view that leaves all drawing to a subscriber of OnViewerDraw and reports touches with
 * pinch-zoom state. OnTouchEvent saves each event and feeds it to a scale detector and a gesture
 * detector. Their nested listeners write scaleFactor, focusX, focusY and zooming back into the
 * view. The view then raises OnViewerTouch with those values, and it raises OnViewerDoubleTap on a
 * double tap.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Runtime.CompilerServices;

namespace MIRITIA.Cad
{
	public class XCADViewer : View
    {
		public event EventCADViewerDraw OnViewerDraw;
		public event EventCADViewerTouch OnViewerTouch;
		public event EventOnGeneric OnViewerDoubleTap;

		/// <summary>
		/// Product of the detector's step factors since the current pinch began. For example, steps
		/// of 1.1 and 1.2 give 1.32.
		/// </summary>
		protected float scaleFactor = 1.0f;
		protected float focusX = 1.0f;
        protected float focusY = 1.0f;

		ScaleGestureDetector detector;
        GestureDetector detectorgesture;
        public bool zooming;
        private class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
		{
			private XCADViewer m_parent;

			public ScaleListener(XCADViewer parent)
            {
				m_parent = parent;
			}

			public override bool OnScaleBegin (ScaleGestureDetector detector)
			{
				// Resetting to 1 makes scaleFactor relative to the start of this pinch, not to
				// earlier ones.
				m_parent.scaleFactor = 1.0f;
				m_parent.focusX = 0;
				m_parent.focusY = 0;
                m_parent.zooming = true;
				return base.OnScaleBegin (detector);
			}

			public override bool OnScale (ScaleGestureDetector detector)
			{
				m_parent.scaleFactor *= detector.ScaleFactor;
				m_parent.focusX = detector.FocusX;
				m_parent.focusY = detector.FocusY;
                m_parent.zooming = true;
                return true;
			}

            public override void OnScaleEnd(ScaleGestureDetector detector)
            {
                // Only on this brand and model, the end of a pinch raises OnViewerTouch once more,
                // with the last saved event and zooming still true.
                if (Build.Brand.ToUpper() == "CAT" && Build.Model.ToUpper() == "S40")
                {
                    if (m_parent.OnViewerTouch != null)
                        m_parent.OnViewerTouch(m_parent.m_LastMotionEvent, m_parent.zooming, m_parent.scaleFactor, m_parent.focusX, m_parent.focusY);
                }                

                // Cleared after the call above, so subscribers there still see zooming as true.
                m_parent.zooming = false;
                
                base.OnScaleEnd(detector);
            }
        }

        class GestureListener : GestureDetector.SimpleOnGestureListener
        {
            private XCADViewer m_parent;

            public GestureListener(XCADViewer parent)
            {
                m_parent = parent;
            }

            public override bool OnDoubleTap(MotionEvent e)
            {
                if (m_parent.OnViewerDoubleTap != null)
                    m_parent.OnViewerDoubleTap();

                return base.OnDoubleTap(e);
            }
        }

        protected MotionEvent m_LastMotionEvent;

        public XCADViewer (Context context): base(context)
		{            
            Clickable = true;
            SetBackgroundColor(Color.White);

            DrawingCacheEnabled = true;

            m_LastMotionEvent = null;

			detector = new ScaleGestureDetector (context, new ScaleListener (this));
            detectorgesture = new GestureDetector(context, new GestureListener(this));
        }

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			if (OnViewerDraw != null)
				OnViewerDraw (canvas);
		}

        public override bool OnTouchEvent(MotionEvent e)
        {
            m_LastMotionEvent = e;

            // The detectors run before OnViewerTouch is raised, so it receives the values updated
            // by this event.
            detector.OnTouchEvent(e);
            detectorgesture.OnTouchEvent(e);

            if (OnViewerTouch != null)
                OnViewerTouch (e, zooming, scaleFactor, focusX, focusY);

            // Returning true keeps the later move and up events of the gesture coming to this
            // view.
            return true;
        }        
    }
}
