using System;

namespace MIRITIA.Core
{
    /// <summary>
    /// Clips a line segment to a rectangle (Liang-Barsky). Clip returns false when no part of the
    /// segment lies in the rectangle; otherwise the ends are moved onto the visible part.
    /// </summary>
    public static class ClippingLine
    {
        public static bool Clip(RectangleD rect, ref double x1, ref double y1, ref double x2, ref double y2)
        {
            double t0 = 0, t1 = 1;
            double dx = x2 - x1, dy = y2 - y1;
            if (!ClipEdge(-dx, x1 - Math.Min(rect.X1, rect.X2), ref t0, ref t1) ||
                !ClipEdge(dx, Math.Max(rect.X1, rect.X2) - x1, ref t0, ref t1) ||
                !ClipEdge(-dy, y1 - Math.Min(rect.Y1, rect.Y2), ref t0, ref t1) ||
                !ClipEdge(dy, Math.Max(rect.Y1, rect.Y2) - y1, ref t0, ref t1))
                return false;
            double sx = x1, sy = y1;
            x2 = sx + t1 * dx;
            y2 = sy + t1 * dy;
            x1 = sx + t0 * dx;
            y1 = sy + t0 * dy;
            return true;
        }

        /// <summary>
        /// The same for screen coordinates; the clipped ends are rounded to whole pixels.
        /// </summary>
        public static bool Clip(Android.Graphics.Rect rect, ref int x1, ref int y1, ref int x2, ref int y2)
        {
            double dx1 = x1, dy1 = y1, dx2 = x2, dy2 = y2;
            if (!Clip(new RectangleD(rect.Left, rect.Top, rect.Right, rect.Bottom), ref dx1, ref dy1, ref dx2, ref dy2))
                return false;
            x1 = (int)Math.Round(dx1); y1 = (int)Math.Round(dy1);
            x2 = (int)Math.Round(dx2); y2 = (int)Math.Round(dy2);
            return true;
        }

        // One edge: p is the directed change across it, q the distance inside it at the start.
        static bool ClipEdge(double p, double q, ref double t0, ref double t1)
        {
            if (p == 0)
                return q >= 0;
            double r = q / p;
            if (p < 0)
            {
                if (r > t1) return false;
                if (r > t0) t0 = r;
            }
            else
            {
                if (r < t0) return false;
                if (r < t1) t1 = r;
            }
            return true;
        }
    }
}
