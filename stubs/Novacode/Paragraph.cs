// Stand-in for the DocX library (namespace Novacode): Paragraph, a live wrapper of w:p whose formatting calls act on
// its current runs (those just appended, or all of its runs for a freshly obtained wrapper).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
	public class Paragraph
	{
		private W.Paragraph _paragraph;
		private List<W.Run> _runs;

		internal Paragraph(W.Paragraph paragraph)
		{
			_paragraph = paragraph;
			_runs = paragraph.Elements<W.Run>().ToList();
		}

		public Alignment Alignment
		{
			// Write-only here, whereas DocX's Alignment can also be read.
			set
			{
				W.JustificationValues justification = value == Alignment.center ? W.JustificationValues.Center
					: value == Alignment.right ? W.JustificationValues.Right
					: value == Alignment.both ? W.JustificationValues.Both : W.JustificationValues.Left;
				properties().Justification = new W.Justification { Val = justification };
			}
		}

		public Paragraph Append(string text)
		{
			W.Run run = _paragraph.AppendChild(new W.Run(new W.Text(text) { Space = SpaceProcessingModeValues.Preserve }));
			_runs = new List<W.Run> { run };
			return this;
		}

		/// <summary>Size in points.</summary>
		public Paragraph FontSize(double fontSize)
		{
			string halfPoints = ((int)(fontSize * 2)).ToString(CultureInfo.InvariantCulture);
			if (_runs.Count == 0)
			{
				W.ParagraphMarkRunProperties mark = properties().ParagraphMarkRunProperties ?? (properties().ParagraphMarkRunProperties = new W.ParagraphMarkRunProperties());
				mark.AppendChild(new W.FontSize { Val = halfPoints });
				return this;
			}
			foreach (W.RunProperties runProperties in _runs.Select(runProperties))
			{
				runProperties.FontSize = new W.FontSize { Val = halfPoints };
				runProperties.FontSizeComplexScript = new W.FontSizeComplexScript { Val = halfPoints };
			}
			return this;
		}

		public Paragraph Font(string fontName)
		{
			foreach (W.RunProperties runProperties in _runs.Select(runProperties))
			{
				runProperties.RunFonts = new W.RunFonts { Ascii = fontName, HighAnsi = fontName, ComplexScript = fontName, EastAsia = fontName };
			}
			return this;
		}

		/// <summary>Removes the paragraph; the only paragraph of a table cell is emptied instead.</summary>
		public void Remove(bool trackChanges)
		{
			// trackChanges is ignored here; in DocX, true keeps the paragraph as a tracked
			// deletion rather than removing it outright.
			if (_paragraph.Parent is W.TableCell && _paragraph.Parent.Elements<W.Paragraph>().Count() == 1)
			{
				foreach (OpenXmlElement child in _paragraph.ChildElements.Where(c => !(c is W.ParagraphProperties)).ToList())
				{
					child.Remove();
				}
				return;
			}
			_paragraph.Remove();
		}

		private W.ParagraphProperties properties()
		{
			return _paragraph.ParagraphProperties ?? _paragraph.PrependChild(new W.ParagraphProperties());
		}

		private static W.RunProperties runProperties(W.Run run)
		{
			return run.RunProperties ?? run.PrependChild(new W.RunProperties());
		}
	}
}
