// Stand-in for the spread grid (FarPoint.Win.Spread): a control that draws the cells of its first sheet
// (back colour, text or image by cell type, alignment, fonts, grid lines and borders). It shows no headers,
// scroll bars, selection or editor: its one caller is a fixed, locked picture table with headers hidden.
using FarPoint.Win.Spread.CellType;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread.Model
{
	public enum ReferenceStyle
	{
		A1,
		R1C1
	}
}

namespace FarPoint.Win.Spread
{
	/// <summary>
	/// Only Never is listed here, while the library's enum also has AsNeeded and Always; no scroll
	/// bar is drawn here under any policy.
	/// </summary>
	public enum ScrollBarPolicy
	{
		Never
	}

	/// <summary>
	/// Only None is listed here, while the library's flags also allow selecting cells, rows,
	/// columns and the whole sheet.
	/// </summary>
	public enum SelectionBlockOptions
	{
		None
	}

	/// <summary>
	/// The library's enum also has Left, Right and further values; only General and Center are
	/// listed and drawn here.
	/// </summary>
	public enum CellHorizontalAlignment
	{
		General,
		Center
	}

	public enum CellVerticalAlignment
	{
		General,
		Center
	}

	public enum GridLineType
	{
		Flat,
		Lowered
	}

	public class GridLine
	{
		public GridLine(GridLineType type)
		{
			Type = type;
		}

		public GridLineType Type { get; }

		/// <summary>Draws the line along the bottom of a cell: flat light grey, or lowered (dark over light).</summary>
		internal void PaintBottom(Graphics g, Rectangle r)
		{
			if (Type == GridLineType.Lowered)
			{
				g.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 2, r.Right - 1, r.Bottom - 2);
				g.DrawLine(SystemPens.ControlLightLight, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			}
			else
			{
				g.DrawLine(Pens.LightGray, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			}
		}
	}

	public class StyleInfo
	{
		public CellHorizontalAlignment HorizontalAlignment { get; set; }
		public CellVerticalAlignment VerticalAlignment { get; set; }
		public Color NoteIndicatorColor { get; set; }
		public string Parent { get; set; }
	}

	public class Cell
	{
		public object Value { get; set; }
		public Color BackColor { get; set; } = Color.Empty;
		public ComplexBorder Border { get; set; }
		public BaseCellType CellType { get; set; }
		public Font Font { get; set; }
		public CellHorizontalAlignment HorizontalAlignment { get; set; }
		public CellVerticalAlignment VerticalAlignment { get; set; }
		public bool CanFocus { get; set; } = true;
		public bool Locked { get; set; }
	}

	public class Column
	{
		public float Width { get; set; } = 60f;
		public Font Font { get; set; }
		public bool Resizable { get; set; } = true;
	}

	public class Row
	{
		public float Height { get; set; } = 20f;
		public Font Font { get; set; }
	}

	public class Cells
	{
		private readonly Dictionary<long, Cell> _cells = new Dictionary<long, Cell>();

		public Cell Get(int row, int column)
		{
			long key = ((long)row << 32) | (uint)column;
			Cell cell;
			if (!_cells.TryGetValue(key, out cell))
			{
				cell = new Cell();
				_cells.Add(key, cell);
			}
			return cell;
		}

		internal Cell Find(int row, int column)
		{
			Cell cell;
			_cells.TryGetValue(((long)row << 32) | (uint)column, out cell);
			return cell;
		}
	}

	public class Columns
	{
		private readonly Dictionary<int, Column> _columns = new Dictionary<int, Column>();

		public Column Default { get; } = new Column();

		public Column Get(int index)
		{
			Column column;
			if (!_columns.TryGetValue(index, out column))
			{
				column = new Column { Width = Default.Width, Resizable = Default.Resizable };
				_columns.Add(index, column);
			}
			return column;
		}

		internal Column Find(int index)
		{
			Column column;
			return _columns.TryGetValue(index, out column) ? column : Default;
		}
	}

	public class Rows
	{
		private readonly Dictionary<int, Row> _rows = new Dictionary<int, Row>();
		private readonly Row _default = new Row();

		public Row Get(int index)
		{
			Row row;
			if (!_rows.TryGetValue(index, out row))
			{
				row = new Row();
				_rows.Add(index, row);
			}
			return row;
		}

		internal Row Find(int index)
		{
			Row row;
			return _rows.TryGetValue(index, out row) ? row : _default;
		}
	}

	public class ColumnHeader
	{
		public int RowCount { get; set; } = 1;
		/// <summary>
		/// Visible is stored but never read: no column header is drawn whether it is true or false,
		/// whereas the library draws one when it is true.
		/// </summary>
		public bool Visible { get; set; } = true;
		public StyleInfo DefaultStyle { get; } = new StyleInfo();
	}

	public class RowHeader
	{
		public int ColumnCount { get; set; } = 1;
		public Columns Columns { get; } = new Columns();
		public StyleInfo DefaultStyle { get; } = new StyleInfo();
	}

	public class ColumnFooter
	{
		public StyleInfo DefaultStyle { get; } = new StyleInfo();
	}

	public class FilterBar
	{
		public StyleInfo DefaultStyle { get; } = new StyleInfo();
	}

