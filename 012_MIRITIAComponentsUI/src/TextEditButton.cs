/*
 * Five edit controls draw an edit-button icon as the right compound drawable and raise
 * OnEditButtonClick when a touch lands on it. Each registers itself as its own touch listener in
 * InitControl. OnTouch hit-tests the touch against the icon's intrinsic width and the vertical
 * padding, raises the event, and then rewrites the action to Cancel before returning false. The
 * text, integer and double variants also raise the event on a click while read-only and enabled.
 * The distance and azimuth variants can hide the icon, which also turns off the hit test.
 */
using System;
using System.Runtime;

using MIRITIA;
using MIRITIA.Core;
using TalnoNo;

using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Text;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;

using Java.Lang;

namespace MIRITIA.Components.UI
{
    public class TextEditButton : TextEdit, View.IOnTouchListener, View.IOnClickListener
    {
        /// <summary>
        /// Raised by a touch on the icon, and by any click while the control is read-only and
        /// enabled.
        /// </summary>
        public event EventHandler OnEditButtonClick;

        /// <summary>
        /// Used only for its IntrinsicWidth in the hit test, so it must stay in step with the
        /// drawable shown; UseLargeButton updates both.
        /// </summary>
        protected Drawable m_drawableRight;
        /// <summary>
        /// Resource id of the drawable currently shown. It is reapplied on touches, so the icon
        /// keeps the large or small setting.
        /// </summary>
        private int m_iDrawableRight;
        private bool m_bUseLargeButton;

        public TextEditButton(Context context)
            : base(context)
        {
        }
        public TextEditButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void InitControl()
        {
            base.InitControl();
            m_bUseLargeButton = false;
            this.SetOnClickListener(this);
            this.SetOnTouchListener(this);
            m_iDrawableRight = Resource.Drawable.ic_editbutton;
            m_drawableRight = Resources.GetDrawable(Resource.Drawable.ic_editbutton);
            this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_editbutton, 0);
        }

