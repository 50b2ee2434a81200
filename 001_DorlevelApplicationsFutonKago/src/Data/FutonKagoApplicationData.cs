using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dorlevel.ComponentModel;
using Dorlevel.Geometry;
using Dorlevel.Applications.FutonKago.Esty;

namespace Dorlevel.Applications.FutonKago.Data
{
	/// <summary>
	/// 設計計算データ。A new instance holds a complete design that the calculation accepts: a
	/// three-row gravity wall of baskets 0.5 m high and 1.0 m wide with earth pressure behind it.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(DisplayFiledNameConverter))]
	public class FutonKagoApplicationData
	{
		#region 設計条件
		[DisplayFiledName("参考図書")]
		public ReferencesBookType ReferenceBook { get; set; } = ReferencesBookType.Jakago;

		[DisplayFiledName("かごの計算方法")]
		public KagoMethodType KagoMethod { get; set; } = KagoMethodType.Manual;

		[DisplayFiledName("擁壁の形式")]
		public RetainingWallType RetainingWall { get; set; } = RetainingWallType.Gravity;

		[DisplayFiledName("地震時の検討を行う")]
		public bool DuringEarthquake { get; set; } = false;

		[DisplayFiledName("地震時土圧を考慮する")]
		public bool ConsiderEarthquakeDoatsu { get; set; } = false;

		[DisplayFiledName("設計水平震度 kh")]
		public double Kh { get; set; } = 0.15;

		#endregion

		#region かごの形状
		[DisplayFiledName("かごの高さ H (m)")]
		public double H { get; set; } = 0.5;

		[DisplayFiledName("かごの幅 B (m)")]
		public double B { get; set; } = 1.0;

		[DisplayFiledName("かごの長さ L (m)")]
		public double L { get; set; } = 2.0;

		[DisplayFiledName("網部の幅 b (m)")]
		public double BG { get; set; } = 0.5;

		[DisplayFiledName("段数 N")]
		public int N { get; set; } = 3;

		[DisplayFiledName("天端のかごの数")]
		public int TopN { get; set; } = 1;

		[DisplayFiledName("各段のかごの数")]
		public int[] RowN { get; set; } = new int[] { 3, 2, 1 };

		[DisplayFiledName("天端幅 B1 (m)")]
		public double B1 { get; set; } = 1.0;

		[DisplayFiledName("底面幅 B2 (m)")]
		public double B2 { get; set; } = 3.0;

		[DisplayFiledName("擁壁高 H1 (m)")]
		public double H1 { get; set; } = 1.5;

		[DisplayFiledName("前面勾配 1:N1")]
		public double N1 { get; set; } = 1.0;

		[DisplayFiledName("最下段にかごを追加する")]
		public bool AddBottomBlock { get; set; } = false;

		[DisplayFiledName("背面境界線より上のかごを切る")]
		public bool CutTopBlocks { get; set; } = false;

		[DisplayFiledName("背面境界線")]
		public List<Vector> BackBorderLine { get; set; } = new List<Vector> { new Vector(0.0, 0.0), new Vector(0.5, 2.0) };

		[DisplayFiledName("既設ブロックの厚さ (m)")]
		public double ExistingBlockWidth { get; set; } = 0.0;

		[Browsable(false)]
		public List<Polygon> FirstAutoPlacementBlocks { get; set; } = null;

		[Browsable(false)]
		public List<Polygon> SecondAutoPlacementBlocks { get; set; } = null;

		[Browsable(false)]
		public List<Polygon> ThirdAutoPlacementBlocks { get; set; } = null;

		#endregion

		#region 奥行方向の配置
		[DisplayFiledName("延長 (m)")]
		public double DepthLength { get; set; } = 10.0;

		[DisplayFiledName("正面の配置方法")]
		public FrontLayoutType FrontLayout { get; set; } = FrontLayoutType.LeftBase;

		[DisplayFiledName("正面の積み方")]
		public FrontStackingType FrontStacking { get; set; } = FrontStackingType.straight;

		[DisplayFiledName("端部をカットする")]
		public bool DepthEdgeCutEnable { get; set; } = false;

		[DisplayFiledName("かごの有無")]
		public List<List<List<bool>>> DepthExist { get; set; } = new List<List<List<bool>>>();

		[DisplayFiledName("端部のカット長")]
		public List<DepthEdgeCutLength> DepthEdgeCut { get; set; } = new List<DepthEdgeCutLength>();

		#endregion

