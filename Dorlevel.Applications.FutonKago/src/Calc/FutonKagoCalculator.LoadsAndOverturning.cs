/*
 * Works out, for a wall of stacked baskets, the fluid force on each row, where each row's back
 * face runs and its angle Alpha, the summed forces and moments, and the compressive and
 * overturning checks. Manual mode works row by row for N rows, with row i's base at height i*H and
 * its coordinates taken relative to that base; Quadrangle mode treats the wall as one block and
 * writes only row 0. The methods pass data through result.EachRow. CalcFluidForce fills Fluid,
 * CalcRetainingWallBack fills the back points and Alpha, and TotalLoad combines Fluid with the
 * KagoWeight, Doatsu and WaterPressure data into Total, D and E. CalcCompressive and
 * CalcOverturning read those totals, so they must run after TotalLoad.
 */
using System;
using System.Linq;
using Dorlevel.Geometry;
using Dorlevel.Applications.FutonKago.Data;

namespace Dorlevel.Applications.FutonKago.Calc
{
	public partial class FutonKagoCalculator
	{
		/// <summary>
		/// Number of decimals used by the RoundOff calls here, except the 1-decimal rounding of
		/// Alpha when the earth-pressure angle range is set.
		/// </summary>
		private const int DecimalPointRounding = 3;
		/// <summary>
		/// Passed to every RoundOff call in this class together with the decimal count.
		/// </summary>
		private const double AbnormalLimit = 1E-08;

