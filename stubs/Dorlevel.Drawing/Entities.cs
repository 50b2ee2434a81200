// Stand-in for the maker's drawing library Dorlevel.Drawing.Entities: lines, polygons, texts, ellipses, dimension
// lines and angle measures, drawn with GDI+. Points are in the units of the view that holds the entity (model units
// in a partial view); pens, brushes and fonts are read from their SharedObject at draw time.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing.Entities
{
	public class EnLine : IEntity
	{
		public EnLine(Vector p1, Vector p2, SharedObject<Pen> pen)
		{
			P1 = p1;
			P2 = p2;
			Pen = pen;
		}

		public Vector P1 { get; set; }
		public Vector P2 { get; set; }
		public SharedObject<Pen> Pen { get; set; }

		public void Draw(RenderContext context)
		{
			DrawingHelper.DrawLine(context.Graphics, Pen, context.ToScreen(P1), context.ToScreen(P2));
		}
	}

	/// <summary>The outline is drawn as given: callers repeat the first point to close it.</summary>
	public class EnPolygon : IEntity
	{
		public EnPolygon(IEnumerable<Vector> points, SharedObject<Pen> pen, SharedObject<Brush> brush)
		{
			Points = points.ToList();
			Pen = pen;
			Brush = brush;
		}

		public List<Vector> Points { get; }
		public SharedObject<Pen> Pen { get; set; }
		public SharedObject<Brush> Brush { get; set; }

		public void Draw(RenderContext context)
		{
			if (Points.Count < 2)
			{
				return;
			}
			var points = Points.Select(context.ToScreen).ToArray();
			if (Brush != null && Brush.Value != null && points.Length > 2)
			{
				context.Graphics.FillPolygon(Brush.Value, points);
			}
			if (Pen != null && Pen.Value != null)
			{
				context.Graphics.DrawLines(Pen.Value, points);
			}
		}
	}

	/// <summary>A text whose height is given in paper units, so it scales with the zoom.</summary>
	public class EnText : IEntity
	{
		public EnText(string text, Vector location, double size, SharedObject<Font> font, SharedObject<Brush> brush)
		{
			Text = text;
			Location = location;
			Size = size;
			Font = font;
			Brush = brush;
		}

		public string Text { get; set; }
		public Vector Location { get; set; }
		public double Size { get; set; }
		public SharedObject<Font> Font { get; set; }
		public SharedObject<Brush> Brush { get; set; }
		public StringAlignment Alignment { get; set; } = StringAlignment.Near;
		public StringAlignment LineAlignment { get; set; } = StringAlignment.Near;

		/// <summary>Counter-clockwise, in degrees.</summary>
		public double Angle { get; set; }

		public void Draw(RenderContext context)
		{
			double pixels = Size * context.PixelsPerPaperUnit;
			if (Font == null || Font.Value == null || pixels < 1d || pixels > 2000d)
			{
				return;
			}
			using (var font = new System.Drawing.Font(Font.Value.FontFamily, (float)pixels, Font.Value.Style, GraphicsUnit.Pixel))
			{
				DrawingHelper.DrawText(context.Graphics, Text, font, Brush, context.ToScreen(Location), (float)Angle * context.ScreenYSign, Alignment, LineAlignment);
			}
		}
	}

	/// <summary>A text drawn with its font as it is, the same size on screen at any zoom.</summary>
	public class EnFixedFontSizeText : IEntity
	{
		public EnFixedFontSizeText(string text, Vector location, SharedObject<Font> font, SharedObject<Brush> brush)
		{
			Text = text;
			Location = location;
			Font = font;
			Brush = brush;
		}

		public string Text { get; set; }
		public Vector Location { get; set; }
		public SharedObject<Font> Font { get; set; }
		public SharedObject<Brush> Brush { get; set; }
		public StringAlignment Alignment { get; set; } = StringAlignment.Near;
		public StringAlignment LineAlignment { get; set; } = StringAlignment.Near;

		public void Draw(RenderContext context)
		{
			if (Font == null || Font.Value == null)
			{
				return;
			}
			DrawingHelper.DrawText(context.Graphics, Text, Font.Value, Brush, context.ToScreen(Location), 0f, Alignment, LineAlignment);
		}
	}

	public class EnEllipse : IEntity
	{
		/// <param name="size">Width and height in model units.</param>
		/// <param name="rotation">Counter-clockwise, in radians.</param>
		public EnEllipse(Vector center, SizeD size, double rotation, SharedObject<Pen> pen, SharedObject<Brush> brush)
		{
			Center = center;
			Size = size;
			Rotation = rotation;
			Pen = pen;
			Brush = brush;
		}

		public Vector Center { get; set; }
		public SizeD Size { get; set; }
		public double Rotation { get; set; }
		public SharedObject<Pen> Pen { get; set; }
		public SharedObject<Brush> Brush { get; set; }

		public void Draw(RenderContext context)
		{
			var g = context.Graphics;
			var c = context.ToScreen(Center);
			float w = (float)(Size.Width * context.PixelsPerModelUnitX);
			float h = (float)(Size.Height * context.PixelsPerModelUnitY);
			var state = g.Save();
			g.TranslateTransform(c.X, c.Y);
			g.RotateTransform((float)(Rotation * 180d / Math.PI) * context.ScreenYSign);
			var rect = new RectangleF(-w / 2f, -h / 2f, w, h);
			if (Brush != null && Brush.Value != null)
			{
				g.FillEllipse(Brush.Value, rect);
			}
			if (Pen != null && Pen.Value != null)
			{
				g.DrawEllipse(Pen.Value, rect);
			}
			g.Restore(state);
		}
	}

	/// <summary>Common part of the vertical and horizontal dimension lines.</summary>
	public abstract class EnDimensionLine : IEntity
	{
		protected EnDimensionLine(Vector p1, Vector p2, double position, string text, SharedObject<Font> font, SharedObject<Brush> textBrush, SharedObject<Pen> arrowPen, SharedObject<Pen> linePen)
		{
			P1 = p1;
			P2 = p2;
			Position = position;
			Text = text;
			Font = font;
			TextBrush = textBrush;
			ArrowPen = arrowPen;
			LinePen = linePen;
		}

		public Vector P1 { get; set; }
		public Vector P2 { get; set; }

		/// <summary>The model coordinate of the dimension line (X of a vertical one, Y of a horizontal one).</summary>
		public double Position { get; set; }

		public string Text { get; set; }
		public SharedObject<Font> Font { get; set; }
		public SharedObject<Brush> TextBrush { get; set; }

		/// <summary>Pen of the dimension line itself (its caps give the arrowheads).</summary>
		public SharedObject<Pen> ArrowPen { get; set; }

		/// <summary>Pen of the extension lines.</summary>
		public SharedObject<Pen> LinePen { get; set; }

		/// <summary>Gap between a measured point and its extension line, in paper units.</summary>
		public double DistanceOfAssistLine { get; set; }

		/// <summary>How far an extension line runs past the dimension line, in paper units.</summary>
		public double ExtensionLength { get; set; }

		/// <summary>Pixels between the line and its text; a negative value puts the text on the other side.</summary>
		public double DistanceOfTextOnScreen { get; set; } = 2d;

		/// <summary>Near: text above a horizontal line (left of a vertical one); Far: the other side; Center: on it.</summary>
		public StringAlignment TextLineAlignment { get; set; } = StringAlignment.Near;

		/// <summary>Shrinks the text to the length of the line when it is longer.</summary>
		public bool AutoFontSize { get; set; } = true;

		protected abstract bool IsVertical { get; }

		public void Draw(RenderContext context)
		{
			var g = context.Graphics;
			var a = IsVertical ? new Vector(Position, P1.Y) : new Vector(P1.X, Position);
			var b = IsVertical ? new Vector(Position, P2.Y) : new Vector(P2.X, Position);
			var sa = context.ToScreen(a);
			var sb = context.ToScreen(b);
			double gap = DistanceOfAssistLine * context.PixelsPerPaperUnit;
			double extension = ExtensionLength * context.PixelsPerPaperUnit;
			drawExtensionLine(g, context.ToScreen(P1), sa, gap, extension);
			drawExtensionLine(g, context.ToScreen(P2), sb, gap, extension);
			DrawingHelper.DrawLine(g, ArrowPen, sa, sb);

			if (string.IsNullOrEmpty(Text) || Font == null || Font.Value == null)
			{
				return;
			}
			var middle = new PointF((sa.X + sb.X) / 2f, (sa.Y + sb.Y) / 2f);
			// The text's "up" on the screen: up for a horizontal line, left for a vertical one.
			var normal = IsVertical ? new PointF(-1f, 0f) : new PointF(0f, -1f);
			float rotation = IsVertical ? -90f : 0f;
			float distance = (float)DistanceOfTextOnScreen;
			StringAlignment lineAlignment;
			PointF anchor;
			switch (TextLineAlignment)
			{
				case StringAlignment.Far:
					anchor = new PointF(middle.X - normal.X * distance, middle.Y - normal.Y * distance);
					lineAlignment = StringAlignment.Near;
					break;
				case StringAlignment.Center:
					anchor = middle;
					lineAlignment = StringAlignment.Center;
					break;
				default:
					anchor = new PointF(middle.X + normal.X * distance, middle.Y + normal.Y * distance);
					lineAlignment = StringAlignment.Far;
					break;
			}
			var font = Font.Value;
			Font shrunk = null;
			if (AutoFontSize)
			{
				float length = (float)Math.Sqrt((sa.X - sb.X) * (sa.X - sb.X) + (sa.Y - sb.Y) * (sa.Y - sb.Y));
				var textSize = g.MeasureString(Text, font);
				if (textSize.Width > length && length > 1f)
				{
					float size = Math.Max(font.Size * length / textSize.Width, 4f);
					shrunk = new Font(font.FontFamily, size, font.Style, font.Unit);
					font = shrunk;
				}
			}
			DrawingHelper.DrawText(g, Text, font, TextBrush, anchor, rotation, StringAlignment.Center, lineAlignment);
			shrunk?.Dispose();
		}

		private void drawExtensionLine(Graphics g, PointF from, PointF to, double gap, double extension)
		{
			double dx = to.X - from.X, dy = to.Y - from.Y;
			double length = Math.Sqrt(dx * dx + dy * dy);
			if (length <= gap || length < 1e-6)
			{
				return;
			}
			double ux = dx / length, uy = dy / length;
			var start = new PointF((float)(from.X + ux * gap), (float)(from.Y + uy * gap));
			var end = new PointF((float)(to.X + ux * extension), (float)(to.Y + uy * extension));
			DrawingHelper.DrawLine(g, LinePen, start, end);
		}
	}

	/// <summary>Measures the height between P1 and P2 on a vertical line at the model X given.</summary>
	public class EnVerticalDimensionLine : EnDimensionLine
	{
		public EnVerticalDimensionLine(Vector p1, Vector p2, double x, string text, SharedObject<Font> font, SharedObject<Brush> textBrush, SharedObject<Pen> arrowPen, SharedObject<Pen> linePen)
			: base(p1, p2, x, text, font, textBrush, arrowPen, linePen)
		{
		}

		protected override bool IsVertical => true;
	}

	/// <summary>Measures the width between P1 and P2 on a horizontal line at the model Y given.</summary>
	public class EnHorizontalDimensionLine : EnDimensionLine
	{
		public EnHorizontalDimensionLine(Vector p1, Vector p2, double y, string text, SharedObject<Font> font, SharedObject<Brush> textBrush, SharedObject<Pen> arrowPen, SharedObject<Pen> linePen)
			: base(p1, p2, y, text, font, textBrush, arrowPen, linePen)
		{
		}

		protected override bool IsVertical => false;
	}

	/// <summary>An arc of Radius pixels about Center, counter-clockwise from the ray through Point1 to the ray through
	/// Point2, with its text.</summary>
	public class EnAngleMeasure : IEntity
	{
		public EnAngleMeasure(Vector center, Vector point1, Vector point2, double radius, string text, int fontSize, SharedObject<Font> font, SharedObject<Pen> pen, SharedObject<Brush> brush)
		{
			Center = center;
			Point1 = point1;
			Point2 = point2;
			Radius = radius;
			Text = text;
			FontSize = fontSize;
			Font = font;
			Pen = pen;
			Brush = brush;
		}

		public Vector Center { get; set; }
		public Vector Point1 { get; set; }
		public Vector Point2 { get; set; }
		public double Radius { get; set; }
		public string Text { get; set; }
		public int FontSize { get; set; }
		public SharedObject<Font> Font { get; set; }
		public SharedObject<Pen> Pen { get; set; }
		public SharedObject<Brush> Brush { get; set; }

		/// <summary>Where the text sits along the arc: 0 at the first ray, 1 at the second.</summary>
		public double TextPosition { get; set; } = 0.5d;

		public StringAlignment TextAlignment { get; set; } = StringAlignment.Near;
		public StringAlignment TextLineAlignment { get; set; } = StringAlignment.Near;

		/// <summary>Turn of the text from the radial direction at its position.</summary>
		public Angle TextRotationAngle { get; set; }

		/// <summary>Pixels between the arc and the text.</summary>
		public double DistanceOfText { get; set; }

		public void Draw(RenderContext context)
		{
			var g = context.Graphics;
			var c = context.ToScreen(Center);
			var s1 = context.ToScreen(Point1);
			var s2 = context.ToScreen(Point2);
			// Screen angles, measured counter-clockwise as seen (y up), in degrees.
			double a1 = Math.Atan2(c.Y - s1.Y, s1.X - c.X) * 180d / Math.PI;
			double a2 = Math.Atan2(c.Y - s2.Y, s2.X - c.X) * 180d / Math.PI;
			double sweep = a2 - a1;
			while (sweep < 0d) sweep += 360d;
			while (sweep >= 360d) sweep -= 360d;
			float r = (float)Radius;
			if (Pen != null && Pen.Value != null && sweep > 1e-6 && r > 0f)
			{
				// GDI+ measures arcs clockwise from +x on the screen.
				g.DrawArc(Pen.Value, c.X - r, c.Y - r, 2f * r, 2f * r, (float)-a1, (float)-sweep);
			}
			if (string.IsNullOrEmpty(Text) || Font == null || Font.Value == null)
			{
				return;
			}
			double textAngle = a1 + sweep * TextPosition;
			double rad = textAngle * Math.PI / 180d;
			double distance = Radius + DistanceOfText;
			var anchor = new PointF((float)(c.X + Math.Cos(rad) * distance), (float)(c.Y - Math.Sin(rad) * distance));
			using (var font = new Font(Font.Value.FontFamily, Math.Max(FontSize, 1), Font.Value.Style, GraphicsUnit.Pixel))
			{
				DrawingHelper.DrawText(g, Text, font, Brush, anchor, -(float)(textAngle + TextRotationAngle.Degrees), TextAlignment, TextLineAlignment);
			}
		}
	}

	internal static class DrawingHelper
	{
		public static void DrawLine(Graphics g, SharedObject<Pen> pen, PointF a, PointF b)
		{
			if (pen == null || pen.Value == null || !isFinite(a) || !isFinite(b))
			{
				return;
			}
			if (Math.Abs(a.X - b.X) < 1e-3f && Math.Abs(a.Y - b.Y) < 1e-3f)
			{
				return;
			}
			g.DrawLine(pen.Value, a, b);
		}

		/// <summary>Draws text anchored at a screen point, turned by rotation degrees (clockwise on the screen).</summary>
		public static void DrawText(Graphics g, string text, Font font, SharedObject<Brush> brush, PointF anchor, float rotation, StringAlignment alignment, StringAlignment lineAlignment)
		{
			if (string.IsNullOrEmpty(text) || brush == null || brush.Value == null || !isFinite(anchor))
			{
				return;
			}
			var state = g.Save();
			g.TranslateTransform(anchor.X, anchor.Y);
			if (rotation != 0f)
			{
				g.RotateTransform(rotation);
			}
			using (var format = new StringFormat(StringFormat.GenericTypographic) { Alignment = alignment, LineAlignment = lineAlignment })
			{
				format.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
				g.DrawString(text, font, brush.Value, PointF.Empty, format);
			}
			g.Restore(state);
		}

		private static bool isFinite(PointF p)
		{
			return !float.IsNaN(p.X) && !float.IsNaN(p.Y) && !float.IsInfinity(p.X) && !float.IsInfinity(p.Y)
				&& Math.Abs(p.X) < 1e7f && Math.Abs(p.Y) < 1e7f;
		}
	}
}
