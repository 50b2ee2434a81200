/*
 * Draws a cross-section of a retaining wall through the Cr5gen generator: the wall (a road-type
 * trapezoid or stacked blocks), the back fill, the front fill, water levels on both sides,
 * dimension lines and a title. CalcSize works out the drawing's extent with the origin at zero.
 * Draw calls CalcSize first, then sets the real origin, the generator and the line types, and
 * draws each part in turn. The geometry helpers (wall size, back-fill base and size, and where a
 * level meets the wall faces) add m_ox/m_oy, so their results depend on the origin in force when
 * they run. Each part is chosen by CompressiveEvaluateMethod and RetainingWall. A combination with
 * no case makes the helpers return false, which ends sizing or drawing early. Every shape follows
 * the same sequence: set the layer and line type, create the shape, add its points, then call
 * EntryShape.
 */
using System;
using System.Linq;

using Dorlevel.Cad;
using Dorlevel.Geometry;

using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Calc;

namespace Dorlevel.Applications.FutonKago.CadExport
{
	/// <summary>
	/// Holds the input data, the origin and the generator between calls, so CalcSize or Draw must
	/// run before any private helper.
	/// </summary>
	public class CadDrawCrossSection
	{
		/// <summary>
		/// Offset of bottom and vertical dimension lines from the measured edge. Negative values
		/// put the line below or to the right.
		/// </summary>
		public const double DIMLINE_LEN = 1.5;
		/// <summary>
		/// Height above the wall top where horizontal dimensions and the title baseline are placed.
		/// </summary>
		public const double DIMLINE_H_LEN = 1;
		/// <summary>
		/// Scale factor for left-side vertical dimensions: 1.5 * 0.4 gives an offset of 0.6.
		/// </summary>
		public const double DIMLINE_LEFTV_DIM = 0.4;

		/// <summary>
		/// The ground line and the front fill and water lines start this far left of the origin.
		/// </summary>
		public const double LEFT_GROUND_LEN = 0.5;

		/// <summary>
		/// Decimal digit count passed to every dimension call.
		/// </summary>
		public const int DEGITNUM = 0;
		public const double STRSIZE = 3;
		public const double TITLESTRSIZE = 6;
		/// <summary>
		/// Gap between the horizontal dimension level and the title.
		/// </summary>
		public const double TITLEUNDERSPACE = 1.0;

		/// <summary>
		/// Set by CalcSize and again by Draw. Every helper reads it.
		/// </summary>
		private FutonKagoApplicationData m_data;
		private FutonKagoApplicationResultData m_resultData;
		/// <summary>
		/// Rebuilt by every CalcSize call. The wall drawers read the structure row from it for the
		/// leader label.
		/// </summary>
		private MaterialTable m_table;
		private Cr5gen m_gcr5;
        /// <summary>
        /// Drawing origin at ground level on the wall's front toe. It is zero during CalcSize and
        /// the caller's origin during Draw.
        /// </summary>
        private double m_ox, m_oy;
        /// <summary>
        /// Line-type codes indexed by the LineType enum values.
        /// </summary>
        short[] m_linetype;
        /// <summary>
        /// Y levels for top horizontal dimensions. The upper one is 0.3 higher and is used when Bt
        /// is negative.
        /// </summary>
        private double workDimLineH, workDimLineHUp;
        /// <summary>
        /// Public and assigned by callers. Draw does not set it. Text nudges and cnvSizeFromMeter
        /// read it.
        /// </summary>
        public double m_scale;

        public CadDrawCrossSection()
		{
			m_data = null;
			m_resultData = null;
            m_gcr5 = null;
            m_table = null;
            m_ox = m_oy = 0;
            m_linetype = null;
            workDimLineH = workDimLineHUp = 0;
            m_scale = 0;
        }

		/// <summary>
		/// Returns the width from the origin to the right end of the back fill, and the height from
		/// ground to the top of the wall or fill. It returns false when the wall type has no
		/// geometry.
		/// </summary>
		public bool CalcSize(ref double width, ref double height
			, FutonKagoApplicationData data
			, FutonKagoApplicationResultData resultData)
		{
			m_data = data;
			m_resultData = resultData;

			// 仕変用の表を作成
			FutonKagoCalculator calc = new FutonKagoCalculator();
			// The table is stored for later use by the wall drawers during Draw.
			m_table = calc.GetCadMaterialTable(m_data, m_resultData);

            // 計算
			m_ox = 0;
			m_oy = 0;

			// Receives the back-fill width from calcGroundRightSize. Only that call's height
			// output is passed back, because the width comes from calcGroundRight.
			double ground = 0;

			// 背面盛土
			if (!calcGroundRightSize(ref ground, ref height))
			{
				return false;
			}

			// 断面
			if (!calcGroundRight(ref width))
			{
				return false;
			}

			// m_ox was set to zero above, so this leaves the absolute right end as a width
			// measured from the origin.
			width = width - m_ox;

			return true;
		}

		/// <summary>
		/// Sizing runs first with a zero origin. Only after that are the caller's origin and
		/// generator stored, so the size is relative and the drawing is absolute.
		/// </summary>
		public void Draw(FutonKagoApplicationData data
            , FutonKagoApplicationResultData resultData
            , Cr5gen gcr5, double ox, double oy
            , short[] linetype
            , double scale)
		{
			double width = 0;
			double height = 0;

            // サイズ
            if (!CalcSize(ref width, ref height
                , data, resultData))
            {
                // Nothing is drawn when the data has no supported wall geometry.
                return;
            }

			// 表示するぜ
			m_data = data;
			m_gcr5 = gcr5;
			// Must follow CalcSize, which resets the origin to zero.
			m_ox = ox;
			m_oy = oy;
			m_linetype = linetype;

            // For example, with oy = 0 and height = 3, horizontal dimensions sit at y = 4 and the
            // raised ones at 4.3.
            workDimLineH = m_oy + height + DIMLINE_H_LEN;
            workDimLineHUp = workDimLineH + 0.3;

			// 壁
			drawWall();

            // 背后盛土
            drawGroundRightSide();

			// 残留盛土
			drawGroundLeftSide();

			// 内外水位
			drawWaterLeft();
			drawWaterRight();

			// Resets the layer after the water drawers, which leave it on the dimension layer.
			gcr5.SetPropLayer((int)Layer.Frame);
			gcr5.SetPropLineType(m_linetype[(int)LineType.Text]);

			// Title is centred over the full extent. For example, ox = 10 and width = 8 give x =
			// 14. With oy = 0 and height = 3, the top-centre anchor sits at y = 5.
			double strCenterX = m_ox + width / 2;
			double strCenterY = m_oy + height + DIMLINE_H_LEN + TITLEUNDERSPACE;

			m_gcr5.CreateText("断面図",
				strCenterX, strCenterY,
				TITLESTRSIZE, TITLESTRSIZE,
				TextOffset.TC,
				0, 0);
			m_gcr5.EntryShape();
		}