		/// <summary>
		/// Fills Fluid with a front force and a back force, each times its lever arm above the row
		/// base, and their sums. Other KagoMethod values leave Fluid unset.
		/// </summary>
		private void CalcFluidForce(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
		{
			switch (values.KagoMethod)
			{
				     // Each row sees only the part of the depth Hd + Df that lies above both its
				     // own base and Df.
				     case KagoMethodType.Manual:
							for (int i = 0; i < values.N; i++)
							{
								FluidType pres = new FluidType();
								// The higher of Df and the row's base height, e.g. Df = 0.5 and H
								// = 1 give 0.5 for row 0 and 2 for row 2.
								double hh = values.Df > i * values.H ? values.Df : i * values.H;
								double c = MathUtils.RoundOff(values.Hd + values.Df, DecimalPointRounding, AbnormalLimit);
								// Exposed depth on this row: with Hd = 2 and Df = 0.5, c = 2.5, so
								// row 0 gets 2.0 and row 2 gets 0.5. A row wholly above c is
								// clamped to 0 and gets no force.
								double d = MathUtils.RoundOff(c - hh, DecimalPointRounding, AbnormalLimit);
								if (d < 0)
									d = 0;

								// 前面
								pres.FrontForce = MathUtils.RoundOff(-0.5 * values.Rho * d * values.Cd * values.Vd1 * values.Vd1, DecimalPointRounding, AbnormalLimit);
								// The force acts at the middle of the exposed band, measured from
								// this row's base: row 0 above gives 2.5 − 1 − 0 = 1.5, and row 2
								// gives 2.5 − 0.25 − 2 = 0.25.
								pres.FrontYArm = MathUtils.RoundOff(c - 0.5 * d - i * values.H, DecimalPointRounding, AbnormalLimit);
								pres.FrontOverturningMoment = MathUtils.RoundOff(pres.FrontForce.Value * pres.FrontYArm.Value, DecimalPointRounding, AbnormalLimit);

								// 荷重に合計を加える
								pres.TotalForce = pres.FrontForce;
								pres.TotalOverturningMoment = pres.FrontOverturningMoment;

								// A back-face fluid force is added only when earth pressure is
								// off; with earth pressure on, the total is the front force alone.
								if (!values.ConsidersEarthPressure)
								{
									// With a water shield the back band tops out at H2 instead of
									// Hd + Df, so its depth and arm are taken from H2.
									double hz = values.ConsidersWaterShield ? values.H2 : MathUtils.RoundOff(values.Hd + values.Df, DecimalPointRounding, AbnormalLimit);
									// Without a shield the back depth equals the front depth d, so
									// only the speed Vd2 and the sign differ from the front.
									double z = values.ConsidersWaterShield ? MathUtils.RoundOff(values.H2 - hh, DecimalPointRounding, AbnormalLimit) : d;
									if (z < 0)
										z = 0;

									// 背面
									pres.BackForce = MathUtils.RoundOff(0.5 * values.Rho * z
										* values.Cd * values.Vd2 * values.Vd2, DecimalPointRounding, AbnormalLimit);
									// The arm is the middle of the back band, relative to the row
									// base, in the same way as the front arm.
									pres.BackYArm = MathUtils.RoundOff(hz - 0.5 * z - i * values.H, DecimalPointRounding, AbnormalLimit);
									pres.BackOverturningMoment = MathUtils.RoundOff(pres.BackForce.Value * pres.BackYArm.Value, DecimalPointRounding, AbnormalLimit);

									// 荷重に合計を加える
									pres.TotalForce = MathUtils.RoundOff(pres.TotalForce.Value + pres.BackForce.Value, DecimalPointRounding, AbnormalLimit);
									pres.TotalOverturningMoment = MathUtils.RoundOff(pres.TotalOverturningMoment.Value + pres.BackOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
								}

								// Each row gets its own copy, so rows never share one FluidType
								// instance.
								result.EachRow[i].Fluid = DeepCopyUtils.DeepCopy(pres);
							}
							break;
				// The whole block uses depth Hd and arms measured from the ground line, lifted by
				// Df.
				case KagoMethodType.Quadrangle:
							{
								FluidType pres = new FluidType();
								double c = MathUtils.RoundOff(values.Hd, DecimalPointRounding, AbnormalLimit);

								// 前面
								pres.FrontForce = MathUtils.RoundOff(-0.5 * values.Rho * c * values.Cd * values.Vd1 * values.Vd1, DecimalPointRounding, AbnormalLimit);
								// Middle of the depth Hd plus Df, e.g. Hd = 2 and Df = 0.5 give
								// 1.5.
								pres.FrontYArm = MathUtils.RoundOff(0.5 * c + values.Df, DecimalPointRounding, AbnormalLimit);
								pres.FrontOverturningMoment = MathUtils.RoundOff(pres.FrontForce.Value * pres.FrontYArm.Value, DecimalPointRounding, AbnormalLimit);

								// 荷重に合計を加える
								pres.TotalForce = pres.FrontForce;
								pres.TotalOverturningMoment = pres.FrontOverturningMoment;

								if (!values.ConsidersEarthPressure)
								{
									// The back face has the same depth as the front, so the back
									// arm equals the front arm.
									double z = c;

									// 背面
									pres.BackForce = MathUtils.RoundOff(0.5 * values.Rho * z
										* values.Cd * values.Vd2 * values.Vd2, DecimalPointRounding, AbnormalLimit);
									pres.BackYArm = MathUtils.RoundOff(0.5 * z + values.Df, DecimalPointRounding, AbnormalLimit);
									pres.BackOverturningMoment = MathUtils.RoundOff(pres.BackForce.Value * pres.BackYArm.Value, DecimalPointRounding, AbnormalLimit);

									// 荷重に合計を加える
									pres.TotalForce = MathUtils.RoundOff(pres.TotalForce.Value + pres.BackForce.Value, DecimalPointRounding, AbnormalLimit);
									pres.TotalOverturningMoment = MathUtils.RoundOff(pres.TotalOverturningMoment.Value + pres.BackOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
								}

								// Only row 0 is written in this mode; TotalLoad reads Fluid for
								// every row up to N.
								result.EachRow[0].Fluid = DeepCopyUtils.DeepCopy(pres);
							}
							break;
			}
		}

		/// <summary>
		/// Finds each row's back-face top and bottom points and its Alpha. It then clamps DoatsuRow
		/// and sets or trims OmegaStart and OmegaEnd on the input values, from the Alpha of one row
		/// and from Phi.
		/// </summary>
		public void CalcRetainingWallBack(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
		{
			switch (values.KagoMethod)
			{
				case KagoMethodType.Manual:
							// Rows run in ascending order; the branch for the row with index N − 1
							// reads row 0's results, so row 0 must be done first.
							for (int i = 0; i < values.N; i++)
							{
								Vector bTop = new Vector();　//天端の点
								switch (values.RetainingWall)
								{
									case RetainingWallType.Leaning: //背面勾配つける
										// The top point of the whole wall, seen from row i's base:
										// height (N − i)*H, shifted back by N1 per unit of height
										// plus B1.
										bTop = new Vector((values.N - i) * (values.H * values.N1) + values.B1, (values.N - i) * values.H);
										break;

									case RetainingWallType.Gravity:
										// Same height as Leaning, but the horizontal offset uses
										// one step fewer, (N − 1 − i) rows.
										bTop = new Vector((values.N - 1 - i) * (values.H * values.N1) + values.B1, (values.N - i) * values.H);
										break;

									case RetainingWallType.Free:
										{
											// Polygon index of row i's first basket: the RowN
											// counts of rows 0 to i − 1 added up. Its first vertex
											// is the x origin for this row.
											int srow = 0;
											for (int j = 0; j < i; j++)
												srow += values.RowN[j];
											
											//天端の点
											bTop = new Vector(values.BackBorderLine.Last().X - result.KagoPlacementPolygons[srow][0].X, values.BackBorderLine.Last().Y - i * values.H);
										}
										break;
								}
								// Stored as a new Vector, so later changes to bTop do not reach
								// the result.
								result.EachRow[i].TopRetainingWallBackPoints = new Vector(bTop.X, bTop.Y);

								Vector dBottom = new Vector(); //下端の点
								// Leaning and Gravity build the bottom point from the layout
								// values; Free takes it from the entered back border line.
								if (values.RetainingWall != RetainingWallType.Free)
								{
									// The last row is built from row 0's back line, so row 0 must
									// already be filled. The ascending loop guarantees this. A
									// one-row wall has only row 0, which takes the else branch.
									if (i == values.N - 1 && i > 0)//段数が最下段の時
									{
										//値の値取得用で入れているだけ、背面勾配が水平ならZeroにしておいてもよい。
										if (values.RetainingWall == RetainingWallType.Leaning)
										{
											// Row N − 1 reuses row 0's angle instead of computing
											// its own.
											result.EachRow[i].Alpha = result.EachRow[0].Alpha;//最下段と0段目は同じになる
											// Finds where row 0's back line crosses the height of
											// this row's base, in row 0's coordinates.
											Vector rowBaseCross = GeoUtils.GetIntersection(result.EachRow[0].TopRetainingWallBackPoints,
												result.EachRow[0].BottomRetainingWallBackPoints,
												new Vector(0, i * values.H),
												new Vector(1, i * values.H));

											// Moves the crossing into this row's own coordinates:
											// down by its base height and back by the batter over
											// that height, i*N1*H.
											result.EachRow[i].BottomRetainingWallBackPoints = rowBaseCross - new Vector(i * values.N1 * values.H, i * values.H);
										}
										else
										{
											//最下段はZeroにしておいても大丈
											result.EachRow[i].Alpha = 0;
											Vector interRowCross = GeoUtils.GetIntersection(result.EachRow[0].TopRetainingWallBackPoints,
												result.EachRow[0].BottomRetainingWallBackPoints,
												new Vector(0, i * values.H),
												new Vector(1, i * values.H));
											// A vertical back face: the bottom sits straight below
											// the top at y = 0.
											result.EachRow[i].BottomRetainingWallBackPoints = new Vector(result.EachRow[i].TopRetainingWallBackPoints.X, 0);
										}
									}
									else
									{
										// This is the back corner of the row. For Leaning it is
										// raised by H and pushed out by N1*H to lie on the batter,
										// unless the row is the top one (a one-row wall), whose top
										// is already there. The line from the top through it is
										// then extended to y = 0.
										if (values.RetainingWall == RetainingWallType.Leaning && i < values.N - 1)
											dBottom.Set(values.RowN[i] * values.B + values.N1 * values.H, values.H);
										else
											dBottom.Set(values.RowN[i] * values.B, 0);

										// Example for Leaning with N = 3, H = 1, N1 = 0.5, B1 = 1,
										// RowN[0] = 3, B = 1, row 0: bTop = (2.5, 3) and dBottom =
										// (3.5, 1), so the line meets y = 0 at (4, 0). For Gravity
										// the corner already has y = 0, so cr1 is the corner
										// itself.
										Vector cr1 = GeoUtils.GetIntersection(bTop,
											dBottom,
											new Vector(0, 0),
											new Vector(1, 0));
										result.EachRow[i].BottomRetainingWallBackPoints = new Vector(
											MathUtils.RoundOff(cr1.X, DecimalPointRounding, AbnormalLimit),
											MathUtils.RoundOff(cr1.Y, DecimalPointRounding, AbnormalLimit));

										// Alpha is the direction from the bottom point to the top
										// point in degrees, less a quarter turn.
										result.EachRow[i].Alpha = MathUtils.RoundOff(MathUtils.ToDegrees((bTop - cr1).Angle - Math.PI / 2),
											DecimalPointRounding, AbnormalLimit);
									}
								}
								else //背面境界線が入力された場合
								{
									// Stays at its default when no sloped border segment
									// qualifies.
									Vector cross = new Vector();
									int srow = 0;
									for (int k = 0; k < i; k++)
										srow += values.RowN[k];

									// Looks at every sloped segment whose start is at or below
									// this row's base height. A later qualifying segment replaces
									// the crossing of an earlier one, so the last one wins.
									for (int j = 0; j < values.BackBorderLine.Count() - 1; j++)
									{
										if (values.BackBorderLine[j].Y != values.BackBorderLine[j + 1].Y)
										{
											var y = i * values.H;
											if (y >= values.BackBorderLine[j].Y)
												cross = GeoUtils.GetIntersection(new Vector(0, i * values.H),
													new Vector(1, i * values.H),
													values.BackBorderLine[j],
													values.BackBorderLine[j + 1]);
										}
									}

									// The crossing is moved into row coordinates, using the first
									// vertex of the row's first basket as x origin and 0 as
									// height.
									dBottom = new Vector(cross.X - result.KagoPlacementPolygons[srow][0].X, 0);
									result.EachRow[i].BottomRetainingWallBackPoints = new Vector(
										MathUtils.RoundOff(dBottom.X, DecimalPointRounding, AbnormalLimit),
										MathUtils.RoundOff(dBottom.Y, DecimalPointRounding, AbnormalLimit));

									// Alphaを計算し、値をセット
									result.EachRow[i].Alpha = MathUtils.RoundOff(MathUtils.ToDegrees((new Vector(values.BackBorderLine.Last().X - result.KagoPlacementPolygons[srow][0].X, values.BackBorderLine.Last().Y - i * values.H) - dBottom).Angle - Math.PI / 2),
										DecimalPointRounding, AbnormalLimit);

								}
							}
							break;
				case KagoMethodType.Quadrangle:
							{
								// Top of the block: height H1, set back by H1*N1 plus B1.
								Vector bTop = new Vector(values.H1 * values.N1 + values.B1, values.H1);　//天端の点
								result.EachRow[0].TopRetainingWallBackPoints = new Vector(
									MathUtils.RoundOff(bTop.X, DecimalPointRounding, AbnormalLimit),
									MathUtils.RoundOff(bTop.Y, DecimalPointRounding, AbnormalLimit));
								// The bottom point is the back end of the base width B2.
								result.EachRow[0].BottomRetainingWallBackPoints = new Vector(values.B2, 0);
								// Example with N1 = 0.5: Leaning gives −90 + atan(2) = −26.565°,
								// and other wall types give atan(0.5) = 26.565°.
								var a = values.RetainingWall == RetainingWallType.Leaning ?
									(-90) + MathUtils.ToDegrees(Math.Atan(values.H1 / (values.H1 * values.N1))) :
									MathUtils.ToDegrees(Math.Atan(values.H1 * values.N1 / values.H1));
								result.EachRow[0].Alpha = MathUtils.RoundOff(a, DecimalPointRounding, AbnormalLimit);
							}
							break;
			}

			// どうあつの計算は、背面書きのalpha値を使用するため、ここで求める
			values.DoatsuRow = Math.Min(values.DoatsuRow, values.N); // どうあつの段数はrow段数以上は行わないようにする
			// 90° plus the chosen row's Alpha, rounded to one decimal and capped at 90, e.g. Alpha
			// −26.565 gives 63.4 and Alpha 10 gives 90. The chosen row is row 0, or row DoatsuRow
			// − 1 when that row is specified.
			var avalue = (!values.SpecifyDoatsuRow) ? Math.Min(90, 90 + MathUtils.RoundOff(result.EachRow[0].Alpha, 1, AbnormalLimit)) : Math.Min(90, 90 + MathUtils.RoundOff(result.EachRow[values.DoatsuRow - 1].Alpha, 1, AbnormalLimit));

			// A user range is kept, but its end is pulled down to avalue (never below Phi), and
			// its start is pulled down to that end.
			if (values.SpecifyOmega)
			{
				// どうあつ角度が背面書き角度がphi以下の場合,max値を変更
				if (values.OmegaEnd > avalue)  //1段目背面書き角度が
					values.OmegaEnd = Math.Max(values.Phi, avalue);

				if (values.OmegaStart > values.OmegaEnd)
				{
					values.OmegaStart = values.OmegaEnd;
				}
			}
			else
			{
				// Without a user range, the range runs from Phi to the larger of Phi and avalue,
				// e.g. Phi 30 and avalue 63.4 give 30 to 63.4.
				values.OmegaEnd = Math.Max(values.Phi, avalue);
				values.OmegaStart = values.Phi;
			}
		}


		/// <summary>
		/// Adds up, for each row, the basket weight terms and, when switched on, the
		/// earth-pressure, water and fluid terms into one TotalLoadData. It then finds D and E from
		/// the totals. It needs KagoWeight, Doatsu, WaterPressure and Fluid already set on every
		/// row it reads.
		/// </summary>
		private void TotalLoad(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
		{
			for (int i = 0; i < values.N; i++)
			{
				TotalLoadData load = new TotalLoadData();

				// 荷重自重関係のデータの計算
				var rowdata = result.EachRow[i];
				// Vertical total of the basket weight items; the resisting moment uses three
				// moment items, with the bank and vertical-load moment combined into one.
				load.KagoVerticalForce = MathUtils.RoundOff(rowdata.KagoWeight.InWaterForce + rowdata.KagoWeight.OnWaterForce + rowdata.KagoWeight.BankForce + rowdata.KagoWeight.VerticalLoadForce, DecimalPointRounding, AbnormalLimit);
				load.KagoResistingMoment = MathUtils.RoundOff(rowdata.KagoWeight.InWaterMoment + rowdata.KagoWeight.OnWaterMoment + rowdata.KagoWeight.BankVLoadResistingMoment, DecimalPointRounding, AbnormalLimit);
				// Lever arm of the basket weight, the moment divided by the force; a zero vertical
				// force is not guarded here.
				load.KagoXArm = MathUtils.RoundOff(load.KagoResistingMoment / load.KagoVerticalForce, DecimalPointRounding, AbnormalLimit); //カゴ荷重からの荷重y点取得
				load.TotalVerticalForce = load.KagoVerticalForce;
				load.TotalResistingMoment = load.KagoResistingMoment;

				load.KagoHorizontalForce = MathUtils.RoundOff(rowdata.KagoWeight.OnWaterHorizontalForce
					+ rowdata.KagoWeight.InWaterHorizontalForce
					+ rowdata.KagoWeight.BankVLoadHorizontalForce,
					DecimalPointRounding, AbnormalLimit);
				load.KagoOverturningMoment = MathUtils.RoundOff(rowdata.KagoWeight.InWaterOverturningMoment + rowdata.KagoWeight.OnWaterOverturningMoment + rowdata.KagoWeight.BankVLoadOverturningMoment,
					DecimalPointRounding, AbnormalLimit);

				// Adds to whatever value a new TotalLoadData starts with.
				load.TotalHorizontalForce = MathUtils.RoundOff(load.TotalHorizontalForce + load.KagoHorizontalForce, DecimalPointRounding, AbnormalLimit);
				load.TotalOverturningMoment = MathUtils.RoundOff(load.TotalOverturningMoment + load.KagoOverturningMoment, DecimalPointRounding, AbnormalLimit);

				// 土圧関係の計算
				{  //土圧関係のデータ読み込み
					if (values.ConsidersEarthPressure)
					{
						// Earth-pressure forces come from the MaxDoatsu() entry, and the moments
						// are each force times the row's stored arm.
						load.SoilVerticalForce = MathUtils.RoundOff(result.EachRow[i].Doatsu.MaxDoatsu().Pv, DecimalPointRounding, AbnormalLimit);
						load.SoilHorizontalForce = MathUtils.RoundOff(result.EachRow[i].Doatsu.MaxDoatsu().Ph, DecimalPointRounding, AbnormalLimit);
						load.SoilXArm = MathUtils.RoundOff(result.EachRow[i].Doatsu.XArm, DecimalPointRounding, AbnormalLimit);
						load.SoilYArm = MathUtils.RoundOff(result.EachRow[i].Doatsu.YArm, DecimalPointRounding, AbnormalLimit);
						load.SoilResistingMoment = MathUtils.RoundOff(load.SoilVerticalForce * load.SoilXArm, DecimalPointRounding, AbnormalLimit);
						load.SoilOverturningMoment = MathUtils.RoundOff(load.SoilHorizontalForce * load.SoilYArm, DecimalPointRounding, AbnormalLimit);

						load.TotalVerticalForce = MathUtils.RoundOff(load.TotalVerticalForce + load.SoilVerticalForce, DecimalPointRounding, AbnormalLimit);
						load.TotalResistingMoment = MathUtils.RoundOff(load.TotalResistingMoment + load.SoilResistingMoment, DecimalPointRounding, AbnormalLimit);
						load.TotalHorizontalForce = MathUtils.RoundOff(load.TotalHorizontalForce + load.SoilHorizontalForce, DecimalPointRounding, AbnormalLimit);
						load.TotalOverturningMoment = MathUtils.RoundOff(load.TotalOverturningMoment + load.SoilOverturningMoment, DecimalPointRounding, AbnormalLimit);

					}
				}

				// 水圧関係の計算
				{
					if (values.ConsidersWaterPressure)
					{
						// Vertical and horizontal water terms are added separately, each only when
						// its force has a value. Its moment is then read with .Value.
						if (result.EachRow[i].WaterPressure.TotalVerticalForce.HasValue)
						{
							load.WaterVerticalForce = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalVerticalForce.Value, DecimalPointRounding, AbnormalLimit);
							load.WaterResistingMoment = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalResistingMoment.Value, DecimalPointRounding, AbnormalLimit);
							load.TotalVerticalForce = MathUtils.RoundOff(load.TotalVerticalForce + load.WaterVerticalForce.Value, DecimalPointRounding, AbnormalLimit);
							load.TotalResistingMoment = MathUtils.RoundOff(load.TotalResistingMoment + load.WaterResistingMoment.Value, DecimalPointRounding, AbnormalLimit);
						}
						if (result.EachRow[i].WaterPressure.TotalHorizontalForce.HasValue)
						{
							load.WaterHorizontalForce = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalHorizontalForce.Value, DecimalPointRounding, AbnormalLimit);
							load.WaterOverturningMoment = MathUtils.RoundOff(result.EachRow[i].WaterPressure.TotalOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
							load.TotalHorizontalForce = MathUtils.RoundOff(load.TotalHorizontalForce + load.WaterHorizontalForce.Value, DecimalPointRounding, AbnormalLimit);
							load.TotalOverturningMoment = MathUtils.RoundOff(load.TotalOverturningMoment + load.WaterOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);

						}
					}
				}

				// 流体力の計算
				{
					if (values.ConsidersFruid)
					{
						// Fluid adds only horizontal force and overturning moment; it has no
						// vertical part.
						load.FluidHorizontalForce = MathUtils.RoundOff(result.EachRow[i].Fluid.TotalForce.Value, DecimalPointRounding, AbnormalLimit);
						load.FluidOverturningMoment = MathUtils.RoundOff(result.EachRow[i].Fluid.TotalOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
						load.TotalHorizontalForce = MathUtils.RoundOff(load.TotalHorizontalForce + load.FluidHorizontalForce.Value, DecimalPointRounding, AbnormalLimit);
						load.TotalOverturningMoment = MathUtils.RoundOff(load.TotalOverturningMoment + load.FluidOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
					}
				}
				// 合計の計算

				result.EachRow[i].Total = DeepCopyUtils.DeepCopy(load);

				// D is the net moment divided by the vertical total, e.g. resisting 30,
				// overturning 10 and vertical 20 give D = 1.
				result.EachRow[i].D = MathUtils.RoundOff((result.EachRow[i].Total.TotalResistingMoment - result.EachRow[i].Total.TotalOverturningMoment) / result.EachRow[i].Total.TotalVerticalForce, DecimalPointRounding, AbnormalLimit);
				// E is half the base width less D. The width is B2 for Quadrangle and RowN[i]*B
				// otherwise, e.g. width 3 and D = 1 give E = 0.5.
				result.EachRow[i].E = (values.KagoMethod == KagoMethodType.Quadrangle) ?
					MathUtils.RoundOff(values.B2 / 2 - result.EachRow[i].D, DecimalPointRounding, AbnormalLimit) :
					MathUtils.RoundOff((values.RowN[i] * values.B) / 2 - result.EachRow[i].D, DecimalPointRounding, AbnormalLimit);
			}

		}


		/// <summary>
		/// Compares the allowed pressure Po with the bearing pressure Pm. Methods other than the
		/// two listed keep the current Pm and require a factor of 0.
		/// </summary>
		private void CalcCompressive(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
		{
			double requiredFs = 0;//圧なしやsafetyfactorが入る予定
			switch (values.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Donou:
					// Uses row 1's total load over row 1's width. Under two rows Pm is 0, which
					// makes Fs infinite and the check pass.
					result.Compressive.Pm = result.EachRow.Count >= 2 ? MathUtils.RoundOff(result.EachRow[1].Total.TotalVerticalForce / (values.RowN[1] * values.B), DecimalPointRounding, AbnormalLimit) : 0;
					requiredFs = values.CompressiveSafetyFactor;
					break;
				case ReferencesBookType.Rubblenet:
					// Uses row 0's total load over the block width B2.
					result.Compressive.Pm = MathUtils.RoundOff(result.EachRow[0].Total.TotalVerticalForce / values.B2, DecimalPointRounding, AbnormalLimit);
					requiredFs = values.CompressiveSafetyFactor;
					break;
			}

			// Floored at steps of 0.001, e.g. Po = 100 and Pm = 30 give 3.333.
			result.Compressive.Fs = (result.Compressive.Pm == 0) ? double.PositiveInfinity : MathUtils.Floor(values.Po / result.Compressive.Pm, 0.001);
			// A negative Pm gives a negative Fs, which fails any positive required factor.
			result.Compressive.Safe = result.Compressive.Fs >= requiredFs;
		}


		/// <summary>
		/// Fills each row's base width B and runs the overturning check of the chosen method.
		/// Methods not listed set only B.
		/// </summary>
		private void CalcOverturning(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
		{
			// Quadrangle checks row 0 alone, since only that row holds totals from this block
			// calculation.
			int max = (values.KagoMethod == KagoMethodType.Manual) ? values.N : 1;
			for (int i = 0; i < max; i++)
			{
				if (values.KagoMethod == KagoMethodType.Manual)
					result.EachRow[i].B = MathUtils.RoundOff(values.B * values.RowN[i], DecimalPointRounding, AbnormalLimit);
				else
					result.EachRow[0].B = MathUtils.RoundOff(values.B2, DecimalPointRounding, AbnormalLimit);
			}

			switch (values.OverturningEvaluateMethod)
			{
				case ReferencesBookType.Donou:
					for (int i = 0; i < max; i++)
					{
						// The eccentricity is taken as an absolute value only for a Leaning wall
						// without earth pressure; otherwise a negative E always meets the limit.
						result.EachRow[i].Overturning.DorE = (values.RetainingWall == RetainingWallType.Leaning && !values.ConsidersEarthPressure) ? Math.Abs(result.EachRow[i].E) : result.EachRow[i].E;
						result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / values.DOrETolerance;
						result.EachRow[i].Overturning.SafeDorE = (result.EachRow[i].Overturning.DorE <= result.EachRow[i].Overturning.ToleranceDorE);
						result.EachRow[i].Overturning.Safe = result.EachRow[i].Overturning.SafeDorE;
					}

					break;
				case ReferencesBookType.Jakago:
					for (int i = 0; i < max; i++)
					{
						// 転倒の計算式を変更（これは設計法一東京都型　国土交通省東京国道業務管事務所　蛇篭護岸設計基準P.9に書いてあるように変更）
						double toM = Math.Abs(result.EachRow[i].Total.TotalOverturningMoment);
						if (toM != 0)
						{
							// Resisting over overturning moment, floored to 0.001, e.g. 30 / 10 =
							// 3.0.
							result.EachRow[i].Overturning.Fs = MathUtils.Floor(result.EachRow[i].Total.TotalResistingMoment / toM, 0.001);
						}
						else
						{
							// With no overturning moment, Fs is infinite, with its sign taken from
							// the resisting moment.
							result.EachRow[i].Overturning.Fs = (result.EachRow[i].Total.TotalResistingMoment >= 0) ? double.PositiveInfinity : double.NegativeInfinity;
						}
						result.EachRow[i].Overturning.SafeFs = result.EachRow[i].Overturning.Fs >= values.OverturningSafetyFactor;

						// Unlike Donou, the absolute value here depends only on the wall being
						// Leaning.
						result.EachRow[i].Overturning.DorE = (values.RetainingWall == RetainingWallType.Leaning) ? Math.Abs(result.EachRow[i].E) : result.EachRow[i].E;
						result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / values.DOrETolerance;

						result.EachRow[i].Overturning.SafeDorE = (result.EachRow[i].Overturning.DorE <= result.EachRow[i].Overturning.ToleranceDorE);

						result.EachRow[i].Overturning.Safe = result.EachRow[i].Overturning.SafeFs && result.EachRow[i].Overturning.SafeDorE;
					}
					break;

				case ReferencesBookType.TMY:
					for (int i = 0; i < max; i++)
					{
						double toM = Math.Abs(result.EachRow[i].Total.TotalOverturningMoment);
						if (toM != 0)
						{
							result.EachRow[i].Overturning.Fs = MathUtils.Floor(result.EachRow[i].Total.TotalResistingMoment / toM, 0.001);
						}
						else
						{
							result.EachRow[i].Overturning.Fs = (result.EachRow[i].Total.TotalResistingMoment >= 0) ? double.PositiveInfinity : double.NegativeInfinity;
						}
						result.EachRow[i].Overturning.SafeFs = result.EachRow[i].Overturning.Fs >= values.OverturningSafetyFactor;

						// Here the resultant distance D is checked as a lower bound instead of E
						// as an upper bound.
						result.EachRow[i].Overturning.DorE = result.EachRow[i].D;
						result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / values.DOrETolerance;
						// D must exceed B / DOrETolerance, or only equal it during an earthquake,
						// e.g. B = 3 and tolerance 3 give a limit of 1, and D = 1 passes only
						// during an earthquake.
						result.EachRow[i].Overturning.SafeDorE = values.DuringEarthquake ? result.EachRow[i].Overturning.DorE >= result.EachRow[i].Overturning.ToleranceDorE : result.EachRow[i].Overturning.DorE > result.EachRow[i].Overturning.ToleranceDorE;
						result.EachRow[i].Overturning.Safe = (result.EachRow[i].Overturning.SafeFs && result.EachRow[i].Overturning.SafeDorE);
					}
					break;

				case ReferencesBookType.Rubblenet:
					for (int i = 0; i < max; i++)
					{
						result.EachRow[i].Overturning.DorE = (values.RetainingWall == RetainingWallType.Leaning) && !values.ConsidersEarthPressure ? Math.Abs(result.EachRow[i].E) : result.EachRow[i].E;
						result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / values.DOrETolerance;
						result.EachRow[i].Overturning.SafeDorE = (result.EachRow[i].Overturning.DorE <= result.EachRow[i].Overturning.ToleranceDorE);
						result.EachRow[i].Overturning.Safe = result.EachRow[i].Overturning.SafeDorE;
					}
					break;

				case ReferencesBookType.Dourodokou:
					for (int i = 0; i < max; i++)
					{
						// The sign of Alpha picks the check: Alpha of 0 or more uses |E| against
						// the limit like Donou, and a negative Alpha uses D as a lower bound like
						// TMY.
						if (result.EachRow[i].Alpha >= 0)
						{
							result.EachRow[i].Overturning.DorE = Math.Abs(result.EachRow[i].E);
							result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / values.DOrETolerance;
							result.EachRow[i].Overturning.SafeDorE = (result.EachRow[i].Overturning.DorE <= result.EachRow[i].Overturning.ToleranceDorE);
						}
						else
						{
							result.EachRow[i].Overturning.DorE = result.EachRow[i].D;
							result.EachRow[i].Overturning.ToleranceDorE = result.EachRow[i].B / values.DOrETolerance;
							result.EachRow[i].Overturning.SafeDorE = values.DuringEarthquake ? result.EachRow[i].Overturning.DorE >= result.EachRow[i].Overturning.ToleranceDorE : result.EachRow[i].Overturning.DorE > result.EachRow[i].Overturning.ToleranceDorE;
						}
						result.EachRow[i].Overturning.Safe = result.EachRow[i].Overturning.SafeDorE;
					}
					break;

			}
		}
	}
}
