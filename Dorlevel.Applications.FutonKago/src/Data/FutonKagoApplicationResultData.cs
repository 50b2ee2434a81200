/*
 * Output of the design calculation. It holds the wall polygons, one quadrilateral per basket, a
 * RowCalculationData per row (0 at the bottom) and the wall-level compressive, bearing and
 * tractive checks. Each row gathers weights, trial-wedge earth pressure, water pressure, fluid
 * force, load totals and its overturning and sliding checks. Nullable doubles mark quantities that
 * were not calculated. Get-only members and the result objects created in initializers are meant
 * to be filled in place rather than replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Geometry;

namespace Dorlevel.Applications.FutonKago.Data
{
	/// <summary>設計計算結果データ</summary>
	[Serializable]
	public class FutonKagoApplicationResultData
	{
		/// <summary>[0] 前面水位より上の擁壁、[1] 水位より下の擁壁 (仮想擁壁・TMY)</summary>
		public List<Polygon> KagoPolygons { get; set; }

		/// <summary>かご1つごとの四角形。下の段から、前から後ろへ。頂点は前下、前上、後上、後下。</summary>
		public List<Polygon> KagoPlacementPolygons { get; set; }

		/// <summary>各段の計算結果 (0 が最下段)</summary>
		public List<RowCalculationData> EachRow { get; set; } = new List<RowCalculationData>();

		/// <summary>
		/// Stays false on a new instance.
		/// </summary>
		public bool HasCalculated { get; set; }

		/// <summary>
		/// Created non-null, so the check fields can be set without a null test.
		/// </summary>
		public CompressiveResult Compressive { get; set; } = new CompressiveResult();

		public BearingResult Bearing { get; set; } = new BearingResult();

		public TractiveResult Tractive { get; set; } = new TractiveResult();
	}

	/// <summary>各段の計算結果</summary>
	[Serializable]
	public class RowCalculationData
	{
		public KagoWeight KagoWeight { get; set; }
		/// <summary>
		/// A List&lt;KagoWeight&gt;, filled by adding entries rather than by assignment.
		/// </summary>
		public SubTotalKagoWeight SubTotalKagoWeight { get; } = new SubTotalKagoWeight();
		/// <summary>仮想背面の天端 (段の前下を原点とする)</summary>
		public Vector TopRetainingWallBackPoints { get; set; }
		/// <summary>仮想背面の下端 (Y は常に 0)</summary>
		public Vector BottomRetainingWallBackPoints { get; set; }
		/// <summary>仮想背面の鉛直からの傾き (°)</summary>
		public double Alpha { get; set; }
		public TotalKusabiDoatsu Doatsu { get; set; }
		public WaterPressureType WaterPressure { get; set; }
		public FluidType Fluid { get; set; }
		public TotalLoadData Total { get; set; }
		public double D { get; set; }
		public double E { get; set; }
		/// <summary>転倒の照査に使う段の幅</summary>
		public double B { get; set; }
		/// <summary>
		/// Get-only, so the check result lives and dies with its row.
		/// </summary>
		public OverturningResult Overturning { get; } = new OverturningResult();
		public SlidingResult Sliding { get; } = new SlidingResult();
	}

	/// <summary>かごと背面土の重量</summary>
	[Serializable]
	public class KagoWeight
	{
		/// <summary>
		/// The fields form parallel groups: InWater for the part below the water level, OnWater for
		/// the part above it, and Bank. Each group carries area, force, arms and moments.
		/// </summary>
		public double InWaterArea { get; set; }
		public double InWaterForce { get; set; }
		public double InWaterArm { get; set; }
		public double InWaterMoment { get; set; }
		public double InWaterHorizontalForce { get; set; }
		public double InWaterYArm { get; set; }
		public double InWaterOverturningMoment { get; set; }
		public double OnWaterArea { get; set; }
		public double OnWaterForce { get; set; }
		public double OnWaterArm { get; set; }
		public double OnWaterMoment { get; set; }
		public double OnWaterHorizontalForce { get; set; }
		public double OnWaterYArm { get; set; }
		public double OnWaterOverturningMoment { get; set; }
		public double BankArea { get; set; }
		public double BankForce { get; set; }
		public double BankVLoadXArm { get; set; }
		public double BankVLoadYArm { get; set; }
		public double VerticalLoadWidth { get; set; }
		public double VerticalLoadForce { get; set; }
		public double BankVLoadResistingMoment { get; set; }
		public double BankVLoadHorizontalForce { get; set; }
		public double BankVLoadOverturningMoment { get; set; }
	}

	/// <summary>段の重量の内訳</summary>
	[Serializable]
	public class SubTotalKagoWeight : List<KagoWeight>
	{
	}

	/// <summary>試行くさびによる土圧</summary>
	[Serializable]
	public class TotalKusabiDoatsu
	{
		/// <summary>
		/// One entry per trial wedge; MaxDoatsu scans this list.
		/// </summary>
		public List<KusabiDoatsu> list { get; set; } = new List<KusabiDoatsu>();
		public double Alpha { get; set; }
		public double XArm { get; set; }
		public double YArm { get; set; }
		public double ThetaE { get; set; }
		public double Z { get; set; }
		public List<KusabiDoatsu> AroundMaxList { get; set; }

		/// <summary>土圧が最大となる試行くさび</summary>
		public KusabiDoatsu MaxDoatsu()
		{
			// Returns null for an empty list. The strict comparison keeps the first of equal
			// maxima: for P values 3, 5, 5 it returns the second entry.
			KusabiDoatsu max = null;
			foreach (var doatsu in list)
			{
				if (max == null || doatsu.P > max.P)
				{
					max = doatsu;
				}
			}
			return max;
		}
	}

	/// <summary>1つの試行くさび</summary>
	[Serializable]
	public class KusabiDoatsu
	{
		public double Omega { get; set; }
		public double W { get; set; }
		public double W2 { get; set; }
		public double Bq { get; set; }
		public double Bq2 { get; set; }
		public double L { get; set; }
		public double P { get; set; }
		public double Ph { get; set; }
		public double Pv { get; set; }
		public double Delta1 { get; set; }
		public double Beta { get; set; }
		public double X { get; set; }
		public double Lambda { get; set; }
		/// <summary>
		/// Polygons come in InWater/OnWater pairs in three numbered sets.
		/// </summary>
		public Polygon InWaterPolygon { get; set; }
		public Polygon OnWaterPolygon { get; set; }
		public Polygon InWaterPolygon2 { get; set; }
		public Polygon OnWaterPolygon2 { get; set; }
		public Polygon InWaterPolygon3 { get; set; }
		public Polygon OnWaterPolygon3 { get; set; }
	}

	/// <summary>水圧 (null は算定しないもの)</summary>
	[Serializable]
	public class WaterPressureType
	{
		/// <summary>
		/// Each side (Front, Back) has a polygon, a force, an arm and a moment, and the Total
		/// fields combine them; null means not calculated.
		/// </summary>
		public Polygon FrontVerticalPolygon { get; set; }
		public Polygon BackVerticalPolygon { get; set; }
		public Polygon FrontHorizontalPolygon { get; set; }
		public Polygon BackHorizontalPolygon { get; set; }
		public double? FrontVerticalForce { get; set; }
		public double? FrontXArm { get; set; }
		public double? FrontResistingMoment { get; set; }
		public double? BackVerticalForce { get; set; }
		public double? BackXArm { get; set; }
		public double? BackResistingMoment { get; set; }
		public double? TotalVerticalForce { get; set; }
		public double? TotalResistingMoment { get; set; }
		public double? FrontHorizontalForce { get; set; }
		public double? FrontYArm { get; set; }
		public double? FrontOverturningMoment { get; set; }
		public double? BackHorizontalForce { get; set; }
		public double? BackYArm { get; set; }
		public double? BackOverturningMoment { get; set; }
		public double? TotalHorizontalForce { get; set; }
		public double? TotalOverturningMoment { get; set; }
	}

	/// <summary>流体力</summary>
	[Serializable]
	public class FluidType
	{
		/// <summary>
		/// Front and back forces with their arms and moments, plus totals; null means not
		/// calculated.
		/// </summary>
		public double? FrontForce { get; set; }
		public double? FrontYArm { get; set; }
		public double? FrontOverturningMoment { get; set; }
		public double? BackForce { get; set; }
		public double? BackYArm { get; set; }
		public double? BackOverturningMoment { get; set; }
		public double? TotalForce { get; set; }
		public double? TotalOverturningMoment { get; set; }
	}

	/// <summary>段に作用する荷重の集計</summary>
	[Serializable]
	public class TotalLoadData
	{
		/// <summary>
		/// Kago, Soil, Water and Fluid groups feed the Total fields. Water and Fluid are nullable
		/// because those loads may not be calculated.
		/// </summary>
		public double KagoVerticalForce { get; set; }
		public double KagoResistingMoment { get; set; }
		public double KagoXArm { get; set; }
		public double KagoHorizontalForce { get; set; }
		public double KagoOverturningMoment { get; set; }
		public double SoilVerticalForce { get; set; }
		public double SoilHorizontalForce { get; set; }
		public double SoilXArm { get; set; }
		public double SoilYArm { get; set; }
		public double SoilResistingMoment { get; set; }
		public double SoilOverturningMoment { get; set; }
		public double? WaterVerticalForce { get; set; }
		public double? WaterResistingMoment { get; set; }
		public double? WaterHorizontalForce { get; set; }
		public double? WaterOverturningMoment { get; set; }
		public double? FluidHorizontalForce { get; set; }
		public double? FluidOverturningMoment { get; set; }
		public double TotalVerticalForce { get; set; }
		public double TotalResistingMoment { get; set; }
		public double TotalHorizontalForce { get; set; }
		public double TotalOverturningMoment { get; set; }
	}

	/// <summary>転倒に対する検討</summary>
	[Serializable]
	public class OverturningResult
	{
		public double DorE { get; set; }
		public double ToleranceDorE { get; set; }
		public double Fs { get; set; }
		public bool SafeDorE { get; set; }
		public bool SafeFs { get; set; }
		public bool Safe { get; set; }
	}

	/// <summary>滑動に対する検討</summary>
	[Serializable]
	public class SlidingResult
	{
		public double My { get; set; }
		public double C { get; set; }
		public double L1 { get; set; }
		public double L2 { get; set; }
		public double MyEp { get; set; }
		public double Fs { get; set; }
		public bool Safe { get; set; }
	}

	/// <summary>圧縮応力に対する検討</summary>
	[Serializable]
	public class CompressiveResult
	{
		public double Pm { get; set; }
		public double Fs { get; set; }
		public bool Safe { get; set; }
	}

	/// <summary>支持力に対する検討</summary>
	[Serializable]
	public class BearingResult
	{
		public double QMax { get; set; }
		public double Fs { get; set; }
		public double q1 { get; set; }
		public double q2 { get; set; }
		public double Qt { get; set; }
		public double L { get; set; }
		public double Qv { get; set; }
		public double Qv1 { get; set; }
		public double Qv2 { get; set; }
		public bool Safe { get; set; }
	}

	/// <summary>掃流力に対する検討</summary>
	[Serializable]
	public class TractiveResult
	{
		public double Dm1 { get; set; }
		/// <summary>
		/// Nullable, unlike Dm1, so it can be left unset.
		/// </summary>
		public double? Dm2 { get; set; }
		public bool Safe { get; set; }
	}
}
