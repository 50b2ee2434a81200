/*
 * Draws the front elevation of the wall into a Cr5gen drawing. The view is a strip fixed at 5.0
 * wide and H1 tall, placed at an origin the caller gives. Draw first sizes the view with CalcSize
 * and stops if H1 is not positive. It then stores the data, drawer, origin and line types in
 * fields that drawWall and drawWall_Block read, so those helpers work only after Draw has set
 * them. Draw places the title from the cross-section height passed in, then draws the outline,
 * block joints, omission marks and dimensions, and attaches the structure's material name with a
 * leader.
 */
using Dorlevel.Cad;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Calc;

namespace Dorlevel.Applications.FutonKago.CadExport
{
	/// <summary>
	/// CAD図面：正面図の描画クラス
	/// </summary>
	public class CadDrawFront
	{
		/// <summary>
		/// 3.求まる寸法線の長さ
		/// </summary>
		public const double DIMLINE_LEN = 0.5;

		/// <summary>
		/// 求まる寸法値の表示桁数
		/// </summary>
		public const int DEGITNUM = 0;

		/// <summary>
		/// タイトル文字サイズ[mm]
		/// </summary>
		public const double TITLESTRSIZE = 6;

		/// <summary>
		/// 正面図の幅[m]
		/// </summary>
		public const double FRONTLEN = 5.0;

		/// <summary>
		/// 正面図の省略線を出す長さ[m]
		/// </summary>
		public const double EXTENDLEN = 0.1;

		/// <summary>
		/// 正面図の省略線の曲げ寸法[m]
		/// </summary>
		public const double OMITMARK_SIZE = 0.1;

		/// <summary>
		/// 求まる寸法のサイズ
		/// </summary>
		public const double STRSIZE = 3;

		/// <summary>
		/// 共通のデータ参照
		/// </summary>
		private FutonKagoApplicationData m_data;
		private FutonKagoApplicationResultData m_result_data;
		private Dorlevel.Cad.Cr5gen m_gcr5;
		/// <summary>
		/// Origin of the view. The base of the wall lies at m_oy and its top at m_oy + H1, so y
		/// grows upward and x runs from m_ox to m_ox + FRONTLEN.
		/// </summary>
		private double m_ox;
		private double m_oy;
		private short[] m_linetype;
		private double m_scale;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CadDrawFront()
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
		/// 図面サイズの算出
		/// </summary>
		/// <param name="width">[out]図面の幅</param>
		/// <param name="height">[out]図面の高さ</param>
		/// <param name="data">データ</param>
		/// <returns>成否</returns>
		public bool CalcSize(ref double width, ref double height, FutonKagoApplicationData data)
		{
			// A non-positive H1 leaves width and height unchanged and makes Draw return without
			// drawing anything.
			if(data.H1 <= 0) { return false; }

			width = FRONTLEN;
			height = data.H1;
			return true;
		}

		/// <summary>
		/// 描画する
		/// </summary>
		/// <param name="data">対象データ</param>
		/// <param name="result_data">対象データ</param>
		/// <param name="gcr5">CAD描画クラス</param>
		/// <param name="ox">描画する原点X[m]</param>
		/// <param name="oy">描画する原点Y[m]</param>
		/// <param name="linetype">線種</param>
		/// <param name="scale">尺度</param>
		/// <param name="csHeight">断面図の高さ[m]</param>
		public void Draw(
			FutonKagoApplicationData data,
			FutonKagoApplicationResultData result_data,
			Dorlevel.Cad.Cr5gen gcr5,
			double ox, double oy,
			short[] linetype,
			double scale,double csHeight)
		{
			double width = 0;
			double height = 0;
			// Sizing comes first so that an invalid H1 returns before any field is overwritten or
			// any shape is added.
			if(!CalcSize(ref width, ref height, data)) { return; }

			m_data = data;
			m_result_data = result_data;
			m_gcr5 = gcr5;
			m_ox = ox;
			m_oy = oy;
			m_linetype = linetype;

			gcr5.SetPropLayer((int)Layer.Frame);
			gcr5.SetPropLineType(m_linetype[(int)LineType.Text]);
			double x = m_ox + width / 2;
			// The title height is built from the cross-section height plus that class's dimension
			// and title spacing, so the front title's height follows the cross-section view that
			// CadDrawMain passes in.
			double y = m_oy + csHeight + CadDrawCrossSection.DIMLINE_H_LEN + CadDrawCrossSection.TITLEUNDERSPACE;
			m_gcr5.CreateText("正面図", x, y,
                TITLESTRSIZE, TITLESTRSIZE, TextOffset.OffsetCC,
				0, 0);
			m_gcr5.EntryShape();

			//壁の描画
			drawWall();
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
		/// 壁の描画
		/// </summary>
		private void drawWall()
		{
			m_gcr5.SetPropLayer((int)Layer.Structure);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Structure]);

