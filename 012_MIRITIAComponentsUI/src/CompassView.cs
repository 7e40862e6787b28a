/*
 * Draws a compass: a circle bitmap centred in the view with a needle bitmap rotated about the view
 * centre by Direction degrees. While InPlace is true, it draws only a single centred bitmap
 * instead. The three bitmaps are decoded once per instance in Initialize and reused on every draw.
 * Changing Direction or InPlace does not trigger a redraw, so the caller must invalidate the view
 * afterwards.
 */
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Util;
using TalnoNo;

namespace MIRITIA.Components.UI
{
	public class CompassView : View
	{
		/// <summary>
		/// Heading in degrees, read on every draw; a value of 90 turns the needle 90 degrees
		/// counterclockwise on screen, since the rotation applied is its negative.
		/// </summary>
		public float Direction;
		private Bitmap bmpCircle;
		private Bitmap bmpCompass;
		private Bitmap bmpInPlace;
		private Matrix matrix;
		private bool m_InPlace;

		public CompassView(Context context) : base(context)
		{
			Initialize(context);
		}

		public CompassView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(context);
		}

		public CompassView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		void Initialize(Context context)
		{
			Direction = 0;

			bmpCompass = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.ic_compassdir);
			bmpCircle = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.ic_blackcircle);
			bmpInPlace = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.ic_inplace);
			matrix = new Matrix();
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);
			canvas.DrawColor(Color.Transparent);

			int width = MeasuredWidth;
			int height = MeasuredHeight;

			int centreX = width / 2;
			int centreY = height / 2;

			if (m_InPlace)
			{
				int x = centreX - bmpInPlace.Width / 2;
				int y = centreY - bmpInPlace.Height / 2;
				canvas.DrawBitmap(bmpInPlace, x, y, null);
			}
			else
			{
				int x = centreX - bmpCircle.Width / 2;
				int y = centreY - bmpCircle.Height / 2;
				canvas.DrawBitmap(bmpCircle, x, y, null);

				// The matrix is rebuilt on each draw: the needle's centre is moved to the origin,
				// rotated there, then moved to the view centre, so the needle spins about its own
				// middle.
				matrix.Reset();
				matrix.PostTranslate(-bmpCompass.Width / 2, -bmpCompass.Height / 2);
				matrix.PostRotate(-Direction);
				matrix.PostTranslate(centreX, centreY);

				canvas.DrawBitmap(bmpCompass, matrix, null);
			}
		}
		public bool InPlace
		{
			get{ return m_InPlace;}
			set{ m_InPlace = value;}
		}
	}
}
