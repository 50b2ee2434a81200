/*
 * Runs the stability checks for sliding, bearing and tractive force, and works out quantities:
 * block counts, contained volumes and sheet sizes. The three Calc methods read the load totals,
 * eccentricity and placed-block polygons already stored in the result object and write their
 * safety factors and Safe flags back into it. The quantity methods fill caller-supplied lists, and
 * calcQuantity builds on perContent, getSheetSize and countWaterSheet. Results are rounded up
 * (Ceiling) or down (Floor) at a 1e-3 step, or passed through MathUtils.RoundOff.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Applications.FutonKago.Calc
{
    public partial class FutonKagoCalculator
    {
        /// <summary>
        /// すべりを照査します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <param name="result">定形計算アプリケーションの計算結果</param>
        private void CalcSliding(Data.FutonKagoApplicationData values, Data.FutonKagoApplicationResultData result)
        {
            // Manual checks every row against the row beneath it. Quadrangle checks only row 0,
            // using base width B2. Any other method writes nothing.
            switch (values.KagoMethod)
            {
                case Data.KagoMethodType.Manual:
                    // Each row i runs from 0 to N-1, and EachRow and RowN must each hold at least
                    // N entries.
                    for (var i = 0; i < values.N; i++)
                    {
                        // A is the row's contact width, the block count times B. For example,
                        // RowN[i] = 2 and B = 0.5 give A = 1.0.
                        var areaA = values.RowN[i] * values.B; // A
                        double fs;
                        // Row 0 sits on the ground, so it uses the fixed coefficient My3 and
                        // cohesion Ct. Upper rows get a friction coefficient weighted by how much
                        // they overlap the row below.
                        if (i == 0)
                        {
                            result.EachRow[i].Sliding.My = values.My3;
                            result.EachRow[i].Sliding.C = values.Ct;
                        }
                        else
                        {
                            // KagoPlacementPolygons is a flat list of every block, stored row
                            // after row. The two sums below turn a row number into the index of
                            // that row's first block.
                            int j = 0;
                            int k = 0;
                            var lastInRow = 0;
                            var lastInRowBelow = 0;
                            // j is the sum of RowN[0..i-1], which is the index of the first block
                            // in row i. With RowN = [3, 2] and i = 1, j = 3.
                            for (int l = 0; l < i; l++)
                            {
                                j = j + values.RowN[l];
                            }
                            // k is the sum of RowN[0..i-2], which is the index of the first block
                            // in row i-1. For i = 1 the loop does not run and k stays 0.
                            for (int x = 0; x < i - 1; x++)
                            {
                                k = k + values.RowN[x];
                            }
                            // These are the indices of the last blocks in row i and row i-1. With
                            // RowN = [3, 2] and i = 1 they are 4 and 2.
                            lastInRow = j + values.RowN[i] - 1;
                            lastInRowBelow = k + values.RowN[i- 1] - 1;
                            // L1 is the horizontal overlap of the two rows. It takes the lesser
                            // right edge (vertex 3 X of each last block) minus the greater left
                            // edge (vertex 0 X of each first block). Edges 0..1.5 above and 0..1.0
                            // below give L1 = 1.0.
                            result.EachRow[i].Sliding.L1 = MathUtils.RoundOff(Math.Min(result.KagoPlacementPolygons[lastInRow][3].X, result.KagoPlacementPolygons[lastInRowBelow][3].X) - Math.Max(result.KagoPlacementPolygons[j][0].X, result.KagoPlacementPolygons[k][0].X), DecimalPointRounding, AbnormalLimit);
                            // L2 is how far row i's right edge reaches beyond the right edge of
                            // the row below, clamped at 0. In the example above, 1.5 - 1.0 = 0.5.
                            result.EachRow[i].Sliding.L2 = MathUtils.RoundOff(Math.Max(result.KagoPlacementPolygons[lastInRow][3].X - result.KagoPlacementPolygons[lastInRowBelow][3].X, 0), DecimalPointRounding, AbnormalLimit);
                            // With L1 = 1.0, L2 = 0.5, My1 = 0.6, My2 = 0.4 and A = 1.0, the
                            // result is MyEp = (0.6 + 0.2) / 1.0 = 0.8.
                            result.EachRow[i].Sliding.MyEp = MathUtils.RoundOff(((result.EachRow[i].Sliding.L1 * values.My1) + (result.EachRow[i].Sliding.L2 * values.My2)) / areaA, DecimalPointRounding, AbnormalLimit); // Σ(Li×μi)/A
                            result.EachRow[i].Sliding.My = result.EachRow[i].Sliding.MyEp;
                            result.EachRow[i].Sliding.C = values.C;
                        }
                        // The absolute value is used, so a horizontal force acting in either
                        // direction gives the same divisor.
                        var dPh = Math.Abs(result.EachRow[i].Total.TotalHorizontalForce); // ΣPh

                        // Fs = (ΣV·μ + c·B·RowN) / |ΣPh|, rounded down at 1e-3 so rounding never
                        // raises the factor. For example, ΣV = 10, μ = 0.6, c = 0, ΣPh = 4 gives
                        // Fs = 1.5.
                        if (dPh != 0)
                        {
                            fs = MathUtils.Floor((((result.EachRow[i].Total.TotalVerticalForce * result.EachRow[i].Sliding.My) + (result.EachRow[i].Sliding.C * values.B * values.RowN[i])) / dPh), 1e-3); // Fs
                        }
                        else
                        {
                            // With no horizontal force there is nothing to divide by. Fs becomes
                            // an infinity carrying the sign of the resisting term, so the
                            // comparison below still gives a definite result.
                            if (((result.EachRow[i].Total.TotalVerticalForce * result.EachRow[i].Sliding.My) + (result.EachRow[i].Sliding.C * values.B * values.RowN[i])) >= 0)
                            {
                                fs = double.PositiveInfinity;
                            }
                            else
                            {
                                fs = double.NegativeInfinity;
                            }
                        }
                        result.EachRow[i].Sliding.Fs = fs;
                        // Safe is true when Fs reaches the required sliding safety factor.
                        // PositiveInfinity always passes and NegativeInfinity never does.
                        result.EachRow[i].Sliding.Safe = result.EachRow[i].Sliding.Fs >= values.SlidingSafetyFactor;
                    }
                    break;
                // Quadrangle uses the same formula as Manual row 0, except the cohesion term is Ct
                // times B2 with no block count.
                case Data.KagoMethodType.Quadrangle:
                    result.EachRow[0].Sliding.My = values.My3;
                    var dPhQ = Math.Abs(result.EachRow[0].Total.TotalHorizontalForce); // ΣPh

                    double fsQ;
                    if (dPhQ != 0)
                    {
                        fsQ = MathUtils.Floor((((result.EachRow[0].Total.TotalVerticalForce * result.EachRow[0].Sliding.My) + (values.Ct * values.B2)) / dPhQ), 1e-3); // Fs
                    }
                    else
                    {
                        if (((result.EachRow[0].Total.TotalVerticalForce * result.EachRow[0].Sliding.My) + (values.Ct * values.B2)) >= 0)
                        {
                            fsQ = double.PositiveInfinity;
                        }
                        else
                        {
                            fsQ = double.NegativeInfinity;
                        }
                    }

                    result.EachRow[0].Sliding.Fs = fsQ;
                    result.EachRow[0].Sliding.Safe = result.EachRow[0].Sliding.Fs >= values.SlidingSafetyFactor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 支圧を照査します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <param name="result">定形計算アプリケーションの計算結果</param>
        private void CalcBearing(Data.FutonKagoApplicationData values, Data.FutonKagoApplicationResultData result)
        {
            // The bearing check uses only row 0's totals, eccentricity e and distance d from
            // EachRow[0]. These must already be filled in before this method runs.
            var v = result.EachRow[0].Total.TotalVerticalForce; // ΣV
            var m1 = result.EachRow[0].Total.TotalResistingMoment; // M1
            var m2 = result.EachRow[0].Total.TotalOverturningMoment; // M2
            var e = result.EachRow[0].E; // e
            var d = result.EachRow[0].D; // d

            // The method is chosen by BearingCapacityEvaluateMethod. Donou and Rubblenet set Fs.
            // The other branches only compare qMax against an allowable value and leave Fs
            // untouched.
            switch (values.BearingCapacityEvaluateMethod)
            {
                case Data.ReferencesBookType.Donou:
                case Data.ReferencesBookType.Rubblenet:
                    // The load is treated as spread evenly over B2, and qMax is rounded up at
                    // 1e-3. For example, V = 30 and B2 = 2 give qMax = 15.
                    result.Bearing.QMax = MathUtils.Ceiling((v / values.B2), 1e-3); // q.Max
                    // Fs = LargeQa / qMax, rounded down. A qMax of zero gives PositiveInfinity
                    // instead of a division by zero.
                    result.Bearing.Fs = result.Bearing.QMax != 0 ? MathUtils.Floor((values.LargeQa / result.Bearing.QMax), 1e-3) : double.PositiveInfinity; // Fs
                    result.Bearing.Safe = result.Bearing.Fs >= values.BearingSafetyFactor; // Safe
                    break;
                case Data.ReferencesBookType.TMY:
                case Data.ReferencesBookType.Dourodokou:
                    var b = values.B2; // B
                    // This path is taken when row 0's Alpha is negative, or when
                    // values.ReferenceBook (not the switch value) is TMY. It allows d up to b/2
                    // for a trapezoidal distribution. The else path allows up to 2b/3.
                    if ((result.EachRow[0].Alpha < 0 || values.ReferenceBook == Data.ReferencesBookType.TMY))
                    {
                        // A trapezoidal distribution uses q1 and q2 = V/b·(1 ± 6e/b). For example,
                        // V = 100, b = 2 and e = 0.2 give q1 = 80 and q2 = 20.
                        if ((b / 3 <= d) && (d <= (b / 2)))
                        {
                            result.Bearing.q1 = MathUtils.Ceiling((v / b) * (1 + (6 * e / b)), 1e-3); // q1
                            result.Bearing.q2 = MathUtils.Ceiling((v / b) * (1 - (6 * e / b)), 1e-3); // q2
                            result.Bearing.QMax = Math.Max(result.Bearing.q1, result.Bearing.q2); // qMax
                        }
                        else if (d < (b / 3))
                        {
                            // For d below b/3 a triangular distribution is used, qMax = 2V/(3d).
                            // For example, V = 90 and d = 0.5 give qMax = 120. A d of zero would
                            // divide by zero here.
                            result.Bearing.QMax = MathUtils.Ceiling((2 * v / (3 * d)), 1e-3); // qMax
                        }
                        else
                        {
                            // The absolute Alpha in radians feeds the sine and cosine terms below.
                            var sita = Math.Abs(MathUtils.ToRadians(result.EachRow[0].Alpha)); // sin = sita
                            // When d does not exceed KapaD·b, Qt is set to zero and L is not
                            // recalculated.
                            if (d <= (values.KapaD * b))
                            {
                                result.Bearing.Qt = 0;
                            }
                            else
                            {
                                result.Bearing.L = MathUtils.RoundOff(values.H1 / Math.Cos(sita), DecimalPointRounding, AbnormalLimit);
                                // Qt is the moment surplus M1 - M2 - KapaD·b·V, divided by the sum
                                // of the sin term and the length term L·(1 - KapaL/3).
                                result.Bearing.Qt = MathUtils.RoundOff((m1 - m2 - (values.KapaD * b * v)) / ((b * Math.Sin(sita) * (1 - values.KapaD)) + (result.Bearing.L * (1 - (values.KapaL / 3)))), DecimalPointRounding, AbnormalLimit);
                            }

                            // Qv is V minus the vertical component of Qt. Qv1 and Qv2 then come
                            // from it, scaled by (2 - 3KapaD) and (3KapaD - 1) over B2, and the
                            // greater of the two is qMax.
                            result.Bearing.Qv = MathUtils.RoundOff(v - (result.Bearing.Qt * Math.Sin(sita)), DecimalPointRounding, AbnormalLimit);
                            result.Bearing.Qv1 = MathUtils.Ceiling((2 * result.Bearing.Qv * (2 - (3 * values.KapaD)) / values.B2), 1e-3);
                            result.Bearing.Qv2 = MathUtils.Ceiling((2 * result.Bearing.Qv * ((3 * values.KapaD) - 1) / values.B2), 1e-3);
                            result.Bearing.QMax = Math.Max(result.Bearing.Qv1, result.Bearing.Qv2); // qMax
                        }
                    }
                    else
                    {
                        // The trapezoid range here runs to 2b/3, because the else path below
                        // handles the mirrored triangular case.
                        if ((b / 3 <= d) && (d <= ((2 * b) / 3)))
                        {
                            result.Bearing.q1 = MathUtils.Ceiling((v / b) * (1 + (6 * e / b)), 1e-3); // q1
                            result.Bearing.q2 = MathUtils.Ceiling((v / b) * (1 - (6 * e / b)), 1e-3); // q2
                            result.Bearing.QMax = Math.Max(result.Bearing.q1, result.Bearing.q2); // qMax
                        }
                        else if (d < (b / 3))
                        {
                            result.Bearing.QMax = MathUtils.Ceiling((2 * v / (3 * d)), 1e-3); // qMax
                        }
                        else
                        {
                            // This mirrors the d < b/3 triangle, measured from the opposite edge
                            // as b - d. For example, b = 3 and d = 2.5 give 2V/1.5.
                            result.Bearing.QMax = MathUtils.Ceiling((2 * v / (3 * (b - d))), 1e-3); // qMax
                        }
                    }
                    // Safe compares qMax with SmallQa. During an earthquake the limit is raised to
                    // SmallQa times SmallQaEarthquakeFactor, rounded off.
                    result.Bearing.Safe = !values.DuringEarthquake ? (result.Bearing.QMax <= values.SmallQa) : (result.Bearing.QMax <= MathUtils.RoundOff((values.SmallQa * values.SmallQaEarthquakeFactor), DecimalPointRounding, AbnormalLimit)); // Safe
                    break;
                case Data.ReferencesBookType.Jakago:
                    var bJ = values.B2; // B
                    // Inside the middle third (|e| ≤ B/6) the trapezoid formula applies. Outside
                    // it, qMax is taken as 2V/B rather than the d-based triangle used above.
                    if (Math.Abs(e) <= (values.B2 / 6)) // |e|≦B/6 
                    {
                        result.Bearing.q1 = MathUtils.Ceiling(((v / bJ) * (1 + ((6 * e) / bJ))), 1e-3); // q1
                        result.Bearing.q2 = MathUtils.Ceiling(((v / bJ) * (1 - ((6 * e) / bJ))), 1e-3); // q2
                        result.Bearing.QMax = Math.Max(result.Bearing.q1, result.Bearing.q2); // qMax
                    }
                    else
                    {
                        // For example, V = 40 and B2 = 2 give qMax = 40.
                        result.Bearing.QMax = MathUtils.Ceiling(((2 * v) / bJ), 1e-3); // qMax
                    }
                    result.Bearing.Safe = !values.DuringEarthquake ? (result.Bearing.QMax <= values.SmallQa) : (result.Bearing.QMax <= MathUtils.RoundOff((values.SmallQa * values.SmallQaEarthquakeFactor), DecimalPointRounding, AbnormalLimit)); // Safe
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 掃流力を照査します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <param name="result">定形計算アプリケーションの計算結果</param>
        private void CalcTractive(Data.FutonKagoApplicationData values, Data.FutonKagoApplicationResultData result)
        {
            var hd = values.Hd; // hd
            var c1 = values.s; // ι
            var gaD = values.g; // γd
            // A non-positive hd sets Dm1 to 0, so the Dm1 part of the check reduces to Dm ≥ 0.
            if (hd <= 0)
            {
                result.Tractive.Dm1 = 0;
            }
            else
            {
                // The log term is 6 + 5.75·log10(hd / 2.5Dm). For example, hd = 2.5 and Dm = 0.1
                // give log10(10) = 1, so c5 = 11.75.
                var c5 = 6 + (5.75 * Math.Log10(hd / (2.5 * values.Dm)));
                var dPa1 = c5 * c5 * values.TauD * c1 * gaD;
                // The required diameter is Dm1 = Vd1² / (c5²·TauD·s·g), rounded up at 1e-3. A zero
                // denominator gives PositiveInfinity, which fails any finite Dm.
                result.Tractive.Dm1 = dPa1 != 0 ? MathUtils.Ceiling((values.Vd1 * values.Vd1) / dPa1, 1e-3) : double.PositiveInfinity; // Dm1
            }

            // When earth pressure is considered and the water depth condition below holds, only
            // the Dm1 check applies, Dm2 is cleared to null, and the method returns early.
            if (values.ConsidersEarthPressure)
            {
                // With a water shield the condition is H2 > Df. Without one it is a non-zero Hd.
                if ((values.ConsidersWaterShield && (values.H2 > values.Df)) ||
                    (!values.ConsidersWaterShield && values.Hd != 0))
                {
                    result.Tractive.Safe = values.Dm >= result.Tractive.Dm1; // 確認
                    result.Tractive.Dm2 = null;
                    return;
                }
            }

            // The second water depth is H2 - Df when a water shield is present, otherwise Hd
            // itself.
            var hW = values.ConsidersWaterShield ? MathUtils.RoundOff((values.H2 - values.Df), DecimalPointRounding, AbnormalLimit) : values.Hd;
            // c4 and dPa2 are computed before the hW check. When hW ≤ 0 they are thrown away, so a
            // NaN from the logarithm never reaches the result.
            var c4 = 6 + (5.75 * Math.Log10(hW / (2.5 * values.Dm)));
            var dPa2 = c4 * c4 * values.TauD * c1 * gaD;

            // With no positive second depth, Dm2 stays null and only the Dm1 check decides Safe.
            if (hW <= 0)
            {
                result.Tractive.Dm2 = null;
                result.Tractive.Safe = values.Dm >= result.Tractive.Dm1;
                return;
            }

            // Dm2 uses the same formula as Dm1, with Vd2 and c4 in place of Vd1 and c5. Safe then
            // needs Dm to meet both values.
            result.Tractive.Dm2 = dPa2 != 0 ? MathUtils.Ceiling((values.Vd2 * values.Vd2) / dPa2, 1e-3) : double.PositiveInfinity;
            result.Tractive.Safe = (values.Dm >= result.Tractive.Dm1) && (values.Dm >= result.Tractive.Dm2); // 確認
        }

        /// <summary>
        /// 1本当たりの質量を取得します。
        /// </summary>
        /// <param name="appData">定形計算アプリケーションのデータ</param>
        /// <returns>1本当たりの質量</returns>
        public double GetWeightPerBlock(Data.FutonKagoApplicationData appData)
        {
            // The three values are local only because CalcProgressM3PerKago fills all of them
            // through ref parameters. Only the mass per block is returned.
            var blockVolume = 0.0;
            var weightPerBlock = 0.0;
            var m3PerKago = 0.0;
            CalcProgressM3PerKago(appData, ref blockVolume, ref weightPerBlock, ref m3PerKago);
            return weightPerBlock;
        }
        /// <summary>
        /// 1本当たりの体積と質量を計算します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <param name="blockVolume">1本当たりの体積</param>
        /// <param name="weight2">1本当たりの質量</param>
        /// <param name="m3PerKago">丸以外における1籠当たりの体積</param>
        public void CalcProgressM3PerKago(Data.FutonKagoApplicationData values, ref double blockVolume, ref double weight2, ref double m3PerKago)
        {
            // The block volume is B×H×L. For example, 0.5 × 0.5 × 2 = 0.5.
            blockVolume = MathUtils.RoundOff((values.B * values.H * values.L), DecimalPointRounding, AbnormalLimit);
            var weight1 = blockVolume * values.GammaC;
            // weight1 is the volume times GammaC, and weight2 is that divided by 10. Continuing
            // the example with GammaC = 20, weight1 = 10 and weight2 = 1.0.
            weight2 = MathUtils.RoundOff((weight1 / 10.0), DecimalPointRounding, AbnormalLimit);
            // m3PerKago is 0.625 times weight2, so 1.0 gives 0.625. It depends on the rounded
            // weight2, not on the raw volume.
            m3PerKago = MathUtils.RoundOff(0.625 * weight2, DecimalPointRounding, AbnormalLimit);
        }
        /// <summary>
        /// 丸以外の1籠当たり体積を計算します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <returns>丸以外の1籠当たり体積</returns>
        public double CalcM3PerKago(Data.FutonKagoApplicationData values)
        {
            // This wrapper returns only the m3PerKago output of the shared calculation.
            var blockVolume = 0.0;
            var weightPerBlock = 0.0;
            var m3PerKago = 0.0;
            CalcProgressM3PerKago(values, ref blockVolume, ref weightPerBlock, ref m3PerKago);
            return m3PerKago;
        }
        /// <summary>
        /// 枚材の大きさを取得します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <param name="result">定形計算アプリケーションの計算結果</param>
        /// <param name="sheetsWidth">枚材幅</param>
        /// <param name="sheetsPer">枚材長</param>
        public void getSheetSize(Data.FutonKagoApplicationData values, Data.FutonKagoApplicationResultData result, ref List<double> sheetsWidth, ref List<double> sheetsPer)
        {
            var zH = values.H;
            // Sheet length uses a fixed 1 for Jakago and the block length L for every other
            // reference book.
            var roundSheetLength = values.ReferenceBook == Data.ReferencesBookType.Jakago ? 1 : values.L;

            // 横幅
            sheetsWidth.Add(values.SheetExtendedLength); // 先頭は本数に関わらず、Global値を利用
            // The first width is always SheetExtendedLength. When the wall type is not Free, every
            // later row gets the same width H×N1, giving RowN.Count entries in total.
            if (values.RetainingWall != Data.RetainingWallType.Free)
            {
                var rowSheetWidth = MathUtils.RoundOff((zH * values.N1), DecimalPointRounding, AbnormalLimit);
                for (int i = 1; i < values.RowN.Count(); i++)
                {
                    sheetsWidth.Add(rowSheetWidth);
                }
            }
            else
            {
                // In the Free case, hon is the index of the first block in row i and honH is the
                // index of the first block in row i-1. Both come from RowN, so RowN must have at
                // least DepthExist.Count entries.
                int hon = 0;
                int honH = 0;
                for (int i = 1; i < values.DepthExist.Count; i++)
                {
                    hon = hon + values.RowN[i - 1];
                    honH = hon - values.RowN[i - 1];
                    // The width is the shift between the right edges (vertex 3 X) of the first
                    // blocks of two neighbouring rows. For example, edges at 1.5 and 1.0 give 0.5.
                    sheetsWidth.Add(MathUtils.RoundOff(result.KagoPlacementPolygons[hon][3].X - result.KagoPlacementPolygons[honH][3].X, DecimalPointRounding, AbnormalLimit));
                }
            }

            // 縦幅
            for (int i = 0; i < sheetsWidth.Count; i++)
            {
                // Each sheet length is (width + H) × the sheet length unit. For example, width
                // 0.5, H 0.5 and L 2 give 2.0 for a non-Jakago book. The two lists stay the same
                // length.
                sheetsPer.Add(MathUtils.RoundOff(((sheetsWidth[i] + zH) * roundSheetLength), DecimalPointRounding, AbnormalLimit));
            }
        }
        /// <summary>
        /// 籠工のブロック数、内容積(m3)、枚材の大きさ(m2)を取得します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <param name="result">定形計算アプリケーションの計算結果</param>
        /// <param name="block">籠工のブロック数</param>
        /// <param name="content">内容積(m3)</param>
        /// <param name="sheet">枚材の大きさ(m2)</param>
        public void calcQuantity(Data.FutonKagoApplicationData values, Data.FutonKagoApplicationResultData result, ref List<double> block, ref List<double> content, ref List<double> sheet)
        {
            // 籠工
            switch (values.KagoMethod)
            {
                case Data.KagoMethodType.Manual:
                    // perContent gives the volume of one unit. For Jakago it is a cross-section
                    // H×B with no length.
                    double perContent = this.perContent(values);
                    switch (values.QuantityUnit)
                    {
                        case Data.QuantityUnitType.Per10m:
                            switch (values.ReferenceBook)
                            {
                                case Data.ReferencesBookType.Jakago:
                                    for (int row = 0; row < values.RowN.Count(); row++)
                                    {
                                        // Jakago counts per 10 m as RowN × 10, so a row of 3 gives
                                        // 30. The content is that count times the H×B unit.
                                        double num = MathUtils.RoundOff(values.RowN[row] * 10, 1, AbnormalLimit);
                                        double preContent = MathUtils.RoundOff(num * perContent, 1, AbnormalLimit); // 基本的に本数が変われば、容積も変わる。
                                        block.Add(num);
                                        content.Add(preContent);
                                    }
                                    break;
                                case Data.ReferencesBookType.Donou:
                                case Data.ReferencesBookType.Rubblenet:
                                    // ※法覆工の丸の場合は、強制的に一段目の段数へ1(m)分を追加する。
                                    var rowCount = DeepCopyUtils.DeepCopy(values.RowN);
                                    // Only Donou with AddBottomBlock adds one block to the bottom
                                    // row. The increment goes into rowCount, the copy returned by
                                    // DeepCopyUtils.DeepCopy, rather than into values.RowN.
                                    var rc = (values.ReferenceBook == Data.ReferencesBookType.Donou) && values.AddBottomBlock ? 1 : 0;
                                    rowCount[0] = rowCount[0] + rc;
                                    var numTimes = MathUtils.RoundOff((10.0 / values.L), 2, AbnormalLimit); // 10 / 0.2 = 50に丸め
                                    // With L = 0.5, numTimes = 20, so a row of 3 blocks gives 60
                                    // blocks per 10 m.
                                    for (int row = 0; row < rowCount.Count(); row++)
                                    {
                                        var num = MathUtils.RoundOff((rowCount[row] * numTimes), 1, AbnormalLimit); // 10mあたりのブロック数
                                        var preContent = MathUtils.RoundOff(num * perContent, 1, AbnormalLimit); // 10mあたりの内容積
                                        block.Add(num);
                                        content.Add(preContent);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case Data.QuantityUnitType.FullSet:
                            switch (values.ReferenceBook)
                            {
                                case Data.ReferencesBookType.Jakago:
                                    // decimal is used for the clipping arithmetic, and the total
                                    // is only converted back to double after the 0.1 ceiling.
                                    var depthLength = (decimal)values.DepthLength; // 最大計算長
                                    var kagoLength = (decimal)values.L; // 善工長
                                    var stepCount = values.RowN.Count(); // 各段の数
                                    for (int i = 0; i < stepCount; i++)
                                    {
                                        var num = default(decimal); // 純ブロック数
                                        var depthList2 = values.DepthExist[i];
                                        // The cut bounds are leftCut = Left and rightCut =
                                        // DepthLength - Right. For example, DepthLength 10, Left 1
                                        // and Right 2 give a window of 1..8.
                                        var leftCut = (decimal)values.DepthEdgeCut[i].Left;
                                        var rightCut = (decimal)values.DepthLength - (decimal)values.DepthEdgeCut[i].Right;
                                        // When the cuts overlap, both bounds become 0. With edge
                                        // cutting enabled, every block then clips to an empty span
                                        // and adds nothing.
                                        if (leftCut >= rightCut)
                                        {
                                            rightCut = 0;
                                            leftCut = rightCut;
                                        }
                                        for (int rowIndex = 0; rowIndex < depthList2.Count; rowIndex++)
                                        {
                                            // ある行の1つの工
                                            var depthList = depthList2[rowIndex];
                                            // Every block in this step starts from the offset of
                                            // step i, and block j begins j block lengths further
                                            // along.
                                            var rowKagoStartPoint = values.calcJakagoDepthOffset(i); // 左端起点の工
                                            for (int j = 0; j < depthList.Count; j++)
                                            {
                                                if (depthList[j])
                                                {
                                                    // 存在する
                                                    // 工の左端起点
                                                    var kagoStartPoint = rowKagoStartPoint + (kagoLength * j);
                                                    var kagoEndPoint = kagoStartPoint + kagoLength;
                                                    // Each block is first clipped to 0..DepthLength. For
                                                    // example, offset -0.5 and L = 2 give block 0 the
                                                    // span -0.5..1.5, which clips to 0..1.5 and adds
                                                    // 1.5.
                                                    if (kagoStartPoint < 0)
                                                    {
                                                        kagoStartPoint = 0;
                                                    }
                                                    if (kagoEndPoint > depthLength)
                                                    {
                                                        kagoEndPoint = depthLength;
                                                    }
                                                    // When edge cutting is enabled, the span is further
                                                    // limited to the leftCut..rightCut window.
                                                    if (values.DepthEdgeCutEnable)
                                                    {
                                                        if (kagoStartPoint < leftCut)
                                                        {
                                                            kagoStartPoint = leftCut;
                                                        }
                                                        if (kagoEndPoint > rightCut)
                                                        {
                                                            kagoEndPoint = rightCut;
                                                        }
                                                    }
                                                    // Only positive spans are added, so num is a total
                                                    // covered length in block units rather than a count
                                                    // of flags.
                                                    if (kagoStartPoint < kagoEndPoint)
                                                    {
                                                        var kagoWidth = kagoEndPoint - kagoStartPoint;
                                                        num = num + kagoWidth;
                                                    }
                                                }
                                            }
                                            // 段ごと
                                        }
                                        // 数値の丸める
                                        num = (decimal)MathUtils.Ceiling((double)num, 0.1);
                                        // マイナスにならないように0まで数値を引き上げ
                                        num = Math.Max(num, decimal.Zero);
                                        // The step total is rounded up at 0.1 and floored at zero
                                        // before it is stored. Its content is then num × H×B.
                                        block.Add((double)num);
                                        var preContent = MathUtils.RoundOff((double)num * perContent, 1, AbnormalLimit); // 最大計算長に利用した長さのブロックの内容積
                                        content.Add(preContent);
                                    }
                                    break;
                                case Data.ReferencesBookType.Donou:
                                case Data.ReferencesBookType.Rubblenet:
                                    for (int row = 0; row < values.DepthExist.Count; row++)
                                    {
                                        // Donou and Rubblenet FullSet count the true flags in
                                        // every sub-list of a row. A row with flags [T, F, T] and
                                        // [T] gives 3.
                                        var num = 0;
                                        var preContent = 0.0;
                                        for (int j = 0; j < values.DepthExist[row].Count; j++) // 段数
                                        {
                                            for (int h = 0; h < values.DepthExist[row][j].Count; h++) // 高さ1(0.2など)行ごとのリスト
                                            {
                                                if (values.DepthExist[row][j][h])
                                                {
                                                    num = num + 1;
                                                }
                                            }
                                        }
                                        preContent = MathUtils.RoundOff(num * perContent, 1, AbnormalLimit);
                                        block.Add(num);
                                        content.Add(preContent);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case Data.KagoMethodType.Quadrangle:
                    // 四角
                    var quadrangleAreaA = MathUtils.RoundOff(((values.B1 + values.B2) * values.H1 / 2 * 10), DecimalPointRounding, AbnormalLimit);
                    // The trapezoid area (B1 + B2)·H1/2 is multiplied by 10 for a 10 m run. B1 =
                    // 1, B2 = 2 and H1 = 2 give 30. This is one content entry, and no block entry
                    // is added.
                    content.Add(quadrangleAreaA);
                    break;
                default:
                    break;
            }

            // 枚材
            if (values.ConsidersWaterShield)
            {
                // Sheet quantities are produced only when a water shield is considered. The widths
                // come from getSheetSize.
                var sheetsWidth = new List<double>();
                var sheetsPer = new List<double>();
                getSheetSize(values, result, ref sheetsWidth, ref sheetsPer);
                //枚材
                switch (values.QuantityUnit)
                {
                    case Data.QuantityUnitType.Per10m:
                        // per is the number of block lengths in 10 m. L = 0.5 gives 20.
                        var per = MathUtils.RoundOff(10.0 / values.L, 2, AbnormalLimit);
                        for (int i = 0; i < values.RowN.Count(); i++)
                        {
                            // Each sheet is (width + H) × L × per, which is the sheet area over 10
                            // m. For example, width 0.5, H 0.5, L 0.5 and per 20 give 10.0.
                            // sheetsWidth must have at least RowN.Count entries.
                            var uSheet = MathUtils.RoundOff((sheetsWidth[i] + values.H) * values.L * per, 1, AbnormalLimit);
                            sheet.Add(uSheet);
                        }
                        break;
                    case Data.QuantityUnitType.FullSet:
                        // FullSet takes its per-row sheet values from countWaterSheet, using the
                        // same widths, and appends them in order.
                        var countSheetList = countWaterSheet(values, result, sheetsWidth);
                        for (int i = 0; i < countSheetList.Count; i++)
                        {
                            sheet.Add(countSheetList[i]);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 籠工の数量を計算します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <param name="block">籠工のブロック数</param>
        /// <param name="content1">籠工1の数量</param>
        /// <param name="content2">籠工2の数量</param>
        /// <param name="content3">籠工3の数量</param>
        public void calcQuantityTMY(Data.FutonKagoApplicationData values, ref List<double> block, ref List<double> content1, ref List<double> content2, ref List<double> content3)
        {
            //籠工
            switch (values.QuantityUnit)
            {
                case Data.QuantityUnitType.Per10m:
                    // Unlike the Donou branch of calcQuantity, this copy gets no bottom-block
                    // increment before the per-10 m scaling.
                    var rowCount = DeepCopyUtils.DeepCopy(values.RowN);
                    var numTimes = MathUtils.RoundOff((10.0 / values.L), 2, AbnormalLimit);
                    for (int row = 0; row < rowCount.Count(); row++)
                    {
                        var num = MathUtils.RoundOff((rowCount[row] * numTimes), 1, AbnormalLimit);
                        block.Add(num);
                    }
                    break;
                case Data.QuantityUnitType.FullSet:
                    // FullSet counts the true flags of every sub-list in each row, in the same way
                    // as the Donou FullSet branch.
                    for (int row = 0; row < values.DepthExist.Count; row++)
                    {
                        var num = 0;
                        for (int j = 0; j < values.DepthExist[row].Count; j++)
                        {
                            for (int h = 0; h < values.DepthExist[row][j].Count; h++)
                            {
                                if (values.DepthExist[row][j][h])
                                {
                                    num = num + 1;
                                }
                            }
                        }
                        block.Add(num);
                    }
                    break;
                default:
                    break;
            }

            //歩掛
            var preContentList = perContentTMY(values);

            // Each block total is multiplied by the three unit values from perContentTMY, and the
            // three content lists grow in step with block.
            foreach (double num2 in block)
            {
                content1.Add(MathUtils.RoundOff(num2 * preContentList[0], 1, AbnormalLimit));
                content2.Add(MathUtils.RoundOff(num2 * preContentList[1], 1, AbnormalLimit));
                content3.Add(MathUtils.RoundOff(num2 * preContentList[2], 1, AbnormalLimit));
            }
        }
        /// <summary>
        /// 1本当たりの体積を計算します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <returns>1本当たりの体積</returns>
        public double perContent(Data.FutonKagoApplicationData values)
        {
            // A reference book other than the three listed leaves the result at 0, so every
            // content built from it is 0.
            var res = 0.0;
            switch (values.ReferenceBook)
            {
                // Donou uses the full block volume H×B×L.
                case Data.ReferencesBookType.Donou:
                    res = MathUtils.RoundOff(values.H * values.B * values.L, DecimalPointRounding, AbnormalLimit);
                    break;
                case Data.ReferencesBookType.Rubblenet:
                    // Rubblenet reads the stored m3PerKago value rather than working it out here.
                    res = values.m3PerKago;
                    break;
                case Data.ReferencesBookType.Jakago:
                    // Jakago returns only the cross-section H×B. The length is applied later
                    // through the block total.
                    res = MathUtils.RoundOff(values.H * values.B, DecimalPointRounding, AbnormalLimit);
                    break;
            }
            return res;
        }
        /// <summary>
        /// 1本当たりの体積を計算します。
        /// </summary>
        /// <param name="values">定形計算アプリケーションのデータ</param>
        /// <returns>1本当たりの体積</returns>
        public List<double> perContentTMY(Data.FutonKagoApplicationData values)
        {
            // The three units are BG×H×L, (B - BG)×H×L, and H×L with no width. For example, B = 1,
            // BG = 0.4, H = 0.5 and L = 2 give 0.4, 0.6 and 1.0.
            return new List<double>
                {
                    MathUtils.RoundOff(values.BG * values.H * values.L, DecimalPointRounding, AbnormalLimit),
                    MathUtils.RoundOff((values.B - values.BG) * values.H * values.L, DecimalPointRounding, AbnormalLimit),
                    MathUtils.RoundOff(values.H * values.L, DecimalPointRounding, AbnormalLimit)
                };
        }
    }
}
