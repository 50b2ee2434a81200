using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Geometry;
using System.Collections.Generic;
using Xunit;

// Windows Forms and GDI+ under Mono are not safe across threads: the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FutonKago.Tests
{
	/// <summary>Designs for the tests, calculated the way ChildFormManager calculates them.</summary>
	public static class TestDesigns
	{
		/// <summary>The design a new file starts from: a three-row gravity wall with earth pressure.</summary>
		public static FutonKagoApplicationData Gravity()
		{
			return new FutonKagoApplicationData();
		}

		/// <summary>A gravity wall with front and back water, water pressure and the fluid force.</summary>
		public static FutonKagoApplicationData Water()
		{
			var data = new FutonKagoApplicationData();
			data.ConsidersFrontWater = true;
			data.Df = 0.3;
			data.Hd = 0.5;
			data.ConsidersBackWater = true;
			data.ConsidersWaterPressure = true;
			data.ConsidersFruid = true;
			return data;
		}

		/// <summary>A leaning wall of four rows against a cut slope.</summary>
		public static FutonKagoApplicationData Leaning()
		{
			var data = new FutonKagoApplicationData();
			data.RetainingWall = RetainingWallType.Leaning;
			data.RowN = new[] { 2, 2, 1, 1 };
			data.N1 = 0.5;
			return data;
		}

		/// <summary>A free placement in front of an existing sloped face.</summary>
		public static FutonKagoApplicationData Free()
		{
			var data = new FutonKagoApplicationData();
			data.RetainingWall = RetainingWallType.Free;
			data.BackBorderLine = new List<Vector> { new Vector(0.0, 0.0), new Vector(0.6, 1.5), new Vector(0.6, 2.0) };
			data.RowN = new[] { 3, 2, 2, 1 };
			data.N1 = 0.5;
			return data;
		}

		/// <summary>A quadrangle (virtual) gravity wall.</summary>
		public static FutonKagoApplicationData Quadrangle()
		{
			var data = new FutonKagoApplicationData();
			data.KagoMethod = KagoMethodType.Quadrangle;
			data.B1 = 1.0;
			data.H1 = 2.0;
			data.N1 = 0.5;
			return data;
		}

		public static FutonKagoApplicationResultData Calculate(FutonKagoApplicationData data)
		{
			string message;
			Assert.True(FutonKagoCalculator.GetCalculatableBlockPlacement(data, out message), message);
			return new FutonKagoCalculator().Calc(data);
		}
	}
}
