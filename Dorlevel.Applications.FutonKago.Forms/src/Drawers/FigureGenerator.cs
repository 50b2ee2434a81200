/*
 * Adds the water-related drawing entities of the retaining-wall figure to a layer the caller
 * supplies: dimension lines for Df, Hd and H2, water pressure polygons, fluid force markers and
 * trial wedge rays. Each method reads `_applicationData.Value` and `_resultData.Value` and builds
 * a `KagoDrawingTools` to find the block's corners and right side. Screen lengths become model
 * lengths by dividing by `ScreenScale` and then `PaperScreen`. Several methods derive the back
 * water top the same way. `AddWaterPressureLayer` must call `calculatePwPoints` before it reads
 * `_pwv1Points`, `_pwv2Points` and `_pwh2Points`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Geometry;
using Dorlevel.ComponentModel;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	/// <summary>
	/// <see cref="KagoDrawings"/>を作成するクラスです。
	/// </summary>
	public partial class FigureGenerator
	{
		#region 水寸法レイヤ追加

		/// <summary>
		/// 水寸法レイヤを追加します。
		/// </summary>
		/// <param name="layer">レイヤ</param>
		/// <param name="isForReport">帳票用であるかどうか。帳票では、文字列に寸法名とイコールを含めます。</param>
		public void AddWaterDimensionLayer(IEnLayer layer, bool isForReport = false)
		{
			var data = _applicationData.Value;
			var result = _resultData.Value;
			var dtools = new KagoDrawingTools(data, result);
			// The bottom-left corner of the block is the horizontal reference for the Df and Hd
			// dimension lines.
			var origin = dtools.GetBottomLeftOfBlock();

			// dfの線長を取得
			double dfHeight = 0;
			// A Df at or below the 1e-05 tolerance, including a negative one, leaves `dfHeight` at
			// 0, so the Df dimension collapses to the ground line.
			if (_applicationData.Value.Df > 1e-05)
			{
				dfHeight = _applicationData.Value.Df;
			}

			// dfの線の座標を取得
			var dfPoint = origin.X - WaterLeftWidth / ScreenScale / PaperScreen;
			// The top of the front water is the upper end of the Hd dimension, which stacks on the
			// Df dimension.
			double hdAndDf = _applicationData.Value.Hd + _applicationData.Value.Df;

			double v;

			// `v` is the screen-unit offset of the dimension line to the left of the block. With
			// front water it grows by `WaterLeftWidth` so the line clears `dfPoint`. For example,
			// `WaterLeftWidth` 30 gives v = 70, which is then divided by `ScreenScale` and
			// `PaperScreen`.
			v = 40;
			if (data.ConsidersFrontWater)
			{
				v = 40 + WaterLeftWidth;
			}
			// Dfの寸法を描く
			if (dfVisible)
			{
				// Report text gets a name prefix. Df is multiplied by 1000, so Df = 1.5 prints as
				// "Df=1500" in a report and "1500" on screen.
				string addon = isForReport ? "Df={0}" : "{0}";

				// The first end is at ground level (y = 0) on the dimension line itself, and the
				// second end is at the top of Df at `dfPoint`. The text is placed below, using the
				// below-text distance and Far alignment.
				var sub = new EnVerticalDimensionLine(new Vector(origin.X - v / ScreenScale / PaperScreen, 0), new Vector(dfPoint, dfHeight),
					origin.X - v / ScreenScale / PaperScreen, string.Format(addon, _applicationData.Value.Df * 1000),
					DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
				{
					DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
					DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-下配置テキスト離れ"),
					ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale,
					TextLineAlignment = StringAlignment.Far
				};

				layer.Add(sub);
			}

			// Ｈｄの寸法を描く
			if (_applicationData.Value.Hd > 1e-05 && _applicationData.Value.ConsidersFrontWater && 1e-05 < Math.Abs(_applicationData.Value.Hd - _applicationData.Value.H1))
			{
				// Hd is dimensioned only when it exceeds the tolerance, front water is considered,
				// and Hd differs from H1 by more than 1e-05. It shares the Df line's x and runs
				// from `dfHeight` to Df+Hd.
				string addon = isForReport ? "Hd={0}" : "{0}";

				var subHd = new EnVerticalDimensionLine(new Vector(dfPoint, dfHeight), new Vector(dfPoint, hdAndDf),
					origin.X - v / ScreenScale / PaperScreen, string.Format(addon, _applicationData.Value.Hd * 1000),
					DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
				{
					DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
					DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-テキスト離れ"),
					ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale
				};

				layer.Add(subHd);
			}
			// Back water top is Df+Hd with front water and no water shield, and H2 with front
			// water, a water shield and back water. Every other case gives 0, which suppresses the
			// H2 dimension below.
			double backWaterTop = 0;
			if (_applicationData.Value.ConsidersFrontWater)
			{
				if (!_applicationData.Value.ConsidersWaterShield)
				{
					backWaterTop = _applicationData.Value.Df + _applicationData.Value.Hd;
				}
				else
				{
					if (_applicationData.Value.ConsidersBackWater)
					{
						backWaterTop = _applicationData.Value.H2;
					}
				}
			}

			// 法尻水--止水壁あり--ここから----------------------------------------------------------
			if (_applicationData.Value.ConsidersWaterShield && backWaterTop > 0)
			{
				//水ヘッドを描く位置を変える
				double px = (!_applicationData.Value.ConsidersEarthPressure && !isForReport) ? WaterRightWidth : H2DimensionLineMargin;
				// `px` is `WaterRightWidth` on screen when earth pressure is not considered. In
				// reports, or when earth pressure is considered, it is `H2DimensionLineMargin`.
				Vector start, end;
				// `H2DimensionLineOriginBottomRight` selects the x anchor: the block's
				// bottom-right corner, or the right side reported by `KagoDrawingTools`. Both
				// variants run from y = 0 up to the back water top.
				if (!H2DimensionLineOriginBottomRight)
				{
					start = new Vector(dtools.GetRightSideX() + px / ScreenScale / PaperScreen, 0);
					end = new Vector(start.X, backWaterTop);
				}
				else
				{
					start = new Vector(dtools.GetBottomRightOfBlock().X + px / ScreenScale / PaperScreen, 0);
					end = new Vector(dtools.GetBottomRightOfBlock().X + px / ScreenScale / PaperScreen, backWaterTop);
				}
				string addon = isForReport ? "H2={0}" : "{0}";

				// In the same case that uses `WaterRightWidth`, the dimension line is pushed
				// further right by `H2AssistLineLength`; otherwise it lies on `start.X`. A water
				// shield is considered inside this block, so `backWaterTop` can only be H2 here,
				// and the label matches it.
				var sub = new EnVerticalDimensionLine(start, end,
					start.X + (!_applicationData.Value.ConsidersEarthPressure && !isForReport ? H2AssistLineLength / ScreenScale / PaperScreen : 0),
					string.Format(addon, backWaterTop * 1000),
					DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
				{
					DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
					DistanceOfTextOnScreen = DrawTools2.Get<double>("寸法線-テキスト離れ"),
					ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale
				};

				layer.Add(sub);
			}// 法尻水--止水壁あり--ここまで----------------------------------------------------------
		}
		#endregion

		#region 水圧レイヤ追加２
		/// <summary>
		/// Draws the same four water pressure polygons as `AddWaterPressureLayer`, but takes each
		/// one directly from the first row's result, shifted by the block origin and closed by
		/// repeating the first point. It draws no arrows and does not call `calculatePwPoints`.
		/// </summary>
		public void AddWaterPressureLayer2(IEnLayer layer)
		{
			var data = _applicationData.Value;
			var result = _resultData.Value;
			var dtools = new KagoDrawingTools(data, result);
			var origin = dtools.GetBottomLeftOfBlock();
			double backWaterTop = 0;
			if (_applicationData.Value.ConsidersFrontWater)
			{
				if (!_applicationData.Value.ConsidersWaterShield)
				{
					backWaterTop = _applicationData.Value.Df + _applicationData.Value.Hd;
				}
				else
				{
					if (_applicationData.Value.ConsidersBackWater)
					{
						backWaterTop = _applicationData.Value.H2;
					}
				}
			}


			// `isHd1` means front water with an Hd above the tolerance. `isProtectionWall` means a
			// water shield with a positive back water top.
			bool isHd1 = _applicationData.Value.Hd > 1e-05 && _applicationData.Value.ConsidersFrontWater;
			bool isProtectionWall = _applicationData.Value.ConsidersWaterShield && backWaterTop > 0;

			if (isHd1 || dfVisible)
			{
				var FrontHorizontalPoints = new List<Vector>();
				foreach (var v in result.EachRow[0].WaterPressure.FrontHorizontalPolygon)
				{
					FrontHorizontalPoints.Add(v + origin);
				}
				// Closing the ring repeats the first point, so an empty result polygon makes this
				// index throw `ArgumentOutOfRangeException`.
				FrontHorizontalPoints.Add(FrontHorizontalPoints[0]);
				var FrontHorizontalpolygon = new EnPolygon(FrontHorizontalPoints, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
				layer.Add(FrontHorizontalpolygon);
			}

			// Vertical water pressure polygons are drawn only when the vertical force is
			// considered. The back horizontal polygon below is drawn regardless.
			if (_applicationData.Value.ConsidersWaterPressureVerticalForce)
			{
				if (isHd1 || dfVisible)
				{
					var FrontVerticalPoints = new List<Vector>();
					foreach (var v in result.EachRow[0].WaterPressure.FrontVerticalPolygon)
					{
						FrontVerticalPoints.Add(v + origin);
					}
					FrontVerticalPoints.Add(FrontVerticalPoints[0]);
					{
						var FrontVerticalpolygon = new EnPolygon(FrontVerticalPoints, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
						layer.Add(FrontVerticalpolygon);
					}
				}

				// Because `dfVisible` already appears on its own, this condition reduces to
				// `dfVisible`, or `isProtectionWall`, or no water shield together with `isHd1`.
				if (dfVisible || isProtectionWall || (!_applicationData.Value.ConsidersWaterShield && (isHd1 || dfVisible)))
				{
					var BackVerticalPoints = new List<Vector>();
					foreach (var v in result.EachRow[0].WaterPressure.BackVerticalPolygon)
					{
						BackVerticalPoints.Add(v + origin);
					}
					BackVerticalPoints.Add(BackVerticalPoints[0]);
					{
						var BackVerticalpolygon = new EnPolygon(BackVerticalPoints, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
						layer.Add(BackVerticalpolygon);
					}
				}
			}

			// Uses the same reduced condition as the back vertical polygon, but it applies whether
			// or not the vertical force is considered.
			if (dfVisible || isProtectionWall || (!_applicationData.Value.ConsidersWaterShield && (isHd1 || dfVisible)))
			{
				var BackHorizontalPoints = new List<Vector>();
				foreach (var v in result.EachRow[0].WaterPressure.BackHorizontalPolygon)
				{
					BackHorizontalPoints.Add(v + origin);
				}
				BackHorizontalPoints.Add(BackHorizontalPoints[0]);
				{
					var BackHorizontalpolygon = new EnPolygon(BackHorizontalPoints, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
					layer.Add(BackHorizontalpolygon);
				}
			}
		}
		#endregion

		#region 水圧レイヤ追加

		/// <summary>
		/// 水圧レイヤを追加します。
		/// </summary>
		/// <param name="layer">レイヤ</param>
		public void AddWaterPressureLayer(IEnLayer layer)
		{
			// Draws the same polygons as `AddWaterPressureLayer2`, and on screen adds a
			// 25-screen-unit arrow line at each resultant's lever arm. The back polygons come from
			// the point lists filled by `calculatePwPoints`.
			var data = _applicationData.Value;
			var result = _resultData.Value;
			var dtools = new KagoDrawingTools(data, result);
			var origin = dtools.GetBottomLeftOfBlock();
			double backWaterTop = 0;
			if (_applicationData.Value.ConsidersFrontWater)
			{
				if (!_applicationData.Value.ConsidersWaterShield)
				{
					backWaterTop = _applicationData.Value.Df + _applicationData.Value.Hd;
				}
				else
				{
					if (_applicationData.Value.ConsidersBackWater)
					{
						backWaterTop = _applicationData.Value.H2;
					}
				}
			}
			// Must run before the reads of `_pwv1Points`, `_pwv2Points` and `_pwh2Points` below,
			// which use the values it fills in.
			calculatePwPoints();

			bool isHd1 = _applicationData.Value.Hd > 1e-05 && _applicationData.Value.ConsidersFrontWater;
			bool isProtectionWall = _applicationData.Value.ConsidersWaterShield && backWaterTop > 0;

			if (isHd1 || dfVisible)
			{
				var FrontHorizontalPoints = new List<Vector>();
				foreach (var v in result.EachRow[0].WaterPressure.FrontHorizontalPolygon)
				{
					FrontHorizontalPoints.Add(v + origin);
				}
				FrontHorizontalPoints.Add(FrontHorizontalPoints[0]);
				var FrontHorizontalpolygon = new EnPolygon(FrontHorizontalPoints, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
				layer.Add(FrontHorizontalpolygon);

				// `_isForReport` is a field, not a parameter, so arrows appear only on screen
				// drawings.
				if (!_isForReport)
				{
					// A horizontal arrow at the front lever-arm height `FrontYArm`, starting at
					// the polygon's second point and extending 25 screen units to the left. The Y
					// value is used as stored, without adding the origin.
					layer.Add(new EnLine(new Vector(FrontHorizontalPoints[1].X, result.EachRow[0].WaterPressure.FrontYArm.Value), new Vector(FrontHorizontalPoints[1].X - 25 / ScreenScale / PaperScreen, result.EachRow[0].WaterPressure.FrontYArm.Value), DrawTools2.GetPen("水圧矢印")));
				}
			}

			if (_applicationData.Value.ConsidersWaterPressureVerticalForce)
			{
				if (isHd1 || dfVisible)
				{
					var FrontVerticalPoints = new List<Vector>();
					foreach (var v in result.EachRow[0].WaterPressure.FrontVerticalPolygon)
					{
						FrontVerticalPoints.Add(v + origin);
					}
					FrontVerticalPoints.Add(FrontVerticalPoints[0]);
					{
						var FrontVerticalpolygon = new EnPolygon(FrontVerticalPoints, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
						layer.Add(FrontVerticalpolygon);

						if (!_isForReport)
						{
							// A vertical arrow at `_pwv1Points[1].X` plus `FrontXArm`, running 25
							// screen units upward from the `FrontYArm` height.
							layer.Add(new EnLine(new Vector(_pwv1Points[1].X + result.EachRow[0].WaterPressure.FrontXArm.Value, result.EachRow[0].WaterPressure.FrontYArm.Value),
								new Vector(_pwv1Points[1].X + result.EachRow[0].WaterPressure.FrontXArm.Value, result.EachRow[0].WaterPressure.FrontYArm.Value + 25d / ScreenScale / PaperScreen),
								DrawTools2.GetPen("水圧矢印")));
						}
					}
				}

				if (dfVisible || isProtectionWall || (!_applicationData.Value.ConsidersWaterShield && (isHd1 || dfVisible)))
				{
					// `_pwv2Points` is passed as filled by `calculatePwPoints`, with no first
					// point appended here.
					var BackVerticalpolygon = new EnPolygon(_pwv2Points, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
					layer.Add(BackVerticalpolygon);

					if (!_isForReport)
					{
						// The sign factor flips the arrow for a Gravity wall. With -1 the end Y is
						// `BackYArm` + 25/`ScreenScale`/`PaperScreen`, so the line runs upward;
						// for other wall types it runs downward.
						layer.Add(new EnLine(new Vector(_pwv1Points[1].X + result.EachRow[0].WaterPressure.BackXArm.Value, result.EachRow[0].WaterPressure.BackYArm.Value),
							new Vector(_pwv1Points[1].X + result.EachRow[0].WaterPressure.BackXArm.Value, result.EachRow[0].WaterPressure.BackYArm.Value - 25d / ScreenScale / PaperScreen * (_applicationData.Value.RetainingWall == RetainingWallType.Gravity ? -1 : 1)),
							DrawTools2.GetPen("水圧矢印")));
					}
				}
			}

			if (dfVisible || isProtectionWall || (!_applicationData.Value.ConsidersWaterShield && (isHd1 || dfVisible)))
			{
				var BackHorizontalpolygon = new EnPolygon(_pwh2Points, DrawTools2.GetPen("水圧ポリゴン線"), DrawTools2.GetBrush("透明ブラシ"));
				layer.Add(BackHorizontalpolygon);

				if (!_isForReport)
				{
					// A horizontal arrow from the first point of the back horizontal polygon,
					// extending 25 screen units to the right at the `BackYArm` height.
					layer.Add(new EnLine(new Vector(_pwh2Points[0].X, result.EachRow[0].WaterPressure.BackYArm.Value), new Vector(_pwh2Points[0].X + 25 / ScreenScale / PaperScreen, result.EachRow[0].WaterPressure.BackYArm.Value), DrawTools2.GetPen("水圧矢印")));
				}
			}

		}

		#endregion

		#region 流体力レイヤ追加２
		public void AddFluidLayer2(IEnLayer layer)
		{
			var data = _applicationData.Value;
			var result = _resultData.Value;
			var dtools = new KagoDrawingTools(data, result);
			double x = 0;
			// The front fluid line is measured from x = 0 unless the wall is Free, in which case
			// it is measured from the bottom-left of the block.
			if (_applicationData.Value.RetainingWall == RetainingWallType.Free)
			{
				x = dtools.GetBottomLeftOfBlock().X;
			}
			// dfの線長を取得
			double dfHeight = 0;
			if (_applicationData.Value.Df > 1e-05)
			{
				dfHeight = _applicationData.Value.Df;
			}

			// The front band runs from `dfHeight` up to Hd+Df. When Df is below the tolerance, the
			// start is 0 while the top still includes Df.
			double frontWaterTop = _applicationData.Value.Hd + _applicationData.Value.Df;

			double backWaterTop = 0;
			if (_applicationData.Value.ConsidersFrontWater)
			{
				if (!_applicationData.Value.ConsidersWaterShield)
				{
					backWaterTop = _applicationData.Value.Df + _applicationData.Value.Hd;
				}
				else
				{
					if (_applicationData.Value.ConsidersBackWater)
					{
						backWaterTop = _applicationData.Value.H2;
					}
				}
			}
			// 流体力 
			if (data.ConsidersFruid)
			{
				// 前面の流体力
				var start1 = new Vector(x - FrontFruidLineMarginWidth2 / ScreenScale / PaperScreen, dfHeight);
				var end1 = new Vector(x - FrontFruidLineMarginWidth2 / ScreenScale / PaperScreen, frontWaterTop);
				// The outer line sits 20 screen units further left, and each arrow spans that gap.
				var start50 = start1 - new Vector(20 / ScreenScale / PaperScreen, 0);
				var end50 = end1 - new Vector(20 / ScreenScale / PaperScreen, 0);
				var FrontLine = new EnLine(start1, end1, DrawTools2.GetPen("流体力線"));
				layer.Add(FrontLine);
				var FrontVerticalLine2 = new EnLine(start50, end50, DrawTools2.GetPen("流体力線"));
				layer.Add(FrontVerticalLine2);


				// 前面の流体力が付けられた部分に矢印を付ける
				int num2 = (int)((end1.Y - start1.Y) * ScreenScale * PaperScreen / 15 + 0.5);
				// The arrow count is the band height in screen units divided by 15 and rounded.
				// For example, a height of 1.2 with `ScreenScale` × `PaperScreen` = 100 gives
				// 120/15 = 8 arrows, centred in 15-unit slots at 7.5, 22.5 and so on. A zero or
				// negative height gives no arrows.
				for (int i = 0; i < num2; i++)
				{
					var st = new Vector(end50.X, dfHeight + (i + 0.5) * 15 / ScreenScale / PaperScreen);
					var ed = st + new Vector(20 / ScreenScale / PaperScreen, 0);

					// The arrow runs from the outer line to the inner line, toward the wall.
					var arrow = new EnLine(st, ed, DrawTools2.GetPen("流体力矢印"));
					layer.Add(arrow);
				}

				// 法尻側の流体力(地震時土圧を考慮せず、止水壁がないか、止水壁があってＤｆがＨ２より低い場合)

				if (!_applicationData.Value.ConsidersEarthPressure && !_applicationData.Value.ConsidersWaterShield
					|| !_applicationData.Value.ConsidersEarthPressure && _applicationData.Value.ConsidersWaterShield && _applicationData.Value.Df < _applicationData.Value.H2)
				{
					// The back side is drawn only without earth pressure, and then either with no
					// water shield or with a shield where Df is below H2. The band runs from
					// `dfHeight` up to the back water top, right of the block's right side.
					var start2 = new Vector(dtools.GetRightSideX() + BackFruidLineMarginWidth2 / ScreenScale / PaperScreen, dfHeight);
					var end2 = new Vector(dtools.GetRightSideX() + BackFruidLineMarginWidth2 / ScreenScale / PaperScreen, backWaterTop);
					var start51 = start2 + new Vector(20 / ScreenScale / PaperScreen, 0);
					var end51 = end2 + new Vector(20 / ScreenScale / PaperScreen, 0);

					var BackLine = new EnLine(start2, end2, DrawTools2.GetPen("流体力線"));
					layer.Add(BackLine);
					var BackVerticalLine2 = new EnLine(start51, end51, DrawTools2.GetPen("流体力線"));
					layer.Add(BackVerticalLine2);

					// 法尻側の流体力が付けられた部分に矢印を付ける

					int num3 = (int)((end2.Y - start2.Y) * ScreenScale * PaperScreen / 15 + 0.5);
					// When the back water top is at or below `dfHeight`, the count is zero or
					// negative and no arrows are drawn, although both lines still are.
					for (int n = 0; n < num3; n++)
					{
						var st = new Vector(end2.X, start2.Y + (n + 0.5) * 15 / ScreenScale / PaperScreen);
						var ed = st + new Vector(20 / ScreenScale / PaperScreen, 0);

						// Each arrow goes from the outer line (`ed`, 20 to the right) back to the
						// inner line (`st`), so it points toward the wall.
						var arrow = new EnLine(ed, st, DrawTools2.GetPen("流体力矢印"));
						layer.Add(arrow);
					}
				}
			}
		}
		#endregion

		#region 流体力レイヤ追加
		/// <summary>
		/// 流体力レイヤを追加します。
		/// </summary>
		/// <param name="layer">レイヤ</param>
		public void AddFluidLayer(IEnLayer layer)
		{
			var data = _applicationData.Value;
			var result = _resultData.Value;
			var dtools = new KagoDrawingTools(data, result);
			double x = 0;
			// The front lines are measured from x = 0 unless the wall is Free, in which case they
			// are measured from the block's bottom-left corner.
			if (_applicationData.Value.RetainingWall == RetainingWallType.Free)
			{
				x = dtools.GetBottomLeftOfBlock().X;
			}
			// dfの線長を取得
			double dfHeight = 0;
			if (_applicationData.Value.Df > 1e-05)
			{
				dfHeight = _applicationData.Value.Df;
			}
			double frontWaterTop = _applicationData.Value.Hd + _applicationData.Value.Df;

			double backWaterTop = 0;
			if (_applicationData.Value.ConsidersFrontWater)
			{
				if (!_applicationData.Value.ConsidersWaterShield)
				{
					backWaterTop = _applicationData.Value.Df + _applicationData.Value.Hd;
				}
				else
				{
					if (_applicationData.Value.ConsidersBackWater)
					{
						backWaterTop = _applicationData.Value.H2;
					}
				}
			}
			// 流体力 
			if (data.ConsidersFruid)
			{
				// 前面の流体力
				var start1 = new Vector(x - FrontFruidLineMarginWidth / ScreenScale / PaperScreen, dfHeight);
				var end1 = new Vector(x - FrontFruidLineMarginWidth / ScreenScale / PaperScreen, frontWaterTop);
				var start50 = start1 - new Vector(20 / ScreenScale / PaperScreen, 0);
				var end50 = end1 - new Vector(20 / ScreenScale / PaperScreen, 0);
				var FrontLine = new EnLine(start1, end1, DrawTools2.GetPen("流体力線"));
				layer.Add(FrontLine);
				var FrontVerticalLine2 = new EnLine(start50, end50, DrawTools2.GetPen("流体力線"));
				layer.Add(FrontVerticalLine2);


				// 前面の流体力が付けられた部分に矢印を付ける
				int num2 = (int)((end1.Y - start1.Y) * ScreenScale * PaperScreen / 10 + 0.5);
				// Same rounding as `AddFluidLayer2`, with a 10-unit pitch. A height of 120 screen
				// units gives 12 arrows at 5, 15, 25 and so on.
				for (int i = 0; i < num2; i++)
				{
					var st = new Vector(end50.X, dfHeight + (i + 0.5) * 10 / ScreenScale / PaperScreen);
					var ed = st + new Vector(20 / ScreenScale / PaperScreen, 0);

					var arrow = new EnLine(st, ed, DrawTools2.GetPen("流体力矢印"));
					layer.Add(arrow);
				}

				// 法尻側の流体力(地震時土圧を考慮せず、止水壁がないか、止水壁があってＤｆがＨ２より低い場合)

				if (!_applicationData.Value.ConsidersEarthPressure && !_applicationData.Value.ConsidersWaterShield
					|| !_applicationData.Value.ConsidersEarthPressure && _applicationData.Value.ConsidersWaterShield && _applicationData.Value.Df < _applicationData.Value.H2)
				{
					// Same back-side rule as `AddFluidLayer2`, offset by
					// `BackFruidLineMarginWidth` instead.
					var start2 = new Vector(dtools.GetRightSideX() + BackFruidLineMarginWidth / ScreenScale / PaperScreen, dfHeight);
					var end2 = new Vector(dtools.GetRightSideX() + BackFruidLineMarginWidth / ScreenScale / PaperScreen, backWaterTop);
					var start51 = start2 + new Vector(20 / ScreenScale / PaperScreen, 0);
					var end51 = end2 + new Vector(20 / ScreenScale / PaperScreen, 0);

					var BackLine = new EnLine(start2, end2, DrawTools2.GetPen("流体力線"));
					layer.Add(BackLine);
					var BackVerticalLine2 = new EnLine(start51, end51, DrawTools2.GetPen("流体力線"));
					layer.Add(BackVerticalLine2);

					// 法尻側の流体力が付けられた部分に矢印を付ける

					int num3 = (int)((end2.Y - start2.Y) * ScreenScale * PaperScreen / 10 + 0.5);
					for (int n = 0; n < num3; n++)
					{
						var st = new Vector(end2.X, start2.Y + (n + 0.5) * 10 / ScreenScale / PaperScreen);
						var ed = st + new Vector(20 / ScreenScale / PaperScreen, 0);

						var arrow = new EnLine(ed, st, DrawTools2.GetPen("流体力矢印"));
						layer.Add(arrow);
					}
				}
			}
		}
		#endregion

		#region 試行くさびレイヤ追加
		/// <summary>
		/// 試行くさびレイヤを追加します。
		/// </summary>
		/// <param name="layer"></param>
		public void AddTrialWedgeLayer(IEnLayer layer)
		{
			var data = _applicationData.Value;
			var result = _resultData.Value;
			var dtools = new KagoDrawingTools(data, result);
			// Each ray is twice H0+H1 long so that it reaches past the wall height.
			double line_length = (data.H0 + data.H1) * 2;

			Vector origin = dtools.GetTrialWedgePoint();

			// One ray per pitch step, inclusive of both ends. For example, `OmegaStart` 30,
			// `OmegaEnd` 60 and `KusabiPitch` 5 give (30/5)+1 = 7 rays at 30, 35, … 60. A range
			// that is not a whole multiple of the pitch truncates, so the last ray falls short of
			// `OmegaEnd`.
			int line_n = (int)((data.OmegaEnd - data.OmegaStart) / data.KusabiPitch) + 1;
			for (int i = 0; i < line_n; i++)
			{
				// Angles are held in degrees and converted to radians before the ray end is placed
				// from the trial wedge point.
				Vector point = origin + Vector.PolarTo(line_length, MathUtils.ToRadians(i * data.KusabiPitch + data.OmegaStart));

				var line = new EnLine(origin, point, DrawTools2.GetPen("試行くさびピッチペン"));

				layer.Add(line);
			}
		}
		#endregion


	}
}
