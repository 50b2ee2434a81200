using System;
using System.Drawing;
using System.Linq;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Renderers;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	/// <summary>
	/// メイン画面の図面を作るクラスの共通部分です。ChildFormManager calls, for the step shown:
	/// Renderer, GetDrawingScreenRectangle, ReMake, UpdateEntities, FitView (or FitView2), and
	/// ClearEntities before another step takes the renderer.
	/// </summary>
	public interface IDrawingDirector
	{
		bool CanRender { get; }
		IEntityRenderer Renderer { set; }
		void Render(Graphics g);
		void ClearEntities();
		void ReMake(string name, object option);
		void UpdateEntities();

		/// <summary>Fits the drawing into the rectangle unless the view has been fitted (or zoomed) before.</summary>
		void FitView(Rectangle rectangle);

		/// <summary>Fits the drawing into the rectangle.</summary>
		void FitView2(Rectangle rectangle);

		Rectangle GetDrawingScreenRectangle();
	}

	/// <summary>帳票・モデル図の図面を画像に作るクラスの共通部分です。</summary>
	public interface IReportDrawingDirector
	{
		void ClearEntities();
		void AddEntities();
		void UpdateEntities();
		Rectangle GetDrawingScreenRectangle();
		void FitView(Rectangle rectangle);
		Image OutputImage { get; }
		void Render(Graphics g);
	}

	internal static class DrawingRectangles
	{
		private const int Margin = 20;

		/// <summary>
		/// The largest part of the panel that the flow buttons and the open child form leave free, less a
		/// margin.
		/// </summary>
		public static Rectangle GetFreeRectangle(Rectangle panel, params Rectangle[] covered)
		{
			var free = panel;
			foreach (var cover in covered.Where(r => r.Width > 0 && r.Height > 0 && r.IntersectsWith(panel)))
			{
				if (!cover.IntersectsWith(free))
				{
					continue;
				}
				var candidates = new[]
				{
					Rectangle.FromLTRB(free.Left, free.Top, Math.Min(cover.Left, free.Right), free.Bottom),
					Rectangle.FromLTRB(Math.Max(cover.Right, free.Left), free.Top, free.Right, free.Bottom),
					Rectangle.FromLTRB(free.Left, free.Top, free.Right, Math.Min(cover.Top, free.Bottom)),
					Rectangle.FromLTRB(free.Left, Math.Max(cover.Bottom, free.Top), free.Right, free.Bottom)
				};
				free = candidates.OrderByDescending(r => Math.Max(r.Width, 0) * Math.Max(r.Height, 0)).First();
			}
			if (free.Width > 4 * Margin && free.Height > 4 * Margin)
			{
				free.Inflate(-Margin, -Margin);
			}
			return free;
		}

		/// <summary>Fits an area of the view's model (y up) into the screen rectangle.</summary>
		public static void FitModelArea(IEntityRenderer renderer, IEnPartialView view, RectangleF area, Rectangle rectangle)
		{
			var p1 = view.MatrixForPaper.TransformPoint<Vector>(area.Left, area.Top);
			var p2 = view.MatrixForPaper.TransformPoint<Vector>(area.Right, area.Bottom);
			var paper = RectangleF.FromLTRB((float)Math.Min(p1.X, p2.X), (float)Math.Min(p1.Y, p2.Y), (float)Math.Max(p1.X, p2.X), (float)Math.Max(p1.Y, p2.Y));
			renderer.ZoomToFit(paper, rectangle);
		}
	}
}