		#region 単位体積重量
		[DisplayFiledName("かごの単位体積重量 γc (kN/m³)")]
		public double GammaC { get; set; } = 18.0;

		[DisplayFiledName("かごの水中単位体積重量 γc' (kN/m³)")]
		public double GammaCW { get; set; } = 9.0;

		[DisplayFiledName("土の単位体積重量 γs (kN/m³)")]
		public double GammaS { get; set; } = 18.0;

		[DisplayFiledName("土の水中単位体積重量 γs' (kN/m³)")]
		public double GammaSW { get; set; } = 9.0;

		[DisplayFiledName("水の単位体積重量 γw (kN/m³)")]
		public double GammaW { get; set; } = 9.8;

		[DisplayFiledName("網部の単位体積重量 γg (kN/m³)")]
		public double GammaG { get; set; } = 20.0;

		[DisplayFiledName("盛土部の単位体積重量 γh (kN/m³)")]
		public double GammaH { get; set; } = 18.0;

		[DisplayFiledName("浮力の扱い")]
		public BuoyancyType BuoyancyMethod { get; set; } = BuoyancyType.Minus9;

		#endregion

		#region 背面土と土圧
		[DisplayFiledName("土圧を考慮する")]
		public bool ConsidersEarthPressure { get; set; } = true;

		[DisplayFiledName("切土部の土圧を考慮する")]
		public bool ConsidersEarthPressureCutting { get; set; } = false;

		[DisplayFiledName("内部摩擦角 φ (°)")]
		public double Phi { get; set; } = 30.0;

		[DisplayFiledName("壁面摩擦角の設定方法")]
		public DeltaType DeltaMethod { get; set; } = DeltaType.TwoThirdsOrHalfPhi;

		[DisplayFiledName("壁面摩擦角 δ (°)")]
		public double Delta { get; set; } = 20.0;

		[DisplayFiledName("粘着力 c (kN/m²)")]
		public double Cs { get; set; } = 0.0;

		[DisplayFiledName("背面盛土勾配 1:N2")]
		public double N2 { get; set; } = 1.5;

		[DisplayFiledName("背面盛土高 H0 (m)")]
		public double H0 { get; set; } = 0.0;

		[DisplayFiledName("背面盛土の天端位置 Bt (m)")]
		public double Bt { get; set; } = 0.0;

		[DisplayFiledName("背面の掘削勾配 1:N3")]
		public double N3 { get; set; } = 0.3;

		[DisplayFiledName("背面の掘削幅 Bc (m)")]
		public double Bc { get; set; } = 0.5;

		[DisplayFiledName("上載荷重 q (kN/m²)")]
		public double Q { get; set; } = 10.0;

		[DisplayFiledName("上載荷重までの距離 L1 (m)")]
		public double L1 { get; set; } = 0.0;

		[DisplayFiledName("上載荷重の幅 L2 (m)")]
		public double L2 { get; set; } = 0.0;

		[DisplayFiledName("上載荷重の幅 L2 を考慮する")]
		public bool ConsidersL2 { get; set; } = false;

		[DisplayFiledName("地震時に上載荷重を考慮する")]
		public bool ConsidersLiveLoadDuringEarthquake { get; set; } = false;

		[DisplayFiledName("背面の傾斜角 α を指定する")]
		public bool SpecifyAlpha { get; set; } = false;

		[DisplayFiledName("背面の傾斜角 α (°)")]
		public double AlphaSpecified { get; set; } = 0.0;

		[DisplayFiledName("δ1 を指定する")]
		public bool SpecifyDelta1 { get; set; } = false;

		[DisplayFiledName("δ1 (°)")]
		public double Delta1Specified { get; set; } = 0.0;

		[DisplayFiledName("δ' (°)")]
		public double DeltaDash { get; set; } = 0.0;

		[DisplayFiledName("すべり角 ω の範囲を指定する")]
		public bool SpecifyOmega { get; set; } = false;

		[DisplayFiledName("すべり角 ω の始点 (°)")]
		public double OmegaStart { get; set; } = 30.0;

		[DisplayFiledName("すべり角 ω の終点 (°)")]
		public double OmegaEnd { get; set; } = 90.0;

		[DisplayFiledName("試行くさびの刻み (°)")]
		public double KusabiPitch { get; set; } = 1.0;

		[DisplayFiledName("土圧を算定する段を指定する")]
		public bool SpecifyDoatsuRow { get; set; } = false;

		[DisplayFiledName("土圧を算定する段")]
		public int DoatsuRow { get; set; } = 1;

		#endregion

