using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ReferenceForms
{
	/// <summary>
	/// Help dialog for the earthquake earth-pressure choice (地震時の土圧設定) of the calculation model step.
	/// </summary>
	public class EarthPressureReference2Form : Form
	{
		private IContainer components;
		private GroupBox groupBox1;
		private Label label1;
		private Button button1;

		public EarthPressureReference2Form()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The form hides its control box, so this button is the only on-screen way to close it.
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
			this.groupBox1 = new GroupBox();
			this.label1 = new Label();
			this.button1 = new Button();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.label1.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
			this.label1.Location = new Point(12, 22);
			this.label1.Name = "label1";
			this.label1.Size = new Size(396, 200);
			this.label1.TabIndex = 0;
			this.label1.Text = "地震時の検討を行う場合に、地震時に用いる土圧を選びます。\r\n\r\n" +
				"常時土圧を使用\r\n" +
				"　地震時の検討でも、常時と同じ試行くさび法の土圧を用います。\r\n\r\n" +
				"地震時土圧を使用\r\n" +
				"　地震時合成角 θ = tan⁻¹ kh を考慮した試行くさび法の土圧を用います。\r\n" +
				"　粘着力 c がある場合は、粘着高 z = 2c / γ · tan(45° + φ/2) を考慮します。\r\n" +
				"　壁面摩擦角を φ から定める場合は、2φ/3 に代えて φ/2 とします。\r\n\r\n" +
				"背面土を考慮しない場合、または地震時の検討を行わない場合は選べません。";
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(420, 234);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "解説";
			this.button1.FlatStyle = FlatStyle.Flat;
			this.button1.Location = new Point(362, 258);
			this.button1.Name = "button1";
			this.button1.Size = new Size(70, 28);
			this.button1.TabIndex = 1;
			this.button1.Text = "閉じる";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(444, 308);
			this.ControlBox = false;
			base.Controls.Add(this.button1);
			base.Controls.Add(this.groupBox1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Name = "EarthPressureReference2Form";
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "地震時の土圧設定";
			this.groupBox1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
