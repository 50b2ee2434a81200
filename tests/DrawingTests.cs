using Dorlevel;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms.Drawers;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Drawing.Renderers;
using Dorlevel.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace FutonKago.Tests
{
	public class DrawingTests
	{
		private static readonly Size PanelSize = new Size(900, 600);

		/// <summary>The all-drawing of a step, built the way ChildFormManager shows a step.</summary>
		private static EntityRenderer drawAll(FutonKagoApplicationData data, FutonKagoApplicationResultData result, Bitmap image)
		{
			var renderer = new EntityRenderer(null) { BackColor = DrawTools2.Get<Color>("背景色") };
			renderer.PaperView.Add(new EnLayer("L1"));
			var director = new AllDrawingDirector(new SharedObject<Rectangle>(new Rectangle(Point.Empty, PanelSize)), new SharedObject<Rectangle>(),
				new SharedObject<Rectangle>(new Rectangle(0, 0, 250, PanelSize.Height)), new SharedObject<FutonKagoApplicationData>(data),
				new SharedObject<FutonKagoApplicationResultData>(result), new SharedObject<ApplicationFileData>(new ApplicationFileData()), null, () => renderer.ScreenMatrix);
			director.Renderer = renderer;
			var rectangle = director.GetDrawingScreenRectangle();
			director.ReMake("", null);
			director.UpdateEntities();
			director.FitView(rectangle);
			if (image != null)
			{
				using (var g = Graphics.FromImage(image))
				{
					director.Render(g);
				}
			}
			return renderer;
		}

		private static IEnPartialView view(EntityRenderer renderer)
		{
			return renderer.PaperView.Entities.OfType<IEnPartialView>().Single();
		}

		private static List<IEntity> layerEntities(EntityRenderer renderer, string caption)
		{
			return view(renderer).Entities.OfType<EnLayer>().Where(l => l.Caption == caption).SelectMany(l => l.Entities).ToList();
		}

		private static Point toScreen(EntityRenderer renderer, Vector model)
		{
			return renderer.ScreenMatrix.TransformPoint<Point>(view(renderer).MatrixForPaper.TransformPoint<Vector>(model));
		}

		[Fact]
		public void AllDrawingShowsTheBlocksWhereTheDataPutsThem()
		{
			var data = TestDesigns.Water();
			var result = TestDesigns.Calculate(data);
			using (var image = new Bitmap(PanelSize.Width, PanelSize.Height))
			{
				var renderer = drawAll(data, result, image);
				var kago = ((SolidBrush)DrawTools2.GetBrush("かごブラシ").Value).Color.ToArgb();
				// Three rows of 3, 2 and 1 baskets, each row half a basket further back.
				Assert.Equal(6, result.KagoPlacementPolygons.Count);
				foreach (var block in result.KagoPlacementPolygons)
				{
					var p = toScreen(renderer, Vector.Middle(block[0], block[2]));
					Assert.InRange(p.X, 250, PanelSize.Width);
					Assert.Equal(kago, image.GetPixel(p.X, p.Y).ToArgb());
				}
				// Beside the top basket (1.0 to 2.0 at 1.0 to 1.5 m) and above the wall there is none.
				foreach (var outside in new[] { new Vector(0.75, 1.25), new Vector(2.25, 1.25), new Vector(1.5, 1.75) })
				{
					var p = toScreen(renderer, outside);
					Assert.NotEqual(kago, image.GetPixel(p.X, p.Y).ToArgb());
				}
			}
		}

		[Fact]
		public void FigureLayersFollowTheWaterAndEarthPressureOfTheDesign()
		{
			var data = TestDesigns.Water();
			var result = TestDesigns.Calculate(data);
			var renderer = drawAll(data, result, null);

			// Front and back horizontal water pressure with their force marks (no vertical force).
			var water = layerEntities(renderer, "水圧");
			Assert.Equal(4, water.Count);
			var front = (EnPolygon)water[0];
			Assert.Equal(result.EachRow[0].WaterPressure.FrontHorizontalPolygon.Count + 1, front.Points.Count);
			Assert.Equal(result.EachRow[0].WaterPressure.FrontHorizontalPolygon[1].Y, front.Points[1].Y, 9);
			// One trial line per pitch from ω start to end, all from the heel of the virtual back.
			var wedges = layerEntities(renderer, "試行くさび").Cast<EnLine>().ToList();
			Assert.Equal((int)((data.OmegaEnd - data.OmegaStart) / data.KusabiPitch) + 1, wedges.Count);
			Assert.All(wedges, l => Assert.Equal(3.0, l.P1.X, 9));

			var dry = TestDesigns.Gravity();
			dry.ConsidersEarthPressure = false;
			var dryRenderer = drawAll(dry, TestDesigns.Calculate(dry), null);
			Assert.Empty(layerEntities(dryRenderer, "水圧"));
			Assert.Empty(layerEntities(dryRenderer, "試行くさび"));
			Assert.NotEmpty(layerEntities(dryRenderer, "かご"));

			// A crack deeper than the wall leaves the critical wedge empty, with no top to mark z from.
			var cracked = TestDesigns.Gravity();
			cracked.ConsidersEarthPressureCutting = true;
			cracked.DuringEarthquake = true;
			cracked.ConsiderEarthquakeDoatsu = true;
			cracked.Cs = 10.0;
			var crackedRenderer = drawAll(cracked, TestDesigns.Calculate(cracked), null);
			Assert.NotEmpty(layerEntities(crackedRenderer, "かご"));
		}

		[Fact]
		public void TheSlipAngleEndsWhereTheCriticalSlipLineMeetsTheBackfill()
		{
			// A backfill slope 1.0 m high at 1:1.5 from a 0.3 m crest behind the top of the back.
			var data = TestDesigns.Gravity();
			data.H0 = 1.0;
			data.Bt = 0.3;
			var result = TestDesigns.Calculate(data);
			var renderer = drawAll(data, result, null);
			var omega = layerEntities(renderer, "土圧").OfType<EnAngleMeasure>().Single(a => a.Text.StartsWith("ω="));

			// From the heel of the virtual back along ω to the ground.
			Assert.Equal(3.0, omega.Center.X, 9);
			Assert.Equal(0.0, omega.Center.Y, 9);
			var slipTop = omega.Point2;
			Assert.Equal(result.EachRow[0].Doatsu.MaxDoatsu().Omega, MathUtils.ToDegrees((slipTop - omega.Center).Angle), 6);
			// On the slope (y = 1.5 + (x - 2.3) / 1.5 up to 2.5 m) or on the level ground above it.
			double ground = Math.Min(1.5 + (slipTop.X - 2.3) / 1.5, 2.5);
			Assert.Equal(ground, slipTop.Y, 6);
		}

		[Fact]
		public void ModelFigureChangesWhenWaterIsSwitchedOn()
		{
			Func<bool, Bitmap> draw = water =>
			{
				var data = TestDesigns.Gravity();
				data.ConsidersFrontWater = water;
				data.Hd = water ? 1.0 : 0.0;
				data.ConsidersWaterPressure = water;
				var result = new Dorlevel.Applications.FutonKago.Calc.FutonKagoCalculator().Calc(data);
				IReportDrawingDirector drawer = new CalculationModelsDrawer(new SharedObject<FutonKagoApplicationData>(data),
					new SharedObject<FutonKagoApplicationResultData>(result), new SharedObject<ApplicationFileData>(new ApplicationFileData()));
				drawer.ClearEntities();
				drawer.AddEntities();
				drawer.UpdateEntities();
				drawer.FitView(drawer.GetDrawingScreenRectangle());
				using (var g = Graphics.FromImage(drawer.OutputImage))
				{
					drawer.Render(g);
				}
				return (Bitmap)drawer.OutputImage;
			};
			Func<Bitmap, int> waterPixels = image =>
			{
				int count = 0;
				for (int x = 0; x < image.Width; x++)
				{
					for (int y = 0; y < image.Height; y++)
					{
						var c = image.GetPixel(x, y);
						count += c.B > c.R + 20 && c.B > 200 ? 1 : 0;
					}
				}
				return count;
			};
			using (var dry = draw(false))
			using (var wet = draw(true))
			{
				Assert.Equal(0, waterPixels(dry));
				Assert.True(waterPixels(wet) > 500);
			}
		}
	}
}
