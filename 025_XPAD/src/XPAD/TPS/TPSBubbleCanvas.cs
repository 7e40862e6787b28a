/*
 * A SurfaceView that draws bubbles, circles, filled rectangles and bitmaps straight onto its
 * surface holder. A caller can batch drawing by calling LockCanvas, which keeps the locked canvas
 * in _canvas until UnlockCanvas posts it; every draw method reuses that held canvas. Without a
 * held lock, the circle and bitmap methods lock only their own bounding rectangle, clear it, draw
 * and post in one step. Clear and DrawFillRectangle go through LockCanvas and unlock only when
 * their own call took the lock.
 */
using Android.Graphics;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace XPAD.TPS
{
    public class TPSBubbleCanvas : SurfaceView, ISurfaceHolderCallback
    {
        /// <summary>
        /// Taken from the view's Holder in the constructor and used for every lock and post.
        /// </summary>
        ISurfaceHolder _surfaceHolder;
        /// <summary>
        /// Non-null exactly while a lock taken by LockCanvas is open; the draw methods test it to
        /// decide whether to lock and post themselves.
        /// </summary>
        Canvas _canvas = null;

        bool disposed = false;

		Paint bubblePaint;
		Paint paintForWhite;

        public TPSBubbleCanvas(Context context) : base(context)
        {
            _surfaceHolder = Holder;

            this._canvas = null;

			bubblePaint = new Paint ();
			bubblePaint.AntiAlias = true;
			bubblePaint.SetStyle(Paint.Style.Fill);
			// Alpha 250 of 255 leaves the dark blue almost opaque.
			bubblePaint.Color = Color.Argb (250, Color.DarkBlue.R, Color.DarkBlue.G, Color.DarkBlue.B);

			paintForWhite = new Paint ();
			paintForWhite.SetStyle(Paint.Style.Fill);
			paintForWhite.Color = Color.White;
			// Alpha 0 makes this white fully transparent.
			paintForWhite.Alpha = 0;
			paintForWhite.AntiAlias = true;
        }

        /// <summary>
        /// The paints are disposed only on Dispose(true), but the fields are nulled on either path;
        /// the disposed flag makes repeat calls go straight to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
					this.bubblePaint.Dispose();
					this.paintForWhite.Dispose();
                }

				this.paintForWhite = null;
				this.bubblePaint = null;

                this.disposed = true;
            }

            base.Dispose(disposing);
        }

        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Android.Graphics.Format format, int width, int height)
        {
            
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }

        public void Clear()
        {
            // True only if this call took the lock, so a lock already held by a caller stays open
            // for it.
            bool unlock = this.LockCanvas();
            if (this._canvas != null)
            {
                // When the canvas was already held, this is the step that erases what was drawn on
                // it.
                this._canvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
                if (unlock)
                {
                    this.UnlockCanvas();
                }
            }
        }

        public bool LockCanvas()
        {
            if (this._canvas == null)
            {
                // The holder returns null when the surface is not ready, leaving _canvas null and
                // the method returning false.
                this._canvas = this._surfaceHolder.LockCanvas();
                if (this._canvas != null)
                {
                    // A fresh lock starts from a fully transparent surface.
                    this._canvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
                    return true;
                }

                return false;
            }

            // Already locked: false tells the caller not to unlock, since the lock belongs to
            // whoever took it.
            return false;
        }

        public void UnlockCanvas()
        {
            if (this._canvas != null)
            {
                _surfaceHolder.UnlockCanvasAndPost(_canvas);
                // Cleared so the next LockCanvas takes a new lock.
                this._canvas = null;
            }
        }

        public int DpToPixel(float dp)
        {
            // Truncates toward zero: 3 dp at density 1.5 gives 4.5, returned as 4; 10 dp at 2.0
            // gives 20.
            return (int)(dp * this.Resources.DisplayMetrics.Density);
        }

        public void DrawBubble(int x, int y, int radius)
        {
            // Define center and width
            int centerX = x;
            int centerY = y;
            int width = radius;
            int radiusVal = radius;
            // Bounding square of the circle: x=100, y=50, radius=20 gives (80,30)-(120,70).
            Rect rect = new Rect(centerX - width, centerY - width, centerX + width, centerY + width);

			Android.Graphics.Canvas canvas;
			// Lock canvas if not already locked
			if (this._canvas == null)
			{
				// Locking just the bounding square limits the redraw to the bubble's area.
				canvas = _surfaceHolder.LockCanvas (rect);
			}
			else
			{
				canvas = this._canvas;
			}

			if (canvas != null) {
				// Reset canvas if the canvas was not already locked
				if (this._canvas == null)
				{
					// Erases only the locked square; on a held canvas earlier drawing is kept.
					canvas.DrawColor (Color.Transparent, PorterDuff.Mode.Clear);
				}

				// Draw circle
				canvas.DrawCircle (centerX, centerY, radiusVal, bubblePaint);

				// UnlockCanvas if the canvas was not already locked
				if (this._canvas == null)
				{
					_surfaceHolder.UnlockCanvasAndPost (canvas);
				}
			}
        }

        public void HideBubble(int x, int y, int radius)
        {
            // Define center and width
            int centerX = x;
            int centerY = y;
            int width = radius;
            Rect rect = new Rect(centerX - width, centerY - width, centerX + width, centerY + width);

			Android.Graphics.Canvas canvas;
			// Lock canvas if not already locked
			if (this._canvas == null)
			{
				// Unlike DrawBubble, the clear below runs on a held canvas too, where it wipes the
				// whole canvas rather than just this square.
				canvas = _surfaceHolder.LockCanvas (rect);
			}
			else
			{
				canvas = this._canvas;
			}

			if (canvas != null) {
				// Reset canvas
				canvas.DrawColor (Color.Transparent, PorterDuff.Mode.Clear);

				// UnlockCanvas if the canvas was not already locked
				if (this._canvas == null)
				{
					_surfaceHolder.UnlockCanvasAndPost (canvas);
				}
			}
        }

        /// <summary>
        /// Works like DrawBubble but with the caller's paint, which the caller keeps and disposes.
        /// </summary>
        public void DrawCircle(int x, int y, int radius, Paint paint)
        {
            // Define center and width
            int centerX = x;
            int centerY = y;
            int width = radius;
            int radiusVal = radius;
            Rect rect = new Rect(centerX - width, centerY - width, centerX + width, centerY + width);

			Android.Graphics.Canvas canvas;
			// Lock canvas if not already locked
			if (this._canvas == null)
			{
				canvas = _surfaceHolder.LockCanvas (rect);
			}
			else
			{
				canvas = this._canvas;
			}

			if (canvas != null) {
				// Reset canvas if the canvas was not already locked
				if (this._canvas == null)
				{
					canvas.DrawColor (Color.Transparent, PorterDuff.Mode.Clear);
				}

				// Draw circle
				canvas.DrawCircle (centerX, centerY, radiusVal, paint);

				// UnlockCanvas if the canvas was not already locked
				if (this._canvas == null)
				{
					_surfaceHolder.UnlockCanvasAndPost (canvas);
				}
			}
        }

        public void DrawFillRectangle(Rect rect)
        {
            bool unlock = this.LockCanvas();
            if (this._canvas != null)
            {
                // Drawn on the canvas LockCanvas just took or on the one a caller already holds.
                this._canvas.DrawRect(rect, paintForWhite);

                if (unlock)
                {
                    this.UnlockCanvas();
                }
            }
        }

        public void DrawBitmap(int x, int y, Bitmap bitmap)
        {
            // Define center and width
            int centerX = x;
            int centerY = y;

            int height = bitmap.Height;
            int width = bitmap.Width;
            // The rectangle reaches a full width and height on every side of (x, y), while the
            // bitmap below is drawn with its top-left at (x, y): a 40x30 bitmap at (100,100) locks
            // (60,70)-(140,130) and covers (100,100)-(140,130).
            Rect rect = new Rect(centerX - width, centerY - height, centerX + width, centerY + height);

			Android.Graphics.Canvas canvas;
			// Lock canvas if not already locked
			if (this._canvas == null)
			{
				canvas = _surfaceHolder.LockCanvas (rect);
			}
			else
			{
				canvas = this._canvas;
			}

			if (canvas != null) {
				// Reset canvas if the canvas was not already locked
				if (this._canvas == null)
				{
					canvas.DrawColor (Color.Transparent, PorterDuff.Mode.Clear);
				}

				// Draw bitmap
				canvas.DrawBitmap (bitmap, centerX, centerY, (Paint)null);

				// UnlockCanvas if the canvas was not already locked
				if (this._canvas == null)
				{
					_surfaceHolder.UnlockCanvasAndPost (canvas);
				}
			}
        }
    }
}
