/*
 * Lays out a whole drawing sheet. It defines layers and line types, sizes the sheet from paper
 * size, direction and scale, and draws the frame. It then draws either a standard sheet or a
 * developed view, as fixed by isStandard in the constructor. On the standard sheet, a title and
 * scale label go at the top. The cross section is placed left of the 3/5 mark, the front view to
 * its right on the same origin y, and the material table centred below them. The line-type IDs
 * collected in init are passed to every sub-view, which index them by LineType.
 */
using Dorlevel.Cad;
using Dorlevel.Applications.FutonKago.Data;

namespace Dorlevel.Applications.FutonKago.CadExport
{
	/// <summary>
	/// CAD図面：線種
	/// </summary>
	public enum LineType
	{
		Structure = 0,				//構造物(赤実線0.5mm)
		Ground = 1,					//地盤面(黒実線0.25mm)
		Water = 2,					//水ライン(青色実線0.25mm)
		DimLine = 3,				//寸法線(黒実線0.125mm)
		TableLine = 4,				//表罫線(黒実線0.25mm)
		CenterLine = 5,				//調整ライン(赤鎖線0.125mm)
		Text = 6,					//文字(黒実線0.5mm)
		FrameLine = 7,				//文字繰矩線(黄実線0.5mm)
		/// <summary>
		/// Count sizes the line-type ID array in CadDrawMain, so it must stay one past the last
		/// line type.
		/// </summary>
		Count = 8					//線種の数
	};

	/// <summary>
	/// CAD図面：レイヤ
	/// </summary>
	public enum Layer
	{
		Structure = 0,				//構造物
		Ground = 1,					//地盤面
		Water = 2,					//水ライン
		DimLine = 3,				//寸法線
		Table = 4,					//表罫線
		Frame = 5,					//文字繰矩線
		Number = 6					//番号
	};

	/// <summary>
	/// CAD出力の種別
	/// </summary>
	public enum OutputType
	{
		Standard = 0,				//標準図の出力
		Tenkai						//展開図の出力
	}

	/// <summary>
	/// 本図描画クラス
	/// </summary>
	public class CadDrawMain : Dorlevel.Cad.IcadDrawer
	{
		//タイトルと正面図の間の余白[m]
		private const double TITLETOPSPACE = 5;
		//タイトル文字サイズ[mm]
		private const double TITLESTRSIZE = 10;
		//尺度文字サイズ[mm]
		private const double SCALESTRSIZE = 5;
		//作図開始y位置（図面上辺から1mの位置）
		private const double DRAWINGTOP = 1.0;
		//50cm寸法の長さ
		private const double V_SPACEER_LEN = 0.5;
		//10m寸法の長さ
		private const double H_SPACEER_LEN = 10.0;

		//パラメータ
		private FutonKagoApplicationData m_data;
		private FutonKagoApplicationResultData m_resultData;

		/// <summary>
		/// Set once in the constructor. It selects both the layer set in init and the branch taken
		/// in Draw.
		/// </summary>
		private OutputType m_outType;						//出力する際の種別

		//用紙の描画範囲と尺度
		private double m_scale;				//尺度
		/// <summary>
		/// Sheet width and height, filled by Cr5gen.CalcPaperSize in Draw. The frame and all
		/// placement are measured from (0, 0) up to these values.
		/// </summary>
		private double m_width;				//用紙の幅
		private double m_height;			//用紙の高さ
		private short[] m_linetype;			//線種

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">データ</param>
		/// <param name="resultData">結果データ</param>
		public CadDrawMain(FutonKagoApplicationData data, FutonKagoApplicationResultData resultData, bool isStandard)
		{
			m_data = data;
			m_resultData = resultData;
			// One slot per LineType. The slots are filled with the IDs returned by AddLineType in
			// init.
			m_linetype = new short[(int)LineType.Count];

			m_outType = (isStandard) ? OutputType.Standard : OutputType.Tenkai;
		}

