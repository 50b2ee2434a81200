// Stand-in for the maker's general library Dorlevel (MathUtils): rounding and angle helpers the calculation calls.
using System;

namespace Dorlevel
{
	public static class MathUtils
	{
		/// <summary>Rounds half away from zero to the given decimals; abnormalLimit absorbs binary representation error.</summary>
		public static double RoundOff(this double value, int digits = 3, double abnormalLimit = 1E-08)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				return value;
			}
			double scale = Math.Pow(10d, digits);
			double scaled = Math.Abs(value) * scale;
			double rounded = Math.Floor(scaled + 0.5 + abnormalLimit * scale);
			return Math.Sign(value) * rounded / scale;
		}

		/// <summary>Rounds down to a multiple of unit.</summary>
		public static double Floor(double value, double unit)
		{
			if (double.IsInfinity(value) || double.IsNaN(value)) return value;
			return Math.Floor(value / unit + 1E-08) * unit;
		}

		/// <summary>Rounds up to a multiple of unit.</summary>
		public static double Ceiling(double value, double unit)
		{
			if (double.IsInfinity(value) || double.IsNaN(value)) return value;
			return Math.Ceiling(value / unit - 1E-08) * unit;
		}

		public static double ToDegrees(double rad)
		{
			return rad * 180d / Math.PI;
		}

		public static double ToRadians(double deg)
		{
			return deg * Math.PI / 180d;
		}
	}
}
