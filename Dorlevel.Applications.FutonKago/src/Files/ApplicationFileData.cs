/*
 * Keeps one serializable value, the current input flow step, which starts at Start.
 */
using System;

namespace Dorlevel.Applications.FutonKago.Files
{
	/// <summary>ファイルに保存する入力の進み具合</summary>
	[Serializable]
	public class ApplicationFileData
	{
		public InputFlowType CurrentInputFlowStep { get; set; } = InputFlowType.Start;
	}
}
