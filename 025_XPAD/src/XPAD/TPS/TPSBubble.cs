using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace XPAD.TPS
{
	public class TPSBubble : RelativeLayout
	{
		TPSBubbleView m_clsBubble;
		TPSBubbleCanvas m_clsCanvas;
		Paint m_cGrayPaint;
		Paint m_cRedPaint;
		Paint m_cGreenPaint;
		Bitmap m_cRedBmp;
		Bitmap m_cYellowBmp;
		Bitmap m_cGreenBmp;
		Bitmap m_cWhiteBmp;
		int m_iBubRadius;
		int m_iOldBubRadius;
		int m_iPreviousX = 0;
		int m_iPreviousY = 0;
		bool m_bStart = true;
		int m_iPreviousCircleX = 0;
		int m_iPreviousCircleY = 0;
		int m_iStatus = 0;
		bool m_bAlreadyDisposed = false;

		/// <summary>
		/// Constructor of the instance.
		/// </summary>
		/// <param name="context"></param>
		public TPSBubble(Context context) : base(context)
		{
			Initialize(context);
		}

		/// <summary>
		/// Constructor of the instance.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="attrs"></param>
		public TPSBubble(Context context, IAttributeSet attrs) : base(context, attrs) 
		{
			Initialize(context);
		}

		/// <summary>
		/// Constructor of the instance.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="attrs"></param>
		/// <param name="defStyle"></param>
		public TPSBubble(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}
			
		/// <summary>
		/// Instance Initializer.
		/// </summary>
		/// <param name="context"></param>
		private void Initialize(Context context)
		{
			#region Drawings Settings
			m_cGrayPaint = new Paint();
			m_cGrayPaint.AntiAlias = true;
			m_cGrayPaint.SetStyle(Paint.Style.Fill);
			m_cGrayPaint.Color = Color.Argb(255, 169, 169, 169);
			m_cRedPaint = new Paint();
			m_cRedPaint.AntiAlias = true;
			m_cRedPaint.SetStyle(Paint.Style.Fill);
			m_cRedPaint.Color = Color.Argb(255, 125, 0, 0);
			m_cGreenPaint = new Paint();
			m_cGreenPaint.AntiAlias = true;
			m_cGreenPaint.SetStyle(Paint.Style.Fill);
			m_cGreenPaint.Color = Color.Argb(255, 0, 125, 0);
			m_cRedBmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.narrow_left);
			m_cYellowBmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.square_left);
			m_cGreenBmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.thumb_up);
			m_cWhiteBmp = BitmapFactory.DecodeResource(Resources, Resource.Drawable.thumb_down);
			#endregion

			#region Canvas Settings
			m_clsCanvas = new TPSBubbleCanvas(context);
			// The surface is drawn on top and made transparent, so the bubble and indicators
			// overlay the white layout background.
			m_clsCanvas.SetZOrderOnTop(true);
			m_clsCanvas.Holder.SetFormat(Format.Transparent);
			this.AddView(m_clsCanvas);
			#endregion

			m_clsBubble = new TPSBubbleView(context);
			m_clsBubble.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			this.AddView(m_clsBubble);
			this.SetBackgroundColor(Color.White);
		}

		/// <summary>
		/// Finalizer of the instance.
		/// </summary>
		~TPSBubble()
		{
			Dispose(false);
		}

		/// <summary>
		/// Disposer of the instance.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The guard makes a second Dispose call harmless. Bitmaps and child views are released
			// only on explicit disposal, not from the finalizer.
			if (!m_bAlreadyDisposed)
			{
				if (disposing)
				{
					#region Paints Custom Disposition
					m_cGrayPaint.Dispose();
					m_cRedPaint.Dispose();
					m_cGreenPaint.Dispose();
					if (m_clsBubble != null)
						m_clsBubble.Dispose();
					if (m_clsCanvas != null)
						m_clsCanvas.Dispose();
					m_cRedBmp.Dispose();
					m_cYellowBmp.Dispose();
					m_cGreenBmp.Dispose();
					m_cWhiteBmp.Dispose();
					#endregion
				}

				m_cGrayPaint = null;
				m_cRedPaint = null;
				m_cGreenPaint = null;
				m_bAlreadyDisposed = true;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Puts the bubble in the center with its gray connections.
		/// </summary>
		public void ResetBubblePosition()
		{
			// Status 0 already means everything is gray or green and centered, so a repeated reset
			// does no drawing.
			if (m_iStatus != 0)
			{
				// reset bubble circle position
				m_iOldBubRadius = m_clsBubble.BubbleRadius;
				m_iBubRadius = m_clsBubble.CheckRadius;
				DrawInGrey(1);
				DrawInGrey(2);
				DrawInGrey(3);
				DrawRoundLine(1, Color.Gray);
				DrawRoundLine(2, Color.Gray);
				DrawRoundLine(3, Color.Gray);
				// m_bStart stays true until the first real draw. Hiding is skipped before that,
				// because no bubble has been painted yet.
				if (!m_bStart)
					m_clsCanvas.HideBubble((m_iPreviousX + m_iPreviousCircleX), (m_iPreviousY + m_iPreviousCircleY), m_iOldBubRadius);

				m_iStatus = 0;
			}
		}

		/// <summary>
		/// Calculate the new bubble position relative to its projected movement.
		/// </summary>
		/// <param name="dXor"></param>
		/// <param name="dYor"></param>
		public void UpdateBubblePosition(double dXor, double dYor)
		{
			m_iOldBubRadius = m_clsBubble.BubbleRadius;
			m_iBubRadius = m_clsBubble.CheckRadius;

			// limit bubble for circle boundary
			double dCurXValue = dXor * (1080.0 / 171.74) * 160.0 / 320.0;
			double dCurYValue = dYor * (1080.0 / 171.74) * 160.0 / 320.0;
			double dDirY;
			// When the scaled vector would leave the circle, it is clamped to the rim by keeping
			// only its direction. The values passed on for coloring then never exceed length 1.
			if (Math.Sqrt(dCurXValue * dCurXValue + dCurYValue * dCurYValue) > 1)
			{
				dDirY = Math.Atan2(dCurYValue, dCurXValue);
				dCurXValue = Math.Cos(dDirY);
				dCurYValue = Math.Sin(dDirY);
			}
			// Screen axes are rotated a quarter turn against the tilt axes: screen X takes minus
			// tilt Y, and screen Y takes tilt X. Travel is CircleRadius minus the bubble radius,
			// so the bubble's edge stays inside the circle.
			int iXInt = (int)(Math.Round(-dCurYValue * (m_clsBubble.CircleRadius - m_iOldBubRadius)));
			int iYInt = (int)(Math.Round(dCurXValue * (m_clsBubble.CircleRadius - m_iOldBubRadius)));
			m_iPreviousCircleX = m_clsBubble.CenterX;
			m_iPreviousCircleY = m_clsBubble.CenterY;

			// update circle display
			if (m_bStart || m_iPreviousX != iXInt || m_iPreviousY != iYInt)
			{
				// Hide, draw and recolor all go through one lock. Unlock is called only when the
				// lock was obtained, so a failed lock is not followed by an unlock.
				bool bCanvasLocked = m_clsCanvas.LockCanvas();
				// Erases the bubble at the old offset using the stored circle center. This runs
				// before the new draw, so the old disc does not overwrite the new one.
				m_clsCanvas.HideBubble((m_iPreviousX + m_iPreviousCircleX), (m_iPreviousY + m_iPreviousCircleY), m_iOldBubRadius);
				m_clsCanvas.DrawBubble((iXInt + m_iPreviousCircleX), (iYInt + m_iPreviousCircleY), m_iOldBubRadius);
				CheckTrafficLightColor(dCurXValue, dCurYValue);
				if (bCanvasLocked)
					m_clsCanvas.UnlockCanvas();

				m_iPreviousX = iXInt;
				m_iPreviousY = iYInt;
				m_bStart = false;
			}
		}
	
		/// <summary>
		/// Updates the colors and arrows of the checks according to the bubble direction.
		/// </summary>
		private void CheckTrafficLightColor(double dDirX, double dDirY)
		{
			// vertical-horizontal circle is shared by red, yellow, green zones respectively when bubble is in "038" circle
			if(Math.Abs(dDirX)<=0.38f && Math.Abs(dDirY)<=0.38f)
			{
				if(m_iStatus != 0)
				{
					DrawInGrey(1);
					DrawInGrey(2);
					DrawInGrey(3);
					m_iStatus = 0;
				}
				DrawRoundLine(1,Color.Green);
				DrawRoundLine(2,Color.Green);
				DrawRoundLine(3, Color.Green);
				return;
			}
			
			// vertical-horizontal circle is shared by red, yellow zone when bubble is in big red circle and recedes
			if(Math.Abs(dDirY) <= 0.38f && dDirX > 0.38f && m_iStatus != 1)
			{
				DrawInGrey(1);
				DrawInGrey(2);
				DrawRoundLine(1,Color.Green);
				DrawRoundLine(2,Color.Green);
				DrawRoundLine(3, Color.Red);
				DrawArrowLine(3,false);
				m_iStatus = 1;
				return;
			}
			
			// vertical-horizontal circle is shared by red, green zone when bubble is in big yellow circle and proceeds
			if(Math.Abs(dDirY) <= 0.38f)
			{
				if(dDirX <= 0.38f && m_iStatus != 2)
				{
					DrawInGrey(1);
					DrawInGrey(2);
					DrawRoundLine(1,Color.Green);
					DrawRoundLine(2,Color.Green);
					DrawRoundLine(3, Color.Red);
					DrawArrowLine(3,true);
					m_iStatus = 2;
					return;
				}
			}

			// when bubble is in big green circle and recedes
			if (dDirY > 0.38f && m_iStatus != 5)
			{
				// Statuses 5 and 6 fall through without returning. The dDirX test below can still
				// override indicator 1 in the same call.
				DrawRoundLine(1,Color.Red);
				DrawRoundLine(2,Color.Red);
				DrawArrowLine(1,true);
				DrawArrowLine(2,true);
				m_iStatus = 5;
			}
			else
			// when bubble is in big red circle and recedes
			if (dDirY <= -0.38f && m_iStatus != 6)
			{
				DrawRoundLine(1,Color.Red);
				DrawRoundLine(2,Color.Red);
				DrawArrowLine(1,false);
				DrawArrowLine(2,false);
				m_iStatus = 6;
			}
				
			// vertical-horizontal circle is shared by grey and red zone
			if (Math.Abs(dDirX) <= 0.38f && m_iStatus != 4)
			{
				DrawInGrey(1);
				DrawRoundLine(1,Color.Green);
				m_iStatus = 4;
				return;
			}
			
			// to make it fail safe. Erase grey lines in case no any condition is TRUE
			if(m_iStatus != 3)
			{
				DrawInGrey(1);
				DrawRoundLine(1,Color.Gray);
				m_iStatus = 3;
			}
		}

		/// <summary>
		/// Draw the round lines as per the selected color.
		/// </summary>
		private void DrawRoundLine(int index, Color color)
		{
			Paint paint;
			// Only Red, Green and Gray are matched. Any other color draws nothing.
			if(color == Color.Red)
				paint = m_cRedPaint;
			else if(color == Color.Green)
				paint = m_cGreenPaint;
			else if(color == Color.Gray)
				paint = m_cGrayPaint;
			else
				return;
			
			int dx, dy;
			if(index==1)
			{
				dx = (int)m_clsBubble.Vertex[0].X;
				dy = (int)m_clsBubble.Vertex[0].Y;
			}
			else if(index==2)
			{
				dx = (int)m_clsBubble.Vertex[1].X;
				dy = (int)m_clsBubble.Vertex[1].Y;
			}
			else if(index==3)
			{
				dx = (int)m_clsBubble.Vertex[2].X;
				dy = (int)m_clsBubble.Vertex[2].Y;
			}
			else
				return;
			
			// Radius is m_iBubRadius minus 2, so the filled point sits slightly inside the check
			// outline. m_iBubRadius must be set, via Update or Reset, before this is called.
			m_clsCanvas.DrawCircle(dx, dy, m_iBubRadius-2, paint);
		}

		/// <summary>
		/// Draw the grey lines for each check.
		/// </summary>
		private void DrawInGrey(int index)
		{
			if(index == 1 || index == 2)
			{
				if(index==1)
				{
					Rect rect;
					// Erase rectangles use the same offsets as DrawArrowLine for the same index,
					// so they cover exactly the arrow bitmap drawn there. Indicator 1 is shifted 2
					// px left and indicator 2 shifted 2 px right.
					int x = (int)m_clsBubble.Vertex[0].X - m_cGreenBmp.Width/2-2;
					int y = (int)m_clsBubble.Vertex[0].Y-m_iBubRadius-m_cGreenBmp.Height-1;
					rect = new Rect(x, y, x+m_cGreenBmp.Width, y+m_cGreenBmp.Height);
					m_clsCanvas.DrawFillRectangle(rect);
					return;
				}
				if(index==2)
				{
					Rect rect;
					int x = (int)m_clsBubble.Vertex[1].X - m_cWhiteBmp.Width/2+2;
					int y = (int)m_clsBubble.Vertex[1].Y-m_iBubRadius-m_cWhiteBmp.Height-1;
					rect = new Rect(x, y, x+m_cWhiteBmp.Width, y+m_cWhiteBmp.Height);
					m_clsCanvas.DrawFillRectangle(rect);
					return;
				}
			}
		
			if(index == 3)
			{
				// Indicator 3 has two arrow slots, left and right, each 10 dp beyond the check
				// radius. Both are erased, because either may be showing.
				int iSpace = m_clsCanvas.DpToPixel(10);
				Rect rect;
				int x = (int)m_clsBubble.Vertex[2].X - (m_iBubRadius+iSpace) - m_cYellowBmp.Width/2;
				int y = (int)m_clsBubble.Vertex[2].Y - m_cYellowBmp.Height/2;
				rect = new Rect(x, y, x+m_cYellowBmp.Width, y+m_cYellowBmp.Height);
				m_clsCanvas.DrawFillRectangle(rect);
			
				x = (int)m_clsBubble.Vertex[2].X + (m_iBubRadius+iSpace);
				y = (int)m_clsBubble.Vertex[2].Y - m_cRedBmp.Height/2;
				rect = new Rect(x, y, x+m_cRedBmp.Width, y+m_cRedBmp.Height);
				m_clsCanvas.DrawFillRectangle(rect);
			}
		}

		/// <summary>
		/// Draw the arrow lines for each valid check, if needed.
		/// </summary>
		private void DrawArrowLine(int index, bool green)
		{
			Bitmap bitmap = null;
			int dx = 0;
			int dy = 0;

			if (index == 1 || index == 2)
			{
				// For indicators 1 and 2, green selects the thumb_up bitmap and false selects
				// thumb_down. It places it centered above the point, 1 px clear of the check.
				if(green)
					bitmap = m_cGreenBmp;
				else
					bitmap = m_cWhiteBmp;
				
				if(index==1)
				{
					dx = (int)m_clsBubble.Vertex[0].X - bitmap.Width/2-2;
					dy = (int)m_clsBubble.Vertex[0].Y-m_iBubRadius-bitmap.Height-1;
				}
				else if(index==2)
				{
					dx = (int)m_clsBubble.Vertex[1].X - bitmap.Width/2+2;
					dy = (int)m_clsBubble.Vertex[1].Y-m_iBubRadius-bitmap.Height-1;
				}
				m_clsCanvas.DrawBitmap(dx, dy, bitmap);
				return;
			}
		
			if (index == 3)
			{
				int iSpace = m_clsCanvas.DpToPixel(10);

				// For indicator 3, true places the square_left bitmap in the left slot and false
				// places narrow_left in the right slot.
				if(green)
				{
					bitmap = m_cYellowBmp;
					dx = (int)m_clsBubble.Vertex[2].X - (m_iBubRadius+iSpace) - bitmap.Width/2;
					dy = (int)m_clsBubble.Vertex[2].Y - bitmap.Height/2;
				}
				else
				{
					bitmap = m_cRedBmp;
					dx = (int)m_clsBubble.Vertex[2].X + (m_iBubRadius+iSpace);
					dy = (int)m_clsBubble.Vertex[2].Y - bitmap.Height/2;
				}
				m_clsCanvas.DrawBitmap(dx, dy, bitmap);
			}
		}
	}
}
