using System;
using System.Collections.Generic;
using System.Drawing;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Matrix;
using Dorlevel.Drawing.Renderers;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	/// <summary>
	/// 全図の図面です。The wall of the temporary data with its ground, backfill and water levels;
	/// once the temporary result is calculated, the FigureGenerator layers (trial wedges,
	/// water pressure, fluid force, dimensions and earth pressure) over it.
	/// </summary>
	public class AllDrawingDirector : IDrawingDirector
	{
		#region 図面レイヤの表示 (メイン画面のレイヤのチェックボックス)
		public static bool EarthPressureLayerVisible { get; set; } = true;
		public static bool WaterPressureLayerVisible { get; set; } = true;
		public static bool TrialWedgeLayerVisible { get; set; } = true;
		public static bool FluidLayerVisible { get; set; } = true;
		public static bool DimensionLineLayerVisible { get; set; } = true;
		#endregion

		/// <summary>1 m of the model is 10 paper units.</summary>
		private const double PaperUnitsPerMetre = 10d;

		private readonly SharedObject<Rectangle> _drawingPanelClientRectangle;
		private readonly SharedObject<Rectangle> _flowsClientRectangle;
		private readonly SharedObject<Rectangle> _childFormClientRectangle;
		private readonly SharedObject<FutonKagoApplicationData> _applicationData;
		private readonly SharedObject<FutonKagoApplicationResultData> _resultData;
		private readonly Func<IFixedMatrix2D> _getScreenMatrix;
		private IEntityRenderer _renderer;
		private EnPartialView _partialView;
		private RectangleF _figureArea = RectangleF.Empty;
		private double _screenScaleOfFigure;

		/// <param name="getScreenMatrix">The renderer's live screen matrix; the sizes of the marks follow its scale.</param>
		/// <remarks>The flow order and the file data are not needed for the drawing.</remarks>
		public AllDrawingDirector(SharedObject<Rectangle> drawingPanelClientRectangle, SharedObject<Rectangle> flowsClientRectangle, SharedObject<Rectangle> childFormClientRectangle,
			SharedObject<FutonKagoApplicationData> applicationData, SharedObject<FutonKagoApplicationResultData> resultData, SharedObject<ApplicationFileData> applicationFileData,
			Func<Dictionary<InputFlowType, int>> getInputFlowOrder, Func<IFixedMatrix2D> getScreenMatrix)
		{
			_drawingPanelClientRectangle = drawingPanelClientRectangle;
			_flowsClientRectangle = flowsClientRectangle;
			_childFormClientRectangle = childFormClientRectangle;
			_applicationData = applicationData;
			_resultData = resultData;
			_getScreenMatrix = getScreenMatrix;
		}

		public bool CanRender => _renderer != null;

		public IEntityRenderer Renderer
		{
			set { _renderer = value; }
		}

		public void Render(Graphics g)
		{
			_renderer.Render(g);
		}

		public void ClearEntities()
		{
			if (_renderer != null && _partialView != null)
			{
				_renderer.PaperView.Entities.Remove(_partialView);
			}
			_partialView = null;
			_figureArea = RectangleF.Empty;
		}

		public void ReMake(string name, object option)
		{
			ClearEntities();
			var data = _applicationData.Value;
			if (_renderer == null || data == null)
			{
				return;
			}
			_partialView = new EnPartialView { Caption = "全図" };
			_partialView.Matrix.Scale = new Vector(PaperUnitsPerMetre, PaperUnitsPerMetre);
			_renderer.PaperView.Add(_partialView);

			// The wall follows the data at once, calculated or not.
			FutonKagoApplicationData wallData;
			FutonKagoApplicationResultData wall;
			if (!KagoDrawingTools.TryMakeGeometry(data, out wallData, out wall))
			{
				return;
			}
			var tools = new KagoDrawingTools(wallData, wall);
			_figureArea = tools.GetFigureArea();
			tools.AddWallLayers(_partialView);

			_screenScaleOfFigure = _getScreenMatrix().Scale.X;
			var result = _resultData.Value;
			if (result == null || !result.HasCalculated)
			{
				return;
			}
			var generator = new FigureGenerator(_applicationData, _resultData, _screenScaleOfFigure, _partialView.Matrix.Scale.X, false);
			if (data.ConsidersEarthPressure)
			{
				generator.AddTrialWedgeLayer(addLayer("試行くさび", TrialWedgeLayerVisible));
			}
			if (data.ConsidersWaterPressure)
			{
				generator.AddWaterPressureLayer(addLayer("水圧", WaterPressureLayerVisible));
			}
			if (data.ConsidersFruid)
			{
				generator.AddFluidLayer(addLayer("流体力", FluidLayerVisible));
			}
			generator.AddWaterDimensionLayer(addLayer("水寸法", DimensionLineLayerVisible));
			if (data.ConsidersEarthPressure)
			{
				generator.AddEarthPressureDimensionLineLayer(addLayer("土圧", EarthPressureLayerVisible && DimensionLineLayerVisible));
			}
		}

		private IEnLayer addLayer(string caption, bool visible)
		{
			var layer = new EnLayer(caption);
			layer.Visibled.Value = visible;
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

		public void FitView(Rectangle rectangle)
		{
			// A view that has been fitted or zoomed before is kept (steps share it); a new one is fitted.
			var matrix = _renderer.ScreenMatrix;
			if (matrix.Scale.X == 1d && matrix.Scale.Y == 1d && matrix.Offset.X == 0d && matrix.Offset.Y == 0d)
			{
				FitView2(rectangle);
				return;
			}
			remakeForScale();
		}

		public void FitView2(Rectangle rectangle)
		{
			if (_partialView == null || _figureArea.IsEmpty)
			{
				return;
			}
			DrawingRectangles.FitModelArea(_renderer, _partialView, _figureArea, rectangle);
			remakeForScale();
		}

		/// <summary>The marks are sized in pixels, so they are made again when the scale has changed.</summary>
		private void remakeForScale()
		{
			if (_partialView != null && Math.Abs(_renderer.ScreenMatrix.Scale.X - _screenScaleOfFigure) > 1E-09 * Math.Abs(_screenScaleOfFigure))
			{
				ReMake("", null);
			}
		}

		public Rectangle GetDrawingScreenRectangle()
		{
			return DrawingRectangles.GetFreeRectangle(_drawingPanelClientRectangle.Value, _flowsClientRectangle.Value, _childFormClientRectangle.Value);
		}
	}
}
