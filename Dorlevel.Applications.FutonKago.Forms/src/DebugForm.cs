/*
 * A debug window that puts the wrapped application data in the left property grid and the wrapped
 * result data in the right one, inside a split container. The constructor stores the two shared
 * wrappers, and their Value objects are read only when the grids are filled. That happens through
 * UpdateData, which callers or the update button invoke. The name button flips a static converter
 * flag and then reselects the same objects so the row labels redraw.
 */
using Dorlevel.ComponentModel;
using System;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms
{
    public class DebugForm : Form
    {
        /// <summary>
        /// The form holds the shared wrappers, so UpdateData always shows the current Value
        /// objects.
        /// </summary>
        SharedObject<Dorlevel.Applications.FutonKago.Data.FutonKagoApplicationData> _applicationData;
        SharedObject<Dorlevel.Applications.FutonKago.Data.FutonKagoApplicationResultData> _resultData;
        #region formデザイナ関連
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private PropertyGrid inputValuesPropertyGrid;
        private PropertyGrid outputValuesPropertyGrid;
        private Button updateButton;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.changeDisplayNameButton = new System.Windows.Forms.Button();
            this.inputValuesPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.outputValuesPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.updateButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Font = new System.Drawing.Font("Meiryo UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.splitContainer1.Location = new System.Drawing.Point(12, 41);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.changeDisplayNameButton);
            this.splitContainer1.Panel1.Controls.Add(this.inputValuesPropertyGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.outputValuesPropertyGrid);
            this.splitContainer1.Size = new System.Drawing.Size(794, 472);
            this.splitContainer1.SplitterDistance = 400;
            this.splitContainer1.TabIndex = 7;
            // 
            // changeDisplayNameButton
            // 
            this.changeDisplayNameButton.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.changeDisplayNameButton.Location = new System.Drawing.Point(84, 1);
            this.changeDisplayNameButton.Name = "changeDisplayNameButton";
            this.changeDisplayNameButton.Size = new System.Drawing.Size(115, 24);
            this.changeDisplayNameButton.TabIndex = 6;
            this.changeDisplayNameButton.Text = "プログラム変数名";
            this.changeDisplayNameButton.UseVisualStyleBackColor = true;
            this.changeDisplayNameButton.Click += new System.EventHandler(this.changeDisplayNameButton_Click);
            // 
            // inputValuesPropertyGrid
            // 
            this.inputValuesPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.inputValuesPropertyGrid.Font = new System.Drawing.Font("游ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.inputValuesPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.inputValuesPropertyGrid.Name = "inputValuesPropertyGrid";
            this.inputValuesPropertyGrid.Size = new System.Drawing.Size(400, 472);
            this.inputValuesPropertyGrid.TabIndex = 7;
            // 
            // outputValuesPropertyGrid
            // 
            this.outputValuesPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputValuesPropertyGrid.Font = new System.Drawing.Font("游ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.outputValuesPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.outputValuesPropertyGrid.Name = "outputValuesPropertyGrid";
            this.outputValuesPropertyGrid.Size = new System.Drawing.Size(390, 472);
            this.outputValuesPropertyGrid.TabIndex = 6;
            // 
            // updateButton
            // 
            this.updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.updateButton.Location = new System.Drawing.Point(711, 9);
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new System.Drawing.Size(95, 26);
            this.updateButton.TabIndex = 8;
            this.updateButton.Text = "更新";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // DebugForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 532);
            this.Controls.Add(this.updateButton);
            this.Controls.Add(this.splitContainer1);
            this.Name = "DebugForm";
            this.Text = "DebugForm";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Button changeDisplayNameButton;
        #endregion
        public DebugForm(SharedObject<Data.FutonKagoApplicationData> applicationData,
                                                           SharedObject<Data.FutonKagoApplicationResultData> resultData)
        {
            _applicationData = applicationData; _resultData = resultData;
            InitializeComponent();
        }
        /// <summary>
        /// The grids stay empty until this runs; the constructor does not fill them.
        /// </summary>
        public void UpdateData()
        {
            // Value is read at call time, so if the wrapper later holds a different object, the
            // grid keeps showing the old one until this runs again.
            inputValuesPropertyGrid.SelectedObject = _applicationData.Value;
            outputValuesPropertyGrid.SelectedObject = _resultData.Value;
        }
        private void updateButton_Click(object sender, EventArgs e)
        {
            // The button only refreshes what the grids show and writes nothing back to the shared
            // data.
            UpdateData();
        }
        private void changeDisplayNameButton_Click(object sender, EventArgs e)
        {
            // The flag is static, so it changes field display names everywhere the converter is
            // used.
            DisplayFiledNameConverter.GIncludeValiableName = !DisplayFiledNameConverter.GIncludeValiableName;
            // Clearing the grids first makes them rebuild their rows for the same objects, so the
            // new names appear.
            inputValuesPropertyGrid.SelectedObject = null;
            outputValuesPropertyGrid.SelectedObject = null;
            inputValuesPropertyGrid.SelectedObject = _applicationData.Value;
            outputValuesPropertyGrid.SelectedObject = _resultData.Value;
        }
    }
}