        /// <summary>
        /// Converts a paper size to drawing units by multiplying by m_scale / 1000. For example, 3
        /// at scale 100 gives 0.3.
        /// </summary>
        private double cnvSizeFromMeter(double sz) { return sz * m_scale / 1000; }
        /// <summary>
        /// The inverse of cnvSizeFromMeter. A zero m_scale gives an infinite result.
        /// </summary>
        private double cnvMeterFromSize(double meter) { return meter * 1000 / m_scale; }

        /// <summary>
        /// The back fill runs level for half the wall height H1 past the slope. It is widened
        /// elsewhere when this falls short of the wall.
        /// </summary>
        private double rightFlatWidth()
		{
			return m_data.H1 / 2;
		}

		/// <summary>
		/// Wall extent measured from the origin without adding it. For example, a road gravity wall
		/// with H1 = 3, N1 = 0.3, B1 = 1 is 3*0.3*2 + 1 = 2.8 wide, and a road leaning wall is 0.9
		/// + 1 = 1.9 wide.
		/// </summary>
		private bool calcWallSize(ref double width, ref double height)
		{
			// 壁の計算 本体の上端からサイズをとる

			if (m_data == null)
				return false;

			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							width = m_data.H1 * m_data.N1 * 2 + m_data.B1;
							height = m_data.H1;
							return true;

						case RetainingWallType.Leaning:
							width = m_data.H1 * m_data.N1 + m_data.B1;
							height = m_data.H1;
							return true;
					}
					break;

				case ReferencesBookType.Donou:
                case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
				case ReferencesBookType.TMY:

					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Leaning:
							width = calcWallSize_BlockLeaningWidth();
							height = m_data.H1;
							return true;

						case RetainingWallType.Gravity:
							{
								// The bottom row of a block gravity wall has TopN + N - 1 blocks.
								// For example, TopN = 2 and N = 3 give 4 blocks, so B = 1 gives
								// width 4.
								int row = m_data.TopN + m_data.N - 1;
								width = row * m_data.B;
								height = m_data.H1;
							}
							return true;

						case RetainingWallType.Free:
							width = calcWallSize_BlockFreeWidth();
							height = m_data.H1;
							return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// Each row i starts i*H*N1 to the right, and the widest row end wins. For example, H = 1,
		/// N1 = 0.5, B = 1, RowN {3,2,1} give row ends 3, 2.5 and 2, so the width is 3.
		/// </summary>
		private double calcWallSize_BlockLeaningWidth()
		{
			double width = 0;
			for (int i = 0; i < m_data.N; i++)
			{
				double preWidth = i * m_data.H * m_data.N1;
				double wallWidth = m_data.B * m_data.RowN[i];

				if (width < (preWidth + wallWidth))
				{
					width = preWidth + wallWidth;
				}
			}

			return width;
		}

		/// <summary>
		/// The rightmost back-border x, plus the farthest left first vertex of any placement
		/// polygon, plus the existing block width. left starts at 0, so only negative x values
		/// widen the result.
		/// </summary>
		private double calcWallSize_BlockFreeWidth()
		{
			double width = 0;
			for (int i = 0; i < m_data.BackBorderLine.Count; i++)
			{
				width = Math.Max(width, m_data.BackBorderLine[i].X);
			}

			double left = 0;
			for (int i = 0; i < m_resultData.KagoPlacementPolygons.Count; i++)
			{
				// 一番手前
				left = Math.Min(left, m_resultData.KagoPlacementPolygons[i][0].X);
			}

			return Math.Abs(left) + width + m_data.ExistingBlockWidth;
		}

		/// <summary>
		/// Finds the absolute point where the back fill starts, at the top back edge of the wall.
		/// It returns false under the same conditions as calcWallSize.
		/// </summary>
		private bool calcGroundRightBase(ref double grBaseX, ref double grBaseY)
		{
			double width = 0, height = 0;
			if (!calcWallSize(ref width, ref height))
			{
				return false;
			}

			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// The top-right corner of the symmetric trapezoid. For example, width
							// 2.8 and B1 = 1 give 2.8 - 0.9 = 1.9 past the origin.
							grBaseX = m_ox + width - (width - m_data.B1) / 2;
							grBaseY = m_oy + height;
							return true;

						case RetainingWallType.Leaning:
							// The leaning road wall's top right corner is at its full width.
							grBaseX = m_ox + width;
							grBaseY = m_oy + height;
							return true;
					}
                    break;
				
				case ReferencesBookType.Donou:
                case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
				case ReferencesBookType.TMY:

					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Leaning:
							grBaseX = m_ox + calcGroundRightBase_BlockLeaningRightX();
							grBaseY = m_oy + height;
							return true;

						case RetainingWallType.Gravity:
							// The top row holds TopN blocks and is centred by B/2 steps. For
							// example, width 4, TopN = 2, B = 1 give x = 3, the right end of the
							// top row.
							grBaseX = m_ox + width - (width - m_data.TopN * m_data.B) / 2;
							grBaseY = m_oy + height;
							return true;

