/*
 * Draws the start screen. Render lets the renderer paint first, then writes a centred hint into
 * the part of the drawing panel that the flow panel and the child form leave free. The three
 * rectangles are shared cells read at each call, so the hint follows the current layout. The other
 * IDrawingDirector members do nothing.
 */
using System.Drawing;
using Dorlevel.Drawing.Renderers;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	/// <summary>
	/// スタート画面の図面です。There is no design yet: the background and a hint, drawn in screen
	/// pixels, so the renderer's view is left as it is for the first drawing of a design.
	/// </summary>
	public class StartingDrawingDirector : IDrawingDirector
	{
		private readonly SharedObject<Rectangle> _drawingPanelClientRectangle;
		private readonly SharedObject<Rectangle> _flowsClientRectangle;
		private readonly SharedObject<Rectangle> _childFormClientRectangle;
		private IEntityRenderer _renderer;

		public StartingDrawingDirector(SharedObject<Rectangle> drawingPanelClientRectangle, SharedObject<Rectangle> flowsClientRectangle, SharedObject<Rectangle> childFormClientRectangle)
		{
			_drawingPanelClientRectangle = drawingPanelClientRectangle;
			_flowsClientRectangle = flowsClientRectangle;
			_childFormClientRectangle = childFormClientRectangle;
		}

		/// <summary>
		/// False until a renderer is assigned. Render uses the renderer without checking for null.
		/// </summary>
		public bool CanRender => _renderer != null;

		public IEntityRenderer Renderer
		{
			set { _renderer = value; }
		}

		/// <summary>
		/// Renderer must be set first. The font, brush and format are created and disposed on every
		/// paint.
		/// </summary>
		public void Render(Graphics g)
		{
			_renderer.Render(g);
			var rectangle = GetDrawingScreenRectangle();
			using (var font = new Font("MS UI Gothic", 16f, FontStyle.Regular, GraphicsUnit.Pixel))
			using (var brush = new SolidBrush(Color.FromArgb(255, 90, 110, 140)))
			using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				g.DrawString("設計施工条件から入力を始めてください。", font, brush, rectangle, format);
			}
		}

		public void ClearEntities()
		{
		}

		public void ReMake(string name, object option)
		{
		}

		public void UpdateEntities()
		{
		}

		public void FitView(Rectangle rectangle)
		{
		}

		public void FitView2(Rectangle rectangle)
		{
		}

		public Rectangle GetDrawingScreenRectangle()
		{
			return DrawingRectangles.GetFreeRectangle(_drawingPanelClientRectangle.Value, _flowsClientRectangle.Value, _childFormClientRectangle.Value);
		}
	}
}
