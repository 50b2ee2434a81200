// Stand-in for the maker's geometry library Dorlevel.Geometry: line and segment intersections.
using System;

namespace Dorlevel.Geometry
{
	public static class GeoUtils
	{
		private const double Tolerance = 1E-10;

		/// <summary>Crossing of the infinite lines a1-a2 and b1-b2; Vector.Empty when they are parallel.</summary>
		public static Vector GetIntersection(Vector a1, Vector a2, Vector b1, Vector b2)
		{
			double t, u;
			Vector point;
			return Solve(a1, a2, b1, b2, out t, out u, out point) ? point : Vector.Empty;
		}

		/// <summary>Whether the segments a1-a2 and b1-b2 meet; the point is written to result.</summary>
		public static bool GetIntersection(Vector a1, Vector a2, Vector b1, Vector b2, ref Vector result)
		{
			double t, u;
			Vector point;
			if (!Solve(a1, a2, b1, b2, out t, out u, out point) || !InRange(t) || !InRange(u))
			{
				return false;
			}
			result = point;
			return true;
		}

		/// <summary>Whether the segments a1-a2 and b1-b2 meet.</summary>
		public static bool IsIntersect(Vector a1, Vector a2, Vector b1, Vector b2)
		{
			var point = new Vector();
			return GetIntersection(a1, a2, b1, b2, ref point);
		}

		private static bool InRange(double t)
		{
			return t >= -Tolerance && t <= 1d + Tolerance;
		}

		// a1 + t (a2 - a1) = b1 + u (b2 - b1). The directions are scaled to unit size first, so a
		// segment that runs out to double.MaxValue does not overflow.
		private static bool Solve(Vector a1, Vector a2, Vector b1, Vector b2, out double t, out double u, out Vector point)
		{
			t = u = double.NaN;
			point = Vector.Empty;
			double sa = Math.Max(Math.Abs(a2.X - a1.X), Math.Abs(a2.Y - a1.Y));
			double sb = Math.Max(Math.Abs(b2.X - b1.X), Math.Abs(b2.Y - b1.Y));
			if (!(sa > 0d) || !(sb > 0d))
			{
				return false;
			}
			double dax = (a2.X - a1.X) / sa, day = (a2.Y - a1.Y) / sa;
			double dbx = (b2.X - b1.X) / sb, dby = (b2.Y - b1.Y) / sb;
			double denominator = dax * dby - day * dbx;
			if (Math.Abs(denominator) < Tolerance)
			{
				return false;
			}
			double ex = b1.X - a1.X, ey = b1.Y - a1.Y;
			double s = (ex * dby - ey * dbx) / denominator;
			double r = (ex * day - ey * dax) / denominator;
			t = s / sa;
			u = r / sb;
			point = new Vector(a1.X + dax * s, a1.Y + day * s);
			return true;
		}
	}
}
