/*
 * Tolerance-based comparisons and polygon helpers for the calculation. Hdivide and Vdivide split a
 * polygon along a horizontal or vertical line by running Clip twice with opposite sign functions,
 * so a vertex lying exactly on the line goes into both parts. The module also rounds vertices to
 * three decimals in place, finds a centroid and finds the top-right vertex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Calc
{
	/// <summary>計算で使う図形の処理</summary>
	public static class Geometry
	{
		/// <summary>
		/// Shared slack for LTE, GTE and EQ; for example, LTE(1.0000005, 1.0) is true.
		/// </summary>
		private const double Tolerance = 1E-06;

		public static bool LTE(double a, double b)
		{
			return a <= b + Tolerance;
		}

		public static bool GTE(double a, double b)
		{
			return a >= b - Tolerance;
		}

		public static bool EQ(double a, double b)
		{
			return Math.Abs(a - b) <= Tolerance;
		}

		public static double sec(double rad)
		{
			return 1d / Math.Cos(rad);
		}

		/// <summary>水平線 Y = y で分割する。上の部分を upper に、下の部分を lower に追加する。</summary>
		public static void Hdivide(Polygon src, double y, Polygon upper, Polygon lower)
		{
			// Upper keeps vertices with Y ≥ y. For the square (0,0),(0,1),(1,1),(1,0) and y = 0.5,
			// upper gets (0,0.5),(0,1),(1,1),(1,0.5). The divisor b.Y − a.Y is only used for edges
			// whose ends lie strictly on opposite sides, so it is never zero.
			upper.AddRange(Clip(src, v => v.Y - y, (a, b) => Cross(a, b, (y - a.Y) / (b.Y - a.Y))));
			lower.AddRange(Clip(src, v => y - v.Y, (a, b) => Cross(a, b, (y - a.Y) / (b.Y - a.Y))));
		}

		/// <summary>鉛直線 X = x で分割する。左の部分を left に、右の部分を right に追加する。</summary>
		public static void Vdivide(Polygon src, double x, Polygon left, Polygon right)
		{
			// Left keeps X ≤ x and right keeps X ≥ x.
			left.AddRange(Clip(src, v => x - v.X, (a, b) => Cross(a, b, (x - a.X) / (b.X - a.X))));
			right.AddRange(Clip(src, v => v.X - x, (a, b) => Cross(a, b, (x - a.X) / (b.X - a.X))));
		}

		/// <summary>Keeps the part of the polygon where side(v) ≥ 0 (one half-plane of a Sutherland–Hodgman clip).</summary>
		private static List<Vector> Clip(Polygon src, Func<Vector, double> side, Func<Vector, Vector, Vector> cross)
		{
			var result = new List<Vector>();
			for (int i = 0; i < src.Count; i++)
			{
				var current = src[i];
				// The modulo closes the ring, so the last vertex pairs with the first.
				var next = src[(i + 1) % src.Count];
				double sc = side(current), sn = side(next);
				if (sc >= 0d)
				{
					// Vertices are copied into new Vector objects, so rounding the result in place
					// with Set does not move the source polygon. A polygon wholly on the dropped
					// side gives an empty list.
					result.Add(new Vector(current.X, current.Y));
				}
				// Crossings need strict opposite signs, so a vertex exactly on the line adds no
				// duplicate intersection point.
				if ((sc > 0d && sn < 0d) || (sc < 0d && sn > 0d))
				{
					result.Add(cross(current, next));
				}
			}
			return result;
		}

		private static Vector Cross(Vector a, Vector b, double t)
		{
			return new Vector(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
		}

		/// <summary>頂点を小数点以下3桁に丸める</summary>
		public static void PolygonRoundOff3(Polygon p)
		{
			// Rounds the polygon's own vertices in place; it returns nothing new.
			foreach (var v in p)
			{
				VectorRoundOff3(v);
			}
		}

		public static void VectorRoundOff3(Vector v)
		{
			v.Set(MathUtils.RoundOff(v.X, 3, 1E-08), MathUtils.RoundOff(v.Y, 3, 1E-08));
		}

		/// <summary>多角形の図心。面積が無いときは頂点の平均。</summary>
		public static Vector PolygonCentroid(Vector[] pts)
		{
			// Shoelace sums: area ends as twice the signed area, and dividing by 3·area gives the
			// centroid for either winding. For the square (0,0),(1,0),(1,1),(0,1): area = 2, cx =
			// 3, giving the point (0.5, 0.5).
			double area = 0d, cx = 0d, cy = 0d;
			for (int i = 0; i < pts.Length; i++)
			{
				var a = pts[i];
				var b = pts[(i + 1) % pts.Length];
				double cross = a.X * b.Y - b.X * a.Y;
				area += cross;
				cx += (a.X + b.X) * cross;
				cy += (a.Y + b.Y) * cross;
			}
			// Collinear or repeated points give no area, so the vertex mean is used instead. An
			// empty array gives new Vector().
			if (Math.Abs(area) < 1E-12)
			{
				return pts.Length == 0 ? new Vector() : new Vector(pts.Average(p => p.X), pts.Average(p => p.Y));
			}
			return new Vector(cx / (3d * area), cy / (3d * area));
		}

		/// <summary>一番上の頂点のうち一番右のもの (Vector.Empty for a polygon with no vertex, e.g. a wedge wholly within the crack depth)</summary>
		public static Vector GetUpperRightPoint(Polygon polygon)
		{
			if (polygon.Count == 0) return Vector.Empty;
			double top = polygon.Max(v => v.Y);
			// Every vertex within 1E-06 of the highest Y counts as top, and the one with the
			// largest X is taken.
			return polygon.Where(v => EQ(v.Y, top)).OrderByDescending(v => v.X).First();
		}
	}
}