		#region 水位
		[DisplayFiledName("前面の水位を考慮する")]
		public bool ConsidersFrontWater { get; set; } = false;

		[DisplayFiledName("前面の地盤高 Df (m)")]
		public double Df { get; set; } = 0.0;

		[DisplayFiledName("前面の水深 Hd (m)")]
		public double Hd { get; set; } = 0.0;

		[DisplayFiledName("背面の水位を考慮する")]
		public bool ConsidersBackWater { get; set; } = false;

		[DisplayFiledName("遮水シートを考慮する")]
		public bool ConsidersWaterShield { get; set; } = false;

		[DisplayFiledName("背面の水位 H2 (m)")]
		public double H2 { get; set; } = 0.0;

		[DisplayFiledName("遮水シートの延長 (m)")]
		public double SheetExtendedLength { get; set; } = 0.5;

		[DisplayFiledName("水圧を考慮する")]
		public bool ConsidersWaterPressure { get; set; } = false;

		[DisplayFiledName("水圧の鉛直力を考慮する")]
		public bool ConsidersWaterPressureVerticalForce { get; set; } = false;

		#endregion

		#region 流体力・掃流力
		[DisplayFiledName("流体力を考慮する")]
		public bool ConsidersFruid { get; set; } = false;

		[DisplayFiledName("水の密度 ρ (t/m³)")]
		public double Rho { get; set; } = 1.0;

		[DisplayFiledName("抗力係数 Cd")]
		public double Cd { get; set; } = 2.0;

		[DisplayFiledName("代表流速 Vd1 (m/s)")]
		public double Vd1 { get; set; } = 3.0;

		[DisplayFiledName("代表流速 Vd2 (m/s)")]
		public double Vd2 { get; set; } = 3.0;

		[DisplayFiledName("掃流力を照査する")]
		public bool CalculatesTractive { get; set; } = false;

		[DisplayFiledName("中詰材の粒径 Dm (m)")]
		public double Dm { get; set; } = 0.15;

		[DisplayFiledName("無次元限界掃流力 τ*")]
		public double TauD { get; set; } = 0.05;

		[DisplayFiledName("中詰材の水中比重 ι")]
		public double s { get; set; } = 1.65;

		[DisplayFiledName("重力加速度 g (m/s²)")]
		public double g { get; set; } = 9.8;

		#endregion

		#region 計算条件
		[DisplayFiledName("圧縮応力の照査方法")]
		public ReferencesBookType CompressiveEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[DisplayFiledName("圧縮応力の安全率")]
		public double CompressiveSafetyFactor { get; set; } = 3.0;

		[DisplayFiledName("許容圧縮応力 Po (kN/m²)")]
		public double Po { get; set; } = 200.0;

		[DisplayFiledName("転倒の照査方法")]
		public ReferencesBookType OverturningEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[DisplayFiledName("転倒の安全率")]
		public double OverturningSafetyFactor { get; set; } = 1.5;

		[DisplayFiledName("偏心距離の許容値 B/n の n")]
		public double DOrETolerance { get; set; } = 6.0;

		[DisplayFiledName("滑動の照査方法")]
		public ReferencesBookType SlidingEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[DisplayFiledName("滑動の安全率")]
		public double SlidingSafetyFactor { get; set; } = 1.5;

		[DisplayFiledName("かご間の摩擦係数 μ1")]
		public double My1 { get; set; } = 0.6;

		[DisplayFiledName("かごと土の摩擦係数 μ2")]
		public double My2 { get; set; } = 0.5;

		[DisplayFiledName("底面の摩擦係数 μ3")]
		public double My3 { get; set; } = 0.6;

		[DisplayFiledName("かご間の粘着力 c (kN/m²)")]
		public double C { get; set; } = 0.0;

		[DisplayFiledName("底面の粘着力 c (kN/m²)")]
		public double Ct { get; set; } = 0.0;

		[DisplayFiledName("かごを段ごとに分けて照査する")]
		public bool DividesKago { get; set; } = false;

		[DisplayFiledName("支持力の照査方法")]
		public ReferencesBookType BearingCapacityEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[DisplayFiledName("支持力の安全率")]
		public double BearingSafetyFactor { get; set; } = 3.0;

		[DisplayFiledName("極限支持力 Qa (kN/m²)")]
		public double LargeQa { get; set; } = 600.0;

		[DisplayFiledName("許容支持力度 qa (kN/m²)")]
		public double SmallQa { get; set; } = 200.0;

		[DisplayFiledName("地震時の許容支持力度の割増係数")]
		public double SmallQaEarthquakeFactor { get; set; } = 1.5;

