/*
 * Adds step-down and step-up buttons, drawn as the left and right compound drawables, to the
 * DoubleEdit field. OnTouch hit-tests Down and Up against the icon areas: releasing over the left
 * icon subtracts m_StepIncrease from Value, and releasing over the right icon adds it. No events
 * are raised, and all other touches go to the base touch handling.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;

namespace MIRITIA.Components.UI
{
	public class UpDownDoubleEdit : DoubleEdit, View.IOnTouchListener
	{
		#region Variables

		protected Drawable				m_drawableLeft;
		protected Drawable				m_drawableRight;

		#endregion

		#region Constructors

		public UpDownDoubleEdit(Context context) 
			: base(context) 
		{
		}

		public UpDownDoubleEdit(Context context, IAttributeSet attrs) 
			: base(context, attrs) 
		{
		}

		protected override void InitControl()
		{
			base.InitControl();

			// Set initial gravity
			Gravity = (GravityFlags)(GravityFlags.Center | GravityFlags.Right);

			// Set event handler
			SetOnTouchListener(this);

			// Set drawables
			m_drawableLeft = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_edit_down);
			// The stored drawables are used only for their widths, which size the touch areas in
			// OnTouch.
			m_drawableRight = Resources.GetDrawable(TalnoNo.Resource.Drawable.ic_edit_up);
			SetCompoundDrawablesWithIntrinsicBounds(TalnoNo.Resource.Drawable.ic_edit_down, 0, TalnoNo.Resource.Drawable.ic_edit_up, 0);
		}

		#endregion

		#region Methods

		public bool OnTouch(View v, MotionEvent e)
		{
			// Only Down and Up are hit-tested; any other action redraws the normal icons.
			if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up)
			{
				Drawable[]	drawables = GetCompoundDrawables();

				int touchX = (int)e.GetX();
				int touchY = (int)e.GetY();

				// The left area spans x from 0 to the icon width plus 5 px; for example, a 48 px
				// icon gives x 0..53.
				if (m_drawableLeft != null && drawables[0] != null && touchX >= 0 && touchX <= m_drawableLeft.IntrinsicWidth + 5 && 
					touchY >= PaddingTop - 5 && touchY <= Height - PaddingBottom + 5)  
				{
					if (e.Action != MotionEventActions.Down)
					{
						if (e.Action == MotionEventActions.Up)
							Value -= m_StepIncrease;
					}
					// Returning false lets the view's own handling still see this event, now
					// marked Cancel, so the press is not also taken as a tap on the text.
					e.Action = MotionEventActions.Cancel;
					return false;
				}
				else if (m_drawableRight != null && touchX >= Width - m_drawableRight.IntrinsicWidth - 5 && touchX <= Width && 
								touchY >= PaddingTop - 5 && touchY <= Height - PaddingBottom + 5)
				{
					if (e.Action != MotionEventActions.Down)
					{
						if (e.Action == MotionEventActions.Up)
							Value += m_StepIncrease;
					}
					e.Action = MotionEventActions.Cancel;
					return false;
				}
			}
			else
				SetCompoundDrawablesWithIntrinsicBounds(TalnoNo.Resource.Drawable.ic_edit_down, 0, TalnoNo.Resource.Drawable.ic_edit_up, 0);

			// Touches outside both icon areas go to the base touch handling.
			return base.OnTouchEvent(e);
		}

		#endregion
	}
}