		/// <summary>
		/// CAD描画
		/// </summary>
		/// <param name="gcr5">CAD描画クラス</param>
		/// <param name="size">用紙サイズ</param>
		/// <param name="dir">用紙の方向</param>
		/// <param name="scale">尺度</param>
		public void Draw(Cr5gen gcr5, PaperSize size, PaperDirection dir, int scale)
		{
			//出力値が無効なら出力しない
			if(m_data == null) { return; }

			//レイヤ、線種の設定
			init(gcr5, m_outType);

			// 用紙サイズを取得（mm）
			Cr5gen.CalcPaperSize(ref m_width, ref m_height, size, dir, scale);

			// m_scale must be set before drawTitle and the layout arithmetic, because both convert
			// sizes through cnvSizeFromMeter, which reads it.
			m_scale = scale;			//尺度の設定

			//枠の描画
			drawPaper(gcr5);

			switch(m_outType)
			{
				case OutputType.Standard:
					//標準図の出力

					//タイトル文字の描画
					drawTitle(gcr5, scale, "標準図");

					//作図起点の計算
					double y2 = (m_height - cnvSizeFromMeter(TITLETOPSPACE)
								 - cnvSizeFromMeter(TITLESTRSIZE));
					// y2 is the sheet height less the scaled title spacing and title size, which
					// is 0.5 + 1.0 below the top at 1:100. x and y stay 0 unless the cross section
					// can be sized.
					double x = 0, y = 0;

					//断面図の描画
					{
						CadDrawCrossSection crossSection = new CadDrawCrossSection();
						double csType1Width = 0, csType1Height = 0;
						// The cross section takes its scale through a field before CalcSize, while
						// the front view and material table take it as arguments.
						crossSection.m_scale = scale;
						if(crossSection.CalcSize(ref csType1Width, ref csType1Height, m_data,m_resultData))
						{

							// The cross section's right edge is placed 1.5 left of the 3/5 point
							// of the sheet width. Its origin y is y2 − height − 3.0: two
							// DRAWINGTOP gaps plus one more 1.0.
							x = (m_width / 5 * 3) - csType1Width - 1.5;
							y = y2 - DRAWINGTOP - csType1Height - DRAWINGTOP - 1;
							crossSection.Draw(m_data,m_resultData, gcr5, x, y, m_linetype, m_scale);
						}
						{
							CadDrawFront front = new CadDrawFront();
							double frontWidth = 0, frontHeight = 0;
							if(front.CalcSize(ref frontWidth, ref frontHeight, m_data))
							{
								// The front view begins 1.5 plus two scaled 10 m spacings right of
								// the cross section's right edge; at 1:100 that is 3.5 in all. If
								// the cross section was not sized, x, y and its width are still 0,
								// so the front view is placed by that same gap from the sheet's
								// left edge, at y = 0.
								x = x + csType1Width + 1.5 + cnvSizeFromMeter(H_SPACEER_LEN * 2.0);
								front.Draw(m_data, m_resultData,gcr5, x, y, m_linetype, m_scale,csType1Height);
							}
						}
					}

					//材料表の描画
					{
						CadDrawMaterialTable mTable = new CadDrawMaterialTable();
						double cx = 0;
						double cy = 0;
						if(mTable.CalcSize(ref cx, ref cy, m_data,m_scale))
						{
							// The table is centred horizontally on the sheet. Its title sits a
							// fixed 2.0 (1.5 + V_SPACEER_LEN) below the views' origin y, and the
							// table extends downward from there.
							x = m_width / 2 - cx / 2;
							y -= 1.5;
							y -= V_SPACEER_LEN;
							mTable.Draw(m_data,m_resultData, gcr5, x, y, m_linetype, m_scale);
						}
					}

					break;
				case OutputType.Tenkai:
					//展開図の出力

					//展開図の描画
					{
						CadDrawDevelopedView developedView = new CadDrawDevelopedView();
						// The developed view receives the sheet width and height for its own
						// placement; no title or scale label is drawn for this output type.
						developedView.Draw(m_data, m_resultData, gcr5, m_linetype, m_scale, m_width, m_height);
					}

					break;
				default:
					break;
			}
		}

