/*
 * Draws the material table: a title, a quantity-unit label, a ruled grid and one text row per
 * material, placed downward from an origin the caller gives. CalcSize stores the scale and data in
 * fields and returns the table's outer size from the five column widths and a row count. Draw
 * calls CalcSize first, so the conversion helpers see the right scale. Draw then gets the rows
 * from FutonKagoCalculator, draws the grid with drawTableFrame and fills it with drawTable; both
 * rely on the fields Draw set.
 */
using Dorlevel.Cad;

using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Calc;

namespace Dorlevel.Applications.FutonKago.CadExport
{
	/// <summary>
	/// CAD図面：材料表の描画クラス
	/// </summary>
	public class CadDrawMaterialTable
	{
		/// <summary>
		/// Column widths before scaling, in the header order 工種, 規格, 単位, 数量, 備考. At 1:100 they
		/// become 5.0, 10.0, 2.0, 3.0 and 10.0, which is 30.0 in all.
		/// </summary>
		public double[] ColWidth = { 50, 100, 20, 30, 100 };
		/// <summary>
		/// Must match the length of ColWidth, since calcX and the size loop index it up to this
		/// count.
		/// </summary>
		public const int COLNUM = 5;

		/// <summary>
		/// タイトル文字サイズ[mm]
		/// </summary>
		public const double TITLESTRSIZE = 6;

		/// <summary>
		/// タイトルの下の余白
		/// </summary>
		public const double TITLEUNDERSPACE = 2;

		/// <summary>
		/// 求まる寸法のサイズ
		/// </summary>
		public const double ROWHEIGHT = 8.0;

		/// <summary>
		/// 表の文字サイズ[mm]
		/// </summary>
		public const double TABLESTR = 4.0;

		/// <summary>
		/// 共通のデータ参照
		/// </summary>
		private FutonKagoApplicationData m_data;
		private FutonKagoApplicationResultData m_result_data;
		private Dorlevel.Cad.Cr5gen m_gcr5;
		private double m_ox;
		private double m_oy;
		private short[] m_linetype;
		private double m_scale;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CadDrawMaterialTable()
		{
			m_data = null;
			m_result_data = null;
			m_gcr5 = null;
			m_ox = 0;
			m_oy = 0;
			m_linetype = null;
			m_scale = 0;
		}

		/// <summary>
		/// 行数の取得
		/// </summary>
		/// <returns></returns>
		public int RowNum()
		{
			// Without data four rows are assumed. Otherwise there are three rows, or four when the
			// water shield is considered.
			if(m_data == null) { return 4; }

			if(m_data.ConsidersWaterShield == false)
			{
				return 3;
			}
			else
			{
				return 4;
			}
		}

		/// <summary>
		/// 図面サイズを計算
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="data"></param>
		/// <param name="scale"></param>
		/// <returns></returns>
		public bool CalcSize(ref double width, ref double height, FutonKagoApplicationData data, double scale)
		{
			// Storing the scale and data here is what makes cnvSizeFromMeter and RowNum work, both
			// in this method and later in Draw.
			m_scale = scale;
			m_data = data;

			width = 0;
			for(int i = 0; i < COLNUM; i++)
			{
				width = width + cnvSizeFromMeter(ColWidth[i]);
			}
			// At 1:100 the height is 0.8 per row: 2.4 for three rows or 3.2 for four. The drawn
			// grid takes its row count from the material table instead.
			height = cnvSizeFromMeter(ROWHEIGHT) * RowNum();

			return true;
		}

