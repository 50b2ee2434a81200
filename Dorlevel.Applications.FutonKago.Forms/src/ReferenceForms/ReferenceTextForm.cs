/*
 * Builds a fixed-size help dialog from a title, an explanation text and that text's height, which
 * each subclass passes in. The close button just closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ReferenceForms
{
	/// <summary>
	/// A help dialog of the calculation model step: an explanation (解説) and a 閉じる button.
	/// </summary>
	public class ReferenceTextForm : Form
	{
		private IContainer components;
		private GroupBox groupBox1;
		private Label label1;
		private Button button1;

		/// <param name="textHeight">The height of the explanation; the box and the form grow with it.</param>
		protected ReferenceTextForm(string title, string text, int textHeight)
		{
			this.InitializeComponent(text, textHeight);
			this.Text = title;
		}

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

		/// <summary>
		/// Sizes and positions follow textHeight: at 200 the box is 234 high, the button sits at y
		/// 258 and the client area is 444 by 308.
		/// </summary>
		private void InitializeComponent(string text, int textHeight)
		{
			this.groupBox1 = new GroupBox();
			this.label1 = new Label();
			this.button1 = new Button();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.label1.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label1.Location = new Point(12, 22);
			this.label1.Name = "label1";
			this.label1.Size = new Size(396, textHeight);
			this.label1.TabIndex = 0;
			this.label1.Text = text;
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(420, textHeight + 34);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "解説";
			this.button1.FlatStyle = FlatStyle.Flat;
			this.button1.Location = new Point(362, textHeight + 58);
			this.button1.Name = "button1";
			this.button1.Size = new Size(70, 28);
			this.button1.TabIndex = 1;
			this.button1.Text = "閉じる";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(444, textHeight + 108);
			this.ControlBox = false;
			base.Controls.Add(this.button1);
			base.Controls.Add(this.groupBox1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Name = "ReferenceTextForm";
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterParent;
			this.groupBox1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