		/// <summary>
		/// サイズを計算して現在の尺度内での寸法にする
		/// </summary>
		/// <param name="sz">実寸</param>
		/// <returns>縮尺サイズ</returns>
		public double cnvSizeFromMeter(double sz)
		{
			// At 1:100 a size of 10 becomes 1.0. The result is 0 until m_scale has been set in
			// Draw.
			return (sz * m_scale / 1000);
		}

		/// <summary>
		/// 尺度からメートルサイズを計算する
		/// </summary>
		/// <param name="meter"></param>
		/// <returns></returns>
		private double cnvMeterFromSize(double meter)
		{
			// Inverse of cnvSizeFromMeter: at 1:100, 1.0 gives 10.
			return meter * 1000 / m_scale;
		}

		/// <summary>
		/// 枠の描画
		/// </summary>
		/// <param name="gcr5">CAD描画クラス</param>
		private void drawPaper(Dorlevel.Cad.Cr5gen gcr5)
		{
			gcr5.SetPropLayer((int)Layer.Frame);
			gcr5.SetPropLineType(m_linetype[(int)LineType.FrameLine]);
			gcr5.DrawRectangle(0, 0, m_width, m_height);
		}

		/// <summary>
		/// タイトルと縮尺表示の描画
		/// </summary>
		/// <param name="gcr5">CAD作図クラス</param>
		/// <param name="scale">縮尺</param>
		/// <param name="title">タイトル部分</param>
		private void drawTitle(Dorlevel.Cad.Cr5gen gcr5, int scale, string title)
		{
			//レイヤの設定
			gcr5.SetPropLayer((int)Layer.Frame);
			gcr5.SetPropLineType(m_linetype[(int)LineType.Text]);

			double x = m_width / 2;
			// The title is centred TITLETOPSPACE below the top edge, which is 0.5 at 1:100.
			double y = m_height - cnvSizeFromMeter(TITLETOPSPACE);

			gcr5.CreateText(title, x, y,
                TITLESTRSIZE, TITLESTRSIZE, TextOffset.OffsetCC,
				0, 0);
			gcr5.EntryShape();

			// 縮尺文字の描画
			x += (cnvSizeFromMeter(H_SPACEER_LEN) * 2);
			// The scale label is offset to the right of the title and dropped by the gap between
			// the title size and the scale text size. At 1:100 the drop is 1.0 - 0.5 = 0.5 m.
			y -= (cnvSizeFromMeter(TITLESTRSIZE) - cnvSizeFromMeter(SCALESTRSIZE));
			
			// For scale 100 the label reads S=1:100. It is left-aligned at its anchor, to the
			// right of the title.
			string zoomstr = "S=1:" + scale.ToString();
            gcr5.CreateText(zoomstr, x, y,
                SCALESTRSIZE, SCALESTRSIZE, TextOffset.OffsetCL,
                0, 0);
			gcr5.EntryShape();
		}

