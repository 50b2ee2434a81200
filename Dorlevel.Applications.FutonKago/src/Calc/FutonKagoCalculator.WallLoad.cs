/*
 * Computes the area, weight, lever arms and moments of the basket wall, split into the parts below
 * and above the front water, and the backfill soil wedge and surcharge behind the wall top. Under
 * earthquake it also computes their horizontal forces and overturning moments. Each part is built
 * as a KagoWeight and appended to result.EachRow[row].SubTotalKagoWeight, and the backfill values
 * are then written onto a row's first entry. A final pass reduces these entries to one KagoWeight
 * per row in result.EachRow[row].KagoWeight. KagoPolygons, KagoPlacementPolygons,
 * TopRetainingWallBackPoints and at least N rows in EachRow must already be filled, and each
 * intermediate value goes through MathUtils.RoundOff.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Geometry;
using System;
using System.Linq;

namespace Dorlevel.Applications.FutonKago.Calc
{
    /// <summary>
    /// 布団籠プログラムの積算を行うクラスを表します。
    /// </summary>
    public partial class FutonKagoCalculator
    {
        /// <summary>
        /// 布団籠の重量（籠、裏込め土、上載荷重等）を計算します。
        /// </summary>
        /// <param name="values">計算に使用するデータ。</param>
        /// <param name="result">計算後のデータを格納するデータ。</param>
        private void CalcWallLoad(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Quadrangle baskets, and any layout under the TMY reference, are taken as one block
            // for the whole wall. Only row 0 gets an entry here, and it is built from the two
            // polygons in KagoPolygons. The Manual branch below builds one entry per row instead.
            if (values.KagoMethod == KagoMethodType.Quadrangle ||
                values.ReferenceBook == ReferencesBookType.TMY)
            {
                // Quadrangleの時か、2018版TMYを参照する場合は、ブロック当たりの重量をそのまま使用する。

                KagoWeight eachKagoWeight = new KagoWeight(); // 布団籠の重量

                // Height of the water surface above the basket base. It stays 0 when front water
                // is ignored, so the above-water horizontal arm in the earthquake step below then
                // starts from the base.
                double inWaterHeight = 0.0; // 布団籠最下端からの水位位置の高さ

                #region 籠の重量の計算

                if (values.ConsidersFrontWater) // 考慮する場合
                {
                    // The water level is Df plus Hd, capped at H1. For example, Df = 0.5, Hd = 1.0
                    // and H1 = 1.2 give 1.2, while H1 = 2.0 would give 1.5.
                    inWaterHeight = Math.Min(values.Df + values.Hd, values.H1);

                    // 籠部分（水中面積）
                    eachKagoWeight.InWaterArea = MathUtils.RoundOff(result.KagoPolygons[1].GetArea(), DecimalPointRounding, AbnormalLimit);
                    // KagoPolygons[1] is read as the submerged part and weighed with GammaCW,
                    // while the part above water uses KagoPolygons[0] with GammaC. Index 0 is read
                    // unconditionally below, so it must exist even when front water is off.
                    eachKagoWeight.InWaterForce = MathUtils.RoundOff(eachKagoWeight.InWaterArea * values.GammaCW, DecimalPointRounding, AbnormalLimit);

                    // A gravity wall takes half of B2 as the horizontal arm, and a leaning wall
                    // adds the batter N1 over half the water height. Example: B2 = 2.0,
                    // inWaterHeight = 1.2 and N1 = 0.3 give 1.0 + 0.6 * 0.3 = 1.18. For any other
                    // wall type InWaterArm keeps the value a new KagoWeight starts with.
                    switch (values.RetainingWall)
                    {
                        case RetainingWallType.Gravity: // 重力式擁壁
                            eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.B2 / 2, DecimalPointRounding, AbnormalLimit);
                            break;
                        case RetainingWallType.Leaning: // もたれ式擁壁
                            eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.B2 / 2 + inWaterHeight / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                            break;
                    }

                    // The resisting moment is the rounded force times the rounded arm, so rounding
                    // is applied at every stage rather than once at the end.
                    eachKagoWeight.InWaterMoment = MathUtils.RoundOff(eachKagoWeight.InWaterForce * eachKagoWeight.InWaterArm, DecimalPointRounding, AbnormalLimit);

                    if (values.DuringEarthquake) // 地震時は
                    {
                        // Under earthquake the horizontal inertia force is the submerged weight
                        // times Kh, acting at half the water height. For example, a force of 26.4
                        // with Kh = 0.2 gives 5.28, acting at 0.6 for 1.2 of water, for a moment
                        // of 3.168.
                        eachKagoWeight.InWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.InWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.InWaterYArm = MathUtils.RoundOff(inWaterHeight / 2, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.InWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.InWaterHorizontalForce * eachKagoWeight.InWaterYArm, DecimalPointRounding, AbnormalLimit);
                    }
                }

                // 籠部分（水上面積）
                eachKagoWeight.OnWaterArea = MathUtils.RoundOff(result.KagoPolygons[0].GetArea(), DecimalPointRounding, AbnormalLimit);
                // The above-water block uses the full unit weight GammaC on the area of
                // KagoPolygons[0].
                eachKagoWeight.OnWaterForce = MathUtils.RoundOff(eachKagoWeight.OnWaterArea * values.GammaC, DecimalPointRounding, AbnormalLimit);

                switch (values.RetainingWall)
                {
                    case RetainingWallType.Gravity:
                        eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.B2 / 2, DecimalPointRounding, AbnormalLimit);
                        break;
                    case RetainingWallType.Leaning:
                        // For a leaning wall the arm is vertex 0's X, plus half the span to vertex
                        // 3, plus N1 times half the height from vertex 0 to vertex 1. This puts it
                        // at the mid-height centre of a battered block. Example: vertex 0 = (0.5,
                        // 1.2), vertex 1 at Y 3.2, vertex 3 at X 2.5 and N1 = 0.3 give 0.5 + 1.0 +
                        // 1.0 * 0.3 = 1.8.
                        eachKagoWeight.OnWaterArm = MathUtils.RoundOff(
                            result.KagoPolygons[0][0].X + (result.KagoPolygons[0][3].X - result.KagoPolygons[0][0].X) / 2 +
                            (result.KagoPolygons[0][1].Y - result.KagoPolygons[0][0].Y) / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                        break;
                }

                eachKagoWeight.OnWaterMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * eachKagoWeight.OnWaterArm, DecimalPointRounding, AbnormalLimit);

                if (values.DuringEarthquake)
                {
                    eachKagoWeight.OnWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                    // The above-water horizontal force acts at the water height plus half the
                    // height of polygon 0. With 1.2 of water and a polygon 2.0 high, the arm is
                    // 2.2. When front water is off, inWaterHeight is 0 and the arm is just half
                    // the height.
                    eachKagoWeight.OnWaterYArm = MathUtils.RoundOff(inWaterHeight + (result.KagoPolygons[0][1].Y - result.KagoPolygons[0][0].Y) / 2, DecimalPointRounding, AbnormalLimit);
                    eachKagoWeight.OnWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterHorizontalForce * eachKagoWeight.OnWaterYArm, DecimalPointRounding, AbnormalLimit);
                }

                #endregion

                #region 上載荷重の計算

                // Backfill and surcharge are worked out only when earth pressure is on and Bt is
                // negative. Otherwise every Bank and VerticalLoad field of this entry keeps its
                // initial value.
                if (values.ConsidersEarthPressure && values.Bt < 0.0)
                {
                    // 背面土圧を考慮する場合
                    Vector tempBackPoint = result.EachRow[0].TopRetainingWallBackPoints.DeepCopy();
                    Vector intersection = new Vector();
                    Polygon earthPressureArea = new Polygon();

                    // ep_EastOne is the top back point shifted by Bt toward smaller X, since Bt is
                    // negative. ep_EastTwo rises H0 from it along slope N2, moving N2 * H0
                    // horizontally.
                    Vector ep_EastOne = new Vector(tempBackPoint.X + values.Bt, tempBackPoint.Y);
                    Vector ep_EastTwo = new Vector(ep_EastOne.X + values.H0 * values.N2, ep_EastOne.Y + values.H0);
                    earthPressureArea.Add(tempBackPoint);
                    earthPressureArea.Add(ep_EastOne.DeepCopy());
                    // If GetIntersection reports that the slope line meets the vertical line of
                    // height H0 over the back point, the wedge closes there as a triangle.
                    // Otherwise it is the quadrilateral of back point, ep_EastOne, ep_EastTwo and
                    // the point H0 above the back point. Example: back point (2, 3), Bt = -1, H0 =
                    // 2 and N2 = 0.3 give (1, 3) and (1.6, 5), and without a crossing the fourth
                    // vertex is (2, 5).
                    if (GeoUtils.GetIntersection(ep_EastOne, ep_EastTwo,
                        tempBackPoint, new Vector(tempBackPoint.X, tempBackPoint.Y + values.H0), ref intersection))
                    {
                        earthPressureArea.Add(intersection.DeepCopy());
                    }
                    else
                    {
                        earthPressureArea.Add(ep_EastTwo.DeepCopy());
                        earthPressureArea.Add(new Vector(tempBackPoint.X, tempBackPoint.Y + values.H0));
                    }
                    // 背面土部分
                    eachKagoWeight.BankArea = MathUtils.RoundOff(earthPressureArea.GetArea(), DecimalPointRounding, AbnormalLimit);
                    // For the quadrilateral in the example, the area is 1.4: a trapezoid with
                    // widths 1.0 and 0.4 and height 2. With GammaS = 19 the soil weight is 26.6.
                    eachKagoWeight.BankForce = MathUtils.RoundOff(values.GammaS * eachKagoWeight.BankArea, DecimalPointRounding, AbnormalLimit);
                    // The wedge centroid supplies both arms. Its X is the resisting arm and, under
                    // earthquake, its Y is the overturning arm.
                    Vector ep_Centroid = Geometry.PolygonCentroid(earthPressureArea.ToArray());
                    eachKagoWeight.BankVLoadXArm = MathUtils.RoundOff(ep_Centroid.X, DecimalPointRounding, AbnormalLimit);
                    // This is the same back point as tempBackPoint, read again without a copy, and
                    // only its X is used.
                    Vector topBackPoint = result.EachRow[0].TopRetainingWallBackPoints;
                    // The surcharge width is the gap from the wedge's upper slope point to the
                    // back point, less L1, floored at zero. In the example with L1 = 0.1 it is 2 -
                    // 1.6 - 0.1 = 0.3, and Q = 10 then gives a surcharge force of 3.0.
                    eachKagoWeight.VerticalLoadWidth = Math.Max(MathUtils.RoundOff(topBackPoint.X - ep_EastTwo.X - values.L1, DecimalPointRounding, AbnormalLimit), 0.0);
                    // When live load is excluded during an earthquake, the width is zeroed after
                    // it has been computed. VerticalLoadForce and every moment built from it then
                    // reduce to the soil part alone.
                    if (!values.ConsidersLiveLoadDuringEarthquake && values.DuringEarthquake) eachKagoWeight.VerticalLoadWidth = 0.0;
                    eachKagoWeight.VerticalLoadForce = MathUtils.RoundOff(eachKagoWeight.VerticalLoadWidth * values.Q, DecimalPointRounding, AbnormalLimit);
                    // Soil weight and surcharge are added together and share the centroid X arm;
                    // the surcharge gets no arm of its own. With 26.6 + 3.0 and an arm of 1.5 the
                    // moment is 44.4.
                    eachKagoWeight.BankVLoadResistingMoment = MathUtils.RoundOff((eachKagoWeight.BankForce + eachKagoWeight.VerticalLoadForce) * eachKagoWeight.BankVLoadXArm, DecimalPointRounding, AbnormalLimit);
                    if (values.DuringEarthquake)
                    {
                        // The seismic horizontal force is Kh times the same combined vertical
                        // load, and it acts at the centroid height.
                        eachKagoWeight.BankVLoadHorizontalForce = MathUtils.RoundOff((eachKagoWeight.BankForce + eachKagoWeight.VerticalLoadForce) * values.Kh, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.BankVLoadYArm = MathUtils.RoundOff(ep_Centroid.Y, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.BankVLoadOverturningMoment = MathUtils.RoundOff(eachKagoWeight.BankVLoadHorizontalForce * eachKagoWeight.BankVLoadYArm, DecimalPointRounding, AbnormalLimit);
                    }
                }

                #endregion

                // The result is a single entry on row 0, and rows above it get no sub-total here.
                // The totals section later reads only SubTotalKagoWeight[0] of row 0 for this
                // case.
                result.EachRow[0].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
            }
            else if (values.KagoMethod == KagoMethodType.Manual)
            {
                // The water level follows the same rule as the single-block case: Df + Hd capped
                // at H1, or 0 when front water is ignored.
                double inWaterHeight = values.ConsidersFrontWater ? Math.Min(values.Df + values.Hd, values.H1) : 0.0;

                #region 籠の重量の計算

                // Without the sheet, each row is one block of RowN[row] baskets of width B and
                // height H. The water level splits the rows into wholly submerged ones, at most
                // one straddling row, and wholly dry ones. Each row from 0 to N - 1 receives
                // exactly one entry.
                if (!values.ConsidersWaterShield)
                {
                    // 遮水シートを考慮しない場合

                    KagoWeight eachKagoWeight = new KagoWeight(); // 布団籠の重量

                    // 籠の段数がステップ毎の第１辺に含まれる水中高さブロックの部分
                    int waterStep = Math.Min((int)Math.Floor(inWaterHeight / values.H), values.N);

                    // waterStep counts the rows lying wholly below the water, capped at N.
                    // Example: inWaterHeight = 1.25, H = 0.5 and N = 4 give floor(2.5) = 2, so
                    // rows 0 and 1 are submerged, row 2 straddles the surface and row 3 is dry. If
                    // the water reaches or passes the wall top, waterStep is N and the later two
                    // parts do nothing.
                    for (int t = 0; t < waterStep; t++)
                    {
                        eachKagoWeight = new KagoWeight();

                        // 籠部分（水中面積）
                        eachKagoWeight.InWaterArea = MathUtils.RoundOff(values.H * values.B * values.RowN[t], DecimalPointRounding, AbnormalLimit);
                        // A submerged row's area is H * B * RowN[t], weighed with GammaCW. For
                        // example, H = 0.5, B = 1.0 and RowN[t] = 3 give an area of 1.5.
                        eachKagoWeight.InWaterForce = MathUtils.RoundOff(eachKagoWeight.InWaterArea * values.GammaCW, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                // Leaning rows step back by the batter: N1 * H for each row below,
                                // plus half the row width, plus the batter shift at half the row
                                // height. Example: N1 = 0.3, H = 0.5, t = 2, RowN[2] = 2 and B =
                                // 1.0 give 0.3 + 1.0 + 0.075 = 1.375.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.N1 * values.H * t + values.RowN[t] * values.B / 2 + values.H / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                // For a gravity wall every row uses half the bottom row's width,
                                // RowN[0] * B / 2, as its arm, whatever its own width.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.RowN[0] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                // For a free layout the arm is measured from the placed polygons.
                                // KagoPlacementPolygons is indexed as if listed row by row, so the
                                // sum of RowN over the rows below is the index of row t's first
                                // basket. With RowN = {3, 2, 2} and t = 2 that index is 5.
                                int sumN1 = 0;
                                for (int i = 0; i < t; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                // The arm is vertex 0's X of the row's first basket, relative to
                                // vertex 0 of basket 0, plus half the row width. If basket 5
                                // starts at X = 1.2 and basket 0 at 0.2, a row of 2 baskets with B
                                // = 1.0 gives 1.0 + 1.0 = 2.0.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.RowN[t] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.InWaterMoment = MathUtils.RoundOff(eachKagoWeight.InWaterForce * eachKagoWeight.InWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            eachKagoWeight.InWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.InWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            // The overturning arm is the row's mid-height above the wall base, t *
                            // H + H / 2. Row 2 with H = 0.5 gives 1.25.
                            eachKagoWeight.InWaterYArm = MathUtils.RoundOff(t * values.H + values.H / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.InWaterHorizontalForce * eachKagoWeight.InWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        // Row t's list receives a deep copy, and the later sections read that
                        // stored copy through SubTotalKagoWeight.
                        result.EachRow[t].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }

                    // The straddling row exists only when waterStep < N. Its single entry carries
                    // both an in-water part and an above-water part.
                    if (waterStep < values.N)
                    {
                        eachKagoWeight = new KagoWeight();

                        // waterHeight is the water depth inside this row; with inWaterHeight =
                        // 1.25, H = 0.5 and waterStep = 2 it is 0.25. When the water sits exactly
                        // on the row's base it is 0, which gives a zero in-water area and a
                        // full-height above-water part.
                        double waterHeight = inWaterHeight - values.H * waterStep; // 水面の位置が籠内高さブロック底面よりどのくらい上かを表す

                        // 籠部分（水中面積）
                        eachKagoWeight.InWaterArea = MathUtils.RoundOff((inWaterHeight - values.H * waterStep) * values.B * values.RowN[waterStep], DecimalPointRounding, AbnormalLimit);
                        // The in-water area uses the same difference as waterHeight, times B and
                        // the row's basket count.
                        eachKagoWeight.InWaterForce = MathUtils.RoundOff(eachKagoWeight.InWaterArea * values.GammaCW, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                // The leaning in-water arm takes the batter at half of waterHeight
                                // rather than half of H, because only the lower part of the row is
                                // submerged.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.N1 * values.H * waterStep + values.RowN[waterStep] * values.B / 2 + waterHeight / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.RowN[0] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < waterStep; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.RowN[waterStep] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.InWaterMoment = MathUtils.RoundOff(eachKagoWeight.InWaterForce * eachKagoWeight.InWaterArm, DecimalPointRounding, AbnormalLimit);

                        // 籠部分（水上面積）
                        eachKagoWeight.OnWaterArea = MathUtils.RoundOff((values.H * (waterStep + 1) - inWaterHeight) * values.B * values.RowN[waterStep], DecimalPointRounding, AbnormalLimit);
                        // The above-water area runs from the water surface to the row top, H *
                        // (waterStep + 1). In the example it is 1.5 - 1.25 = 0.25 times B * RowN,
                        // so the two parts together make one full row.
                        eachKagoWeight.OnWaterForce = MathUtils.RoundOff(eachKagoWeight.OnWaterArea * values.GammaC, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                // For a leaning wall, the dry part's batter shift starts at the
                                // water surface (N1 * waterHeight) and adds N1 times half the dry
                                // height H - waterHeight.
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.N1 * values.H * waterStep + values.N1 * waterHeight + values.RowN[waterStep] * values.B / 2 + (values.H - waterHeight) / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.RowN[0] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < waterStep; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.RowN[waterStep] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.OnWaterMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * eachKagoWeight.OnWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            // Each part's horizontal force acts at its own mid-height. The wet
                            // part acts at waterStep * H + waterHeight / 2, and the dry part at
                            // waterHeight plus half of H - waterHeight above the row base.
                            eachKagoWeight.InWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.InWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterYArm = MathUtils.RoundOff(waterStep * values.H + waterHeight / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.InWaterHorizontalForce * eachKagoWeight.InWaterYArm, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterYArm = MathUtils.RoundOff(waterStep * values.H + waterHeight + (values.H - waterHeight) / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterHorizontalForce * eachKagoWeight.OnWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        // The combined entry of the straddling row is appended to row waterStep.
                        result.EachRow[waterStep].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }

                    // Wholly dry rows start at waterStep + 1, so the straddling row is not counted
                    // twice. When waterStep is N or N - 1, this loop does not run.
                    for (int t = waterStep + 1; t < values.N; t++)
                    {
                        eachKagoWeight = new KagoWeight();

                        // Dry rows use GammaC on the full H * B * RowN[t] area, with the same arm
                        // rules as the submerged rows.
                        eachKagoWeight.OnWaterArea = MathUtils.RoundOff(values.H * values.B * values.RowN[t], DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.OnWaterForce = MathUtils.RoundOff(eachKagoWeight.OnWaterArea * values.GammaC, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.N1 * values.H * t + values.RowN[t] * values.B / 2 + values.H / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.RowN[0] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < t; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.RowN[t] * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.OnWaterMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * eachKagoWeight.OnWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            eachKagoWeight.OnWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterYArm = MathUtils.RoundOff(t * values.H + values.H / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterHorizontalForce * eachKagoWeight.OnWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        result.EachRow[t].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }
                }
                else
                {
                    // 遮水シートを考慮する場合

                    KagoWeight eachKagoWeight = new KagoWeight(); // 布団籠の重量

                    // With the sheet, each row is split differently. Its front basket is weighed
                    // against the front water level inWaterHeight, and the RowN - 1 baskets behind
                    // it against the sheet height H2. Each row therefore gets two entries, the
                    // front one first.
                    double KagoSheetHeight = values.H2; // 籠の後ろ面に貼り付けられている遮水シートの高さ

                    // 籠の段数がステップ毎の第１辺に含まれる水中高さブロックの部分
                    int waterStep = Math.Min((int)Math.Floor(inWaterHeight / values.H), values.N);

                    // 籠の段数がステップ毎の第０辺に含まれる背面水高さブロックの部分
                    int backWaterStep = Math.Min((int)Math.Floor(KagoSheetHeight / values.H), values.N);

                    // The front loops follow the same three-part split as the case without the
                    // sheet, but a row's area is one basket, H * B, instead of RowN * H * B.
                    for (int t = 0; t < waterStep; t++)
                    {
                        eachKagoWeight = new KagoWeight();
                        // 籠部分（水中面積）
                        eachKagoWeight.InWaterArea = MathUtils.RoundOff(values.H * values.B, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.InWaterForce = MathUtils.RoundOff(eachKagoWeight.InWaterArea * values.GammaCW, DecimalPointRounding, AbnormalLimit);
                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.N1 * values.H * t + values.B / 2 + values.H / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                // With the sheet, a gravity wall's front-basket arm grows by N1 *
                                // H per row. N1 = 0.3, H = 0.5, t = 2 and B = 1.0 give 0.3 + 0.5 =
                                // 0.8.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.N1 * values.H * t + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < t; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                // The free-layout arm is the row's start offset plus half of one
                                // basket.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.InWaterMoment = MathUtils.RoundOff(eachKagoWeight.InWaterForce * eachKagoWeight.InWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            eachKagoWeight.InWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.InWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterYArm = MathUtils.RoundOff(t * values.H + values.H / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.InWaterHorizontalForce * eachKagoWeight.InWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        result.EachRow[t].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }

                    // The straddling front basket exists only when waterStep < N.
                    if (waterStep < values.N)
                    {
                        double waterHeight = inWaterHeight - values.H * waterStep; // 水面の位置が籠内高さブロック底面よりどのくらい上かを表す

                        eachKagoWeight = new KagoWeight();

                        // The wet part of the front basket is waterHeight * B.
                        eachKagoWeight.InWaterArea = MathUtils.RoundOff((inWaterHeight - values.H * waterStep) * values.B, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.InWaterForce = MathUtils.RoundOff(eachKagoWeight.InWaterArea * values.GammaCW, DecimalPointRounding, AbnormalLimit);
                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.N1 * values.H * waterStep + values.B / 2 + waterHeight / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.N1 * values.H * waterStep + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < waterStep; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.InWaterMoment = MathUtils.RoundOff(eachKagoWeight.InWaterForce * eachKagoWeight.InWaterArm, DecimalPointRounding, AbnormalLimit);

                        // The dry part of the front basket runs from the water surface to the row
                        // top, times B.
                        eachKagoWeight.OnWaterArea = MathUtils.RoundOff((values.H * (waterStep + 1) - inWaterHeight) * values.B, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.OnWaterForce = MathUtils.RoundOff(eachKagoWeight.OnWaterArea * values.GammaC, DecimalPointRounding, AbnormalLimit);
                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.N1 * values.H * waterStep + values.N1 * waterHeight + values.B / 2 + (values.H - waterHeight) / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.N1 * values.H * waterStep + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < waterStep; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.OnWaterMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * eachKagoWeight.OnWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            eachKagoWeight.InWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.InWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterYArm = MathUtils.RoundOff(waterStep * values.H + waterHeight / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.InWaterHorizontalForce * eachKagoWeight.InWaterYArm, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterYArm = MathUtils.RoundOff(waterStep * values.H + waterHeight + (values.H - waterHeight) / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterHorizontalForce * eachKagoWeight.OnWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        // The combined front entry goes to row waterStep, ahead of the back-part
                        // entry that is added to the same row later.
                        result.EachRow[waterStep].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }

                    // These are the wholly dry front baskets of the rows above the straddling one.
                    for (int t = waterStep + 1; t < values.N; t++)
                    {
                        eachKagoWeight = new KagoWeight();

                        eachKagoWeight.OnWaterArea = MathUtils.RoundOff(values.H * values.B, DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.OnWaterForce = MathUtils.RoundOff(eachKagoWeight.OnWaterArea * values.GammaC, DecimalPointRounding, AbnormalLimit);
                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.N1 * values.H * t + values.B / 2 + values.H / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.N1 * values.H * t + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < t; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.OnWaterMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * eachKagoWeight.OnWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            eachKagoWeight.OnWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterYArm = MathUtils.RoundOff(t * values.H + values.H / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterHorizontalForce * eachKagoWeight.OnWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        result.EachRow[t].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }

                    // Gathers copies of the back-part entries made by the next three loops, in
                    // addition to those stored per row.
                    SubTotalKagoWeight subTotalKagoWeightTemp = new SubTotalKagoWeight();

                    // backWaterStep is computed from H2 and capped at N; it counts the rows whose
                    // back baskets lie entirely below the sheet top, and those are weighed with
                    // GammaCW. The back area is H * B * (RowN[t] - 1), so a row with RowN[t] = 1
                    // contributes zero area. Example: H2 = 0.8 and H = 0.5 give backWaterStep = 1.
                    for (int t = 0; t < backWaterStep; t++)
                    {
                        eachKagoWeight = new KagoWeight();

                        // 背面土部分（水中面積）
                        eachKagoWeight.InWaterArea = MathUtils.RoundOff(values.H * values.B * (values.RowN[t] - 1), DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.InWaterForce = MathUtils.RoundOff(eachKagoWeight.InWaterArea * values.GammaCW, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                // Back baskets begin one basket width B behind the front one. The
                                // leaning arm therefore adds B before the row batter, half the
                                // back width and the mid-height batter. N1 = 0.3, H = 0.5, t = 0,
                                // RowN[0] = 3 and B = 1.0 give 1.0 + 0 + 1.0 + 0.075 = 2.075.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.B + values.N1 * values.H * t + (values.RowN[t] - 1) * values.B / 2 + values.H / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                // For a gravity wall the arm is B plus half the bottom row's back
                                // width, the same for every row.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff((values.RowN[0] - 1) * values.B / 2 + values.B, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < t; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                // For a free layout the arm is the row's start offset, plus B for
                                // the front basket, plus half the back width.
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B + (values.RowN[t] - 1) * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.InWaterMoment = MathUtils.RoundOff(eachKagoWeight.InWaterForce * eachKagoWeight.InWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            eachKagoWeight.InWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.InWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterYArm = MathUtils.RoundOff(t * values.H + values.H / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.InWaterHorizontalForce * eachKagoWeight.InWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        subTotalKagoWeightTemp.Add(eachKagoWeight.DeepCopy());

                        result.EachRow[t].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }

                    // This is the row cut by the sheet top, and it exists only when backWaterStep
                    // < N. The part below the sheet top is weighed with GammaCW and the part above
                    // it with GammaC.
                    if (backWaterStep < values.N)
                    {
                        eachKagoWeight = new KagoWeight();

                        // This is the height of the sheet top above this row's base. H2 = 0.8, H =
                        // 0.5 and backWaterStep = 1 give 0.3, leaving 0.2 above it.
                        double KagoSheetHeight2 = KagoSheetHeight - values.H * backWaterStep; // 水面の位置が籠内高さブロック底面よりどのくらい上かを表す

                        // 背面土部分（水中面積）
                        eachKagoWeight.InWaterArea = MathUtils.RoundOff((KagoSheetHeight - values.H * backWaterStep) * values.B * (values.RowN[backWaterStep] - 1), DecimalPointRounding, AbnormalLimit);
                        // The below-sheet area is KagoSheetHeight2 * B * (RowN - 1). With 0.3, B =
                        // 1.0 and RowN = 3 it is 0.6.
                        eachKagoWeight.InWaterForce = MathUtils.RoundOff(eachKagoWeight.InWaterArea * values.GammaCW, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(values.B + values.N1 * values.H * backWaterStep + (values.RowN[backWaterStep] - 1) * values.B / 2 + KagoSheetHeight2 / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff((values.RowN[0] - 1) * values.B / 2 + values.B, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < backWaterStep; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.InWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B + (values.RowN[backWaterStep] - 1) * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.InWaterMoment = MathUtils.RoundOff(eachKagoWeight.InWaterForce * eachKagoWeight.InWaterArm, DecimalPointRounding, AbnormalLimit);

                        // 背面土部分（水上面積）
                        eachKagoWeight.OnWaterArea = MathUtils.RoundOff((values.H * (backWaterStep + 1) - KagoSheetHeight) * values.B * (values.RowN[backWaterStep] - 1), DecimalPointRounding, AbnormalLimit);
                        // The above-sheet area is the rest of the row up to the row top: 0.2 * 1.0
                        // * 2 = 0.4 in the example. The two parts add up to the full back area.
                        eachKagoWeight.OnWaterForce = MathUtils.RoundOff(eachKagoWeight.OnWaterArea * values.GammaC, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                // The leaning above-sheet arm takes the batter up to the sheet
                                // top, plus N1 times half the remaining height. This matches how
                                // the dry part of the front basket uses waterHeight.
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.B + values.N1 * values.H * backWaterStep + values.N1 * KagoSheetHeight2 + (values.RowN[backWaterStep] - 1) * values.B / 2 + (values.H - KagoSheetHeight2) / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.B + (values.RowN[0] - 1) * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < backWaterStep; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B + (values.RowN[backWaterStep] - 1) * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.OnWaterMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * eachKagoWeight.OnWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            // The seismic arms split at the sheet top, just as the front part's
                            // arms split at the water surface.
                            eachKagoWeight.InWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.InWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterYArm = MathUtils.RoundOff(backWaterStep * values.H + KagoSheetHeight2 / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.InWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.InWaterHorizontalForce * eachKagoWeight.InWaterYArm, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterYArm = MathUtils.RoundOff(backWaterStep * values.H + KagoSheetHeight2 + (values.H - KagoSheetHeight2) / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterHorizontalForce * eachKagoWeight.OnWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        subTotalKagoWeightTemp.Add(eachKagoWeight.DeepCopy());

                        // Appended after the front entry of row backWaterStep.
                        result.EachRow[backWaterStep].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }

                    // Rows above the sheet top have their back baskets weighed with GammaC.
                    for (int t = backWaterStep + 1; t < values.N; t++)
                    {
                        eachKagoWeight = new KagoWeight();

                        eachKagoWeight.OnWaterArea = MathUtils.RoundOff(values.H * values.B * (values.RowN[t] - 1), DecimalPointRounding, AbnormalLimit);
                        eachKagoWeight.OnWaterForce = MathUtils.RoundOff(eachKagoWeight.OnWaterArea * values.GammaC, DecimalPointRounding, AbnormalLimit);

                        switch (values.RetainingWall)
                        {
                            case RetainingWallType.Leaning:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(values.B + values.N1 * values.H * t + (values.RowN[t] - 1) * values.B / 2 + values.H / 2 * values.N1, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Gravity:
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff((values.RowN[0] - 1) * values.B / 2 + values.B, DecimalPointRounding, AbnormalLimit);
                                break;
                            case RetainingWallType.Free:
                                int sumN1 = 0;
                                for (int i = 0; i < t; i++)
                                {
                                    sumN1 += values.RowN[i];
                                }
                                eachKagoWeight.OnWaterArm = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - result.KagoPlacementPolygons[0][0].X + values.B + (values.RowN[t] - 1) * values.B / 2, DecimalPointRounding, AbnormalLimit);
                                break;
                        }

                        eachKagoWeight.OnWaterMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * eachKagoWeight.OnWaterArm, DecimalPointRounding, AbnormalLimit);

                        if (values.DuringEarthquake) // 地震時は
                        {
                            eachKagoWeight.OnWaterHorizontalForce = MathUtils.RoundOff(eachKagoWeight.OnWaterForce * values.Kh, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterYArm = MathUtils.RoundOff(t * values.H + values.H / 2, DecimalPointRounding, AbnormalLimit);
                            eachKagoWeight.OnWaterOverturningMoment = MathUtils.RoundOff(eachKagoWeight.OnWaterHorizontalForce * eachKagoWeight.OnWaterYArm, DecimalPointRounding, AbnormalLimit);
                        }

                        subTotalKagoWeightTemp.Add(eachKagoWeight);

                        // After this loop, each row holds its front entry followed by its back
                        // entry.
                        result.EachRow[t].SubTotalKagoWeight.Add(eachKagoWeight.DeepCopy());
                    }
                }

                #endregion 籠の重量の計算

                #region 上載荷重の計算

                // The Manual backfill is attached per row, to the first entry of each row. Every
                // row has one, since the loops above cover rows 0 to N - 1.
                if (values.ConsidersEarthPressure && values.Bt < 0.0)
                {
                    // 背面土圧を考慮する場合
                    if (values.RetainingWall == RetainingWallType.Free && values.ExistingBlockWidth < -1 * values.Bt)
                    {
                        // 擁壁が背面ブロック式で、背面水上変位量が既設ブロックの厚みより小さい場合

                        // 原点から既設ブロック最背面までの距離を求める
                        double x = double.MaxValue;
                        // x is the smallest vertex-0 X over all placed baskets.
                        for (int i = 0; i < result.KagoPlacementPolygons.Count; i++)
                        {
                            if (result.KagoPlacementPolygons[i][0].X < x) x = result.KagoPlacementPolygons[i][0].X;
                        }

                        // A_4xy takes vertex 2 of the last placed basket. Its X is measured from
                        // that smallest X, and its Y is unchanged.
                        Vector A_4xy = new Vector(result.KagoPlacementPolygons.Last()[2].X - x, result.KagoPlacementPolygons.Last()[2].Y); // 控え壁の上面左側

                        // The per-row wedges are built only when the rounded value of the back
                        // point X, minus A_4xy.X, plus ExistingBlockWidth and Bt, is below zero.
                        // Otherwise this branch sets no Bank or VerticalLoad values on any row.
                        // Example: back X 3.0, A_4xy.X 2.5, ExistingBlockWidth 0.4 and Bt = -1.0
                        // give -0.1, so the wedges are built.
                        if (MathUtils.RoundOff(result.EachRow[0].TopRetainingWallBackPoints.X - A_4xy.X + values.ExistingBlockWidth + values.Bt, DecimalPointRounding, AbnormalLimit) < 0.0)
                        {
                            // One wedge is built per row, each measured from that row's own
                            // reference point.
                            for (int i = 0; i < values.N; i++)
                            {
                                // 背面土部分
                                // 原点から既設ブロック最背面までの距離を求める
                                double minXFromRow = double.MaxValue;
                                int rowStartIndex = 0;
                                // rowStartIndex is the index of row i's first basket, the sum of
                                // RowN over the rows below it. RowN = {3, 2, 2} and i = 2 give 5.
                                for (int t = i; t > 0; t--)
                                {
                                    rowStartIndex += values.RowN[t - 1];
                                }
                                // minXFromRow is the smallest vertex-0 X among the baskets of row
                                // i and of every row above it.
                                for (int k = rowStartIndex; k < result.KagoPlacementPolygons.Count; k++)
                                {
                                    if (result.KagoPlacementPolygons[k][0].X < minXFromRow) minXFromRow = result.KagoPlacementPolygons[k][0].X;
                                }

                                // Like X, Y is taken from row i: its height above that row's base.
                                Vector tempA4xy = new Vector(result.KagoPlacementPolygons.Last()[2].X - minXFromRow, result.KagoPlacementPolygons.Last()[2].Y - i * values.H); // 控え壁の上面左側

                                Vector intersection = new Vector();
                                Polygon earthPressureArea = new Polygon();

                                // The wedge's lower front point sits at row i's back point shifted
                                // by ExistingBlockWidth and Bt, at the same height as tempA4xy.
                                // ep_EastTwo then rises H0 from it along slope N2.
                                Vector ep_EastOne = new Vector(result.EachRow[i].TopRetainingWallBackPoints.X + values.ExistingBlockWidth + values.Bt, tempA4xy.Y);
                                Vector ep_EastTwo = new Vector(ep_EastOne.X + values.H0 * values.N2, ep_EastOne.Y + values.H0);
                                earthPressureArea.Add(tempA4xy);
                                earthPressureArea.Add(ep_EastOne.DeepCopy());
                                // The triangle-or-quadrilateral choice is the same as in the
                                // single-block case, but here the wedge is anchored at tempA4xy
                                // instead of the back point.
                                if (GeoUtils.GetIntersection(ep_EastOne, ep_EastTwo,
                                    tempA4xy, new Vector(tempA4xy.X, tempA4xy.Y + values.H0), ref intersection))
                                {
                                    earthPressureArea.Add(intersection.DeepCopy());
                                }
                                else
                                {
                                    earthPressureArea.Add(ep_EastTwo.DeepCopy());
                                    earthPressureArea.Add(new Vector(tempA4xy.X, tempA4xy.Y + values.H0));
                                }

                                // PolygonRoundOff3 is applied to the finished polygon before its
                                // centroid and area are taken, so both work on its output.
                                Geometry.PolygonRoundOff3(earthPressureArea);

                                // 背面土部分
                                Vector ep_Centroid = Geometry.PolygonCentroid(earthPressureArea.ToArray());

                                // The bank and surcharge values go onto the first entry of row i
                                // rather than a new entry, so the totals section can copy them
                                // from index 0.
                                KagoWeight targetKW = result.EachRow[i].SubTotalKagoWeight[0]; // 天端小口止高計算書上で上載荷重を受け持つ第0辺の布団籠

                                targetKW.BankArea = MathUtils.RoundOff(earthPressureArea.GetArea(), DecimalPointRounding, AbnormalLimit);
                                targetKW.BankForce = MathUtils.RoundOff(values.GammaS * targetKW.BankArea, DecimalPointRounding, AbnormalLimit);
                                targetKW.BankVLoadXArm = MathUtils.RoundOff(ep_Centroid.X, DecimalPointRounding, AbnormalLimit);
                                // The surcharge width runs from the wedge's upper slope point to
                                // tempA4xy.X, less L1, floored at zero.
                                targetKW.VerticalLoadWidth = Math.Max(MathUtils.RoundOff(tempA4xy.X - ep_EastTwo.X - values.L1, DecimalPointRounding, AbnormalLimit), 0.0);
                                if (!values.ConsidersLiveLoadDuringEarthquake && values.DuringEarthquake) targetKW.VerticalLoadWidth = 0.0; // 地震時に上載荷重を載荷しない場合
                                targetKW.VerticalLoadForce = MathUtils.RoundOff(targetKW.VerticalLoadWidth * values.Q, DecimalPointRounding, AbnormalLimit);
                                // Soil and surcharge share the centroid X arm, as in the
                                // single-block case.
                                targetKW.BankVLoadResistingMoment = MathUtils.RoundOff((targetKW.BankForce + targetKW.VerticalLoadForce) * targetKW.BankVLoadXArm, DecimalPointRounding, AbnormalLimit);
                                if (values.DuringEarthquake)
                                {
                                    targetKW.BankVLoadHorizontalForce = MathUtils.RoundOff((targetKW.BankForce + targetKW.VerticalLoadForce) * values.Kh, DecimalPointRounding, AbnormalLimit);
                                    targetKW.BankVLoadYArm = MathUtils.RoundOff(ep_Centroid.Y, DecimalPointRounding, AbnormalLimit);
                                    targetKW.BankVLoadOverturningMoment = MathUtils.RoundOff(targetKW.BankVLoadHorizontalForce * targetKW.BankVLoadYArm, DecimalPointRounding, AbnormalLimit);
                                }
                            }
                        }
                    }
                    else
                    {
                        // 背面土圧を考慮する場合
                        for (int i = 0; i < values.N; i++)
                        {
                            // Outside the existing-block case, each row uses its own top back
                            // point with the same wedge construction as the single-block branch.
                            Vector tempBackPoint = result.EachRow[i].TopRetainingWallBackPoints.DeepCopy();

                            // 背面土部分
                            Vector intersection = new Vector();
                            Polygon earthPressureArea = new Polygon();
                            Vector ep_EastOne = new Vector(tempBackPoint.X + values.Bt, tempBackPoint.Y);
                            Vector ep_EastTwo = new Vector(ep_EastOne.X + values.H0 * values.N2, ep_EastOne.Y + values.H0);
                            earthPressureArea.Add(tempBackPoint);
                            earthPressureArea.Add(ep_EastOne.DeepCopy());
                            if (GeoUtils.GetIntersection(ep_EastOne, ep_EastTwo,
                                tempBackPoint, new Vector(tempBackPoint.X, tempBackPoint.Y + values.H0), ref intersection))
                            {
                                earthPressureArea.Add(intersection.DeepCopy());
                            }
                            else
                            {
                                earthPressureArea.Add(ep_EastTwo.DeepCopy());
                                earthPressureArea.Add(new Vector(tempBackPoint.X, tempBackPoint.Y + values.H0));
                            }

                            // 背面土部分
                            Vector ep_Centroid = Geometry.PolygonCentroid(earthPressureArea.ToArray());

                            // As in the existing-block case, the values land on the row's first
                            // sub-total entry.
                            KagoWeight targetKW = result.EachRow[i].SubTotalKagoWeight[0]; // 天端小口止高計算書上で上載荷重を受け持つ第0辺の布団籠

                            targetKW.BankArea = MathUtils.RoundOff(earthPressureArea.GetArea(), DecimalPointRounding, AbnormalLimit);
                            targetKW.BankForce = MathUtils.RoundOff(values.GammaS * targetKW.BankArea, DecimalPointRounding, AbnormalLimit);
                            targetKW.BankVLoadXArm = MathUtils.RoundOff(ep_Centroid.X, DecimalPointRounding, AbnormalLimit);
                            // The width runs from the upper slope point to the back point, less
                            // L1, floored at 0. It is zeroed on the next line when live load is
                            // off during an earthquake.
                            targetKW.VerticalLoadWidth = Math.Max(MathUtils.RoundOff(tempBackPoint.X - ep_EastTwo.X - values.L1, DecimalPointRounding, AbnormalLimit), 0.0);
                            if (!values.ConsidersLiveLoadDuringEarthquake && values.DuringEarthquake) targetKW.VerticalLoadWidth = 0.0; // 地震時に上載荷重を載荷しない場合
                            targetKW.VerticalLoadForce = MathUtils.RoundOff(targetKW.VerticalLoadWidth * values.Q, DecimalPointRounding, AbnormalLimit);
                            targetKW.BankVLoadResistingMoment = MathUtils.RoundOff((targetKW.BankForce + targetKW.VerticalLoadForce) * targetKW.BankVLoadXArm, DecimalPointRounding, AbnormalLimit);

                            // The seismic values are filled only under earthquake; otherwise the
                            // entry keeps its previous values for them.
                            if (values.DuringEarthquake)
                            {
                                targetKW.BankVLoadHorizontalForce = MathUtils.RoundOff((targetKW.BankForce + targetKW.VerticalLoadForce) * values.Kh, DecimalPointRounding, AbnormalLimit);
                                targetKW.BankVLoadYArm = MathUtils.RoundOff(ep_Centroid.Y, DecimalPointRounding, AbnormalLimit);
                                targetKW.BankVLoadOverturningMoment = MathUtils.RoundOff(targetKW.BankVLoadHorizontalForce * targetKW.BankVLoadYArm, DecimalPointRounding, AbnormalLimit);
                            }
                        }
                    }
                }

                #endregion
            }

            #region トータル重量の格納

            // For the single-block methods, the total is taken from row 0's only entry.
            if (values.KagoMethod == KagoMethodType.Quadrangle ||
                values.ReferenceBook == ReferencesBookType.TMY)
            {
                // Row 0's total is a copy of its single sub-total, and the bank and surcharge
                // values come with it.
                result.EachRow[0].KagoWeight = result.EachRow[0].SubTotalKagoWeight[0].DeepCopy();

                if (values.ReferenceBook == ReferencesBookType.TMY)
                {
                    // 2018版での計算で、段数が第１段以上の場合に第n段の重量を阻害しないように
                    // 初期化する
                    for (int i = 1; i < values.N; i++)
                    {
                        // Under TMY, rows 1 to N - 1 are reset to a fresh KagoWeight, so no row
                        // above the base carries a weight. Under Quadrangle without TMY, those
                        // rows are left as they were.
                        result.EachRow[i].KagoWeight = new KagoWeight();
                    }
                }
            }
            else if (values.KagoMethod == KagoMethodType.Manual)
            {
                // For each row thisStep, the total covers that row and every row above it. Moments
                // are taken about row thisStep's base, so all arms are shifted by that row's
                // offset. With N = 3, row 0 sums rows 0 to 2 and row 2 sums only itself.
                for (int thisStep = 0; thisStep < values.N; thisStep++)
                {
                    KagoWeight tempKw = new KagoWeight();
                    // Non-free walls shift the horizontal arms by the batter thisStep * H * N1.
                    // Free layouts instead use the measured start X of the row's first basket.
                    if (values.RetainingWall != RetainingWallType.Free)
                    {
                        for (int t = thisStep; t < values.N; t++)
                        {
                            for (int i = 0; i < result.EachRow[thisStep].SubTotalKagoWeight.Count(); i++)
                            {
                                tempKw.InWaterArea += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterArea, DecimalPointRounding, AbnormalLimit);
                                tempKw.InWaterForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterForce, DecimalPointRounding, AbnormalLimit);
                                // Each moment is rebuilt as force times the shifted arm rather
                                // than taken from the stored moment. Example: InWaterForce 10,
                                // InWaterArm 1.375, thisStep = 1, H = 0.5 and N1 = 0.3 give 10 *
                                // (1.375 - 0.15) = 12.25.
                                tempKw.InWaterMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterForce *
                                    (result.EachRow[t].SubTotalKagoWeight[i].InWaterArm - thisStep * values.H * values.N1), DecimalPointRounding, AbnormalLimit);
                                tempKw.InWaterHorizontalForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterHorizontalForce, DecimalPointRounding, AbnormalLimit);
                                // Vertical arms are shifted by thisStep * H, the height of row
                                // thisStep's base. A YArm of 1.25 from row 2, seen from row 1,
                                // becomes 0.75.
                                tempKw.InWaterOverturningMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterHorizontalForce * (result.EachRow[t].SubTotalKagoWeight[i].InWaterYArm - thisStep * values.H), DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterArea += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterArea, DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterForce, DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterForce *
                                    (result.EachRow[t].SubTotalKagoWeight[i].OnWaterArm - thisStep * values.H * values.N1), DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterHorizontalForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterHorizontalForce, DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterOverturningMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterHorizontalForce * (result.EachRow[t].SubTotalKagoWeight[i].OnWaterYArm - thisStep * values.H), DecimalPointRounding, AbnormalLimit);
                            }
                        }
                    }
                    else
                    {
                        // x1 is vertex 0's X of basket 0, the same reference the free-layout arms
                        // were measured from.
                        double x1 = result.KagoPlacementPolygons[0][0].X;

                        int sumN1 = 0;
                        for (int i = 0; i < thisStep; i++)
                        {
                            sumN1 += values.RowN[i];
                        }
                        // x2 is row thisStep's start offset. With RowN = {3, 2, 2}, thisStep = 2,
                        // basket 5 at X = 1.2 and basket 0 at 0.2, it is 1.0.
                        double x2 = MathUtils.RoundOff(result.KagoPlacementPolygons[sumN1][0].X - x1, DecimalPointRounding, AbnormalLimit);

                        for (int t = thisStep; t < values.N; t++)
                        {
                            for (int i = 0; i < result.EachRow[thisStep].SubTotalKagoWeight.Count(); i++)
                            {
                                tempKw.InWaterArea += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterArea, DecimalPointRounding, AbnormalLimit);
                                tempKw.InWaterForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterForce, DecimalPointRounding, AbnormalLimit);
                                // Arms are shifted by x2, so the free-layout moments are taken
                                // about the start of row thisStep.
                                tempKw.InWaterMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterForce *
                                    (result.EachRow[t].SubTotalKagoWeight[i].InWaterArm - x2), DecimalPointRounding, AbnormalLimit);
                                tempKw.InWaterHorizontalForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterHorizontalForce, DecimalPointRounding, AbnormalLimit);
                                tempKw.InWaterOverturningMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].InWaterHorizontalForce * (result.EachRow[t].SubTotalKagoWeight[i].InWaterYArm - thisStep * values.H), DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterArea += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterArea, DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterForce, DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterForce *
                                    (result.EachRow[t].SubTotalKagoWeight[i].OnWaterArm - x2), DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterHorizontalForce += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterHorizontalForce, DecimalPointRounding, AbnormalLimit);
                                tempKw.OnWaterOverturningMoment += MathUtils.RoundOff(result.EachRow[t].SubTotalKagoWeight[i].OnWaterHorizontalForce * (result.EachRow[t].SubTotalKagoWeight[i].OnWaterYArm - thisStep * values.H), DecimalPointRounding, AbnormalLimit);
                            }
                        }
                    }
                    // The combined arm is moment divided by force. A zero force, such as the wet
                    // part of rows with no water, yields 0 instead of a division.
                    tempKw.InWaterArm = tempKw.InWaterForce == 0.0 ? 0.0 : MathUtils.RoundOff(tempKw.InWaterMoment / tempKw.InWaterForce, DecimalPointRounding, AbnormalLimit);
                    tempKw.OnWaterArm = tempKw.OnWaterForce == 0.0 ? 0.0 : MathUtils.RoundOff(tempKw.OnWaterMoment / tempKw.OnWaterForce, DecimalPointRounding, AbnormalLimit);

                    // Bank and surcharge values are not summed over rows. Each row's total takes
                    // only the values on its own first entry.
                    tempKw.BankArea = result.EachRow[thisStep].SubTotalKagoWeight[0].BankArea;
                    tempKw.BankForce = result.EachRow[thisStep].SubTotalKagoWeight[0].BankForce;

                    tempKw.VerticalLoadWidth = result.EachRow[thisStep].SubTotalKagoWeight[0].VerticalLoadWidth;
                    tempKw.VerticalLoadForce = result.EachRow[thisStep].SubTotalKagoWeight[0].VerticalLoadForce;
                    tempKw.BankVLoadXArm = result.EachRow[thisStep].SubTotalKagoWeight[0].BankVLoadXArm;
                    tempKw.BankVLoadYArm = result.EachRow[thisStep].SubTotalKagoWeight[0].BankVLoadYArm;
                    tempKw.BankVLoadResistingMoment = result.EachRow[thisStep].SubTotalKagoWeight[0].BankVLoadResistingMoment;
                    tempKw.BankVLoadHorizontalForce = result.EachRow[thisStep].SubTotalKagoWeight[0].BankVLoadHorizontalForce;
                    tempKw.BankVLoadOverturningMoment = result.EachRow[thisStep].SubTotalKagoWeight[0].BankVLoadOverturningMoment;

                    // The row's total is stored as a copy, separate from tempKw.
                    result.EachRow[thisStep].KagoWeight = tempKw.DeepCopy();
                }
            }

            #endregion トータル重量の格納
        }
    }
}