						case RetainingWallType.Free:
							// Horizontal distance from the first placement polygon to the last
							// back-border point, plus the existing block width. For this type the
							// y is taken from that border point, not from H1.
							grBaseX = m_ox + Math.Abs(m_data.BackBorderLine.Last().X - m_resultData.KagoPlacementPolygons[0][0].X) + m_data.ExistingBlockWidth;
							grBaseY = m_oy + m_data.BackBorderLine.Last().Y;
							return true;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// Right edge of the top row: the top row's shift of (N-1)*H*N1 plus RowN[N-1] blocks.
		/// </summary>
		private double calcGroundRightBase_BlockLeaningRightX()
		{
			double offset = (m_data.N - 1) * m_data.H * m_data.N1;
			double width = m_data.B * m_data.RowN[m_data.N - 1];

			return offset + width;
		}

		/// <summary>
		/// Without earth pressure, the fill is H1/2 wide, stretched to reach at least the wall's
		/// right edge, and is as high as the wall. With earth pressure, the fill runs Bt level,
		/// then rises H0 at slope N2, then runs level for H1/2 with the same stretch.
		/// </summary>
		private bool calcGroundRightSize(ref double width, ref double height)
		{
			// width ... 余りやら含めた幅
			// height ... 高

			double wallWidth = 0, wallHeight = 0;
			if (!calcWallSize(ref wallWidth, ref wallHeight))
			{
				return false;
			}

			// 背面盛土
			PosD w = new PosD();
			if (!calcGroundRightBase(ref w.X, ref w.Y))
			{
				return false;
			}

			if (!m_data.ConsidersEarthPressure)
			{
				//======================
				width = rightFlatWidth();
				// w.X - m_ox is the base's distance from the origin, so this keeps the fill from
				// ending left of the wall's widest point.
				if (width < wallWidth - w.X + m_ox)
				{
					width = wallWidth - w.X + m_ox;
				}
				height = wallHeight;
				//======================
			}
			else
			{
				// 角を求める
				PosD ps = new PosD(w);
				// Example: base (1.9, 3), Bt = 0.5, H0 = 1, N2 = 1.5 give ps (2.4, 3), pe (3.9, 4)
				// and pp.X = 5.4, so the width is 3.5 and the height is 4.
				ps.X += m_data.Bt;

				PosD pe = new PosD(ps);
				pe.X += m_data.H0 * m_data.N2;
				pe.Y += m_data.H0;

				PosD pp = new PosD(pe);
				//pp.X =  本体端からH1/2までは右に水平
				pp.X += rightFlatWidth();
				//2015/3 H1/2がB/2より小さくなる場合があるのでチェック機構を動作させる
				if (pp.X < wallWidth + m_ox)
				{
					pp.X = wallWidth + m_ox;
				}

				width = pp.X - w.X;
				height = pp.Y - m_oy;
			}

			return true;
		}

		/// <summary>
		/// Absolute x of the back fill's right end, as the base x plus the fill width. Both helpers
		/// read the current m_ox.
		/// </summary>
		private bool calcGroundRight(ref double right)
		{
			// w.Xのみ取る
			PosD w = new PosD();
			if (!calcGroundRightBase(ref w.X, ref w.Y))
			{
				return false;
			}

			double width = 0, height = 0;
			if (!calcGroundRightSize(ref width, ref height))
			{
				return false;
			}

			right = w.X + width;
			return true;
		}

		/// <summary>
		/// Finds where a level y above ground meets the wall's front face, and writes the absolute
		/// point into cross. It returns false for levels below ground or above the wall.
		/// </summary>
		private bool calcCrossHwallLeft(PosD cross, double y)
		{
			// 内側の壁の交点を求める
			// y = m_oy から

			y = Math.Round(y * 1000) / 1000;

			if (y < 0)
			{
				return false;
			}

			double width = 0, height = 0;
			if (!calcWallSize(ref width, ref height))
			{
				return false;
			}

			if (y > height)
			{
				return false;
			}

			cross.X = 0;
			cross.Y = m_oy + y;

			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
						case RetainingWallType.Leaning:
							// The front face rises at slope N1, so x moves N1 right per unit of
							// height.
							cross.X = m_ox + y * m_data.N1;
							return true;
					}
					break;

				case ReferencesBookType.Donou:
                case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
				case ReferencesBookType.TMY:
                    // 壁で見るのか 断面図上 H1何個目の位置を求めているかを計算。
                    int index = (int)(y / m_data.H);
                    // 2014-07-07 m_data.H1 = 0.5 の場合、高さ0.5で何個目？が、0(１個目) になるので、x1個戻す
                    if (index > 0 && y - (index * m_data.H) <= 0)
                    {
                        index--;
                    }

					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Leaning:
							// A leaning row's left edge is shifted index*H*N1.
							cross.X = m_ox + index * m_data.H * m_data.N1;
							return true;

						case RetainingWallType.Gravity:
							// ブロック半分／段だけ進める
							cross.X = m_ox + index * (m_data.B / 2);
							return true;

