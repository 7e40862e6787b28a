/*
 * Adds step-down and step-up buttons, drawn as the left and right compound drawables, to the
 * DistanceEdit field, with an optional action button that shares the right icon. OnTouch hit-tests
 * each Down and Up against the icon areas. A release over the left icon subtracts m_StepIncrease
 * from Value and raises OnDownButtonClick. A release over the right icon adds it and raises
 * OnUpButtonClick; when AllowActionButton is on and the touch lands in the right half of that
 * icon, it raises OnActionButtonClick instead. AllowActionButton swaps the drawn right icon
 * together with the m_drawableRight that sizes its hit area.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class UpDownDistanceEdit : DistanceEdit, View.IOnTouchListener
	{
		#region Variables

		protected Android.Graphics.Drawables.Drawable	m_drawableLeft;
		protected Android.Graphics.Drawables.Drawable	m_drawableRight;
		private bool									m_bActionButton;

		#endregion

		#region Events

		public event EventHandler OnUpButtonClick;
		public event EventHandler OnDownButtonClick;
		public event EventHandler OnActionButtonClick;

		#endregion

		#region Constructors

		public UpDownDistanceEdit(Context context) : base(context) 
		{
		}

		public UpDownDistanceEdit(Context context, IAttributeSet attrs) 
			: base(context, attrs) 
		{
		}

		protected override void InitControl()
		{
			// Clears the action-button flag and drops any event subscribers before the base setup
			// runs.
			m_bActionButton = false;
			OnUpButtonClick = null;
			OnDownButtonClick = null;
			OnActionButtonClick = null;

			base.InitControl();

			// Set initial gravity
			Gravity = (GravityFlags)(GravityFlags.Center | GravityFlags.Right);

			// Set event handler
			SetOnTouchListener(this);

			// Set drawables
			m_drawableLeft = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_edit_down);
			// The two stored drawables are used only for their intrinsic widths, which size the
			// touch areas in OnTouch; the next line sets the icons that are drawn.
			m_drawableRight = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_edit_up);
			SetCompoundDrawablesWithIntrinsicBounds(TalnoNo.Resource.Drawable.ic_edit_down, 0, TalnoNo.Resource.Drawable.ic_edit_up, 0);
		}

		#endregion

		#region Properties

		public bool AllowActionButton
		{
			set
			{
				this.m_bActionButton = value;
				// The hit area width is taken from m_drawableRight, so it is reloaded along with
				// the drawn icon.
				if (this.m_bActionButton)
				{
					m_drawableRight = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_edit_up_action);
					SetCompoundDrawablesWithIntrinsicBounds(TalnoNo.Resource.Drawable.ic_edit_down, 0, TalnoNo.Resource.Drawable.ic_edit_up_action, 0);
				}
				else
				{
					m_drawableRight = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_edit_up);
					SetCompoundDrawablesWithIntrinsicBounds(TalnoNo.Resource.Drawable.ic_edit_down, 0, TalnoNo.Resource.Drawable.ic_edit_up, 0);
				}
			}
			get
			{
				return this.m_bActionButton;
			}
		}
		#endregion

		#region Methods

		public bool OnTouch(View v, MotionEvent e)
		{
			// Only Down and Up are hit-tested; any other action redraws the icons for the current
			// mode and goes to the base handler.
			if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up)
			{
				Android.Graphics.Drawables.Drawable[]	drawables = GetCompoundDrawables();

				int touchX = (int)e.GetX();
				int touchY = (int)e.GetY();

				// The left area spans x from 0 to the icon width plus 5 px, with 5 px of slack
				// above the top padding and below the bottom padding; for example, a 48 px icon
				// gives x 0..53.
				if (m_drawableLeft != null && drawables[0] != null && touchX >= 0 && touchX <= m_drawableLeft.IntrinsicWidth + 5 && 
					touchY >= PaddingTop - 5 && touchY <= Height - PaddingBottom + 5)  
				{
					if (e.Action != MotionEventActions.Down)
					{
						if (e.Action == MotionEventActions.Up)
						{
							Value -= m_StepIncrease;
							
							if (OnDownButtonClick != null)
								OnDownButtonClick(this, EventArgs.Empty);
						}
					}
					// Returning false lets the view's own touch handling still receive this event,
					// now marked Cancel, so a button press is not also handled as a press on the
					// text; Down does nothing else.
					e.Action = MotionEventActions.Cancel;
					return false;
				}
				else if (m_drawableRight != null && touchX >= Width - m_drawableRight.IntrinsicWidth - 5 && touchX <= Width && 
								touchY >= PaddingTop - 5 && touchY <= Height - PaddingBottom + 5)
				{
					if (e.Action != MotionEventActions.Down)
					{
						if (e.Action == MotionEventActions.Up)
						{
							if (m_bActionButton)
							{
								// The right icon is split at its middle: with Width 400 and a 48
								// px icon, x 347..376 steps up and x 377..400 raises
								// OnActionButtonClick.
								if (touchX >= (Width - m_drawableRight.IntrinsicWidth - 5) && touchX <= (Width - m_drawableRight.IntrinsicWidth / 2) && 
										touchY >= PaddingTop - 5 && touchY <= Height - PaddingBottom + 5)
								{
									Value += m_StepIncrease;
									
									if (OnUpButtonClick != null)
										OnUpButtonClick(this, EventArgs.Empty);
								}
								else
								{
									if (OnActionButtonClick != null)
										OnActionButtonClick(this, EventArgs.Empty);
								}
							}
							else
							{
								Value += m_StepIncrease;

								if (OnUpButtonClick != null)
									OnUpButtonClick(this, EventArgs.Empty);
							}
						}
					}
					e.Action = MotionEventActions.Cancel;
					return false;
				}
			}
			else
			{
				if (m_bActionButton)
					SetCompoundDrawablesWithIntrinsicBounds(TalnoNo.Resource.Drawable.ic_edit_down, 0, TalnoNo.Resource.Drawable.ic_edit_up_action, 0);
				else
					SetCompoundDrawablesWithIntrinsicBounds(TalnoNo.Resource.Drawable.ic_edit_down, 0, TalnoNo.Resource.Drawable.ic_edit_up, 0);
			}

			// Touches outside both icon areas fall through to the base touch handling, and its
			// result is returned.
			return base.OnTouchEvent(e);
		}

		#endregion
	}
}
