/*
 * Builds the sliding-stability section of the report: tagged blocks are copied from a template
 * document into the output document, and their placeholders are then filled in. Which blocks go in
 * depends on the input. DividesKago picks A3 or A4 and clears one of the A1/A2 regions. The Donou
 * evaluation method adds block F with its per-rank table. A negative horizontal total on row 0
 * adds E3. Placeholder values come from EachRow[0] and from the input data. Chapter and table
 * numbers are rewritten last, after every block has been copied in.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Print.DocXUtils;
using Novacode;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FutonKago.Prints.Generators
{
    /// <summary>
    /// 外的安定(滑動)に対する検討書ブロック生成クラス
    /// </summary>
    public class SlidingBlockGenerator : DocumentBlockGeneratorBase
    {
        // アプリケーションデータ
        private FutonKagoApplicationData _applicationData;
        /// <summary>
        /// Results per rank, indexed by rank - 1, so EachRow[0] is rank 1 and supplies every
        /// representative value below.
        /// </summary>
        private FutonKagoApplicationResultData _applicationResultData;
        /// <summary>
        /// Joined to a fixed file name with a backslash by plain string concatenation.
        /// </summary>
        private string _templateFolder;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="replacementTable">置き換えテーブル</param>
        /// <param name="applicationData">アプリケーションデータ</param>
        /// <param name="applicationResultData">アプリケーション結果データ</param>
        /// <param name="templateFolder">テンプレートファイルフォルダのパス</param>
        public SlidingBlockGenerator(ReplacementTable replacementTable,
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
            // 外的安定(滑動)に対する検討テンプレートを開く
            using DocX template = DocX.Load(_templateFolder + @"\外的安定(滑動)に対する検討テンプレート.docx");

            // 箇所Aは分岐なしで必ず挿入
            copyBLOCK(docX, template, "##BLOCK_A##");

            // 被り厚を段落ちにより分割しない場合
            if (!_applicationData.DividesKago)
            {
                // 各段の分は削除
                _docXHelper.RemoveBlock(docX, "##BLOCK_A2##");
                // One of A1 and A2 goes through RemoveBlock and the other through RemoveBlockTag,
                // and the else branch swaps the pair, so the two branches must be changed
                // together.
                _docXHelper.RemoveBlockTag(docX, "##BLOCK_A1##");
                // 箇所A3を挿入
                copyBLOCK(docX, template, "##BLOCK_A3##");
                // divides属性を消す
                docX.ReplaceText("#divides#", "");
            }
            else
            {
                // 被り厚を段落ちにより分割する場合
                _docXHelper.RemoveBlock(docX, "##BLOCK_A1##");
                // Mirror of the branch above: A1 is removed and A2 goes through RemoveBlockTag.
                _docXHelper.RemoveBlockTag(docX, "##BLOCK_A2##");
                copyBLOCK(docX, template, "##BLOCK_A4##");
                // divides属性を"各段の"にする
                docX.ReplaceText("#divides#", "各段の");
            }

            // 一段目に対する検討の場合か
            bool is1stPointEvaluatedMethod = _applicationData.SlidingEvaluateMethod == ReferencesBookType.Donou;
            // 箇所Bを挿入
            if (is1stPointEvaluatedMethod)
            {
                // Blocks B and F, along with the "1段目に対する" wording, appear only for the Donou
                // evaluation method.
                copyBLOCK(docX, template, "##BLOCK_B##");
            }
            // 箇所Cを挿入
            copyBLOCK(docX, template, "##BLOCK_C##");
            // divide属性を置き換え
            docX.ReplaceText("#divide#", is1stPointEvaluatedMethod ? "1段目に対する" : "");

            // 水平力の総和が負の場合
            if (_applicationResultData.EachRow[0].Total.TotalHorizontalForce < 0)
            {
                // 箇所E3を挿入
                copyBLOCK(docX, template, "##BLOCK_E3##");
            }
            // 箇所Eを挿入
            copyBLOCK(docX, template, "##BLOCK_E##");

            // Second test of the same flag: block F goes on a new page, after blocks C and E, and
            // holds the per-rank table.
            if (is1stPointEvaluatedMethod)
            {
                // The break comes before block F is copied, so the block starts on the new page.
                docX.InsertPageBreak();
                // page is passed by ref, so counting the break here keeps the caller's page number
                // in step.
                page++;
                copyBLOCK(docX, template, "##BLOCK_F##");
                // Relies on block F ending with its table, so the last table in the document is
                // the one just copied.
                Table tableF = docX.Tables.Last();
                // 列幅を記憶
                List<double> columnWidths = tableF.ColumnWidths;
                // One fixed height for every added row, whereas the total-load tables copy the
                // template row's height.
                double rowHeight = 26.46;

                // 段のループ
                for (int rank = _applicationData.N; rank > 0; rank--)
                {
                    // Ranks run downward, so with N = 3 the rows read 3, 2, 1 from EachRow[2],
                    // [1], [0]. The ct column shows the input value only on the rank 1 row and a
                    // dash on every other row.
                    int index = rank - 1;
                    RowCalculationData rowCalculationData = _applicationResultData.EachRow[index];
                    // 新規行
                    Row newRow = tableF.InsertRow();
                    // 行の高さを揃えて置く
                    newRow.Height = rowHeight;

                    // 1列目（番号)
                    setTextCellTimesNewRoman(newRow.Cells[0], rank.ToString());
                    // 2列目（鉛直力の総和)
                    setTextCellTimesNewRoman(newRow.Cells[1], rowCalculationData.Total.TotalVerticalForce.ToString("0.000"));
                    // 3列目（水平力の総和)
                    setTextCellTimesNewRoman(newRow.Cells[2], rowCalculationData.Total.TotalHorizontalForce.ToString("0.000"));
                    // 4列目（摩擦抵抗力)
                    setTextCellTimesNewRoman(newRow.Cells[3], rowCalculationData.Sliding.My.ToString("0.000"));
                    // 5列目（ct)
                    setTextCellTimesNewRoman(newRow.Cells[4], rank == 1 ? _applicationData.Ct.ToString("0.0") : "―");
                    // 6列目（安定率)
                    setTextCellTimesNewRoman(newRow.Cells[5], rowCalculationData.Sliding.Fs.ToString("0.000"));
                    // 7列目（判定)
                    setTextCellTimesNewRoman(newRow.Cells[6], rowCalculationData.Sliding.Safe ? "OK" : "OUT");
                }
                // 列幅を反映
                for (int columnIndex = 0; columnIndex < columnWidths.Count; columnIndex++)
                {
                    // Reapplies the width recorded for each column before the rows were inserted.
                    tableF.SetColumnWidth(columnIndex, columnWidths[columnIndex]);
                }
            }

            // 代表値の置き換え
            // ΣV
            docX.ReplaceText("#sigmaV#", customString(_applicationResultData.EachRow[0].Total.TotalVerticalForce, "0.000"));
            // My
            docX.ReplaceText("#my#", customString(_applicationData.My3, _applicationData.DividesKago ? "0.000" : "0.00"));
            // ｃｔ
            docX.ReplaceText("#c#", customString(_applicationData.Ct, "0.0"));
            // Ｂ
            docX.ReplaceText("#b#", customString(_applicationData.B2, "0.000"));
            // ΣＨ
            docX.ReplaceText("#sigmaH#", customString(_applicationResultData.EachRow[0].Total.TotalHorizontalForce, "0.000"));
            // Ｆs
            docX.ReplaceText("#fs#", customString(_applicationResultData.EachRow[0].Sliding.Fs, "0.000"));
            // 絶対値記号
            bool isNegative = _applicationResultData.EachRow[0].Total.TotalHorizontalForce < 0;
            // The bars frame ΣH only when row 0's horizontal total is negative, the same test that
            // added block E3 above.
            docX.ReplaceText("#absSymbol#", isNegative ? "|" : "");
            // 判定
            bool isSafe = _applicationResultData.EachRow[0].Sliding.Safe;
            // Safe sets both the OK/OUT text and the sign between Fs and the allowed factor: ≧
            // when safe, ＜ otherwise.
            docX.ReplaceText("#safe#", isSafe ? "OK" : "OUT");
            // 不等号
            docX.ReplaceText("#inequality#", isSafe ? "≧" : "＜");
            // fs
            docX.ReplaceText("#fsTolerance#", customString(_applicationData.SlidingSafetyFactor, "0.00"));

            // 章番号書き換え
            _docXHelper.ReplaceWithChapterNumber(docX, chapterInfos, chapterCounter);
            // 図表番号置き換え
            _docXHelper.ReplaceWithTableNumber(docX, chapterInfos);
        }

        /// <summary>
        /// 数値を文字列に変換（負の値は−記号付き）
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="format">書式</param>
        /// <param name="addBracket">負の値を括弧で囲むか</param>
        /// <returns>文字列</returns>
        private string customString(double value, string format, bool addBracket = false)
        {
            // A negative value is written as '−' followed by its formatted absolute value, so
            // -1.2345 with "0.000" gives "−1.235", or "(−1.235)" with addBracket. A value such as
            // -0.0001 still takes the negative path and prints "−0.000".
            string text;
            if (value >= 0)
            {
                text = value.ToString(format);
            }
            else
            {
                text = "−" + Math.Abs(value).ToString(format);
            }
            if (addBracket && value < 0)
            {
                text = "(" + text + ")";
            }
            return text;
        }

        /// <summary>
        /// Cell内テキスト処理 Times New Roman版
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="text">テキスト</param>
        private void setTextCellTimesNewRoman(Cell cell, string text)
        {
            setTextCell(cell, text);
            // setTextCell appends to the first paragraph, while the font is set on the last; in a
            // single-paragraph cell these are the same paragraph.
            cell.Paragraphs.Last().Font("Times New Roman");
        }

        /// <summary>
        /// Cell内テキスト処理 MS Mincho版
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="text">テキスト</param>
        private void setTextCellMSMincho(Cell cell, string text)
        {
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
            // The text is added after whatever the cell's first paragraph already holds, then set
            // to 9 pt and centred horizontally on the paragraph and vertically on the cell.
            Paragraph paragraph = cell.Paragraphs.First().Append(text);
            paragraph.FontSize(9);
            paragraph.Alignment = Alignment.center;
            cell.VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