	public class SheetView : ISupportInitialize
	{
		public SheetView()
		{
			Reset();
		}

		public string SheetName { get; set; }
		public Model.ReferenceStyle ReferenceStyle { get; set; }
		public int RowCount { get; set; }
		public int ColumnCount { get; set; }
		public Cells Cells { get; private set; }
		public Columns Columns { get; private set; }
		public Rows Rows { get; private set; }
		public ColumnHeader ColumnHeader { get; private set; }
		public RowHeader RowHeader { get; private set; }
		public ColumnFooter ColumnFooter { get; private set; }
		public FilterBar FilterBar { get; private set; }
		public StyleInfo DefaultStyle { get; private set; }
		public StyleInfo ColumnFooterSheetCornerStyle { get; private set; }
		public StyleInfo FilterBarHeaderStyle { get; private set; }
		public StyleInfo SheetCornerStyle { get; private set; }
		public GridLine HorizontalGridLine { get; set; }

		/// <summary>Back to a new sheet: no cell content, default sizes and styles.</summary>
		public void Reset()
		{
			SheetName = "Sheet1";
			ReferenceStyle = Model.ReferenceStyle.A1;
			RowCount = 500;
			ColumnCount = 26;
			Cells = new Cells();
			Columns = new Columns();
			Rows = new Rows();
			ColumnHeader = new ColumnHeader();
			RowHeader = new RowHeader();
			ColumnFooter = new ColumnFooter();
			FilterBar = new FilterBar();
			DefaultStyle = new StyleInfo();
			ColumnFooterSheetCornerStyle = new StyleInfo();
			FilterBarHeaderStyle = new StyleInfo();
			SheetCornerStyle = new StyleInfo();
			HorizontalGridLine = new GridLine(GridLineType.Flat);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>Draws the cells from the top left corner until the area is full.</summary>
		internal void Paint(Graphics g, Size area, Font font)
		{
			int y = 0;
			for (int r = 0; r < RowCount && y < area.Height; r++)
			{
				Row row = Rows.Find(r);
				int height = (int)Math.Round(row.Height);
				int x = 0;
				for (int c = 0; c < ColumnCount && x < area.Width; c++)
				{
					Column column = Columns.Find(c);
					int width = (int)Math.Round(column.Width);
					PaintCell(g, new Rectangle(x, y, width, height), Cells.Find(r, c), row.Font ?? column.Font ?? font);
					x += width;
				}
				y += height;
			}
		}

		private void PaintCell(Graphics g, Rectangle r, Cell cell, Font font)
		{
			Color back = cell != null && !cell.BackColor.IsEmpty ? cell.BackColor : Color.White;
			using (SolidBrush brush = new SolidBrush(back))
			{
				g.FillRectangle(brush, r);
			}
			// The vertical grid line is always flat light grey here, whereas the library's sheet
			// also has a VerticalGridLine setting that decides it.
			g.DrawLine(Pens.LightGray, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
			HorizontalGridLine?.PaintBottom(g, r);
			if (cell == null)
			{
				return;
			}
			CellHorizontalAlignment h = cell.HorizontalAlignment != CellHorizontalAlignment.General ? cell.HorizontalAlignment : DefaultStyle.HorizontalAlignment;
			CellVerticalAlignment v = cell.VerticalAlignment != CellVerticalAlignment.General ? cell.VerticalAlignment : DefaultStyle.VerticalAlignment;
			// General puts text at the left, numbers at the right, both at the bottom.
			StringAlignment horizontal = h == CellHorizontalAlignment.Center ? StringAlignment.Center :
				cell.Value is IConvertible && !(cell.Value is string) ? StringAlignment.Far : StringAlignment.Near;
			StringAlignment vertical = v == CellVerticalAlignment.Center ? StringAlignment.Center : StringAlignment.Far;
			Rectangle inner = Rectangle.Inflate(r, -2, -1);
			(cell.CellType ?? BaseCellType.General).Paint(g, inner, cell.Value, cell.Font ?? font, horizontal, vertical);
			cell.Border?.Paint(g, r);
		}
	}

	public class FpSpread : Control, ISupportInitialize
	{
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;

		public FpSpread()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.ControlDark;
		}

		/// <summary>The first sheet is the one shown.</summary>
		public List<SheetView> Sheets { get; } = new List<SheetView>();

		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				_borderStyle = value;
				Invalidate();
			}
		}

		/// <summary>
		/// These five settings are stored but never read, whereas in the library they govern scroll
		/// bars, selection and visual styles.
		/// </summary>
		public ScrollBarPolicy HorizontalScrollBarPolicy { get; set; }
		public ScrollBarPolicy VerticalScrollBarPolicy { get; set; }
		public bool RetainSelectionBlock { get; set; }
		public SelectionBlockOptions SelectionBlockOptions { get; set; }
		public VisualStyles VisualStyles { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Sheets.Count > 0)
			{
				Sheets[0].Paint(e.Graphics, ClientSize, Font);
			}
			if (_borderStyle != BorderStyle.None)
			{
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark,
					_borderStyle == BorderStyle.Fixed3D ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
			}
		}
	}
}