			drawWall_Block();

			//省略線
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// Omission marks run down both side edges and reach EXTENDLEN (0.1) beyond the top and
			// the bottom.
			m_gcr5.DrawOmitLine(
				new PosD(m_ox, m_oy + m_data.H1 + EXTENDLEN),
				new PosD(m_ox, m_oy - EXTENDLEN), OMITMARK_SIZE);
			m_gcr5.DrawOmitLine(
				new PosD(m_ox + FRONTLEN, m_oy + m_data.H1 + EXTENDLEN),
				new PosD(m_ox + FRONTLEN, m_oy - EXTENDLEN), OMITMARK_SIZE);

			//寸法線の描画
			m_gcr5.SetPropLayer((int)Layer.DimLine);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);

			// The vertical dimension covers the full height H1 on the right edge, offset by
			// -DIMLINE_LEN. The horizontal one measures the 5.0 width at the top ends of the
			// omission marks. Both use DEGITNUM (0) as the digit count.
			m_gcr5.DrawSizeLineV(m_ox + FRONTLEN, m_oy, m_oy + m_data.H1,
				-DIMLINE_LEN, DimensionTextUnit.ToNoUnitString, DEGITNUM);
			m_gcr5.DrawSizeLineH(
				m_oy + m_data.H1 + EXTENDLEN, m_ox, m_ox + FRONTLEN, DIMLINE_LEN, DimensionTextUnit.ToNoUnitString, DEGITNUM);
		}

		/// <summary>
		/// かごを配筋表現無しで描画
		/// </summary>
		private void drawWall_Block()
		{
			m_gcr5.SetPropLayer((int)Layer.Structure);
			m_gcr5.SetPropLineType(m_linetype[(int)LineType.Structure]);

			//王道法・道路土工の場合
			if(m_data.CompressiveEvaluateMethod == ReferencesBookType.Dourodokou)
			{
				m_gcr5.DrawLine(m_ox, m_oy + m_data.H1, m_ox + FRONTLEN, m_oy + m_data.H1);
				m_gcr5.DrawLine(m_ox, m_oy, m_ox + FRONTLEN, m_oy);

				return;
			}

			double ddL = m_data.L;

			//段数分横線を描く
			for(int i = 0; i <= m_data.N; i++)
			{
				double by = m_oy + m_data.H * i;
				m_gcr5.DrawLine(m_ox, by, m_ox + FRONTLEN, by);
			}

			//縦線を描く
			double cx = m_ox + FRONTLEN / 2;		//開始X位置
			double x = 0;
			// Number of whole blocks of length L across the strip. With L = 1.0 it is 5, and j
			// then runs 0 to 2 on each side of the centre cx.
			long num = (long)System.Math.Floor(FRONTLEN / ddL);

			for(int i = 0; i < m_data.N; i++)
			{
				double y = m_oy + m_data.H * i;

				for(int j = 0; j <= num / 2; j++)
				{
					switch(m_data.FrontStacking)
					{
						case FrontStackingType.staggeredA:
						case FrontStackingType.staggeredB:
							{
								// staggeredA offsets even-indexed tiers (i = 0, 2, …) by half a
								// block, and staggeredB offsets the odd-indexed ones. The other
								// tiers get joints on the centre line and at whole-block steps
								// from it.
								int chidori = (m_data.FrontStacking == FrontStackingType.staggeredA) ? 0 : 1;
								if(i % 2 == chidori)
								{
									//偶数段(2,4,6…)において
									//中央から始める場合
									x = cx + ddL / 2 + j * ddL;
									// Tracing L = 1.0: joints at cx ± 0.5 and cx ± 1.5 are drawn.
									// At j = 2 the right joint lands exactly on the right edge
									// (5.0), and continue then skips its left mirror on the left
									// edge as well.
									if(x - m_ox >= FRONTLEN) { continue; }
									m_gcr5.DrawLine(x, y, x, y + m_data.H);
									x = cx - ddL / 2 - j * ddL;
									m_gcr5.DrawLine(x, y, x, y + m_data.H);
								}
								else
								{
									//奇数段(3,5,7…)において
									//端から始める場合
									x = cx + j * ddL;
									m_gcr5.DrawLine(x, y, x, y + m_data.H);
									// j = 0 puts the joint on cx itself, so the mirrored line is
									// drawn only for j > 0 to avoid a duplicate.
									if(j > 0)
									{
										x = cx - j * ddL;
										m_gcr5.DrawLine(x, y, x, y + m_data.H);
									}
								}

								break;
							}
						case FrontStackingType.straight:
							{
								//直行
								x = cx + ddL / 2 + j * ddL;
								if(x - m_ox >= FRONTLEN) { continue; }
								// Straight stacking draws each joint over the whole height H1,
								// from base to top, instead of a single tier. It uses the same
								// half-block positions and edge check as the offset tiers.
								m_gcr5.DrawLine(x, m_oy + m_data.H1, x, m_oy);

								x = cx - ddL / 2 - j * ddL;
								m_gcr5.DrawLine(x, m_oy + m_data.H1, x, m_oy);
							}
							break;
					}
				}
			}

			//種別の描画
			{
				m_gcr5.SetPropLayer((int)Layer.DimLine);
				m_gcr5.SetPropLineType(m_linetype[(int)LineType.DimLine]);
				double x1 = m_ox + FRONTLEN / 2;
				// The leader starts a quarter of the tier height above the base, with that height
				// capped at 1.0: H = 0.5 gives 0.125, and H = 2.0 gives 0.25.
				double y1 = m_oy + System.Math.Min(m_data.H, 1.0) / 4;
				double drop = 0.7;

				FutonKagoCalculator calc = new FutonKagoCalculator();
				// The label texts come from the 構造物 row of the material table computed from the
				// same data and results that CadDrawMaterialTable uses.
				MaterialTable t = calc.GetCadMaterialTable(m_data, m_result_data);
				MaterialTableRow r = t.GetRow(MaterialTableType.構造物);

                // Each shape is opened by a Create call, given its points, and closed by
                // EntryShape. The leader runs from (x1, y1) 0.25 right and 0.7 down, then 1.75
                // further right. The standard text sits left-aligned 0.05 below that horizontal
                // part.
                m_gcr5.CreateArrow(r.TypeName, STRSIZE, STRSIZE, 0);
                m_gcr5.AddPoint(x1, y1);
                m_gcr5.AddPoint(x1 + 0.25, y1 - drop);
                m_gcr5.AddPoint(x1 + 2, y1 - drop);
                m_gcr5.EntryShape();
                m_gcr5.CreateText(r.Standard, (x1 + 0.25), y1 - drop - 0.05, STRSIZE, STRSIZE, 
								  Cad.TextOffset.OffsetCL, 0, 0);
                m_gcr5.EntryShape();
            }
		}
	}
}
