// Stand-in for the maker's drawing library Dorlevel.Drawing.Renderers: a plain GDI+ renderer. It draws its paper
// view through ScreenMatrix (paper to screen pixels, y up on the paper) onto any Graphics, raises OnDrawBillboard
// after the entities, zooms about the cursor on the mouse wheel of its control and fits a paper area to a rectangle.
using System;
using System.Drawing;
using System.Windows.Forms;
using Dorlevel.Drawing.Matrix;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing.Renderers
{
	/// <summary>Draws over the entities in screen pixels.</summary>
	public delegate void DrawBillboardEventHandler(Graphics g);

	public interface IEntityRenderer
	{
		Color BackColor { get; set; }
		double MaxScale { get; set; }
		event DrawBillboardEventHandler OnDrawBillboard;
		IEnPaperView PaperView { get; }
		IFixedMatrix2D ScreenMatrix { get; set; }
		void MakeShapeOfAllEntities();
		void UpdateMatrixOnPaperOfAllEntities();
		void UpdatePaperPointsOfAllEntities();
		void DrawEntities();
		void Render(Graphics g);
		void ZoomToFit(RectangleF paperArea, Rectangle screenArea);
	}

	public class EntityRenderer : IEntityRenderer
	{
		private const double MinScale = 1E-06;
		private readonly Control _control;
		private IFixedMatrix2D _screenMatrix = new FixedMatrix2D(true);

		/// <param name="control">The control drawn on (it is invalidated by DrawEntities and zoomed with the
		/// wheel); null for drawing into images only.</param>
		public EntityRenderer(Control control)
		{
			_control = control;
			if (_control != null)
			{
				_control.MouseWheel += control_MouseWheel;
			}
		}

		public Color BackColor { get; set; } = Color.White;

		/// <summary>Upper limit of the screen scale (pixels per paper unit).</summary>
		public double MaxScale { get; set; } = 10000d;

		public event DrawBillboardEventHandler OnDrawBillboard;

		public IEnPaperView PaperView { get; } = new EnPaperView();

		public IFixedMatrix2D ScreenMatrix
		{
			get { return _screenMatrix; }
			set { _screenMatrix = value ?? new FixedMatrix2D(true); }
		}

		// Entities are mapped while they are drawn, so there are no shapes or paper points to prepare.
		public void MakeShapeOfAllEntities()
		{
		}

		public void UpdateMatrixOnPaperOfAllEntities()
		{
		}

		public void UpdatePaperPointsOfAllEntities()
		{
		}

		/// <summary>Asks the control to repaint; its Paint handler calls Render.</summary>
		public void DrawEntities()
		{
			_control?.Invalidate();
		}

		public void Render(Graphics g)
		{
			g.Clear(BackColor);
			PaperView.Draw(new RenderContext(g, _screenMatrix));
			OnDrawBillboard?.Invoke(g);
		}

		/// <summary>Scales and moves ScreenMatrix so that paperArea (paper units, y up) fills screenArea, centred.</summary>
		public void ZoomToFit(RectangleF paperArea, Rectangle screenArea)
		{
			if (!(paperArea.Width > 0f) || !(paperArea.Height > 0f) || screenArea.Width <= 0 || screenArea.Height <= 0)
			{
				return;
			}
			double scale = Math.Min(screenArea.Width / (double)paperArea.Width, screenArea.Height / (double)paperArea.Height);
			scale = Math.Max(Math.Min(scale, MaxScale), MinScale);
			_screenMatrix.Scale = new Vector(scale, scale);
			var paperCenter = new Vector(paperArea.X + paperArea.Width / 2d, paperArea.Y + paperArea.Height / 2d);
			moveTo(paperCenter, new PointF(screenArea.X + screenArea.Width / 2f, screenArea.Y + screenArea.Height / 2f));
		}

		/// <summary>Multiplies the scale by factor (within MaxScale), keeping the paper point under screenPoint.</summary>
		private void zoom(double factor, PointF screenPoint)
		{
			var s = _screenMatrix.Scale;
			double scale = Math.Max(Math.Min(Math.Abs(s.X) * factor, MaxScale), MinScale);
			var paper = toPaper(screenPoint);
			_screenMatrix.Scale = new Vector(scale * Math.Sign(s.X == 0d ? 1d : s.X), scale * Math.Sign(s.Y == 0d ? 1d : s.Y));
			moveTo(paper, screenPoint);
		}

		private Vector toPaper(PointF screenPoint)
		{
			var m = _screenMatrix;
			double y = m.InvertsY ? (m.Offset.Y - screenPoint.Y) / m.Scale.Y : (screenPoint.Y - m.Offset.Y) / m.Scale.Y;
			return new Vector((screenPoint.X - m.Offset.X) / m.Scale.X, y);
		}

		/// <summary>Sets the offset so that the paper point lands on the screen point.</summary>
		private void moveTo(Vector paper, PointF screenPoint)
		{
			var m = _screenMatrix;
			double oy = m.InvertsY ? screenPoint.Y + paper.Y * m.Scale.Y : screenPoint.Y - paper.Y * m.Scale.Y;
			m.Offset = new Vector(screenPoint.X - paper.X * m.Scale.X, oy);
		}

		private void control_MouseWheel(object sender, MouseEventArgs e)
		{
			zoom(e.Delta > 0 ? 1.2d : 1d / 1.2d, new PointF(e.X, e.Y));
			_control.Invalidate();
		}
	}
}