        public bool UseLargeButton
        {
            get { return m_bUseLargeButton; }
            set
            {
                // Only a real change reloads the drawable; assigning the current value does
                // nothing.
                if (m_bUseLargeButton != value)
                {
                    m_bUseLargeButton = value;
                    if (m_bUseLargeButton)
                    {
                        m_iDrawableRight = Resource.Drawable.ic_editbutton_large;
                        m_drawableRight = Resources.GetDrawable(m_iDrawableRight);
                        this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, m_iDrawableRight, 0);
                    }
                    else
                    {
                        m_iDrawableRight = Resource.Drawable.ic_editbutton;
                        m_drawableRight = Resources.GetDrawable(m_iDrawableRight);
                        this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, m_iDrawableRight, 0);

                    }
                }
            }
        }

        public void OnClick(View v)
        {
            // m_IsReadOnly comes from the base class. A read-only, enabled control turns a click
            // anywhere on it into the button event instead of the base click handling.
            if (m_IsReadOnly && Enabled)
            {
                if (OnEditButtonClick != null)
                {
                    OnEditButtonClick(this, EventArgs.Empty);
                }
            }
            else base.OnClick(v);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Only Down and Up are hit-tested; every other action just reapplies the icon and goes
            // to base.OnTouchEvent.
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Down)
            {
                int x = (int)e.GetX();
                int y = (int)e.GetY();
                // Hit area: horizontally from IntrinsicWidth plus 5 pixels left of the right edge
                // up to that edge, vertically from 5 pixels above the top padding to 5 below the
                // bottom padding line. With Width 400 and a 48-pixel icon, x from 347 to 400
                // counts as a hit.
                if (m_drawableRight != null && x >= Width - m_drawableRight.IntrinsicWidth - 5 && x <= Width && y >= PaddingTop - 5 && y <= Height - PaddingBottom + 5)
                {
                    if (e.Action == MotionEventActions.Down)
                    {
                        SetCompoundDrawablesWithIntrinsicBounds(0, 0, m_iDrawableRight, 0);
                    }
                    else if (e.Action == MotionEventActions.Up)
                    {
                        SetCompoundDrawablesWithIntrinsicBounds(0, 0, m_iDrawableRight, 0);
                        // This variant fires on Up, so one tap on the icon raises the event once;
                        // Down only reapplies the icon.
                        if (OnEditButtonClick != null)
                        {
                            OnEditButtonClick(this, EventArgs.Empty);
                        }
                    }
                    // A false return lets Android pass the event on to the view's own touch
                    // handling, which therefore sees a Cancel instead of the original Down or Up.
                    e.Action = MotionEventActions.Cancel;
                    return false;
                }
            }
            else
                this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, m_iDrawableRight, 0);

            // Touches outside the icon go straight to the base touch handling, and its result is
            // returned.
            return base.OnTouchEvent(e);
        }
    }
	/// <summary>
	/// Same icon behaviour on an IntegerEdit, always with the small icon and no large-button
	/// option.
	/// </summary>
	public class IntegerEditButton: IntegerEdit, View.IOnTouchListener, View.IOnClickListener {
		public event EventHandler OnEditButtonClick;

        protected Drawable m_drawableRight;
		
		public IntegerEditButton(Context context)
            : base(context)
        {
		}
		public IntegerEditButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
		}
		
		protected override void InitControl() {
			base.InitControl();
			this.SetOnClickListener(this);
			this.SetOnTouchListener(this);
            m_drawableRight = Resources.GetDrawable(Resource.Drawable.ic_editbutton);
            this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_editbutton, 0);
        }
        public void OnClick(View v)
        {
            if (m_IsReadOnly && Enabled)
            {
                if (OnEditButtonClick != null)
                {
                    OnEditButtonClick(this, EventArgs.Empty);
                }
            }
            else base.OnClick(v);
        }
        public bool OnTouch(View v, MotionEvent e)
        {
            // Unlike TextEditButton, this fires on Down, so the event is raised as the finger goes
            // down; Up is passed to the base as usual.
            if (e.Action == MotionEventActions.Down)
            {
                int x = (int) e.GetX();
				int y = (int) e.GetY();

                if (m_drawableRight != null && x >= Width - m_drawableRight.IntrinsicWidth - 5 && x <= Width && y >= PaddingTop - 5 && y <= Height - PaddingBottom + 5)
				{
					if (OnEditButtonClick != null) {
						OnEditButtonClick(this, EventArgs.Empty);
					}
					e.Action = MotionEventActions.Cancel;
					return false;
				}
			}
			return base.OnTouchEvent(e);
		}
	}

    /// <summary>
    /// Double variant with the same Down-triggered icon handling and read-only click as
    /// IntegerEditButton.
    /// </summary>
    public class DoubleEditButton : DoubleEdit, View.IOnTouchListener, View.IOnClickListener
    {
        public event EventHandler OnEditButtonClick;

        protected Drawable m_drawableRight;

        public DoubleEditButton(Context context)
            : base(context)
        {
        }
        public DoubleEditButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void InitControl()
        {
            base.InitControl();
            this.SetOnClickListener(this);
            this.SetOnTouchListener(this);
            m_drawableRight = Resources.GetDrawable(Resource.Drawable.ic_editbutton);
            this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_editbutton, 0);
        }
        public void OnClick(View v)
        {
            if (m_IsReadOnly && Enabled)
            {
                if (OnEditButtonClick != null)
                {
                    OnEditButtonClick(this, EventArgs.Empty);
                }
            }
            else base.OnClick(v);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                int x = (int)e.GetX();
                int y = (int)e.GetY();

                if (m_drawableRight != null && x >= Width - m_drawableRight.IntrinsicWidth - 5 && x <= Width && y >= PaddingTop - 5 && y <= Height - PaddingBottom + 5)
                {
                    if (OnEditButtonClick != null)
                    {
                        OnEditButtonClick(this, EventArgs.Empty);
                    }
                    e.Action = MotionEventActions.Cancel;
                    return false;
                }
            }
            return base.OnTouchEvent(e);
        }
    }
    /// <summary>
    /// Distance variant: it has no click listener, so only a touch on the icon raises the event,
    /// and the icon can be hidden.
    /// </summary>
    public class DistanceEditButton : DistanceEdit, View.IOnTouchListener
    {
        public event EventHandler OnEditButtonClick;

        protected Drawable m_drawableRight;
        
        /// <summary>
        /// When false, the icon is removed and OnTouch skips the hit test, so every touch goes to
        /// the base.
        /// </summary>
        private bool m_bRightButtonVisible;

        public DistanceEditButton(Context context)
            : base(context)
        {
        }
        public DistanceEditButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void InitControl()
        {
            base.InitControl();
            this.SetOnTouchListener(this);
            m_drawableRight = Resources.GetDrawable(Resource.Drawable.ic_editbutton);
            this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_editbutton, 0);
            m_bRightButtonVisible = true;
        }
        public bool ButtonVisible
        {
            get { return m_bRightButtonVisible; }
            set 
            { 
                // Showing the icon again always uses the small ic_editbutton drawable, which
                // matches the m_drawableRight loaded in InitControl.
                m_bRightButtonVisible = value;
                if (m_bRightButtonVisible)
                {
                    this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_editbutton, 0);
                }
                else
                {
                    this.SetCompoundDrawablesWithIntrinsicBounds(0, 0,0,0);
                }
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // The visibility check comes first because m_drawableRight stays loaded while the icon
            // is hidden; without it, a touch near the right edge would still raise the event.
            if (m_bRightButtonVisible && e.Action == MotionEventActions.Down)
            {
                int x = (int)e.GetX();
                int y = (int)e.GetY();

                if (m_drawableRight != null && x >= Width - m_drawableRight.IntrinsicWidth - 5 && x <= Width && y >= PaddingTop - 5 && y <= Height - PaddingBottom + 5)
                {
                    if (OnEditButtonClick != null)
                    {
                        OnEditButtonClick(this, EventArgs.Empty);
                    }
                    e.Action = MotionEventActions.Cancel;
                    return false;
                }
            }
            return base.OnTouchEvent(e);
        }
    }

    /// <summary>
    /// Azimuth variant with the same hideable icon and Down-triggered event as DistanceEditButton;
    /// its focus-time parsing comes from AzimuthEdit.
    /// </summary>
    public class AzimuthEditButton : AzimuthEdit, View.IOnTouchListener
    {
        public event EventHandler OnEditButtonClick;

        protected Drawable m_drawableRight;

        private bool m_bRightButtonVisible;

        public AzimuthEditButton(Context context)
            : base(context)
        {
        }
        public AzimuthEditButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void InitControl()
        {
            base.InitControl();
            this.SetOnTouchListener(this);
            m_drawableRight = Resources.GetDrawable(Resource.Drawable.ic_editbutton);
            this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_editbutton, 0);
            m_bRightButtonVisible = true;
        }
        public bool ButtonVisible
        {
            get { return m_bRightButtonVisible; }
            set
            {
                m_bRightButtonVisible = value;
                if (m_bRightButtonVisible)
                {
                    this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.ic_editbutton, 0);
                }
                else
                {
                    this.SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                }
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (m_bRightButtonVisible && e.Action == MotionEventActions.Down)
            {
                int x = (int)e.GetX();
                int y = (int)e.GetY();

                if (m_drawableRight != null && x >= Width - m_drawableRight.IntrinsicWidth - 5 && x <= Width && y >= PaddingTop - 5 && y <= Height - PaddingBottom + 5)
                {
                    if (OnEditButtonClick != null)
                    {
                        OnEditButtonClick(this, EventArgs.Empty);
                    }
                    e.Action = MotionEventActions.Cancel;
                    return false;
                }
            }
            return base.OnTouchEvent(e);
        }
    }

}
