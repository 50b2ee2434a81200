/*
 * These types pass a closing child form's DialogResult with its temporary data, or carry back the
 * result a calculation produced.
 */
using Dorlevel.Applications.FutonKago.Data;
using System;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>子画面を閉じる時の結果と、その時の一時データ</summary>
	public class ChildFormEventArgs : EventArgs
	{
		public DialogResult DialogResult { get; set; }
		public FutonKagoApplicationData TempolaryApplicationData { get; set; }
		public FutonKagoApplicationResultData TempolaryResultData { get; set; }
	}

	/// <summary>計算の依頼。The handler puts the new result into ResultData.</summary>
	public class RequestCalculateEventArgs : EventArgs
	{
		/// <summary>
		/// If this stays null, ChildForm keeps the result it had.
		/// </summary>
		public FutonKagoApplicationResultData ResultData { get; set; }
	}
}