						case RetainingWallType.Free:
							{
								// 求めた段の先頭ブロックまでの個数を数える
								int firstBlock = 0;
								// Summing the block counts of the rows below gives the list index
								// of the row's first block.
								for (int i = 0; i < index; i++)
								{
									firstBlock += m_data.RowN[i];
								}

								// x is measured from the first polygon's corner, the same point
								// drawWall_BlockFree places at the origin when that corner's x is
								// not positive.
								cross.X = m_ox + m_resultData.KagoPlacementPolygons[firstBlock][0].X - m_resultData.KagoPlacementPolygons[0][0].X;
								return true;
							}

					}
					break;
			}


			return false;
		}

		/// <summary>
		/// Finds where level y meets the wall's back face, with the same range checks as the front
		/// face but without rounding y.
		/// </summary>
		private bool calcCrossHwallRight(PosD cross, double y)
		{

			if (y < 0)
			{
				return false;
			}

			double width = 0, height = 0;
			if (!calcWallSize(ref width, ref height))
			{
				return false;
			}

			if (y > height)
			{
				return false;
			}

			cross.X = 0;
			cross.Y = m_oy + y;


			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					{
						// Top-right corner x of the road wall, and the depth below the top.
						double wallRight = m_ox + m_data.H1 * m_data.N1 + m_data.B1;
						double wallMargin = m_data.H1 - y;

						switch (m_data.RetainingWall)
						{
							case RetainingWallType.Gravity:
								// The gravity back face widens going down. With H1 = 3, N1 = 0.3,
								// B1 = 1 and y = 1, the corner is 1.9, the depth is 2, and x =
								// 2.5.
								cross.X = wallRight + wallMargin * m_data.N1;
								return true;

							case RetainingWallType.Leaning:
								// The leaning back face is parallel to the front. The same numbers
								// give 1.3, which reaches B1 = 1 at y = 0.
								cross.X = wallRight - wallMargin * m_data.N1;
								return true;
						}
					}
					break;

				case ReferencesBookType.Donou:
                case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
				case ReferencesBookType.TMY:
					{
						// 壁で見るのか
						int index = (int)(y / m_data.H);
                        // 2014-07-07 m_data.H1 = 0.5 の場合、高さ0.5で何個目？が、0(１個目) になるので、x1個戻す
                        if (index > 0 && y - (index * m_data.H) <= 0)
                        {
                            index--;
                        }


						switch (m_data.RetainingWall)
						{
							case RetainingWallType.Leaning:
								cross.X = m_ox + index * m_data.H * m_data.N1;
								// The row's left shift plus its block count times B gives its
								// right edge.
								cross.X += m_data.B * m_data.RowN[index];
								return true;

							case RetainingWallType.Gravity:
								// Row i starts i*B/2 right and has bottomN - i blocks, so it ends
								// at the full width minus i*B/2.
								cross.X = m_ox + width - index * (m_data.B / 2);
								return true;

							case RetainingWallType.Free:
								{
									// Picks the first border segment whose upper point reaches y.
									// It stays at 0 when no segment does.
									int segment = 0;
									for (int i = 0; i < m_data.BackBorderLine.Count - 1; i++)
									{
										if( y <= m_data.BackBorderLine[i+1].Y)
										{
											segment = i;
											break;
										}
									}

									// x1の点から交点を求める
									Vector pos = GeoUtils.GetIntersection(m_data.BackBorderLine[segment], m_data.BackBorderLine[segment + 1]
										, new Vector(0.0, y), new Vector(1.0, y));
									
									// 背後の部分から、
									cross.X = m_ox + pos.X - m_resultData.KagoPlacementPolygons[0][0].X + m_data.ExistingBlockWidth;
									// Shifted like the blocks in drawWall_BlockFree and moved out
									// by the existing block width to the outer border line.
									return true;
								}
						}
					}
					break;

			}

			return false;
		}

		/// <summary>
		/// Draws the wall outline for the current type. Types with no case draw nothing.
		/// </summary>
		private void drawWall()
		{
			if (m_data == null)
				return;

			switch (m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							drawWall_RoadGravity();
							return;

						case RetainingWallType.Leaning:
							drawWall_RoadLeaning();
							return;
					}
					break;
				
				case ReferencesBookType.Donou:
                case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
				case ReferencesBookType.TMY:

					switch (m_data.RetainingWall)
					{
						case RetainingWallType.Leaning:
							drawWall_BlockLeaning();
							return;

						case RetainingWallType.Gravity:
							drawWall_BlockGravity();
							return;

						case RetainingWallType.Free:
							drawWall_BlockFree();
							return;
					}
					break;
			}
		}

		/// <summary>
		/// Trapezoid from front toe up to the top-left corner, across B1, down the mirrored slope,
		/// and back to p0 to close it.
		/// </summary>
		private void drawWall_RoadGravity()
		{
			m_gcr5.SetPropLayer((int)Layer.Structure);
			m_gcr5.SetPropLineType(m_linetype[ (int)LineType.Structure ]);

			double slopeWidth = m_data.H1 * m_data.N1;

			// 外枠
			PosD p0 = new PosD(m_ox			 , m_oy);
			PosD p1 = new PosD(m_ox + slopeWidth, m_oy + m_data.H1);
			PosD p2 = new PosD(p1); p2.X += m_data.B1;
			PosD p3 = new PosD(p2.X + slopeWidth, m_oy);

			m_gcr5.CreateLine();
			m_gcr5.AddPoint(p0);
			m_gcr5.AddPoint(p1);
			m_gcr5.AddPoint(p2);
			m_gcr5.AddPoint(p3);
			m_gcr5.AddPoint(p0);
			m_gcr5.EntryShape();

			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);


			// 平寸法
            m_gcr5.DrawSizeLineHspecY(p1.Y,
				p1.X, p2.X, DimensionTextUnit.Meter, DEGITNUM,
                 m_data.Bt < 0 ? workDimLineHUp : workDimLineH);

			// 下寸法
			m_gcr5.DrawSizeLineH(m_oy,
				p0.X, p3.X, - DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 垂直寸法
			m_gcr5.DrawSizeLineV(m_ox, m_oy,
				p1.Y, DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 1:X
			string str = "1:" + m_data.N1.ToString();
			// The slope label sits at the front face's midpoint, rotated to atan2(1, N1). For
			// example, N1 = 0.5 gives about 1.107 rad. The label is pushed perpendicular to the
			// face by 0.06*m_scale/20, which is 0.06 at scale 20.
			PosD strCenter = (p0 + p1) / 2;
			// TC (c#)だと上下逆になる
			// CBが(直角的に)下布勢のTC
			double atan2 = Math.Atan2(1, m_data.N1);
			PosD strTweak = new PosD(0.06 * m_scale / 20, 0).Rotate(atan2 + Math.PI / 2);
			strCenter += strTweak;

			m_gcr5.CreateText(str,
				strCenter.X, strCenter.Y,
				STRSIZE, STRSIZE,
				TextOffset.TC,
				atan2, 0);
			m_gcr5.EntryShape();
		}

		private void drawWall_RoadLeaning()
		{
			m_gcr5.SetPropLayer((int)Layer.Structure);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Structure]);

			double slopeWidth = m_data.H1 * m_data.N1;

			// 外枠
			PosD p0 = new PosD(m_ox, m_oy);
			PosD p1 = new PosD(m_ox + slopeWidth, m_oy + m_data.H1);
			PosD p2 = new PosD(p1); p2.X += m_data.B1;
			// The bottom right corner is only B1 past the origin, so the back face is parallel to
			// the front one.
			PosD p3 = new PosD(m_ox + m_data.B1, m_oy);

			m_gcr5.CreateLine();
			m_gcr5.AddPoint(p0);
			m_gcr5.AddPoint(p1);
			m_gcr5.AddPoint(p2);
			m_gcr5.AddPoint(p3);
			m_gcr5.AddPoint(p0);
			m_gcr5.EntryShape();

			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);


			// 平寸法
			m_gcr5.DrawSizeLineHspecY(p1.Y,
				p1.X, p2.X, DimensionTextUnit.Meter, DEGITNUM,
					m_data.Bt < 0 ? workDimLineHUp : workDimLineH);

			// 垂直寸法
			m_gcr5.DrawSizeLineV(m_ox, m_oy,
				p1.Y, DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 1:X
			string str = "1:" + m_data.N1.ToString();
			PosD strCenter = (p0 + p1) / 2;
			// TC (c#)だと上下逆になる
			// CBが(直角的に)下布勢のTC
			double atan2 = Math.Atan2(1, m_data.N1);
			PosD strTweak = new PosD(0.06 * m_scale / 20, 0).Rotate(atan2 + Math.PI / 2);
			strCenter += strTweak;

			m_gcr5.CreateText(str,
				strCenter.X, strCenter.Y,
				STRSIZE, STRSIZE,
				TextOffset.TC,
				atan2, 0);
			m_gcr5.EntryShape();
		}

		/// <summary>
		/// Stacks N rows bottom-up, each shifted H*N1 right, with RowN[i] blocks per row. It then
		/// adds an optional extra bottom block, dimensions, a leader label taken from the material
		/// table, and the slope label.
		/// </summary>
		private void drawWall_BlockLeaning()
		{
			m_gcr5.SetPropLayer((int)Layer.Structure);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Structure]);
			// Returns after only setting the layer when the sizes or counts cannot form rows.
			if (m_data.H <= 0 || m_data.B <= 0 || m_data.N1 < 0 || m_data.N <=0)
			{
				// データが異常
				// 後は放置プレイ
				return;
			}

			// 外枠
			double y = m_oy;
			for (int i = 0; i < m_data.N; i++)
			{
				// 回数
				int count = m_data.RowN[i];

				double x = m_ox + i * m_data.H * m_data.N1;

				// ここでHのgl天端線を引く
                if (m_data.ReferenceBook == ReferencesBookType.TMY)
                {
                    // GL天端線
                    m_gcr5.CreateLine();
                    m_gcr5.AddPoint(x + m_data.BG, y);
                    m_gcr5.AddPoint(x + m_data.BG, y + m_data.H);
                    m_gcr5.EntryShape();
                }

				for (int j = 0; j < count; j++)
				{
					m_gcr5.DrawRectangle(x, y, m_data.B, m_data.H);
					x += m_data.B;
				}
				y += m_data.H;
			}

			// 最下段ブロック
			if (m_data.AddBottomBlock)
			{
				// The extra block sits just right of the bottom row, at ground level.
				double w = m_ox + m_data.RowN[0] * m_data.B;
				m_gcr5.DrawRectangle(w, m_oy , m_data.B, m_data.H);
			}

			// 寸法線とか


			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// 平寸法
			double width1 = m_ox + (m_data.N - 1) * m_data.H * m_data.N1;

			// アドバイス TC (c#)だと上下逆になる Cだと非効率な TCを考えるより CB考える方が潔い
			//水平寸法
			m_gcr5.DrawSizeLineHspecY(m_oy + m_data.N * m_data.H,
				width1, width1 + m_data.RowN[m_data.N - 1] * m_data.B,
				DimensionTextUnit.Meter, DEGITNUM,
                m_data.Bt < 0 ? workDimLineHUp : workDimLineH);

			//下寸法
			if (!m_data.AddBottomBlock)
			{
				m_gcr5.DrawSizeLineH(m_oy,
					m_ox, m_ox + m_data.RowN[0] * m_data.B, -DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);
			}
			else
			{
				// The bottom dimension includes the extra block's width B.
				m_gcr5.DrawSizeLineH(m_oy,
					m_ox, m_ox + m_data.RowN[0] * m_data.B + m_data.B, -DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);
			}

			// 垂直寸法
			m_gcr5.DrawSizeLineV(m_ox, m_oy,
				m_oy + m_data.N * m_data.H, DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 構造物引き込み線

			double sx = m_ox + m_data.RowN[0] * m_data.B - Math.Min(m_data.B, 1) / 4;
			if (m_data.AddBottomBlock) { sx += m_data.B; }
			double sy = m_oy + Math.Min(m_data.H, 1) / 4;

			double ex = sx + 0.75;
			double ey = sy + 0.1875;

			MaterialTableRow row = m_table.GetRow(MaterialTableType.構造物);

			m_gcr5.CreateArrow(row.TypeName,
				STRSIZE, STRSIZE, 0);
			m_gcr5.AddPoint(sx, sy);
			m_gcr5.AddPoint(ex ,ey);
			m_gcr5.AddPoint(ex + 1.75, ey);
			m_gcr5.EntryShape();

			// The standard text's bottom-left corner sits 0.05 below the leader's level run.
			double tey = ey - 0.05;
			m_gcr5.CreateText(row.Standard,
				ex, tey,
				STRSIZE, STRSIZE,
				TextOffset.BL,
				0, 0);
			m_gcr5.EntryShape();


			// 1:X
			string str = "1:" + m_data.N1.ToString();
			// These two points lie on a line parallel to the batter, one row step left of the toe.
			// The label is placed at their midpoint.
			PosD strCenter1 = new PosD(
				m_ox - m_data.H * m_data.N1,
				m_oy);
			PosD strCenter2 = new PosD(
				m_ox - m_data.H * m_data.N1 + m_data.N * m_data.H * m_data.N1,
				m_oy + m_data.N * m_data.H);
			// TC (c#)だと上下逆になる
			// CBが(直角的に)斜めのTC?
			double atan2 = Math.Atan2(1, m_data.N1);
			PosD strCenter = (strCenter1 + strCenter2) / 2;
			PosD strTweak = new PosD(0.06 * m_scale / 20, 0).Rotate(atan2 + Math.PI / 2);
			strCenter += strTweak;

			m_gcr5.CreateText(
				str,
				strCenter.X, strCenter.Y,
				STRSIZE, STRSIZE,
				TextOffset.TC,
				atan2, 0);
			m_gcr5.EntryShape();
		}

		/// <summary>
		/// Gravity stack: the bottom row has TopN + N - 1 blocks, and each higher row has one fewer
		/// block and shifts B/2 right.
		/// </summary>
		private void drawWall_BlockGravity()
		{
			m_gcr5.SetPropLayer((int)Layer.Structure);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Structure]);
			if (m_data.H <= 0 || m_data.B <= 0 || m_data.TopN <= 0 || m_data.N <= 0)
			{
				// データが異常
				return;
			}

			// 外枠
			int bottomN = m_data.TopN + m_data.N - 1;
			int topNc = bottomN;

			double y = m_oy;
			for (int i = 0; i < m_data.N; i++)
			{
				double x = m_ox + i * m_data.B / 2;

				for (int j = 0; j < topNc; j++)
				{
					m_gcr5.DrawRectangle(x, y, m_data.B, m_data.H);
					x += m_data.B;
				}

				// After the loop topNc is TopN - 1, so (topNc + 1)*B below is the top row's width.
				// For example, TopN = 2 and N = 3 give rows of 4, 3 and 2.
				topNc--;
				y += m_data.H;
			}

			


			// 寸法線とか
			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// 平寸法
			double width1 = m_ox + (m_data.N - 1) * m_data.B * 0.5;
			// アドバイス TC (c#)だと上下逆になる Cだと非効率な TCを考えるより CB考える方が潔い
			//水平寸法
			m_gcr5.DrawSizeLineHspecY(m_oy + m_data.N * m_data.H,
				width1, width1 + (topNc + 1) * m_data.B,
				DimensionTextUnit.Meter, DEGITNUM,
                m_data.Bt < 0 ? workDimLineHUp : workDimLineH);

			//下寸法
			m_gcr5.DrawSizeLineH(m_oy,
                    m_ox, m_ox + bottomN * m_data.B, -DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 垂直寸法
			m_gcr5.DrawSizeLineV(m_ox, m_oy,
				m_oy + m_data.N * m_data.H, DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 構造物引き込み線
			double sx = m_ox + m_data.RowN[0] * m_data.B - m_data.B / 4;
			double sy = m_oy + m_data.H / 4;

			double ex = sx + 0.75;
			double ey = sy + 0.1875;

			MaterialTableRow row = m_table.GetRow(MaterialTableType.構造物);
			m_gcr5.CreateArrow(row.TypeName,
				STRSIZE, STRSIZE, 0);

			m_gcr5.AddPoint(sx, sy);
			m_gcr5.AddPoint(ex, ey);
			m_gcr5.AddPoint(sx + 2.25, ey);
			m_gcr5.EntryShape();

			// Drops the text by the paper text size converted to drawing units. For example, 3 at
			// scale 100 gives 0.3.
			double tey = ey - cnvSizeFromMeter(STRSIZE);
			m_gcr5.CreateText(row.Standard,
				ex, tey,
				STRSIZE, STRSIZE,
				TextOffset.BL,
				0, 0);
			m_gcr5.EntryShape();

			// 1:X
			string str = "1:" + m_data.N1.ToString();
			PosD strCenter1 = new PosD(
				m_ox - m_data.H * m_data.N1,
				m_oy);
			PosD strCenter2 = new PosD(
				m_ox - m_data.H * m_data.N1 + m_data.N * m_data.H * m_data.N1,
				m_oy + m_data.N * m_data.H);
			// TC (c#)だと上下逆になる
			// CBが(直角的に)斜めのTC?
			double atan2 = Math.Atan2(1, m_data.N1);
			PosD strCenter = (strCenter1 + strCenter2) / 2;
			PosD strTweak = new PosD(0.06 * m_scale / 20, 0).Rotate(atan2 + Math.PI / 2);
			strCenter += strTweak;
			m_gcr5.CreateText(
				str,
				strCenter.X, strCenter.Y,
				STRSIZE, STRSIZE,
				TextOffset.TC,
				atan2, 0);
			m_gcr5.EntryShape();
		}

		/// <summary>
		/// Draws blocks from the computed placement polygons, the back border drawn twice
		/// ExistingBlockWidth apart, closing lines, a fill line, dimensions and the leader.
		/// </summary>
		private void drawWall_BlockFree()
		{
			m_gcr5.SetPropLayer((int)Layer.Structure);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Structure]);
			if (m_data.H <= 0 || m_data.B <= 0 || m_data.N1 < 0 || m_data.N <= 0)
			{
				// データが異常
				// 後は放置プレイ
				return;
			}

			// ブロック計算の1番左下をとる
			double right = Math.Abs(m_resultData.KagoPlacementPolygons[0][0].X);
			// ごっそりブロックを描く
			for (int i = 0; i < m_resultData.KagoPlacementPolygons.Count; i++)
			{
				// Each block is a B by H rectangle anchored at its polygon's first vertex.
				m_gcr5.DrawRectangle(
					right + m_ox + m_resultData.KagoPlacementPolygons[i][0].X,
					m_oy + m_resultData.KagoPlacementPolygons[i][0].Y, 
					m_data.B, m_data.H);
			}

			// 背後の縦線引く
			for (int i = 0; i < m_data.BackBorderLine.Count() - 1; i++)
			{
				m_gcr5.DrawLine(right + m_ox + m_data.BackBorderLine[i].X,
						   m_oy + m_data.BackBorderLine[i].Y,
						   right + m_ox + m_data.BackBorderLine[i + 1].X,
						   m_oy + m_data.BackBorderLine[i + 1].Y);

				m_gcr5.DrawLine(right + m_ox + m_data.BackBorderLine[i].X + m_data.ExistingBlockWidth,
						   m_oy + m_data.BackBorderLine[i].Y,
						   right + m_ox + m_data.BackBorderLine[i + 1].X + m_data.ExistingBlockWidth,
						   m_oy + m_data.BackBorderLine[i + 1].Y);
			}

			// 切断線
			m_gcr5.DrawLine(right + m_ox + m_data.BackBorderLine[0].X,
						   m_oy + m_data.BackBorderLine[0].Y,
						   right + m_ox + m_data.BackBorderLine[0].X + m_data.ExistingBlockWidth,
						   m_oy + m_data.BackBorderLine[0].Y);

			// ﾌﾞﾛｯｸがはみ出る所
			m_gcr5.DrawLine(right + m_ox + m_data.BackBorderLine.Last().X,//  背面盛土の切断線
						   m_oy + m_data.BackBorderLine.Last().Y,
						   right + m_ox + m_data.BackBorderLine.Last().X + m_data.ExistingBlockWidth,
						   m_oy + m_data.BackBorderLine.Last().Y);


			// 背面盛土斜線
			m_gcr5.SetPropLayer((int)Layer.Ground);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Ground]);
			// Runs level at the top border height out to the last block's fourth vertex.
			m_gcr5.DrawLine(right + m_ox + m_data.BackBorderLine.Last().X,//  背面盛土斜線
						   m_oy + m_data.BackBorderLine.Last().Y,
						   right + m_ox + m_resultData.KagoPlacementPolygons.Last()[3].X,
						   m_oy + m_data.BackBorderLine.Last().Y);


			// 寸法線とか
			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);


			// 水平寸法
			// ブロックｎ-1個目
			int elm = 0;
			// Counts the blocks in all rows below the top row, which gives the index of the top
			// row's first block.
			for (int i = 0; i < m_data.N - 1; i++)
			{
				elm += m_data.RowN[i];
			}
			
			double x1 = right + m_ox + m_resultData.KagoPlacementPolygons[elm][0].X;
			m_gcr5.DrawSizeLineHspecY(m_oy + m_data.N * m_data.H,
				x1, x1 + m_data.RowN[m_data.N - 1] * m_data.B,
				DimensionTextUnit.Meter, DEGITNUM,
                m_data.Bt < 0 ? workDimLineHUp : workDimLineH);

			//下寸法
			m_gcr5.DrawSizeLineH(m_oy,
					m_ox, m_ox + m_data.RowN[0] * m_data.B, -DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 垂直寸法
			m_gcr5.DrawSizeLineV(m_ox, m_oy,
				m_oy + m_data.N * m_data.H, DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);

			// 構造物引き込み線
			double sx = m_ox + m_data.RowN[0] * m_data.B - m_data.B / 4;
			double sy = m_oy + m_data.H / 4;

			double ex = sx + 0.75;
			double ey = sy + 0.1875;

			MaterialTableRow row = m_table.GetRow(MaterialTableType.構造物);
			m_gcr5.CreateArrow(row.TypeName, STRSIZE, STRSIZE, 0);

			m_gcr5.AddPoint(sx, sy);
			m_gcr5.AddPoint(ex, ey);
			m_gcr5.AddPoint(sx + 2.25, ey);
			m_gcr5.EntryShape();

			double tey = ey - cnvSizeFromMeter(STRSIZE);
			m_gcr5.CreateText(row.Standard,
				ex, tey,
				STRSIZE, STRSIZE,
				TextOffset.BL,
				0, 0);
			m_gcr5.EntryShape();
		}

		/// <summary>
		/// Draws the ground line, the back-fill outline when earth pressure is considered, and the
		/// fill's dimensions and slope label. The shape matches the one calcGroundRightSize
		/// measured.
		/// </summary>
		private void drawGroundRightSide()
		{
			// 基点等
			PosD w = new PosD();
			if (!calcGroundRightBase(ref w.X, ref w.Y))
			{
				return;
			}

			// サイズ
			double width = 0, height = 0;
			if (!calcGroundRightSize(ref width, ref height))
			{
				return;
			}

			m_gcr5.SetPropLayer((int)Layer.Ground);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Ground]);


			// 地表
			m_gcr5.CreateLine();
			// Starts LEFT_GROUND_LEN left of the origin and ends at the fill's right end.
			m_gcr5.AddPoint(m_ox - LEFT_GROUND_LEN, m_oy);		// 一応 - 0.5伸ばし
			m_gcr5.AddPoint(w.X + width, m_oy);
			m_gcr5.EntryShape();

			if (!m_data.ConsidersEarthPressure)
			{
				return;
			}

			// 角を求める
			PosD ps = new PosD(w);
			ps.X += m_data.Bt;

			PosD pe = new PosD(ps);
			pe.X += m_data.H0 * m_data.N2;
			pe.Y += m_data.H0;

			PosD pp = new PosD(pe);
			//pp.X =  本体端からH1/2までは右に水平
			pp.X = w.X + width;

			m_gcr5.CreateLine();
			m_gcr5.AddPoint(w);
			m_gcr5.AddPoint(ps);
			m_gcr5.AddPoint(pe);
			m_gcr5.AddPoint(pp);
			m_gcr5.EntryShape();

			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// 左垂直寸法
			m_gcr5.DrawSizeLineV(pp.X, m_oy, pp.Y, -DIMLINE_LEN, DimensionTextUnit.Meter, DEGITNUM);
			// 盛土部分の垂直寸法
			if (pp.Y > ps.Y)
			{
				// The fill's height above its level start, placed 0.75 to the right.
				m_gcr5.DrawSizeLineV(pp.X, ps.Y, pp.Y, -.75, DimensionTextUnit.Meter, DEGITNUM);
			}

			// 水平寸法
			if (w.X < ps.X && m_data.H0 > 0)	// 水平あんなら 2014/3 // 2014/5 数字あんなら＝＞ 0のとき表示する
			{
				// 寸法が始まる部分（HAからw.X始まりはずれてるかも）
				m_gcr5.DrawSizeLineHspecY(w.Y, w.X, ps.X,
					DimensionTextUnit.Meter, DEGITNUM,
					workDimLineH);
			}

			// The slope's horizontal run is dimensioned only when H0*N2 is positive.
			if (ps.X < pe.X) // 水平があんなら
			{
				// 寸法が始まる部分（psが斜線始まり）
				m_gcr5.DrawSizeLineHspecY(pe.Y, ps.X, pe.X,
					DimensionTextUnit.Meter, DEGITNUM,
					workDimLineH);
			}

			if (m_data.H0 > 0)	// 数字が有れば
			{
				// 斜め寸法線
				if (m_data.N2 > 0)	// 勾配が0ならエラーが出る為
				{
					string str = "1:" + m_data.N2.ToString();
					PosD strCenter = (ps + pe) / 2;
					double atan2 = Math.Atan2(1, m_data.N2);
					// The label is pushed perpendicular to the fill slope in the same way as the
					// wall slope label.
					PosD strTweak = new PosD(0.06 * m_scale / 20, 0).Rotate(atan2 + Math.PI / 2);
					strCenter += strTweak;
					m_gcr5.CreateText(str,
						strCenter.X, strCenter.Y,
						STRSIZE, STRSIZE,
						TextOffset.TC,
						atan2, 0);
					m_gcr5.EntryShape();
				}
			}
		}

		/// <summary>
		/// Draws the front fill level at depth Df from the left end to the front face, with a
		/// vertical dimension. It is drawn only when front water is considered and Df is positive.
		/// </summary>
		private void drawGroundLeftSide()
		{
			// 後ではレイヤセット殺されるから、かまう事あらへん
			m_gcr5.SetPropLayer((int)Layer.Ground);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Ground]);
			if (m_data.Df <= 0 || !m_data.ConsidersFrontWater)
			{
				return;
			}

			PosD pl = new PosD();
			pl.X = m_ox - LEFT_GROUND_LEN;
			pl.Y = m_oy + m_data.Df;

			PosD crs = new PosD();
			if (!calcCrossHwallLeft(crs, m_data.Df))
			{
				return;
			}
			// Replaces the rounded height the helper wrote, so the line stays level with pl.
			crs.Y = m_oy + m_data.Df;

			m_gcr5.CreateLine();
			m_gcr5.AddPoint(pl);
			m_gcr5.AddPoint(crs);
			m_gcr5.EntryShape();

			// 寸法線とか
			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// 右垂直寸法
			m_gcr5.DrawSizeLineV(pl.X, m_oy, m_oy + m_data.Df,
				DIMLINE_LEN * DIMLINE_LEFTV_DIM, DimensionTextUnit.Meter, DEGITNUM);
		}

		/// <summary>
		/// Draws the front water level at Hd above the fill (Df + Hd above ground), and dimensions
		/// it from the fill top.
		/// </summary>
		private void drawWaterLeft()
		{
			if (!m_data.ConsidersFrontWater)
			{
				return;
			}
			// 後ではレイヤセット殺されるから、かまう事あらへん
			m_gcr5.SetPropLayer((int)Layer.Water);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Water]);
			// The water layer is set even when no line follows.
			if (m_data.Hd <= 0)
			{
				return;
			}

			double y = m_data.Hd + m_data.Df;

			PosD crs = new PosD();
			if (!calcCrossHwallLeft(crs, y))
			{
				return;
			}

			PosD pr = new PosD();
			pr.X = m_ox - LEFT_GROUND_LEN;
			pr.Y = m_oy + y;

			m_gcr5.CreateLine();
			m_gcr5.AddPoint(pr);
			m_gcr5.AddPoint(crs);
			m_gcr5.EntryShape();

			// 寸法線とか
			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// 右垂直寸法
			m_gcr5.DrawSizeLineV(pr.X, m_oy + m_data.Df, pr.Y,
				DIMLINE_LEN * DIMLINE_LEFTV_DIM, DimensionTextUnit.Meter, DEGITNUM);
		}

		/// <summary>
		/// Draws the back water level from the wall's back face to the back fill's right end, with
		/// a height dimension at that end.
		/// </summary>
		private void drawWaterRight()
		{
			if (!m_data.ConsidersFrontWater)
			{
				return;
			}

			double y = 0;
			// With a water shield the back level is H2. Otherwise it matches the front level Hd +
			// Df.
			if (m_data.ConsidersWaterShield)
			{
				y = m_data.H2;
			}
			else
			{
				y = m_data.Hd + m_data.Df;
			}

			if (y <= 0)
			{
				return;
			}

			PosD crsLeft = new PosD();
			if (!calcCrossHwallRight(crsLeft, y))
			{
				return;
			}

			// 右端位置
			PosD crsRight = new PosD(crsLeft);
			// Only X is replaced, so the line stays at the back-face point's height.
			if (!calcGroundRight(ref crsRight.X))
			{
				return;
			}

			m_gcr5.SetPropLayer((int)Layer.Water);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Water]);

			m_gcr5.CreateLine();
			m_gcr5.AddPoint(crsLeft);
			m_gcr5.AddPoint(crsRight);
			m_gcr5.EntryShape();

			// 寸法線
			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// Measured from ground to the back water level, placed 0.75 to the right of the line's
			// end.
			m_gcr5.DrawSizeLineV(crsRight.X, m_oy, m_oy + y,
				-.75, DimensionTextUnit.Meter, DEGITNUM);
		}
	}
}
