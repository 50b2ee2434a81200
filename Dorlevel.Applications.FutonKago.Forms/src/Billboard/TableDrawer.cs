/*
 * Lays out and paints a DrawingTable in two steps. SetTableLayout measures a table on the Graphics
 * of a 1×1 bitmap and keeps the column widths, row height and total size. Draw then paints the
 * table in DrawingTable at a given point with those sizes. Draw needs SetTableLayout to have run
 * first on a table with at least as many columns as DrawingTable has.
 */
using System;
using System.Drawing;

namespace Dorlevel.Applications.FutonKago.Forms.Billboard
{
    /// <summary>
    /// DrawingTable を罫線付きの表として描きます。列の幅は各列で一番長い文字列に合わせます。
    /// </summary>
    public class TableDrawer
    {
        private const int CellPadding = 4;
        private int[] _columnWidths = new int[0];
        private int _rowHeight;
        private Pen _linePen = new Pen(Color.FromArgb(255, 120, 120, 150), 1);
        private Brush _headerBrush = new SolidBrush(Color.FromArgb(255, 215, 220, 245));

        public DrawingTable DrawingTable { get; set; }

        /// <summary>
        /// The size SetTableLayout measured; empty before the first layout.
        /// </summary>
        public Size DrawingRectangleSize { get; private set; }

        /// <summary>
        /// The rectangle of the last Draw.
        /// </summary>
        public Rectangle TableRectangle { get; private set; }

        public void SetTableLayout(DrawingTable table)
        {
            _columnWidths = new int[table.ColumnCount];
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The row height is the font's pixel height rounded up, plus 4; for example, a
                // height of 12.3 gives 13 + 4 = 17.
                _rowHeight = (int)Math.Ceiling(table.Font.GetHeight(g)) + CellPadding;
                for (int r = 0; r < table.RowCount; r++)
                {
                    for (int c = 0; c < table.ColumnCount; c++)
                    {
                        // A null text is measured as empty, so every column is at least 8 px wide.
                        // Each column keeps the widest of its cells, header included.
                        int width = (int)Math.Ceiling(g.MeasureString(table.Texts[r, c] ?? "", table.Font).Width) + 2 * CellPadding;
                        _columnWidths[c] = Math.Max(_columnWidths[c], width);
                    }
                }
            }
            int total = 0;
            foreach (int width in _columnWidths)
            {
                total += width;
            }
            // For example, 5 rows of 17 px give a height of 85.
            DrawingRectangleSize = new Size(total, _rowHeight * table.RowCount);
        }

        public void Draw(Graphics g, Point location)
        {
            TableRectangle = new Rectangle(location, DrawingRectangleSize);
            g.FillRectangle(DrawingTable.TableBackBrush, TableRectangle);
            // The header band covers row 0 only.
            g.FillRectangle(_headerBrush, location.X, location.Y, DrawingRectangleSize.Width, _rowHeight);
            for (int r = 0; r < DrawingTable.RowCount; r++)
            {
                int x = location.X;
                int y = location.Y + r * _rowHeight;
                for (int c = 0; c < DrawingTable.ColumnCount; c++)
                {
                    Brush brush = DrawingTable.Warnings[r, c] ? Brushes.Red : Brushes.Black;
                    // The text sits 4 px in from the left of its cell and 2 px down.
                    g.DrawString(DrawingTable.Texts[r, c] ?? "", DrawingTable.Font, brush, x + CellPadding, y + CellPadding / 2);
                    x += _columnWidths[c];
                    // This is the full-height line at the right edge of each column.
                    g.DrawLine(_linePen, x, location.Y, x, TableRectangle.Bottom);
                }
                // This is the line at the top of each row; the outer rectangle below closes the
                // bottom edge.
                g.DrawLine(_linePen, location.X, y, TableRectangle.Right, y);
            }
            g.DrawRectangle(_linePen, TableRectangle);
        }
    }
}
