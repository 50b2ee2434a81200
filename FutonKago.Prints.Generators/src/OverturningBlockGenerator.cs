/*
 * Builds the overturning-stability section of a Word report from a template document.
 * generateDocument loads the template and switches on the application's overturning evaluation
 * method. Each branch calls copyBLOCK with one or more block markers, then fills the copied text's
 * placeholders from the first result row through customString. The Donou branch also adds one
 * table row per stage. Because DocX.ReplaceText works on the whole output document, each block has
 * to be copied before its placeholders are replaced. The method then removes the first paragraph
 * and renumbers chapters and tables. The constructor stores the input data and template folder in
 * fields that generateDocument reads.
 */
using DocX = Novacode.DocX;

using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Print.DocXUtils;

using System;
using System.Collections.Generic;
using System.Linq;

namespace FutonKago.Prints.Generators
{
    /// <summary>
    /// 外安定を出力するためのクラス
    /// </summary>
    public class OverturningBlockGenerator : DocumentBlockGeneratorBase
    {
        #region - Private Field -

        /// <summary>
        /// Input settings that choose the branch and the template wording. They are read-only after
        /// construction.
        /// </summary>
        private FutonKagoApplicationData _appData;
        /// <summary>
        /// Calculation results. Every branch reads EachRow[0], so the list must hold at least one
        /// row; the Donou table needs N rows.
        /// </summary>
        private FutonKagoApplicationResultData _resultData;
        /// <summary>
        /// Folder the template is loaded from. It is joined to the file name with a backslash, so
        /// it should not end with a separator.
        /// </summary>
        private string _templateFolder;
        #endregion

        /// <summary>
        /// Keeps the replacement table, application data, result data and template folder for
        /// generateDocument. No work happens here.
        /// </summary>
        public OverturningBlockGenerator(Dorlevel.Print.DocXUtils.ReplacementTable replacementTable, Dorlevel.Applications.FutonKago.Data.FutonKagoApplicationData applicationData, Dorlevel.Applications.FutonKago.Data.FutonKagoApplicationResultData applicationResultData, string templateFolder) : base(replacementTable)
        {
            // Also stored in the inherited field after being passed to the base constructor.
            _replacementTable = replacementTable;
            _appData = applicationData;
            _resultData = applicationResultData;
            _templateFolder = templateFolder;
        }


