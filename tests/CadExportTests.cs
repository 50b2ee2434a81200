using Dorlevel.Applications.FutonKago.CadExport;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Cad;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace FutonKago.Tests
{
	/// <summary>CAD export: a calculated design drawn by CadDrawMain, saved as DXF and read back from the file.</summary>
	public class CadExportTests
	{
		private class Entity
		{
			public string Type;
			public string Layer;
			public bool Closed;
			public string Text;
			public double[] At;
			public List<double[]> Points = new List<double[]>();
		}

		private class Drawing
		{
			public List<string> Layers = new List<string>();
			public List<Entity> Entities = new List<Entity>();

			public List<string> Texts(string layer)
			{
				return Entities.Where(e => e.Type == "TEXT" && e.Layer == layer).Select(e => e.Text).ToList();
			}

			/// <summary>Closed four-point polylines as { left, bottom, width, height }.</summary>
			public List<double[]> Rectangles(string layer)
			{
				return Entities.Where(e => e.Type == "POLYLINE" && e.Closed && e.Points.Count == 4 && e.Layer == layer)
					.Select(e =>
					{
						double x = e.Points.Min(p => p[0]), y = e.Points.Min(p => p[1]);
						return new[] { x, y, e.Points.Max(p => p[0]) - x, e.Points.Max(p => p[1]) - y };
					}).ToList();
			}

			public List<Entity> OpenLines(string layer)
			{
				return Entities.Where(e => (e.Type == "LINE" || (e.Type == "POLYLINE" && !e.Closed)) && e.Layer == layer).ToList();
			}
		}

		/// <summary>Starts an export the way the main window's cadButton will: calculate, draw on an A3 sheet at 1:100, save.</summary>
		private static Drawing Export(FutonKagoApplicationData data, bool isStandard)
		{
			FutonKagoApplicationResultData result = TestDesigns.Calculate(data);
			var cr5gen = new Cr5gen(100);
			new CadDrawMain(data, result, isStandard).Draw(cr5gen, PaperSize.A3, PaperDirection.Landscape, 100);
			string path = Path.Combine(Path.GetTempPath(), "cad" + Guid.NewGuid().ToString("N") + ".dxf");
			try
			{
				cr5gen.Save(path);
				return Read(path);
			}
			finally
			{
				File.Delete(path);
			}
		}

		private static Drawing Read(string path)
		{
			string[] lines = File.ReadAllLines(path);
			var drawing = new Drawing();
			string kind = null;
			Entity e = null;
			double x = 0;
			for (int i = 0; i + 1 < lines.Length; i += 2)
			{
				int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
				string v = lines[i + 1].Trim();
				if (code == 0)
				{
					kind = v;
					if (v == "LINE" || v == "POLYLINE" || v == "TEXT" || v == "SOLID")
					{
						e = new Entity { Type = v };
						drawing.Entities.Add(e);
					}
					else if (v != "VERTEX")
					{
						e = null;
					}
					continue;
				}
				if (kind == "LAYER" && code == 2)
				{
					drawing.Layers.Add(v);
				}
				if (e == null)
				{
					continue;
				}
				switch (code)
				{
					case 8:
						if (kind != "VERTEX") { e.Layer = v; }
						break;
					case 1:
						e.Text = Regex.Replace(v, @"\\U\+([0-9A-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
						break;
					case 70:
						if (kind == "POLYLINE") { e.Closed = v == "1"; }
						break;
					case 10:
					case 11:
						x = double.Parse(v, CultureInfo.InvariantCulture);
						break;
					case 20:
					case 21:
						double y = double.Parse(v, CultureInfo.InvariantCulture);
						if (kind == "TEXT") { e.At = new[] { x, y }; }
						else if (kind == "VERTEX" || kind == "LINE") { e.Points.Add(new[] { x, y }); }
						break;
				}
			}
			return drawing;
		}

		private static double R(double v)
		{
			return Math.Round(v, 3);
		}

		[Fact]
		public void StandardDrawing_HoldsTheLayersTheWallOutlineAndTheMaterialTable()
		{
			FutonKagoApplicationData data = TestDesigns.Gravity();
			Drawing drawing = Export(data, true);

			Assert.Subset(new HashSet<string>(drawing.Layers), new HashSet<string> { "Structure", "Ground", "Water", "DimLine", "Table", "Frame" });

			// The cross-section's baskets: courses of 3, 2 and 1, each course half a basket in from the one below.
			List<double[]> baskets = drawing.Rectangles("Structure");
			double x0 = baskets.Min(r => r[0]), y0 = baskets.Min(r => r[1]);
			Assert.All(baskets, r => Assert.Equal(new[] { data.B, data.H }, new[] { R(r[2]), R(r[3]) }));
			var cells = baskets.Select(r =>
			{
				int course = (int)Math.Round((r[1] - y0) / data.H);
				return Tuple.Create(course, R((r[0] - x0 - course * data.B / 2) / data.B));
			}).OrderBy(c => c.Item1).ThenBy(c => c.Item2);
			Assert.Equal(new[] { Tuple.Create(0, 0.0), Tuple.Create(0, 1.0), Tuple.Create(0, 2.0), Tuple.Create(1, 0.0), Tuple.Create(1, 1.0), Tuple.Create(2, 0.0) }, cells);

			// Wall height, base and crest width in mm; the basket leaders of the section and the front view.
			List<string> dims = drawing.Texts("DimLine");
			Assert.Subset(new HashSet<string>(dims), new HashSet<string> { "1500", "3000", "1000", "5000", "1:1", "かご", "H500×B1000×L2000" });
			Assert.Equal(2, dims.Count(t => t == "かご"));

			Assert.Subset(new HashSet<string>(drawing.Texts("Frame")), new HashSet<string> { "標準図", "S=1:100", "断面図", "正面図", "材料表", "10.0m当り" });

			List<string> table = drawing.Texts("Table");
			MaterialTable expected = new FutonKagoCalculator().GetCadMaterialTable(data, TestDesigns.Calculate(data));
			var cellTexts = new List<string> { "工　種", "規　格", "単　位", "数　量", "備　考" };
			foreach (MaterialTableRow row in expected)
			{
				cellTexts.AddRange(new[] { row.TypeName, row.Standard, row.Unit, row.Number, row.Note }.Where(s => s != ""));
			}
			Assert.Equal(cellTexts, table);
			// One header row and a row per material: one more horizontal rule than rows.
			Assert.Equal(expected.Count + 2, drawing.OpenLines("Table").Count(l => R(l.Points[0][1]) == R(l.Points[1][1])));
		}

		[Fact]
		public void DevelopedDrawing_NumbersEveryBlockInThePlanAndShiftsStaggeredCourses()
		{
			FutonKagoApplicationData data = TestDesigns.Gravity();
			data.ReferenceBook = ReferencesBookType.Donou;
			data.CompressiveEvaluateMethod = ReferencesBookType.Donou;
			data.FrontStacking = FrontStackingType.staggeredA;
			Drawing drawing = Export(data, false);

			Assert.Contains("Number", drawing.Layers);
			Assert.Subset(new HashSet<string>(drawing.Texts("Frame")), new HashSet<string> { "数量根拠図", "断面図", "正面図", "平面図", "(1段目)", "(3段目)" });

			int blocks = data.DepthExist.Sum(course => course.Sum(row => row.Count(b => b)));
			Assert.Equal(36, blocks);
			List<double[]> plan = drawing.Rectangles("Structure").Where(r => R(r[2]) == data.L && R(r[3]) == data.B).ToList();
			Assert.Equal(blocks, plan.Count);
			// Every plan block carries its number at its centre; the front view repeats the front row's numbers.
			List<Entity> numbers = drawing.Entities.Where(e => e.Type == "TEXT" && e.Layer == "Number").ToList();
			Assert.Equal(Enumerable.Range(1, blocks).Select(n => n.ToString()), numbers.Select(e => e.Text).Distinct().OrderBy(int.Parse));
			Assert.All(plan, r => Assert.Contains(numbers, e => R(e.At[0]) == R(r[0] + data.L / 2) && e.At[1] > r[1] && e.At[1] < r[1] + data.B));

			// Staggered A: the second course of the plan starts half a basket further along.
			double left = plan.Min(r => r[0]);
			Assert.Equal(new[] { 0.0, data.L / 2 }, plan.Select(r => R(R(r[0] - left) % data.L)).Distinct().OrderBy(v => v));
		}

		[Fact]
		public void RoadTypeGravityWall_IsDrawnAsATrapezoidWithAnOutlineOnlyFrontView()
		{
			FutonKagoApplicationData data = TestDesigns.Quadrangle();
			data.ReferenceBook = ReferencesBookType.Dourodokou;
			data.CompressiveEvaluateMethod = ReferencesBookType.Dourodokou;
			Drawing drawing = Export(data, true);

			List<Entity> structure = drawing.OpenLines("Structure");
			// The break lines at the strip's ends stay on this layer too (six points each).
			Entity outline = structure.Single(e => e.Type == "POLYLINE" && e.Points.Count == 5);
			double[] p0 = outline.Points[0];
			// Both faces at 1:N1 over H1 = 2, crest B1 = 1: (0,0) (1,2) (2,2) (3,0), closed back at the toe.
			Assert.Equal(new[] { 0.0, 0.0, 1.0, 2.0, 2.0, 2.0, 3.0, 0.0, 0.0, 0.0 },
				outline.Points.SelectMany(p => new[] { R(p[0] - p0[0]), R(p[1] - p0[1]) }));
			// Front view: only the top and bottom edges of the 5 m strip, no basket joints.
			List<Entity> front = structure.Where(e => e.Type == "LINE").ToList();
			Assert.Equal(2, front.Count);
			Assert.All(front, l => Assert.Equal(CadDrawFront.FRONTLEN, R(Math.Abs(l.Points[1][0] - l.Points[0][0]))));
			Assert.Subset(new HashSet<string>(drawing.Texts("DimLine")), new HashSet<string> { "2000", "3000", "1000", "1:0.5" });
		}

		[Fact]
		public void TmyLeaningWall_DrawsTheMatchingLineInEveryCourse()
		{
			FutonKagoApplicationData data = TestDesigns.Leaning();
			data.ReferenceBook = ReferencesBookType.TMY;
			data.CompressiveEvaluateMethod = ReferencesBookType.TMY;
			Drawing drawing = Export(data, true);

			double toe = drawing.Rectangles("Structure").Min(r => r[0]);
			double bottom = drawing.Rectangles("Structure").Min(r => r[1]);
			// Course i starts H*N1*i further back; its matching line stands BG behind that, one course high.
			var matching = drawing.OpenLines("Structure").Where(e => e.Type == "POLYLINE")
				.Select(e => new[] { R(e.Points[0][0] - toe), R(e.Points[0][1] - bottom), R(e.Points[1][0] - toe), R(e.Points[1][1] - bottom) });
			Assert.Equal(Enumerable.Range(0, data.N).Select(i => new[]
				{
					R(data.H * data.N1 * i + data.BG), R(data.H * i), R(data.H * data.N1 * i + data.BG), R(data.H * (i + 1))
				}), matching);
			Assert.Contains("テラメッシュ材料セット", drawing.Texts("Table"));
		}

		[Fact]
		public void JakagoEvenLayout_SplitsTheRemainderBetweenBothEndBaskets()
		{
			FutonKagoApplicationData data = TestDesigns.Gravity();
			data.FrontLayout = FrontLayoutType.Evenly;
			data.DepthLength = 9.0;
			Drawing drawing = Export(data, false);

			// 9 m of 2 m baskets: five per row, the 1 m short split between the first and the last.
			List<double[]> baskets = drawing.Rectangles("Structure").Where(r => R(r[2]) != data.B).ToList();
			foreach (var row in baskets.GroupBy(r => R(r[1])))
			{
				double left = row.Min(r => r[0]);
				Assert.Equal(new[] { 0.0, 1.5, 1.5, 2.0, 3.5, 2.0, 5.5, 2.0, 7.5, 1.5 },
					row.OrderBy(r => r[0]).SelectMany(r => new[] { R(r[0] - left), R(r[2]) }));
			}
			// Three front-view courses and the plan's 3 + 2 + 1 rows.
			Assert.Equal(9, baskets.GroupBy(r => R(r[1])).Count());
		}
	}
}
