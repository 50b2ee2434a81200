using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Forms.Drawers
{
	public partial class FigureGenerator
	{
		private readonly SharedObject<FutonKagoApplicationData> _applicationData;
		private readonly SharedObject<FutonKagoApplicationResultData> _resultData;
		private readonly bool _isForReport;

		// Outlines of the water pressure of row 0, shifted to the block and closed.
		private List<Vector> _pwv1Points = new List<Vector>();
		private List<Vector> _pwv2Points = new List<Vector>();
		private List<Vector> _pwh2Points = new List<Vector>();

		// The critical trial wedge: heel of the back, top of the back, the ground, top of the slip line, closed.
		private List<Vector> _earthPressurePoints = new List<Vector>();

		// The back soil (KagoDrawingTools.GetBackSoilUpperPoints) and its closed outline.
		private List<Vector> _backSoilPoints = new List<Vector>();
		private List<Vector> _backSoilUpperPoints = new List<Vector>();

		// Nothing in the project draws the surcharge q above the back soil, so the Bq dimensions are not lifted.
		private bool qVisible = false;
		private bool isBqDimensionTextUpper = false;

		/// <param name="screenScale">Screen pixels per paper unit.</param>
		/// <param name="paperScreen">Paper units per model unit (metre).</param>
		/// <param name="isForReport">Report figures leave out the on-screen force marks.</param>
		public FigureGenerator(SharedObject<FutonKagoApplicationData> applicationData, SharedObject<FutonKagoApplicationResultData> resultData, double screenScale, double paperScreen, bool isForReport)
		{
			_applicationData = applicationData;
			_resultData = resultData;
			ScreenScale = screenScale;
			PaperScreen = paperScreen;
			_isForReport = isForReport;

			var data = applicationData.Value;
			var tools = new KagoDrawingTools(data, resultData.Value);
			if (tools.HasBlocks)
			{
				double far = Math.Max(tools.GetRightSideX(), tools.GetTopOfWallBack().X) + 3d * (data.H0 + data.H1);
				_backSoilUpperPoints = tools.GetBackSoilUpperPoints(far);
				_backSoilPoints = new List<Vector>(_backSoilUpperPoints) { new Vector(_backSoilUpperPoints.Last().X, 0d), _backSoilUpperPoints[0] };
			}
		}

		/// <summary>Screen pixels per paper unit.</summary>
		public double ScreenScale { get; }

		/// <summary>Paper units per model unit; ScreenScale * PaperScreen is pixels per metre.</summary>
		public double PaperScreen { get; }

		#region 配置 (screen pixels)
		public double WaterLeftWidth { get; set; } = 60d;
		public double WaterRightWidth { get; set; } = 40d;
		public double H2DimensionLineMargin { get; set; } = 60d;
		public bool H2DimensionLineOriginBottomRight { get; set; } = false;
		public double H2AssistLineLength { get; set; } = 20d;
		public double FrontFruidLineMarginWidth { get; set; } = 40d;
		public double BackFruidLineMarginWidth { get; set; } = 40d;
		public double FrontFruidLineMarginWidth2 { get; set; } = 40d;
		public double BackFruidLineMarginWidth2 { get; set; } = 40d;
		#endregion

		/// <summary>Front water is considered and the ground in front stands above the base.</summary>
		private bool dfVisible
		{
			get { return _applicationData.Value.ConsidersFrontWater && _applicationData.Value.Df > 1e-05; }
		}

		private void calculatePwPoints()
		{
			var result = _resultData.Value;
			var origin = new KagoDrawingTools(_applicationData.Value, result).GetBottomLeftOfBlock();
			var waterPressure = result.EachRow[0].WaterPressure;
			_pwv1Points = closedRing(waterPressure.FrontVerticalPolygon, origin);
			_pwv2Points = closedRing(waterPressure.BackVerticalPolygon, origin);
			_pwh2Points = closedRing(waterPressure.BackHorizontalPolygon, origin);
		}

		private static List<Vector> closedRing(Polygon polygon, Vector origin)
		{
			var points = new List<Vector>();
			if (polygon == null || polygon.Count == 0)
			{
				return points;
			}
			points.AddRange(polygon.Select(v => v + origin));
			points.Add(points[0]);
			return points;
		}

		/// <summary>[0] bottom left, [1] top left, [2] top of the back, [3] heel of the back.</summary>
		private Vector[] getBlockAreaPoints()
		{
			var tools = new KagoDrawingTools(_applicationData.Value, _resultData.Value);
			return new[] { tools.GetBottomLeftOfBlock(), tools.GetTopLeftOfBlock(), tools.GetTopOfWallBack(), tools.GetTrialWedgePoint() };
		}

		private void getEarthPressurePoints()
		{
			var result = _resultData.Value;
			var heel = new KagoDrawingTools(_applicationData.Value, result).GetTrialWedgePoint();
			var surface = getWedgeSurface();
			var slipEnd = heel + Vector.PolarTo(10d * (surface.Last().X - heel.X + _applicationData.Value.H0 + _applicationData.Value.H1), MathUtils.ToRadians(result.EachRow[0].Doatsu.MaxDoatsu().Omega));

			_earthPressurePoints = new List<Vector> { heel, surface[0] };
			for (int i = 1; i < surface.Count; i++)
			{
				var hit = new Vector();
				if (GeoUtils.GetIntersection(heel, slipEnd, surface[i - 1], surface[i], ref hit))
				{
					_earthPressurePoints.Add(hit);
					break;
				}
				_earthPressurePoints.Add(surface[i]);
			}
			_earthPressurePoints.Add(heel);
		}

		/// <summary>
		/// The ground above the wedges, from the top of the back rightwards. A crest edge in front of the
		/// back (Bt below 0) is replaced by the point of the slope above the back, as the calculator does.
		/// </summary>
		private List<Vector> getWedgeSurface()
		{
			var top = _backSoilUpperPoints[1];
			var crest = _backSoilUpperPoints[2];
			var slopeTop = _backSoilUpperPoints[3];
			var surface = new List<Vector> { top };
			if (crest.X >= top.X)
			{
				surface.Add(crest);
			}
			else if (slopeTop.X > top.X)
			{
				surface.Add(GeoUtils.GetIntersection(crest, slopeTop, top, top + new Vector(0d, 1d)));
			}
			else
			{
				surface.Add(new Vector(top.X, slopeTop.Y));
			}
			if (slopeTop.X > top.X)
			{
				surface.Add(slopeTop);
			}
			surface.Add(_backSoilUpperPoints[4]);
			return surface;
		}
	}
}
