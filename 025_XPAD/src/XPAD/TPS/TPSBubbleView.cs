/*
 * Draws a triangular target: a filled, outlined triangle with a small circle on each corner, plus
 * a central circle with a crosshair and an outer ring around it. OnDraw rebuilds all geometry from
 * the measured size and the screen orientation on every draw. It stores the centre, the radii and
 * the corner positions in fields that the read-only properties expose. Those values are only
 * meaningful after the view has been drawn at least once.
 */
#region

using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using MIRITIA.Core;

#endregion

namespace XPAD.TPS
{
    public class TPSBubbleView : View
    {
        /// <summary>
        /// Kept so OnDraw can check the orientation on every pass.
        /// </summary>
        private Context context;
        /// <summary>
        /// Guards Dispose so the paints are released only once.
        /// </summary>
        private bool Disposed;

        Paint edgesPaint;
        Paint edgesPaintCircle;
        Paint edgesPaintCross;
        Paint fillPaintShadow;
        Paint fillPaintWhite;
        Paint fillPaintCross;

        // Sizes
        int mCheckRadius;
        /// <summary>
        /// Written only by OnDraw, so these read zero until the first draw.
        /// </summary>
        int mBubbleRadius;
        float mCircleRadius;

        // Center
        float mCenterX;
        float mCenterY;

        // Vertex coordinates
        XYPoint[] mVertexCoordinates;

        /// <summary>
        /// Every constructor funnels into Init, so the paints exist whatever inflation path Android
        /// uses.
        /// </summary>
        public TPSBubbleView(Context context) : base(context)
        {
            Init(context);
        }

        public TPSBubbleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public TPSBubbleView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init(context);
        }

        /// <summary>
        /// Builds the six paints once. Tablets get thicker strokes for most of them. The three
        /// shadowed paints use a grey shadow offset by 2 and blurred by 5.
        /// </summary>
        void Init(Context c)
        {
            context = c;

            Disposed = false;
            // Three corner slots, refilled in place by CalcVertexCoordinates on each draw and
            // handed out by Vertex.
            mVertexCoordinates = new XYPoint[3];

            edgesPaint = new Paint();
            edgesPaint.AntiAlias = true;
            if (Utils.IsTablet(context))
                edgesPaint.StrokeWidth = 5;
            else
                edgesPaint.StrokeWidth = 3;
            edgesPaint.SetStyle(Paint.Style.Stroke);
            edgesPaint.Color = new Color(255, 128, 128);
            edgesPaint.SetShadowLayer(5, 2, 2, Color.Gray);

            fillPaintWhite = new Paint();
            fillPaintWhite.AntiAlias = true;
            fillPaintWhite.SetStyle(Paint.Style.Fill);
            // Despite the field name, this fill is light blue at half opacity.
            fillPaintWhite.Color = Color.LightBlue;
            fillPaintWhite.Alpha = 128;

            fillPaintShadow = new Paint();
            fillPaintShadow.AntiAlias = true;
            if (Utils.IsTablet(context))
                fillPaintShadow.StrokeWidth = 5;
            else
                fillPaintShadow.StrokeWidth = 3;
            fillPaintShadow.SetStyle(Paint.Style.Fill);
            fillPaintShadow.Color = Color.White;

            edgesPaintCircle = new Paint();
            edgesPaintCircle.AntiAlias = true;
            if (Utils.IsTablet(context))
                edgesPaintCircle.StrokeWidth = 2;
            else
                edgesPaintCircle.StrokeWidth = 2;
            edgesPaintCircle.SetStyle(Paint.Style.Stroke);
            edgesPaintCircle.Color = new Color(128, 255, 128);
            edgesPaintCircle.SetShadowLayer(5, 2, 2, Color.Gray);

            fillPaintCross = new Paint();
            fillPaintCross.AntiAlias = true;
            if (Utils.IsTablet(context))
                fillPaintCross.StrokeWidth = 3;
            else
                fillPaintCross.StrokeWidth = 2;
            fillPaintCross.SetStyle(Paint.Style.Fill);
            fillPaintCross.Color = new Color(255, 64, 255);

            edgesPaintCross = new Paint();
            edgesPaintCross.AntiAlias = true;
            if (Utils.IsTablet(context))
                edgesPaintCross.StrokeWidth = 3;
            else
                edgesPaintCross.StrokeWidth = 2;
            edgesPaintCross.SetStyle(Paint.Style.Fill);
            edgesPaintCross.Color = new Color(255, 64, 255);
            edgesPaintCross.SetShadowLayer(5, 2, 2, Color.Gray);
        }

