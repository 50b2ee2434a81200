/*
 * Computes geometry and water loads for the stacked rows of a retaining wall. ZHeightArea lowers
 * the ground line by a height z and follows it from the wall's top back corner. It splits the
 * given area at the first X where that path crosses the slide line and reports the crossing
 * through rightEnd. CalcWaterPressure builds triangular pressure diagrams in front of and behind
 * the wall, turns each into a force (polygon area or a formula, times GammaW), a lever arm at one
 * third of the triangle and a moment, and stores one result per row in result.EachRow. It reads
 * row angles, back-face points and placement polygons from result, so those must already be
 * filled.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorlevel.Applications.FutonKago.Calc
{
    /// <summary>
    /// 蒲団籠工擁壁の設計計算を行うクラス
    /// </summary>
    public partial class FutonKagoCalculator
    {
        /// <summary>
        /// 標高zにおける蒲団籠ポリゴンを算出する
        /// </summary>
        /// <param name="z">標高</param>
        /// <param name="surfaceLine">地盤線</param>
        /// <param name="wallBackUpR">擁壁最上部</param>
        /// <param name="slideLine">法長線</param>
        /// <returns></returns>
        private Polygon ZHeightArea(double z,
                                    Polygon originArea,
                                    List<Vector> surfaceLine,
                                    Vector wallBackUpR,
                                    List<Vector> slideLine,
                                    ref Vector rightEnd)
        {
            //一番下の段では標高zにおけるポリゴンを保持しているので変更する必要はない
            if (z <= 0)
            {
                // The loop only finds the vertex with the largest X to report as rightEnd. Because
                // the test is strict, the first such vertex wins on ties.
                var e = new Vector(double.MinValue, 0);
                foreach (Vector v in originArea)
                {
                    if (v.X > e.X) { e = DeepCopyUtils.DeepCopy(v); }
                }
                rightEnd = new Vector(e.X, e.Y);
                return originArea;
            }

            //蒲団籠ポリゴンを作るのに使用するポイントリスト
            var kagoPolygon = new Polygon();
            // _surfaceLine is the ground line moved down by z, point by point. pointList will hold
            // the path to test: the ground point above the wall's back corner, the same point z
            // lower, then the lowered ground points to its right.
            var _surfaceLine = new List<Vector>();
            var pointList = new List<Vector>();
            for (int i = 0; i < surfaceLine.Count; i++)
            {
                _surfaceLine.Add(new Vector(surfaceLine[i].X, surfaceLine[i].Y - z));
            }
            // x0 and x1 define the vertical line X = wallBackUpR.X, which GetIntersection meets
            // with each ground segment.
            var x0 = new Vector(wallBackUpR.X, 0);
            var x1 = new Vector(wallBackUpR.X, 1);
            // The search expects surfaceLine in ascending X, since only a.X <= X <= b.X is
            // accepted. Example: ground (0,5),(10,5),(20,8), wallBackUpR.X = 4 and z = 2 give
            // pointList (4,5),(4,3),(10,3),(20,6).
            for (int i = 0; i < surfaceLine.Count - 1; i++)
            {
                Vector a = surfaceLine[i];
                Vector b = surfaceLine[i + 1];
                //擁壁最上点を通る通過する線分を探し、交点を求める
                Vector i0 = GeoUtils.GetIntersection(a, b, x0, x1);
                // Only the first segment that spans the X is used, so an X on a shared vertex is
                // taken from the left segment. If no segment spans it, pointList stays empty and
                // the next loop does nothing.
                if (i0.X >= a.X && i0.X <= b.X)
                {
                    pointList.Add(i0);
                    pointList.Add(new Vector(i0.X, i0.Y - z));


                    for (int j = i + 1; j < surfaceLine.Count; j++)
                    {
                        pointList.Add(_surfaceLine[j]);
                    }
                    break;
                }
            }
            // Each consecutive pair in pointList is tested against every slide-line segment. The
            // first hit, in path order and then slide-line order, ends the method.
            for (int i = 0; i < pointList.Count - 1; i++)
            {
                //直線ではなかったら飛ばす
                if (pointList[i].X == pointList[i + 1].X)
                {
                    // Only a pair of coincident points is skipped. Any other pair is tested,
                    // including the vertical drop from the ground to depth z.
                    if (pointList[i].Y == pointList[i + 1].Y)
                    {
                        continue;
                    }
                }

                for (int j = 0; j < slideLine.Count - 1; j++)
                {
                    //最後の点を調べるときは最右線のXを利用して交点を計算
                    bool flg = (i != pointList.Count - 2)
                        ? GeoUtils.IsIntersect(pointList[i], pointList[i + 1], slideLine[j], slideLine[j + 1])
                        : GeoUtils.IsIntersect(pointList[i], new Vector(double.MaxValue, pointList[i + 1].Y), slideLine[j], slideLine[j + 1]);

                    // On the last pair the test uses a ray reaching to double.MaxValue at the
                    // final point's height, so a slide line beyond the ground's last point is
                    // still found. The intersection is then computed from the two real points.
                    if (flg)
                    {
                        var intersection = GeoUtils.GetIntersection(pointList[i], pointList[i + 1], slideLine[j], slideLine[j + 1]);
                        var zHeightPolygon = new Polygon();
                        // kagoPolygon, passed to Geometry.Vdivide with the crossing's X, is what
                        // this method returns.
                        Geometry.Vdivide(originArea, intersection.X, kagoPolygon, zHeightPolygon);
                        // Adding z to Y undoes the downward shift of the lowered points. Both
                        // coordinates of the reported crossing are rounded.
                        rightEnd = new Vector(MathUtils.RoundOff(intersection.X, DecimalPointRounding, AbnormalLimit), MathUtils.RoundOff(intersection.Y + z, DecimalPointRounding, AbnormalLimit));
                        return kagoPolygon;
                    }
                }
            }
            // When no slide line crosses, the whole wedge lies within depth z: an empty polygon
            // returns, and rightEnd is the wall's top back corner.
            rightEnd = new Vector(wallBackUpR.X, wallBackUpR.Y);
            return kagoPolygon;
        }



        /// <summary>
        /// 水圧を算出する
        /// </summary>
        /// <param name="values">蒲団籠工計算値</param>
        /// <param name="result">蒲団籠工計算結果</param>
        private void CalcWaterPressure(FutonKagoApplicationData values, FutonKagoApplicationResultData result)
        {
            // Quadrangle baskets and the TMY reference use one pair of triangles over the full
            // height Hd + Df, stored in row 0. With TMY the other rows get empty results. With
            // Quadrangle alone, rows above 0 are left as they are.
            if (values.KagoMethod == KagoMethodType.Quadrangle || values.ReferenceBook == ReferencesBookType.TMY)
            {
                var waterPressure = new WaterPressureType();
                var height = values.Hd + values.Df;
                if (values.ConsidersWaterPressureVerticalForce)
                {
                    //鉛直力のB1-1座標
                    waterPressure.FrontVerticalPolygon = new Polygon();
                    // The front vertical triangle has a vertical leg of height and a horizontal
                    // leg of height*N1, so its centroid lies height*N1/3 from x = 0, which is
                    // FrontXArm. Example: height 3 and N1 0.5 give legs 3 and 1.5 and an arm of
                    // 0.5.
                    waterPressure.FrontVerticalPolygon.Add(new Vector(0, 0));
                    waterPressure.FrontVerticalPolygon.Add(new Vector(0, height));
                    waterPressure.FrontVerticalPolygon.Add(new Vector(height * values.N1, height));
                    waterPressure.FrontVerticalForce = MathUtils.RoundOff(waterPressure.FrontVerticalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                    waterPressure.FrontXArm = MathUtils.RoundOff((height / 3) * values.N1, DecimalPointRounding, AbnormalLimit);
                    waterPressure.FrontResistingMoment = MathUtils.RoundOff(waterPressure.FrontVerticalForce.Value * waterPressure.FrontXArm.Value, DecimalPointRounding, AbnormalLimit);
                    //鉛直力のB1-n座標
                    waterPressure.BackVerticalPolygon = new Polygon();
                    // The back vertical triangle hangs off x = B2. For a gravity wall its top
                    // vertex lies height*N1 toward smaller X; for a leaning wall it lies the same
                    // distance toward larger X.
                    waterPressure.BackVerticalPolygon.Add(new Vector(values.B2, 0));
                    switch (values.RetainingWall)
                    {
                        case RetainingWallType.Gravity:
                            waterPressure.BackVerticalPolygon.Add(new Vector(values.B2 - height * values.N1, height));
                            waterPressure.BackVerticalPolygon.Add(new Vector(values.B2, height));
                            // The force is written out as 0.5*N1*height²*GammaW rather than taken
                            // from the polygon. With height 3, N1 0.5 and GammaW 10 it is 22.5,
                            // and the arm is B2 - 0.5.
                            waterPressure.BackVerticalForce = MathUtils.RoundOff(0.5 * values.N1 * height * height * values.GammaW, DecimalPointRounding, AbnormalLimit);
                            waterPressure.BackXArm = MathUtils.RoundOff(values.B2 - (height / 3) * values.N1, DecimalPointRounding, AbnormalLimit);
                            break;
                        case RetainingWallType.Leaning:
                            waterPressure.BackVerticalPolygon.Add(new Vector(values.B2 + height * values.N1, height));
                            waterPressure.BackVerticalPolygon.Add(new Vector(values.B2 + height * values.N1, 0));
                            // The leaning case takes its horizontal leg from the angle of row 0
                            // (Alpha, converted from degrees), so that row must be filled before
                            // this call. The polygon and the arm still use N1.
                            waterPressure.BackVerticalForce = MathUtils.RoundOff(0.5 * Math.Tan(MathUtils.ToRadians(result.EachRow[0].Alpha)) * height * height * values.GammaW, DecimalPointRounding, AbnormalLimit);
                            waterPressure.BackXArm = MathUtils.RoundOff(values.B2 + (height / 3) * values.N1, DecimalPointRounding, AbnormalLimit);
                            break;
                        default:
                            break;
                    }
                    waterPressure.BackResistingMoment = MathUtils.RoundOff(waterPressure.BackVerticalForce.Value * waterPressure.BackXArm.Value, DecimalPointRounding, AbnormalLimit);
                    waterPressure.TotalVerticalForce = MathUtils.RoundOff(waterPressure.FrontVerticalForce.Value + waterPressure.BackVerticalForce.Value, DecimalPointRounding, AbnormalLimit);
                    waterPressure.TotalResistingMoment = MathUtils.RoundOff(waterPressure.FrontResistingMoment.Value + waterPressure.BackResistingMoment.Value, DecimalPointRounding, AbnormalLimit);
                }
                //水平力のB1-0座標
                waterPressure.FrontHorizontalPolygon = new Polygon();
                // The front horizontal triangle lies at negative X with both legs equal to height,
                // so the force is 0.5*height²*GammaW in size, acting at height/3. Example: height
                // 3 and GammaW 10 give 45 with an arm of 1.
                waterPressure.FrontHorizontalPolygon.Add(new Vector(0, 0));
                waterPressure.FrontHorizontalPolygon.Add(new Vector(0, height));
                waterPressure.FrontHorizontalPolygon.Add(new Vector(-1 * height, 0));
                waterPressure.FrontHorizontalForce = MathUtils.RoundOff((-1) * waterPressure.FrontHorizontalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                waterPressure.FrontYArm = MathUtils.RoundOff(height / 3, DecimalPointRounding, AbnormalLimit);
                waterPressure.FrontOverturningMoment = MathUtils.RoundOff(waterPressure.FrontHorizontalForce.Value * waterPressure.FrontYArm.Value, DecimalPointRounding, AbnormalLimit);
                //水平力のB1-n座標
                waterPressure.BackHorizontalPolygon = new Polygon();
                double x;
                // The back horizontal diagram starts at the back face's base: B2 for a gravity
                // wall, B2 + N1*height for a leaning wall, and 0 for any other wall type.
                switch (values.RetainingWall)
                {
                    case RetainingWallType.Gravity:
                        x = values.B2;
                        break;
                    case RetainingWallType.Leaning:
                        x = values.B2 + (values.N1 * height);
                        break;
                    default:
                        x = 0;
                        break;
                }
                waterPressure.BackHorizontalPolygon.Add(new Vector(x, 0));
                waterPressure.BackHorizontalPolygon.Add(new Vector(x, height));
                waterPressure.BackHorizontalPolygon.Add(new Vector(x + height, 0));
                waterPressure.BackHorizontalForce = MathUtils.RoundOff(waterPressure.BackHorizontalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                waterPressure.BackYArm = MathUtils.RoundOff(height / 3, DecimalPointRounding, AbnormalLimit);
                waterPressure.BackOverturningMoment = MathUtils.RoundOff(waterPressure.BackHorizontalForce.Value * waterPressure.BackYArm.Value, DecimalPointRounding, AbnormalLimit);
                waterPressure.TotalHorizontalForce = MathUtils.RoundOff(waterPressure.FrontHorizontalForce.Value + waterPressure.BackHorizontalForce.Value, DecimalPointRounding, AbnormalLimit);
                waterPressure.TotalOverturningMoment = MathUtils.RoundOff(waterPressure.FrontOverturningMoment.Value + waterPressure.BackOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
                result.EachRow[0].WaterPressure = DeepCopyUtils.DeepCopy(waterPressure);
                // Under TMY, rows 1 to N-1 each get a fresh, empty WaterPressureType.
                if (values.ReferenceBook == ReferencesBookType.TMY)
                {
                    for (int i = 1; i < values.N; i++)
                    {
                        result.EachRow[i].WaterPressure = new WaterPressureType();
                    }
                    return;
                }
            }
            else if (values.KagoMethod == KagoMethodType.Manual)
            {
                if (values.RetainingWall != RetainingWallType.Free)//擁壁前面がFree以外
                {
                    for (int rowIndex = 0; rowIndex < values.N; rowIndex++)
                    {

                        var waterPressure = new WaterPressureType();
                        // _Yf is the front water depth above this row's base: the full depth Hd +
                        // Df minus the height of the rows below, floored at 0. Example: Hd + Df =
                        // 2.5 and H = 1 give 2.5, 1.5, 0.5 and then 0 for rows 0 to 3.
                        double _Yf = MathUtils.RoundOff(values.Hd + values.Df - rowIndex * values.H, DecimalPointRounding, AbnormalLimit);
                        _Yf = _Yf < 0 ? 0 : _Yf;
                        // _dYf is the back water depth on the same row. It is H2 minus the rows
                        // below when ConsidersWaterShield is set, otherwise the front depth, and
                        // it is also floored at 0.
                        double _dYf = values.ConsidersWaterShield ? MathUtils.RoundOff(values.H2 - rowIndex * values.H, DecimalPointRounding, AbnormalLimit) : _Yf;
                        _dYf = _dYf < 0 ? 0 : _dYf;

                        // dd moves the front diagrams of a non-gravity wall to x = -H*N1; a
                        // gravity wall keeps them at 0.
                        double dd =
                            (values.RetainingWall == RetainingWallType.Gravity) ? 0 : MathUtils.RoundOff((-1) * values.H * values.N1, DecimalPointRounding, AbnormalLimit);

                        if (values.ConsidersWaterPressureVerticalForce)
                        {

                            //鉛直力のB1-1座標
                            waterPressure.FrontVerticalPolygon = new Polygon();
                            // This is the same front triangle as the single-row case, sized by
                            // this row's depth _Yf and placed at x = dd.
                            waterPressure.FrontVerticalPolygon.Add(new Vector(dd, 0));
                            waterPressure.FrontVerticalPolygon.Add(new Vector(dd, _Yf));
                            waterPressure.FrontVerticalPolygon.Add(new Vector(dd + _Yf * values.N1, _Yf));
                            waterPressure.FrontVerticalForce = MathUtils.RoundOff(waterPressure.FrontVerticalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                            waterPressure.FrontXArm = MathUtils.RoundOff((_Yf / 3) * values.N1, DecimalPointRounding, AbnormalLimit);
                            waterPressure.FrontResistingMoment = MathUtils.RoundOff(waterPressure.FrontVerticalForce.Value * waterPressure.FrontXArm.Value, DecimalPointRounding, AbnormalLimit);

                            //鉛直力のB1-n座標
                            //底部VectorのバックVer地面までVectorを作り、
                            //バックVerテラまでのVectorを作るが、
                            //そのVecterは交点を算出
                            var back = new Polygon();
                            // The back triangle starts at this row's bottom back point. Its second
                            // vertex is where a back-face line meets the water level y = _dYf. For
                            // a gravity wall that line runs from the bottom point to a point H*(N
                            // - rowIndex)*N1 toward smaller X at the top point's height; otherwise
                            // the row's bottom and top back points define it.
                            back.Add(result.EachRow[rowIndex].BottomRetainingWallBackPoints);
                            if (values.RetainingWall == RetainingWallType.Gravity)
                            {
                                back.Add(GeoUtils.GetIntersection(
                                    result.EachRow[rowIndex].BottomRetainingWallBackPoints,
                                    new Vector(result.EachRow[rowIndex].BottomRetainingWallBackPoints.X - values.H * (values.N - rowIndex) * values.N1, result.EachRow[rowIndex].TopRetainingWallBackPoints.Y),
                                    new Vector(0, _dYf), new Vector(1, _dYf)));
                            }
                            else
                            {
                                back.Add(GeoUtils.GetIntersection(result.EachRow[rowIndex].BottomRetainingWallBackPoints, result.EachRow[rowIndex].TopRetainingWallBackPoints, new Vector(0, _dYf), new Vector(1, _dYf)));
                            }
                            // The third vertex closes a right triangle. With Alpha >= 0 it lies at
                            // the water level above the bottom point; otherwise it lies at y = 0
                            // below the crossing.
                            var backP = (result.EachRow[rowIndex].Alpha >= 0) ?
                                    new Vector(back[0].X, _dYf) : new Vector(back[1].X, 0);
                            back.Add(backP);
                            // A leaning wall shifts all three vertices by -H*N1 in X, the same
                            // offset dd gives the front. back holds exactly three points at this
                            // step.
                            if (values.RetainingWall == RetainingWallType.Leaning)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    back[i] = new Vector(back[i].X - values.H * values.N1, back[i].Y);
                                }
                            }
                            waterPressure.BackVerticalPolygon = back;
                            // The horizontal leg is N1·depth for a gravity wall and
                            // tan(Alpha)·depth otherwise, and the force is 0.5·leg·_dYf·GammaW.
                            var horizontalLeg = (values.RetainingWall == RetainingWallType.Gravity) ? values.N1 * _dYf : Math.Tan(MathUtils.ToRadians(result.EachRow[rowIndex].Alpha)) * _dYf;
                            waterPressure.BackVerticalForce = MathUtils.RoundOff(0.5 * horizontalLeg * _dYf * values.GammaW, DecimalPointRounding, AbnormalLimit);
                            // The arm is one third of the triangle's horizontal leg, measured from
                            // the bottom back point. It goes toward smaller X by (back[0].X -
                            // back[1].X)/3 when Alpha >= 0, and toward larger X by (back[2].X -
                            // back[0].X)/3 otherwise. Example: bottom X 4 and a crossing at X 3.4
                            // give 4 - 0.2 = 3.8.
                            waterPressure.BackXArm = (result.EachRow[rowIndex].Alpha >= 0) ?
                                MathUtils.RoundOff(result.EachRow[rowIndex].BottomRetainingWallBackPoints.X - (waterPressure.BackVerticalPolygon[0].X - waterPressure.BackVerticalPolygon[1].X) / 3, DecimalPointRounding, AbnormalLimit)
                                : MathUtils.RoundOff(result.EachRow[rowIndex].BottomRetainingWallBackPoints.X + (waterPressure.BackVerticalPolygon[2].X - waterPressure.BackVerticalPolygon[0].X) / 3, DecimalPointRounding, AbnormalLimit);

                            waterPressure.BackResistingMoment = MathUtils.RoundOff(waterPressure.BackVerticalForce.Value * waterPressure.BackXArm.Value, DecimalPointRounding, AbnormalLimit);
                        }
                        // A dry back side sets the back vertical values to 0 even when
                        // ConsidersWaterPressureVerticalForce is off, so they read 0 instead of
                        // unset. The totals use GetValueOrDefault because the values stay unset
                        // when that flag is off and water is present.
                        if (_dYf <= 0)
                        {
                            waterPressure.BackVerticalForce = 0;
                            waterPressure.BackXArm = 0;
                            waterPressure.BackResistingMoment = 0;
                        }

                        waterPressure.TotalVerticalForce = MathUtils.RoundOff(waterPressure.FrontVerticalForce.GetValueOrDefault() + waterPressure.BackVerticalForce.GetValueOrDefault(), DecimalPointRounding, AbnormalLimit);
                        waterPressure.TotalResistingMoment = MathUtils.RoundOff(waterPressure.FrontResistingMoment.GetValueOrDefault() + waterPressure.BackResistingMoment.GetValueOrDefault(), DecimalPointRounding, AbnormalLimit);

                        //水平力のB1-0座標
                        waterPressure.FrontHorizontalPolygon = new Polygon();
                        // The front horizontal triangle sits at dd with both legs _Yf, so its
                        // force is 0.5*_Yf²*GammaW in size, acting at _Yf/3. A row above the front
                        // water gets zero force.
                        waterPressure.FrontHorizontalPolygon.Add(new Vector(dd, 0));
                        waterPressure.FrontHorizontalPolygon.Add(new Vector(dd, _Yf));
                        waterPressure.FrontHorizontalPolygon.Add(new Vector(dd - _Yf, 0));
                        waterPressure.FrontHorizontalForce = MathUtils.RoundOff((-1) * waterPressure.FrontHorizontalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                        waterPressure.FrontYArm = MathUtils.RoundOff(_Yf / 3, DecimalPointRounding, AbnormalLimit);
                        waterPressure.FrontOverturningMoment = MathUtils.RoundOff(waterPressure.FrontHorizontalForce.Value * waterPressure.FrontYArm.Value, DecimalPointRounding, AbnormalLimit);

                        //水平力のB1-n座標
                        waterPressure.BackHorizontalPolygon = new Polygon();
                        // e is where the back horizontal diagram starts. For a leaning wall it is
                        // the X where the back face meets the water level, shifted by -H*N1 like
                        // the vertical triangle. For a gravity wall it is B times RowN[rowIndex],
                        // and for any other type it is 0.
                        var e = 0.0;
                        if (values.RetainingWall == RetainingWallType.Leaning)
                        {
                            e = GeoUtils.GetIntersection(result.EachRow[rowIndex].BottomRetainingWallBackPoints, result.EachRow[rowIndex].TopRetainingWallBackPoints, new Vector(0, _dYf), new Vector(1, _dYf)).X;
                            e -= values.H * values.N1;
                        }
                        else if (values.RetainingWall == RetainingWallType.Gravity)
                        {
                            e = values.B * values.RowN[rowIndex];
                        }
                        waterPressure.BackHorizontalPolygon.Add(new Vector(e, 0));
                        waterPressure.BackHorizontalPolygon.Add(new Vector(e, _dYf));
                        waterPressure.BackHorizontalPolygon.Add(new Vector(e + _dYf, 0));
                        waterPressure.BackHorizontalForce = MathUtils.RoundOff(waterPressure.BackHorizontalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                        waterPressure.BackYArm = MathUtils.RoundOff(_dYf / 3, DecimalPointRounding, AbnormalLimit);
                        waterPressure.BackOverturningMoment = MathUtils.RoundOff(waterPressure.BackHorizontalForce.Value * waterPressure.BackYArm.Value, DecimalPointRounding, AbnormalLimit);
                        waterPressure.TotalHorizontalForce = MathUtils.RoundOff(waterPressure.FrontHorizontalForce.Value + waterPressure.BackHorizontalForce.Value, DecimalPointRounding, AbnormalLimit);
                        waterPressure.TotalOverturningMoment = MathUtils.RoundOff(waterPressure.FrontOverturningMoment.Value + waterPressure.BackOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
                        result.EachRow[rowIndex].WaterPressure = DeepCopyUtils.DeepCopy(waterPressure);
                    }
                    return;
                }
                else//擁壁前面がfree
                {
                    // Here the wall faces come from the placed basket polygons in
                    // result.KagoPlacementPolygons instead of from a slope. The indexing treats
                    // those polygons as stored row by row, starting with row 0.
                    for (int rowIndex = 0; rowIndex < values.N; rowIndex++)
                    {
                        var waterPressure = new WaterPressureType();
                        double _Yf = Math.Max(MathUtils.RoundOff(values.Hd + values.Df - rowIndex * values.H, DecimalPointRounding, AbnormalLimit),0);
                        double _dYf = values.ConsidersWaterShield ? MathUtils.RoundOff(values.H2 - rowIndex * values.H, DecimalPointRounding, AbnormalLimit) : _Yf;
                        _dYf = _dYf < 0 ? 0 : _dYf;
                        // dd stays 0 throughout this branch, so the front diagrams start at x = 0.
                        double dd = 0;

                        int b = 0;//criteria iindex
                        // b counts the baskets in all lower rows, so KagoPlacementPolygons[b] is
                        // this row's first basket and b + RowN[rowIndex] - 1 is its last. Example:
                        // RowN {3, 2, 2} and rowIndex 1 give b = 3 and a last index of 4.
                        for (int j = 0; j < rowIndex; j++)
                        {
                            b += values.RowN[j];
                        }

                        var centerI = 0;
                        // This is the row index that contains the back water surface. For example,
                        // _dYf = 1.2, rowIndex = 1 and H = 1 give ceil(2.2) - 1 = 2. It is clamped
                        // at 0 so a dry row still points to row 0, and at the row count when the
                        // water stands above the top row.
                        var backWaterRow = Math.Min(Math.Max((int)Math.Ceiling((_dYf + rowIndex * values.H) / values.H) - 1, 0), values.RowN.Count());
                        // centerI ends as the index of the last basket of backWaterRow. When
                        // backWaterRow equals the row count, it is the last basket overall. With
                        // RowN {3, 2, 2}, backWaterRow 1 gives 3 - 1 + 2 = 4, and backWaterRow 3
                        // gives 7 - 1 = 6.
                        for (int j = 0; j < backWaterRow; j++)
                        {
                            centerI += values.RowN[j];
                        }
                        centerI = centerI - 1;
                        if (backWaterRow < values.RowN.Count())
                        {
                            centerI = centerI + values.RowN[backWaterRow];
                        }

                        // deltaX is the X distance from vertex 3 of this row's last basket to
                        // vertex 3 of the water row's last basket. Its sign decides which way the
                        // back vertical triangle leans.
                        var deltaX = result.KagoPlacementPolygons[centerI][3].X - result.KagoPlacementPolygons[b + values.RowN[rowIndex] - 1][3].X;

                        if (values.ConsidersWaterPressureVerticalForce)
                        {
                            waterPressure.FrontVerticalPolygon = new Polygon();
                            int centerI2 = 0;
                            // Front water above the top row is taken at the top row.
                            var frontWaterRow = Math.Min(Math.Max((int)Math.Ceiling((_Yf + rowIndex * values.H) / values.H) - 1, 0), values.RowN.Count() - 1);
                            // centerI2 sums the lower rows, so it indexes the first basket of the
                            // row holding the front water level. c is how far that basket's vertex
                            // 0 lies in X from vertex 0 of this row's first basket.
                            for (int j = 0; j < frontWaterRow; j++)
                            {
                                centerI2 += values.RowN[j];
                            }
                            var c = MathUtils.RoundOff(result.KagoPlacementPolygons[centerI2][0].X - result.KagoPlacementPolygons[b][0].X, DecimalPointRounding, AbnormalLimit);
                            // The front vertical triangle has legs _Yf and c, so its centroid, and
                            // the arm, lies c/3 from x = 0.
                            waterPressure.FrontVerticalPolygon.Add(new Vector(dd, 0));
                            waterPressure.FrontVerticalPolygon.Add(new Vector(dd, _Yf));
                            waterPressure.FrontVerticalPolygon.Add(new Vector(dd + c, _Yf));
                            waterPressure.FrontVerticalForce = MathUtils.RoundOff(waterPressure.FrontVerticalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                            waterPressure.FrontXArm = MathUtils.RoundOff(c / 3, DecimalPointRounding, AbnormalLimit);
                            waterPressure.FrontResistingMoment = MathUtils.RoundOff(waterPressure.FrontVerticalForce.Value * waterPressure.FrontXArm.Value, DecimalPointRounding, AbnormalLimit);

                            //鉛直力のB1-n座標
                            var backVer = new Polygon();
                            // The back vertical triangle starts at RowN[rowIndex]*B and rises to
                            // the water level offset by deltaX. It is closed at the water level
                            // when deltaX is negative, or at the base otherwise. Example: RowN 3,
                            // B 1, deltaX -0.6 and _dYf 1.2 give (3,0), (2.4,1.2), (3,1.2), an
                            // area of 0.36 and an arm of 2.8.
                            backVer.Add(new Vector(MathUtils.RoundOff(values.RowN[rowIndex] * values.B, DecimalPointRounding, AbnormalLimit), 0));
                            backVer.Add(new Vector(MathUtils.RoundOff(values.RowN[rowIndex] * values.B + deltaX, DecimalPointRounding, AbnormalLimit), _dYf));
                            if (deltaX < 0)
                            {
                                backVer.Add(new Vector(MathUtils.RoundOff(values.RowN[rowIndex] * values.B, DecimalPointRounding, AbnormalLimit), _dYf));
                            }
                            else
                            {
                                backVer.Add(new Vector(MathUtils.RoundOff(values.RowN[rowIndex] * values.B + deltaX, DecimalPointRounding, AbnormalLimit), 0));
                            }
                            waterPressure.BackVerticalPolygon = backVer;
                            // Multiplying by -Sign(deltaX) gives the two lean directions opposite
                            // signs, and a deltaX of 0 yields 0.
                            waterPressure.BackVerticalForce = MathUtils.RoundOff(waterPressure.BackVerticalPolygon.GetArea() * values.GammaW * Math.Sign(deltaX) * -1, DecimalPointRounding, AbnormalLimit);
                            waterPressure.BackXArm = MathUtils.RoundOff(values.RowN[rowIndex] * values.B + deltaX / 3, DecimalPointRounding, AbnormalLimit);
                            waterPressure.BackResistingMoment = MathUtils.RoundOff(waterPressure.BackVerticalForce.Value * waterPressure.BackXArm.Value, DecimalPointRounding, AbnormalLimit);
                        }

                        // As in the sloped-wall branch, a dry back side zeroes the back vertical
                        // values whether or not they were computed.
                        if (_dYf <= 0)
                        {
                            waterPressure.BackVerticalForce = 0;
                            waterPressure.BackXArm = 0;
                            waterPressure.BackResistingMoment = 0;
                        }

                        waterPressure.TotalVerticalForce = MathUtils.RoundOff(waterPressure.FrontVerticalForce.GetValueOrDefault() + waterPressure.BackVerticalForce.GetValueOrDefault(), DecimalPointRounding, AbnormalLimit);
                        waterPressure.TotalResistingMoment = MathUtils.RoundOff(waterPressure.FrontResistingMoment.GetValueOrDefault() + waterPressure.BackResistingMoment.GetValueOrDefault(), DecimalPointRounding, AbnormalLimit);

                        //水平力のB1-0座標
                        waterPressure.FrontHorizontalPolygon = new Polygon();
                        waterPressure.FrontHorizontalPolygon.Add(new Vector(dd, 0));
                        waterPressure.FrontHorizontalPolygon.Add(new Vector(dd, _Yf));
                        waterPressure.FrontHorizontalPolygon.Add(new Vector(dd - _Yf, 0));
                        waterPressure.FrontHorizontalForce = MathUtils.RoundOff((-1) * waterPressure.FrontHorizontalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                        waterPressure.FrontYArm = MathUtils.RoundOff(_Yf / 3, DecimalPointRounding, AbnormalLimit);
                        waterPressure.FrontOverturningMoment = MathUtils.RoundOff(waterPressure.FrontHorizontalForce.Value * waterPressure.FrontYArm.Value, DecimalPointRounding, AbnormalLimit);

                        //水平力のB1-n座標
                        waterPressure.BackHorizontalPolygon = new Polygon();

                        // backGround is the larger of RowN[rowIndex]*B and RowN[rowIndex]*B +
                        // deltaX, the outer end of the back vertical triangle's base. The back
                        // horizontal triangle starts there. Example: deltaX -0.6, RowN 3 and B 1
                        // give 3.
                        var backGround = (deltaX < 0) ? MathUtils.RoundOff(values.RowN[rowIndex] * values.B, DecimalPointRounding, AbnormalLimit) : MathUtils.RoundOff(values.RowN[rowIndex] * values.B + deltaX, DecimalPointRounding, AbnormalLimit);
                        waterPressure.BackHorizontalPolygon.Add(new Vector(backGround, 0));
                        waterPressure.BackHorizontalPolygon.Add(new Vector(backGround, _dYf));
                        waterPressure.BackHorizontalPolygon.Add(new Vector(backGround + _dYf, 0));
                        waterPressure.BackHorizontalForce = MathUtils.RoundOff(waterPressure.BackHorizontalPolygon.GetArea() * values.GammaW, DecimalPointRounding, AbnormalLimit);
                        waterPressure.BackYArm = MathUtils.RoundOff(_dYf / 3, DecimalPointRounding, AbnormalLimit);
                        waterPressure.BackOverturningMoment = MathUtils.RoundOff(waterPressure.BackHorizontalForce.Value * waterPressure.BackYArm.Value, DecimalPointRounding, AbnormalLimit);
                        waterPressure.TotalHorizontalForce = MathUtils.RoundOff(waterPressure.FrontHorizontalForce.Value + waterPressure.BackHorizontalForce.Value, DecimalPointRounding, AbnormalLimit);
                        waterPressure.TotalOverturningMoment = MathUtils.RoundOff(waterPressure.FrontOverturningMoment.Value + waterPressure.BackOverturningMoment.Value, DecimalPointRounding, AbnormalLimit);
                        result.EachRow[rowIndex].WaterPressure = DeepCopyUtils.DeepCopy(waterPressure);
                    }
                }
            }
        }
    }
}
