/*
 * Declares the choice lists held in the application data. Some enums use
 * DisplayEnumElementNameConverter as their TypeConverter together with DisplayFiledName labels on
 * their members. Others carry only the labels, and DeltaType, MaterialTableType and
 * enumSubstitutionFlag carry neither.
 */
using System.ComponentModel;
using Dorlevel.ComponentModel;

namespace Dorlevel.Applications.FutonKago.Data
{
	/// <summary>
	/// 浮力の扱い
	/// </summary>
	[TypeConverter(typeof(DisplayEnumElementNameConverter))]
	public enum BuoyancyType
	{
		[DisplayFiledName("考慮しない")]
		None = 0,
		[DisplayFiledName("単位体積重量から9kN/m³差し引く")]
		Minus9 = 1,
		[DisplayFiledName("任意で設定する")]
		Manual = 2,
	}

	/// <summary>
	/// 壁面摩擦角の設定方法
	/// </summary>
	public enum DeltaType
	{
		Phi = 0,
		TwoThirdsOrHalfPhi = 1,
		Manual = 2,
	}

	/// <summary>
	/// 奥行端部の設定方法
	/// </summary>
	public enum DepthEdgeSettingType
	{
		[DisplayFiledName("全段一律で設定")]
		All = 0,
		[DisplayFiledName("各段で設定")]
		Every = 1,
	}

	/// <summary>
	/// 正面の配置方法
	/// </summary>
	public enum FrontLayoutType
	{
		[DisplayFiledName("両端を均等に配置")]
		Evenly = 0,
		[DisplayFiledName("左端部から配置")]
		LeftBase = 1,
		[DisplayFiledName("右端部から配置")]
		RightBase = 2,
	}

	/// <summary>
	/// 正面の積み方
	/// </summary>
	public enum FrontStackingType
	{
		/// <summary>
		/// In CadDrawFront, staggeredA offsets even-indexed tiers by half a block, staggeredB
		/// offsets odd-indexed ones, and straight draws joints over the full height. Note that
		/// straight is 1 and staggeredB is 2.
		/// </summary>
		[DisplayFiledName("千鳥式A")]
		staggeredA = 0,
		[DisplayFiledName("直線式")]
		straight = 1,
		[DisplayFiledName("千鳥式B")]
		staggeredB = 2,
	}

	/// <summary>
	/// 入力モード
	/// </summary>
	[TypeConverter(typeof(DisplayEnumElementNameConverter))]
	public enum InputMode
	{
		[DisplayFiledName("通常")]
		Default = 0,
		[DisplayFiledName("かご任意配置")]
		KagoPlacement = 1,
	}

	/// <summary>
	/// かごの計算方法
	/// </summary>
	[TypeConverter(typeof(DisplayEnumElementNameConverter))]
	public enum KagoMethodType
	{
		[DisplayFiledName("かごを配置")]
		Manual = 0,
		[DisplayFiledName("仮想擁壁")]
		Quadrangle = 1,
	}

	/// <summary>
	/// 材料表の行の種別
	/// </summary>
	public enum MaterialTableType
	{
		/// <summary>
		/// 構造物 is the row CadDrawFront reads for its material leader label.
		/// </summary>
		構造物 = 0,
		中詰材 = 1,
		遮水シート = 2,
		TMY詰め石 = 3,
		TMY網部盛土 = 4,
		TMY不織布 = 5,
	}

	/// <summary>
	/// 数量の単位
	/// </summary>
	public enum QuantityUnitType
	{
		/// <summary>
		/// Selects whether the material table prints the 10.0m label or the per-set label,
		/// optionally with the depth.
		/// </summary>
		[DisplayFiledName("10m当り")]
		Per10m = 0,
		[DisplayFiledName("1式当たり")]
		FullSet = 1,
	}

	/// <summary>
	/// 参考図書の種別
	/// </summary>
	[TypeConverter(typeof(DisplayEnumElementNameConverter))]
	public enum ReferencesBookType
	{
		/// <summary>
		/// Dourodokou limits the front view to its top and bottom lines and gives a water-shield
		/// length of 0. None has no display label.
		/// </summary>
		[DisplayFiledName("道路土工")]
		Dourodokou = 0,
		[DisplayFiledName("耐候性大型土のう")]
		Donou = 1,
		[DisplayFiledName("ラブルネット")]
		Rubblenet = 2,
		[DisplayFiledName("じゃかご")]
		Jakago = 3,
		[DisplayFiledName("網部一体ふとん籠擁壁工法")]
		TMY = 4,
		None = 5,
	}

	/// <summary>
	/// 擁壁の形式
	/// </summary>
	[TypeConverter(typeof(DisplayEnumElementNameConverter))]
	public enum RetainingWallType
	{
		[DisplayFiledName("重力式")]
		Gravity = 0,
		[DisplayFiledName("もたれ式")]
		Leaning = 1,
		[DisplayFiledName("任意配置")]
		Free = 2,
		None = 3,
	}

	/// <summary>
	/// 置換対象のフラグ
	/// </summary>
	public enum enumSubstitutionFlag
	{
		/// <summary>
		/// No member is 0, so a default-initialised value of this type matches neither name.
		/// </summary>
		gamma = 1,
		nakazume = 2,
	}
}