		/// <summary>
		/// 描画する
		/// </summary>
		/// <param name="data">対象データ</param>
		/// <param name="gcr5">CAD描画クラス</param>
		/// <param name="ox">描画する原点X[m]</param>
		/// <param name="oy">描画する原点Y[m]</param>
		/// <param name="linetype">線種</param>
		/// <param name="scale">尺度</param>
		public void Draw(
			FutonKagoApplicationData data,
			FutonKagoApplicationResultData result_data,
			Dorlevel.Cad.Cr5gen gcr5,
			double ox, double oy,
			short[] linetype,
			double scale)
		{
			double width = 0;
			double height = 0;
			if(!CalcSize(ref width, ref height, data, scale)) { return; }

			m_data = data;
			m_result_data = result_data;
			m_gcr5 = gcr5;
			m_ox = ox;
			m_oy = oy;
			m_linetype = linetype;

			gcr5.SetPropLayer((int)Layer.Frame);
			gcr5.SetPropLineType(m_linetype[(int)LineType.Text]);
			// The title is left-aligned at the origin and vertically centred on m_oy. The grid
			// starts below it, at calcY(0).
			m_gcr5.CreateText("材料表", m_ox, m_oy,
                TITLESTRSIZE, TITLESTRSIZE, TextOffset.OffsetCL,
				0, 0);
			m_gcr5.EntryShape();

			gcr5.SetPropLineType(m_linetype[(int)LineType.TableLine]);

			// The unit label is right-aligned on the table's right edge, with its bottom 0.2 below
			// the origin at 1:100. A QuantityUnit outside these two cases gets no label.
			switch(data.QuantityUnit)
			{
				case QuantityUnitType.Per10m:
					m_gcr5.CreateText("10.0m当り", (m_ox + width), m_oy - cnvSizeFromMeter(TITLEUNDERSPACE),
						TABLESTR, TABLESTR, TextOffset.OffsetBR,
						0, 0);
					m_gcr5.EntryShape();
					break;
				case QuantityUnitType.FullSet:
					if(data.DisplayExtention)
					{
						// When the extension is shown, the per-set label moves up one text height so
						// that the depth line fits beneath it.
						m_gcr5.CreateText("1式当り", (m_ox + width), m_oy - cnvSizeFromMeter(TITLEUNDERSPACE) + cnvSizeFromMeter(TABLESTR),
							TABLESTR, TABLESTR, TextOffset.OffsetBR,
							0, 0);
						m_gcr5.EntryShape();

						// DepthLength is shown with one decimal: 12.34 gives " (12.3m当り)".
						m_gcr5.CreateText(" (" + data.DepthLength.ToString("0.0") + "m当り)", (m_ox + width), m_oy - cnvSizeFromMeter(TITLEUNDERSPACE),
							TABLESTR, TABLESTR, TextOffset.OffsetBR,
							0, 0);
						m_gcr5.EntryShape();
					}
					else
					{
						m_gcr5.CreateText("1式当り", (m_ox + width), m_oy - cnvSizeFromMeter(TITLEUNDERSPACE),
							TABLESTR, TABLESTR, TextOffset.OffsetBR,
							0, 0);
						m_gcr5.EntryShape();
					}
					break;
			}

			FutonKagoCalculator calc = new FutonKagoCalculator();
			// This one calculator call supplies the rows that drawTableFrame counts and drawTable
			// prints.
			MaterialTable mt = calc.GetCadMaterialTable(m_data,m_result_data);

			//枠の表示
			drawTableFrame(mt);

			//表の描画
			drawTable(mt);
		}

		/// <summary>
		/// サイズを計算して現在の尺度内での寸法にする
		/// </summary>
		/// <param name="sz">実寸</param>
		/// <returns>縮尺サイズ</returns>
		private double cnvSizeFromMeter(double sz)
		{
			return (sz * m_scale / 1000);
		}

		/// <summary>
		/// 尺度からメートルサイズを計算する
		/// </summary>
		/// <param name="meter"></param>
		/// <returns></returns>
		private double cnvMeterFromSize(double meter)
		{
			return meter * 1000 / m_scale;
		}

		/// <summary>
		/// 表の位置計算
		/// </summary>
		/// <param name="iy">y方向の枠数</param>
		private double calcY(int iy)
		{
			// Returns the top line of row iy, lowered first by the scaled title size and title
			// spacing, then by one row height per row. At 1:100, row 0 is 0.8 below m_oy and each
			// further row another 0.8.
			return m_oy - cnvSizeFromMeter(TITLESTRSIZE) - cnvSizeFromMeter(TITLEUNDERSPACE) - (iy * cnvSizeFromMeter(ROWHEIGHT));
		}

