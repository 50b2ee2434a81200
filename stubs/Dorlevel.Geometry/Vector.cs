// Stand-in for the maker's geometry library Dorlevel.Geometry: a mutable 2D point / vector.
using System;

namespace Dorlevel.Geometry
{
	[Serializable]
	public class Vector
	{
		/// <summary>The "no point" value, e.g. the crossing of two parallel lines.</summary>
		public static Vector Empty => new Vector(double.NaN, double.NaN);

		public Vector()
		{
		}

		public Vector(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }

		public bool IsEmpty => double.IsNaN(X) || double.IsNaN(Y);

		/// <summary>Direction in radians from +X.</summary>
		public double Angle => Math.Atan2(Y, X);

		public double Magnitude => Math.Sqrt(X * X + Y * Y);

		public void Set(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>A copy turned by rad counter-clockwise.</summary>
		public Vector Rotate(double rad)
		{
			double cos = Math.Cos(rad), sin = Math.Sin(rad);
			return new Vector(X * cos - Y * sin, X * sin + Y * cos);
		}

		public static Vector Normalize(Vector v)
		{
			double length = v.Magnitude;
			return length == 0d ? new Vector() : new Vector(v.X / length, v.Y / length);
		}

		public static Vector PolarTo(double length, double rad)
		{
			return new Vector(length * Math.Cos(rad), length * Math.Sin(rad));
		}

		public static Vector Middle(Vector a, Vector b)
		{
			return new Vector((a.X + b.X) / 2d, (a.Y + b.Y) / 2d);
		}

		public static Vector operator +(Vector a, Vector b) => new Vector(a.X + b.X, a.Y + b.Y);
		public static Vector operator -(Vector a, Vector b) => new Vector(a.X - b.X, a.Y - b.Y);
		public static Vector operator *(Vector a, double k) => new Vector(a.X * k, a.Y * k);
		public static Vector operator /(Vector a, double k) => new Vector(a.X / k, a.Y / k);

		public override string ToString()
		{
			return "(" + X + ", " + Y + ")";
		}
	}
}
