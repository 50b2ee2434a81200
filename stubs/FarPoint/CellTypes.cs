// Stand-in for the spread grid's cell types (FarPoint.Win.Spread.CellType, and the input text box cell type of
// GrapeCity.Win.Spread.InputMan.CellType): each draws a cell's value; none of them edits.
using FarPoint.Win;
using FarPoint.Win.Spread.CellType;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread.CellType
{
	public abstract class BaseCellType
	{
		/// <summary>Used for a cell that has no cell type: its value as one line of text.</summary>
		internal static readonly BaseCellType General = new TextCellType();

		internal abstract void Paint(Graphics g, Rectangle r, object value, Font font, StringAlignment horizontal, StringAlignment vertical);

		internal static void PaintText(Graphics g, Rectangle r, object value, Font font, StringAlignment horizontal, StringAlignment vertical, bool multiline)
		{
			if (value == null)
			{
				return;
			}
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = horizontal;
				format.LineAlignment = vertical;
				format.Trimming = StringTrimming.Character;
				if (!multiline)
				{
					format.FormatFlags |= StringFormatFlags.NoWrap;
				}
				g.DrawString(value.ToString(), font, SystemBrushes.WindowText, r, format);
			}
		}
	}

	public class TextCellType : BaseCellType
	{
		/// <summary>Wraps the text to the cell's width and keeps its line breaks.</summary>
		public bool Multiline { get; set; }

		internal override void Paint(Graphics g, Rectangle r, object value, Font font, StringAlignment horizontal, StringAlignment vertical)
		{
			PaintText(g, r, value, font, horizontal, vertical, Multiline);
		}
	}

	/// <summary>Draws an Image value at its own size (RenderStyle.Normal), placed by the cell's alignment.</summary>
	public class ImageCellType : BaseCellType
	{
		public RenderStyle Style { get; set; }
		public Color TransparencyColor { get; set; } = Color.Empty;
		public int TransparencyTolerance { get; set; }

		internal override void Paint(Graphics g, Rectangle r, object value, Font font, StringAlignment horizontal, StringAlignment vertical)
		{
			Picture.Draw(g, value as Image, r, horizontal, vertical, TransparencyColor, TransparencyTolerance);
		}
	}
}

namespace GrapeCity.Win.Spread.InputMan.CellType
{
	public class ShortcutDictionaryEntry
	{
		public ShortcutDictionaryEntry(Keys keys, string action)
		{
			Keys = keys;
			Action = action;
		}

		public Keys Keys { get; }
		public string Action { get; }
	}

	/// <summary>A text cell with an optional background picture; its editor settings are kept but there is no editor.</summary>
	public class GcTextBoxCellType : BaseCellType
	{
		public Picture BackgroundImage { get; set; }
		public bool Multiline { get; set; }
		public bool ClearCollection { get; set; }
		public List<ShortcutDictionaryEntry> ShortcutKeys { get; } = new List<ShortcutDictionaryEntry>();

		internal override void Paint(Graphics g, Rectangle r, object value, Font font, StringAlignment horizontal, StringAlignment vertical)
		{
			BackgroundImage?.Paint(g, r);
			PaintText(g, r, value, font, horizontal, vertical, Multiline);
		}
	}
}
