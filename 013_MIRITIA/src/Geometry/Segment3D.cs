/*
 * Models a 3D line segment between two points, with linear interpolation by parameter, projection
 * of a point to a parameter, and intersection of two segments or of their lines. Intersection
 * first tests the four endpoint pairs through SetValue, and the number of pairs that match decides
 * the result before the general cross-product solution runs.
 */
using System;

namespace MIRITIA.Geometry
{
	public class Segment3D
	{
		public Point3D P0;
		public Point3D P1;
		public Segment3D(Point3D p0, Point3D p1)
		{
			P0 = p0;
			P1 = p1;
		}

		/// <summary>
		/// Gets the length of the line segment.
		/// </summary>
		/// <value>The length.</value>
		public double Length
		{
			get { return Point3D.Distance(P0, P1); }
		}

		public Point3D PointAt(double t)
		{

			// At t=0 this gives P0 and at t=1 it gives P1; for example X from 2 to 6 at t=0.25 is
			// 0.75*2+0.25*6=3. A coordinate shared by both ends is copied as is.
			double _1_t = 1 - t;
			Point3D P0 = this.P0;
			Point3D P1 = this.P1;
			return new Point3D(
				(P0.X == P1.X) ? P0.X : (_1_t * P0.X + t * P1.X),
				(P0.Y == P1.Y) ? P0.Y : (_1_t * P0.Y + t * P1.Y),
				(P0.Z == P1.Z) ? P0.Z : (_1_t * P0.Z + t * P1.Z));


		}


		/// <summary>
		/// Projects the specified point to the line.
		/// </summary>
		/// <returns>The parameter of the projected point on the line.</returns>
		/// <param name="pt">Pt.</param>
		public double Project(Point3D pt)
		{
			var L = Vector3D.Subtract(P1, P0);
			double l = L.LengthSquared;
			var s0 = P0;
			var s1 = P1;
			double way = 0;
			if (l > 0)
			{
				// The parameter is measured from the nearer endpoint; when measured from P1 it is
				// offset by 1, so both branches use the same scale. A zero-length segment returns
				// 0.
				if (pt.DistanceTo(s0) <= pt.DistanceTo(s1))
				{
					way = Vector3D.Dot(Vector3D.Subtract(pt, s0), L) / l;
				}
				else
				{
					way = 1d + Vector3D.Dot(Vector3D.Subtract(pt, s1), L) / l;
				}
			}
			return way;
		}

		static bool SetValue(Point3D p1, Point3D p2, double v1, double v2,
			ref Point3D pOnA, ref Point3D pOnB, ref double d1, ref double d2)
		{
			// On a match of all three coordinates under Utility.AreEqual with argument 1d, the
			// pair and its parameters are written out, so a later match overwrites an earlier one.
			if (Utility.AreEqual(p1.X, p2.X, 1d)
				&& Utility.AreEqual(p1.Y, p2.Y, 1d)
				&& Utility.AreEqual(p1.Z, p2.Z, 1d))
			{
				pOnA = p1;
				pOnB = p2;
				d1 = v1;
				d2 = v2;
				return true;
			}
			return false;
		}

		public static bool Intersection(Segment3D segA, Segment3D segB,
			bool infinite, out Point3D pointOnA, out Point3D pointOnB)
		{
			double d1, d2;
			return Intersection(segA, segB, infinite, out pointOnA, out pointOnB, out d1, out d2);

		}
		public static bool Intersection(Segment3D segA, Segment3D segB,
			bool infinite, out Point3D pointOnA, out Point3D pointOnB,
			out double paramOnA, out double paramOnB)
		{
			pointOnA = null;
			pointOnB = null;
			paramOnA = paramOnB = 0;

			Point3D a = segA.P0, b = segA.P1;
			Point3D c = segB.P0, d = segB.P1;
			int count = 0;
			if (SetValue(a, c, 0, 0, ref pointOnA, ref pointOnB, ref paramOnA, ref paramOnB))
				count++;
			if (SetValue(b, c, 1, 0, ref pointOnA, ref pointOnB, ref paramOnA, ref paramOnB))
				count++;
			if (SetValue(a, d, 0, 1, ref pointOnA, ref pointOnB, ref paramOnA, ref paramOnB))
				count++;
			if (SetValue(b, d, 1, 1, ref pointOnA, ref pointOnB, ref paramOnA, ref paramOnB))
				count++;
			// With one, three or four endpoint matches, the outputs hold the last matching pair;
			// exactly two gives false.
			switch (count)
			{
				case 1:
				case 3:
				case 4:
					return true;
				case 2:
					return false;
				default:

					{
						// R and S are the parameters of the closest points on each line, so
						// pointOnA and pointOnB can differ when the lines do not meet. A t of zero
						// means the direction cross product vanishes, and the method returns
						// false.
						double r = Vector3D.Dot(Vector3D.Cross(d - c, a - c), Vector3D.Cross(b - a, d - c));
						double s = Vector3D.Dot(Vector3D.Cross(b - a, a - c), Vector3D.Cross(b - a, d - c));
						double t = Vector3D.Dot(Vector3D.Cross(b - a, d - c), Vector3D.Cross(b - a, d - c));
						if (Math.Abs(t) > 0)
						{
							double R = r / t;
							double S = s / t;
							paramOnA = R;
							paramOnB = S;

							if (infinite)
							{
								pointOnA = a + (R * (b - a));
								pointOnB = c + (S * (d - c));
								return true;
							}
							else
							{
								// For bounded segments, both parameters must lie in [0,1].
								bool pointOnSegment = 0 <= R && R <= 1 && 0 <= S && S <= 1;
								if (pointOnSegment)
								{
									pointOnA = a + (R * (b - a));
									pointOnB = c + (S * (d - c));
									return true;
								}
								return false;
							}
						}
					}

					paramOnA = paramOnB = 0;
					return false;
			}
		}
	}
}
