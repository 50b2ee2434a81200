// Stand-in for the spread grid's drawing types (FarPoint.Win): cell borders, a positioned picture and the
// enums the grid's designer code sets.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FarPoint.Win
{
	public enum ComplexBorderSideStyle
	{
		None,
		ThinLine
	}

	public enum RenderStyle
	{
		/// <summary>The image at its own size, placed by the alignment.</summary>
		Normal
	}

	public enum HorizontalAlignment
	{
		Left
	}

	public enum VerticalAlignment
	{
		Top
	}

	public enum VisualStyles
	{
		Off
	}

	public class ComplexBorderSide
	{
		public ComplexBorderSide(ComplexBorderSideStyle style)
		{
			Style = style;
		}

		public ComplexBorderSideStyle Style { get; }
	}

	/// <summary>A border drawn on the edges of a cell; the diagonal is not drawn.</summary>
	public class ComplexBorder
	{
		private readonly ComplexBorderSide _left;
		private readonly ComplexBorderSide _top;
		private readonly ComplexBorderSide _right;
		private readonly ComplexBorderSide _bottom;

		public ComplexBorder(ComplexBorderSide left, ComplexBorderSide top, ComplexBorderSide right, ComplexBorderSide bottom,
			ComplexBorderSide diagonal, bool diagonalUp, bool diagonalDown)
		{
			_left = left;
			_top = top;
			_right = right;
			_bottom = bottom;
		}

		internal void Paint(Graphics g, Rectangle r)
		{
			if (_left?.Style == ComplexBorderSideStyle.ThinLine)
			{
				g.DrawLine(Pens.Black, r.Left, r.Top, r.Left, r.Bottom - 1);
			}
			if (_top?.Style == ComplexBorderSideStyle.ThinLine)
			{
				g.DrawLine(Pens.Black, r.Left, r.Top, r.Right - 1, r.Top);
			}
			if (_right?.Style == ComplexBorderSideStyle.ThinLine)
			{
				g.DrawLine(Pens.Black, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
			}
			if (_bottom?.Style == ComplexBorderSideStyle.ThinLine)
			{
				g.DrawLine(Pens.Black, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			}
		}
	}

	/// <summary>An image drawn in a cell, e.g. behind the text of a text box cell.</summary>
	public class Picture
	{
		private readonly Image _image;
		private readonly Color _transparencyColor;
		private readonly int _transparencyTolerance;

		public Picture(Image image, RenderStyle style, Color transparencyColor, int transparencyTolerance,
			HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
		{
			_image = image;
			_transparencyColor = transparencyColor;
			_transparencyTolerance = transparencyTolerance;
		}

		internal void Paint(Graphics g, Rectangle r)
		{
			Draw(g, _image, r, StringAlignment.Near, StringAlignment.Near, _transparencyColor, _transparencyTolerance);
		}

		/// <summary>
		/// Draws the image at its own size, aligned in r and clipped to it. Pixels within tolerance of the
		/// transparency colour in each of red, green and blue are left out.
		/// </summary>
		internal static void Draw(Graphics g, Image image, Rectangle r, StringAlignment horizontal, StringAlignment vertical,
			Color transparencyColor, int tolerance)
		{
			if (image == null)
			{
				return;
			}
			int x = r.Left + Offset(r.Width - image.Width, horizontal);
			int y = r.Top + Offset(r.Height - image.Height, vertical);
			using (ImageAttributes attributes = new ImageAttributes())
			{
				if (!transparencyColor.IsEmpty)
				{
					attributes.SetColorKey(Shift(transparencyColor, -tolerance), Shift(transparencyColor, tolerance));
				}
				Region clip = g.Clip;
				g.SetClip(r);
				g.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
				g.Clip = clip;
			}
		}

		private static int Offset(int free, StringAlignment alignment)
		{
			return alignment == StringAlignment.Near ? 0 : alignment == StringAlignment.Center ? free / 2 : free;
		}

		private static Color Shift(Color c, int d)
		{
			return Color.FromArgb(Clamp(c.R + d), Clamp(c.G + d), Clamp(c.B + d));
		}

		private static int Clamp(int v)
		{
			return Math.Max(0, Math.Min(255, v));
		}
	}
}
