/*
 * Implements IChildForm as a form that never appears: its show, data, hide and save calls do
 * nothing, and it reports empty bounds. Its events are declared but never raised here, and its
 * settable flags only store what callers assign.
 */
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using System;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
    public class EmptyForm : IChildForm
    {
        public void ShowAsChild(Control parent)
        {

        }


        /// <summary>
        /// Ignores all three data objects and stores none of them.
        /// </summary>
        public void SetApplicationData(FutonKagoApplicationData tempolaryAppData, FutonKagoApplicationResultData tempolaryResultData, ApplicationFileData applicationFileData)
        {

        }

        public event EventHandler RequestChangeDrawing;
        public event ChildForm.SavingChildFormEventHandler BeforeClose;
        public bool HasChangedInputData { get; set; }
        /// <summary>
        /// Stays false even after ShowAsChild, because nothing is ever shown.
        /// </summary>
        public bool Visible { get { return false; } }
        public void Hide()
        {

        }
        public void SaveAndClose()
        {

        }

        public Drawers.IDrawingDirector DrawingDirector { get; set; }
        /// <summary>
        /// These three members return zero-area geometry.
        /// </summary>
        public System.Drawing.Rectangle ClientRectangle => System.Drawing.Rectangle.Empty;

        public System.Drawing.Point Location => System.Drawing.Point.Empty;

        public System.Drawing.Size Size => System.Drawing.Size.Empty;

        public bool CancelDrawing { get; set; }
        /// <summary>
        /// Always true, so save-and-close is never refused, though SaveAndClose does nothing.
        /// </summary>
        public bool CanSaveAndClose => true;
        public bool HasOpenedOfFirstTime { get; set; }

        public event ChildForm.RequestCalculateEventHandler RequestCalculate;
        public event ChildForm.SavingChildFormEventHandler Saving;
        public bool HaveToRecalculate { get; set; }
    }
}
