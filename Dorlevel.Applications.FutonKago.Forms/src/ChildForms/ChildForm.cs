using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using System;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// 入力ステップの子画面の基本クラス。The step edits the temporary data the manager hands it in
	/// place; OK saves and closes, キャンセル closes and lets the manager put the data back.
	/// </summary>
	public class ChildForm : Form, IChildForm
	{
		public delegate void SavingChildFormEventHandler(object sender, ChildFormEventArgs args);
		public delegate void RequestCalculateEventHandler(object sender, RequestCalculateEventArgs args);

		protected FutonKagoApplicationData _tempolaryAppData;
		protected FutonKagoApplicationResultData _tempolaryResultData;
		protected ApplicationFileData _applicationFileData;
		private bool _okAndCancelButtonVisible;

		#region formのデザイナー関連コード
		private Label titleLabel;
		private Panel buttonPanel;
		private Button okButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.titleLabel = new System.Windows.Forms.Label();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
			this.titleLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.titleLabel.Size = new System.Drawing.Size(364, 24);
			this.titleLabel.TabIndex = 1001;
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(190, 6);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 25);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(276, 6);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 25);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 503);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(364, 37);
			this.buttonPanel.TabIndex = 1000;
			this.buttonPanel.Visible = false;
			// 
			// ChildForm
			// 
			this.ClientSize = new System.Drawing.Size(364, 540);
			this.ControlBox = false;
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.buttonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ChildForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public ChildForm()
		{
			InitializeComponent();
		}

		public event EventHandler RequestChangeDrawing;
		public event SavingChildFormEventHandler BeforeClose;
		public event RequestCalculateEventHandler RequestCalculate;
		public event SavingChildFormEventHandler Saving;

		public bool HasChangedInputData { get; set; }
		public bool HaveToRecalculate { get; set; }
		public bool CancelDrawing { get; set; }
		public bool HasOpenedOfFirstTime { get; set; }
		public Drawers.IDrawingDirector DrawingDirector { get; set; }
		public virtual bool CanSaveAndClose => true;

		public bool OkAndCancelButtonVisible
		{
			// Kept in a field: the panel's own Visible reads false while the form is hidden.
			get { return _okAndCancelButtonVisible; }
			set
			{
				_okAndCancelButtonVisible = value;
				buttonPanel.Visible = value;
			}
		}

		/// <summary>
		/// A child window without a frame: the title bar is a label that shows the form's Text.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			titleLabel.Text = Text;
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Shows the form at the top left of parent, inside it (the manager has already made it a
		/// child window there).
		/// </summary>
		public void ShowAsChild(Control parent)
		{
			if (Parent != parent)
			{
				TopLevel = false;
				parent.Controls.Add(this);
			}
			Show();
			BringToFront();
		}

		/// <summary>
		/// Keeps the data, then lets the step fill its controls from it: the overrides read the
		/// fields.
		/// </summary>
		public void SetApplicationData(FutonKagoApplicationData tempolaryAppData, FutonKagoApplicationResultData tempolaryResultData, ApplicationFileData applicationFileData)
		{
			_tempolaryAppData = tempolaryAppData;
			_tempolaryResultData = tempolaryResultData;
			_applicationFileData = applicationFileData;
			onLoadingApplicationData(tempolaryAppData, tempolaryResultData);
		}

		protected virtual void onLoadingApplicationData(FutonKagoApplicationData tempolaryAppData, FutonKagoApplicationResultData tempolaryResultData)
		{
		}

		/// <summary>
		/// The manager calculates the temporary data this form edits and hands the result back in
		/// the arguments; it becomes the result the form saves.
		/// </summary>
		protected void onRequestCalculate()
		{
			RequestCalculateEventArgs args = new RequestCalculateEventArgs();
			RequestCalculate?.Invoke(this, args);
			if (args.ResultData != null)
			{
				_tempolaryResultData = args.ResultData;
			}
		}

		/// <summary>Asks for a redraw, except while the manager is filling the form (CancelDrawing).</summary>
		protected void onRequestChangeDrawing()
		{
			if (CancelDrawing) { return; }
			RequestChangeDrawing?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Saving, then BeforeClose(OK), then hides: the manager reads the open step in BeforeClose,
		/// and hiding clears it.
		/// </summary>
		public void SaveAndClose()
		{
			ChildFormEventArgs args = createEventArgs(DialogResult.OK);
			Saving?.Invoke(this, args);
			BeforeClose?.Invoke(this, args);
			Hide();
		}

		private ChildFormEventArgs createEventArgs(DialogResult dialogResult)
		{
			return new ChildFormEventArgs()
			{
				DialogResult = dialogResult,
				TempolaryApplicationData = _tempolaryAppData,
				TempolaryResultData = _tempolaryResultData
			};
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (CanSaveAndClose)
			{
				SaveAndClose();
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			BeforeClose?.Invoke(this, createEventArgs(DialogResult.Cancel));
			Hide();
		}
	}
}
