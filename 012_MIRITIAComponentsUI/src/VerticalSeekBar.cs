/*
 * Turns the standard horizontal SeekBar upright. Measuring and sizing are done with width and
 * height swapped, and the canvas is rotated -90 degrees before the base draw. Touches are mapped
 * from the vertical position, so the top is Max and the bottom is 0. OnProgressComplete is raised
 * when a touch is lifted.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Graphics;

namespace MIRITIA.Components.UI
{
	public class VerticalSeekBar : SeekBar
	{
		public event EventHandler OnProgressComplete;

		public VerticalSeekBar(Context context) : base(context)
		{
		}

		public VerticalSeekBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		public VerticalSeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			// Passes the sizes swapped so the base lays out the track along the view's height.
			base.OnSizeChanged(h, w, oldh, oldw);
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(heightMeasureSpec, widthMeasureSpec);
			SetMeasuredDimension(MeasuredHeight, MeasuredWidth);
		}

		protected override void OnDraw(Canvas canvas)
		{
			canvas.Rotate(-90);
			canvas.Translate(-Height, 0);

			base.OnDraw(canvas);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled)
				return false;

			switch (e.Action)
			{
				case MotionEventActions.Down:
				case MotionEventActions.Up:
				case MotionEventActions.Move:
					int iProgress = 0;
					// E.g. Max 100, Height 400, touch at y 100: 100 - 100*100/400 = 75.
					iProgress = this.Max - (int)(this.Max * e.GetY() / this.Height);
					this.Progress = iProgress;
					// Re-runs the swapped size handling so the thumb is placed for the new
					// progress.
					OnSizeChanged(Width, Height, 0, 0);
					if (e.Action == MotionEventActions.Up)
					{
						if (OnProgressComplete != null)
						{
							// Sender and args are both null.
							OnProgressComplete(null,null);
						}
					}
					break;

				case MotionEventActions.Cancel:
					break;
			}
			return true;
		}

		/// <summary>
		/// Sets progress from code the same way a touch does, but without raising
		/// OnProgressComplete.
		/// </summary>
		public void SetProgressAndThumb(int iProgress)
		{
			this.Progress = iProgress;
			OnSizeChanged( Width, Height, 0, 0);
		}

	}
}
