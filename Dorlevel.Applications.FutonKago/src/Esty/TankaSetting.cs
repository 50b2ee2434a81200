/*
 * Holds two serializable sets of correction factors, each created by default so neither starts
 * null; BugaTMY keeps its three factors in one array read by enum index.
 */
using System;
using System.Collections.Generic;

namespace Dorlevel.Applications.FutonKago.Esty
{
	/// <summary>単価・歩掛の設定</summary>
	[Serializable]
	public class TankaSetting
	{
		public BugaJakago Jakago { get; set; } = new BugaJakago();
		public BugaTMY TMY { get; set; } = new BugaTMY();
	}

	/// <summary>じゃかごの歩掛</summary>
	[Serializable]
	public class BugaJakago
	{
		/// <summary>中詰材の補正係数</summary>
		public double TumeK { get; set; }
	}

	/// <summary>網部一体ふとん籠の歩掛</summary>
	[Serializable]
	public class BugaTMY
	{
		public enum EPrmTMY
		{
			TumeK = 0,
			MeshZoneK = 1,
			NonwovenK = 2,
		}

		/// <summary>補正係数 (EPrmTMY の順)</summary>
		public double[] Values { get; set; } = new double[3];

		public double GetValue(EPrmTMY prm)
		{
			// The enum value is the array index, so Values needs an entry per member; a shorter
			// assigned array throws IndexOutOfRangeException.
			return Values[(int)prm];
		}
	}
}
