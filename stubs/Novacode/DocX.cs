// Stand-in for the DocX library (namespace Novacode): an in-memory .docx document over DocumentFormat.OpenXml,
// with the members the report generators call and the Load / Create / Save a caller needs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
	public class DocX : IDisposable
	{
		private MemoryStream _stream;
		private WordprocessingDocument _package;
		private string _path;

		private DocX(MemoryStream stream, string path)
		{
			_stream = stream;
			_path = path;
			_package = WordprocessingDocument.Open(_stream, true);
		}

		/// <summary>Reads the whole file into memory; no handle stays open.</summary>
		public static DocX Load(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			MemoryStream stream = new MemoryStream();
			stream.Write(bytes, 0, bytes.Length);
			stream.Position = 0;
			return new DocX(stream, path);
		}

		/// <summary>A new document holding one empty paragraph (as a new Word document does); written by Save.</summary>
		public static DocX Create(string path)
		{
			MemoryStream stream = new MemoryStream();
			using (WordprocessingDocument package = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document, true))
			{
				MainDocumentPart main = package.AddMainDocumentPart();
				main.Document = new W.Document(new W.Body(new W.Paragraph(), new W.SectionProperties(
					new W.PageSize { Width = 11906U, Height = 16838U },
					new W.PageMargin { Top = 1418, Right = 1134U, Bottom = 1134, Left = 1134U, Header = 851U, Footer = 567U, Gutter = 0U })));
				main.Document.Save();
			}
			stream.Position = 0;
			return new DocX(stream, path);
		}

		/// <summary>All body paragraphs in document order, those in table cells included.</summary>
		public ReadOnlyCollection<Paragraph> Paragraphs
		{
			get { return Body.Descendants<W.Paragraph>().Select(p => new Paragraph(p)).ToList().AsReadOnly(); }
		}

		/// <summary>All body tables in document order.</summary>
		public List<Table> Tables
		{
			get { return Body.Descendants<W.Table>().Select(t => new Table(t)).ToList(); }
		}

		/// <summary>Replaces every occurrence in every body paragraph, also where the text is split across runs.</summary>
		public void ReplaceText(string searchValue, string newValue)
		{
			if (string.IsNullOrEmpty(searchValue))
			{
				return;
			}
			Regex regex = new Regex(Regex.Escape(searchValue), RegexOptions.CultureInvariant);
			foreach (W.Paragraph paragraph in Body.Descendants<W.Paragraph>().ToList())
			{
				ReplaceInParagraph(paragraph, regex, m => newValue ?? "");
			}
		}

		public void Save()
		{
			SaveAs(_path);
		}

		public void SaveAs(string path)
		{
			_package.MainDocumentPart.Document.Save();
			using (OpenXmlPackage copy = _package.Clone(path))
			{
			}
			_path = path;
		}

		public void Dispose()
		{
			if (_package != null)
			{
				_package.Dispose();
				_package = null;
				_stream.Dispose();
			}
		}

		internal W.Body Body
		{
			get { return _package.MainDocumentPart.Document.Body; }
		}

		/// <summary>Adds an element at the end of the body, before the section properties.</summary>
		internal void AppendToBody(OpenXmlElement element)
		{
			W.SectionProperties sectionProperties = Body.Elements<W.SectionProperties>().LastOrDefault();
			if (sectionProperties != null)
			{
				sectionProperties.InsertBeforeSelf(element);
			}
			else
			{
				Body.AppendChild(element);
			}
		}

		/// <summary>
		/// Replaces the matches of regex in the paragraph's text. The text of all its w:t is searched as one string,
		/// so a match may span runs; the new text goes into the w:t where the match starts and keeps its formatting.
		/// </summary>
		internal static void ReplaceInParagraph(W.Paragraph paragraph, Regex regex, MatchEvaluator evaluator)
		{
			List<W.Text> texts = paragraph.Descendants<W.Text>().ToList();
			if (texts.Count == 0)
			{
				return;
			}
			string full = string.Concat(texts.Select(t => t.Text));
			int position = 0;
			while (position <= full.Length)
			{
				Match match = regex.Match(full, position);
				if (!match.Success || match.Length == 0)
				{
					break;
				}
				string replacement = evaluator(match);
				splice(texts, match.Index, match.Length, replacement);
				full = full.Substring(0, match.Index) + replacement + full.Substring(match.Index + match.Length);
				position = match.Index + replacement.Length;
			}
		}

		private static void splice(List<W.Text> texts, int index, int length, string replacement)
		{
			int offset = 0;
			bool inserted = false;
			int end = index + length;
			foreach (W.Text text in texts)
			{
				string value = text.Text;
				int start = offset;
				offset += value.Length;
				if (offset <= index || start >= end)
				{
					continue;
				}
				int from = Math.Max(index, start) - start;
				int to = Math.Min(end, offset) - start;
				StringBuilder builder = new StringBuilder(value.Substring(0, from));
				if (!inserted)
				{
					builder.Append(replacement);
					inserted = true;
				}
				builder.Append(value.Substring(to));
				text.Text = builder.ToString();
				text.Space = SpaceProcessingModeValues.Preserve;
			}
		}
	}
}
