// Stand-in for the maker's report library Dorlevel.Print.DocXUtils: the base of the report block generators, which
// copies marked blocks of a template into the output document, and the report-wide replacement table.
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using Novacode;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Dorlevel.Print.DocXUtils
{
	/// <summary>置き換えテーブル: tag → text, replaced over the output after each generator.</summary>
	public class ReplacementTable : Dictionary<string, string>
	{
	}

	public abstract class DocumentBlockGeneratorBase
	{
		protected ReplacementTable _replacementTable;
		protected DocXHelper _docXHelper;

		protected DocumentBlockGeneratorBase(ReplacementTable replacementTable)
		{
			_replacementTable = replacementTable;
			_docXHelper = new DocXHelper();
		}

		/// <summary>Writes this generator's blocks at the end of docX, then applies the replacement table.</summary>
		public void GenerateDocument(DocX docX, List<ChapterInfo> chapterInfos, List<int> chapterCounter, ref int page)
		{
			generateDocument(docX, chapterInfos, chapterCounter, ref page);
			if (_replacementTable != null)
			{
				foreach (KeyValuePair<string, string> pair in _replacementTable)
				{
					docX.ReplaceText(pair.Key, pair.Value);
				}
			}
		}

		protected abstract void generateDocument(DocX docX, List<ChapterInfo> chapterInfos, List<int> chapterCounter, ref int page);

		/// <summary>
		/// Appends to docX a copy of the template's body elements between the two paragraphs that read blockTag
		/// (markers of blocks nested inside are copied with them).
		/// </summary>
		protected void copyBLOCK(DocX docX, DocX template, string blockTag)
		{
			List<W.Paragraph> markers = DocXHelper.FindMarkers(template, blockTag);
			for (OpenXmlElement element = markers[0].NextSibling(); element != markers[1]; element = element.NextSibling())
			{
				docX.AppendToBody(element.CloneNode(true));
			}
		}
	}
}
