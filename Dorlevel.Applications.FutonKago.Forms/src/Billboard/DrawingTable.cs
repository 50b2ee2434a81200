/*
 * Keeps each cell's text and warning flag in two arrays of equal size, fixed when the table is
 * made; the row and column counts are read back from the text array.
 */
using System.Drawing;

namespace Dorlevel.Applications.FutonKago.Forms.Billboard
{
    /// <summary>
    /// 図面の上に描く表の中身です。行 0 が見出しで、NG のセルは赤で描きます。
    /// </summary>
    public class DrawingTable
    {
        public DrawingTable(int rowCount, int columnCount)
        {
            // Texts start as null and warnings as false until the caller fills them.
            Texts = new string[rowCount, columnCount];
            Warnings = new bool[rowCount, columnCount];
        }

        public int RowCount
        {
            get { return Texts.GetLength(0); }
        }

        public int ColumnCount
        {
            get { return Texts.GetLength(1); }
        }

        public string[,] Texts { get; private set; }

        public bool[,] Warnings { get; private set; }

        public Brush TableBackBrush { get; set; } = Brushes.White;

        public Font Font { get; set; } = new Font("ＭＳ ゴシック", 9);
    }
}
