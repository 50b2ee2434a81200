/*
 * Shows a fixed-size, read-only reference dialog. It holds Japanese notes on the Bt value, a
 * disabled two-row sheet pairing "Bt ≧ 0" and "Bt ＜ 0" headers with images loaded from the form's
 * resources, and source citations.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using GrapeCity.Win.Spread.InputMan.CellType;

namespace Dorlevel.Applications.FutonKago.Forms.ReferenceForms
{
	public class BtReferenceForm : Form
	{
		private IContainer components;
		private Label label1;
		private Label label2;
		private FpSpread fpSpread2;
		private SheetView sheetView1;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label label7;
		private Label label8;
		private Button button1;

		public BtReferenceForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// This button is the only built-in way to dismiss the dialog, because ControlBox is false
		/// and the title bar shows no close box.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
			{
				this.Close();
			}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComplexBorder cborder = new ComplexBorder(new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.None), false, false);
			TextCellType textCellType = new TextCellType();
			ComplexBorder cborder2 = new ComplexBorder(new ComplexBorderSide(ComplexBorderSideStyle.None), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.None), false, false);
			GcTextBoxCellType gcTextBoxCellType = new GcTextBoxCellType();
			ComplexBorder cborder3 = new ComplexBorder(new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.None), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.None), false, false);
			ImageCellType imageCellType = new ImageCellType();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BtReferenceForm));
			ComplexBorder cborder4 = new ComplexBorder(new ComplexBorderSide(ComplexBorderSideStyle.None), new ComplexBorderSide(ComplexBorderSideStyle.None), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.ThinLine), new ComplexBorderSide(ComplexBorderSideStyle.None), false, false);
			ImageCellType imageCellType2 = new ImageCellType();
			this.label1 = new Label();
			this.label2 = new Label();
			this.fpSpread2 = new FpSpread();
			this.sheetView1 = new SheetView();
			this.label3 = new Label();
			this.label4 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.label7 = new Label();
			this.label8 = new Label();
			this.button1 = new Button();
			((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sheetView1)).BeginInit();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new Point(21, 16);
			this.label1.Name = "label1";
			this.label1.Size = new Size(261, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "天端背後の平地幅 Bt の値はマイナス値とすることで、";
			this.label2.AutoSize = true;
			this.label2.Location = new Point(21, 33);
			this.label2.Name = "label2";
			this.label2.Size = new Size(256, 12);
			this.label2.TabIndex = 0;
			this.label2.Text = "上載盛土を構造物の直上に設定することができます。";
			this.fpSpread2.AccessibleDescription = "fpSpread2, Sheet1, Row 0, Column 0, Bt ≧ 0";
			this.fpSpread2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.fpSpread2.Enabled = false;
			this.fpSpread2.HorizontalScrollBarPolicy = ScrollBarPolicy.Never;
			this.fpSpread2.Location = new Point(23, 62);
			this.fpSpread2.Name = "fpSpread2";
			this.fpSpread2.RetainSelectionBlock = false;
			this.fpSpread2.SelectionBlockOptions = SelectionBlockOptions.None;
			this.fpSpread2.Sheets.AddRange(new SheetView[]
			{
				this.sheetView1
			});
			this.fpSpread2.Size = new Size(361, 133);
			this.fpSpread2.TabIndex = 15;
			this.fpSpread2.VerticalScrollBarPolicy = ScrollBarPolicy.Never;
			this.fpSpread2.VisualStyles = VisualStyles.Off;
			this.sheetView1.Reset();
			this.sheetView1.SheetName = "Sheet1";
			this.sheetView1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.sheetView1.ColumnCount = 2;
			this.sheetView1.ColumnHeader.RowCount = 0;
			this.sheetView1.RowCount = 2;
			this.sheetView1.RowHeader.ColumnCount = 0;
			this.sheetView1.Cells.Get(0, 0).BackColor = Color.FromArgb(210, 234, 240);
			this.sheetView1.Cells.Get(0, 0).Border = cborder;
			this.sheetView1.Cells.Get(0, 0).CanFocus = true;
			textCellType.Multiline = true;
			this.sheetView1.Cells.Get(0, 0).CellType = textCellType;
			this.sheetView1.Cells.Get(0, 0).Font = new Font("MS UI Gothic", 9.75f);
			this.sheetView1.Cells.Get(0, 0).HorizontalAlignment = CellHorizontalAlignment.Center;
			this.sheetView1.Cells.Get(0, 0).Locked = true;
			this.sheetView1.Cells.Get(0, 0).Value = "Bt ≧ 0";
			this.sheetView1.Cells.Get(0, 0).VerticalAlignment = CellVerticalAlignment.Center;
			this.sheetView1.Cells.Get(0, 1).BackColor = Color.FromArgb(210, 234, 240);
			this.sheetView1.Cells.Get(0, 1).Border = cborder2;
			this.sheetView1.Cells.Get(0, 1).CanFocus = true;
			gcTextBoxCellType.BackgroundImage = new Picture(null, RenderStyle.Normal, Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Top);
			gcTextBoxCellType.ClearCollection = true;
			gcTextBoxCellType.Multiline = true;
			gcTextBoxCellType.ShortcutKeys.AddRange(new GrapeCity.Win.Spread.InputMan.CellType.ShortcutDictionaryEntry[]
			{
				new GrapeCity.Win.Spread.InputMan.CellType.ShortcutDictionaryEntry(Keys.F2, "ShortcutClear")
			});
			this.sheetView1.Cells.Get(0, 1).CellType = gcTextBoxCellType;
			this.sheetView1.Cells.Get(0, 1).Font = new Font("MS UI Gothic", 9.75f);
			this.sheetView1.Cells.Get(0, 1).HorizontalAlignment = CellHorizontalAlignment.Center;
			this.sheetView1.Cells.Get(0, 1).Locked = true;
			this.sheetView1.Cells.Get(0, 1).Value = "Bt ＜ 0";
			this.sheetView1.Cells.Get(0, 1).VerticalAlignment = CellVerticalAlignment.Center;
			this.sheetView1.Cells.Get(1, 0).BackColor = SystemColors.Info;
			this.sheetView1.Cells.Get(1, 0).Border = cborder3;
			imageCellType.Style = RenderStyle.Normal;
			imageCellType.TransparencyColor = Color.Empty;
			imageCellType.TransparencyTolerance = 0;
			this.sheetView1.Cells.Get(1, 0).CellType = imageCellType;
			this.sheetView1.Cells.Get(1, 0).HorizontalAlignment = CellHorizontalAlignment.Center;
			this.sheetView1.Cells.Get(1, 0).Value = resources.GetObject("resource.Value");
			this.sheetView1.Cells.Get(1, 0).VerticalAlignment = CellVerticalAlignment.Center;
			this.sheetView1.Cells.Get(1, 1).BackColor = SystemColors.Info;
			this.sheetView1.Cells.Get(1, 1).Border = cborder4;
			imageCellType2.Style = RenderStyle.Normal;
			imageCellType2.TransparencyColor = Color.Empty;
			imageCellType2.TransparencyTolerance = 0;
			this.sheetView1.Cells.Get(1, 1).CellType = imageCellType2;
			this.sheetView1.Cells.Get(1, 1).HorizontalAlignment = CellHorizontalAlignment.Center;
			this.sheetView1.Cells.Get(1, 1).Value = resources.GetObject("resource.Value1");
			this.sheetView1.Cells.Get(1, 1).VerticalAlignment = CellVerticalAlignment.Center;
			this.sheetView1.ColumnFooter.DefaultStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.ColumnFooter.DefaultStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.ColumnFooter.DefaultStyle.Parent = "ColumnHeaderDefaultEnhanced";
			this.sheetView1.ColumnFooter.DefaultStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.ColumnFooterSheetCornerStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.ColumnFooterSheetCornerStyle.Parent = "CornerFooterDefaultEnhanced";
			this.sheetView1.ColumnFooterSheetCornerStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.ColumnHeader.DefaultStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.ColumnHeader.DefaultStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderDefaultEnhanced";
			this.sheetView1.ColumnHeader.DefaultStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.ColumnHeader.Visible = false;
			this.sheetView1.Columns.Get(0).Font = new Font("MS UI Gothic", 9.75f);
			this.sheetView1.Columns.Get(0).Width = 180f;
			this.sheetView1.Columns.Get(1).Font = new Font("MS UI Gothic", 9.75f);
			this.sheetView1.Columns.Get(1).Width = 180f;
			this.sheetView1.DefaultStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.DefaultStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.DefaultStyle.Parent = "DataAreaDefault";
			this.sheetView1.DefaultStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.FilterBar.DefaultStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.FilterBar.DefaultStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.FilterBar.DefaultStyle.Parent = "FilterBarDefaultEnhanced";
			this.sheetView1.FilterBar.DefaultStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.FilterBarHeaderStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.FilterBarHeaderStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.FilterBarHeaderStyle.Parent = "RowHeaderDefaultEnhanced";
			this.sheetView1.FilterBarHeaderStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.HorizontalGridLine = new GridLine(GridLineType.Lowered);
			this.sheetView1.RowHeader.Columns.Default.Resizable = false;
			this.sheetView1.RowHeader.DefaultStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.RowHeader.DefaultStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.RowHeader.DefaultStyle.Parent = "RowHeaderDefaultEnhanced";
			this.sheetView1.RowHeader.DefaultStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.Rows.Get(0).Font = new Font("MS UI Gothic", 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.sheetView1.Rows.Get(0).Height = 22f;
			this.sheetView1.Rows.Get(1).Height = 110f;
			this.sheetView1.SheetCornerStyle.HorizontalAlignment = CellHorizontalAlignment.General;
			this.sheetView1.SheetCornerStyle.NoteIndicatorColor = Color.Red;
			this.sheetView1.SheetCornerStyle.Parent = "CornerDefaultEnhanced";
			this.sheetView1.SheetCornerStyle.VerticalAlignment = CellVerticalAlignment.General;
			this.sheetView1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			this.label3.AutoSize = true;
			this.label3.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label3.Location = new Point(34, 307);
			this.label3.Name = "label3";
			this.label3.Size = new Size(357, 13);
			this.label3.TabIndex = 20;
			this.label3.Text = "日本じゃかご協会 じゃかご工法の手引きと解説　平成20年5月 p.27";
			this.label3.TextAlign = ContentAlignment.MiddleRight;
			this.label4.AutoSize = true;
			this.label4.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label4.Location = new Point(11, 269);
			this.label4.Name = "label4";
			this.label4.Size = new Size(380, 13);
			this.label4.TabIndex = 19;
			this.label4.Text = "(一財)土木研究センター　「ラブルネット積層工法」 設計・施工マニュアル";
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			this.label5.AutoSize = true;
			this.label5.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label5.Location = new Point(284, 287);
			this.label5.Name = "label5";
			this.label5.Size = new Size(107, 13);
			this.label5.TabIndex = 16;
			this.label5.Text = "平成27年1月 p.46";
			this.label5.TextAlign = ContentAlignment.MiddleRight;
			this.label6.AutoSize = true;
			this.label6.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label6.Location = new Point(277, 249);
			this.label6.Name = "label6";
			this.label6.Size = new Size(114, 13);
			this.label6.TabIndex = 17;
			this.label6.Text = "平成29年10月 p.46";
			this.label6.TextAlign = ContentAlignment.MiddleRight;
			this.label7.AutoSize = true;
			this.label7.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label7.Location = new Point(57, 231);
			this.label7.Name = "label7";
			this.label7.Size = new Size(334, 13);
			this.label7.TabIndex = 18;
			this.label7.Text = "「耐候性大型土のう積層工法」 設計・施工マニュアル [改訂版]";
			this.label7.TextAlign = ContentAlignment.MiddleRight;
			this.label8.AutoSize = true;
			this.label8.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label8.Location = new Point(257, 213);
			this.label8.Name = "label8";
			this.label8.Size = new Size(134, 13);
			this.label8.TabIndex = 18;
			this.label8.Text = "(一財)土木研究センター";
			this.label8.TextAlign = ContentAlignment.MiddleRight;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.Location = new Point(315, 340);
			this.button1.Name = "button1";
			this.button1.Size = new Size(70, 28);
			this.button1.TabIndex = 21;
			this.button1.Text = "閉じる";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(403, 385);
			this.ControlBox = false;
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.label8);
			base.Controls.Add(this.label7);
			base.Controls.Add(this.fpSpread2);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.label1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.Name = "BtReferenceForm";
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "天端背後の平地幅";
			((System.ComponentModel.ISupportInitialize)(this.fpSpread2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sheetView1)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
