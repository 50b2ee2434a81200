// Stand-in for the maker's geometry library Dorlevel.Geometry: an angle given in degrees or radians.
using System;

namespace Dorlevel.Geometry
{
	public enum AngleUnit
	{
		Degree,
		Radian
	}

	[Serializable]
	public struct Angle
	{
		public Angle(double value, AngleUnit unit)
		{
			Radians = unit == AngleUnit.Degree ? value * Math.PI / 180d : value;
		}

		public double Radians { get; }

		public double Degrees => Radians * 180d / Math.PI;
	}
}
