// Stand-in for the DocX library (namespace Novacode): the formatting enums and the cell border value.
using System.Drawing;

namespace Novacode
{
	public enum Alignment
	{
		left,
		center,
		right,
		both,
	}

	public enum VerticalAlignment
	{
		Top,
		Center,
		Bottom,
	}

	/// <summary>w:tcBorders styles; the name without "Tcbs_" is the w:val.</summary>
	public enum BorderStyle
	{
		Tcbs_none,
		Tcbs_single,
	}

	public enum BorderSize
	{
		one,
		two,
		three,
		four,
		five,
		six,
		seven,
		eight,
		nine,
	}

	public enum TableCellBorderType
	{
		Top,
		Bottom,
		Left,
		Right,
		InsideH,
		InsideV,
		TopLeftToBottomRight,
		TopRightToBottomLeft,
	}

	public class Border
	{
		/// <summary>w:sz (eighths of a point) of each BorderSize.</summary>
		internal static readonly int[] EighthPoints = { 2, 4, 6, 8, 12, 18, 24, 36, 48 };

		public Border(BorderStyle tcbs, BorderSize size, int space, Color color)
		{
			Tcbs = tcbs;
			Size = size;
			Space = space;
			Color = color;
		}

		public BorderStyle Tcbs { get; set; }
		public BorderSize Size { get; set; }
		public int Space { get; set; }
		public Color Color { get; set; }
	}
}
