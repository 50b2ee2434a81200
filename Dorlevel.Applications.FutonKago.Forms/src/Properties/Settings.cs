/*
 * Keeps three per-user on/off settings on one shared instance. Each property reads and writes its
 * value through the base indexer under its own name. The attribute's default string is used until
 * a value has been saved.
 */
using System.Configuration;

namespace Dorlevel.Applications.FutonKago.Forms.Properties
{
    /// <summary>
    /// ユーザー設定です。MainForm が起動時に読み、終了時に書き戻します。
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that the indexer may be used from more than one
        /// thread.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool RealtimeCalculation
        {
            get { return (bool)this["RealtimeCalculation"]; }
            set { this["RealtimeCalculation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool RibbonMinimizedMode
        {
            get { return (bool)this["RibbonMinimizedMode"]; }
            set { this["RibbonMinimizedMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool RibonQATLocationIsAbobe
        {
            get { return (bool)this["RibonQATLocationIsAbobe"]; }
            set { this["RibonQATLocationIsAbobe"] = value; }
        }
    }
}
