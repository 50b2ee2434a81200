// Stand-in for the maker's CAD library Dorlevel.Cad (Cr5gen): keeps what a drawer draws, in model metres at one scale,
// and saves it as an ASCII DXF file (R12): named layers, one line type per pen, lines, polylines, texts (non-ASCII
// characters as \U+XXXX), and dimensions, leaders and break lines drawn as lines, filled arrowheads and texts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace Dorlevel.Cad
{
	public class Cr5gen
	{
		//寸法と引出線の大きさ[用紙mm]
		private const double DIMTEXT_SIZE = 2.5;
		private const double ARROW_LEN = 2.0;
		private const double ARROW_HALFWIDTH = 0.6;
		private const double EXTLINE_OVER = 1.0;
		private const double TEXT_GAP = 0.7;

		private class Pen
		{
			public string Name;
			public LineStyle Style;
			public int Width;
			public int Color;
		}

		private enum ShapeKind
		{
			None,
			Line,
			Text,
			Arrow
		}

		private readonly SortedDictionary<int, string> m_layerNames = new SortedDictionary<int, string>();
		private readonly SortedSet<int> m_usedLayers = new SortedSet<int>();
		private readonly List<Pen> m_pens = new List<Pen>();
		private readonly StringBuilder m_entities = new StringBuilder();
		private double m_minX = double.MaxValue, m_minY = double.MaxValue;
		private double m_maxX = double.MinValue, m_maxY = double.MinValue;

		//現在の属性
		private int m_layer;
		private int m_pen = -1;

		//EntryShapeを待つ図形
		private ShapeKind m_kind = ShapeKind.None;
		private readonly List<PosD> m_points = new List<PosD>();
		private string m_text;
		private double m_textX, m_textY, m_charW, m_charH, m_angle;
		private TextOffset m_anchor;
		private int m_shapeLayer, m_shapePen;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="scale">尺度（1:scale）。文字や矢印の用紙mmをモデルのmにするのに使う</param>
		public Cr5gen(int scale)
		{
			Scale = scale;
		}

		/// <summary>尺度</summary>
		public int Scale { get; }

		/// <summary>
		/// 用紙の大きさをモデル座標[m]で求める
		/// </summary>
		public static void CalcPaperSize(ref double width, ref double height, PaperSize size, PaperDirection dir, int scale)
		{
			// A0 is 1189 x 841 mm; each next size halves the long side.
			double longSide = 1189, shortSide = 841;
			for(int i = 0; i < (int)size; i++)
			{
				double half = Math.Floor(longSide / 2);
				longSide = shortSide;
				shortSide = half;
			}
			double w = (dir == PaperDirection.Landscape) ? longSide : shortSide;
			double h = (dir == PaperDirection.Landscape) ? shortSide : longSide;
			width = w * scale / 1000;
			height = h * scale / 1000;
		}

		public void SetLayerName(int layer, string name, string comment)
		{
			m_layerNames[layer] = name;
		}

		/// <summary>
		/// 線種（ペン）の追加。同じ名前なら置き換える
		/// </summary>
		/// <returns>SetPropLineTypeに渡す番号</returns>
		public short AddLineType(string name, LineStyle style, int widthCode, Color color, Color screenColor)
		{
			int index = m_pens.FindIndex(p => p.Name == name);
			if(index < 0)
			{
				index = m_pens.Count;
				m_pens.Add(new Pen());
			}
			m_pens[index].Name = name;
			m_pens[index].Style = style;
			m_pens[index].Width = widthCode;
			m_pens[index].Color = toAci(color);
			return (short)index;
		}

		public void SetPropLayer(int layer)
		{
			m_layer = layer;
		}

		public void SetPropLineType(short lineType)
		{
			m_pen = lineType;
		}

		public void DrawRectangle(double x, double y, double w, double h)
		{
			writePolyline(new[] { new PosD(x, y), new PosD(x + w, y), new PosD(x + w, y + h), new PosD(x, y + h) },
				true, m_layer, m_pen);
		}

		public void DrawLine(double x1, double y1, double x2, double y2)
		{
			writeLine(x1, y1, x2, y2, m_layer, m_pen);
		}

		/// <summary>折れ線を始める（AddPointで点を足し、EntryShapeで確定）</summary>
		public void CreateLine()
		{
			beginShape(ShapeKind.Line);
		}

		public void AddPoint(PosD p)
		{
			AddPoint(p.X, p.Y);
		}

		public void AddPoint(double x, double y)
		{
			if(m_kind == ShapeKind.Line || m_kind == ShapeKind.Arrow)
			{
				m_points.Add(new PosD(x, y));
			}
		}

		/// <summary>
		/// 文字を置く（EntryShapeで確定）
		/// </summary>
		/// <param name="charW">文字幅[用紙mm]</param>
		/// <param name="charH">文字高さ[用紙mm]</param>
		/// <param name="angle">角度[rad]</param>
		public void CreateText(string text, double x, double y, double charW, double charH, TextOffset anchor, double angle, double spare)
		{
			beginShape(ShapeKind.Text);
			m_text = text;
			m_textX = x;
			m_textY = y;
			m_charW = charW;
			m_charH = charH;
			m_anchor = anchor;
			m_angle = angle;
		}

		/// <summary>
		/// 引出線を始める。最初の点に矢印、最後の線分の上に文字が付く（AddPointで点を足し、EntryShapeで確定）
		/// </summary>
		public void CreateArrow(string label, double charW, double charH, double spare)
		{
			beginShape(ShapeKind.Arrow);
			m_text = label;
			m_charW = charW;
			m_charH = charH;
		}

		/// <summary>待っている図形を確定する。無ければ何もしない</summary>
		public void EntryShape()
		{
			ShapeKind kind = m_kind;
			m_kind = ShapeKind.None;
			switch(kind)
			{
				case ShapeKind.Line:
					writePolyline(m_points, false, m_shapeLayer, m_shapePen);
					break;
				case ShapeKind.Text:
					{
						int h = 0;
						if(m_anchor == TextOffset.OffsetCC || m_anchor == TextOffset.TC || m_anchor == TextOffset.MIDDLE)
						{
							h = 1;
						}
						else if(m_anchor == TextOffset.OffsetBR || m_anchor == TextOffset.RIGHT)
						{
							h = 2;
						}
						writeText(m_text, m_textX, m_textY, paper(m_charH), widthFactor(), m_angle, h, true, m_shapeLayer, m_shapePen);
					}
					break;
				case ShapeKind.Arrow:
					writeLeader();
					break;
			}
		}

		/// <summary>水平寸法。寸法線は y + offset</summary>
		public void DrawSizeLineH(double y, double x1, double x2, double offset, DimensionTextUnit unit, int digits)
		{
			writeDimension(x1, y, x2, y, 0, offset, digits);
		}

		/// <summary>垂直寸法。寸法線は x - offset</summary>
		public void DrawSizeLineV(double x, double y1, double y2, double offset, DimensionTextUnit unit, int digits)
		{
			writeDimension(x, y1, x, y2, -offset, 0, digits);
		}

		/// <summary>水平寸法。寸法線は dimLineY</summary>
		public void DrawSizeLineHspecY(double y, double x1, double x2, DimensionTextUnit unit, int digits, double dimLineY)
		{
			writeDimension(x1, y, x2, y, 0, dimLineY - y, digits);
		}

		/// <summary>省略線：fromからtoへの線の中ほどに、markSize[m]の折れを入れる</summary>
		public void DrawOmitLine(PosD from, PosD to, double markSize)
		{
			double dx = to.X - from.X, dy = to.Y - from.Y;
			double len = Math.Sqrt(dx * dx + dy * dy);
			if(len == 0) { return; }
			double ux = dx / len, uy = dy / len;
			double nx = -uy, ny = ux;
			double mx = (from.X + to.X) / 2, my = (from.Y + to.Y) / 2;
			double s = markSize;
			writePolyline(new[]
			{
				new PosD(from),
				new PosD(mx - ux * s / 2, my - uy * s / 2),
				new PosD(mx - ux * s / 4 + nx * s, my - uy * s / 4 + ny * s),
				new PosD(mx + ux * s / 4 - nx * s, my + uy * s / 4 - ny * s),
				new PosD(mx + ux * s / 2, my + uy * s / 2),
				new PosD(to)
			}, false, m_layer, m_pen);
		}

		/// <summary>
		/// 描いたものが (0, 0)-(width, height) の中に収まるか
		/// </summary>
		public bool IsWithin(double width, double height)
		{
			EntryShape();
			const double tolerance = 1E-06;
			return m_minX >= -tolerance && m_minY >= -tolerance && m_maxX <= width + tolerance && m_maxY <= height + tolerance;
		}

		/// <summary>
		/// DXFファイルに保存する
		/// </summary>
		public void Save(string path)
		{
			EntryShape();
			var sb = new StringBuilder();
			double minX = m_minX <= m_maxX ? m_minX : 0, minY = m_minY <= m_maxY ? m_minY : 0;
			double maxX = m_minX <= m_maxX ? m_maxX : 0, maxY = m_minY <= m_maxY ? m_maxY : 0;

			pair(sb, 0, "SECTION");
			pair(sb, 2, "HEADER");
			pair(sb, 9, "$ACADVER");
			pair(sb, 1, "AC1009");
			pair(sb, 9, "$DWGCODEPAGE");
			pair(sb, 3, "ANSI_1252");
			pair(sb, 9, "$INSBASE");
			coords(sb, 10, 0, 0, true);
			pair(sb, 9, "$EXTMIN");
			coords(sb, 10, minX, minY, true);
			pair(sb, 9, "$EXTMAX");
			coords(sb, 10, maxX, maxY, true);
			pair(sb, 9, "$LIMMIN");
			coords(sb, 10, minX, minY, false);
			pair(sb, 9, "$LIMMAX");
			coords(sb, 10, maxX, maxY, false);
			pair(sb, 0, "ENDSEC");

			pair(sb, 0, "SECTION");
			pair(sb, 2, "TABLES");

			pair(sb, 0, "TABLE");
			pair(sb, 2, "LTYPE");
			pair(sb, 70, m_pens.Count + 1);
			writeLineType(sb, "CONTINUOUS", "Solid line", new double[0]);
			foreach(Pen pen in m_pens)
			{
				string desc = string.Format(CultureInfo.InvariantCulture, "{0} {1:0.000}mm",
					pen.Style == LineStyle.LT_DOT2 ? "Two-dot chain" : "Solid", pen.Width * 0.1);
				// 二点鎖線: 6mm dash, 1mm gap, dot, 1mm gap, dot, 1mm gap on paper.
				double[] dashes = pen.Style == LineStyle.LT_DOT2
					? new[] { paper(6), -paper(1), 0, -paper(1), 0, -paper(1) }
					: new double[0];
				writeLineType(sb, pen.Name, desc, dashes);
			}
			pair(sb, 0, "ENDTAB");

			var layers = new SortedSet<int>(m_layerNames.Keys);
			layers.UnionWith(m_usedLayers);
			pair(sb, 0, "TABLE");
			pair(sb, 2, "LAYER");
			pair(sb, 70, layers.Count + 1);
			writeLayer(sb, "0");
			foreach(int layer in layers)
			{
				writeLayer(sb, layerName(layer));
			}
			pair(sb, 0, "ENDTAB");

			pair(sb, 0, "TABLE");
			pair(sb, 2, "STYLE");
			pair(sb, 70, 1);
			pair(sb, 0, "STYLE");
			pair(sb, 2, "STANDARD");
			pair(sb, 70, 0);
			pair(sb, 40, 0.0);
			pair(sb, 41, 1.0);
			pair(sb, 50, 0.0);
			pair(sb, 71, 0);
			pair(sb, 42, paper(DIMTEXT_SIZE));
			pair(sb, 3, "txt");
			pair(sb, 4, "");
			pair(sb, 0, "ENDTAB");
			pair(sb, 0, "ENDSEC");

			pair(sb, 0, "SECTION");
			pair(sb, 2, "ENTITIES");
			sb.Append(m_entities);
			pair(sb, 0, "ENDSEC");
			pair(sb, 0, "EOF");

			File.WriteAllText(path, sb.ToString(), Encoding.ASCII);
		}

		/// <summary>用紙mmをモデルのmにする</summary>
		private double paper(double mm)
		{
			return mm * Scale / 1000;
		}

		private double widthFactor()
		{
			return (m_charH > 0) ? m_charW / m_charH : 1;
		}

		private void beginShape(ShapeKind kind)
		{
			// A shape still waiting for EntryShape is kept, not dropped.
			EntryShape();
			m_kind = kind;
			m_points.Clear();
			m_shapeLayer = m_layer;
			m_shapePen = m_pen;
		}

		private string layerName(int layer)
		{
			string name;
			return m_layerNames.TryGetValue(layer, out name) ? name : "LAYER" + layer.ToString(CultureInfo.InvariantCulture);
		}

		private void writeLeader()
		{
			if(m_points.Count == 0) { return; }
			writePolyline(m_points, false, m_shapeLayer, m_shapePen);
			double h = paper(m_charH);
			if(m_points.Count == 1)
			{
				writeText(m_text, m_points[0].X, m_points[0].Y, h, widthFactor(), 0, 0, false, m_shapeLayer, m_shapePen);
				return;
			}
			writeArrow(m_points[0], m_points[1], m_shapeLayer, m_shapePen);

			// The label stands on the last segment, from its left end.
			PosD a = m_points[m_points.Count - 2], b = m_points[m_points.Count - 1];
			writeText(m_text, Math.Min(a.X, b.X), Math.Max(a.Y, b.Y) + paper(TEXT_GAP), h, widthFactor(), 0, 0, false,
				m_shapeLayer, m_shapePen);
		}

		/// <summary>
		/// 寸法：測る点aとb、寸法線はそれを(ox, oy)ずらした所。値はmm
		/// </summary>
		private void writeDimension(double ax, double ay, double bx, double by, double ox, double oy, int digits)
		{
			double off = Math.Sqrt(ox * ox + oy * oy);
			if(off > 0)
			{
				// Extension lines run from the measured points to a little past the dimension line.
				double over = paper(EXTLINE_OVER) / off;
				writeLine(ax, ay, ax + ox * (1 + over), ay + oy * (1 + over), m_layer, m_pen);
				writeLine(bx, by, bx + ox * (1 + over), by + oy * (1 + over), m_layer, m_pen);
			}
			PosD da = new PosD(ax + ox, ay + oy), db = new PosD(bx + ox, by + oy);
			writeLine(da.X, da.Y, db.X, db.Y, m_layer, m_pen);

			double length = Math.Sqrt((bx - ax) * (bx - ax) + (by - ay) * (by - ay));
			if(length > 0)
			{
				writeArrow(da, db, m_layer, m_pen);
				writeArrow(db, da, m_layer, m_pen);
			}

			// The value reads left to right or bottom to top and stands on the dimension line.
			double angle = Math.Atan2(db.Y - da.Y, db.X - da.X);
			if(angle > Math.PI / 2 + 1E-9) { angle -= Math.PI; }
			else if(angle <= -Math.PI / 2 + 1E-9) { angle += Math.PI; }
			double gap = paper(TEXT_GAP);
			double tx = (da.X + db.X) / 2 - Math.Sin(angle) * gap;
			double ty = (da.Y + db.Y) / 2 + Math.Cos(angle) * gap;
			string value = (length * 1000).ToString("F" + Math.Max(0, digits).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			writeText(value, tx, ty, paper(DIMTEXT_SIZE), 1, angle, 1, false, m_layer, m_pen);
		}

		/// <summary>tipに先を置き、toward側に伸びる塗りつぶしの矢印</summary>
		private void writeArrow(PosD tip, PosD toward, int layer, int pen)
		{
			double dx = toward.X - tip.X, dy = toward.Y - tip.Y;
			double len = Math.Sqrt(dx * dx + dy * dy);
			if(len == 0) { return; }
			double ux = dx / len, uy = dy / len;
			double l = paper(ARROW_LEN), w = paper(ARROW_HALFWIDTH);
			double bx = tip.X + ux * l, by = tip.Y + uy * l;
			beginEntity("SOLID", layer, pen);
			point(m_entities, 10, tip.X, tip.Y);
			point(m_entities, 11, bx - uy * w, by + ux * w);
			point(m_entities, 12, bx + uy * w, by - ux * w);
			point(m_entities, 13, bx + uy * w, by - ux * w);
		}

		private void writeLine(double x1, double y1, double x2, double y2, int layer, int pen)
		{
			beginEntity("LINE", layer, pen);
			point(m_entities, 10, x1, y1);
			point(m_entities, 11, x2, y2);
		}

		private void writePolyline(IList<PosD> points, bool closed, int layer, int pen)
		{
			if(points.Count < 2) { return; }
			beginEntity("POLYLINE", layer, pen);
			pair(m_entities, 66, 1);
			point(m_entities, 10, 0, 0);
			pair(m_entities, 70, closed ? 1 : 0);
			foreach(PosD p in points)
			{
				pair(m_entities, 0, "VERTEX");
				pair(m_entities, 8, layerName(layer));
				point(m_entities, 10, p.X, p.Y);
			}
			pair(m_entities, 0, "SEQEND");
			pair(m_entities, 8, layerName(layer));
		}

		/// <summary>
		/// 文字。hAlign 0/1/2 = 左/中/右、top = 基準点が文字の上端（でなければベースライン）
		/// </summary>
		private void writeText(string text, double x, double y, double height, double widthFactor, double angle,
			int hAlign, bool top, int layer, int pen)
		{
			if(string.IsNullOrEmpty(text) || height <= 0) { return; }

			// Group 10 gets the left end of the baseline worked out from an estimated text width, for readers that
			// do not apply the justification in 72/73 and 11.
			double width = estimateWidth(text) * height * widthFactor;
			double ox = -width * hAlign / 2, oy = top ? -height : 0;
			double cos = Math.Cos(angle), sin = Math.Sin(angle);
			double x0 = x + ox * cos - oy * sin, y0 = y + ox * sin + oy * cos;

			beginEntity("TEXT", layer, pen);
			point(m_entities, 10, x0, y0);
			pair(m_entities, 40, height);
			pair(m_entities, 1, escape(text));
			if(angle != 0) { pair(m_entities, 50, angle * 180 / Math.PI); }
			if(widthFactor != 1) { pair(m_entities, 41, widthFactor); }
			pair(m_entities, 7, "STANDARD");
			if(hAlign != 0 || top)
			{
				pair(m_entities, 72, hAlign);
				point(m_entities, 11, x, y);
				pair(m_entities, 73, top ? 3 : 0);
			}
			include(x0 + width * cos - height * sin, y0 + width * sin + height * cos);
		}

		/// <summary>文字列の幅を文字高さ単位で見積もる（全角1、半角0.6、半角カナ0.5）</summary>
		private static double estimateWidth(string text)
		{
			double w = 0;
			foreach(char c in text)
			{
				if(c < 0x80) { w += 0.6; }
				else if(c >= 0xFF61 && c <= 0xFF9F) { w += 0.5; }
				else { w += 1.0; }
			}
			return w;
		}

		/// <summary>ASCII以外の文字は \U+XXXX にする</summary>
		private static string escape(string text)
		{
			var sb = new StringBuilder();
			foreach(char c in text)
			{
				if(c < 0x20) { sb.Append(' '); }
				else if(c < 0x7F) { sb.Append(c); }
				else { sb.Append("\\U+").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture)); }
			}
			return sb.ToString();
		}

		private void beginEntity(string type, int layer, int pen)
		{
			m_usedLayers.Add(layer);
			pair(m_entities, 0, type);
			pair(m_entities, 8, layerName(layer));
			if(pen >= 0 && pen < m_pens.Count)
			{
				pair(m_entities, 6, m_pens[pen].Name);
				pair(m_entities, 62, m_pens[pen].Color);
			}
		}

		private static void writeLineType(StringBuilder sb, string name, string description, double[] dashes)
		{
			double total = 0;
			foreach(double d in dashes) { total += Math.Abs(d); }
			pair(sb, 0, "LTYPE");
			pair(sb, 2, name);
			pair(sb, 70, 0);
			pair(sb, 3, description);
			pair(sb, 72, 65);
			pair(sb, 73, dashes.Length);
			pair(sb, 40, total);
			foreach(double d in dashes) { pair(sb, 49, d); }
		}

		private static void writeLayer(StringBuilder sb, string name)
		{
			pair(sb, 0, "LAYER");
			pair(sb, 2, name);
			pair(sb, 70, 0);
			pair(sb, 62, 7);
			pair(sb, 6, "CONTINUOUS");
		}

		/// <summary>色をAutoCAD色番号（1赤 2黄 3緑 4水色 5青 6紫 7白/黒）の近いものにする</summary>
		private static int toAci(Color color)
		{
			int[,] rgb = { { 255, 0, 0 }, { 255, 255, 0 }, { 0, 255, 0 }, { 0, 255, 255 }, { 0, 0, 255 }, { 255, 0, 255 } };
			int best = 7, bestDist = int.MaxValue;
			// Black, white and greys are 7, which a reader shows black on white paper and white on a dark screen.
			if(Math.Max(color.R, Math.Max(color.G, color.B)) - Math.Min(color.R, Math.Min(color.G, color.B)) < 64) { return 7; }
			for(int i = 0; i < 6; i++)
			{
				int dr = color.R - rgb[i, 0], dg = color.G - rgb[i, 1], db = color.B - rgb[i, 2];
				int dist = dr * dr + dg * dg + db * db;
				if(dist < bestDist)
				{
					bestDist = dist;
					best = i + 1;
				}
			}
			return best;
		}

		private void point(StringBuilder sb, int code, double x, double y)
		{
			include(x, y);
			coords(sb, code, x, y, true);
		}

		private static void coords(StringBuilder sb, int code, double x, double y, bool withZ)
		{
			pair(sb, code, x);
			pair(sb, code + 10, y);
			if(withZ) { pair(sb, code + 20, 0.0); }
		}

		private void include(double x, double y)
		{
			m_minX = Math.Min(m_minX, x);
			m_minY = Math.Min(m_minY, y);
			m_maxX = Math.Max(m_maxX, x);
			m_maxY = Math.Max(m_maxY, y);
		}

		private static void pair(StringBuilder sb, int code, string value)
		{
			sb.Append(code.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append("\r\n").Append(value).Append("\r\n");
		}

		private static void pair(StringBuilder sb, int code, int value)
		{
			pair(sb, code, value.ToString(CultureInfo.InvariantCulture));
		}

		private static void pair(StringBuilder sb, int code, double value)
		{
			pair(sb, code, value.ToString("0.0#####", CultureInfo.InvariantCulture));
		}
	}
}
