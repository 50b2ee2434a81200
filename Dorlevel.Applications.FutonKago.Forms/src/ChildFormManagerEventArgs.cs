/*
 * Carries the temporary input and result data as two settable properties; both stay null until a
 * caller sets them.
 */
using Dorlevel.Applications.FutonKago.Data;
using System;

namespace Dorlevel.Applications.FutonKago.Forms
{
    /// <summary>
    /// 子画面で確定された一時データを本データへ渡すイベントの引数です。
    /// </summary>
    public class ChildFormManagerEventArgs : EventArgs
    {
        public FutonKagoApplicationData TempolaryApplicationData { get; set; }

        public FutonKagoApplicationResultData TempolaryResultData { get; set; }
    }
}
