/*
 * Reads tab-separated key and value lines from a text file next to the program and writes each
 * recognized value into one field of a TankaSetting. Lines with other keys are passed over.
 */
using Dorlevel.Applications.FutonKago.Esty;
using System;
using System.Globalization;
using System.IO;

namespace Dorlevel.Applications.FutonKago.Forms
{
    /// <summary>
    /// 単価・歩掛の設定ファイルです。固定値はプログラムと同じフォルダの TankaSettingFixed.txt に
    /// 「項目&lt;TAB&gt;値」の行で書かれています。
    /// </summary>
    public static class TankaSettingFile
    {
        public const string FixedFileName = "TankaSettingFixed.txt";

        /// <summary>
        /// Reads the fixed values into setting; a null setting is replaced by a new one first.
        /// </summary>
        public static void LoadFixed(ref TankaSetting setting)
        {
            if (setting == null)
            {
                setting = new TankaSetting();
            }
            // BaseDirectory makes the lookup independent of the current directory; a missing file
            // makes ReadAllLines throw.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FixedFileName);
            foreach (string line in File.ReadAllLines(path))
            {
                string[] item = line.Split('\t');
                // Comment lines and lines without a tab are skipped; columns after the second are
                // ignored.
                if (line.StartsWith("#") || item.Length < 2)
                {
                    continue;
                }
                // The invariant culture reads a dot as the decimal point whatever the locale; an
                // unparsable value throws, keeping the fields set by earlier lines.
                double value = double.Parse(item[1], CultureInfo.InvariantCulture);
                switch (item[0])
                {
                    case "Jakago.TumeK":
                        setting.Jakago.TumeK = value;
                        break;
                    case "TMY.TumeK":
                        setting.TMY.Values[(int)BugaTMY.EPrmTMY.TumeK] = value;
                        break;
                    case "TMY.MeshZoneK":
                        setting.TMY.Values[(int)BugaTMY.EPrmTMY.MeshZoneK] = value;
                        break;
                    case "TMY.NonwovenK":
                        setting.TMY.Values[(int)BugaTMY.EPrmTMY.NonwovenK] = value;
                        break;
                }
            }
        }
    }
}