        // TemplateフォルダのファイルのBLOCKをdocXに転記
        protected override void generateDocument(DocX docX, List<ChapterInfo> chapterInfos, List<int> chapterCounter, ref int page)
        {
            // The template is opened on every call and disposed when the method returns. Blocks
            // are copied from it into docX, so it must stay open until the last copyBLOCK call.
            using var doc = DocX.Load(_templateFolder + "\\外的安定(転倒)に対する検討テンプレート.docx");

            // There is no default branch, so another evaluation method copies nothing. The
            // hidden-paragraph removal and renumbering below still run.
            switch (_appData.OverturningEvaluateMethod)
            {
                // The sign of Alpha on the first row picks between BLOCK_A and BLOCK_B, which use
                // different criteria.
                case ReferencesBookType.Dourodokou:
                    {
                        // As the calculator checks it: |e| for a non-negative α, d from the toe otherwise.
                        if (_resultData.EachRow[0].Alpha >= 0)
                        {
                            // ２８．４．３　外的安定の照査
                            // H型の出力テキストを作る
                            this.copyBLOCK(docX, doc, "##BLOCK_A##");

                            // The total resisting moment is printed without brackets and the
                            // overturning moment with brackets. For example, −12.3456 becomes
                            // "(−12.346)", so the subtracted term reads clearly.
                            docX.ReplaceText("#sigmaMr#", customString(_resultData.EachRow[0].Total.TotalResistingMoment, "0.000"));
                            docX.ReplaceText("#sigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000", true));
                            docX.ReplaceText("#sigmaV#", customString(_resultData.EachRow[0].Total.TotalVerticalForce, "0.000"));
                            // #d# and #adjustedSignD# show the same D value. Only the bracketed
                            // form wraps a negative D, e.g. −0.5 becomes "(−0.500)".
                            docX.ReplaceText("#d#", customString(_resultData.EachRow[0].D, "0.000"));

                            // This branch prints the result row's B. The Jakago and TMY branches
                            // print the input B2 instead.
                            docX.ReplaceText("#b2#", customString(_resultData.EachRow[0].B, "0.000"));
                            docX.ReplaceText("#adjustedSignD#", customString(_resultData.EachRow[0].D, "0.000", true));

                            docX.ReplaceText("#e#", customString(_resultData.EachRow[0].E, "0.000"));

                            // DorE is the value checked against the tolerance, and E is printed
                            // separately above. The two can differ, e.g. in sign.
                            docX.ReplaceText("#absE#", customString(_resultData.EachRow[0].Overturning.DorE, "0.000"));
                            docX.ReplaceText("#tolerance#", customString(_resultData.EachRow[0].Overturning.ToleranceDorE, "0.000"));

                            // Format "0" prints the tolerance divisor with no decimals.
                            docX.ReplaceText("#deno#", customString(_appData.DOrETolerance, "0"));

                            // 合力作用点位置が中央の1/3以下であるか
                            docX.ReplaceText("#safe#", _resultData.EachRow[0].Overturning.Safe ? "OK" : "OUT");
                            // OK pairs with ≦ and OUT with ＞, so the printed inequality always
                            // agrees with the verdict.
                            docX.ReplaceText("#inequality#", _resultData.EachRow[0].Overturning.Safe ? "≦" : "＞");
                        }
                        else
                        {
                            // BLOCK_B compares D from the toe against a lower limit, so it has
                            // different placeholders from BLOCK_A (no #e#, #absE# or #b2#).
                            this.copyBLOCK(docX, doc, "##BLOCK_B##");

                            // こっちはBLOCK_Aと違ってDの符号と不等号が逆
                            docX.ReplaceText("#normal#", _appData.DuringEarthquake == false ? "常" : "地震");
                            // In an earthquake case the printed criterion is ≧, otherwise strict
                            // ＞. #inequality# below uses the matching pair.
                            docX.ReplaceText("#sign#", _appData.DuringEarthquake==true ? "≧" : "＞");

                            docX.ReplaceText("#sigmaMr#", customString(_resultData.EachRow[0].Total.TotalResistingMoment, "0.000"));
                            // Same bracket rule as BLOCK_A: a negative overturning moment is shown
                            // as "(−x)".
                            docX.ReplaceText("#sigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000", true));
                            docX.ReplaceText("#sigmaV#", customString(_resultData.EachRow[0].Total.TotalVerticalForce, "0.000"));
                            docX.ReplaceText("#d#", customString(_resultData.EachRow[0].D, "0.000"));

                            docX.ReplaceText("#tolerance#", customString(_resultData.EachRow[0].Overturning.ToleranceDorE, "0.000"));
                            docX.ReplaceText("#deno#", customString(_appData.DOrETolerance, "0"));

                            // The four outcomes are complementary pairs. Under earthquake, OK
                            // shows ≧ and OUT shows ＜. Otherwise OK shows ＞ and OUT shows ≦. The
                            // OUT line therefore states the negation of the #sign# criterion.
                            if (_resultData.EachRow[0].Overturning.Safe)
                            {
                                docX.ReplaceText("#safe#", "OK");
                                docX.ReplaceText("#inequality#", _appData.DuringEarthquake ? "≧" : "＞");
                            }
                            else
                            {
                                docX.ReplaceText("#safe#", "OUT");
                                docX.ReplaceText("#inequality#", _appData.DuringEarthquake ? "＜" : "≦");
                            }
                        }
                    }
                    break;
                // Combines a safety-factor check (Fs) and a resultant-position check (e), each
                // with its own verdict.
                case ReferencesBookType.Jakago:
                    {
                        // C1 and C3 are always copied. C2 sits between them only when ΣMo is
                        // negative, so the blocks keep their order in the output.
                        this.copyBLOCK(docX, doc, "##BLOCK_C1##");

                        if (_resultData.EachRow[0].Total.TotalOverturningMoment < 0)
                        {
                            this.copyBLOCK(docX, doc, "##BLOCK_C2##");
                        }

                        this.copyBLOCK(docX, doc, "##BLOCK_C3##");
                        // Fills the extra sentence for a leaning wall. Any other wall type gets an
                        // empty string, so no placeholder text is left behind.
                        if (_appData.RetainingWall == RetainingWallType.Leaning)
                        {
                            docX.ReplaceText("#another#", "なお、もたれ式の場合、良好な背後地盤に設置すると考え、合力作用点位置が底版中央の1/3よりも後方であれば安定として検討する。");

                        } else
                        {
                            docX.ReplaceText("#another#", "");

                        }

                        // The required safety factor is an input value with two decimals. The
                        // computed Fs below has three.
                        docX.ReplaceText("#toleranceFs#", customString(_appData.OverturningSafetyFactor, "0.00"));
                        docX.ReplaceText("#sigmaMr#", customString(_resultData.EachRow[0].Total.TotalResistingMoment, "0.000"));
                        // Here #sigmaMo# is unbracketed. #adjustedSignSigmaMo# carries the
                        // bracketed form of the same moment.
                        docX.ReplaceText("#sigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000"));
                        docX.ReplaceText("#fs#", customString(_resultData.EachRow[0].Overturning.Fs, "0.000"));

