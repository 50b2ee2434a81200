// Stand-in for the maker's geometry library Dorlevel.Geometry: a polygon as a list of vertices.
using System;
using System.Collections.Generic;

namespace Dorlevel.Geometry
{
	[Serializable]
	public class Polygon : List<Vector>
	{
		public Polygon()
		{
		}

		public Polygon(IEnumerable<Vector> points) : base(points)
		{
		}

		/// <summary>Unsigned area (shoelace formula).</summary>
		public double GetArea()
		{
			double sum = 0d;
			for (int i = 0; i < Count; i++)
			{
				var a = this[i];
				var b = this[(i + 1) % Count];
				sum += a.X * b.Y - b.X * a.Y;
			}
			return Math.Abs(sum) / 2d;
		}
	}
}
