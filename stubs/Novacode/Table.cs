// Stand-in for the DocX library (namespace Novacode): Table, Row and Cell, live wrappers of w:tbl, w:tr and w:tc.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Novacode
{
	public class Table
	{
		private W.Table _table;

		internal Table(W.Table table)
		{
			_table = table;
		}

		/// <summary>The grid column widths in twips.</summary>
		public List<double> ColumnWidths
		{
			get { return gridColumns().Select(c => double.Parse(c.Width.Value, CultureInfo.InvariantCulture)).ToList(); }
		}

		public List<Row> Rows
		{
			get { return _table.Elements<W.TableRow>().Select(r => new Row(r)).ToList(); }
		}

		/// <summary>Appends a blank row: one cell per grid column, each holding one empty paragraph.</summary>
		public Row InsertRow()
		{
			W.TableRow row = new W.TableRow();
			foreach (W.GridColumn column in gridColumns())
			{
				row.AppendChild(new W.TableCell(new W.Paragraph()));
			}
			_table.AppendChild(row);
			return new Row(row);
		}

		public void RemoveRow(int index)
		{
			_table.Elements<W.TableRow>().ElementAt(index).Remove();
		}

		/// <summary>Sets a grid column's width (twips) and the widths of the cells over it; the layout becomes fixed.</summary>
		public void SetColumnWidth(int index, double width)
		{
			List<W.GridColumn> columns = gridColumns();
			columns[index].Width = ((int)Math.Round(width)).ToString(CultureInfo.InvariantCulture);
			List<int> widths = columns.Select(c => int.Parse(c.Width.Value, CultureInfo.InvariantCulture)).ToList();
			foreach (W.TableRow row in _table.Elements<W.TableRow>())
			{
				int first = 0;
				foreach (W.TableCell cell in row.Elements<W.TableCell>())
				{
					W.TableCellProperties properties = cell.TableCellProperties ?? cell.PrependChild(new W.TableCellProperties());
					int span = properties.GridSpan != null ? properties.GridSpan.Val.Value : 1;
					if (first <= index && index < first + span)
					{
						int sum = widths.Skip(first).Take(span).Sum();
						properties.TableCellWidth = new W.TableCellWidth { Width = sum.ToString(CultureInfo.InvariantCulture), Type = W.TableWidthUnitValues.Dxa };
					}
					first += span;
				}
			}
			W.TableProperties tableProperties = _table.GetFirstChild<W.TableProperties>() ?? _table.PrependChild(new W.TableProperties());
			tableProperties.TableWidth = new W.TableWidth { Width = widths.Sum().ToString(CultureInfo.InvariantCulture), Type = W.TableWidthUnitValues.Dxa };
			tableProperties.TableLayout = new W.TableLayout { Type = W.TableLayoutValues.Fixed };
		}

		private List<W.GridColumn> gridColumns()
		{
			return _table.GetFirstChild<W.TableGrid>().Elements<W.GridColumn>().ToList();
		}
	}

	public class Row
	{
		private W.TableRow _row;

		internal Row(W.TableRow row)
		{
			_row = row;
		}

		/// <summary>The row height in twips / 15; NaN when the row sets none.</summary>
		public double Height
		{
			get
			{
				W.TableRowHeight height = _row.TableRowProperties?.GetFirstChild<W.TableRowHeight>();
				return height?.Val != null ? height.Val.Value / 15d : double.NaN;
			}
			set
			{
				W.TableRowProperties properties = _row.TableRowProperties;
				if (properties == null)
				{
					properties = new W.TableRowProperties();
					W.TablePropertyExceptions exceptions = _row.GetFirstChild<W.TablePropertyExceptions>();
					if (exceptions != null)
					{
						exceptions.InsertAfterSelf(properties);
					}
					else
					{
						_row.PrependChild(properties);
					}
				}
				W.TableRowHeight height = properties.GetFirstChild<W.TableRowHeight>() ?? properties.AppendChild(new W.TableRowHeight());
				height.Val = (uint)Math.Round(value * 15d);
				height.HeightType = W.HeightRuleValues.Exact;
			}
		}

		public List<Cell> Cells
		{
			get { return _row.Elements<W.TableCell>().Select(c => new Cell(c)).ToList(); }
		}
	}

	public class Cell
	{
		private W.TableCell _cell;

		internal Cell(W.TableCell cell)
		{
			_cell = cell;
		}

		public List<Paragraph> Paragraphs
		{
			get { return _cell.Elements<W.Paragraph>().Select(p => new Paragraph(p)).ToList(); }
		}

		public VerticalAlignment VerticalAlignment
		{
			// Write-only here, whereas DocX's Cell.VerticalAlignment can also be read.
			set
			{
				W.TableVerticalAlignmentValues alignment = value == VerticalAlignment.Top ? W.TableVerticalAlignmentValues.Top
					: value == VerticalAlignment.Bottom ? W.TableVerticalAlignmentValues.Bottom : W.TableVerticalAlignmentValues.Center;
				properties().TableCellVerticalAlignment = new W.TableCellVerticalAlignment { Val = alignment };
			}
		}

		public void SetBorder(TableCellBorderType borderType, Border border)
		{
			W.TableCellProperties cellProperties = properties();
			W.TableCellBorders borders = cellProperties.TableCellBorders ?? (cellProperties.TableCellBorders = new W.TableCellBorders());
			W.BorderType element;
			switch (borderType)
			{
				case TableCellBorderType.Top: element = borders.TopBorder = new W.TopBorder(); break;
				case TableCellBorderType.Bottom: element = borders.BottomBorder = new W.BottomBorder(); break;
				case TableCellBorderType.Left: element = borders.LeftBorder = new W.LeftBorder(); break;
				case TableCellBorderType.Right: element = borders.RightBorder = new W.RightBorder(); break;
				case TableCellBorderType.InsideH: element = borders.InsideHorizontalBorder = new W.InsideHorizontalBorder(); break;
				case TableCellBorderType.InsideV: element = borders.InsideVerticalBorder = new W.InsideVerticalBorder(); break;
				case TableCellBorderType.TopLeftToBottomRight: element = borders.TopLeftToBottomRightCellBorder = new W.TopLeftToBottomRightCellBorder(); break;
				default: element = borders.TopRightToBottomLeftCellBorder = new W.TopRightToBottomLeftCellBorder(); break;
			}
			element.Val = new W.BorderValues(border.Tcbs.ToString().Substring("Tcbs_".Length));
			element.Size = (uint)Border.EighthPoints[(int)border.Size];
			element.Space = (uint)border.Space;
			element.Color = string.Format("{0:X2}{1:X2}{2:X2}", border.Color.R, border.Color.G, border.Color.B);
		}

		private W.TableCellProperties properties()
		{
			return _cell.TableCellProperties ?? _cell.PrependChild(new W.TableCellProperties());
		}
	}
}