                        docX.ReplaceText("#adjustedSignSigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000", true));
                        docX.ReplaceText("#sigmaV#", customString(_resultData.EachRow[0].Total.TotalVerticalForce, "0.000"));
                        docX.ReplaceText("#d#", customString(_resultData.EachRow[0].D, "0.000"));
                        // This branch prints B2 from the input data, not the result row's B.
                        docX.ReplaceText("#b2#", customString(_appData.B2, "0.000"));
                        docX.ReplaceText("#adjustedSignD#", customString(_resultData.EachRow[0].D, "0.000", true));
                        docX.ReplaceText("#pureE#", customString(_resultData.EachRow[0].E, "0.000"));

                        // SafeFs and SafeDorE are separate results, so the Fs verdict and the e
                        // verdict can differ on one report.
                        if (_resultData.EachRow[0].Overturning.SafeFs)
                        {
                            docX.ReplaceText("#safeFs#", "OK");
                            docX.ReplaceText("#inequalityFs#", "≧");
                        } else
                        {
                            docX.ReplaceText("#safeFs#", "OUT");
                            docX.ReplaceText("#inequalityFs#", "＜");
                        }

                        // #absE# is the checked DorE value and #toleranceE# its limit.
                        docX.ReplaceText("#absE#", customString(_resultData.EachRow[0].Overturning.DorE, "0.000"));
                        docX.ReplaceText("#toleranceE#", customString(_resultData.EachRow[0].Overturning.ToleranceDorE, "0.000"));
                        
                        // Only a leaning wall gets absolute-value bars around e in this standard.
                        if (_appData.RetainingWall == RetainingWallType.Leaning)
                        {
                            // The replacements for #absSymbol# fill both sides of e, so the
                            // template uses the placeholder around the value.
                            docX.ReplaceText("#absSymbol#", "|");
                        }
                        else
                        {
                            docX.ReplaceText("#absSymbol#", "");
                        }

                        if(_resultData.EachRow[0].Total.TotalOverturningMoment < 0)
                        {
                            // Bars around ΣMo are printed under the same negative-moment condition
                            // that adds BLOCK_C2.
                            docX.ReplaceText("#moAbsSymbol#", "|");
                        } else
                        {
                            docX.ReplaceText("#moAbsSymbol#", "");
                        }

                        if (_resultData.EachRow[0].Overturning.SafeDorE)
                        {
                            docX.ReplaceText("#safeE#", "OK");
                            docX.ReplaceText("#inequalityE#", "≦");
                        }
                        else
                        {
                            docX.ReplaceText("#safeE#", "OUT");
                            docX.ReplaceText("#inequalityE#", "＞");
                        }