		/// <summary>
		/// 表の位置計算
		/// </summary>
		/// <param name="ix">x方向の枠数</param>
		private double calcX(int ix)
		{
			// Adds the scaled widths of the first ix columns. ix = 0 gives the left edge and ix =
			// COLNUM the right edge, so ix must not exceed COLNUM.
			double dx = m_ox;
			for(int i = 0; i < ix; i++)
			{
				dx += cnvSizeFromMeter(ColWidth[i]);
			}
			return dx;
		}

		/// <summary>
		/// 表の位置計算
		/// </summary>
		/// <param name="ix">x方向の枠数</param>
		private double calcXcenter(int ix)
		{
			// Column midpoint: at 1:100 column 1 spans 5.0 to 15.0 from m_ox, so its centre is at
			// 10.0.
			return (calcX(ix) + calcX(ix + 1)) / 2;
		}

		/// <summary>
		/// 遮水シートが必要な場合の数量を計算する。
		/// 道路土工の際は0を返す
		/// </summary>
		/// <returns></returns>
		private double calcWaterShieldLength()
		{
			double cardNum = 1;
			double hiddenLength = 0.0, exposedLength = 0.0;

			// Donou, Rubblenet and Jakago derive a card count from the wall type. Every other
			// method returns 0.
			switch(m_data.CompressiveEvaluateMethod)
			{
				case ReferencesBookType.Dourodokou:
					return 0;
				case ReferencesBookType.Donou:
				case ReferencesBookType.Rubblenet:
				case ReferencesBookType.Jakago:
					//c) ラブルネット、耐力性大型土のう、函籠については下記の式による。 [奥行(m)／（H×2）] =カード枚数
					switch(m_data.RetainingWall)
					{
						case RetainingWallType.Gravity:
							// For gravity walls the card count is B / (2H); B = 2.0 and H = 0.5
							// give 2. With N = 3 the exposed part is 0.5 × 3 = 1.5, the hidden
							// part is 0.5 × 2 × 2 = 2.0, and the total is 3.5. Leaning walls take
							// N1 as the count.
							cardNum = m_data.B / (m_data.H * 2);
							break;
						case RetainingWallType.Leaning:
							cardNum = m_data.N1;
							break;
						default:
							// Free and None wall types return 0 before any length is computed.
							return 0;
					}

					//得られたカード枚数から遮水シートの必要敷幅を以下のとおり算定する。
					//① 露出部分
					exposedLength = (m_data.H * m_data.N);
					//② 遮水シートが被るかご背面部
					hiddenLength = (m_data.H * cardNum * (m_data.N - 1));
					//遮水シート長さ＝ ①＋② m
					return exposedLength + hiddenLength;
				default://要素無し
					return 0;
			}
		}

		/// <summary>
		/// 材料表の枠の描画処理
		/// </summary>
		/// <param name="mTable">材料表クラス</param>
		private void drawTableFrame(MaterialTable mTable)
		{
			double width = 0;
			double height = 0;
			// CalcSize is called again here only to get the outer width. It also rewrites m_scale
			// and m_data with the values Draw already stored.
			if(!CalcSize(ref width, ref height, m_data, m_scale)) { return; }
			
			int rowNum = mTable.Count + 1;

			//横線
			m_gcr5.SetPropLayer((int)Layer.Table);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.TableLine]);
			for(int r = 0; r < rowNum + 1; r++)
			{
				double y = calcY(r);
				m_gcr5.CreateLine();
				m_gcr5.AddPoint(m_ox, y);
				m_gcr5.AddPoint(m_ox + width, y);
				m_gcr5.EntryShape();
			}

