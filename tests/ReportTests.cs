/*
 * Writes the calculation report with the total-load, sliding and overturning block generators into
 * a temporary .docx, reads it back with the Open XML SDK, and checks paragraph texts, table cells
 * and the page count against figures worked out by hand for the designs in TestDesigns. The three
 * generators share one replacement table, chapter list, chapter counter and a page number passed
 * by reference, so chapters 1 to 3 follow each other and page breaks add up. Each test varies the
 * evaluation book, wall type, water or earthquake, and matches whole lines, full-width spaces
 * included.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Print.DocXUtils;
using DocumentFormat.OpenXml.Packaging;
using FutonKago.Prints.Generators;
using Novacode;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace FutonKago.Tests
{
	public class ReportTests
	{
		/// <summary>A written report read back from its file: the paragraph texts, the tables' cell texts and the page count.</summary>
		private class Report
		{
			/// <summary>
			/// Only paragraphs directly under the body: Elements returns direct children, so the
			/// text inside tables is left out here and held in Tables.
			/// </summary>
			public List<string> Lines;
			/// <summary>
			/// Tables in document order, each a list of rows whose arrays hold the cell texts; row
			/// 0 is the header row.
			/// </summary>
			public List<List<string[]>> Tables;
			/// <summary>
			/// The page number as the last generator left it; it starts at 1, so a report that
			/// never breaks to a new page reads 1.
			/// </summary>
			public int Page;
			public string Text => string.Join("\n", Lines);
		}

		/// <summary>Writes the report the way the Word button will: one output document, the three generators in turn.</summary>
		private static Report write(FutonKagoApplicationData data, FutonKagoApplicationResultData result)
		{
			string path = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".docx");
			// The generators read their templates from a Templates folder beside the test
			// binaries.
			string templateFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
			var replacementTable = new ReplacementTable();
			var chapterInfos = new List<ChapterInfo>();
			var chapterCounter = new List<int>();
			int page = 1;
			using (DocX docX = DocX.Create(path))
			{
				// The order matters: the shared counter and page advance through the generators,
				// giving total load chapter 1, sliding 2 and overturning 3.
				new TotalLoadBlockGenerator(replacementTable, data, result, templateFolder).GenerateDocument(docX, chapterInfos, chapterCounter, ref page);
				new SlidingBlockGenerator(replacementTable, data, result, templateFolder).GenerateDocument(docX, chapterInfos, chapterCounter, ref page);
				new OverturningBlockGenerator(replacementTable, data, result, templateFolder).GenerateDocument(docX, chapterInfos, chapterCounter, ref page);
				// Saved before the file is reopened, since the Open XML reader sees only what is
				// on disk.
				docX.Save();
			}
			var report = new Report { Page = page };
			using (WordprocessingDocument document = WordprocessingDocument.Open(path, false))
			{
				W.Body body = document.MainDocumentPart.Document.Body;
				// InnerText joins all runs of a paragraph, so a tag split across two runs is
				// checked on the joined text.
				report.Lines = body.Elements<W.Paragraph>().Select(p => p.InnerText).ToList();
				report.Tables = body.Elements<W.Table>().Select(t => t.Elements<W.TableRow>()
					.Select(r => r.Elements<W.TableCell>().Select(c => c.InnerText).ToArray()).ToList()).ToList();
			}
			File.Delete(path);
			return report;
		}

		private static Report calculateAndWrite(FutonKagoApplicationData data)
		{
			// Calculate first asserts that the placement can be calculated, so a failing design
			// stops with the calculator's message.
			return write(data, TestDesigns.Calculate(data));
		}

		[Fact]
		public void ReportOfACalculatedWallHoldsItsFiguresAndNoTag()
		{
			// The default gravity wall (ΣV 73.488, ΣH 14.321, ΣMr 132.974, ΣMo 7.161 on the bottom row) against a
			// sliding factor it misses: Fs = ⌊73.488 × 0.6 / 14.321⌋ = 3.078 < 4.00.
			var data = TestDesigns.Gravity();
			data.SlidingSafetyFactor = 4.0;
			var report = calculateAndWrite(data);

			Assert.Equal("1　作用荷重の集計", report.Lines[0]);
			Assert.Contains("2　外的安定（滑動）に対する検討", report.Lines);
			Assert.Contains("3　外的安定（転倒）に対する検討", report.Lines);
			Assert.Contains("表-1-1　作用荷重の集計", report.Lines);
			var summary = Assert.Single(report.Tables);
			Assert.Equal(new[] { "土圧", "19.488", "14.321", "51.974", "7.161" }, summary[2]);
			Assert.Equal(new[] { "水圧", "―", "―", "―", "―" }, summary[3]);
			// The total adds the earth row to the baskets: 54.000 + 19.488 = 73.488 for V and
			// 81.000 + 51.974 = 132.974 for Mr.
			Assert.Equal(new[] { "合計", "73.488", "14.321", "132.974", "7.161" }, summary[5]);
			// The template splits #sigmaV# of this line across two runs.
			Assert.Contains("ΣV = 73.488 kN/m、ΣH = 14.321 kN/m、μ = 0.60、c = 0.0 kN/m²、B = 3.000 m", report.Lines);
			Assert.Contains("　　 = 3.078 ＜ Fsa = 4.00　…　OUT", report.Lines);
			Assert.Contains("以上より、滑動に対する判定は「OUT」である。", report.Lines);
			// Jakago (the default book): Fs = 132.974 / 7.161 = 18.569, d = 125.813 / 73.488 = 1.712, e = 1.5 − d.
			Assert.Contains("　Fs = 132.974 / 7.161 = 18.569 ≧ 1.50　…　OK", report.Lines);
			Assert.Contains("e = −0.212 m ≦ B/6 = 0.500 m　…　OK", report.Lines);
			Assert.Equal(1, report.Page);
			string all = report.Text + string.Concat(report.Tables.SelectMany(t => t).SelectMany(r => r));
			// Any #tag# left unreplaced in a paragraph or cell would match here.
			Assert.DoesNotMatch(new Regex("#[A-Za-z0-9]+#"), all);
			Assert.DoesNotContain("##BLOCK", all);
		}

		[Fact]
		public void DividedCoverListsEachRowFromTheTop()
		{
			var data = TestDesigns.Gravity();
			data.DividesKago = true;
			var report = calculateAndWrite(data);

			Assert.Equal(2, report.Tables.Count);
			var forces = report.Tables[0];
			Assert.Equal(4, forces.Count);
			// The rows are listed from the top, row 3 first; its V totals 9.000 + 0.738 = 9.738.
			Assert.Equal(new[] { "3", "9.000", "0.738", "―", "9.738", "2.027", "―", "―", "2.027" }, forces[1]);
			Assert.Equal(new[] { "1", "54.000", "19.488", "―", "73.488", "14.321", "―", "―", "14.321" }, forces[3]);
			Assert.Equal(new[] { "1", "81.000", "51.974", "―", "132.974", "7.161", "―", "―", "7.161" }, report.Tables[1][3]);
			Assert.Contains("表-1-2　各段の抵抗モーメント Mr と転倒モーメント Mo（kN·m/m）", report.Lines);
			Assert.Contains("被り厚を段落ちにより分割し、段ごとに滑動に対する安定を検討する。", report.Lines);
			Assert.DoesNotContain(report.Lines, l => l.StartsWith("被り厚は分割せず"));
			Assert.Contains(report.Lines, l => l.StartsWith("各段の底面に作用する鉛直力の総和"));
			Assert.Contains(report.Lines, l => l.StartsWith("ここに、μ：各段底面の摩擦係数"));
			// Divided, μ shows three decimals (0.600) where the undivided report shows 0.60.
			Assert.Contains("ΣV = 73.488 kN/m、ΣH = 14.321 kN/m、μ = 0.600、c = 0.0 kN/m²、B = 3.000 m", report.Lines);

			// Under TMY the water acts on the bottom row alone, so the upper rows show none.
			data = TestDesigns.Water();
			data.ReferenceBook = ReferencesBookType.TMY;
			data.ConsidersWaterPressureVerticalForce = true;
			data.DividesKago = true;
			report = calculateAndWrite(data);
			Assert.Equal(new[] { "2", "0.000", "7.643", "0.000", "7.643", "7.236", "0.000", "-2.700", "4.536" }, report.Tables[0][2]);
			// Row 1's V adds its three parts, 33.560 + 17.895 + 6.272 = 57.727, and H takes the
			// water away, 13.150 − 4.500 = 8.650.
			Assert.Equal(new[] { "1", "33.560", "17.895", "6.272", "57.727", "13.150", "0.000", "-4.500", "8.650" }, report.Tables[0][3]);
			Assert.Equal(new[] { "2", "0.000", "14.017", "0.000", "14.017", "2.410", "0.000", "-0.405", "2.005" }, report.Tables[1][2]);
		}

		[Fact]
		public void FirstRowSlidingBookAddsThePerRowTableOnANewPage()
		{
			// The leaning wall's upper rows rest partly on the row below, so their μ is width-weighted.
			var data = TestDesigns.Leaning();
			data.SlidingEvaluateMethod = ReferencesBookType.Donou;
			var report = calculateAndWrite(data);

			Assert.Contains("照査は基礎地盤に接する1段目の底面について行い、各段の結果を一覧表に示す。", report.Lines);
			Assert.Contains("1段目に対する滑動の照査", report.Lines);
			Assert.Contains("表-2-1　各段の滑動に対する検討結果", report.Lines);
			// The per-row table starts a new page, so the page count reaches 2.
			Assert.Equal(2, report.Page);
			var table = report.Tables.Last();
			Assert.Equal(5, table.Count);
			Assert.Equal(new[] { "4", "10.328", "2.351", "0.575", "―", "2.525", "OK" }, table[1]);
			Assert.Equal(new[] { "2", "50.493", "13.722", "0.588", "―", "2.163", "OK" }, table[3]);
			// Fs = ΣV × μ / ΣH truncated: row 1 gives 64.249 × 0.600 / 18.143 = 2.1247 → 2.124 and
			// row 4 gives 10.328 × 0.575 / 2.351 = 2.5260 → 2.525; only the bottom row shows the
			// cohesion.
			Assert.Equal(new[] { "1", "64.249", "18.143", "0.600", "0.0", "2.124", "OK" }, table[4]);
		}

		[Fact]
		public void RoadEarthworkBookChecksEOrDAsTheCalculatorDoesByTheBackFaceAngle()
		{
			var data = TestDesigns.Gravity();
			data.OverturningEvaluateMethod = ReferencesBookType.Dourodokou;
			var report = calculateAndWrite(data);
			Assert.Contains("e = B/2 − d = 3.000 / 2 − 1.712 = −0.212 m", report.Lines);
			Assert.Contains("|e| = 0.212 m ≦ B/6 = 0.500 m　…　OK", report.Lines);

			// A leaning wall of equal rows overhangs its back (α < 0): d from the toe.
			data = TestDesigns.Leaning();
			data.RowN = new[] { 2, 2, 2, 2 };
			data.OverturningEvaluateMethod = ReferencesBookType.Dourodokou;
			report = calculateAndWrite(data);
			Assert.Contains("常時は、つま先から合力の作用位置までの距離 d が d ＞ B/6 を満たすことを照査する。", report.Lines);
			// d = 100.757 / 71.109 = 1.41693, shown as 1.417, and B/6 = 2.000 / 6 = 0.333.
			Assert.Contains("d = (ΣMr − ΣMo) / ΣV = (105.920 − 5.163) / 71.109 = 1.417 m ＞ B/6 = 0.333 m　…　OK", report.Lines);
			Assert.DoesNotContain(report.Lines, l => l.StartsWith("e = "));

			// One whose rows narrow upward has α > 0: |e|.
			data.RowN = new[] { 2, 2, 1, 1 };
			report = calculateAndWrite(data);
			Assert.Contains("|e| = 0.217 m ≦ B/6 = 0.333 m　…　OK", report.Lines);
		}

		[Fact]
		public void GabionBookNotesALeaningWallAndTakesItsAbsoluteE()
		{
			var data = TestDesigns.Leaning();
			var report = calculateAndWrite(data);
			// Fs is truncated: 90.273 / 12.101 = 7.45996 shows as 7.459, not 7.460.
			Assert.Contains("　Fs = 90.273 / 12.101 = 7.459 ≧ 1.50　…　OK", report.Lines);
			Assert.Contains("|e| = 0.217 m ≦ B/6 = 0.333 m　…　OK", report.Lines);
			Assert.Contains(report.Lines, l => l.StartsWith("なお、もたれ式の場合"));
		}

		[Fact]
		public void SandbagBookAddsThePerRowEccentricityTable()
		{
			var data = TestDesigns.Gravity();
			data.OverturningEvaluateMethod = ReferencesBookType.Donou;
			var report = calculateAndWrite(data);

			Assert.Contains("合力の作用位置の偏心量 e が B/6 以内にあることを照査する（擁壁高 H = 1.500 m）。", report.Lines);
			Assert.Contains("e = −0.212 m ≦ B/6 = 0.500 m　…　OK", report.Lines);
			Assert.Equal(2, report.Page);
			// The template's blank row is gone: the header and one row per stage, stage 3 first.
			var table = report.Tables.Last();
			Assert.Equal(4, table.Count);
			Assert.Equal("e ≦ B/6 (m)", table[0][5]);
			// Row 3 is one metre wide: d = (5.238 − 0.339) / 9.738 = 0.503, e = 0.500 − 0.503 =
			// −0.003, against B/6 = 0.167.
			Assert.Equal(new[] { "3", "5.238", "0.339", "9.738", "0.503", "-0.003", "≦", "0.167", "OK" }, table[1]);
			Assert.Equal(new[] { "1", "132.974", "7.161", "73.488", "1.712", "-0.212", "≦", "0.500", "OK" }, table[3]);

			// A leaning wall without earth pressure is checked on |e|, and each row shows it.
			data = TestDesigns.Leaning();
			data.ConsidersEarthPressure = false;
			data.OverturningEvaluateMethod = ReferencesBookType.Donou;
			table = calculateAndWrite(data).Tables.Last();
			Assert.Equal("|e| ≦ B/6 (m)", table[0][5]);
			// d = 13.500 / 18.000 = 0.750, so e = 0.500 − 0.750 = −0.250, whose absolute 0.250
			// exceeds 0.167 and fails.
			Assert.Equal(new[] { "3", "13.500", "0.000", "18.000", "0.750", "0.250", "＞", "0.167", "OUT" }, table[2]);
		}

		[Fact]
		public void RubbleNetBookTakesTheAbsoluteEOfALeaningWallWithoutEarthPressure()
		{
			// Without earth pressure the wall carries only its 54.0 of baskets: d = 67.5 / 54.0 = 1.250, e = 1.0 − d.
			var data = TestDesigns.Leaning();
			data.ConsidersEarthPressure = false;
			data.OverturningEvaluateMethod = ReferencesBookType.Rubblenet;
			var report = calculateAndWrite(data);

			Assert.Contains("d = (ΣMr − ΣMo) / ΣV = (67.500 − 0.000) / 54.000 = 1.250 m", report.Lines);
			// e = 1.000 − 1.250 = −0.250, checked as |e| against B/6 = 2.000 / 6 = 0.333.
			Assert.Contains("|e| = 0.250 m ≦ B/6 = 0.333 m　…　OK", report.Lines);
			Assert.Equal(new[] { "土圧", "―", "―", "―", "―" }, report.Tables[0][2]);
		}

		[Fact]
		public void SteelSetbackBookChecksFsAndDInAnEarthquake()
		{
			// The seismic force on the baskets (H 8.100, Mo 4.726) now shows in the summary.
			var data = TestDesigns.Gravity();
			data.DuringEarthquake = true;
			data.OverturningEvaluateMethod = ReferencesBookType.TMY;
			var report = calculateAndWrite(data);

			Assert.Equal(new[] { "被り厚", "54.000", "8.100", "81.000", "4.726" }, report.Tables[0][1]);
			Assert.Contains("　Fs = 110.857 / 8.840 = 12.540 ≧ 1.50　…　OK", report.Lines);
			Assert.Contains("(2) 合力の作用位置（d ≧ B/6）", report.Lines);
			// d = (110.857 − 8.840) / 65.195 = 102.017 / 65.195 = 1.56480, shown as 1.565.
			Assert.Contains("d = (ΣMr − ΣMo) / ΣV = (110.857 − 8.840) / 65.195 = 1.565 m ≧ B/6 = 3.000 / 6 = 0.500 m　…　OK", report.Lines);
		}
	}
}