                        // The tolerance divisor is set last. The template's placeholders are all
                        // replaced before the switch ends.
                        docX.ReplaceText("#deno#", customString(_appData.DOrETolerance, "0"));
                    }
                    break;
                // Prints a first-row summary, then a page break, then a table with one row per
                // stage.
                case ReferencesBookType.Donou:
                    #region - 15.2　外部安定の照査 -

                    {
                        // The summary values come from EachRow[0]. The per-stage table below reads
                        // every stage.
                        this.copyBLOCK(docX, doc, "##BLOCK_D##");

                        docX.ReplaceText("#sigmaMr#", customString(_resultData.EachRow[0].Total.TotalResistingMoment, "0.000"));
                        docX.ReplaceText("#sigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000", true));
                        docX.ReplaceText("#sigmaV#", customString(_resultData.EachRow[0].Total.TotalVerticalForce, "0.000"));

                        // #adjustedSignD# is replaced before #d#. The two placeholders differ in
                        // letters and case, so neither replacement touches the other.
                        docX.ReplaceText("#adjustedSignD#", customString(_resultData.EachRow[0].D, "0.000", true));
                        docX.ReplaceText("#d#", customString(_resultData.EachRow[0].D, "0.000"));

                        docX.ReplaceText("#b2#", customString(_resultData.EachRow[0].B, "0.000"));

                        docX.ReplaceText("#pureE#", customString(_resultData.EachRow[0].E, "0.000"));
                        docX.ReplaceText("#absE#", customString(_resultData.EachRow[0].Overturning.DorE, "0.000"));

                        docX.ReplaceText("#tolerance#", customString(_resultData.EachRow[0].Overturning.ToleranceDorE, "0.000"));

                        // H1 comes from the input data and is shown only in the Donou and
                        // Rubblenet summaries.
                        docX.ReplaceText("#h1#", customString(_appData.H1, "0.000"));
                        
                        // Same OK/≦ and OUT/＞ pairing as the other single-verdict branches.
                        if (_resultData.EachRow[0].Overturning.Safe)
                        {
                            docX.ReplaceText("#safe#", "OK");
                            docX.ReplaceText("#inequality#", "≦");

                        } else
                        {
                            docX.ReplaceText("#safe#", "OUT");
                            docX.ReplaceText("#inequality#", "＞");
                        }

                        // 改ページ
                        docX.InsertPageBreak();
                        // page is passed by reference, so the caller sees the extra page.
                        page++;

                        /*
                         * 改ページすると、レ点入替の関係でページが正しく認識されないので、
                         * ここでpageインクリメントする
                         */

                        this.copyBLOCK(docX, doc, "##BLOCK_D1##");
                        
                        // 最終テーブルに各段の結果行を追加
                        var lastTable = docX.Tables.Last();
                        // The template table's column widths are saved before rows are added, and
                        // reapplied after the loop so the table keeps the template's widths.
                        List<double> columnWidths = lastTable.ColumnWidths;

                        // Each new row copies the height of the table's last row before any rows
                        // are added, i.e. the template row.
                        double height = lastTable.Rows.Last().Height;
                        // Counts down from N, so rows are appended in the order N, N−1, …, 1. For
                        // N=3 the rows show stages 3, 2, 1, using EachRow[2], [1], [0]. EachRow
                        // needs at least N entries.
                        for (int i = _appData.N; i > 0; i--)
                        {
                            int index = i - 1;
                            Dorlevel.Applications.FutonKago.Data.RowCalculationData rowCal = _resultData.EachRow[index];

                            // The new row is appended at the end of the table. The template row
                            // stays above the new rows until it is removed after the loop.
                            Novacode.Row cloneRow = lastTable.InsertRow();
                            
                            // e・不等号・許容値の間の境界線を消す
                            var border = new Novacode.Border(Novacode.BorderStyle.Tcbs_none,Novacode.BorderSize.one, 1, System.Drawing.Color.Transparent);
                            // Clears the borders between cells 5, 6 and 7, so e, the inequality
                            // and the tolerance read as one expression. The row needs at least
                            // nine cells (0–8).
                            cloneRow.Cells[5].SetBorder(Novacode.TableCellBorderType.Right, border);
                            cloneRow.Cells[6].SetBorder(Novacode.TableCellBorderType.Left, border);
                            cloneRow.Cells[6].SetBorder(Novacode.TableCellBorderType.Right, border);
                            cloneRow.Cells[7].SetBorder(Novacode.TableCellBorderType.Left, border);

                            cloneRow.Height = height;

                            // One verdict drives both the inequality cell and the OK/OUT cell, so
                            // the two always agree.
                            bool safe = rowCal.Overturning.Safe;

                            // 段番号
                            setTextCellTimesNewRoman(cloneRow.Cells[0], i.ToString());

                            //M_h OR ΣM_r
                            setTextCellTimesNewRoman(cloneRow.Cells[1], rowCal.Total.TotalResistingMoment.ToString("0.000"));

                            //M_v OR ΣM_o
                            setTextCellTimesNewRoman(cloneRow.Cells[2], rowCal.Total.TotalOverturningMoment.ToString("0.000"));

                            //ΣV
                            setTextCellTimesNewRoman(cloneRow.Cells[3], rowCal.Total.TotalVerticalForce.ToString("0.000"));

                            //d
                            setTextCellTimesNewRoman(cloneRow.Cells[4], rowCal.D.ToString("0.000"));

                            //e
                            setTextCellTimesNewRoman(cloneRow.Cells[5], rowCal.Overturning.DorE.ToString("0.000"));

                            //不等号
                            setTextCellTimesNewRoman(cloneRow.Cells[6], safe ? "≦" : "＞");

                            //許容値
                            setTextCellTimesNewRoman(cloneRow.Cells[7], rowCal.Overturning.ToleranceDorE.ToString("0.000"));

                            //レ点
                            setTextCellTimesNewRoman(cloneRow.Cells[8], safe ? "OK" : "OUT");
                        }

                        // 列幅再設定
                        for (int i = 0; i < columnWidths.Count; i++)
                        {
                            // After the widths are restored, row index 1 is removed. The template
                            // places the sample row right after a single header row, and the new
                            // rows follow it.
                            lastTable.SetColumnWidth(i, columnWidths[i]);
                        }

                        // テンプレートの行を削除
                        docX.Tables.Last().RemoveRow(1);

                        // The absolute-value bars around e are shown only for a leaning wall that does
                        // not consider earth pressure. In every other case the placeholder becomes
                        // empty.
                        bool absAtE = (_appData.RetainingWall == RetainingWallType.Leaning && !_appData.ConsidersEarthPressure);
                        // The template uses #absSymbol# on both sides of e, so the bars appear
                        // only as a pair or not at all.
                        docX.ReplaceText("#absSymbol#", absAtE ? "|" : "");
                        
                        // Set after the table is built, so any #deno# in BLOCK_D1 is replaced as
                        // well.
                        docX.ReplaceText("#deno#", customString(_appData.DOrETolerance, "0"));
                    }
                    #endregion
                    break;
                // Same summary placeholders and rules as the Donou summary, without the page break
                // or the per-stage table.
                case ReferencesBookType.Rubblenet:
                #region - 15.2　外部安定の照査 -
                {
                    // Only one block is copied. There are no per-stage rows here.
                    this.copyBLOCK(docX, doc, "##BLOCK_E##");

                    docX.ReplaceText("#sigmaMr#", customString(_resultData.EachRow[0].Total.TotalResistingMoment, "0.000"));
                    // A negative overturning moment is bracketed, as in the other summary
                    // branches.
                    docX.ReplaceText("#sigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000", true));
                    docX.ReplaceText("#sigmaV#", customString(_resultData.EachRow[0].Total.TotalVerticalForce, "0.000"));
                    
                    docX.ReplaceText("#adjustedSignD#", customString(_resultData.EachRow[0].D, "0.000", true));
                    docX.ReplaceText("#d#", customString(_resultData.EachRow[0].D, "0.000"));

                    // Prints the result row's B, as in the Donou branch.
                    docX.ReplaceText("#b2#", customString(_resultData.EachRow[0].B, "0.000"));

                    docX.ReplaceText("#pureE#", customString(_resultData.EachRow[0].E, "0.000"));
                    docX.ReplaceText("#absE#", customString(_resultData.EachRow[0].Overturning.DorE, "0.000"));

                    docX.ReplaceText("#tolerance#", customString(_resultData.EachRow[0].Overturning.ToleranceDorE, "0.000"));

                    docX.ReplaceText("#h1#", customString(_appData.H1, "0.000"));

                    // OK is paired with ≦ and OUT with ＞.
                    if (_resultData.EachRow[0].Overturning.Safe)
                    {
                        docX.ReplaceText("#safe#", "OK");
                        docX.ReplaceText("#inequality#", "≦");

                    }
                    else
                    {
                        docX.ReplaceText("#safe#", "OUT");
                        docX.ReplaceText("#inequality#", "＞");
                    }

                        // Bars around e only for a leaning wall that does not consider earth
                        // pressure.
                        bool absAtE = (_appData.RetainingWall ==RetainingWallType.Leaning && !_appData.ConsidersEarthPressure);
                    docX.ReplaceText("#absSymbol#", absAtE ? "|" : "");

                        // Tolerance divisor without decimals, as in every branch.
                        docX.ReplaceText("#deno#", customString(_appData.DOrETolerance, "0"));

                }
                #endregion
                break;
                // Like the Jakago branch, this combines an Fs check and a position check, but the
                // position check uses D and the earthquake-dependent signs.
                case ReferencesBookType.TMY:
                    {
                        //常・地震によるわけではないので共通のブロックを使用
                        this.copyBLOCK(docX, doc, "##BLOCK_F1##");


                        if (_resultData.EachRow[0].Total.TotalOverturningMoment < 0)
                        {
                            // F2 is copied between F1 and F3 only when ΣMo is negative, matching
                            // the moment bars below.
                            this.copyBLOCK(docX, doc, "##BLOCK_F2##");
                        }

                        this.copyBLOCK(docX, doc, "##BLOCK_F3##");
                        // This branch writes ASCII ">" and "<", where the Dourodokou branch uses
                        // full-width ＞ and ＜.
                        docX.ReplaceText("#sign#", _appData.DuringEarthquake ? "≧" : ">");

                        docX.ReplaceText("#toleranceFs#", customString(_appData.OverturningSafetyFactor, "0.00"));
                        docX.ReplaceText("#sigmaMr#", customString(_resultData.EachRow[0].Total.TotalResistingMoment, "0.000"));
                        docX.ReplaceText("#sigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000"));
                        docX.ReplaceText("#fs#", customString(_resultData.EachRow[0].Overturning.Fs, "0.000"));

                        // Bracketed ΣMo for use inside the expression. #sigmaMo# above is the
                        // plain form.
                        docX.ReplaceText("#adjustedSignSigmaMo#", customString(_resultData.EachRow[0].Total.TotalOverturningMoment, "0.000", true));
                        docX.ReplaceText("#sigmaV#", customString(_resultData.EachRow[0].Total.TotalVerticalForce, "0.000"));
                        docX.ReplaceText("#d#", customString(_resultData.EachRow[0].D, "0.000"));
                        // Uses the input B2, as in the Jakago branch.
                        docX.ReplaceText("#b2#", customString(_appData.B2, "0.000"));

                        // OK/≧ and OUT/< are complementary, so the printed inequality matches the
                        // verdict.
                        if (_resultData.EachRow[0].Overturning.SafeFs)
                        {
                            docX.ReplaceText("#safeFs#", "OK");
                            docX.ReplaceText("#inequalityFs#", "≧");
                        }
                        else
                        {
                            docX.ReplaceText("#safeFs#", "OUT");
                            docX.ReplaceText("#inequalityFs#", "<");
                        }

                        if (_resultData.EachRow[0].Total.TotalOverturningMoment < 0)
                        {
                            // Bars around ΣMo are added under the same negative-moment condition
                            // that adds BLOCK_F2.
                            docX.ReplaceText("#moAbsSymbol#", "|");
                        }
                        else
                        {
                            docX.ReplaceText("#moAbsSymbol#", "");
                        }

                        // The tolerance is printed with three decimals next to the D verdict.
                        docX.ReplaceText("#toleranceD#", customString(_resultData.EachRow[0].Overturning.ToleranceDorE, "0.000"));
                        // Complementary pairs as in BLOCK_B. Under earthquake OK is ≧ and OUT is
                        // <. Otherwise OK is > and OUT is ≦.
                        if (_resultData.EachRow[0].Overturning.SafeDorE)
                        {
                            docX.ReplaceText("#safeD#", "OK");
                            docX.ReplaceText("#inequalityD#", _appData.DuringEarthquake ? "≧" : ">");
                        }
                        else
                        {
                            docX.ReplaceText("#safeD#", "OUT");
                            docX.ReplaceText("#inequalityD#", _appData.DuringEarthquake ? "<" : "≦");
                        }
                        // The divisor is printed with no decimals.
                        docX.ReplaceText("#deno#", customString(_appData.DOrETolerance, "0"));
                    }
                    break;
            }

            // Wordデータからhide段落削除
            docX.Paragraphs[0].Remove(false);
            // Chapter numbers are filled only after all blocks are copied and the first paragraph
            // is removed, so numbering covers the final content. Table numbers follow.
            _docXHelper.ReplaceWithChapterNumber(docX, chapterInfos, chapterCounter);
            _docXHelper.ReplaceWithTableNumber(docX, chapterInfos);
        }

        /// <summary>
        /// Formats a value for the report. A negative value gets the minus sign "−" in place of a
        /// hyphen in front of its absolute value. With addBracket it is also wrapped in
        /// parentheses.
        /// </summary>
        private string customString(double value, string format, bool addBracket = false)
        {
            string str = "";
            // Zero and positive values use the format directly, e.g. 2.5 with "0.000" gives
            // "2.500".
            if (value >= 0)
            {
                // Only the sign is handled separately. Rounding is left to ToString with the given
                // format.
                str = value.ToString(format);
            }
            else
            {
                // マイナスの数はハイフンではなくマイナス記号(−)で出力
                str = "−" + Math.Abs(value).ToString(format);
            }

            // Brackets are added only when addBracket is set and the value is negative. For
            // example, −1.5 gives "(−1.500)" and 1.5 gives "1.500".
            if(addBracket && value < 0)
            {
                str = "(" + str + ")";
            }
            return str;
        }

        /// <summary>
        /// Writes the text with the cell style from setTextCell and then sets Times New Roman. The
        /// font is applied after the text is appended, so it covers that text.
        /// </summary>
        private void setTextCellTimesNewRoman(Novacode.Cell cell, string text)
        {
            this.setTextCell(cell, text);
            cell.Paragraphs.Last().Font("Times New Roman");
        }
        /// <summary>
        /// Same as the Times New Roman variant but with the Japanese Mincho font.
        /// </summary>
        private void setTextCellMSMincho(Novacode.Cell cell, string text)
        {
            this.setTextCell(cell, text);
            cell.Paragraphs.Last().Font("ＭＳ 明朝");
        }

        /// <summary>
        /// Appends the text to the cell's first paragraph at size 9, centered horizontally and
        /// vertically. Existing text in that paragraph stays in front of the new text.
        /// </summary>
        private void setTextCell(Novacode.Cell cell, string text)
        {
            // セルのフォントスタイル変更
            var p = cell.Paragraphs.First().Append(text);
            p.FontSize(9);
            p.Alignment = Novacode.Alignment.center;
            cell.VerticalAlignment = Novacode.VerticalAlignment.Center;
        }

    }
}
