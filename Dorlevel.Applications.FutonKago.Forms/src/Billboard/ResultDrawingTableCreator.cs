using Dorlevel.Applications.FutonKago.Data;
using System;
using System.Collections.Generic;

namespace Dorlevel.Applications.FutonKago.Forms.Billboard
{
    /// <summary>
    /// 計算結果の表を作ります。1行が1つの照査で、列は照査項目、計算値、許容値、判定です。各段の
    /// 転倒と滑動 (段は下から数えます)、支持力、照査方法によって圧縮応力、掃流力の順に並びます。
    /// </summary>
    public static class ResultDrawingTableCreator
    {
        public static readonly string[] Headers = { "照査項目", "計算値", "許容値", "判定" };

        /// <summary>
        /// The table has one line per check of the design, under the header line.
        /// </summary>
        public static DrawingTable Create(FutonKagoApplicationData data, FutonKagoApplicationResultData result)
        {
            List<string[]> lines = GetCheckLines(data, result);
            DrawingTable table = new DrawingTable(lines.Count + 1, Headers.Length);
            for (int c = 0; c < Headers.Length; c++)
            {
                table.Texts[0, c] = Headers[c];
            }
            UpdateCells(table, data, result);
            return table;
        }

        /// <summary>
        /// Writes the checks of result into the lines the table has; checks beyond them are left out.
        /// </summary>
        public static void UpdateCells(DrawingTable table, FutonKagoApplicationData data, FutonKagoApplicationResultData result)
        {
            List<string[]> lines = GetCheckLines(data, result);
            for (int r = 1; r < table.RowCount; r++)
            {
                for (int c = 0; c < Headers.Length; c++)
                {
                    table.Texts[r, c] = r <= lines.Count ? lines[r - 1][c] : "";
                    table.Warnings[r, c] = r <= lines.Count && lines[r - 1][3] == "NG";
                }
            }
        }

        /// <summary>
        /// The checks of the design, each {項目, 計算値, 許容値, 判定}: which checks there are follows the
        /// data; the values and judgements are "-" while the result is not calculated.
        /// </summary>
        public static List<string[]> GetCheckLines(FutonKagoApplicationData data, FutonKagoApplicationResultData result)
        {
            List<string[]> lines = new List<string[]>();
            bool calculated = result != null && result.HasCalculated;
            bool checksFs = data.OverturningEvaluateMethod == ReferencesBookType.Jakago || data.OverturningEvaluateMethod == ReferencesBookType.TMY;
            // A quadrangle wall, and any wall under the TMY reference, is checked as one body, on the first row only.
            bool eachRow = data.KagoMethod == KagoMethodType.Manual && data.ReferenceBook != ReferencesBookType.TMY;
            int count = eachRow ? data.N : 1;
            for (int i = 0; i < count; i++)
            {
                RowCalculationData row = calculated && i < result.EachRow.Count ? result.EachRow[i] : null;
                string stair = eachRow ? " (" + (i + 1) + "段目)" : "";
                // These test the distance d from the toe, which must reach the limit; the others
                // test the eccentricity e, which must stay within it.
                bool checksD = data.OverturningEvaluateMethod == ReferencesBookType.TMY ||
                    (data.OverturningEvaluateMethod == ReferencesBookType.Dourodokou && row != null && row.Alpha < 0);
                lines.Add(line("転倒 " + (checksD ? "d" : "e") + stair, row != null, () => row.Overturning.DorE, checksD ? "≧ " : "≦ ",
                    () => row.Overturning.ToleranceDorE, () => row.Overturning.SafeDorE));
                if (checksFs)
                {
                    lines.Add(line("転倒 Fs" + stair, row != null, () => row.Overturning.Fs, "≧ ", () => data.OverturningSafetyFactor, () => row.Overturning.SafeFs));
                }
                lines.Add(line("滑動 Fs" + stair, row != null, () => row.Sliding.Fs, "≧ ", () => data.SlidingSafetyFactor, () => row.Sliding.Safe));
            }
            if (data.BearingCapacityEvaluateMethod == ReferencesBookType.Donou || data.BearingCapacityEvaluateMethod == ReferencesBookType.Rubblenet)
            {
                lines.Add(line("支持力 Fs", calculated, () => result.Bearing.Fs, "≧ ", () => data.BearingSafetyFactor, () => result.Bearing.Safe));
            }
            else
            {
                double qa = data.DuringEarthquake ? MathUtils.RoundOff(data.SmallQa * data.SmallQaEarthquakeFactor, 3, 1e-8) : data.SmallQa;
                lines.Add(line("支持力 q (kN/m²)", calculated, () => result.Bearing.QMax, "≦ ", () => qa, () => result.Bearing.Safe));
            }
            if (data.CompressiveEvaluateMethod == ReferencesBookType.Donou || data.CompressiveEvaluateMethod == ReferencesBookType.Rubblenet)
            {
                lines.Add(line("圧縮応力 Fs", calculated, () => result.Compressive.Fs, "≧ ", () => data.CompressiveSafetyFactor, () => result.Compressive.Safe));
            }
            if (data.CalculatesTractive)
            {
                lines.Add(line("掃流力 必要粒径 (m)", calculated, () => Math.Max(result.Tractive.Dm1, result.Tractive.Dm2 ?? result.Tractive.Dm1),
                    "≦ ", () => data.Dm, () => result.Tractive.Safe));
            }
            return lines;
        }

        private static string[] line(string name, bool calculated, Func<double> value, string relation, Func<double> limit, Func<bool> safe)
        {
            if (!calculated)
            {
                return new string[] { name, "-", "-", "-" };
            }
            return new string[] { name, format(value()), relation + format(limit()), safe() ? "OK" : "NG" };
        }

        private static string format(double value)
        {
            if (double.IsInfinity(value))
            {
                return value > 0 ? "∞" : "-∞";
            }
            return value.ToString("0.000");
        }
    }
}