			//縦線
			double sy = calcY(0);
			double ey = sy - cnvSizeFromMeter(ROWHEIGHT) * rowNum;
			// COLNUM + 1 vertical lines are drawn, one at each column boundary from calcX(0) to
			// calcX(COLNUM).
			for(int c = 0; c < COLNUM + 1; c++)
			{
				double x = calcX(c);
				m_gcr5.CreateLine();
				m_gcr5.AddPoint(x, sy);
				m_gcr5.AddPoint(x, ey);
				m_gcr5.EntryShape();
			}
		}

		/// <summary>
		/// 材料表の値の描画処理
		/// </summary>
		/// <param name="mTable">材料表クラス</param>
		private void drawTable(MaterialTable mTable)
		{
			// This local shadows the calcY method, which is why the method is called as this.calcY
			// below.
			double calcY = 0;
			double xcenter = 0;

			m_gcr5.SetPropLayer((int)Layer.Table);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.TableLine]);

            // 高さ半分
            double cyc = cnvSizeFromMeter(TABLESTR) * 0.5;

            // Row 0 is the header. Each material advances row by one before it is drawn, so
            // material k lands in row k.
            int row = 0;

			// Text centres sit half a text height below the row's top line: at 1:100 that is 0.2
			// down inside a 0.8-high row.
			calcY = this.calcY(row) - cyc;
			xcenter = calcXcenter(0);
			m_gcr5.CreateText("工　種", xcenter, calcY,
				TABLESTR, TABLESTR, TextOffset.OffsetCC,
				0, 0);
			m_gcr5.EntryShape();
			xcenter = calcXcenter(1);
			m_gcr5.CreateText("規　格", xcenter, calcY,
				TABLESTR, TABLESTR, TextOffset.OffsetCC,
				0, 0);
			m_gcr5.EntryShape();
			xcenter = calcXcenter(2);
			m_gcr5.CreateText("単　位", xcenter, calcY,
				TABLESTR, TABLESTR, TextOffset.OffsetCC,
				0, 0);
			m_gcr5.EntryShape();
			xcenter = calcXcenter(3);
			m_gcr5.CreateText("数　量", xcenter, calcY,
				TABLESTR, TABLESTR, TextOffset.OffsetCC,
				0, 0);
			m_gcr5.EntryShape();
			xcenter = calcXcenter(4);
			m_gcr5.CreateText("備　考", xcenter, calcY,
				TABLESTR, TABLESTR, TextOffset.OffsetCC,
				0, 0);
			m_gcr5.EntryShape();

			//1行付与
			foreach(MaterialTableRow r in mTable)
			{
				// Fields go to columns 0 to 4 in the order TypeName, Standard, Unit, Number, Note,
				// matching the header.
				row++;
				calcY = this.calcY(row) - cyc;
				xcenter = calcXcenter(0);
				m_gcr5.CreateText(r.TypeName, xcenter, calcY,
					TABLESTR, TABLESTR, TextOffset.OffsetCC,
					0, 0);
				m_gcr5.EntryShape();
				xcenter = calcXcenter(1);
				m_gcr5.CreateText(r.Standard, xcenter, calcY,
					TABLESTR, TABLESTR, TextOffset.OffsetCC,
					0, 0);
				m_gcr5.EntryShape();
				xcenter = calcXcenter(2);
				m_gcr5.CreateText(r.Unit, xcenter, calcY,
					TABLESTR, TABLESTR, TextOffset.OffsetCC,
					0, 0);
				m_gcr5.EntryShape();
				xcenter = calcXcenter(3);
				m_gcr5.CreateText(r.Number, xcenter, calcY,
					TABLESTR, TABLESTR, TextOffset.OffsetCC,
					0, 0);
				m_gcr5.EntryShape();
				xcenter = calcXcenter(4);
				m_gcr5.CreateText(r.Note, xcenter, calcY,
					TABLESTR, TABLESTR, TextOffset.OffsetCC,
					0, 0);
				m_gcr5.EntryShape();
			}
		}
	}
}
