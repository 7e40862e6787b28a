/*
 * Implements an image toggle switch that shows one drawable for on, another for off, and an
 * optional one for on while disabled, all read from SwitchButton attributes in InitControl. Every
 * state change goes through the Checked setter, which swaps the image, requests layout and raises
 * OnChangedValue. OnTouch follows one active pointer, marks a drag once horizontal movement passes
 * the paging touch slop, and toggles on release; OnClick toggles too.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Util;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Support.V4.View;
using Android.Graphics;
using TalnoNo;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// SwitchButton
    /// </summary>
    public class SwitchButtonBase : Android.Widget.ImageView, View.IOnClickListener, View.IOnTouchListener
    {
        public interface ISwitchButton
        {

            /// <summary>
            /// On changed value
            /// </summary>
            /// <param name="value">new value</param>
            void OnChangedValue(bool value);
        }

        private const int INVALID_POINTER = -1;

        /// <summary>
        /// Checked flag
        /// </summary>
        protected bool m_Checked;

        /// <summary>
        /// Drawable button on
        /// </summary>
        protected Drawable m_ImageOn;

        protected Drawable m_ImageOnDisabled;
        /// <summary>
        /// Drawable button off
        /// </summary>
        protected Drawable m_ImageOff;

        
        /// <summary>
        /// Minimum horizontal travel in pixels before a touch counts as a drag; set in InitControl.
        /// </summary>
        private int mTouchSlop;
        /// <summary>
        /// Reference x, set on Down and on pointer changes and updated on Move only while dragging,
        /// so the slop is measured from that reference.
        /// </summary>
        private float mLastMotionX = -1;
        private int mActivePointerId = INVALID_POINTER;
        private bool mIsDragging;

        /// <summary>
        /// On Change Value Event Handler
        /// </summary>
        public event EventHandler OnChangedValue;

        public SwitchButtonBase(Context context) : base(context)
        {
        }

        public SwitchButtonBase(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        /// <summary>
        /// Neither constructor calls this, so a subclass or caller must; until it runs no listener
        /// is attached, the images are null and mTouchSlop is 0.
        /// </summary>
        protected virtual void InitControl(Context context, IAttributeSet attrs)
        {
            if ((attrs != null))
            {
                TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.SwitchButton);

                // Only the field is set here; the image for this state is not applied until
                // Checked or Enabled is assigned.
                m_Checked = a.GetBoolean(Resource.Styleable.SwitchButton_switchchecked, false);

                m_ImageOn = a.GetDrawable(Resource.Styleable.SwitchButton_switchimageOn);
                m_ImageOff = a.GetDrawable(Resource.Styleable.SwitchButton_switchimageOff);
                m_ImageOnDisabled = a.GetDrawable(Resource.Styleable.SwitchButton_switchimageOnDisabled);
            }
            ViewConfiguration configuration = ViewConfiguration.Get(context);
            mTouchSlop = ViewConfigurationCompat.GetScaledPagingTouchSlop(configuration);

            // OnTouch returns true for every event, so the view's own touch handling and the
            // clicks it would raise are skipped; touches toggle through OnTouch, and OnClick runs
            // only for clicks raised otherwise, such as PerformClick.
            this.SetOnClickListener(this);
            this.SetOnTouchListener(this);
        }

        /// <summary>
        /// Get/set checked state
        /// </summary>
        public bool Checked
        {
            get { return m_Checked; }

            set
            {
                // There is no equality check: assigning the current value still refreshes the
                // image and raises OnChangedValue, with this as sender and null args. Only the on
                // and off images are chosen here, so a disabled checked switch shows m_ImageOn
                // after this.
                m_Checked = value;

                //modificar los resources
                if (m_Checked)
                {
                    SetImageDrawable(m_ImageOn);
                    RequestLayout();
                }
                else
                {
                    SetImageDrawable(m_ImageOff);
                    RequestLayout();
                }
                if (OnChangedValue != null)
                {
                    OnChangedValue(this, null);
                }
            }
        }
        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                // Only a checked switch changes image here, and only if the matching drawable
                // exists; an unchecked switch keeps its current image.
                if (base.Enabled)
                {
                    if (m_Checked && m_ImageOn != null)
                    {
                        this.SetImageDrawable(m_ImageOn);
                        RequestLayout();
                    }
                }
                else
                {
                    if (m_Checked && m_ImageOnDisabled != null)
                    {
                        this.SetImageDrawable(m_ImageOnDisabled);
                        RequestLayout();
                    }
                }
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            MotionEventActions action = e.Action;
            switch (action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    mActivePointerId = MotionEventCompat.GetPointerId(e, 0);
                    mLastMotionX = e.GetX();
                    break;

                case MotionEventActions.Move:
                    // Example with a slop of 16: Down at x=100, then Move to 110 gives deltaX 10,
                    // so no drag. A Move to 120 gives 20 > 16, so dragging starts and mLastMotionX
                    // becomes 120.
                    int pointerIndex = MotionEventCompat.FindPointerIndex(e, mActivePointerId);
                    float x = MotionEventCompat.GetX(e, pointerIndex);
                    float deltaX = x - this.mLastMotionX;

                    if (!mIsDragging && Math.Abs(deltaX) > mTouchSlop)
                    {
                        mIsDragging = true;
                    }

                    if (mIsDragging)
                    {
                        mLastMotionX = x;
                    }
                    break;

                // Up toggles, whether or not the touch was a drag, and Cancel only resets. A tap
                // returns early, leaving mActivePointerId set until the next Down.
                case MotionEventActions.Cancel:
                    mIsDragging = false;
                    mActivePointerId = INVALID_POINTER;
                    break;

                case MotionEventActions.Up:
                    if (mIsDragging)
                    {
                       Checked = !Checked;
                    }
                    else
                    {
                        Checked = !Checked;
                        return true;
                    }
                    mIsDragging = false;
                    mActivePointerId = INVALID_POINTER;
                    break;

                case MotionEventActions.PointerDown:
                    int indexDown = MotionEventCompat.GetActionIndex(e);
                    float xDown = MotionEventCompat.GetX(e, indexDown);
                    mLastMotionX = xDown;
                    mActivePointerId = MotionEventCompat.GetPointerId(e, indexDown);
                    break;

                case MotionEventActions.PointerUp:
                    int pointerIndex2 = MotionEventCompat.GetActionIndex(e);
                    int pointerId = MotionEventCompat.GetPointerId(e, pointerIndex2);

                    // If the lifted finger was the active one, the other of the first two pointers
                    // takes over: index 1 when index 0 left, and 0 otherwise. The reference x is
                    // then re-read from the active pointer.
                    if (pointerId == mActivePointerId)
                    {
                        int newPointerIndex = pointerIndex2 == 0 ? 1 : 0;
                        mActivePointerId = MotionEventCompat.GetPointerId(e, newPointerIndex);
                    }

                    mLastMotionX = MotionEventCompat.GetX(e, MotionEventCompat.FindPointerIndex(e, mActivePointerId));
                    break;
            }
            return true;
        }

        /// <summary>
        /// On click action event
        /// </summary>
        /// <param name="v">View</param>
        public void OnClick(View v)
        {
            // Toggles through the Checked setter so the image and OnChangedValue update as they do
            // for touch.
            Checked = !Checked;
        }
    }
}
