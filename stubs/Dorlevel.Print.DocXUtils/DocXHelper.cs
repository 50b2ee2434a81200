// Stand-in for the maker's report library Dorlevel.Print.DocXUtils: block removal, chapter and table numbering and the
// page break on an output document.
//   Chapter tags "#chapter1#", "#chapter2#", ... (the digit is the level) become the next number of that level, e.g.
//   "2" or "2.1"; table tags "#table#" become "<chapter number>-<n>", counted per chapter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Novacode;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Dorlevel.Print.DocXUtils
{
	/// <summary>章番号情報: one numbered heading of the report.</summary>
	public class ChapterInfo
	{
		public int Level { get; set; }
		public string Number { get; set; }
		public string Title { get; set; }
		/// <summary>Tables numbered so far in this chapter.</summary>
		public int TableCount { get; set; }
		internal W.Paragraph Heading { get; set; }
	}

	public static class DocXExtensions
	{
		/// <summary>Ends the body with a paragraph holding a page break.</summary>
		public static void InsertPageBreak(this DocX docX)
		{
			docX.AppendToBody(new W.Paragraph(new W.Run(new W.Break { Type = W.BreakValues.Page })));
		}
	}

	public class DocXHelper
	{
		private static readonly Regex ChapterTag = new Regex("#chapter([1-9])#");
		private static readonly Regex TableTag = new Regex("#table#");

		/// <summary>Deletes the block: both marker paragraphs and everything between them.</summary>
		public void RemoveBlock(DocX docX, string blockTag)
		{
			List<W.Paragraph> markers = FindMarkers(docX, blockTag);
			while (markers[0].NextSibling() != markers[1])
			{
				markers[0].NextSibling().Remove();
			}
			markers[0].Remove();
			markers[1].Remove();
		}

		/// <summary>Deletes the two marker paragraphs and keeps the block's content.</summary>
		public void RemoveBlockTag(DocX docX, string blockTag)
		{
			List<W.Paragraph> markers = FindMarkers(docX, blockTag);
			markers[0].Remove();
			markers[1].Remove();
		}

		/// <summary>Numbers the chapter tags in document order, counting on from chapterCounter, and records them.</summary>
		public void ReplaceWithChapterNumber(DocX docX, List<ChapterInfo> chapterInfos, List<int> chapterCounter)
		{
			foreach (W.Paragraph paragraph in docX.Body.Descendants<W.Paragraph>().ToList())
			{
				List<ChapterInfo> found = new List<ChapterInfo>();
				DocX.ReplaceInParagraph(paragraph, ChapterTag, match =>
				{
					int level = int.Parse(match.Groups[1].Value);
					while (chapterCounter.Count < level)
					{
						chapterCounter.Add(0);
					}
					chapterCounter.RemoveRange(level, chapterCounter.Count - level);
					chapterCounter[level - 1]++;
					ChapterInfo info = new ChapterInfo { Level = level, Number = string.Join(".", chapterCounter), Heading = paragraph };
					found.Add(info);
					return info.Number;
				});
				foreach (ChapterInfo info in found)
				{
					info.Title = string.Concat(paragraph.Descendants<W.Text>().Select(t => t.Text)).Trim();
					chapterInfos.Add(info);
				}
			}
		}

		/// <summary>Numbers the table tags in document order within the chapter whose heading precedes each.</summary>
		public void ReplaceWithTableNumber(DocX docX, List<ChapterInfo> chapterInfos)
		{
			ChapterInfo chapter = null;
			ChapterInfo none = new ChapterInfo { Number = "0" };
			foreach (W.Paragraph paragraph in docX.Body.Descendants<W.Paragraph>().ToList())
			{
				chapter = chapterInfos.LastOrDefault(c => c.Heading == paragraph) ?? chapter;
				ChapterInfo current = chapter ?? none;
				DocX.ReplaceInParagraph(paragraph, TableTag, match =>
				{
					current.TableCount++;
					return current.Number + "-" + current.TableCount;
				});
			}
		}

		/// <summary>The first two body paragraphs whose text is blockTag.</summary>
		internal static List<W.Paragraph> FindMarkers(DocX docX, string blockTag)
		{
			List<W.Paragraph> markers = docX.Body.Elements<W.Paragraph>()
				.Where(p => string.Concat(p.Descendants<W.Text>().Select(t => t.Text)).Trim() == blockTag).Take(2).ToList();
			if (markers.Count < 2)
			{
				throw new InvalidOperationException("The document has no block " + blockTag + ".");
			}
			return markers;
		}
	}
}
