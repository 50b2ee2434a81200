/*
 * Docks a strip above this step's property grid. The strip holds a label and a button that opens
 * BtReferenceForm as a modal dialog owned by this form.
 */
using Dorlevel.Applications.FutonKago.Forms.ReferenceForms;
using System;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// Step 4, 背面土と土圧: the back soil, the backfill and its surcharge, and the trial wedge
	/// settings. The 解説 button explains the crest position Bt.
	/// </summary>
	public class BackSoilForm : InputPropertiesForm
	{
		private Panel btPanel;
		private Label btLabel;
		private Button btReferenceButton;

		public BackSoilForm() : base("背面土と土圧")
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.btPanel = new System.Windows.Forms.Panel();
			this.btLabel = new System.Windows.Forms.Label();
			this.btReferenceButton = new System.Windows.Forms.Button();
			this.btPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// btLabel
			// 
			this.btLabel.AutoSize = true;
			this.btLabel.Location = new System.Drawing.Point(8, 9);
			this.btLabel.Name = "btLabel";
			this.btLabel.Text = "背面盛土の天端位置 Bt";
			// 
			// btReferenceButton
			// 
			this.btReferenceButton.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.btReferenceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btReferenceButton.Location = new System.Drawing.Point(190, 2);
			this.btReferenceButton.Name = "btReferenceButton";
			this.btReferenceButton.Size = new System.Drawing.Size(48, 26);
			this.btReferenceButton.TabIndex = 0;
			this.btReferenceButton.Text = "解説";
			this.btReferenceButton.UseVisualStyleBackColor = false;
			this.btReferenceButton.Click += new System.EventHandler(this.btReferenceButton_Click);
			// 
			// btPanel
			// 
			this.btPanel.Controls.Add(this.btLabel);
			this.btPanel.Controls.Add(this.btReferenceButton);
			this.btPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.btPanel.Name = "btPanel";
			this.btPanel.Size = new System.Drawing.Size(364, 30);
			this.btPanel.TabIndex = 999;
			// 
			// BackSoilForm
			// 
			this.Controls.Add(this.btPanel);
			// Docked below the title, above the grid.
			this.Controls.SetChildIndex(this.btPanel, 1);
			this.Name = "BackSoilForm";
			this.Text = "背面土と土圧";
			this.btPanel.ResumeLayout(false);
			this.btPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		private void btReferenceButton_Click(object sender, EventArgs e)
		{
			using BtReferenceForm form = new BtReferenceForm();
			// The call blocks until the dialog closes, and the using declaration then disposes the
			// dialog.
			form.ShowDialog(this);
		}
	}
}
