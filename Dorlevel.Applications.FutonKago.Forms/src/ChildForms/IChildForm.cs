using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
	/// <summary>
	/// 入力ステップの子画面。ChildFormManager hands it the temporary data, shows it inside the main
	/// window and listens to its requests; Visible, Hide, ClientRectangle, Location and Size come
	/// from Form in a ChildForm.
	/// </summary>
	public interface IChildForm
	{
		void ShowAsChild(Control parent);
		void SetApplicationData(FutonKagoApplicationData tempolaryAppData, FutonKagoApplicationResultData tempolaryResultData, ApplicationFileData applicationFileData);
		event EventHandler RequestChangeDrawing;
		event ChildForm.SavingChildFormEventHandler BeforeClose;
		event ChildForm.RequestCalculateEventHandler RequestCalculate;
		event ChildForm.SavingChildFormEventHandler Saving;
		bool HasChangedInputData { get; set; }
		bool Visible { get; }
		void Hide();
		void SaveAndClose();
		Drawers.IDrawingDirector DrawingDirector { get; set; }
		Rectangle ClientRectangle { get; }
		Point Location { get; }
		Size Size { get; }
		bool CancelDrawing { get; set; }
		bool CanSaveAndClose { get; }
		bool HasOpenedOfFirstTime { get; set; }
		bool HaveToRecalculate { get; set; }
	}
}
