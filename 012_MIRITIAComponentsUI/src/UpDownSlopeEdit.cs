/*
 * A SlopeEdit with a down icon on the left and an up icon on the right. Releasing a finger on
 * either one steps Value down or up by m_StepIncrease. Because the step goes through the Value
 * property, each result is clamped and redrawn, and while the field is focused it starts from the
 * parsed text.
 */
using System;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Text;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class UpDownSlopeEdit : SlopeEdit, View.IOnTouchListener
	{
		protected Drawable m_drawableLeft;
		protected Drawable m_drawableRight;

		public UpDownSlopeEdit(Context context) : base(context)
		{
		}

		public UpDownSlopeEdit(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override void InitControl()
		{
			base.InitControl();

			this.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
			this.SetOnTouchListener(this);

			m_drawableLeft = this.Resources.GetDrawable(Resource.Drawable.ic_edit_down);
			m_drawableRight = this.Resources.GetDrawable(Resource.Drawable.ic_edit_up);

			this.SetCompoundDrawablesWithIntrinsicBounds(
				Resource.Drawable.ic_edit_down, 
				0, 
				Resource.Drawable.ic_edit_up, 
				0
				);
		}

		/// <summary>
		/// The left zone runs from x 0 to the icon's intrinsic width plus 5, and the current left
		/// compound drawable must still be set. The right zone uses the same band as
		/// ColorEditButton. For example, Value 0.05 with step 0.01 becomes 0.04 on release over the
		/// left icon. The event then becomes Cancel and false is returned, so the text does not
		/// also react.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up)
			{
				Drawable[] d = GetCompoundDrawables();

				int x = (int)e.GetX();
				int y = (int)e.GetY();

				if (
					m_drawableLeft != null && 
					d[0] != null && (	
										x >= 0 &&
										x <= (m_drawableLeft.IntrinsicWidth + 5) &&
										y >= (this.PaddingTop - 5) &&
										y <= (this.Height - this.PaddingBottom + 5)
									)
					)
				{
					if (e.Action == MotionEventActions.Down)
					{
					}
					else if (e.Action == MotionEventActions.Up)
					{
						this.Value -= this.m_StepIncrease;
					}

					e.Action = MotionEventActions.Cancel;

					return false;
				}

				else if (
					m_drawableRight != null && (
													x >= (this.Width - m_drawableRight.IntrinsicWidth - 5) &&
													x <= (this.Width) &&
													y >= (this.PaddingTop - 5) &&
													y <= (this.Height - this.PaddingBottom + 5)
												)
				   )
				{
					if (e.Action == MotionEventActions.Down)
					{
					}
					else if (e.Action == MotionEventActions.Up)
					{
						this.Value += this.m_StepIncrease;
					}

					e.Action = MotionEventActions.Cancel;

					return false;
				}
			}
			else
			{
				// Any action other than Down or Up restores both icons before normal touch
				// handling.
				this.SetCompoundDrawablesWithIntrinsicBounds(
					Resource.Drawable.ic_edit_down, 
					0, 
					Resource.Drawable.ic_edit_up, 
					0
					);
			}

			return base.OnTouchEvent(e);
		}
	}
}