        /// <summary>
        /// Paints are disposed only on an explicit dispose, but the fields are cleared on either
        /// path. The base class is always disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    edgesPaint.Dispose();
                    edgesPaintCircle.Dispose();
                    fillPaintShadow.Dispose();
                    fillPaintWhite.Dispose();
                    fillPaintCross.Dispose();
                    edgesPaintCross.Dispose();
                }

                edgesPaint = null;
                edgesPaintCircle = null;
                fillPaintShadow = null;
                fillPaintWhite = null;
                fillPaintCross = null;
                edgesPaintCross = null;

                Disposed = true;
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// These properties report values from the most recent OnDraw. The int casts truncate the
        /// float fields.
        /// </summary>
        public int CheckRadius
        {
            get { return mCheckRadius; }
        }

        public int BubbleRadius
        {
            get { return mBubbleRadius; }
        }

        public int CircleRadius
        {
            get { return (int)mCircleRadius; }
        }

        public int CenterX
        {
            get { return (int)mCenterX; }
        }

        public int CenterY
        {
            get { return (int)mCenterY; }
        }

        /// <summary>
        /// Returns the live array, so callers see it change after the next draw.
        /// </summary>
        public XYPoint[] Vertex
        {
            get { return mVertexCoordinates; }
        }

        /// <summary>
        /// Truncates, so 18 dp at density 1.5 gives 27 px.
        /// </summary>
        public int DpToPixel(float dp)
        {
            return (int)(dp * Resources.DisplayMetrics.Density);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            canvas.DrawColor(Color.Transparent);

            var w = MeasuredWidth;
            var h = MeasuredHeight;
            // Sizing works from the shorter side so the figure fits a square area.
            h = Math.Min(w, h);

            // Landscape uses smaller fractions. For example, a side of 400 gives a bubble radius
            // of 66 and a check radius of 33 in landscape, against 100 and 50 in portrait.
            if (Utils.IsLandscape(context))
            {
                mBubbleRadius = h / 6;
                mCheckRadius = h / 12;
            }
            else
            {
                mBubbleRadius = h / 4;
                mCheckRadius = h / 8;
            }

            // Leaves room for the corner circles and an 18 dp margin. Portrait example: width 400,
            // height 600, density 2 gives h = 400 − 100 − 36 = 264.
            h = h - mCheckRadius * 2 - DpToPixel(18);

            double imgS = mBubbleRadius * 2;
            // In landscape the triangle side is h divided by cos 30°, which makes it about 1.155
            // times h. The starting value of imgS is replaced in both branches.
            if (Utils.IsLandscape(context))
                imgS = h / Math.Cos(Maths.AngleTypeToRadians(30.0, AngleType.atDegree));
            else
                imgS = h;

            // Half the height an equilateral triangle of side imgS would have. For imgS 264 this
            // is about 114.3, leaving vCent about 149.7.
            var hBub = (float)(imgS * Math.Sqrt(3) / 4.0);
            var vCent = h - hBub;

            // Integer division runs before the value is stored, so an odd width rounds the centre
            // down.
            mCenterX = w / 2;

            // Continuing the example, portrait gives mCenterY = 50 + 149.7 − 20 = 179.7.
            if (Utils.IsLandscape(context))
                mCenterY = mCheckRadius + vCent + DpToPixel(12);
            else
                mCenterY = mCheckRadius + vCent - DpToPixel(10);

            // Must run before the path is built, because the path and the corner circles read the
            // refreshed array.
            CalcVertexCoordinates(mCenterX, mCenterY, imgS, hBub, vCent, mVertexCoordinates);

            // Corner positions are truncated to whole pixels for the outline.
            var p = new Path();
            p.MoveTo((int)mVertexCoordinates[0].X, (int)mVertexCoordinates[0].Y);
            p.LineTo((int)mVertexCoordinates[1].X, (int)mVertexCoordinates[1].Y);
            p.LineTo((int)mVertexCoordinates[2].X, (int)mVertexCoordinates[2].Y);
            p.LineTo((int)mVertexCoordinates[0].X, (int)mVertexCoordinates[0].Y);
            p.Close();

            canvas.DrawPath(p, fillPaintCross);
            canvas.DrawPath(p, edgesPaint);

            // In the example this is 264 / 4 − 50 = 16. A small view can make it zero or negative.
            mCircleRadius = (float)(imgS / 4.0 - mCheckRadius);

            // Opaque white goes first so the half-transparent blue and the green outline sit on a
            // solid base.
            canvas.DrawCircle(mCenterX, mCenterY, mCircleRadius, fillPaintShadow);
            canvas.DrawCircle(mCenterX, mCenterY, mCircleRadius, fillPaintWhite);
            canvas.DrawCircle(mCenterX, mCenterY, mCircleRadius, edgesPaintCircle);

            // The outer ring sits 6 dp outside the bubble radius, independent of the inner circle.
            canvas.DrawCircle(mCenterX, mCenterY, mBubbleRadius + DpToPixel(6), edgesPaint);

            // The crosshair arms stop 3 dp short of the inner circle's edge.
            canvas.DrawLine(mCenterX - (mCircleRadius - DpToPixel(3)), mCenterY, mCenterX + (mCircleRadius - DpToPixel(3)), mCenterY, edgesPaintCross);
            canvas.DrawLine(mCenterX, mCenterY - (mCircleRadius - DpToPixel(3)), mCenterX, mCenterY + (mCircleRadius - DpToPixel(3)), edgesPaintCross);

            // Corner circles are drawn last so their white fill hides the triangle's corners.
            canvas.DrawCircle((float)mVertexCoordinates[0].X, (float)mVertexCoordinates[0].Y, mCheckRadius, fillPaintShadow);
            canvas.DrawCircle((float)mVertexCoordinates[0].X, (float)mVertexCoordinates[0].Y, mCheckRadius, edgesPaint);

            canvas.DrawCircle((float)mVertexCoordinates[1].X, (float)mVertexCoordinates[1].Y, mCheckRadius, fillPaintShadow);
            canvas.DrawCircle((float)mVertexCoordinates[1].X, (float)mVertexCoordinates[1].Y, mCheckRadius, edgesPaint);

            canvas.DrawCircle((float)mVertexCoordinates[2].X, (float)mVertexCoordinates[2].Y, mCheckRadius, fillPaintShadow);
            canvas.DrawCircle((float)mVertexCoordinates[2].X, (float)mVertexCoordinates[2].Y, mCheckRadius, edgesPaint);
        }

        /// <summary>
        /// Writes into the caller's array. The two base corners sit hBub below the centre, one
        /// half-side to each side. The apex sits r above the centre.
        /// </summary>
        void CalcVertexCoordinates(float centerX, float centerY, double imgSide, double hBub, double vCenter, XYPoint[] vertexCoordinates)
        {
            // The circumradius of an equilateral triangle, side over √3. For side 264 this is
            // about 152.4, which puts the apex near y 27.3 in the example.
            var r = (float)(imgSide / Math.Sqrt(3));

            vertexCoordinates[0].X = centerX - imgSide / 2.0;
            vertexCoordinates[0].Y = centerY + hBub;

            vertexCoordinates[1].X = centerX + imgSide / 2.0;
            vertexCoordinates[1].Y = centerY + hBub;

            vertexCoordinates[2].X = centerX;
            vertexCoordinates[2].Y = centerY - r;
        }
    }
}
