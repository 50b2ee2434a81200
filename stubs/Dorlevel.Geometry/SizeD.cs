// Stand-in for the maker's geometry library Dorlevel.Geometry: a width and height in model units.
using System;

namespace Dorlevel.Geometry
{
	[Serializable]
	public struct SizeD
	{
		public SizeD(double width, double height)
		{
			Width = width;
			Height = height;
		}

		public double Width { get; set; }
		public double Height { get; set; }
	}
}
