/*
 * Prepares the design input and runs a staged stability calculation for a wall of stacked blocks.
 * Calc is the entry point and fixes the order. For Free walls it first lays out the blocks.
 * SetInputValue then derives row counts, widths, heights, the wall friction angle, the buoyant
 * unit weights and the per-block depth grid. SetPoints builds the reference polygons, LimitBc
 * raises Bc, and the load and check steps follow. Every step reads and mutates the same input and
 * result objects, so later steps depend on fields written by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Geometry;
using Dorlevel.Applications.FutonKago.Data;

namespace Dorlevel.Applications.FutonKago.Calc
{
	public partial class FutonKagoCalculator
	{
		#region ***** 入力値の初期化 *****
		/// <summary>入力値の初期化を行う</summary>
		/// <param name="values">設計計算データ</param>
		public void SetInputValue(FutonKagoApplicationData values)
		{
			// Manual builds the wall from per-row block counts, while Quadrangle treats it as a
			// single trapezoid whose widths are derived from B1, H1 and N1.
			switch (values.KagoMethod)
			{
				case KagoMethodType.Manual:
					switch (values.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// Index 0 is the bottom row and each row above holds one block fewer.
							// For example, N=3 and TopN=2 give RowN={4,3,2}.
							values.RowN = new int[values.N];
							for (int i = values.N - 1; i >= 0; i--)
							{
								values.RowN[i] = values.TopN + values.N - 1 - i;
							}
							// Each row steps in by half a block width over one row height. For
							// example, B=1 and H=0.5 give N1=1.00.
							values.N1 = (values.B / 2.0 / values.H).RoundOff(2);
							break;
						case RetainingWallType.Leaning:
						case RetainingWallType.Free:
							// For Leaning and Free, RowN comes from the input, and TopN is taken
							// from its last (top) entry.
							values.TopN = values.RowN.Last();
							break;
						default: break;
					}

					// Totals are recomputed from RowN: H1 is the total height, B1 is the top-row
					// width and B2 is the bottom-row width.
					values.N = values.RowN.Length;
					values.H1 = values.H * values.N;
					values.B1 = values.RowN[values.N - 1] * values.B;
					values.B2 = values.RowN[0] * values.B;
					if (values.RetainingWall == RetainingWallType.Free)
					{
						// Df is capped by H1 when top blocks are cut, otherwise by the last
						// back-border Y. Hd is then capped so that Df+Hd does not exceed that Y.
						values.Df = values.CutTopBlocks ? Math.Min(values.Df, values.H1) : Math.Min(values.Df, values.BackBorderLine.Last().Y);
						values.Hd = Math.Min(values.BackBorderLine.Last().Y - values.Df, values.Hd);
					}

					break;
				case KagoMethodType.Quadrangle:
					switch (values.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// The bottom is widened on both sides by H1*N1. For example, B1=1,
							// H1=2 and N1=0.5 give B2=3.
							values.B2 = (values.B1 + values.H1 * values.N1 * 2.0).RoundOff(DecimalPointRounding);
							break;
						case RetainingWallType.Leaning: values.B2 = values.B1; break;
						default: break;
					}

					values.N = 1;
					break;
				default: break;
			}

			if (values.ReferenceBook == ReferencesBookType.TMY)
			{
				values.GammaC = CalcGammaD(values);
			}

			// 壁面摩擦角を設定する
			bool earthquakeDoatsu = values.DuringEarthquake && values.ConsiderEarthquakeDoatsu;
			// Delta is Phi, or 2/3 of Phi normally and 1/2 of Phi when earthquake earth pressure
			// applies, rounded to one decimal. For example, Phi=30 gives 20.0 or 15.0. Other
			// methods keep the input Delta.
			if (values.DeltaMethod == DeltaType.Phi)
			{
				values.Delta = values.Phi;
			}
			else if (values.DeltaMethod == DeltaType.TwoThirdsOrHalfPhi && !earthquakeDoatsu)
			{
				values.Delta = (2.0 * values.Phi / 3.0).RoundOff(1);
			}
			else if (values.DeltaMethod == DeltaType.TwoThirdsOrHalfPhi && earthquakeDoatsu)
			{
				values.Delta = (values.Phi / 2.0).RoundOff(1);
			}

			// 浮力を考慮した単位体積重量を設定する
			switch (values.BuoyancyMethod)
			{
				case BuoyancyType.None:
					values.GammaCW = values.GammaC;
					values.GammaSW = values.GammaS;
					break;
				case BuoyancyType.Minus9:
					// 9.0 is subtracted from each unit weight and the result is floored at zero.
					// For example, GammaS=18 gives 9.
					values.GammaCW = Math.Max((values.GammaC - 9.0).RoundOff(DecimalPointRounding), 0d);
					values.GammaSW = Math.Max((values.GammaS - 9.0).RoundOff(DecimalPointRounding), 0d);
					break;
				default: break;
			}

			if (values.AddBottomBlock)
			{
				// The extra bottom block is kept only for the Donou reference on walls that are
				// neither Gravity nor Free.
				if (values.ReferenceBook != ReferencesBookType.Donou || values.RetainingWall == RetainingWallType.Gravity || values.RetainingWall == RetainingWallType.Free)
				{
					values.AddBottomBlock = false;
				}
			}

			// 奥行方向の有無を段数に合わせる
			int diff = values.RowN.Length - values.DepthExist.Count;
			// DepthExist holds one list per row, each block in a row holds DepthN flags, and
			// DepthEdgeCut holds one entry per row. Rows that are added start all true, and
			// surplus rows are dropped from the top end.
			if (diff > 0)
			{
				for (int i = values.DepthExist.Count; i < values.RowN.Length; i++)
				{
					var stair = new List<List<bool>>();
					values.DepthExist.Add(stair);
					for (int j = 0; j < values.RowN[i]; j++)
					{
						stair.Add(Enumerable.Repeat(true, values.DepthN).ToList());
					}
					values.DepthEdgeCut.Add(new DepthEdgeCutLength());
				}
			}
			else if (diff < 0)
			{
				values.DepthExist.RemoveRange(values.DepthExist.Count + diff, Math.Abs(diff));
				values.DepthEdgeCut.RemoveRange(values.DepthEdgeCut.Count + diff, Math.Abs(diff));
			}

			// 奥行方向の有無を各段の個数に合わせる
			for (int i = 0; i < values.RowN.Length; i++)
			{
				int count = values.RowN[i];
				var stair = values.DepthExist[i];
				// When AddBottomBlock is set, the bottom row carries one extra block entry.
				if (i == 0 && values.AddBottomBlock)
				{
					count++;
				}
				diff = count - stair.Count;
				if (diff > 0)
				{
					for (int j = stair.Count; j < count; j++)
					{
						stair.Add(Enumerable.Repeat(true, values.DepthN).ToList());
					}
				}
				else if (diff < 0)
				{
					stair.RemoveRange(stair.Count + diff, Math.Abs(diff));
				}
			}
			values.ResizeDepthExistDepth();
		}
		#endregion

		#region ***** 参照頂点を求める *****
		/// <summary>参照頂点を求める</summary>
		/// <param name="Values">設計計算データ</param>
		/// <param name="result">設計計算結果データ</param>
		public void SetPoints(FutonKagoApplicationData Values, FutonKagoApplicationResultData result)
		{
			// The outline vertices follow the front slope x=y*N1. With front water, the strip
			// below d1=Hd+Df is split into a second polygon.
			if (Values.KagoMethod == KagoMethodType.Quadrangle || Values.ReferenceBook == ReferencesBookType.TMY)
			{
				result.KagoPolygons = new List<Polygon>();
				double d1 = Values.ConsidersFrontWater ? Values.Hd + Values.Df : 0d;
				var pl1 = new Polygon();
				pl1.Add(new Vector(d1 * Values.N1, d1));
				pl1.Add(new Vector(Values.H1 * Values.N1, Values.H1));
				pl1.Add(new Vector(Values.H1 * Values.N1 + Values.B1, Values.H1));
				switch (Values.RetainingWall)
				{
					case RetainingWallType.Gravity:
						// A Gravity back face slopes back as x=B2-y*N1, while a Leaning back face
						// runs parallel to the front, offset by B2.
						pl1.Add(new Vector(Values.B2 - d1 * Values.N1, d1));
						break;
					case RetainingWallType.Leaning:
						pl1.Add(new Vector(d1 * Values.N1 + Values.B2, d1));
						break;
					default: break;
				}
				result.KagoPolygons.Add(pl1);
				if (Values.ConsidersFrontWater)
				{
					var pl2 = new Polygon();
					pl2.Add(new Vector(0d, 0d));
					pl2.Add(new Vector(d1 * Values.N1, d1));
					switch (Values.RetainingWall)
					{
						case RetainingWallType.Gravity:
							pl2.Add(new Vector(Values.B2 - d1 * Values.N1, d1));
							break;
						case RetainingWallType.Leaning:
							pl2.Add(new Vector(d1 * Values.N1 + Values.B2, d1));
							break;
						default: break;
					}
					pl2.Add(new Vector(Values.B2, 0d));
					result.KagoPolygons.Add(pl2);
				}
			}

			// 各ブロック群の参照点を求める
			if (Values.KagoMethod == KagoMethodType.Manual)
			{
				// Manual layouts get one rectangle per block, stored row by row. Row j is shifted
				// by N1*H*j. Vertices run bottom-left, top-left, top-right, bottom-right, and
				// LimitBc relies on index 3 being the bottom-right corner.
				result.KagoPlacementPolygons = new List<Polygon>();
				for (int j = 0; j < Values.N; j++)
				{
					for (int i = 0; i < Values.RowN[j]; i++)
					{
						var pl = new Polygon();
						pl.Add(new Vector(Values.N1 * Values.H * j + i * Values.B, j * Values.H));
						pl.Add(new Vector(Values.N1 * Values.H * j + i * Values.B, (j + 1) * Values.H));
						pl.Add(new Vector(Values.N1 * Values.H * j + (i + 1) * Values.B, (j + 1) * Values.H));
						pl.Add(new Vector(Values.N1 * Values.H * j + (i + 1) * Values.B, j * Values.H));
						result.KagoPlacementPolygons.Add(pl);
					}
				}
			}
		}
		#endregion

		#region ***** 自由設置の詳細設計 *****
		/// <summary>自由設置の詳細設計</summary>
		/// <param name="appData">設計計算データ</param>
		/// <param name="resultData">設計計算結果データ</param>
		public void CalcFreeBlocks(FutonKagoApplicationData appData, FutonKagoApplicationResultData resultData)
		{
			// Three placement passes run in sequence, each stored on appData, and the third
			// becomes the placement polygons.
			appData.FirstAutoPlacementBlocks = FreeBlocksMaker.MakePlacement1st(appData);
			appData.SecondAutoPlacementBlocks = FreeBlocksMaker.MakePlacement2nd(appData);
			appData.ThirdAutoPlacementBlocks = FreeBlocksMaker.AddBlocks(appData);

			resultData.KagoPlacementPolygons = appData.ThirdAutoPlacementBlocks;

			// RowN is rebuilt from the per-stair block counts so that SetInputValue, which runs
			// next, sees the free layout's rows.
			List<int> rowCounts = new List<int>();
			foreach (var stair in appData.BlocksPerStairs)
			{
				rowCounts.Add(stair.Count);
			}
			appData.RowN = rowCounts.ToArray();
		}
		#endregion

		#region ***** かご工奥行長の制限 *****
		/// <summary>かご工奥行長の制限</summary>
		/// <param name="values">設計計算データ</param>
		/// <param name="result">設計計算結果データ</param>
		public void LimitBc(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
		{
			// MinLengthBc starts at 0, so Bc can only grow.
			double MinLengthBc = 0d;
			switch (values.KagoMethod)
			{
				case KagoMethodType.Manual:
					switch (values.RetainingWall)
					{
						case RetainingWallType.Leaning:
							// Both indexes start at the last bottom-row block. topIndex then
							// advances by each row's count to reach that row's last block.
							int baseIndex = values.RowN[0] - 1;
							int topIndex = values.RowN[0] - 1;
							for (int i = 1; i < values.N; i++)
							{
								topIndex += values.RowN[i];
								var basePoint = result.KagoPlacementPolygons[baseIndex][3];
								var topPoint = result.KagoPlacementPolygons[topIndex][3];
								var intersection = GeoUtils.GetIntersection(
									new Vector(basePoint.X, 0d),
									new Vector(topPoint.X, topPoint.Y),
									new Vector(basePoint.X + values.Bc, 0d),
									new Vector(basePoint.X + values.Bc + values.N3, 1d));
								if (0d <= intersection.Y)
								{
									if (intersection.Y < topPoint.Y)
									{
										// This is the Bc at which the line x=base.X+Bc+N3*y passes
										// that block's bottom-right corner. For example, base.X=2,
										// top=(3,2) and N3=0.3 give 0.4.
										MinLengthBc = Math.Max(MinLengthBc, topPoint.X - basePoint.X - topPoint.Y * values.N3);
									}
								}
							}
							break;
						case RetainingWallType.Free:
							// The same test is applied to each back-border segment, with the
							// sloped line starting at x=Bc.
							for (int i = 1; i < values.BackBorderLine.Count; i++)
							{
								var intersection = GeoUtils.GetIntersection(values.BackBorderLine[i - 1], values.BackBorderLine[i],
									new Vector(values.Bc, 0d), new Vector(values.Bc + values.N3, 1d));
								if (0d <= intersection.Y && intersection.Y < values.BackBorderLine[i].Y)
								{
									MinLengthBc = Math.Max(MinLengthBc, (values.BackBorderLine[i].X).RoundOff(DecimalPointRounding) - (values.BackBorderLine[i].Y * values.N3).RoundOff(DecimalPointRounding));
								}
							}
							break;
						default: break;
					}
					break;
				case KagoMethodType.Quadrangle:
					// The test applies only when the front slope N1 exceeds the back slope N3. The
					// minimum is then H1*(N1-N3), each term rounded. For example, H1=2, N1=0.5 and
					// N3=0.3 give 0.4.
					if (values.RetainingWall == RetainingWallType.Leaning && values.N1 > values.N3)
					{
						var intersection = GeoUtils.GetIntersection(new Vector(0, 0), new Vector(values.N1, 1),
							new Vector(values.Bc, 0), new Vector(values.Bc + values.N3, 1));
						if (0d <= intersection.X && intersection.X < values.N1 * values.H1)
						{
							MinLengthBc = (values.H1 * values.N1).RoundOff(DecimalPointRounding) - (values.H1 * values.N3).RoundOff(DecimalPointRounding);
						}
					}
					break;
			}
			values.Bc = Math.Max(values.Bc, MinLengthBc);
		}
		#endregion

		#region ***** メインの計算 *****
		/// <summary>計算を行う</summary>
		/// <param name="inputValue">設計計算データ</param>
		public FutonKagoApplicationResultData Calc(FutonKagoApplicationData inputValue)
		{
			var result = new FutonKagoApplicationResultData();

			// SetInputValue reads the RowN that CalcFreeBlocks rebuilds. SetPoints is skipped for
			// Free walls because their placement polygons already exist.
			if(inputValue.RetainingWall == RetainingWallType.Free)
			{
				// SetInputValue()の前に記載しなければいけない！！
				CalcFreeBlocks(inputValue, result);
			}

			// 入力値の仕様チェック
			SetInputValue(inputValue);

			if (inputValue.RetainingWall != RetainingWallType.Free)
			{
				// 参照頂点を求める
				SetPoints(inputValue, result);
			}

			// 表（根籠工の姿図） の参照頂点を入力する
			GetCadMaterialTable(inputValue, result);

			// 奥行長を決定する
			LimitBc(inputValue, result);

			// 表（各段の詳細計算結果及び各段の安定計算の結果）の作成
			for (int i = 0; i < inputValue.N; i++)
			{
				// EachRow gets one entry per row, using the N fixed by SetInputValue, which is 1
				// for Quadrangle.
				result.EachRow.Add(new RowCalculationData());
			}

			// 擁壁の背面の算定
			CalcRetainingWallBack(inputValue, result);

			// 荷重の算定
			CalcWallLoad(inputValue, result);

			if (inputValue.ConsidersEarthPressure)
			{
				// 土圧に関する諸量
				CalcKusabi(inputValue, result);
			}

			if (inputValue.ConsidersWaterPressure)
			{
				// 水圧を算定する
				CalcWaterPressure(inputValue, result);
			}

			if (inputValue.ConsidersFruid)
			{
				// 流体力を算定する
				CalcFluidForce(inputValue, result);
			}

			// 各段の荷重をまとめる
			TotalLoad(inputValue, result);

			// ** 圧縮応力検討 **

			if (inputValue.CompressiveEvaluateMethod == ReferencesBookType.Donou || inputValue.CompressiveEvaluateMethod == ReferencesBookType.Rubblenet)
			{
				// The compressive check runs only for the Donou and Rubblenet methods.
				CalcCompressive(inputValue, result);
			}

			// 滑動に対する検討
			CalcSliding(inputValue, result);

			// 転倒に対する検討
			CalcOverturning(inputValue, result);

			// 支持力に対する検討
			CalcBearing(inputValue, result);

			// ** CMR式引抜摩擦力検討 **
			if (inputValue.CalculatesTractive)
			{
				CalcTractive(inputValue, result);
			}

			// HasCalculated is set only after every step has returned.
			result.HasCalculated = true;

			return result;
		}
		#endregion
	}
}
