/*
 * Design input for the basket retaining-wall calculation. Settings are serializable, grouped with
 * Category and labelled with DisplayFiledName for property display, and the defaults agree with
 * one another (H1 = N·H = 1.5, B2 = RowN[0]·B = 3.0, B1 = RowN[2]·B = 1.0). The three
 * free-placement stages are null until assigned: MakePlacement2nd reads FirstAutoPlacementBlocks,
 * AddBlocks reads SecondAutoPlacementBlocks, and BlocksPerStairs groups ThirdAutoPlacementBlocks
 * by row. DepthN is recomputed from L, DepthLength and FrontStacking on every read, so
 * ResizeDepthExistDepth and calcJakagoDepthOffset follow any change to those three.
 */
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
		[Category("設計施工条件")]
		[DisplayFiledName("参考図書")]
		public ReferencesBookType ReferenceBook { get; set; } = ReferencesBookType.Jakago;

		[Category("設計施工条件")]
		[DisplayFiledName("かごの計算方法")]
		public KagoMethodType KagoMethod { get; set; } = KagoMethodType.Manual;

		[Category("設計施工条件")]
		[DisplayFiledName("擁壁の形式")]
		public RetainingWallType RetainingWall { get; set; } = RetainingWallType.Gravity;

		[Category("設計施工条件")]
		[DisplayFiledName("地震時の検討を行う")]
		public bool DuringEarthquake { get; set; } = false;

		[Category("検討モデル")]
		[DisplayFiledName("地震時土圧を考慮する")]
		public bool ConsiderEarthquakeDoatsu { get; set; } = false;

		[Category("設計施工条件")]
		[DisplayFiledName("設計水平震度 kh")]
		public double Kh { get; set; } = 0.15;

		#endregion

		#region かごの形状
		/// <summary>
		/// Row height. FreeBlocksMaker puts row i at Y = H·i, and BlocksPerStairs divides a block's
		/// bottom Y by H to recover its row.
		/// </summary>
		[Category("函体の設計")]
		[DisplayFiledName("かごの高さ H (m)")]
		public double H { get; set; } = 0.5;

		/// <summary>
		/// Horizontal pitch of the baskets in a row; FreeBlocksMaker places neighbours B apart in
		/// X.
		/// </summary>
		[Category("函体の設計")]
		[DisplayFiledName("かごの幅 B (m)")]
		public double B { get; set; } = 1.0;

		/// <summary>
		/// Basket length along the wall, used by DepthN and calcJakagoDepthOffset. A value of L ≤ 0
		/// makes DepthN fall back to 1, plus one when staggered.
		/// </summary>
		[Category("函体の設計")]
		[DisplayFiledName("かごの長さ L (m)")]
		public double L { get; set; } = 2.0;

		[Category("網部一体")]
		[DisplayFiledName("網部の幅 b (m)")]
		public double BG { get; set; } = 0.5;

		[Category("函体の設計")]
		[DisplayFiledName("段数 N")]
		public int N { get; set; } = 3;

		[Category("函体の設計")]
		[DisplayFiledName("天端のかごの数")]
		public int TopN { get; set; } = 1;

		/// <summary>
		/// Basket count per row, index 0 at the bottom. FreeBlocksMaker stops at the first row
		/// whose base reaches the top of BackBorderLine, so entries beyond that height are ignored.
		/// </summary>
		[Category("函体の設計")]
		[DisplayFiledName("各段のかごの数")]
		public int[] RowN { get; set; } = new int[] { 3, 2, 1 };

		[Category("函体の設計")]
		[DisplayFiledName("天端幅 B1 (m)")]
		public double B1 { get; set; } = 1.0;

		/// <summary>
		/// The default 3.0 equals the bottom row's three baskets times B.
		/// </summary>
		[DisplayFiledName("底面幅 B2 (m)")]
		public double B2 { get; set; } = 3.0;

		[Category("函体の設計")]
		[DisplayFiledName("擁壁高 H1 (m)")]
		public double H1 { get; set; } = 1.5;

		[Category("函体の設計")]
		[DisplayFiledName("前面勾配 1:N1")]
		public double N1 { get; set; } = 1.0;

		[Category("函体の設計")]
		[DisplayFiledName("最下段にかごを追加する")]
		public bool AddBottomBlock { get; set; } = false;

		/// <summary>
		/// When set, MakePlacement2nd drops blocks whose front-top Y lies more than 1E-06 above the
		/// last point of BackBorderLine.
		/// </summary>
		[Category("函体の設計")]
		[DisplayFiledName("背面境界線より上のかごを切る")]
		public bool CutTopBlocks { get; set; } = false;

		/// <summary>
		/// FreeBlocksMaker treats the first point as the bottom (heights below it use its X) and
		/// the last point's Y as the top of the line. The points therefore need to run upward.
		/// </summary>
		[Category("函体の設計")]
		[DisplayFiledName("背面境界線")]
		public List<Vector> BackBorderLine { get; set; } = new List<Vector> { new Vector(0.0, 0.0), new Vector(0.5, 2.0) };

		[Category("函体の設計")]
		[DisplayFiledName("既設ブロックの厚さ (m)")]
		public double ExistingBlockWidth { get; set; } = 0.0;

		/// <summary>
		/// Result of the first placement stage; MakePlacement2nd filters and copies it.
		/// </summary>
		[Browsable(false)]
		public List<Polygon> FirstAutoPlacementBlocks { get; set; } = null;

		/// <summary>
		/// Result of the second stage; AddBlocks groups it by row and adds front baskets.
		/// </summary>
		[Browsable(false)]
		public List<Polygon> SecondAutoPlacementBlocks { get; set; } = null;

		/// <summary>
		/// Result of the third stage. BlocksPerStairs splits it per row and returns an empty list
		/// while it is null.
		/// </summary>
		[Browsable(false)]
		public List<Polygon> ThirdAutoPlacementBlocks { get; set; } = null;

		#endregion

		#region 奥行方向の配置
		[Category("函体の設計")]
		[DisplayFiledName("延長 (m)")]
		public double DepthLength { get; set; } = 10.0;

		[Category("函体の設計")]
		[TypeConverter(typeof(DisplayEnumElementNameConverter))]
		[DisplayFiledName("正面の配置方法")]
		public FrontLayoutType FrontLayout { get; set; } = FrontLayoutType.LeftBase;

		[Category("函体の設計")]
		[TypeConverter(typeof(DisplayEnumElementNameConverter))]
		[DisplayFiledName("正面の積み方")]
		public FrontStackingType FrontStacking { get; set; } = FrontStackingType.straight;

		[Category("函体の設計")]
		[DisplayFiledName("端部をカットする")]
		public bool DepthEdgeCutEnable { get; set; } = false;

		/// <summary>
		/// The innermost lists run along the length and are padded with true or trimmed to DepthN
		/// entries by ResizeDepthExistDepth.
		/// </summary>
		[Category("函体の設計")]
		[DisplayFiledName("かごの有無")]
		public List<List<List<bool>>> DepthExist { get; set; } = new List<List<List<bool>>>();

		[Category("函体の設計")]
		[DisplayFiledName("端部のカット長")]
		public List<DepthEdgeCutLength> DepthEdgeCut { get; set; } = new List<DepthEdgeCutLength>();

		#endregion

		#region 単位体積重量
		[Category("函体の設計")]
		[DisplayFiledName("かごの単位体積重量 γc (kN/m³)")]
		public double GammaC { get; set; } = 18.0;

		[Category("水位")]
		[DisplayFiledName("かごの水中単位体積重量 γc' (kN/m³)")]
		public double GammaCW { get; set; } = 9.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("土の単位体積重量 γs (kN/m³)")]
		public double GammaS { get; set; } = 18.0;

		[Category("水位")]
		[DisplayFiledName("土の水中単位体積重量 γs' (kN/m³)")]
		public double GammaSW { get; set; } = 9.0;

		[Category("水位")]
		[DisplayFiledName("水の単位体積重量 γw (kN/m³)")]
		public double GammaW { get; set; } = 9.8;

		[Category("網部一体")]
		[DisplayFiledName("網部の単位体積重量 γg (kN/m³)")]
		public double GammaG { get; set; } = 20.0;

		[Category("網部一体")]
		[DisplayFiledName("盛土部の単位体積重量 γh (kN/m³)")]
		public double GammaH { get; set; } = 18.0;

		[Category("水位")]
		[DisplayFiledName("浮力の扱い")]
		public BuoyancyType BuoyancyMethod { get; set; } = BuoyancyType.Minus9;

		#endregion

		#region 背面土と土圧
		[Category("検討モデル")]
		[DisplayFiledName("土圧を考慮する")]
		public bool ConsidersEarthPressure { get; set; } = true;

		[Category("背面土と土圧")]
		[DisplayFiledName("切土部の土圧を考慮する")]
		public bool ConsidersEarthPressureCutting { get; set; } = false;

		[Category("背面土と土圧")]
		[DisplayFiledName("内部摩擦角 φ (°)")]
		public double Phi { get; set; } = 30.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("壁面摩擦角の設定方法")]
		public DeltaType DeltaMethod { get; set; } = DeltaType.TwoThirdsOrHalfPhi;

		/// <summary>
		/// The default 20° is two thirds of the default φ of 30°.
		/// </summary>
		[Category("背面土と土圧")]
		[DisplayFiledName("壁面摩擦角 δ (°)")]
		public double Delta { get; set; } = 20.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("粘着力 c (kN/m²)")]
		public double Cs { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("背面盛土勾配 1:N2")]
		public double N2 { get; set; } = 1.5;

		[Category("背面土と土圧")]
		[DisplayFiledName("背面盛土高 H0 (m)")]
		public double H0 { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("背面盛土の天端位置 Bt (m)")]
		public double Bt { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("背面の掘削勾配 1:N3")]
		public double N3 { get; set; } = 0.3;

		[Category("背面土と土圧")]
		[DisplayFiledName("背面の掘削幅 Bc (m)")]
		public double Bc { get; set; } = 0.5;

		[Category("背面土と土圧")]
		[DisplayFiledName("上載荷重 q (kN/m²)")]
		public double Q { get; set; } = 10.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("上載荷重までの距離 L1 (m)")]
		public double L1 { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("上載荷重の幅 L2 (m)")]
		public double L2 { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("上載荷重の幅 L2 を考慮する")]
		public bool ConsidersL2 { get; set; } = false;

		[Category("背面土と土圧")]
		[DisplayFiledName("地震時に上載荷重を考慮する")]
		public bool ConsidersLiveLoadDuringEarthquake { get; set; } = false;

		[Category("背面土と土圧")]
		[DisplayFiledName("背面の傾斜角 α を指定する")]
		public bool SpecifyAlpha { get; set; } = false;

		[Category("背面土と土圧")]
		[DisplayFiledName("背面の傾斜角 α (°)")]
		public double AlphaSpecified { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("δ1 を指定する")]
		public bool SpecifyDelta1 { get; set; } = false;

		[Category("背面土と土圧")]
		[DisplayFiledName("δ1 (°)")]
		public double Delta1Specified { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("δ' (°)")]
		public double DeltaDash { get; set; } = 0.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("すべり角 ω の範囲を指定する")]
		public bool SpecifyOmega { get; set; } = false;

		[Category("背面土と土圧")]
		[DisplayFiledName("すべり角 ω の始点 (°)")]
		public double OmegaStart { get; set; } = 30.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("すべり角 ω の終点 (°)")]
		public double OmegaEnd { get; set; } = 90.0;

		/// <summary>
		/// Omega range and step for the trial wedges; each KusabiDoatsu records its own Omega.
		/// </summary>
		[Category("背面土と土圧")]
		[DisplayFiledName("試行くさびの刻み (°)")]
		public double KusabiPitch { get; set; } = 1.0;

		[Category("背面土と土圧")]
		[DisplayFiledName("土圧を算定する段を指定する")]
		public bool SpecifyDoatsuRow { get; set; } = false;

		[Category("背面土と土圧")]
		[DisplayFiledName("土圧を算定する段")]
		public int DoatsuRow { get; set; } = 1;

		#endregion

		#region 水位
		[Category("検討モデル")]
		[DisplayFiledName("前面の水位を考慮する")]
		public bool ConsidersFrontWater { get; set; } = false;

		[Category("水位")]
		[DisplayFiledName("前面の地盤高 Df (m)")]
		public double Df { get; set; } = 0.0;

		[Category("水位")]
		[DisplayFiledName("前面の水深 Hd (m)")]
		public double Hd { get; set; } = 0.0;

		[Category("検討モデル")]
		[DisplayFiledName("背面の水位を考慮する")]
		public bool ConsidersBackWater { get; set; } = false;

		[Category("検討モデル")]
		[DisplayFiledName("遮水シートを考慮する")]
		public bool ConsidersWaterShield { get; set; } = false;

		[Category("水位")]
		[DisplayFiledName("背面の水位 H2 (m)")]
		public double H2 { get; set; } = 0.0;

		[Category("水位")]
		[DisplayFiledName("遮水シートの延長 (m)")]
		public double SheetExtendedLength { get; set; } = 0.5;

		[Category("検討モデル")]
		[DisplayFiledName("水圧を考慮する")]
		public bool ConsidersWaterPressure { get; set; } = false;

		[Category("検討モデル")]
		[DisplayFiledName("水圧の鉛直力を考慮する")]
		public bool ConsidersWaterPressureVerticalForce { get; set; } = false;

		#endregion

		#region 流体力・掃流力
		[Category("検討モデル")]
		[DisplayFiledName("流体力を考慮する")]
		public bool ConsidersFruid { get; set; } = false;

		[Category("流体力と掃流力")]
		[DisplayFiledName("水の密度 ρ (t/m³)")]
		public double Rho { get; set; } = 1.0;

		[Category("流体力と掃流力")]
		[DisplayFiledName("抗力係数 Cd")]
		public double Cd { get; set; } = 2.0;

		[Category("流体力と掃流力")]
		[DisplayFiledName("代表流速 Vd1 (m/s)")]
		public double Vd1 { get; set; } = 3.0;

		[Category("流体力と掃流力")]
		[DisplayFiledName("代表流速 Vd2 (m/s)")]
		public double Vd2 { get; set; } = 3.0;

		[Category("検討モデル")]
		[DisplayFiledName("掃流力を照査する")]
		public bool CalculatesTractive { get; set; } = false;

		[Category("流体力と掃流力")]
		[DisplayFiledName("中詰材の粒径 Dm (m)")]
		public double Dm { get; set; } = 0.15;

		[Category("流体力と掃流力")]
		[DisplayFiledName("無次元限界掃流力 τ*")]
		public double TauD { get; set; } = 0.05;

		[Category("流体力と掃流力")]
		[DisplayFiledName("中詰材の水中比重 ι")]
		public double s { get; set; } = 1.65;

		[Category("流体力と掃流力")]
		[DisplayFiledName("重力加速度 g (m/s²)")]
		public double g { get; set; } = 9.8;

		#endregion

		#region 計算条件
		[Category("計算条件")]
		[DisplayFiledName("圧縮応力の照査方法")]
		public ReferencesBookType CompressiveEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[Category("計算条件")]
		[DisplayFiledName("圧縮応力の安全率")]
		public double CompressiveSafetyFactor { get; set; } = 3.0;

		[Category("計算条件")]
		[DisplayFiledName("許容圧縮応力 Po (kN/m²)")]
		public double Po { get; set; } = 200.0;

		[Category("計算条件")]
		[DisplayFiledName("転倒の照査方法")]
		public ReferencesBookType OverturningEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[Category("計算条件")]
		[DisplayFiledName("転倒の安全率")]
		public double OverturningSafetyFactor { get; set; } = 1.5;

		/// <summary>
		/// With the default n = 6 and B2 = 3.0 m, B/n is 0.5 m.
		/// </summary>
		[Category("計算条件")]
		[DisplayFiledName("偏心距離の許容値 B/n の n")]
		public double DOrETolerance { get; set; } = 6.0;

		[Category("計算条件")]
		[DisplayFiledName("滑動の照査方法")]
		public ReferencesBookType SlidingEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[Category("計算条件")]
		[DisplayFiledName("滑動の安全率")]
		public double SlidingSafetyFactor { get; set; } = 1.5;

		[Category("計算条件")]
		[DisplayFiledName("かご間の摩擦係数 μ1")]
		public double My1 { get; set; } = 0.6;

		[Category("計算条件")]
		[DisplayFiledName("かごと土の摩擦係数 μ2")]
		public double My2 { get; set; } = 0.5;

		[Category("計算条件")]
		[DisplayFiledName("底面の摩擦係数 μ3")]
		public double My3 { get; set; } = 0.6;

		[Category("計算条件")]
		[DisplayFiledName("かご間の粘着力 c (kN/m²)")]
		public double C { get; set; } = 0.0;

		[Category("計算条件")]
		[DisplayFiledName("底面の粘着力 c (kN/m²)")]
		public double Ct { get; set; } = 0.0;

		[Category("計算条件")]
		[DisplayFiledName("かごを段ごとに分けて照査する")]
		public bool DividesKago { get; set; } = false;

		[Category("計算条件")]
		[DisplayFiledName("支持力の照査方法")]
		public ReferencesBookType BearingCapacityEvaluateMethod { get; set; } = ReferencesBookType.Jakago;

		[Category("計算条件")]
		[DisplayFiledName("支持力の安全率")]
		public double BearingSafetyFactor { get; set; } = 3.0;

		[Category("計算条件")]
		[DisplayFiledName("極限支持力 Qa (kN/m²)")]
		public double LargeQa { get; set; } = 600.0;

		[Category("計算条件")]
		[DisplayFiledName("許容支持力度 qa (kN/m²)")]
		public double SmallQa { get; set; } = 200.0;

		[Category("計算条件")]
		[DisplayFiledName("地震時の許容支持力度の割増係数")]
		public double SmallQaEarthquakeFactor { get; set; } = 1.5;

		[Category("計算条件")]
		[DisplayFiledName("κd")]
		public double KapaD { get; set; } = 0.5;

		[Category("計算条件")]
		[DisplayFiledName("κl")]
		public double KapaL { get; set; } = 0.5;

		#endregion

		#region 数量
		[Category("函体の設計")]
		[TypeConverter(typeof(DisplayEnumElementNameConverter))]
		[DisplayFiledName("数量の単位")]
		public QuantityUnitType QuantityUnit { get; set; } = QuantityUnitType.Per10m;

		[Category("函体の設計")]
		[DisplayFiledName("1袋当りの体積を自動計算する")]
		public bool AutoCalculateBagMaterialVolume { get; set; } = false;

		[Category("函体の設計")]
		[DisplayFiledName("1袋当りの体積 (m³)")]
		public double m3PerKago { get; set; } = 0.0;

		[Category("函体の設計")]
		[DisplayFiledName("長さ L を幅 B に合わせる")]
		public bool AutoCalculateL { get; set; } = false;

		[Category("函体の設計")]
		[DisplayFiledName("延長を表示する")]
		public bool DisplayExtention { get; set; } = false;

		[Category("函体の設計")]
		[DisplayFiledName("かごの名称")]
		public string kagoTypeName { get; set; } = "かご";

		[Category("函体の設計")]
		[DisplayFiledName("かごの規格")]
		public string kagoStandardName { get; set; } = "";

		[Category("函体の設計")]
		[DisplayFiledName("かごの単位")]
		public string kagoUnitName { get; set; } = "m";

		[Category("函体の設計")]
		[DisplayFiledName("かごの数量")]
		public string kagoNumber { get; set; } = "";

		[Category("函体の設計")]
		[DisplayFiledName("中詰材の規格")]
		public string kagoContentsStandardName { get; set; } = "栗石";

		[Category("函体の設計")]
		[DisplayFiledName("遮水シートの規格")]
		public string sheetStandardName { get; set; } = "";

		[Category("網部一体")]
		[DisplayFiledName("詰石の規格")]
		public string TMYContentsName { get; set; } = "";

		[Category("網部一体")]
		[DisplayFiledName("網部盛土の規格")]
		public string TMYMeshZoneName { get; set; } = "";

		[Category("網部一体")]
		[DisplayFiledName("不織布の規格")]
		public string TMYNonwovenName { get; set; } = "";

		/// <summary>
		/// Hidden from the property display.
		/// </summary>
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
			// BlocksPerStairs builds fresh lists on every read, but they hold the same Polygon
			// objects as ThirdAutoPlacementBlocks, so editing a block through it changes the
			// stored placement.
			get
			{
				var stairs = new List<List<Polygon>>();
				if (ThirdAutoPlacementBlocks == null)
				{
					return stairs;
				}
				foreach (var block in ThirdAutoPlacementBlocks)
				{
					// The row index comes from the bottom-front vertex: Y = 1.0 with H = 0.5 gives
					// row 2. Rounding absorbs small floating error in Y.
					int row = (int)Math.Round(block[0].Y / H);
					// Pads with empty lists, so a row with no blocks still keeps its index and
					// later rows do not shift down.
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
			// Only the innermost lists are resized; the outer two levels keep their counts.
			foreach (var stair in DepthExist)
			{
				foreach (var row in stair)
				{
					// New positions default to true (a basket present). For example, 5 entries
					// with DepthN = 6 gain one true, and 7 entries lose the last one.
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
			// Decimal keeps sums such as 10 − 2·5 exact. Rest is the length left over after DepthN
			// baskets. For DepthLength = 9 and L = 2 (straight), DepthN = 5 and rest = −1.
			decimal length = (decimal)L;
			decimal rest = (decimal)DepthLength - length * DepthN;
			// StaggeredA shifts odd rows, staggeredB shifts even rows, and straight shifts none.
			bool shifted = (FrontStacking == FrontStackingType.staggeredA && row % 2 == 1)
				|| (FrontStacking == FrontStackingType.staggeredB && row % 2 == 0);
			switch (FrontLayout)
			{
				case FrontLayoutType.LeftBase:
					// Left-based rows start at 0, or half a basket earlier when shifted. With L =
					// 2 that is −1.
					return shifted ? -length / 2 : 0m;
				case FrontLayoutType.RightBase:
					// Right-based rows end at DepthLength. With DepthLength = 10, L = 2 and a
					// stagger, DepthN = 6 and rest = −2, so an unshifted row starts at −2 and a
					// shifted row at −1.
					return shifted ? rest + length / 2 : rest;
				default:
					// Any other layout splits rest evenly between both ends and ignores the
					// stagger; with rest = −1 it gives −0.5.
					return rest / 2;
			}
		}
	}
}
