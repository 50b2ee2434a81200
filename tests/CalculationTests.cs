using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace FutonKago.Tests
{
	public class CalculationTests
	{
		[Fact]
		public void ManualGravityWallWithEarthPressure()
		{
			var data = TestDesigns.Gravity();
			var result = TestDesigns.Calculate(data);

			Assert.True(result.HasCalculated);
			Assert.Equal(new[] { 3, 2, 1 }, data.RowN);
			Assert.Equal(1.0, data.N1);
			Assert.Equal(20.0, data.Delta);
			Assert.Equal(3, result.EachRow.Count);
			// Top row: one basket 0.5 × 1.0 at γc 18 weighs 9.0. Its trial wedge peaks at ω 55°:
			// Bq = 0.5 / tan 55° = 0.35, area 0.5 × 0.5 × 0.35 = 0.0875 → 0.088,
			// W = 0.088 × 18 + 0.35 × 10 = 5.084, P = W sin 25° / cos 5° = 2.157.
			var top = result.EachRow[2];
			Assert.Equal(9.0, top.SubTotalKagoWeight[0].OnWaterForce);
			var wedge = top.Doatsu.MaxDoatsu();
			Assert.Equal(55.0, wedge.Omega);
			Assert.Equal(5.084, wedge.W);
			Assert.Equal(2.157, wedge.P);
			// ΣV = 9.0 + P sin 20° = 9.738, ΣH = P cos 20° = 2.027, and sliding on the row below
			// with μ1 0.6 over the whole basket: Fs = 9.738 × 0.6 / 2.027 = 2.882.
			Assert.Equal(9.738, top.Total.TotalVerticalForce);
			Assert.Equal(2.027, top.Total.TotalHorizontalForce);
			Assert.Equal(2.882, top.Sliding.Fs);
			Assert.True(top.Sliding.Safe);
			// The bottom row carries all six baskets: 6 × 0.5 × 18 = 54.
			Assert.Equal(54.0, result.EachRow[0].Total.KagoVerticalForce);
			Assert.True(result.EachRow[0].Total.TotalVerticalForce > 54.0);
		}

		[Fact]
		public void PlacementCheckRefusesTooFewAndTooManyRows()
		{
			var data = TestDesigns.Gravity();
			data.N = 1;
			string message;
			Assert.False(FutonKagoCalculator.GetCalculatableBlockPlacement(data, out message));
			Assert.Equal("かごの段数を2段以上にして下さい。", message);

			data.N = 11;
			data.ReferenceBook = ReferencesBookType.Donou;
			Assert.False(FutonKagoCalculator.GetCalculatableBlockPlacement(data, out message));
			Assert.Equal("かごの段数を10段以内にして下さい。", message);

			data.KagoMethod = KagoMethodType.Quadrangle;
			Assert.True(FutonKagoCalculator.GetCalculatableBlockPlacement(data, out message));
		}

		[Fact]
		public void QuadrangleGravityWallWithVerticalWaterForce()
		{
			var data = TestDesigns.Quadrangle();
			data.ConsidersFrontWater = true;
			data.Hd = 0.5;
			data.ConsidersWaterPressure = true;
			data.ConsidersWaterPressureVerticalForce = true;
			var result = TestDesigns.Calculate(data);

			// B2 = B1 + 2 H1 N1 = 3.0, and the wall is one row.
			Assert.Equal(3.0, data.B2);
			Assert.Single(result.EachRow);
			Assert.Equal(2, result.KagoPolygons.Count);
			// The gravity back carries the water's vertical force.
			Assert.True(result.EachRow[0].WaterPressure.BackVerticalForce.HasValue);
			Assert.True(result.EachRow[0].WaterPressure.BackVerticalForce.Value > 0.0);
		}

		[Fact]
		public void LeaningWallTakesItsRowsAndLeansEachRow()
		{
			var data = TestDesigns.Leaning();
			var result = TestDesigns.Calculate(data);

			Assert.Equal(4, data.N);
			Assert.Equal(1, data.TopN);
			Assert.Equal(2.0, data.H1);
			// Row 3's first basket is set back by N1 · H per row: 0.5 × 0.5 × 3.
			Assert.Equal(0.75, result.KagoPlacementPolygons[5][0].X, 6);
			// The Jakago book judges a leaning wall on |e|.
			Assert.All(result.EachRow, row => Assert.Equal(Math.Abs(row.E), row.Overturning.DorE));
		}

		[Fact]
		public void FreePlacementStandsAgainstTheBackBorderAndSupportsEveryRow()
		{
			var data = TestDesigns.Free();
			data.BackBorderLine = new List<Vector> { new Vector(0.0, 0.0), new Vector(0.0, 1.5) };
			data.RowN = new[] { 1, 3, 1, 1 };
			var result = TestDesigns.Calculate(data);

			// The row above overhangs, so the bottom row gets baskets added in front until the
			// front basket of row 1 rests on one: the rows become 3, 3, 1 and the fourth row is
			// above the border's top.
			Assert.Equal(new[] { 3, 3, 1 }, data.RowN);
			Assert.Equal(new[] { -3.0, -2.0, -1.0, -3.0, -2.0, -1.0, -1.0 }, result.KagoPlacementPolygons.Select(p => p[0].X));
			Assert.All(result.KagoPlacementPolygons, p => Assert.True(p[3].X <= 0.0));
			Assert.True(result.HasCalculated);

			data.CutTopBlocks = true;
			data.BackBorderLine = new List<Vector> { new Vector(0.0, 0.0), new Vector(0.0, 1.2) };
			data.RowN = new[] { 2, 2, 2 };
			TestDesigns.Calculate(data);
			// The third row would rise above 1.2 and is cut.
			Assert.Equal(new[] { 2, 2 }, data.RowN);
		}

		[Fact]
		public void SeismicMomentsOfAFreeWallsRowTotalsAreTakenAboutThatRowsBase()
		{
			var data = TestDesigns.Free();
			data.BackBorderLine = new List<Vector> { new Vector(0.0, 0.0), new Vector(0.0, 1.5) };
			data.RowN = new[] { 2, 2, 2 };
			data.DuringEarthquake = true;
			data.Kh = 0.2;
			var result = TestDesigns.Calculate(data);

			// Each row weighs 2 × 0.5 × 18 = 18 and pushes 3.6 at its mid-height 0.25, 0.75, 1.25.
			// All three about the ground: 3.6 × 2.25 = 8.1. Rows 1 and 2 about the base of row 1
			// at 0.5: 3.6 × 0.25 + 3.6 × 0.75 = 3.6.
			Assert.Equal(new[] { 2, 2, 2 }, data.RowN);
			Assert.Equal(8.1, result.EachRow[0].KagoWeight.OnWaterOverturningMoment);
			Assert.Equal(3.6, result.EachRow[1].KagoWeight.OnWaterOverturningMoment);

			// The fill on the crest (Bt −0.5, H0 1.0) pushes 0.111 above the top: 1.611 above row 0's base, 0.611 above row 2's.
			data.Bt = -0.5;
			data.H0 = 1.0;
			result = TestDesigns.Calculate(data);
			Assert.Equal(1.611, result.EachRow[0].KagoWeight.BankVLoadYArm);
			Assert.Equal(0.611, result.EachRow[2].KagoWeight.BankVLoadYArm);
		}

		[Fact]
		public void WaterAboveAFreeWallsTopRowIsTakenAtTheTopRow()
		{
			// Two rows (1.0 high) against a face 2.0 high, with water to the top of the face.
			var data = TestDesigns.Free();
			data.BackBorderLine = new List<Vector> { new Vector(0.0, 0.0), new Vector(0.0, 2.0) };
			data.RowN = new[] { 2, 1 };
			data.ConsidersFrontWater = true;
			data.Df = 0.0;
			data.Hd = 2.0;
			data.ConsidersWaterPressure = true;
			var result = TestDesigns.Calculate(data);

			// Behind row 0 the water is 2.0 deep: 0.5 × 2.0² × γw 9.8 = 19.6.
			Assert.Equal(new[] { 2, 1 }, data.RowN);
			Assert.Equal(19.6, result.EachRow[0].WaterPressure.BackHorizontalForce);

			// In front the water stands on the top row, 1.0 behind row 0's front:
			// 0.5 × 1.0 × 2.0 × 9.8 = 9.8 at 1.0 / 3.
			data.ConsidersWaterPressureVerticalForce = true;
			result = TestDesigns.Calculate(data);
			Assert.Equal(9.8, result.EachRow[0].WaterPressure.FrontVerticalForce);
			Assert.Equal(0.333, result.EachRow[0].WaterPressure.FrontXArm);
		}

		[Fact]
		public void EarthquakeWithoutLiveLoadLeavesTheSurchargeOffEveryWedge()
		{
			// With the cut slope and its plateau, some trial wedges end on the plateau under q.
			var data = TestDesigns.Gravity();
			data.ConsidersEarthPressureCutting = true;
			data.H0 = 0.5;
			data.DuringEarthquake = true;
			var loaded = TestDesigns.Calculate(data);
			data.Q = 0.0;
			var unloaded = TestDesigns.Calculate(data);

			Assert.Equal(unloaded.EachRow.SelectMany(r => r.Doatsu.list).Select(w => w.W), loaded.EachRow.SelectMany(r => r.Doatsu.list).Select(w => w.W));
			Assert.All(loaded.EachRow.SelectMany(r => r.Doatsu.list), w => Assert.Equal(0.0, w.Bq));
		}

		[Fact]
		public void SeismicWedgesWithinTheCrackDepthWeighNothing()
		{
			// On a flat fill (H0 = 0), cohesion 10 puts the crack depth below the upper rows' wedges.
			var data = TestDesigns.Gravity();
			data.DuringEarthquake = true;
			data.ConsiderEarthquakeDoatsu = true;
			data.Cs = 10.0;
			var result = TestDesigns.Calculate(data);
			Assert.All(result.EachRow[2].Doatsu.list, w => Assert.Equal(0.0, w.W));

			// On the cut slope they end on the plateau or the cut.
			data.ConsidersEarthPressureCutting = true;
			result = TestDesigns.Calculate(data);
			Assert.All(result.EachRow[2].Doatsu.list, w => Assert.Equal(0.0, w.W));
		}

		[Fact]
		public void OneRowLeaningWallLeansItsBackAtTheBatter()
		{
			// The rows are edited down to one after a calculation, while N still holds 4.
			var data = TestDesigns.Leaning();
			TestDesigns.Calculate(data);
			data.RowN = new[] { 2 };
			var result = TestDesigns.Calculate(data);

			// The back runs from the back foot (2.0, 0) at the batter N1 0.5 to the top (2.25, 0.5).
			Assert.Equal(1, data.N);
			Assert.Equal(2.0, result.EachRow[0].BottomRetainingWallBackPoints.X);
			Assert.Equal(0.0, result.EachRow[0].BottomRetainingWallBackPoints.Y);
			Assert.Equal(-26.565, result.EachRow[0].Alpha);
		}

		[Fact]
		public void FrontWaterLightensTheSubmergedBaskets()
		{
			var data = TestDesigns.Water();
			var result = TestDesigns.Calculate(data);

			// Water stands 0.8 high: row 0 is under water at γc' = 18 − 9 = 9, and row 1 has 0.3
			// of its 0.5 height in water.
			Assert.Equal(9.0, data.GammaCW);
			Assert.Equal(13.5, result.EachRow[0].SubTotalKagoWeight[0].InWaterForce);
			Assert.Equal(5.4, result.EachRow[1].SubTotalKagoWeight[0].InWaterForce);
			Assert.Equal(7.2, result.EachRow[1].SubTotalKagoWeight[0].OnWaterForce);
			Assert.True(result.EachRow[0].Total.WaterHorizontalForce.HasValue);
		}

		[Fact]
		public void FluidForceActsOnTheWettedBandOfEachRow()
		{
			var data = TestDesigns.Water();
			var result = TestDesigns.Calculate(data);

			// Row 0 is wet from Df 0.3 to 0.8: −0.5 × ρ 1 × 0.5 × Cd 2 × 3² = −4.5 at 0.55.
			Assert.Equal(-4.5, result.EachRow[0].Fluid.FrontForce);
			Assert.Equal(0.55, result.EachRow[0].Fluid.FrontYArm);
			Assert.Equal(-2.7, result.EachRow[1].Fluid.FrontForce);
			Assert.Equal(0.0, result.EachRow[2].Fluid.FrontForce);
			// With earth pressure behind the wall no flow acts on the back.
			Assert.Null(result.EachRow[0].Fluid.BackForce);
			Assert.Equal(-4.5, result.EachRow[0].Total.FluidHorizontalForce);
		}

		[Fact]
		public void TractiveForceChecksTheFillSize()
		{
			var data = TestDesigns.Water();
			data.CalculatesTractive = true;
			var result = TestDesigns.Calculate(data);

			// C = 6 + 5.75 log10(0.5 / (2.5 × 0.15)) = 6.718; Dm1 = 3² / (C² × 0.05 × 1.65 × 9.8)
			// = 0.2466 → 0.247 > Dm 0.15. Earth pressure with water in front checks Dm1 only.
			Assert.Equal(0.247, result.Tractive.Dm1);
			Assert.Null(result.Tractive.Dm2);
			Assert.False(result.Tractive.Safe);
		}

		[Fact]
		public void MaterialTableOfAJakagoWallPer10m()
		{
			var data = TestDesigns.Gravity();
			var result = TestDesigns.Calculate(data);
			var table = new FutonKagoCalculator().GetCadMaterialTable(data, result);

			Assert.Equal(2, table.Count);
			var structure = table.GetRow(MaterialTableType.構造物);
			Assert.Equal("かご", structure.TypeName);
			Assert.Equal("H500×B1000×L2000", structure.Standard);
			// (3 + 2 + 1) rows × 10 m.
			Assert.Equal("60.0", structure.Number);
			var contents = table.GetRow(MaterialTableType.中詰材);
			// 60 m × H 0.5 × B 1.0 = 30 m³ with no correction.
			Assert.Equal("30.0", contents.Number);
			Assert.Equal("1m当り : 0.500 m3 (補正係数 1 + 0.00 )", contents.Note);
		}
	}
}
