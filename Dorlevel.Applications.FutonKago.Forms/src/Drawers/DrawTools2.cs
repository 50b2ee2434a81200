/*
 * Keeps one static table, filled once by the static constructor, that maps a Japanese name to a
 * drawing setting: pens, brushes and fonts wrapped in SharedObject cells, plus a few plain values.
 * Drawing code looks settings up by name through GetPen, GetBrush, GetFont or Get<T>, so every
 * entity that holds a cell shares that one object with all other users of the same name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	/// <summary>
	/// 図面の線、塗り、文字の設定を名前で引くクラスです。Distances are in screen pixels; the entities
	/// keep the shared cells, so a style changed here shows at the next draw.
	/// </summary>
	public static class DrawTools2
	{
		private const string FontName = "MS UI Gothic";
		private static readonly Dictionary<string, object> _tools = new Dictionary<string, object>();

		/// <summary>
		/// Every key is added with Dictionary.Add, so a repeated name throws while the class
		/// initialises, and every later use of DrawTools2 then fails as well.
		/// </summary>
		static DrawTools2()
		{
			// Pens
			addPen("寸法線矢印ペン", arrowPen(Color.DimGray, 1f, true, true));
			addPen("寸法線ペン", new Pen(Color.DarkGray, 1f));
			addPen("水圧ポリゴン線", new Pen(Color.RoyalBlue, 1.5f));
			// The water-force marks start at the wall, so their arrowhead is at the start point.
			addPen("水圧矢印", arrowPen(Color.RoyalBlue, 2f, true, false));
			addPen("流体力線", new Pen(Color.Teal, 1f));
			addPen("流体力矢印", arrowPen(Color.Teal, 1f, false, true));
			addPen("試行くさびピッチペン", new Pen(Color.FromArgb(120, Color.Gray), 1f) { DashStyle = DashStyle.Dash });
			addPen("土圧作用位置線ペン", arrowPen(Color.SaddleBrown, 1f, false, true));
			addPen("角度寸法線ペン", new Pen(Color.DimGray, 1f));
			addPen("pvラインペン", arrowPen(Color.Firebrick, 1.5f, true, false));
			addPen("作用位置線ペン", arrowPen(Color.Teal, 1.5f, true, false));
			addPen("地盤ペン", new Pen(Color.SaddleBrown, 2f));
			addPen("背面土ペン", new Pen(Color.Peru, 1f));
			addPen("水位線ペン", new Pen(Color.DodgerBlue, 1.5f));
			addPen("背面水位線ペン", new Pen(Color.DodgerBlue, 1.5f) { DashStyle = DashStyle.Dash });
			addPen("かごペン", new Pen(Color.DarkSlateGray, 1.5f));

			// Brushes
			addBrush("寸法線ブラシ", new SolidBrush(Color.FromArgb(255, 40, 40, 40)));
			addBrush("透明ブラシ", new SolidBrush(Color.Transparent));
			addBrush("pvブラシ", new SolidBrush(Color.Firebrick));
			addBrush("地盤ブラシ", new SolidBrush(Color.FromArgb(255, 205, 180, 140)));
			addBrush("背面土ブラシ", new SolidBrush(Color.FromArgb(255, 235, 215, 175)));
			addBrush("水ブラシ", new SolidBrush(Color.FromArgb(90, Color.LightSkyBlue)));
			addBrush("水位記号ブラシ", new SolidBrush(Color.DodgerBlue));
			addBrush("かごブラシ", new SolidBrush(Color.FromArgb(255, 160, 165, 170)));

			// Fonts (pixel sizes: the same on the screen at any zoom)
			addFont("寸法線フォント", new Font(FontName, 12f, FontStyle.Regular, GraphicsUnit.Pixel));
			addFont("寸法線フォント2", new Font(FontName, 12f, FontStyle.Regular, GraphicsUnit.Pixel));
			addFont("角度寸法線フォント", new Font(FontName, 12f, FontStyle.Regular, GraphicsUnit.Pixel));
			addFont("pvフォント", new Font(FontName, 13f, FontStyle.Bold, GraphicsUnit.Pixel));
			addFont("pvフォント2", new Font(FontName, 9f, FontStyle.Bold, GraphicsUnit.Pixel));
			addFont("水位記号フォント", new Font(FontName, 14f, FontStyle.Regular, GraphicsUnit.Pixel));

			// Values
			_tools.Add("寸法線-補助線離れ", 3d);
			_tools.Add("寸法線-補助線延長", 4d);
			_tools.Add("寸法線-テキスト離れ", 3d);
			_tools.Add("寸法線-下配置テキスト離れ", 3d);
			_tools.Add("角度寸法線フォントサイズ", 11);
			_tools.Add("背景色", Color.White);
		}

		public static SharedObject<Pen> GetPen(string key)
		{
			return Get<SharedObject<Pen>>(key);
		}

		public static SharedObject<Brush> GetBrush(string key)
		{
			return Get<SharedObject<Brush>>(key);
		}

		public static SharedObject<Font> GetFont(string key)
		{
			return Get<SharedObject<Font>>(key);
		}

		/// <summary>
		/// An unknown key throws KeyNotFoundException, and a key of the wrong kind, such as a brush
		/// name passed to GetPen, throws InvalidCastException.
		/// </summary>
		public static T Get<T>(string key)
		{
			return (T)_tools[key];
		}

		private static void addPen(string key, Pen pen)
		{
			_tools.Add(key, new SharedObject<Pen>(pen));
		}

		private static void addBrush(string key, Brush brush)
		{
			_tools.Add(key, new SharedObject<Brush>(brush));
		}

		private static void addFont(string key, Font font)
		{
			_tools.Add(key, new SharedObject<Font>(font));
		}

		/// <summary>
		/// Arrow caps are sized in multiples of the pen width, so dividing by the width keeps the
		/// head close to a fixed pixel size. Width 1 gives 4.5 by 6 widths, which is 4.5 by 6 px.
		/// Width 2 gives 2.75 by 3.5 widths, which is 5.5 by 7 px.
		/// </summary>
		private static Pen arrowPen(Color color, float width, bool startArrow, bool endArrow)
		{
			var pen = new Pen(color, width);
			if (startArrow)
			{
				pen.CustomStartCap = new AdjustableArrowCap(3.5f / width + 1f, 5f / width + 1f);
			}
			if (endArrow)
			{
				pen.CustomEndCap = new AdjustableArrowCap(3.5f / width + 1f, 5f / width + 1f);
			}
			return pen;
		}
	}
}
