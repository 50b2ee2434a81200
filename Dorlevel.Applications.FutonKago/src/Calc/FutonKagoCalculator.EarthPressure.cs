/*
 * Computes trial-wedge earth pressure for each row of the structure. For each row it steps the
 * slip angle omega from a start angle by KusabiPitch and builds the soil wedge polygon between the
 * wall back and the ground surface. It splits that polygon at the water depth into parts weighed
 * with gammaS and gammaSW, adds q over the live-load width Bq, and turns the weight into a thrust
 * P with parts Ph and Pv. Rows take a single-wedge path or, when ConsidersEarthPressureCutting is
 * set, a path where a back slope of gradient 1:n3 may bound the wedge and split its weight into W
 * and W2. Earthquake cases add the angle thetaE and the crack depth Z. Results are written to
 * result.EachRow[i].Doatsu, rows below DoatsuRow may then be overwritten by shifted copies, and
 * row 0 gets a short list of wedges around its maximum; each row's Alpha and wall back points must
 * already be in result.EachRow.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Applications.FutonKago.Calc
{
    /// <summary>
    /// 布団籠計算機
    /// </summary>
    public partial class FutonKagoCalculator
    {
        /// <summary>くさび土圧計算</summary>
        /// <param name="values">FutonKagoApplicationData</param>
        /// <param name="result">FutonKagoApplicationResultData</param>
        private void CalcKusabi(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // from Params
            double h2 = values.H2;
            // Inputs are read into locals once here; further down the values object is still read
            // directly for flags, BackBorderLine, RowN, DoatsuRow and a few other fields.
            double df = values.Df;
            double hd = values.Hd;
            double h1 = values.H1;
            double n1 = values.N1;
            double h = values.H;
            int n = values.N;
            double omegaStart = values.OmegaStart;
            double omegaEnd = values.OmegaEnd;
            var retainingWall = values.RetainingWall;
            var kagoMethod = values.KagoMethod;
            double phi = values.Phi;
            double gammaS = values.GammaS;
            double q = values.Q;
            double gammaSW = values.GammaSW;
            double bt = values.Bt;
            double cs = values.Cs;
            double b2 = values.B2;
            double n2 = values.N2;
            double n3 = values.N3;
            double l1 = values.L1;
            bool considerL2 = values.ConsidersL2;
            double l2 = values.L2;
            // The given wall back angle only replaces the row's own Alpha in the force balance
            // when specifyAlpha is set (see alpha1 in both wedge loops).
            double alpha = values.AlphaSpecified;
            bool specifyAlpha = values.SpecifyAlpha;
            double delta = values.Delta;
            bool duringEarthquake = values.DuringEarthquake;
            double kh = values.Kh;
            bool considerEarthquake = values.ConsiderEarthquakeDoatsu;
            bool considersWaterShield = values.ConsidersWaterShield;
            double kusabiPitch = values.KusabiPitch;
            double h0 = values.H0;

            // Water level is measured from the base of row 0. It is 0 without front water,
            // otherwise h2 with a water shield or df + hd without one; each row later subtracts
            // its own base height h·i.
            double waterLevel = 0;
            if (values.ConsidersFrontWater)
            {
                waterLevel = considersWaterShield ? h2 : df + hd;
            }

            // Seismic terms are used only when both flags are set. Otherwise thetaE and Z stay 0,
            // so the 1/cos θE factor is 1, the sine gets no shift, and no crack depth is taken off
            // the wedge.
            bool earthquake = duringEarthquake && considerEarthquake;
            double thetaE = 0;
            double Z = 0;
            if (earthquake)
            {
                // Seismic angle atan(kh) in degrees, rounded; e.g. kh = 0.2 gives about 11.31°.
                thetaE = MathUtils.RoundOff(MathUtils.ToDegrees(Math.Atan(kh)), DecimalPointRounding);
                // Crack depth Z = 2c/γ·tan(45° + φ/2), rounded; e.g. cs = 10, gammaS = 18, phi =
                // 30 gives 1.111·1.732 ≈ 1.925.
                Z = MathUtils.RoundOff(2 * cs / gammaS * Math.Tan(MathUtils.ToRadians(45 + phi / 2)), DecimalPointRounding);
            }


            // Row i sits h·i above row 0, so the row height tB and the water depth tZ below are
            // relative to that row's base. Each pass writes only result.EachRow[i].Doatsu.
            for (int i = 0; i < n; i++)
            {
                // Single-wedge path: the wedge is bounded by the wall back, the crest shelf of
                // width bt, the slope of height h0 and the level ground beyond the slope top.
                if (!values.ConsidersEarthPressureCutting)
                {
                    double omegaStart2, omegaEnd2;

                    omegaStart2 = omegaStart;
                    // The last trial angle is 90° plus any negative wall back angle, capped by
                    // omegaEnd; e.g. Alpha = −10 gives 80°, while Alpha ≥ 0 keeps 90°.
                    omegaEnd2 = result.EachRow[i].Alpha < 0 ? 90 + result.EachRow[i].Alpha : 90;
                    omegaEnd2 = Math.Min(omegaEnd, omegaEnd2);

                    // Wall back height of this row: h1 for the quadrangle layout, the height of
                    // the remaining rows h·(n − i) for manual walls that are not free, and the top
                    // of BackBorderLine less the row base for free walls. Any other method leaves
                    // it 0.
                    double tB = 0;
                    if (kagoMethod == KagoMethodType.Quadrangle)
                    {
                        tB = h1;
                    }
                    else if (kagoMethod == KagoMethodType.Manual)
                    {
                        if (retainingWall != RetainingWallType.Free)
                        {
                            tB = h * (n - i);
                        }
                        else
                        {
                            tB = values.BackBorderLine.Last().Y - h * i;
                        }
                    }

                    // Water depth above this row's base, clamped at 0 so rows above the water get
                    // no submerged part; e.g. waterLevel 2.5 and h 1.0 give 0.5 for row 2 and 0
                    // for row 3.
                    double tZ = Math.Max(waterLevel - h * i, 0);

                    // Holds the trial wedges of this row with the row's Alpha; the thrust arms are
                    // set next, and thetaE and Z after the loop.
                    TotalKusabiDoatsu totalKusabiDoatsu = new TotalKusabiDoatsu
                    {
                        list = new List<KusabiDoatsu>(),
                        Alpha = result.EachRow[i].Alpha,
                    };
                    // p0 is the foot and p3 the top of the wall back; every wedge polygon of this
                    // path starts with these two points.
                    Vector p0 = result.EachRow[i].BottomRetainingWallBackPoints;
                    Vector p3 = result.EachRow[i].TopRetainingWallBackPoints;
                    // Shelf end bt to the right of p3, then the slope top h0 higher at gradient
                    // 1:n2 from there; e.g. h0 = 2, n2 = 1.5 moves 3 right and 2 up. A negative bt
                    // puts the slope foot left of p3.
                    var rightBorderKeyPoint3Bottom = p3 + new Vector(bt, 0);
                    var rightBorderKeyPoint4Bottom = rightBorderKeyPoint3Bottom + new Vector(h0 * n2, h0);

                    if (kagoMethod == KagoMethodType.Quadrangle)
                    {
                        // The thrust acts at one third of the height. For the quadrangle layout
                        // the horizontal arm is b2 moved by the batter over that height, outward
                        // for a leaning wall and inward otherwise; e.g. b2 = 2, h1 = 3, n1 = 0.3
                        // gives 2.3 or 1.7.
                        totalKusabiDoatsu.YArm = MathUtils.RoundOff(h1 / 3, DecimalPointRounding);
                        totalKusabiDoatsu.XArm = retainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff(b2 + h1 / 3 * n1, DecimalPointRounding) : MathUtils.RoundOff((b2 - h1 / 3 * n1), DecimalPointRounding);
                    }
                    else if (kagoMethod == KagoMethodType.Manual)
                    {
                        // For manual layouts the arm is the x where the line through the two wall
                        // back points crosses the horizontal at YArm, so it follows any batter of
                        // the wall back.
                        totalKusabiDoatsu.YArm = MathUtils.RoundOff(tB / 3, DecimalPointRounding);
                        totalKusabiDoatsu.XArm = MathUtils.RoundOff(GeoUtils.GetIntersection(p3, result.EachRow[i].BottomRetainingWallBackPoints,
                                                                                     new Vector(0, totalKusabiDoatsu.YArm),
                                                                                     new Vector(1, totalKusabiDoatsu.YArm)).X, DecimalPointRounding);
                    }

                    // Number of trial angles from start to end inclusive, at least one; e.g. 20°
                    // to 80° at pitch 1 gives floor(60) + 1 = 61, and an end below the start still
                    // gives one wedge.
                    int kusabiLength = (int)(Math.Floor((omegaEnd2 - omegaStart2) / kusabiPitch) + 1);
                    kusabiLength = Math.Max(kusabiLength, 1);
                    for (int j = 0; j < kusabiLength; j++)
                    {
                        KusabiDoatsu eachKusabiDoatsu = new KusabiDoatsu();
                        // Angles step up from omegaStart; in this path omegaStart2 equals
                        // omegaStart, so the count above matches these angles.
                        double omega = omegaStart + j * kusabiPitch; // [dgree]
                        double omegaRad = MathUtils.ToRadians(omega);
                        // Both are filled by Geometry.Hdivide from the wedge polygon and tZ; the
                        // on-water part is weighed with gammaS and the in-water part with gammaSW
                        // below.
                        Polygon polygonInWater = new Polygon();
                        Polygon polygonOnWater = new Polygon();

                        Polygon doatsuPolygon = new Polygon();
                        doatsuPolygon.Add(p0);
                        doatsuPolygon.Add(p3);

                        // Without seismic terms, the wedge top depends on where the slip line from
                        // p0 at angle ω reaches the ground: over the shelf, beyond the slope top,
                        // or on the slope itself.
                        if (!earthquake) {
                            // 横幅
                            if (result.EachRow[i].BottomRetainingWallBackPoints.X + tB / Math.Tan(omegaRad) <= p3.X + bt)
                            {
                                // The slip line reaches height tB at x = p0.X + tB/tan ω, still
                                // over the shelf, so the wedge is the triangle p0, p3, that point;
                                // e.g. tB = 3 and ω = 45° put the corner 3 to the right of p0.
                                doatsuPolygon.Add(new Vector(result.EachRow[i].BottomRetainingWallBackPoints.X + tB / Math.Tan(omegaRad), tB));
                                Geometry.Hdivide(doatsuPolygon, tZ, polygonOnWater, polygonInWater);
                            }
                            else if (result.EachRow[i].BottomRetainingWallBackPoints.X + (tB + h0) / Math.Tan(omegaRad) >= rightBorderKeyPoint4Bottom.X)
                            {

                                // The slip line is tested at height tB + h0 and passes beyond the
                                // slope top, so the polygon follows the ground. For a negative bt
                                // the slope's crossing with the vertical above p3 and the slope
                                // top are used, or the point h0 above p3 when GetIntersection
                                // reports no crossing.
                                if (bt < 0)
                                {
                                    Vector ret = default;
                                    if (GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, p3, new Vector(p3.X, p3.Y + h0), ref ret))
                                    {
                                        doatsuPolygon.Add(DeepCopyUtils.DeepCopy(ret));
                                        doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                    }
                                    else
                                    {
                                        doatsuPolygon.Add(new Vector(p3.X, p3.Y + h0));
                                    }
                                }
                                else
                                {
                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                }
                                // The slip line's exit at height tB + h0 closes the polygon and is
                                // the far end used for the live load.
                                var rightBottomIntersectionPoint = new Vector(p0.X + (tB + h0) / Math.Tan(omegaRad), tB + h0);
                                doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBottomIntersectionPoint));
                                Geometry.Hdivide(doatsuPolygon, tZ, polygonOnWater, polygonInWater);

                                // Live-load strip: it starts l1 past the slope top, but not left
                                // of p3 when bt < 0 or of x = 0 otherwise, and ends l2 past the
                                // slope top, or never when L2 is not considered; the end is kept
                                // at or after the start.
                                double ex = bt < 0 ? p3.X : 0;
                                var l1IntersectionPoint = Math.Max(rightBorderKeyPoint4Bottom.X + l1, ex);
                                double l2IntersectionPoint = considerL2 ? rightBorderKeyPoint4Bottom.X + l2 : double.MaxValue; // l2は考慮しないフラグ

                                l2IntersectionPoint = Math.Max(l1IntersectionPoint, l2IntersectionPoint);
                                // Bq is the part of the strip under the wedge top: 0 when the exit
                                // lies at or before the strip start, otherwise up to the strip
                                // end. E.g. slope top x = 5, l1 = 1, l2 = 4: an exit at 8 gives 8
                                // − 6 = 2, an exit at 10 gives 9 − 6 = 3.
                                if (!(rightBottomIntersectionPoint.X <= l1IntersectionPoint))
                                {
                                    if (l2IntersectionPoint <= rightBottomIntersectionPoint.X)
                                    {
                                        eachKusabiDoatsu.Bq = MathUtils.RoundOff(l2IntersectionPoint - l1IntersectionPoint, DecimalPointRounding);
                                    }
                                    else
                                    {
                                        eachKusabiDoatsu.Bq = MathUtils.RoundOff(rightBottomIntersectionPoint.X - l1IntersectionPoint, DecimalPointRounding);
                                    }
                                }
                            }
                            else
                            {
                                // The slip line exits on the slope. The polygon takes the slope
                                // foot, or for a negative bt the slope's crossing with the
                                // vertical above p3, and then the slip line's crossing with the
                                // slope line.
                                if (bt < 0)
                                {
                                    var topIntersectionPoint = GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, p3, new Vector(p3.X, p3.Y + h0));
                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(topIntersectionPoint));
                                }
                                else
                                {
                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                }
                                // Second point on the slip line, one cosine step right of p0 at
                                // height sin ω; the line through p0 and this point rises at angle
                                // ω when p0 lies on y = 0.
                                var rightIntersectionPoint = new Vector(p0.X + Math.Cos(omegaRad), Math.Sin(omegaRad));
                                doatsuPolygon.Add(GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, p0, rightIntersectionPoint));
                                Geometry.Hdivide(doatsuPolygon, tZ, polygonOnWater, polygonInWater);
                            }
                        }
                        else // 地震時
                        {
                            // Earthquake geometry: the vertical through p3 is crossed with the
                            // slope line to find the ground level p1 above the wall top.
                            var topIntersectionPoint = GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, p3,
                                                                                new Vector(p3.X, p3.Y - 1)
                                                                                );
                            Vector p1 = default, p2 = default;
                            // p1 is h0 above p3 when that crossing lies above the slope top, and
                            // p3 itself when there is no crossing or it lies below the shelf;
                            // otherwise it is the crossing.
                            if (rightBorderKeyPoint4Bottom.Y < topIntersectionPoint.Y)
                            {
                                p1 = new Vector(p3.X, p3.Y + h0);
                            }
                            // A flat fill (H0 = 0) has no slope line to cross: the ground is at p3.
                            else if (topIntersectionPoint.IsEmpty || topIntersectionPoint.Y < rightBorderKeyPoint3Bottom.Y)
                            {
                                p1 = DeepCopyUtils.DeepCopy(p3);
                            }
                            else
                            {
                                p1 = DeepCopyUtils.DeepCopy(topIntersectionPoint);
                            }
                            // p2 lies Z below p1 on the same vertical; between p2 and p1 lies the
                            // crack zone at the wall top.
                            p2 = new Vector(p3.X, p1.Y - Z);

                            var tp0 = DeepCopyUtils.DeepCopy(p0);
                            var tomega2 = new Vector(tp0.X + Math.Cos(omegaRad), Math.Sin(omegaRad));
                            // tp20 is where the slip line meets the vertical through p3.
                            var tp20 = GeoUtils.GetIntersection(p1, p2 + new Vector(0, -1), tp0, tomega2);

                            // If the slip line meets that vertical inside the crack zone, the
                            // wedge is p0, p3, p1, tp20. L is then the slip length up to the wall
                            // top, the horizontal distance p3 − p0 over cos ω.
                            if (p2.Y <= tp20.Y && tp20.Y <= p1.Y)
                            {
                                doatsuPolygon.Add(DeepCopyUtils.DeepCopy(p1));
                                doatsuPolygon.Add(DeepCopyUtils.DeepCopy(tp20));
                                Geometry.Hdivide(doatsuPolygon, tZ, polygonOnWater, polygonInWater);

                                eachKusabiDoatsu.L = MathUtils.RoundOff((result.EachRow[i].TopRetainingWallBackPoints.X - result.EachRow[i].BottomRetainingWallBackPoints.X) / Math.Cos(omegaRad), DecimalPointRounding);
                            }
                            else
                            {
                                // 横幅
                                if (result.EachRow[i].BottomRetainingWallBackPoints.X + (tB - Z) / Math.Tan(omegaRad) <= p3.X + bt)
                                {
                                    // Otherwise the wedge top is lowered by Z. The slip line runs
                                    // up to height tB − Z, and a vertical crack face joins it to
                                    // the surface at tB. Over the shelf the polygon gets both
                                    // points, and L = (tB − Z)/tan ω / cos ω.
                                    doatsuPolygon.Add(new Vector(result.EachRow[i].BottomRetainingWallBackPoints.X + (tB - Z) / Math.Tan(omegaRad), tB));
                                    doatsuPolygon.Add(new Vector(result.EachRow[i].BottomRetainingWallBackPoints.X + (tB - Z) / Math.Tan(omegaRad), tB - Z));
                                    Geometry.Hdivide(doatsuPolygon, tZ, polygonOnWater, polygonInWater);

                                    eachKusabiDoatsu.L = MathUtils.RoundOff((tB - Z) / Math.Tan(omegaRad) / Math.Cos(omegaRad), DecimalPointRounding);
                                }
                                else if (result.EachRow[i].BottomRetainingWallBackPoints.X + (tB + h0 - Z) / Math.Tan(omegaRad) >= rightBorderKeyPoint4Bottom.X)
                                {
                                    // Beyond the slope top at the lowered height, the ground
                                    // corners are added as in the static case, negative bt
                                    // included.
                                    if (bt < 0)
                                    {
                                        Vector ret = default;
                                        if (GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, p3, new Vector(p3.X, p3.Y + h0), ref ret))
                                        {
                                            doatsuPolygon.Add(DeepCopyUtils.DeepCopy(ret));
                                            doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                        }
                                        else
                                        {
                                            doatsuPolygon.Add(new Vector(p3.X, p3.Y + h0));
                                        }
                                    }
                                    else
                                    {
                                        doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                        doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                    }

                                    // Both points share x = p0.X + (tB + h0 − Z)/tan ω: the first
                                    // lies on the level ground, the second is the crack bottom on
                                    // the slip line.
                                    var rightIntersectionPoint1 = new Vector(p0.X + (tB + h0 - Z) / Math.Tan(omegaRad), tB + h0);
                                    var rightIntersectionPoint2 = new Vector(p0.X + (tB + h0 - Z) / Math.Tan(omegaRad), tB + h0 - Z);
                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightIntersectionPoint1));
                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightIntersectionPoint2));

                                    // L runs along the slip line from p0 to the crack bottom.
                                    eachKusabiDoatsu.L = MathUtils.RoundOff((rightIntersectionPoint2.X - p0.X) / Math.Cos(omegaRad), DecimalPointRounding);

                                    Geometry.Hdivide(doatsuPolygon, tZ, polygonOnWater, polygonInWater);


                                    // Live-load width as in the static case, measured to the
                                    // surface point above the crack.
                                    double ex = bt < 0 ? p3.X : 0;
                                    var l1IntersectionPoint = Math.Max(rightBorderKeyPoint4Bottom.X + l1, ex);
                                    double l2IntersectionPoint = considerL2 ? rightBorderKeyPoint4Bottom.X + l2 : double.MaxValue; // l2は考慮しないフラグ

                                    l2IntersectionPoint = Math.Max(l1IntersectionPoint, l2IntersectionPoint);
                                    if (!(rightIntersectionPoint1.X <= l1IntersectionPoint))
                                    {
                                        if (l2IntersectionPoint <= rightIntersectionPoint1.X)
                                        {
                                            eachKusabiDoatsu.Bq = MathUtils.RoundOff(l2IntersectionPoint - l1IntersectionPoint, DecimalPointRounding);
                                        }
                                        else
                                        {
                                            eachKusabiDoatsu.Bq = MathUtils.RoundOff(rightIntersectionPoint1.X - l1IntersectionPoint, DecimalPointRounding);
                                        }
                                    }
                                }
                                else
                                {
                                    // The slip line exits below the slope. tp2 is its crossing
                                    // with the slope line moved down by Z, and tp3 the point of
                                    // the real slope straight above tp2, so the crack face runs
                                    // vertically from tp3 to tp2.
                                    if (bt < 0)
                                    {
                                        var topIntersectionPoint2 = GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, p3, new Vector(p3.X, p3.Y + h0));
                                        doatsuPolygon.Add(DeepCopyUtils.DeepCopy(topIntersectionPoint2));
                                    }
                                    else
                                    {
                                        doatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                    }
                                    var tomega = new Vector(p0.X + Math.Cos(omegaRad), Math.Sin(omegaRad));
                                    var tp00 = DeepCopyUtils.DeepCopy(p0);
                                    var tp2 = GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom + new Vector(0, -Z), rightBorderKeyPoint4Bottom + new Vector(0, -Z), tp00, tomega);
                                    var tp3 = GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, new Vector(tp2.X, 0), new Vector(tp2.X, 10));

                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(tp3));
                                    doatsuPolygon.Add(DeepCopyUtils.DeepCopy(tp2));

                                    // L is measured along the slip line from p0 to tp2.
                                    eachKusabiDoatsu.L = MathUtils.RoundOff((tp2.X - p0.X) / Math.Cos(omegaRad), DecimalPointRounding);

                                    Geometry.Hdivide(doatsuPolygon, tZ, polygonOnWater, polygonInWater);
                                }
                            }
                        }

                        // In earthquake cases the live load is dropped unless it is to be kept,
                        // and this happens before W adds Bq·q.
                        if (!values.ConsidersLiveLoadDuringEarthquake && duringEarthquake)
                        {
                            eachKusabiDoatsu.Bq = 0;
                        }

                        // The parts are rounded before their areas are taken, so W matches the
                        // stored polygons.
                        Geometry.PolygonRoundOff3(polygonOnWater);

                        Geometry.PolygonRoundOff3(polygonInWater);

                        double InWaterArea = MathUtils.RoundOff(polygonInWater.GetArea(), DecimalPointRounding);
                        double OnWaterArea = MathUtils.RoundOff(polygonOnWater.GetArea(), DecimalPointRounding);

                        // Weight: submerged area times gammaSW, dry area times gammaS, plus q over
                        // Bq; e.g. 4 m² in water at 10, 6 m² dry at 18 and Bq = 2 at q = 10 give
                        // 40 + 108 + 20 = 168.
                        eachKusabiDoatsu.W = MathUtils.RoundOff(InWaterArea * gammaSW + OnWaterArea * gammaS + eachKusabiDoatsu.Bq * q, DecimalPointRounding);

                        eachKusabiDoatsu.InWaterPolygon = polygonInWater;
                        eachKusabiDoatsu.OnWaterPolygon = polygonOnWater;

                        eachKusabiDoatsu.Omega = MathUtils.RoundOff(omega, DecimalPointRounding);

                        // Wall back angle for the force balance: the given one when specifyAlpha
                        // is set, else the row's Alpha.
                        var alpha1 = specifyAlpha ? alpha : result.EachRow[i].Alpha;

                        // P = [W·(1/cos θE)·sin(ω − φ + θE) − c·L·cos φ] / cos(ω − φ − α − δ).
                        // Outside earthquake θE = 0, and L is assigned only in the seismic
                        // branches. E.g. W = 100, ω = 55°, φ = 30°, α = 0, δ = 20°, c = 0 gives
                        // 100·sin 25°/cos 5° ≈ 42.42.
                        var numerator = eachKusabiDoatsu.W
                                    * (1 / Math.Cos(MathUtils.ToRadians(thetaE)))
                                    * Math.Sin(MathUtils.ToRadians(omega - phi + thetaE))
                                    - cs * eachKusabiDoatsu.L * Math.Cos(MathUtils.ToRadians(phi));

                        var denominator = Math.Cos(MathUtils.ToRadians(omega - phi - alpha1 - delta));

                        eachKusabiDoatsu.P = MathUtils.RoundOff(numerator / denominator, DecimalPointRounding);
                        // P is resolved along the direction δ + α; with the numbers above Ph ≈
                        // 42.42·cos 20° ≈ 39.86 and Pv ≈ 42.42·sin 20° ≈ 14.51.
                        eachKusabiDoatsu.Ph = MathUtils.RoundOff(eachKusabiDoatsu.P * Math.Cos(MathUtils.ToRadians(delta + alpha1)), DecimalPointRounding);
                        eachKusabiDoatsu.Pv = MathUtils.RoundOff(eachKusabiDoatsu.P * Math.Sin(MathUtils.ToRadians(delta + alpha1)), DecimalPointRounding);
                        eachKusabiDoatsu.Bq = Math.Max(eachKusabiDoatsu.Bq, 0);
                        eachKusabiDoatsu.Bq2 = Math.Max(eachKusabiDoatsu.Bq2, 0);

                        totalKusabiDoatsu.list.Add(eachKusabiDoatsu);
                    }
                    // θE and Z are the same for every row and are stored with each row's wedges.
                    totalKusabiDoatsu.ThetaE = thetaE;
                    totalKusabiDoatsu.Z = Z;

                    result.EachRow[i].Doatsu = DeepCopyUtils.DeepCopy(totalKusabiDoatsu);
                }
                else
                {
                    // Cut-slope path: P and B are the foot and top of the wall back. The ground
                    // may also be bounded by a back slope of gradient 1:n3, and the wedge ends at
                    // whichever boundary its slip line reaches first.
                    Vector P = result.EachRow[i].BottomRetainingWallBackPoints;
                    Vector B = result.EachRow[i].TopRetainingWallBackPoints;

                    // Direction of the wall back less a quarter turn, in degrees; the smaller of
                    // this and the row's Alpha limits the last trial angle.
                    double sloping_angle = MathUtils.ToDegrees((B - P).Angle - Math.PI / 2); // 土留め壁が傾斜している角度
                    double omegaStart2, omegaEnd2;

                    omegaStart2 = omegaStart;
                    // A negative limit lowers the end from 90°, capped by omegaEnd, and the start
                    // is pulled down to the end so the range is never empty; e.g. start 30 and end
                    // 25 give one wedge at 25°.
                    omegaEnd2 = Math.Min(result.EachRow[i].Alpha, sloping_angle) < 0 ? 90 + Math.Min(result.EachRow[i].Alpha, sloping_angle) : 90;
                    omegaEnd2 = Math.Min(omegaEnd, omegaEnd2);
                    omegaStart2 = Math.Min(omegaStart2, omegaEnd2);

                    int kusabiLength = (int)(Math.Floor((omegaEnd2 - omegaStart2) / kusabiPitch) + 1);
                    kusabiLength = Math.Max(kusabiLength, 1);
                    TotalKusabiDoatsu totalKusabiDoatsu = new TotalKusabiDoatsu
                    {
                        list = new List<KusabiDoatsu>(),
                        Alpha = result.EachRow[i].Alpha,
                    };

                    // Row height and water depth follow the same rules as in the single-wedge
                    // path.
                    double tB = 0;
                    if (kagoMethod == KagoMethodType.Quadrangle)
                    {
                        tB = h1;
                    }
                    else if (kagoMethod == KagoMethodType.Manual)
                    {
                        if (retainingWall != RetainingWallType.Free)
                        {
                            tB = h * (n - i);
                        }
                        else
                        {
                            tB = values.BackBorderLine.Last().Y - h * i;
                        }
                    }

                    double tZ = Math.Max(waterLevel - h * i, 0);
                    // The thrust arm is placed at one third of the height, as in the single-wedge
                    // path.
                    if (kagoMethod == KagoMethodType.Quadrangle)
                    {
                        totalKusabiDoatsu.YArm = MathUtils.RoundOff(h1 / 3, DecimalPointRounding);
                        totalKusabiDoatsu.XArm = retainingWall == RetainingWallType.Leaning ? MathUtils.RoundOff(b2 + h1 / 3 * n1, DecimalPointRounding) : MathUtils.RoundOff(b2 - h1 / 3 * n1, DecimalPointRounding);
                    }
                    else if (kagoMethod == KagoMethodType.Manual)
                    {
                        totalKusabiDoatsu.YArm = MathUtils.RoundOff(tB / 3, DecimalPointRounding);
                        totalKusabiDoatsu.XArm = MathUtils.RoundOff(GeoUtils.GetIntersection(B, P,
                                                                                     new Vector(0, totalKusabiDoatsu.YArm),
                                                                                     new Vector(1, totalKusabiDoatsu.YArm)).X, DecimalPointRounding);
                    }

                    // Where the horizontal at this row's base i·H meets the back border. Each
                    // sloped segment whose first point lies at or below that height is tried and
                    // the last one wins; with none it stays default. It is read only for free
                    // walls.
                    Vector bottomLeftKeyPoint = default;
                    for (int j = 0; j < values.BackBorderLine.Count() - 1; j++) // backBorderLineの個数分繰り返す
                    {
                        if (values.BackBorderLine[j].Y != values.BackBorderLine[j + 1].Y) // もし傾斜なら...
                        {
                            if (i * values.H >= values.BackBorderLine[j].Y)
                            {
                                bottomLeftKeyPoint = GeoUtils.GetIntersection(new Vector(0, i * values.H), new Vector(1, i * values.H),
                                                              values.BackBorderLine[j], values.BackBorderLine[j + 1]);
                            }
                        }
                    }

                    // Ground of this row: B, the shelf end bt to the right, the slope top h0
                    // higher at gradient 1:n2, and a point one unit past the slope top that fixes
                    // the level ground beyond it.
                    var bottomRightKeyPoint = DeepCopyUtils.DeepCopy(B);
                    var rightBorderKeyPoint3Top = B + new Vector(bt, 0);
                    var rightBorderKeyPoint3Bottom = DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Top);
                    var rightBorderKeyPoint4Bottom = rightBorderKeyPoint3Bottom + new Vector(h0 * n2, h0);
                    var rightBorderKeyPoint4Bottom2 = DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom);
                    var topRightIntersectionPoint = rightBorderKeyPoint4Bottom2 + new Vector(1, 0);

                    Vector rightBottomKeyPoint = default;
                    Vector leftTopKeyPoint = default;
                    if (kagoMethod == KagoMethodType.Quadrangle)
                    {
                        // The back slope runs from rightBottomKeyPoint on y = 0 up to
                        // leftTopKeyPoint, with n3 horizontal per unit height; for the quadrangle
                        // layout it reaches height h1 + h0.
                        rightBottomKeyPoint = new Vector(b2 + values.Bc, 0);
                        leftTopKeyPoint = new Vector(rightBottomKeyPoint.X + (h1 + h0) * n3, h1 + h0);
                    }
                    else if (kagoMethod == KagoMethodType.Manual)
                    {
                        // For manual layouts the foot x depends on the wall type and grows by
                        // i·h·n3 per row, minus i·h·N1 for leaning and gravity walls. The back
                        // slope then rises to the height of the slope top, and other wall types
                        // leave the foot at default.
                        if (retainingWall == RetainingWallType.Free)
                        {
                            rightBottomKeyPoint = new Vector(P.X + values.Bc - bottomLeftKeyPoint.X + i * h * n3, 0);
                        }
                        else if (retainingWall == RetainingWallType.Leaning)
                        {
                            rightBottomKeyPoint = new Vector(values.N1 * h + values.RowN[0] * values.B + values.Bc - i * h * values.N1 + i * h * values.N3, 0);
                        }
                        else if (retainingWall == RetainingWallType.Gravity)
                        {
                            rightBottomKeyPoint = new Vector(values.RowN[0] * values.B + values.Bc - i * h * values.N1 + i * h * values.N3, 0);
                        }

                        leftTopKeyPoint = new Vector(rightBottomKeyPoint.X + values.N3 * rightBorderKeyPoint4Bottom2.Y, rightBorderKeyPoint4Bottom2.Y);
                    }

                    // When the back slope foot lies at or left of the wall back foot, trial angles
                    // start no lower than the back slope angle atan2(1, n3) in degrees, and the
                    // count is redone; e.g. n3 = 0.5 gives 63.43°.
                    if (Geometry.LTE(MathUtils.RoundOff(rightBottomKeyPoint.X - P.X, DecimalPointRounding), 0))
                    {
                        double tmpomegaStart = MathUtils.ToDegrees(Math.Atan2(1, n3));
                        omegaStart2 = Math.Max(omegaStart2, tmpomegaStart);
                        kusabiLength = (int)(Math.Floor((omegaEnd2 - omegaStart2) / kusabiPitch) + 1);
                        kusabiLength = Math.Max(kusabiLength, 1);
                    }
                    for (int j = 0; j < kusabiLength; j++)
                    {
                        KusabiDoatsu eachKusabiDoatsu = new KusabiDoatsu();
                        // Angles here start at omegaStart2, which may have been raised above.
                        double omega = omegaStart2 + j * kusabiPitch; // [dgree]
                        var omegaRad = MathUtils.ToRadians(omega);

                        // As in the single-wedge path, the second point sits one cosine step right
                        // of P at height sin ω.
                        var bottomIntersectionPoint = DeepCopyUtils.DeepCopy(P);
                        var bottomIntersectionPoint2 = new Vector(bottomIntersectionPoint.X + Math.Cos(omegaRad), Math.Sin(omegaRad));

                        // The slip line is crossed with four boundaries: the shelf level through
                        // B, the slope, the level ground past the slope top, and the back slope.
                        // Each crossing passes through Geometry.VectorRoundOff3 before the range
                        // checks.
                        var topRightIntersectionPoint2 = GeoUtils.GetIntersection(bottomIntersectionPoint,
                                                                                  bottomIntersectionPoint2,
                                                                                  bottomRightKeyPoint, rightBorderKeyPoint3Top + new Vector(1, 0));
                        Geometry.VectorRoundOff3(topRightIntersectionPoint2);

                        var leftTopIntersectionPoint = GeoUtils.GetIntersection(bottomIntersectionPoint,
                                                                                bottomIntersectionPoint2,
                                                                                rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom);
                        Geometry.VectorRoundOff3(leftTopIntersectionPoint);


                        var rightIntersectionPoint = GeoUtils.GetIntersection(bottomIntersectionPoint,
                                                                              bottomIntersectionPoint2,
                                                                              rightBorderKeyPoint4Bottom2, topRightIntersectionPoint);
                        Geometry.VectorRoundOff3(rightIntersectionPoint);

                        var topLeftIntersectionPoint = GeoUtils.GetIntersection(bottomIntersectionPoint,
                                                                                bottomIntersectionPoint2,
                                                                                rightBottomKeyPoint, leftTopKeyPoint);
                        Geometry.VectorRoundOff3(topLeftIntersectionPoint);

                        // Slip length to each boundary actually hit, or null; a crossing counts
                        // only if it is not empty and lies on the bounded part of that boundary.
                        // Index 4 is never filled.
                        double?[] length = new double?[5];

                        if (Geometry.LTE(bottomRightKeyPoint.X, topRightIntersectionPoint2.X) && Geometry.LTE(topRightIntersectionPoint2.X, rightBorderKeyPoint3Top.X)
                            && Geometry.LTE(bottomRightKeyPoint.Y, topRightIntersectionPoint2.Y) && Geometry.LTE(topRightIntersectionPoint2.Y, rightBorderKeyPoint3Top.Y)
                            && !topRightIntersectionPoint2.IsEmpty)
                        {
                            length[0] = MathUtils.RoundOff(Math.Sqrt(Math.Pow(topRightIntersectionPoint2.X - bottomIntersectionPoint.X, 2) +
                                                   Math.Pow(topRightIntersectionPoint2.Y - bottomIntersectionPoint.Y, 2)), DecimalPointRounding);
                        }
                        // A slope crossing counts only when there is a slope, h0 > 0.
                        if (Geometry.LTE(rightBorderKeyPoint3Bottom.X, leftTopIntersectionPoint.X) && Geometry.LTE(leftTopIntersectionPoint.X, rightBorderKeyPoint4Bottom.X)
                            && Geometry.LTE(rightBorderKeyPoint3Bottom.Y, leftTopIntersectionPoint.Y) && Geometry.LTE(leftTopIntersectionPoint.Y, rightBorderKeyPoint4Bottom.Y)
                            && h0 > 0 && !leftTopIntersectionPoint.IsEmpty)
                        {
                            length[1] = MathUtils.RoundOff(Math.Sqrt(Math.Pow(leftTopIntersectionPoint.X - bottomIntersectionPoint.X, 2) +
                                                   Math.Pow(leftTopIntersectionPoint.Y - bottomIntersectionPoint.Y, 2)), DecimalPointRounding);

                        }
                        // Past the slope top the ground has no right end, so only the lower x
                        // bound is checked.
                        if (Geometry.LTE(rightBorderKeyPoint4Bottom2.X, rightIntersectionPoint.X) && !rightIntersectionPoint.IsEmpty)
                        {
                            length[2] = MathUtils.RoundOff(Math.Sqrt(Math.Pow(rightIntersectionPoint.X - bottomIntersectionPoint.X, 2) +
                                                    Math.Pow(rightIntersectionPoint.Y - bottomIntersectionPoint.Y, 2)), DecimalPointRounding);
                        }
                        if (Geometry.LTE(rightBottomKeyPoint.X, topLeftIntersectionPoint.X) && Geometry.LTE(topLeftIntersectionPoint.X, leftTopKeyPoint.X)
                            && Geometry.LTE(rightBottomKeyPoint.Y, topLeftIntersectionPoint.Y) && Geometry.LTE(topLeftIntersectionPoint.Y, leftTopKeyPoint.Y)
                            && !topLeftIntersectionPoint.IsEmpty)
                        {
                            length[3] = MathUtils.RoundOff(Math.Sqrt(Math.Pow(topLeftIntersectionPoint.X - bottomIntersectionPoint.X, 2) +
                                                    Math.Pow(topLeftIntersectionPoint.Y - bottomIntersectionPoint.Y, 2)), DecimalPointRounding);
                            // A back slope crossing is discarded again when ω is at or above the
                            // back slope angle atan2(1, n3).
                            if (Geometry.GTE(omega, MathUtils.ToDegrees(Math.Atan2(1, n3))))
                            {
                                length[3] = default;
                            }
                        }
                        // The shortest length marks the boundary reached first. Min skips nulls,
                        // so at least one entry must be set, or Value throws; on equal lengths the
                        // lowest index wins, e.g. shelf before slope at the shelf end.
                        double minLength = length.Min().Value;
                        var minLengthInt = -1;
                        for (int k = 0; k < length.Count(); k++)
                        {
                            if (length[k] == minLength)
                            {
                                minLengthInt = k;
                                break;
                            }
                        }

                        eachKusabiDoatsu.L = MathUtils.RoundOff(minLength, DecimalPointRounding);

                        // Each case builds the wedge from P and B along the ground to the slip
                        // line's exit. It replaces the wedge with what ZHeightArea returns for Z
                        // (0 outside earthquake), splits it at tZ, and weighs it; case 3 also
                        // splits it into W and W2.
                        var tDoatsuPolygon = new Polygon();
                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(P));
                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(B));
                        var polygonInWater = new Polygon();
                        var polygonOnWater = new Polygon();
                        switch (minLengthInt)
                        {
                            // Exit over the shelf: the wedge is the triangle P, B, crossing.
                            case 0:
                                tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(topRightIntersectionPoint2));

                                // Ground profile handed to ZHeightArea: B only when the shelf runs
                                // right of it (bt ≥ 0), then the shelf end, the slope top and the
                                // level-ground point.
                                var surfaceLine0 = new List<Vector>();
                                if (bt >= 0)
                                {
                                    surfaceLine0.Add(bottomRightKeyPoint);
                                }
                                surfaceLine0.Add(rightBorderKeyPoint3Bottom);
                                surfaceLine0.Add(rightBorderKeyPoint4Bottom2);
                                surfaceLine0.Add(topRightIntersectionPoint);

                                Vector topPoint0 = default;
                                tDoatsuPolygon = DeepCopyUtils.DeepCopy(ZHeightArea(Z, tDoatsuPolygon, surfaceLine0, B,
                                                                                    new List<Vector> { tDoatsuPolygon[0], tDoatsuPolygon.Last() }, ref topPoint0));

                                Geometry.Hdivide(tDoatsuPolygon, tZ, polygonOnWater, polygonInWater);

                                Geometry.PolygonRoundOff3(polygonOnWater);
                                Geometry.PolygonRoundOff3(polygonInWater);

                                eachKusabiDoatsu.OnWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonOnWater);
                                eachKusabiDoatsu.InWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonInWater);
                                eachKusabiDoatsu.W = MathUtils.RoundOff(MathUtils.RoundOff(polygonInWater.GetArea(), DecimalPointRounding) * gammaSW + MathUtils.RoundOff(polygonOnWater.GetArea(), DecimalPointRounding) * gammaS + eachKusabiDoatsu.Bq * q, DecimalPointRounding);

                                break;

                            // Exit on the slope: P and B, then the slope foot or, for a negative
                            // bt, the slope's crossing with the vertical above B, then the
                            // crossing.
                            case 1:
                                if (bt < 0)
                                {
                                    var rightIntersectionPoint2 = GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, B, B + new Vector(0, h0));
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightIntersectionPoint2));
                                }
                                else
                                {
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                }

                                tDoatsuPolygon.Add(new Vector(leftTopIntersectionPoint.X, leftTopIntersectionPoint.Y));

                                var surfaceLine1 = new List<Vector>();
                                if (bt >= 0)
                                {
                                    surfaceLine1.Add(bottomRightKeyPoint);
                                }

                                surfaceLine1.Add(rightBorderKeyPoint3Bottom);
                                surfaceLine1.Add(rightBorderKeyPoint4Bottom2);
                                surfaceLine1.Add(topRightIntersectionPoint);

                                Vector topPoint1 = default;
                                tDoatsuPolygon = DeepCopyUtils.DeepCopy(ZHeightArea(Z, tDoatsuPolygon, surfaceLine1, B, new List<Vector>() { tDoatsuPolygon[0], tDoatsuPolygon.Last() }, ref topPoint1));

                                Geometry.Hdivide(tDoatsuPolygon, tZ, polygonOnWater, polygonInWater);
                                Geometry.PolygonRoundOff3(polygonOnWater);
                                Geometry.PolygonRoundOff3(polygonInWater);
                                eachKusabiDoatsu.OnWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonOnWater);
                                eachKusabiDoatsu.InWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonInWater);
                                eachKusabiDoatsu.W = MathUtils.RoundOff(MathUtils.RoundOff(polygonInWater.GetArea(), DecimalPointRounding) * gammaSW + MathUtils.RoundOff(polygonOnWater.GetArea(), DecimalPointRounding) * gammaS + eachKusabiDoatsu.Bq * q, DecimalPointRounding);
                                break;

                            // Exit past the slope top: the slope corners as in the single-wedge
                            // path, a point at slope-top height at the crossing's x, and the
                            // crossing itself.
                            case 2:
                                if (bt < 0)
                                {
                                    Vector ret2 = default;
                                    if (GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, B, new Vector(B.X, B.Y + h0), ref ret2))
                                    {
                                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(ret2));
                                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                    }
                                    else
                                    {
                                        tDoatsuPolygon.Add(new Vector(B.X, B.Y + h0));
                                    }
                                }
                                else
                                {
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                }

                                tDoatsuPolygon.Add(new Vector(rightIntersectionPoint.X, rightBorderKeyPoint4Bottom2.Y));
                                tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightIntersectionPoint));

                                var surfaceLine2 = new List<Vector>();
                                if (bt >= 0)
                                {
                                    surfaceLine2.Add(bottomRightKeyPoint);
                                }
                                surfaceLine2.Add(rightBorderKeyPoint3Bottom);
                                surfaceLine2.Add(rightBorderKeyPoint4Bottom2);
                                surfaceLine2.Add(topRightIntersectionPoint);

                                Vector topPoint2 = default;
                                tDoatsuPolygon = DeepCopyUtils.DeepCopy(ZHeightArea(Z, tDoatsuPolygon, surfaceLine2, B,
                                                                       new List<Vector> { tDoatsuPolygon[0], tDoatsuPolygon.Last() }, ref topPoint2));

                                Geometry.Hdivide(tDoatsuPolygon, tZ, polygonOnWater, polygonInWater);

                                // Live-load width up to topPoint2 from ZHeightArea. The strip
                                // starts l1 past the slope top, not left of B.X for negative bt or
                                // of 0 otherwise, and has no end without L2; e.g. slope top 5, l1
                                // = 1 and topPoint2.X = 7 give Bq = 1.
                                double ex = bt < 0 ? B.X : 0;
                                var l1Point = Math.Max(rightBorderKeyPoint4Bottom.X + l1, ex);
                                double l2Point = considerL2 ? rightBorderKeyPoint4Bottom.X + l2 : double.MaxValue;
                                if (!Geometry.LTE(topPoint2.X, l1Point))
                                {
                                    if (Geometry.LTE(l2Point, topPoint2.X))
                                    {
                                        eachKusabiDoatsu.Bq = MathUtils.RoundOff(l2Point - l1Point, DecimalPointRounding);
                                    }
                                    else
                                    {
                                        eachKusabiDoatsu.Bq = MathUtils.RoundOff(topPoint2.X - l1Point, DecimalPointRounding);
                                    }
                                }
                                // As in the plain case, live load is dropped under earthquake
                                // unless it is kept, before W takes Bq·q.
                                if (!values.ConsidersLiveLoadDuringEarthquake && duringEarthquake)
                                {
                                    eachKusabiDoatsu.Bq = 0;
                                }

                                Geometry.PolygonRoundOff3(polygonOnWater);
                                Geometry.PolygonRoundOff3(polygonInWater);
                                eachKusabiDoatsu.OnWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonOnWater);
                                eachKusabiDoatsu.InWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonInWater);
                                eachKusabiDoatsu.W = MathUtils.RoundOff(MathUtils.RoundOff(polygonInWater.GetArea(), DecimalPointRounding) * gammaSW + MathUtils.RoundOff(polygonOnWater.GetArea(), DecimalPointRounding) * gammaS + eachKusabiDoatsu.Bq * q, DecimalPointRounding);
                                break;

                            // Exit on the back slope. The code finds which ground part the back
                            // slope meets (shelf, slope or level ground) and follows the ground
                            // from B to there, then down the back slope to the slip line crossing.
                            // If none matches, the polygon keeps only P and B.
                            case 3:
                                var backSlopeIntersection1 = GeoUtils.GetIntersection(rightBottomKeyPoint, leftTopKeyPoint, bottomRightKeyPoint, rightBorderKeyPoint3Top);
                                var backSlopeIntersection2 = GeoUtils.GetIntersection(rightBottomKeyPoint, leftTopKeyPoint, rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom);
                                var backSlopeIntersection3 = GeoUtils.GetIntersection(rightBottomKeyPoint, leftTopKeyPoint, rightBorderKeyPoint4Bottom2, topRightIntersectionPoint);
                                if (Geometry.LTE(bottomRightKeyPoint.X, backSlopeIntersection1.X) && Geometry.LTE(backSlopeIntersection1.X, rightBorderKeyPoint3Top.X) && !backSlopeIntersection1.IsEmpty)
                                {
                                    // The back slope meets the shelf: its crossing with the shelf,
                                    // then the slip line crossing.
                                    tDoatsuPolygon.Add(GeoUtils.GetIntersection(bottomRightKeyPoint, rightBorderKeyPoint3Top, rightBottomKeyPoint, leftTopKeyPoint));
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(topLeftIntersectionPoint));
                                }
                                else if (GeoUtils.IsIntersect(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, rightBottomKeyPoint, leftTopKeyPoint))
                                {
                                    if (bt < 0)
                                    {
                                        var slopeTopIntersection = GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, B, new Vector(B.X, B.Y + h0));
                                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(slopeTopIntersection));
                                    }
                                    else
                                    {
                                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                    }
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(backSlopeIntersection2));
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(topLeftIntersectionPoint));
                                }
                                else if (Geometry.LTE(rightBorderKeyPoint4Bottom2.X, backSlopeIntersection3.X) && !backSlopeIntersection3.IsEmpty)
                                {
                                    // The back slope meets the level ground: the full ground
                                    // profile as in case 2, then the slip line crossing.
                                    if (bt < 0)
                                    {
                                        Vector ret3 = default;
                                        if (GeoUtils.GetIntersection(rightBorderKeyPoint3Bottom, rightBorderKeyPoint4Bottom, B, new Vector(B.X, B.Y + h0), ref ret3))
                                        {
                                            tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(ret3));
                                            tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                        }
                                        else
                                        {
                                            tDoatsuPolygon.Add(new Vector(B.X, B.Y + h0));
                                        }
                                    }
                                    else
                                    {
                                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint3Bottom));
                                        tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(rightBorderKeyPoint4Bottom));
                                    }
                                    tDoatsuPolygon.Add(new Vector(backSlopeIntersection3.X, rightBorderKeyPoint4Bottom2.Y));
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(backSlopeIntersection3));
                                    tDoatsuPolygon.Add(DeepCopyUtils.DeepCopy(topLeftIntersectionPoint));
                                }

                                var surfaceLine3 = new List<Vector>();
                                if (bt >= 0)
                                {
                                    surfaceLine3.Add(bottomRightKeyPoint);
                                }
                                surfaceLine3.Add(rightBorderKeyPoint3Bottom);
                                surfaceLine3.Add(rightBorderKeyPoint4Bottom2);
                                surfaceLine3.Add(topRightIntersectionPoint);

                                Vector topPoint3 = default;
                                // Three anchors go to ZHeightArea here: P, the slip line/back
                                // slope crossing, and the ground/back slope point just before it.
                                tDoatsuPolygon = DeepCopyUtils.DeepCopy(ZHeightArea(Z, tDoatsuPolygon, surfaceLine3, B,
                                                                       new List<Vector> { tDoatsuPolygon[0], tDoatsuPolygon.Last(), tDoatsuPolygon[tDoatsuPolygon.Count - 2] }, ref topPoint3));

                                // Strip for this case: it starts l1 past the slope top but not
                                // left of B, and ends at the wedge top topPoint3, or earlier at l2
                                // past the slope top when L2 is considered.
                                var l1IntersectionPoint = Math.Max(rightBorderKeyPoint4Bottom.X + l1, B.X);

                                double l2IntersectionPoint = considerL2 ? Math.Min(rightBorderKeyPoint4Bottom.X + l1 + (l2 - l1), topPoint3.X) : topPoint3.X;

                                double X0 = bottomIntersectionPoint.X;
                                double X1 = topLeftIntersectionPoint.X;
                                double X2 = topLeftIntersectionPoint.X;
                                double X3 = topPoint3.X;
                                // The strip is split at the slip line/back slope crossing: Bq is
                                // its overlap with [P.X, crossing] and Bq2 its overlap with
                                // [crossing, topPoint3]. E.g. start 6, end 12, P.X 2, crossing 8,
                                // top 15 give Bq = 2 and Bq2 = 4; negative overlaps are clamped to
                                // 0 below.
                                eachKusabiDoatsu.Bq = MathUtils.RoundOff(Math.Min(l2IntersectionPoint, X1) - Math.Max(X0, l1IntersectionPoint), DecimalPointRounding);
                                eachKusabiDoatsu.Bq2 = MathUtils.RoundOff(Math.Min(l2IntersectionPoint, X3) - Math.Max(X2, l1IntersectionPoint), DecimalPointRounding);


                                var t1DoatsuPolygon = new Polygon();
                                var t2DoatsuPolygon = new Polygon();
                                var polygonOnWater1 = new Polygon();
                                var polygonInWater1 = new Polygon();
                                var polygonOnWater11 = new Polygon();
                                var polygonInWater11 = new Polygon();
                                var polygonOnWater12 = new Polygon();
                                var polygonInWater12 = new Polygon();

                                Geometry.PolygonRoundOff3(tDoatsuPolygon);
                                // The uncut wedge split at tZ becomes the OnWaterPolygon and
                                // InWaterPolygon kept for this wedge.
                                Geometry.Hdivide(tDoatsuPolygon, tZ, polygonOnWater1, polygonInWater1);

                                Geometry.PolygonRoundOff3(polygonOnWater1);
                                Geometry.PolygonRoundOff3(polygonInWater1);

                                // When P coincides with the back slope foot, the wedge is cut at x
                                // = double.MaxValue and both strip widths are merged into Bq with
                                // Bq2 = 0.
                                if (Geometry.EQ(bottomIntersectionPoint.X, rightBottomKeyPoint.X) && Geometry.EQ(bottomIntersectionPoint.Y, rightBottomKeyPoint.Y))
                                {
                                    Geometry.Vdivide(tDoatsuPolygon, double.MaxValue,
                                                    t1DoatsuPolygon, t2DoatsuPolygon);

                                    eachKusabiDoatsu.Bq = MathUtils.RoundOff(eachKusabiDoatsu.Bq + eachKusabiDoatsu.Bq2, DecimalPointRounding);
                                    eachKusabiDoatsu.Bq2 = 0;
                                }
                                else
                                {
                                    var pb = MathUtils.RoundOff(topLeftIntersectionPoint.X, DecimalPointRounding);
                                    // Otherwise the wedge is cut on the vertical through the slip
                                    // line/back slope crossing; t1DoatsuPolygon gives W with Bq,
                                    // and t2DoatsuPolygon gives W2 with Bq2.
                                    Geometry.Vdivide(tDoatsuPolygon, pb, t1DoatsuPolygon, t2DoatsuPolygon);
                                }
                                Geometry.PolygonRoundOff3(t1DoatsuPolygon);
                                Geometry.PolygonRoundOff3(t2DoatsuPolygon);


                                Geometry.Hdivide(t1DoatsuPolygon, tZ, polygonOnWater11, polygonInWater11);
                                Geometry.PolygonRoundOff3(polygonOnWater11);
                                Geometry.PolygonRoundOff3(polygonInWater11);

                                Geometry.Hdivide(t2DoatsuPolygon, tZ, polygonOnWater12, polygonInWater12);
                                Geometry.PolygonRoundOff3(polygonOnWater12);
                                Geometry.PolygonRoundOff3(polygonInWater12);

                                // A second part with no submerged area has every vertex moved onto
                                // its first vertex, so it remains a zero-area polygon.
                                if (Geometry.LTE(polygonInWater12.GetArea(), 0))
                                {
                                    for (int l = 1; l < polygonInWater12.Count(); l++)
                                    {
                                        polygonInWater12[l] = polygonInWater12.First();
                                    }
                                }

                                polygonOnWater = DeepCopyUtils.DeepCopy(polygonOnWater1);
                                polygonInWater = DeepCopyUtils.DeepCopy(polygonInWater1);
                                eachKusabiDoatsu.OnWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonOnWater11);
                                eachKusabiDoatsu.InWaterPolygon2 = DeepCopyUtils.DeepCopy(polygonInWater11);
                                eachKusabiDoatsu.OnWaterPolygon3 = DeepCopyUtils.DeepCopy(polygonOnWater12);
                                eachKusabiDoatsu.InWaterPolygon3 = DeepCopyUtils.DeepCopy(polygonInWater12);
                                // In earthquake cases the live load of both parts is dropped
                                // unless kept, before the weights add Bq·q and Bq2·q.
                                if (!values.ConsidersLiveLoadDuringEarthquake && duringEarthquake)
                                {
                                    eachKusabiDoatsu.Bq = 0;
                                    eachKusabiDoatsu.Bq2 = 0;
                                }

                                eachKusabiDoatsu.Bq2 = Math.Max(eachKusabiDoatsu.Bq2, 0);
                                eachKusabiDoatsu.Bq = Math.Max(eachKusabiDoatsu.Bq, 0);
                                // W weighs the part up to the crossing and W2 the part beyond;
                                // each is area times unit weight on each side of the water plus q
                                // over its own strip width.
                                eachKusabiDoatsu.W = MathUtils.RoundOff(MathUtils.RoundOff(polygonInWater11.GetArea(), DecimalPointRounding) * gammaSW + MathUtils.RoundOff(polygonOnWater11.GetArea(), DecimalPointRounding) * gammaS + eachKusabiDoatsu.Bq * q, DecimalPointRounding);
                                eachKusabiDoatsu.W2 = MathUtils.RoundOff(MathUtils.RoundOff(polygonInWater12.GetArea(), DecimalPointRounding) * gammaSW + MathUtils.RoundOff(polygonOnWater12.GetArea(), DecimalPointRounding) * gammaS + eachKusabiDoatsu.Bq2 * q, DecimalPointRounding);


                                break;
                        }

                        // The rightmost x of the dry part of the wedge decides below whether the
                        // wedge top lies on the slope.
                        var doatsuPolygonMinX = double.MaxValue;
                        var doatsuPolygonMaxX = double.MinValue;
                        for (int k = 0; k < polygonOnWater.Count(); k++)
                        {
                            doatsuPolygonMinX = Math.Min(doatsuPolygonMinX, polygonOnWater[k].X);
                            doatsuPolygonMaxX = Math.Max(doatsuPolygonMaxX, polygonOnWater[k].X);
                        }

                        // δ1 is either given, or the slope angle β = atan2(1, n2) when the wedge
                        // top is on the slope, capped at φ; e.g. n2 = 1.5 gives 33.69°, and φ =
                        // 30° makes δ1 = 30°.
                        if (values.SpecifyDelta1)
                        {
                            eachKusabiDoatsu.Delta1 = values.Delta1Specified;
                        }
                        else
                        {
                            var existsBottomRightKeyPoint = false;
                            // The slope counts only with h0 > 0. For bt > 0 it must lie right of B
                            // and the dry wedge must end between the slope foot and top. For bt ≤
                            // 0, B itself must lie between the slope foot (inclusive) and the
                            // slope top.
                            if (h0 <= 0)
                            {
                                existsBottomRightKeyPoint = false;
                            }
                            else if (bt > 0)
                            {
                                if (rightBorderKeyPoint4Bottom.X <= B.X)
                                {
                                    existsBottomRightKeyPoint = false;
                                }
                                else if (rightBorderKeyPoint4Bottom.X < doatsuPolygonMaxX ||
                                    doatsuPolygonMaxX < rightBorderKeyPoint3Bottom.X)
                                {
                                    existsBottomRightKeyPoint = false;
                                }
                                else
                                {
                                    existsBottomRightKeyPoint = true;
                                }
                            }
                            else
                            {
                                existsBottomRightKeyPoint = rightBorderKeyPoint3Bottom.X <= B.X && B.X < rightBorderKeyPoint4Bottom.X;
                            }
                            eachKusabiDoatsu.Beta = existsBottomRightKeyPoint ? MathUtils.RoundOff(MathUtils.ToDegrees(Math.Atan2(1, n2)), DecimalPointRounding) : 0;
                            eachKusabiDoatsu.Delta1 = eachKusabiDoatsu.Beta <= phi ? eachKusabiDoatsu.Beta : phi;
                        }



                        // Back slope angle atan2(1, n3) in degrees, rounded; it scales W2 into X
                        // below.
                        var urigata_kago_siki = MathUtils.RoundOff(MathUtils.ToDegrees(Math.Atan2(1, n3)), DecimalPointRounding);

                        if (!earthquake)
                        {
                            // X = W2·sin(θc − δ′)/cos(θc − δ′ − δ1), with θc the back slope angle.
                            // λ = atan(X·cos δ1 / (W + X·sin δ1)); with W2 = 0 both X and λ are 0.
                            eachKusabiDoatsu.X = MathUtils.RoundOff(Math.Sin(MathUtils.ToRadians(urigata_kago_siki - values.DeltaDash)) /
                                   Math.Cos(MathUtils.ToRadians(urigata_kago_siki - values.DeltaDash - eachKusabiDoatsu.Delta1)) * eachKusabiDoatsu.W2, DecimalPointRounding);

                            eachKusabiDoatsu.Lambda = MathUtils.RoundOff(MathUtils.ToDegrees(Math.Atan(eachKusabiDoatsu.X *
                                                  Math.Cos(MathUtils.ToRadians(eachKusabiDoatsu.Delta1)) /
                                                  (eachKusabiDoatsu.W + eachKusabiDoatsu.X * Math.Sin(MathUtils.ToRadians(eachKusabiDoatsu.Delta1))))), DecimalPointRounding);

                            // With W = 0 and X = 0 the division is 0/0 and λ comes out NaN; it is
                            // then set to 0.
                            if (double.IsNaN(eachKusabiDoatsu.Lambda))
                            {
                                eachKusabiDoatsu.Lambda = 0;
                            }
                        }
                        else // 地震時
                        {
                            // The seismic X adds θE inside the sine and a 1/cos θE factor. λ is
                            // not computed here, and the seismic P does not use it.
                            eachKusabiDoatsu.X = eachKusabiDoatsu.W2
                                    * (1 / Math.Cos(MathUtils.ToRadians(thetaE)))
                                    * Math.Sin(MathUtils.ToRadians(urigata_kago_siki - values.DeltaDash + thetaE))
                                    / Math.Cos(MathUtils.ToRadians(urigata_kago_siki - values.DeltaDash - eachKusabiDoatsu.Delta1));
                            eachKusabiDoatsu.X = MathUtils.RoundOff(eachKusabiDoatsu.X, DecimalPointRounding);


                        }

                        // In cases 0–2 these hold the same split as the …Polygon2 copies; in case
                        // 3 they hold the uncut wedge, while …2 and …3 hold its two parts.
                        eachKusabiDoatsu.InWaterPolygon = polygonInWater;
                        eachKusabiDoatsu.OnWaterPolygon = polygonOnWater;

                        eachKusabiDoatsu.Omega = MathUtils.RoundOff(MathUtils.ToDegrees(omegaRad), DecimalPointRounding);


                        var alpha1 = specifyAlpha ? alpha : result.EachRow[i].Alpha;

                        // Static thrust P = sin(ω − φ + λ)/(cos(ω − φ − α − δ)·cos λ)·(W + X·sin
                        // δ1). With X = 0 and λ = 0 it reduces to W·sin(ω − φ)/cos(ω − φ − α − δ),
                        // the single-wedge form without cohesion.
                        if (!earthquake)
                        {
                            eachKusabiDoatsu.P = MathUtils.RoundOff(Math.Sin(MathUtils.ToRadians(omega - phi + eachKusabiDoatsu.Lambda)) /
                                   (Math.Cos(omegaRad - MathUtils.ToRadians(phi + alpha1 + delta)) * Math.Cos(MathUtils.ToRadians(eachKusabiDoatsu.Lambda))) *
                                   (eachKusabiDoatsu.W + eachKusabiDoatsu.X * Math.Sin(MathUtils.ToRadians(eachKusabiDoatsu.Delta1))), DecimalPointRounding);
                        }
                        else
                        {
                            // Seismic thrust: the single-wedge term W·Geometry.sec(θE)·sin(ω − φ +
                            // θE), plus X·cos(ω − φ − δ1) from the part beyond the crossing, less
                            // c·L·cos φ, all over cos(ω − φ − α − δ).
                            var Ph = eachKusabiDoatsu.W * Geometry.sec(MathUtils.ToRadians(thetaE))
                                     * Math.Sin(MathUtils.ToRadians(omega - phi + thetaE))
                                     + eachKusabiDoatsu.X * Math.Cos(omegaRad - MathUtils.ToRadians(phi + eachKusabiDoatsu.Delta1)) - cs * eachKusabiDoatsu.L * Math.Cos(MathUtils.ToRadians(phi));
                            var icos = Math.Cos(omegaRad - MathUtils.ToRadians(phi + alpha1 + delta));
                            eachKusabiDoatsu.P = MathUtils.RoundOff(Ph / icos, DecimalPointRounding);
                        }

                        // Resolved along α + δ as in the single-wedge path; the stored strip
                        // widths are then clamped to zero or more.
                        eachKusabiDoatsu.Ph = MathUtils.RoundOff(eachKusabiDoatsu.P * Math.Cos(MathUtils.ToRadians(alpha1 + delta)), DecimalPointRounding);
                        eachKusabiDoatsu.Pv = MathUtils.RoundOff(eachKusabiDoatsu.P * Math.Sin(MathUtils.ToRadians(alpha1 + delta)), DecimalPointRounding);
                        eachKusabiDoatsu.Bq = Math.Max(eachKusabiDoatsu.Bq, 0);
                        eachKusabiDoatsu.Bq2 = Math.Max(eachKusabiDoatsu.Bq2, 0);
                        totalKusabiDoatsu.list.Add(eachKusabiDoatsu);
                    }
                    totalKusabiDoatsu.ThetaE = thetaE;
                    totalKusabiDoatsu.Z = Z;

                    result.EachRow[i].Doatsu = DeepCopyUtils.DeepCopy(totalKusabiDoatsu);
                }

            }

            // With a chosen pressure row DoatsuRow (1-based), each row below it gets that row's
            // wedges. Their points move right by the difference between the first vertices of the
            // two rows' first KagoPlacementPolygons, and up by H·(DoatsuRow − 1 − i).
            if (values.SpecifyDoatsuRow)
            {
                for (int i = 0; i < values.DoatsuRow - 1; i++)
                {
                    result.EachRow[i].Doatsu = DeepCopyUtils.DeepCopy(result.EachRow[values.DoatsuRow - 1].Doatsu);
                    // Index of this row's first kago polygon, the sum of RowN over earlier rows;
                    // e.g. RowN = [3, 2, …] gives 0 for row 0 and 3 for row 1.
                    var doatsuRowKagoNCount = 0;
                    for (int j = 0; j < i; j++)
                    {
                        doatsuRowKagoNCount += values.RowN[j];
                    }

                    // Index for the chosen row; with DoatsuRow = 3 and RowN = [3, 2, …] it is 5.
                    var doatsuRowKagoNCount1 = 0;
                    for (int j = 0; j < values.DoatsuRow - 1; j++)
                    {
                        doatsuRowKagoNCount1 += values.RowN[j];
                    }

                    // Only each wedge's OnWaterPolygon and InWaterPolygon and the two arms are
                    // moved; the …2 and …3 part polygons are left as copied, and each point is
                    // replaced by a new Vector.
                    for (int k = 0; k < result.EachRow[i].Doatsu.list.Count; k++)
                    {
                        for (int l = 0; l < result.EachRow[i].Doatsu.list[k].OnWaterPolygon.Count; l++)
                        {
                            double X = result.EachRow[i].Doatsu.list[k].OnWaterPolygon[l].X + (result.KagoPlacementPolygons[doatsuRowKagoNCount1][0].X - result.KagoPlacementPolygons[doatsuRowKagoNCount][0].X);
                            // E.g. with DoatsuRow = 3, points of row 0 move up by 2H and those of
                            // row 1 by H.
                            double Y = result.EachRow[i].Doatsu.list[k].OnWaterPolygon[l].Y + values.H * (values.DoatsuRow - 1 - i);
                            result.EachRow[i].Doatsu.list[k].OnWaterPolygon[l] = new Vector(X,Y);
                        }
                        for (int l = 0; l < result.EachRow[i].Doatsu.list[k].InWaterPolygon.Count; l++)
                        {
                            double X = result.EachRow[i].Doatsu.list[k].InWaterPolygon[l].X + (result.KagoPlacementPolygons[doatsuRowKagoNCount1][0].X - result.KagoPlacementPolygons[doatsuRowKagoNCount][0].X);
                            double Y = result.EachRow[i].Doatsu.list[k].InWaterPolygon[l].Y + values.H * (values.DoatsuRow - 1 - i);
                            result.EachRow[i].Doatsu.list[k].InWaterPolygon[l] = new Vector(X,Y);
                        }
                    }

                    result.EachRow[i].Doatsu.XArm = result.EachRow[i].Doatsu.XArm + (result.KagoPlacementPolygons[doatsuRowKagoNCount1][0].X - result.KagoPlacementPolygons[doatsuRowKagoNCount][0].X);
                    result.EachRow[i].Doatsu.YArm = result.EachRow[i].Doatsu.YArm + values.H * (values.DoatsuRow - 1 - i);
                }
            }

            // Row 0's wedges are summarised: the one returned by MaxDoatsu plus its neighbours, at
            // most 11 in all.
            var AroundMaxList = new List<KusabiDoatsu>();
            var maxIndex = 0;
            // maxIndex becomes the position of the first wedge whose Omega equals that of the
            // maximum; the loop stops there.
            var maxOmega = result.EachRow[0].Doatsu.MaxDoatsu().Omega;
            var Beside = 0;
            foreach (var KusabiDoatsu in result.EachRow[0].Doatsu.list)
            {
                if (KusabiDoatsu.Omega == maxOmega)
                {
                    break;
                }
                else
                {
                    maxIndex += 1;
                }
            }

            // Up to five wedges before the maximum are added in ascending order, from maxIndex − 5
            // to maxIndex − 1, and counted in Beside.
            for (int i = 5; i > 0; i--)
            {
                if (maxIndex - i >= 0)
                {
                    AroundMaxList.Add(result.EachRow[0].Doatsu.list[maxIndex - i]);
                    Beside += 1;
                }
            }
            AroundMaxList.Add(result.EachRow[0].Doatsu.MaxDoatsu());
            // Then up to 10 − Beside wedges after it, so a maximum near the start is padded with
            // more later wedges. E.g. maxIndex = 2 gives indices 0 and 1, the maximum, then 3 to
            // 10; the loop stops at the end of the list.
            for (int i = 1; i < 11 - Beside; i++)
            {
                if (maxIndex + i < result.EachRow[0].Doatsu.list.Count)
                {
                    AroundMaxList.Add(result.EachRow[0].Doatsu.list[maxIndex + i]);
                }
                else
                {
                    break;
                }
            }

            // Only row 0 receives this list.
            result.EachRow[0].Doatsu.AroundMaxList = AroundMaxList;
        }
    }
}
