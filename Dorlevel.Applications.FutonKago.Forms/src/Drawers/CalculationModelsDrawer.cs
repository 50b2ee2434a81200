/*
 * Draws the model figure of the wall for a report, sized to a fixed 330×191 image. AddEntities
 * builds a partial view at 10 paper units per metre with the wall layers and, once the result is
 * calculated, adds the trial wedge, water pressure and fluid layers that the data's conditions
 * switch on. FitView needs AddEntities to have made the view first. It scales the figure into the
 * image rectangle and rebuilds the marks when the scale has moved.
 */
using System;
using System.Drawing;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Renderers;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	/// <summary>
	/// 検討モデル図です。The wall of the (prototype) data with its ground, backfill and water, and the
	/// report layers its conditions switch on: the soil mass, the water pressure and the fluid force.
	/// It is drawn into OutputImage, the size of the model picture of CalculationModelForm.
	/// </summary>
	public class CalculationModelsDrawer : IReportDrawingDirector
	{
		private const double PaperUnitsPerMetre = 10d;
		private const int Margin = 8;
		private static readonly Size ImageSize = new Size(330, 191);

		private readonly SharedObject<FutonKagoApplicationData> _applicationData;
		private readonly SharedObject<FutonKagoApplicationResultData> _resultData;
		private readonly EntityRenderer _renderer = new EntityRenderer(null);
		/// <summary>
		/// The same bitmap is handed out by OutputImage on every call.
		/// </summary>
		private readonly Bitmap _outputImage = new Bitmap(ImageSize.Width, ImageSize.Height);
		private EnPartialView _partialView;
		private RectangleF _figureArea = RectangleF.Empty;
		private double _screenScaleOfFigure;

		/// <remarks>The file data is not needed for the figure.</remarks>
		public CalculationModelsDrawer(SharedObject<FutonKagoApplicationData> applicationData, SharedObject<FutonKagoApplicationResultData> resultData, SharedObject<ApplicationFileData> applicationFileData)
		{
			_applicationData = applicationData;
			_resultData = resultData;
			_renderer.BackColor = DrawTools2.Get<Color>("背景色");
		}

		public Image OutputImage => _outputImage;

		public void ClearEntities()
		{
			// Clears every entity of the paper view, not only the partial view, so nothing from an
			// earlier figure remains.
			_renderer.PaperView.Entities.Clear();
			_partialView = null;
			_figureArea = RectangleF.Empty;
		}

		public void AddEntities()
		{
			var data = _applicationData.Value;
			var result = _resultData.Value;
			var tools = new KagoDrawingTools(data, result);
			// Without blocks no view is made, and FitView then does nothing.
			if (data == null || !tools.HasBlocks)
			{
				return;
			}
			_partialView = new EnPartialView { Caption = "検討モデル図" };
			_partialView.Matrix.Scale = new Vector(PaperUnitsPerMetre, PaperUnitsPerMetre);
			_renderer.PaperView.Add(_partialView);
			_figureArea = tools.GetFigureArea();
			tools.AddWallLayers(_partialView);

			// The scale the pixel-sized marks are made at; FitView compares against it.
			_screenScaleOfFigure = _renderer.ScreenMatrix.Scale.X;
			if (!result.HasCalculated)
			{
				return;
			}
			var generator = new FigureGenerator(_applicationData, _resultData, _screenScaleOfFigure, PaperUnitsPerMetre, true);
			if (data.ConsidersEarthPressure)
			{
				generator.AddTrialWedgeLayer(addLayer("試行くさび"));
			}
			if (data.ConsidersWaterPressure)
			{
				generator.AddWaterPressureLayer2(addLayer("水圧"));
			}
			if (data.ConsidersFruid)
			{
				generator.AddFluidLayer2(addLayer("流体力"));
			}
		}

		private IEnLayer addLayer(string caption)
		{
			var layer = new EnLayer(caption);
			_partialView.Add(layer);
			return layer;
		}

		public void UpdateEntities()
		{
			_renderer.MakeShapeOfAllEntities();
			_renderer.UpdateMatrixOnPaperOfAllEntities();
			_renderer.UpdatePaperPointsOfAllEntities();
			_renderer.UpdateMatrixOnPaperOfAllEntities();
		}

		public Rectangle GetDrawingScreenRectangle()
		{
			// With Margin 8 this gives a rectangle at (8, 8) of size 314×175.
			var rectangle = new Rectangle(Point.Empty, ImageSize);
			rectangle.Inflate(-Margin, -Margin);
			return rectangle;
		}

		public void FitView(Rectangle rectangle)
		{
			if (_partialView == null)
			{
				return;
			}
			DrawingRectangles.FitModelArea(_renderer, _partialView, _figureArea, rectangle);
			// The marks are sized in pixels, so they are made again at the fitted scale.
			if (Math.Abs(_renderer.ScreenMatrix.Scale.X - _screenScaleOfFigure) > 1E-09 * Math.Abs(_screenScaleOfFigure))
			{
				// AddEntities records the new scale, so a second FitView at the same scale does
				// not rebuild again.
				ClearEntities();
				AddEntities();
			}
		}

		public void Render(Graphics g)
		{
			_renderer.Render(g);
		}
	}
}
