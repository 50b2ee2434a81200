using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	/// <summary>
	/// 擁壁の形状を図面用に読み取るクラスです。Model units are metres with y up; y = 0 is the base of
	/// the wall and the front ground lies at y = Df.
	/// </summary>
	public class KagoDrawingTools
	{
		private readonly FutonKagoApplicationData _data;
		private readonly FutonKagoApplicationResultData _result;
		private readonly List<Polygon> _blocks;

		public KagoDrawingTools(FutonKagoApplicationData data, FutonKagoApplicationResultData result)
		{
			_data = data;
			_result = result;
			// Placed baskets where there are any, otherwise the virtual wall (quadrangle, TMY).
			_blocks = result == null ? new List<Polygon>() : (result.KagoPlacementPolygons ?? result.KagoPolygons ?? new List<Polygon>());
		}

		/// <summary>Whether there is a wall to draw.</summary>
		public bool HasBlocks => _blocks.Any(b => b.Count > 0);

		public List<Polygon> Blocks => _blocks;

		private IEnumerable<Vector> vertices => _blocks.SelectMany(b => b);

		public Vector GetBottomLeftOfBlock()
		{
			double bottom = vertices.Min(v => v.Y);
			return new Vector(vertices.Where(v => Calc.Geometry.EQ(v.Y, bottom)).Min(v => v.X), bottom);
		}

		public Vector GetBottomRightOfBlock()
		{
			double bottom = vertices.Min(v => v.Y);
			return new Vector(vertices.Where(v => Calc.Geometry.EQ(v.Y, bottom)).Max(v => v.X), bottom);
		}

		public Vector GetTopRightOfBlock()
		{
			double top = vertices.Max(v => v.Y);
			return new Vector(vertices.Where(v => Calc.Geometry.EQ(v.Y, top)).Max(v => v.X), top);
		}

		public Vector GetTopLeftOfBlock()
		{
			double top = vertices.Max(v => v.Y);
			return new Vector(vertices.Where(v => Calc.Geometry.EQ(v.Y, top)).Min(v => v.X), top);
		}

		/// <summary>The rightmost X of the wall.</summary>
		public double GetRightSideX()
		{
			return vertices.Max(v => v.X);
		}

		private bool hasWallBack => _result != null && _result.EachRow.Count > 0 && _result.EachRow[0].BottomRetainingWallBackPoints != null && _result.EachRow[0].TopRetainingWallBackPoints != null;

		/// <summary>Foot of the wall's (virtual) back, where the trial wedges start.</summary>
		public Vector GetTrialWedgePoint()
		{
			// The back points of a row are local to the row's front-bottom corner.
			return hasWallBack ? GetBottomLeftOfBlock() + _result.EachRow[0].BottomRetainingWallBackPoints : GetBottomRightOfBlock();
		}

		/// <summary>Top of the wall's (virtual) back.</summary>
		public Vector GetTopOfWallBack()
		{
			return hasWallBack ? GetBottomLeftOfBlock() + _result.EachRow[0].TopRetainingWallBackPoints : GetTopRightOfBlock();
		}

		/// <summary>
		/// The back soil surface with the wall back below it: [0] foot of the back, [1] top of the back,
		/// [2] edge of the crest (Bt from the top of the back), [3] top of the slope (H0 higher at 1:N2),
		/// [4] the surface at farX.
		/// </summary>
		public List<Vector> GetBackSoilUpperPoints(double farX)
		{
			var top = GetTopOfWallBack();
			var crest = top + new Vector(_data.Bt, 0d);
			var slopeTop = crest + new Vector(_data.H0 * _data.N2, _data.H0);
			return new List<Vector> { GetTrialWedgePoint(), top, crest, slopeTop, new Vector(Math.Max(farX, slopeTop.X), slopeTop.Y) };
		}

		/// <summary>Height of the water behind the wall: Df + Hd without a water shield, H2 with one.</summary>
		public double GetBackWaterHeight()
		{
			if (!_data.ConsidersFrontWater)
			{
				return 0d;
			}
			if (!_data.ConsidersWaterShield)
			{
				return _data.Df + _data.Hd;
			}
			return _data.ConsidersBackWater ? _data.H2 : 0d;
		}

		/// <summary>The area (model units) a figure of the wall is fitted to: the wall, the backfill and the water.</summary>
		public RectangleF GetFigureArea()
		{
			double left = GetBottomLeftOfBlock().X;
			double right = Math.Max(GetRightSideX(), GetTopOfWallBack().X);
			double top = Math.Max(vertices.Max(v => v.Y), _data.ConsidersFrontWater ? Math.Max(_data.Df + _data.Hd, GetBackWaterHeight()) : 0d);
			if (_data.ConsidersEarthPressure)
			{
				var slopeTop = GetBackSoilUpperPoints(right)[3];
				right = Math.Max(right, slopeTop.X);
				top = Math.Max(top, slopeTop.Y);
			}
			double size = Math.Max(Math.Max(right - left, top), 1E-03);
			return RectangleF.FromLTRB((float)(left - 0.4 * size), (float)(-0.25 * size), (float)(right + 0.6 * size), (float)(top + 0.3 * size));
		}

		/// <summary>
		/// Adds the ground, the backfill, the water levels and the baskets, in that order, so that the
		/// wall covers the parts of the soil behind it.
		/// </summary>
		public void AddWallLayers(IEntityContainer<IEntity> view)
		{
			var area = GetFigureArea();
			double far = 50d * Math.Max(area.Width, area.Height);
			var bottomLeft = GetBottomLeftOfBlock();
			var inside = Vector.Middle(bottomLeft, GetBottomRightOfBlock());

			var ground = new EnLayer("地盤");
			view.Add(ground);
			ground.Add(new EnPolygon(new List<Vector>
			{
				new Vector(bottomLeft.X - far, _data.Df), new Vector(inside.X, _data.Df), new Vector(inside.X, 0d), new Vector(inside.X + far, 0d),
				new Vector(inside.X + far, -far), new Vector(bottomLeft.X - far, -far), new Vector(bottomLeft.X - far, _data.Df)
			}, DrawTools2.GetPen("地盤ペン"), DrawTools2.GetBrush("地盤ブラシ")));

			if (_data.ConsidersEarthPressure)
			{
				var backSoil = new EnLayer("背面土");
				view.Add(backSoil);
				// The soil runs in under the wall from its front faces, so it fills the steps of the back.
				var points = GetBackSoilUpperPoints(inside.X + far);
				var outline = getFrontFaces();
				outline.AddRange(points.Skip(1));
				outline.Add(new Vector(points.Last().X, 0d));
				outline.Add(outline[0]);
				backSoil.Add(new EnPolygon(outline, DrawTools2.GetPen("背面土ペン"), DrawTools2.GetBrush("背面土ブラシ")));
			}

			var water = new EnLayer("水位");
			view.Add(water);
			if (_data.ConsidersFrontWater && _data.Hd > 1E-05)
			{
				double level = _data.Df + _data.Hd;
				water.Add(new EnPolygon(new List<Vector>
				{
					new Vector(bottomLeft.X - far, _data.Df), new Vector(inside.X, _data.Df), new Vector(inside.X, level), new Vector(bottomLeft.X - far, level), new Vector(bottomLeft.X - far, _data.Df)
				}, null, DrawTools2.GetBrush("水ブラシ")));
				water.Add(new EnLine(new Vector(bottomLeft.X - far, level), new Vector(inside.X, level), DrawTools2.GetPen("水位線ペン")));
				water.Add(new EnFixedFontSizeText("▽", new Vector(bottomLeft.X - 0.15 * area.Width, level), DrawTools2.GetFont("水位記号フォント"), DrawTools2.GetBrush("水位記号ブラシ"))
				{
					Alignment = StringAlignment.Center,
					LineAlignment = StringAlignment.Far
				});
			}
			double backLevel = GetBackWaterHeight();
			if (backLevel > 1E-05)
			{
				water.Add(new EnLine(new Vector(inside.X, backLevel), new Vector(inside.X + far, backLevel), DrawTools2.GetPen("背面水位線ペン")));
			}

			var kago = new EnLayer("かご");
			view.Add(kago);
			foreach (var block in _blocks.Where(b => b.Count > 2))
			{
				kago.Add(new EnPolygon(new List<Vector>(block) { block[0] }, DrawTools2.GetPen("かごペン"), DrawTools2.GetBrush("かごブラシ")));
			}
		}

		/// <summary>The front faces from the bottom up: front-bottom and front-top of the first block of each row.</summary>
		private List<Vector> getFrontFaces()
		{
			var faces = new List<Vector>();
			foreach (var row in _blocks.Where(b => b.Count > 2).GroupBy(b => Math.Round(b[0].Y, 6)).OrderBy(g => g.Key))
			{
				var first = row.OrderBy(b => b[0].X).First();
				faces.Add(first[0]);
				faces.Add(first[1]);
			}
			return faces;
		}

		/// <summary>
		/// The wall of data as the calculator lays it out (placement, virtual back), worked on a copy, for
		/// drawing a design that has not been calculated. False when the placement cannot be calculated.
		/// </summary>
		public static bool TryMakeGeometry(FutonKagoApplicationData data, out FutonKagoApplicationData copy, out FutonKagoApplicationResultData geometry)
		{
			copy = data.DeepCopy();
			geometry = new FutonKagoApplicationResultData();
			string message;
			if (!FutonKagoCalculator.GetCalculatableBlockPlacement(copy, out message))
			{
				return false;
			}
			var calculator = new FutonKagoCalculator();
			if (copy.RetainingWall == RetainingWallType.Free)
			{
				calculator.CalcFreeBlocks(copy, geometry);
			}
			calculator.SetInputValue(copy);
			if (copy.RetainingWall != RetainingWallType.Free)
			{
				calculator.SetPoints(copy, geometry);
			}
			for (int i = 0; i < copy.N; i++)
			{
				geometry.EachRow.Add(new RowCalculationData());
			}
			calculator.CalcRetainingWallBack(copy, geometry);
			return true;
		}
	}
}