		/// <summary>
		/// データを参照したレイヤ、線種の追加
		/// </summary>
		/// <param name="gcr5">CAD描画クラス</param>
		private void init(Dorlevel.Cad.Cr5gen gcr5, OutputType type)
		{
			// レイヤを定義
			gcr5.SetLayerName((int)Layer.Structure, "Structure", "Structure");
			// Structure, Table and Frame layers are defined for both outputs. Ground, Water and
			// DimLine are defined only for the standard sheet, and Number only for the developed
			// view.
			switch(type)
			{
				case OutputType.Standard:
					gcr5.SetLayerName((int)Layer.Ground, "Ground", "Ground");
					gcr5.SetLayerName((int)Layer.Water, "Water", "Water");
					gcr5.SetLayerName((int)Layer.DimLine, "DimLine", "DimLine");
					break;
				case OutputType.Tenkai:
					gcr5.SetLayerName((int)Layer.Number, "Number", "Number");
					break;
			}
			gcr5.SetLayerName((int)Layer.Table, "Table", "Table");
			gcr5.SetLayerName((int)Layer.Frame, "Frame", "Frame");

			// 線種属性を定義
			m_linetype[(int)LineType.Structure] = gcr5.AddLineType("structure",
											Cad.LineStyle.LT_SOLID, 5, 
											System.Drawing.Color.Red, 
											System.Drawing.Color.Red);
			m_linetype[(int)LineType.Ground] = gcr5.AddLineType("ground",
											Cad.LineStyle.LT_SOLID, 2,
											System.Drawing.Color.Black,
											System.Drawing.Color.White);
			m_linetype[(int)LineType.Water] = gcr5.AddLineType("water",
											Cad.LineStyle.LT_SOLID, 2,
											System.Drawing.Color.Blue,
											System.Drawing.Color.Aqua);
			m_linetype[(int)LineType.DimLine] = gcr5.AddLineType("dimline",
											Cad.LineStyle.LT_SOLID, 1,
											System.Drawing.Color.Black,
											System.Drawing.Color.White);
			m_linetype[(int)LineType.TableLine] = gcr5.AddLineType("tableline",
											Cad.LineStyle.LT_SOLID, 2,
											System.Drawing.Color.Black,
											System.Drawing.Color.White);
			m_linetype[(int)LineType.CenterLine] = gcr5.AddLineType("centerline",
											Cad.LineStyle.LT_DOT2, 1,
											System.Drawing.Color.Red,
											System.Drawing.Color.Red);
			m_linetype[(int)LineType.Text] = gcr5.AddLineType("text",
											Cad.LineStyle.LT_SOLID, 5,
											System.Drawing.Color.Black,
											System.Drawing.Color.White);
			m_linetype[(int)LineType.FrameLine] = gcr5.AddLineType("frameline",
											Cad.LineStyle.LT_SOLID, 5,
											System.Drawing.Color.Yellow,
											System.Drawing.Color.Yellow);
		}

		/// <summary>
		/// CAD出力用のレイヤ作成（　標準図出力用　）
		/// </summary>
		/// <param name="gcr5"></param>
		private void initLayerStandard(Dorlevel.Cad.Cr5gen gcr5)
		{
			// レイヤを定義
			gcr5.SetLayerName((int)Layer.Structure, "Structure", "Structure");
			// Together with the lines around it, this is the same layer set that init defines for
			// the standard output.
			gcr5.SetLayerName((int)Layer.Ground, "Ground", "Ground");
			gcr5.SetLayerName((int)Layer.Water, "Water", "Water");
			gcr5.SetLayerName((int)Layer.DimLine, "DimLine", "DimLine");
			gcr5.SetLayerName((int)Layer.Table, "Table", "Table");
			gcr5.SetLayerName((int)Layer.Frame, "Frame", "Frame");
		}

		/// <summary>
		/// CAD出力用のレイヤ作成（　展開図出力用　）
		/// </summary>
		/// <param name="gcr5"></param>
		private void initLayerTenkai(Dorlevel.Cad.Cr5gen gcr5)
		{
			// レイヤを定義
			gcr5.SetLayerName((int)Layer.Structure, "Structure", "Structure");
			// Together with the lines around it, this is the same layer set that init defines for
			// the developed view.
			gcr5.SetLayerName((int)Layer.Number, "Number", "Number");
			gcr5.SetLayerName((int)Layer.Table, "Table", "Table");
			gcr5.SetLayerName((int)Layer.Frame, "Frame", "Frame");
		}
	}
}
