/*
 * Adds the annotation layers of the figure: earth pressure markers and dimensions, and fluid
 * pressure action lines with their heights. Both methods read `_applicationData.Value` and
 * `_resultData.Value`, build a `KagoDrawingTools` from them and use only the first row of results
 * (`EachRow[0]`), so `EachRow` must hold at least one row. The earth pressure method fills
 * `_earthPressurePoints` through `getEarthPressurePoints` before it indexes that list. It also
 * reads the class fields `_backSoilUpperPoints`, `qVisible` and `isBqDimensionTextUpper`. Fixed
 * drawing distances are divided by `ScreenScale`, and often by `PaperScreen`, to turn them into
 * model coordinates.
 */
using System;
using System.Linq;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Geometry;
using System.Drawing;
using Dorlevel.Applications.FutonKago.Calc;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
    public partial class FigureGenerator
	{
        /// <summary>
        /// Adds, in this order, the earth pressure action line, the ω and α angles, the P_V/P_H
        /// action point with its x and y dimensions, the Bq and Bq2 widths and the seismic z height
        /// to the given layer.
        /// </summary>
        public void AddEarthPressureDimensionLineLayer(IEnLayer layer)
		{
			var applicationData = _applicationData.Value;
			var resultData = _resultData.Value;
			KagoDrawingTools kagoDrawingTools = new KagoDrawingTools(applicationData, resultData);

			//土圧作用位置線

			//p作用位置線
			// 矢印つき引出し線
			if (applicationData.RetainingWall == RetainingWallType.Free && applicationData.ExistingBlockWidth > 0.0)
			{
				// Runs from the trial wedge point moved left by `ExistingBlockWidth` to the last
				// back border point; it is drawn only for a Free wall with a positive existing
				// block width.
				var line = new EnLine(kagoDrawingTools.GetTrialWedgePoint() - new Vector(applicationData.ExistingBlockWidth, 0.0), _applicationData.Value.BackBorderLine.Last(), DrawTools2.GetPen("土圧作用位置線ペン"));
				layer.Add(line);
			}
			// Must run before every `_earthPressurePoints` index below, because the ω angle, the α
			// angle and the α text position all read that list.
			getEarthPressurePoints();

			// The ω angle is drawn only when the governing earth pressure P is positive.
			if (resultData.EachRow[0].Doatsu.MaxDoatsu().P > 0.0)
			{
				// The apex is point 0 and the arc goes from the horizontal reference direction
				// (100, 0) to the second-to-last point, so the list needs at least two points; the
				// label font is two sizes above the configured angle font size.
				var angleMeasure = new EnAngleMeasure(_earthPressurePoints[0], new Vector(100.0, 0.0), _earthPressurePoints[_earthPressurePoints.Count - 2], 16.0, string.Format("ω={0:0.0}°", resultData.EachRow[0].Doatsu.MaxDoatsu().Omega), DrawTools2.Get<int>("角度寸法線フォントサイズ") + 2, DrawTools2.GetFont("寸法線フォント2"), DrawTools2.GetPen("角度寸法線ペン"), DrawTools2.GetBrush("寸法線ブラシ"))
				{
					TextPosition = 0.0,
					TextAlignment = StringAlignment.Near,
					TextLineAlignment = StringAlignment.Near,
					TextRotationAngle = new Angle(90.0, AngleUnit.Degree),
					DistanceOfText = 2.0
				};
				layer.Add(angleMeasure);
				// Short horizontal stub from the apex that marks the zero direction of ω, 45
				// drawing units long.
				var line = new EnLine(_earthPressurePoints[0], _earthPressurePoints[0] + new Vector(45.0 / ScreenScale / PaperScreen, 0.0), DrawTools2.GetPen("角度寸法線ペン"));
				layer.Add(line);
			}
			//α位置線（矢印でないほう）
			if (applicationData.SpecifyAlpha == false)
			{
				// Corner 2 of the block area is the apex of α in the standard case; with a
				// free placement the apex moves to the last back border point shifted right
				// by the existing block width.
				var p = getBlockAreaPoints()[2];
				if (applicationData.RetainingWall == RetainingWallType.Free)

				{
					p = _applicationData.Value.BackBorderLine.Last() + new Vector(applicationData.ExistingBlockWidth, 0.0);
				}
				// Vertical reference arm 40 drawing units below the apex, which is one side of the
				// α angle.
				var p2 = p - new Vector(0.0, 40.0 / ScreenScale / PaperScreen);
				var line = new EnLine(p, p2, DrawTools2.GetPen("角度寸法線ペン"));
				layer.Add(line);

				// Start and end points are swapped depending on whether point 0 lies left of point
				// 1, so the arc sweeps between the vertical arm and point 0 in the direction that
				// matches the lean. The label is empty because the α value is written as separate
				// text below.
				var angleMeasure = new EnAngleMeasure(p, _earthPressurePoints[0].X < _earthPressurePoints[1].X ? _earthPressurePoints[0] : p2, _earthPressurePoints[0].X < _earthPressurePoints[1].X ? p2 : _earthPressurePoints[0], 16.0, "", DrawTools2.Get<int>("角度寸法線フォントサイズ"), DrawTools2.GetFont("寸法線フォント2"), DrawTools2.GetPen("角度寸法線ペン"), DrawTools2.GetBrush("寸法線ブラシ"))
				{
					TextPosition = 0.0,
					TextAlignment = StringAlignment.Near,
					TextLineAlignment = StringAlignment.Near,
					TextRotationAngle = new Angle(90.0, AngleUnit.Degree),
					DistanceOfText = 4.0
				};
				layer.Add(angleMeasure);
				Vector p3;
				// With α at or below 1E-08 there is no angle to follow, so the text sits at a
				// fixed small offset right of and below the apex.
				if (resultData.EachRow[0].Alpha <= 1E-08)
				{
					p3 = new Vector(p.X + 4.0 / ScreenScale / PaperScreen, p.Y - 1.0 / ScreenScale / PaperScreen);
				}
				else
				{
					Vector vector;
					// Points that coincide with point 1 within 1E-08 are skipped to find a usable
					// second direction: point 2, else point 3, else point 4, so up to five points
					// may be read.
					if ((_earthPressurePoints[1] - _earthPressurePoints[2]).Magnitude < 1E-08)
					{
						vector = (_earthPressurePoints[2] - _earthPressurePoints[3]).Magnitude < 1E-08 ? _earthPressurePoints[4] - _earthPressurePoints[1] : _earthPressurePoints[3] - _earthPressurePoints[1];
					}
					else
					{
						vector = _earthPressurePoints[2] - _earthPressurePoints[1];
					}
					// Adding the two unit vectors gives the bisector at point 1, which is scaled
					// to 6 drawing units and applied at p; for example, directions (−1, 0) and (0,
					// 1) give (−6, 6) before the extra (4, 6) shift.
					var offset = (Vector.Normalize(_earthPressurePoints[0] - _earthPressurePoints[1]) + Vector.Normalize(vector)) * 6.0 / ScreenScale / PaperScreen;
					p3 = p + offset + new Vector(4.0, 6.0) / ScreenScale / PaperScreen;
				}
				// Anchored at p3 by its near/far corner and formatted with three decimals.
				var enFixedFontSizeText = new EnFixedFontSizeText(string.Format("α={0:0.000}°", resultData.EachRow[0].Doatsu.Alpha), p3, DrawTools2.GetFont("角度寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"))
				{
					Alignment = StringAlignment.Near,
					LineAlignment = StringAlignment.Far
				};
				layer.Add(enFixedFontSizeText);
			}

			// Origin of the x arm; the action point becomes (origin X + XArm, YArm), so YArm is an
			// absolute height and not an offset from the block.
			Vector blockBottomLeft = getBlockAreaPoints()[0];
			if (applicationData.RetainingWall == RetainingWallType.Free)
			{
				// With a free placement the x arm is measured from the block corner that
				// KagoDrawingTools gives, not from the plain block area.
				blockBottomLeft = kagoDrawingTools.GetBottomLeftOfBlock();
			}
			var xArmValue = resultData.EachRow[0].Doatsu.XArm;
			var yArmValue = resultData.EachRow[0].Doatsu.YArm;
			var pHorizontalLeftX = blockBottomLeft.X + xArmValue;
			var pHorizontalY = yArmValue;
			// Both marker lines start 2 units from the action point and end at 25 units, leaving a
			// gap around the point; the end points `P2` anchor the P labels.
			var vLine = new EnLine(new Vector(pHorizontalLeftX, pHorizontalY + 2.0 / ScreenScale / PaperScreen), new Vector(pHorizontalLeftX, pHorizontalY + 25.0 / ScreenScale / PaperScreen), DrawTools2.GetPen("pvラインペン"));
			layer.Add(vLine);
			var hLine = new EnLine(new Vector(pHorizontalLeftX + 2.0 / ScreenScale / PaperScreen, pHorizontalY), new Vector(pHorizontalLeftX + 25.0 / ScreenScale / PaperScreen, pHorizontalY), DrawTools2.GetPen("pvラインペン"));
			layer.Add(hLine);
			var enFixedFontSizeText2 = new EnFixedFontSizeText("P", vLine.P2, DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"))
			{
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Near
			};
			layer.Add(enFixedFontSizeText2);
			// The V label sits 10 units right of the P label as a subscript-like mark; the H label
			// below mirrors this.
			var enFixedFontSizeText3 = new EnFixedFontSizeText("Ⅴ", vLine.P2 + new Vector(10.0 / ScreenScale / PaperScreen, 1.0 / ScreenScale / PaperScreen), DrawTools2.GetFont("pvフォント2"), DrawTools2.GetBrush("pvブラシ"))
			{
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Near
			};
			layer.Add(enFixedFontSizeText3);
			var enFixedFontSizeText4 = new EnFixedFontSizeText("P", hLine.P2, DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"))
			{
				Alignment = StringAlignment.Near,
				LineAlignment = StringAlignment.Center
			};
			layer.Add(enFixedFontSizeText4);
			var enFixedFontSizeText5 = new EnFixedFontSizeText("H", hLine.P2 + new Vector(10.0 / ScreenScale / PaperScreen, -1.0 / ScreenScale / PaperScreen), DrawTools2.GetFont("pvフォント2"), DrawTools2.GetBrush("pvブラシ"))
			{
				Alignment = StringAlignment.Near,
				LineAlignment = StringAlignment.Center
			};
			layer.Add(enFixedFontSizeText5);
			kagoDrawingTools.GetBottomRightOfBlock();
			var trialWedgePoint = kagoDrawingTools.GetTrialWedgePoint();
			// Vertical dimension from ground level y = 0 up to the height of the horizontal P
			// label, placed 120 units right of the trial wedge point. Math.Round uses banker's
			// rounding, so YArm = 1.2345 prints "y=1234".
			var enVerticalDimensionLine = new EnVerticalDimensionLine(new Vector(trialWedgePoint.X + 120.0 / ScreenScale / PaperScreen, 0.0), enFixedFontSizeText4.Location + new Vector(14.0, 0.0) / ScreenScale / PaperScreen, trialWedgePoint.X + 120.0 / ScreenScale / PaperScreen, string.Format("y={0}", Math.Round(resultData.EachRow[0].Doatsu.YArm * 1000.0)), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
			{
				DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
				ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale,
				DistanceOfTextOnScreen = 2.0
			};
			layer.Add(enVerticalDimensionLine);
			// Horizontal dimension from the block corner to the action point's x at ground level,
			// drawn 60 units below; the label is XArm × 1000 rounded.
			var enHorizontalDimensionLine = new EnHorizontalDimensionLine(blockBottomLeft, new Vector(pHorizontalLeftX, 0.0), -60.0 / ScreenScale / PaperScreen, string.Format("x={0}", Math.Round(resultData.EachRow[0].Doatsu.XArm * 1000.0)), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
			{
				DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
				ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale
			};
			layer.Add(enHorizontalDimensionLine);
			// vector2 is computed but never read later in this method.
			var vector2 = _backSoilPoints[3] + new Vector(applicationData.L2, 0.0);
			// One shared height for the Bq and Bq2 dimensions, so both sit on the same row 60
			// units above back soil upper point 3.
			var y = _backSoilUpperPoints[3].Y + 60.0 / ScreenScale / PaperScreen;
			// These stay `Vector.Empty` unless Bq is drawn; the Bq2 branch tests `IsEmpty` to
			// decide whether to chain onto Bq.
			Vector vector3 = Vector.Empty;
			Vector vector4 = Vector.Empty;
			// Widths at or below 1E-05 are treated as zero and get no dimension.
			if (1E-05 < resultData.EachRow[0].Doatsu.MaxDoatsu().Bq)
			{
				// The prefix is Bq1 when earth pressure cutting is considered, otherwise Bq; the
				// value is multiplied by 1000 and printed with no decimals.
				var text = string.Format((applicationData.ConsidersEarthPressureCutting ? "Bq1={0:0}" : "Bq={0:0}"), new object[1]
				{
					resultData.EachRow[0].Doatsu.MaxDoatsu().Bq * 1000.0
				});
				// Shifts the start right so the width begins no further left than the block's top
				// right X (plus `ExistingBlockWidth` for Free), clamped at 0. For example, a top
				// right X of 3.0, upper point X 1.0 and L1 1.5 give val 0.5, so the start is 3.0.
				var val = (_applicationData.Value.RetainingWall != RetainingWallType.Free) ? Math.Max(kagoDrawingTools.GetTopRightOfBlock().X - (_backSoilUpperPoints[3].X + _applicationData.Value.L1), 0.0) : Math.Max(kagoDrawingTools.GetTopRightOfBlock().X + _applicationData.Value.ExistingBlockWidth - (_backSoilUpperPoints[3].X + _applicationData.Value.L1), 0.0);
				// Both end points are lifted 29 units when `qVisible` is set.
				vector3 = new Vector(_backSoilUpperPoints[3].X + val, _backSoilUpperPoints[3].Y) + new Vector(_applicationData.Value.L1, 0.0) + new Vector(0.0, (qVisible ? 29.0 / ScreenScale / PaperScreen : 0.0));
				vector4 = new Vector(_backSoilUpperPoints[3].X + val, _backSoilUpperPoints[3].Y) + new Vector(_applicationData.Value.L1 + _resultData.Value.EachRow[0].Doatsu.MaxDoatsu().Bq, 0.0) + new Vector(0.0, (qVisible ? 29.0 / ScreenScale / PaperScreen : 0.0));
				var enHorizontalDimensionLine2 = new EnHorizontalDimensionLine(vector3, vector4, y, text, DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
				{
					DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
					ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale,
					AutoFontSize = false
				};
				// Bq and Bq2 swap which label gets far alignment with a 2-unit text gap, so on the
				// shared row their texts fall on opposite sides.
				if (!isBqDimensionTextUpper)
				{
					enHorizontalDimensionLine2.TextLineAlignment = StringAlignment.Far;
					enHorizontalDimensionLine2.DistanceOfTextOnScreen = 2.0;
				}

				layer.Add(enHorizontalDimensionLine2);
			}
			if (1E-05 < resultData.EachRow[0].Doatsu.MaxDoatsu().Bq2)
			{
				Vector vector5 = Vector.Empty;
				Vector vector6 = Vector.Empty;
				// Same clamped shift as `val`, recomputed because the Bq branch may have been
				// skipped.
				var totalVar = (_applicationData.Value.RetainingWall != RetainingWallType.Free) ? Math.Max(kagoDrawingTools.GetTopRightOfBlock().X - (_backSoilUpperPoints[3].X + _applicationData.Value.L1), 0.0) : Math.Max(kagoDrawingTools.GetTopRightOfBlock().X + _applicationData.Value.ExistingBlockWidth - (_backSoilUpperPoints[3].X + _applicationData.Value.L1), 0.0);
				// If Bq was drawn, Bq2 starts at Bq's end so the two widths are chained; otherwise
				// it starts where Bq would have started.
				if (vector3.IsEmpty)
				{
					vector5 = _backSoilUpperPoints[3] + new Vector(_applicationData.Value.L1, 0.0) + new Vector(totalVar, (qVisible ? 29.0 / ScreenScale / PaperScreen : 0.0));
					vector6 = _backSoilUpperPoints[3] + new Vector(totalVar + _applicationData.Value.L1 + _resultData.Value.EachRow[0].Doatsu.MaxDoatsu().Bq2, 0.0) + new Vector(0.0, (qVisible ? 29.0 / ScreenScale / PaperScreen : 0.0));
				}
				else
				{
					vector5 = vector4;
					vector6 = vector5 + new Vector(resultData.EachRow[0].Doatsu.MaxDoatsu().Bq2, 0.0);
				}
				var text2 = string.Format("Bq2={0:0}", resultData.EachRow[0].Doatsu.MaxDoatsu().Bq2 * 1000.0);
				var enHorizontalDimensionLine3 = new EnHorizontalDimensionLine(vector5, vector6, y, text2, DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
				{
					DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
					ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale,
					AutoFontSize = false
				};
				if (isBqDimensionTextUpper)
				{
					enHorizontalDimensionLine3.TextLineAlignment = StringAlignment.Far;
					enHorizontalDimensionLine3.DistanceOfTextOnScreen = 2.0;
				}

				layer.Add(enHorizontalDimensionLine3);
			}
			// The z height is drawn only during an earthquake with seismic earth pressure
			// considered and a positive Z.
			if (_applicationData.Value.DuringEarthquake && _applicationData.Value.ConsiderEarthquakeDoatsu && resultData.EachRow[0].Doatsu.Z > 0.0)
			{
				var upperRightPoint = Calc.Geometry.GetUpperRightPoint(resultData.EachRow[0].Doatsu.MaxDoatsu().OnWaterPolygon);
				var z = resultData.EachRow[0].Doatsu.Z;
				// z is measured downward from the upper right corner of the governing pressure's
				// `OnWaterPolygon`.
				var p4 = new Vector(upperRightPoint.X, upperRightPoint.Y - z);
				var text3 = string.Format("z={0}", MathUtils.RoundOff(z * 1000.0, 0, 1E-08));
				// Both ends are 1 unit right of the polygon corner and the dimension line is 20
				// units right; the −18 text distance moves the label toward the other side.
				var enVerticalDimensionLine2 = new EnVerticalDimensionLine(new Vector(p4.X + 1.0 / ScreenScale / PaperScreen, p4.Y), new Vector(upperRightPoint.X + 1.0 / ScreenScale / PaperScreen, upperRightPoint.Y), upperRightPoint.X + 20.0 / ScreenScale / PaperScreen, text3, DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
				{
					DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
					ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale,
					AutoFontSize = false,
					DistanceOfTextOnScreen = -18.0
				};
				layer.Add(enVerticalDimensionLine2);
			}
		}

		/// <summary>
		/// Draws the D1 front fluid action line with its y1 height and, for some earth pressure and
		/// water shield settings, the D2 back line with its y2 height.
		/// </summary>
		public void AddFluidDimensionLineLayer2(IEnLayer layer)
		{
			var applicationData = _applicationData.Value;
			var resultData = _resultData.Value;
			var kagoDrawingTools = new KagoDrawingTools(_applicationData.Value, _resultData.Value);
			// The front side is measured from x = 0 unless a free placement moves the
			// block's left edge.
			double p = 0.0;
			// For a Free wall, the front lines are offset from the block's bottom left X instead
			// of 0.
			if (applicationData.RetainingWall == RetainingWallType.Free)
			{
				p = kagoDrawingTools.GetBottomLeftOfBlock().X;
			}
			double num = WaterLeftWidth / ScreenScale / PaperScreen;
			// Top of the front water range; the bottom is `dfHeight`.
			double frontWaterTop = _applicationData.Value.Hd + _applicationData.Value.Df;
			if (_applicationData.Value.KagoMethod == KagoMethodType.Manual)
			{
				// This row count is accumulated only when the method is Manual, and it is not used
				// later in the drawing.
				int num4 = 0;
				int num5 = (int)(frontWaterTop / _applicationData.Value.H) + 1;
				num5 = Math.Min(_applicationData.Value.RowN.Length, num5);
				for (int i = 0; i < num5; i++)
				{
					num4 += _applicationData.Value.RowN[i];
				}
			}
			// Df counts as the bottom of the water range only when it exceeds 1E-05; otherwise the
			// range starts at 0.
			double dfHeight = 0.0;
			if (_applicationData.Value.Df > 1E-05)
			{
				dfHeight = _applicationData.Value.Df;
			}
			// Stays 0 unless front water is considered. Without a water shield it equals the front
			// top; with a shield it is H2 only when back water is considered.
			double backWaterTop = 0.0;
			if (_applicationData.Value.ConsidersFrontWater)
			{
				if (!_applicationData.Value.ConsidersWaterShield)
				{
					backWaterTop = _applicationData.Value.Df + _applicationData.Value.Hd;
				}
				else if (_applicationData.Value.ConsidersBackWater)
				{
					backWaterTop = _applicationData.Value.H2;
				}
			}
			if (applicationData.ConsidersFruid == true)
			{
				// Both range ends lie left of the front edge by the margin; these offsets are
				// divided by `ScreenScale` only.
				var p2 = new Vector(p - FrontFruidLineMarginWidth2 / ScreenScale, dfHeight);
				var p3 = new Vector(p - FrontFruidLineMarginWidth2 / ScreenScale, frontWaterTop);
				var vector = p2 - new Vector(20.0 / ScreenScale, 0.0);
				var vector2 = p3 - new Vector(20.0 / ScreenScale, 0.0);
				// D1 is drawn at the midpoint of the depth range, so y1 is the mean of dfHeight and
				// frontWaterTop; for example Df = 0.5 and Hd = 2.0 give y1 = 1500.
				var vector3 = Vector.Middle(vector, vector2);
				var vector4 = vector3 - new Vector(20.0 / ScreenScale, 0.0);
				var line = new EnLine(vector3, vector4, DrawTools2.GetPen("作用位置線ペン"));
				layer.Add(line);
				var enFixedFontSizeText = new EnFixedFontSizeText("D1", vector4, DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"))
				{
					Alignment = StringAlignment.Far,
					LineAlignment = StringAlignment.Center
				};
				layer.Add(enFixedFontSizeText);
				var vector5 = vector4 - new Vector(16.0 / ScreenScale, 0.0);
				var vector6 = new Vector(vector4.X, 0.0);
				var enVerticalDimensionLine = new EnVerticalDimensionLine(vector6, vector5, vector6.X - 38.0 / ScreenScale, string.Format("y1={0}", vector4.Y * 1000.0), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
				{
					DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
					ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale
				};
				layer.Add(enVerticalDimensionLine);
				// D2 is drawn only when earth pressure is off and either there is no water shield,
				// or there is a shield and Df is below H2. With front water off, `backWaterTop` is
				// 0, so Df 0.5 puts D2 at 0.25 and labels it y2=250.
				if ((!applicationData.ConsidersEarthPressure && !applicationData.ConsidersWaterShield) || (applicationData.ConsidersEarthPressure == false && applicationData.ConsidersWaterShield == true && applicationData.Df < applicationData.H2))
				{
					//準備
					var p4 = new Vector(kagoDrawingTools.GetRightSideX() + BackFruidLineMarginWidth2 / ScreenScale, dfHeight);
					var p5 = new Vector(kagoDrawingTools.GetRightSideX() + BackFruidLineMarginWidth2 / ScreenScale, backWaterTop);
					var vector7 = p4 + new Vector(20.0 / ScreenScale, 0.0);
					var vector8 = p5 + new Vector(20.0 / ScreenScale, 0.0);
					var vector9 = Vector.Middle(vector7, vector8);
					var vector10 = vector9 + new Vector(20.0 / ScreenScale, 0.0);
					// 作用位置線（矢印付き）を描く
					var line2 = new EnLine(vector9, vector10, DrawTools2.GetPen("作用位置線ペン"));
					layer.Add(line2);
					// D2文字
					var enFixedFontSizeText2 = new EnFixedFontSizeText("D2", vector10 + new Vector(2.0 / ScreenScale, 0.0), DrawTools2.GetFont("pvフォント"), DrawTools2.GetBrush("pvブラシ"))
					{
						Alignment = StringAlignment.Near,
						LineAlignment = StringAlignment.Center
					};
					layer.Add(enFixedFontSizeText2);
					// 垂直の寸法線
					var vector11 = vector10 + new Vector(18.0 / ScreenScale, 0.0);
					var vector12 = new Vector(vector11.X, 0.0);
					// The dimension line is placed 32 units right of the ground point under the D2
					// label, and its value is the action height D2 × 1000.
					var enVerticalDimensionLine2 = new EnVerticalDimensionLine(vector12, vector11, vector12.X + 32.0 / ScreenScale, string.Format("y2={0}", vector10.Y * 1000.0), DrawTools2.GetFont("寸法線フォント"), DrawTools2.GetBrush("寸法線ブラシ"), DrawTools2.GetPen("寸法線矢印ペン"), DrawTools2.GetPen("寸法線ペン"))
					{
						DistanceOfAssistLine = DrawTools2.Get<double>("寸法線-補助線離れ") / ScreenScale,
						ExtensionLength = DrawTools2.Get<double>("寸法線-補助線延長") / ScreenScale
					};
					layer.Add(enVerticalDimensionLine2);
				}
			}
		}
	}
}
