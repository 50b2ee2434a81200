namespace Dorlevel.Applications.FutonKago.Esty
{
	/// <summary>
	/// じゃかごのパラメータ
	/// </summary>
	public enum EPrmJakago
	{
		TumeK = 0,
		RemovePerSetting = 1,
	}

	/// <summary>
	/// 単価の区分
	/// </summary>
	public enum ETankaCategory
	{
		/// <summary>
		/// These are the cost categories for unit prices, one for each method that has a rate
		/// table.
		/// </summary>
		WorkerCosts = 0,
		Common = 1,
		Donou = 2,
		Rubblenet = 3,
		Jakago = 4,
		TMY = 5,
	}

	/// <summary>
	/// 単価の種別
	/// </summary>
	public enum ETankaType
	{
		All = 0,
		Tanka = 1,
		Donou = 2,
		Rubblenet = 3,
		Jakago = 4,
		TMY = 5,
	}

	/// <summary>
	/// 土のうの施工条件
	/// </summary>
	public enum EstyDonouCondition
	{
		/// <summary>
		/// The conditions are split by construction height, 6 m.
		/// </summary>
		Under6m = 0,
		Above6m = 1,
	}

	/// <summary>
	/// 土のうの工程
	/// </summary>
	public enum EstyDonouProcess
	{
		MakeSetting = 0,
		Make = 1,
		Setting = 2,
		Remove = 3,
	}

	/// <summary>
	/// じゃかごの施工条件
	/// </summary>
	public enum EstyJakagoCondition
	{
		/// <summary>
		/// The condition is the basket height.
		/// </summary>
		Height40cm = 0,
		Height50cm = 1,
		Height60cm = 2,
	}

	/// <summary>
	/// じゃかごの工程
	/// </summary>
	public enum EstyJakagoProcess
	{
		Setting = 0,
		SettingRemove = 1,
	}

	/// <summary>
	/// ラブルネットの施工条件
	/// </summary>
	public enum EstyRubblenetCondition
	{
		None = 0,
		Weight1ton = 1,
		Weight2ton = 2,
		Weight3ton = 3,
		Weight4ton = 4,
		RemoveLoad = 5,
	}

	/// <summary>
	/// ラブルネットの工程
	/// </summary>
	public enum EstyRubblenetProcess
	{
		MakeSetting = 0,
		Make = 1,
		Setting = 2,
		Remove = 3,
	}
}
