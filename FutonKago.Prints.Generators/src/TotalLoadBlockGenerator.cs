/*
 * Builds the load-aggregation section of the report from a template document, with the layout
 * chosen by DividesKago. When the flag is set, blocks A and C are copied and each of their tables
 * gets one row per rank, from N down to 1. Table A lists vertical and horizontal forces, and table
 * C lists resisting and overturning moments. When the flag is not set, text block E is copied and
 * its placeholders are filled from row 0's totals alone. In both layouts a load type switched off
 * in the input is shown as "―". Chapter and table numbers are rewritten once the content is in
 * place.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Print.DocXUtils;
using Novacode;
using System.Collections.Generic;
using System.Linq;

namespace FutonKago.Prints.Generators
{
    /// <summary>
    /// 作用荷重集計ブロック生成クラス
    /// </summary>
    public class TotalLoadBlockGenerator : DocumentBlockGeneratorBase
    {
        // アプリケーションデータ
        private FutonKagoApplicationData _applicationData;
        /// <summary>
        /// Per-rank totals read at rank - 1; the undivided layout uses only EachRow[0].
        /// </summary>
        private FutonKagoApplicationResultData _applicationResultData;
        /// <summary>
        /// Joined to a fixed template file name with a backslash by plain concatenation.
        /// </summary>
        private string _templateFolder;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="replacementTable">置き換えテーブル</param>
        /// <param name="applicationData">アプリケーションデータ</param>
        /// <param name="applicationResultData">アプリケーション結果データ</param>
        /// <param name="templateFolder">テンプレートファイルフォルダのパス</param>
        public TotalLoadBlockGenerator(ReplacementTable replacementTable,
                                       FutonKagoApplicationData applicationData,
                                       FutonKagoApplicationResultData applicationResultData,
                                       string templateFolder)
            : base(replacementTable)
        {
            _replacementTable = replacementTable;
            _applicationData = applicationData;
            _applicationResultData = applicationResultData;
            _templateFolder = templateFolder;
        }

        /// <summary>
        /// オーバーライドドキュメント生成処理
        /// </summary>
        /// <param name="docX">ドキュメント</param>
        /// <param name="chapterInfos">章番号情報リスト</param>
        /// <param name="chapterCounter">章番号カウンタ</param>
        /// <param name="page">頁数</param>
        protected override void generateDocument(DocX docX, List<ChapterInfo> chapterInfos, List<int> chapterCounter, ref int page)
        {
            // 作用荷重の集計のテンプレートを開く
            using DocX template = DocX.Load(_templateFolder + @"\作用荷重の集計テンプレート.docx");
            // Both branches test the same earth, water and fluid flags, but only the undivided
            // text block also checks DuringEarthquake for the kago horizontal force and
            // overturning moment.
            if (_applicationData.DividesKago) // 被り厚を段落ちにより分割する場合
            {
                // 記述箇所A
                copyBLOCK(docX, template, "##BLOCK_A##");
                // Relies on block A ending with its table, so the last table in the document is
                // the one just copied.
                Table tableA = docX.Tables.Last();
                // 列幅を記録
                List<double> columnWidths = tableA.ColumnWidths;
                // The height of the template table's last row is read before any insertion, so
                // every added row matches the template row.
                double rowHeight = tableA.Rows.Last().Height;

                // 段ごとの結果
                for (int rank = _applicationData.N; rank > 0; rank--)
                {
                    // With N = 2 the loop fills rank 2 from EachRow[1], then rank 1 from
                    // EachRow[0]. A column shows "―" when its load is off, and the water vertical
                    // column needs both water flags. A water value that is null prints 0.000
                    // through GetValueOrDefault.
                    int index = rank - 1;
                    // 段分の合算値
                    TotalLoadData totalLoadData = _applicationResultData.EachRow[index].Total;

                    // 新規行
                    Row newRow = tableA.InsertRow();
                    // 行の高さを揃えて置く
                    newRow.Height = rowHeight;

                    // -- 表示制御部 --
                    // 土圧を考慮するか
                    bool considersSoilPressure = _applicationData.ConsidersEarthPressure;
                    // 水圧荷重として、鉛直力を考慮するか
                    bool considersWaterPressureVerticalForce = _applicationData.ConsidersWaterPressure && _applicationData.ConsidersWaterPressureVerticalForce;
                    // 水圧を考慮するか
                    bool considersWaterPressure = _applicationData.ConsidersWaterPressure;
                    // 流体力を考慮するか
                    bool considersFluidPressure = _applicationData.ConsidersFruid;

                    // 1列目（番号)
                    setTextCellTimesNewRoman(newRow.Cells[0], rank.ToString());
                    // 2列目（被り厚 鉛直力)
                    setTextCellTimesNewRoman(newRow.Cells[1], totalLoadData.KagoVerticalForce.ToString("0.000"));
                    // 3列目（土圧 鉛直力)
                    setTextCellTimesNewRoman(newRow.Cells[2], considersSoilPressure ? totalLoadData.SoilVerticalForce.ToString("0.000") : "―");
                    // 4列目（水圧荷重<鉛直力の場合> 鉛直力)
                    // Under TMY only row 0 carries water: the other rows have none and print 0.000.
                    setTextCellTimesNewRoman(newRow.Cells[3], considersWaterPressureVerticalForce ? totalLoadData.WaterVerticalForce.GetValueOrDefault().ToString("0.000") : "―");
                    // 5列目（鉛直力の総和 鉛直力)
                    setTextCellTimesNewRoman(newRow.Cells[4], totalLoadData.TotalVerticalForce.ToString("0.000"));
                    // 6列目（土圧 水平力)
                    setTextCellTimesNewRoman(newRow.Cells[5], considersSoilPressure ? totalLoadData.SoilHorizontalForce.ToString("0.000") : "―");
                    // 7列目（水圧 水平力)
                    setTextCellTimesNewRoman(newRow.Cells[6], considersWaterPressure ? totalLoadData.WaterHorizontalForce.GetValueOrDefault().ToString("0.000") : "―");
                    // 8列目（流体力 水平力)
                    setTextCellTimesNewRoman(newRow.Cells[7], considersFluidPressure ? ((double)totalLoadData.FluidHorizontalForce).ToString("0.000") : "―");
                    // 9列目（水平力の総和)
                    setTextCellTimesNewRoman(newRow.Cells[8], totalLoadData.TotalHorizontalForce.ToString("0.000"));
                }

                // 列幅を反映
                for (int columnIndex = 0; columnIndex < columnWidths.Count; columnIndex++)
                {
                    // Puts back each column width recorded before the loop, after all rows have
                    // been added.
                    tableA.SetColumnWidth(columnIndex, columnWidths[columnIndex]);
                }

                // 記述箇所C
                copyBLOCK(docX, template, "##BLOCK_C##");
                // Same procedure for block C, which must likewise end with its table; it holds
                // moments rather than forces.
                Table tableC = docX.Tables.Last();
                // 列幅を記録
                List<double> columnWidths2 = tableC.ColumnWidths;
                // Height taken from the template table's last row before insertion, as for table
                // A.
                double rowHeight2 = tableC.Rows.Last().Height;
                // Same downward rank order as table A, so both tables list ranks in the same
                // sequence.
                for (int rank = _applicationData.N; rank > 0; rank--)
                {
                    // Column layout mirrors table A: resisting moments in columns 2 to 5 and
                    // overturning moments in 6 to 9, gated by the same flags.
                    int index = rank - 1;
                    // 段分の合算値
                    TotalLoadData totalLoadData = _applicationResultData.EachRow[index].Total;

                    // 新規行
                    Row newRow = tableC.InsertRow();
                    // 行の高さを揃えて置く
                    newRow.Height = rowHeight2;

                    // -- 表示制御部 --
                    // 土圧を考慮するか
                    bool considersSoilPressure = _applicationData.ConsidersEarthPressure;
                    // 水圧荷重として、鉛直力を考慮するか
                    bool considersWaterPressureVerticalForce = _applicationData.ConsidersWaterPressure && _applicationData.ConsidersWaterPressureVerticalForce;
                    // 水圧を考慮するか
                    bool considersWaterPressure = _applicationData.ConsidersWaterPressure;
                    // 流体力を考慮するか
                    bool considersFluidPressure = _applicationData.ConsidersFruid;

                    // 1列目（番号)
                    setTextCellTimesNewRoman(newRow.Cells[0], rank.ToString());
                    // 2列目（被り厚 抵抗モーメント)
                    setTextCellTimesNewRoman(newRow.Cells[1], totalLoadData.KagoResistingMoment.ToString("0.000"));
                    // 3列目（土圧 抵抗モーメント)
                    setTextCellTimesNewRoman(newRow.Cells[2], considersSoilPressure ? totalLoadData.SoilResistingMoment.ToString("0.000") : "―");
                    // 4列目（水圧荷重<鉛直力の場合> 抵抗モーメント)
                    setTextCellTimesNewRoman(newRow.Cells[3], considersWaterPressureVerticalForce ? totalLoadData.WaterResistingMoment.GetValueOrDefault().ToString("0.000") : "―");
                    // 5列目（抵抗モーメントの総和)
                    setTextCellTimesNewRoman(newRow.Cells[4], totalLoadData.TotalResistingMoment.ToString("0.000"));
                    // 6列目（土圧 転覆モーメント)
                    setTextCellTimesNewRoman(newRow.Cells[5], considersSoilPressure ? totalLoadData.SoilOverturningMoment.ToString("0.000") : "―");
                    // 7列目（水圧 転覆モーメント)
                    setTextCellTimesNewRoman(newRow.Cells[6], considersWaterPressure ? totalLoadData.WaterOverturningMoment.GetValueOrDefault().ToString("0.000") : "―");
                    // 8列目（流体力 転覆モーメント)
                    setTextCellTimesNewRoman(newRow.Cells[7], considersFluidPressure ? ((double)totalLoadData.FluidOverturningMoment).ToString("0.000") : "―");
                    // 9列目（転覆モーメントの総和)
                    setTextCellTimesNewRoman(newRow.Cells[8], totalLoadData.TotalOverturningMoment.ToString("0.000"));
                }

                // 列幅を反映
                for (int columnIndex = 0; columnIndex < columnWidths2.Count; columnIndex++)
                {
                    // Reapplies each width recorded for table C before its rows were inserted.
                    tableC.SetColumnWidth(columnIndex, columnWidths2[columnIndex]);
                }
            }
            else // 被り厚を段落ちにより分割しない場合
            {
                // 記述内容E
                copyBLOCK(docX, template, "##BLOCK_E##");
                // １段目の集計データを取得
                TotalLoadData totalLoadData = _applicationResultData.EachRow[0].Total;

                // 被り厚(鉛直力)挿入
                docX.ReplaceText("#kagoV#", totalLoadData.KagoVerticalForce.ToString("0.000"));
                // Without the earthquake case, the kago horizontal force and overturning moment
                // use "―" as a custom format. It has no digit placeholders, so for a non-negative
                // value the output is the dash alone and no number is shown.
                if (_applicationData.DuringEarthquake) // 地震時を考慮する場合
                {
                    // 被り厚(水平力)挿入
                    docX.ReplaceText("#kagoH#", totalLoadData.KagoHorizontalForce.ToString("0.000"));
                    // 被り厚(転覆モーメント)挿入
                    docX.ReplaceText("#kagoMo#", totalLoadData.KagoOverturningMoment.ToString("0.000"));
                }
                else // 地震時を考慮しない場合
                {
                    // 被り厚(水平力)挿入
                    docX.ReplaceText("#kagoH#", totalLoadData.KagoHorizontalForce.ToString("―"));
                    // 被り厚(転覆モーメント)挿入
                    docX.ReplaceText("#kagoMo#", totalLoadData.KagoOverturningMoment.ToString("―"));
                }

                // Earth pressure feeds all four quantities, so its four placeholders switch
                // together between values and dashes.
                if (_applicationData.ConsidersEarthPressure) // 土圧を考慮するか
                {
                    // 土圧鉛直力挿入
                    docX.ReplaceText("#doatsuV#", totalLoadData.SoilVerticalForce.ToString("0.000"));
                    // 土圧抵抗モーメント挿入
                    docX.ReplaceText("#doatsuMr#", totalLoadData.SoilResistingMoment.ToString("0.000"));
                    // 土圧転覆モーメント挿入
                    docX.ReplaceText("#doatsuMo#", totalLoadData.SoilOverturningMoment.ToString("0.000"));
                    // 土圧水平力挿入
                    docX.ReplaceText("#doatsuH#", totalLoadData.SoilHorizontalForce.ToString("0.000"));
                }
                else // 土圧を考慮しないか
                {
                    // 土圧鉛直力挿入
                    docX.ReplaceText("#doatsuV#", "―");
                    // 土圧抵抗モーメント挿入
                    docX.ReplaceText("#doatsuMr#", "―");
                    // 土圧転覆モーメント挿入
                    docX.ReplaceText("#doatsuMo#", "―");
                    // 土圧水平力挿入
                    docX.ReplaceText("#doatsuH#", "―");
                }

                // As in the table columns, the water vertical force and its resisting moment need
                // both water flags. Here the nullable values are converted with an explicit cast
                // rather than GetValueOrDefault, so they must hold a value whenever both flags are
                // set.
                if (_applicationData.ConsidersWaterPressure && _applicationData.ConsidersWaterPressureVerticalForce) // 水圧の鉛直力を考慮する場合
                {
                    // 水圧鉛直力挿入
                    docX.ReplaceText("#waterV#", ((double)totalLoadData.WaterVerticalForce).ToString("0.000"));
                    // 水圧抵抗モーメント挿入
                    docX.ReplaceText("#waterMr#", ((double)totalLoadData.WaterResistingMoment).ToString("0.000"));
                }
                else // 水圧の鉛直力を考慮しない場合
                {
                    // 水圧鉛直力挿入
                    docX.ReplaceText("#waterV#", "―");
                    // 水圧抵抗モーメント挿入
                    docX.ReplaceText("#waterMr#", "―");
                }

                // 総和鉛直力挿入
                docX.ReplaceText("#totalV#", totalLoadData.TotalVerticalForce.ToString("0.000"));

                // The horizontal water force and overturning moment need only
                // ConsidersWaterPressure, and are converted by cast in the same way.
                if (_applicationData.ConsidersWaterPressure) //水圧を考慮する場合
                {
                    // 水圧水平力挿入
                    docX.ReplaceText("#waterH#", ((double)totalLoadData.WaterHorizontalForce).ToString("0.000"));
                    // 水圧転覆モーメント挿入
                    docX.ReplaceText("#waterMo#", ((double)totalLoadData.WaterOverturningMoment).ToString("0.000"));
                }
                else // 水圧を考慮しない場合
                {
                    // 水圧水平力挿入
                    docX.ReplaceText("#waterH#", "―");
                    // 水圧転覆モーメント挿入
                    docX.ReplaceText("#waterMo#", "―");
                }

                // ConsidersFruid gates the fluid horizontal force and overturning moment; with it
                // off, both placeholders get the dash.
                if (_applicationData.ConsidersFruid) // 流体力を考慮する場合
                {
                    // 流体力水平力挿入
                    docX.ReplaceText("#fluidH#", ((double)totalLoadData.FluidHorizontalForce).ToString("0.000"));
                    // 流体力転覆モーメント挿入
                    docX.ReplaceText("#fluidMo#", ((double)totalLoadData.FluidOverturningMoment).ToString("0.000"));
                }
                else // 流体力を考慮しない場合
                {
                    // 流体力水平力挿入
                    docX.ReplaceText("#fluidH#", "―");
                    // 流体力転覆モーメント挿入
                    docX.ReplaceText("#fluidMo#", "―");
                }

                // 総和水平力挿入
                docX.ReplaceText("#totalH#", totalLoadData.TotalHorizontalForce.ToString("0.000"));
                // 被り厚抵抗モーメント挿入
                docX.ReplaceText("#kagoMr#", totalLoadData.KagoResistingMoment.ToString("0.000"));
                // 総和抵抗モーメント挿入
                docX.ReplaceText("#totalMr#", totalLoadData.TotalResistingMoment.ToString("0.000"));
                // 総和転覆モーメント挿入
                docX.ReplaceText("#totalMo#", totalLoadData.TotalOverturningMoment.ToString("0.000"));
            }

            // 章番号置き換え
            _docXHelper.ReplaceWithChapterNumber(docX, chapterInfos, chapterCounter);
            // 図表番号置き換え
            _docXHelper.ReplaceWithTableNumber(docX, chapterInfos);
        }

        /// <summary>
        /// Cell内テキスト処理 Times New Roman版
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="text">テキスト</param>
        private void setTextCellTimesNewRoman(Cell cell, string text)
        {
            // setTextCell appends to the first paragraph, while the font goes on the last; in a
            // single-paragraph cell they coincide.
            setTextCell(cell, text);
            cell.Paragraphs.Last().Font("Times New Roman");
        }

        /// <summary>
        /// Cell内テキスト処理 MS Mincho版
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="text">テキスト</param>
        private void setTextCellMSMincho(Cell cell, string text)
        {
            // Same layout as the Times New Roman variant, with the Mincho font name written in
            // Japanese.
            setTextCell(cell, text);
            cell.Paragraphs.Last().Font("ＭＳ 明朝");
        }

        /// <summary>
        /// Cell内テキスト処理
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="text">テキスト</param>
        private void setTextCell(Cell cell, string text)
        {
            // The text is added after any existing content of the cell's first paragraph, which is
            // then sized to 9 pt.
            Paragraph paragraph = cell.Paragraphs.First().Append(text);
            paragraph.FontSize(9);
            // Horizontal centring is set on the paragraph and vertical centring on the cell
            // itself.
            paragraph.Alignment = Alignment.center;
            cell.VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