		[DisplayFiledName("κd")]
		public double KapaD { get; set; } = 0.5;

		[DisplayFiledName("κl")]
		public double KapaL { get; set; } = 0.5;

		#endregion

		#region 数量
		[DisplayFiledName("数量の単位")]
		public QuantityUnitType QuantityUnit { get; set; } = QuantityUnitType.Per10m;

		[DisplayFiledName("1袋当りの体積を自動計算する")]
		public bool AutoCalculateBagMaterialVolume { get; set; } = false;

		[DisplayFiledName("1袋当りの体積 (m³)")]
		public double m3PerKago { get; set; } = 0.0;

		[DisplayFiledName("長さ L を幅 B に合わせる")]
		public bool AutoCalculateL { get; set; } = false;

		[DisplayFiledName("延長を表示する")]
		public bool DisplayExtention { get; set; } = false;

		[DisplayFiledName("かごの名称")]
		public string kagoTypeName { get; set; } = "かご";

		[DisplayFiledName("かごの規格")]
		public string kagoStandardName { get; set; } = "";

		[DisplayFiledName("かごの単位")]
		public string kagoUnitName { get; set; } = "m";

		[DisplayFiledName("かごの数量")]
		public string kagoNumber { get; set; } = "";

		[DisplayFiledName("中詰材の規格")]
		public string kagoContentsStandardName { get; set; } = "栗石";

		[DisplayFiledName("遮水シートの規格")]
		public string sheetStandardName { get; set; } = "";

		[DisplayFiledName("詰石の規格")]
		public string TMYContentsName { get; set; } = "";

		[DisplayFiledName("網部盛土の規格")]
		public string TMYMeshZoneName { get; set; } = "";

		[DisplayFiledName("不織布の規格")]
		public string TMYNonwovenName { get; set; } = "";

		[Browsable(false)]
		public TankaSetting TankaSetting { get; set; } = new TankaSetting();

		#endregion

		/// <summary>
		/// 奥行方向のかごの数: the length divided by L, rounded up, plus one for a staggered
		/// stacking, whose shifted rows start with half a basket.
		/// </summary>
		[Browsable(false)]
		public int DepthN => (L > 0d ? Math.Max(1, (int)Math.Ceiling(DepthLength / L - 1E-08)) : 1) + (FrontStacking == FrontStackingType.straight ? 0 : 1);

		/// <summary>自由配置の各段のかご。ThirdAutoPlacementBlocks を段ごとに分けたもの。</summary>
		[Browsable(false)]
		public List<List<Polygon>> BlocksPerStairs
		{
			get
			{
				var stairs = new List<List<Polygon>>();
				if (ThirdAutoPlacementBlocks == null)
				{
					return stairs;
				}
				foreach (var block in ThirdAutoPlacementBlocks)
				{
					int row = (int)Math.Round(block[0].Y / H);
					while (stairs.Count <= row)
					{
						stairs.Add(new List<Polygon>());
					}
					stairs[row].Add(block);
				}
				return stairs;
			}
		}

		/// <summary>奥行方向のかごの有無を DepthN 個に合わせる</summary>
		public void ResizeDepthExistDepth()
		{
			foreach (var stair in DepthExist)
			{
				foreach (var row in stair)
				{
					if (row.Count < DepthN)
					{
						row.AddRange(Enumerable.Repeat(true, DepthN - row.Count));
					}
					else if (row.Count > DepthN)
					{
						row.RemoveRange(DepthN, row.Count - DepthN);
					}
				}
			}
		}

		/// <summary>
		/// 段 row の最初のかごの始点 (延長方向、0 以下)。The first basket is L plus this long; a
		/// left-based row starts at 0, a staggered row is shifted by half a basket, a right-based
		/// row ends at DepthLength and an evenly laid row splits the remainder between both ends.
		/// </summary>
		public decimal calcJakagoDepthOffset(int row)
		{
			decimal length = (decimal)L;
			decimal rest = (decimal)DepthLength - length * DepthN;
			bool shifted = (FrontStacking == FrontStackingType.staggeredA && row % 2 == 1)
				|| (FrontStacking == FrontStackingType.staggeredB && row % 2 == 0);
			switch (FrontLayout)
			{
				case FrontLayoutType.LeftBase:
					return shifted ? -length / 2 : 0m;
				case FrontLayoutType.RightBase:
					return shifted ? rest + length / 2 : rest;
				default:
					return rest / 2;
			}
		}
	}
}
