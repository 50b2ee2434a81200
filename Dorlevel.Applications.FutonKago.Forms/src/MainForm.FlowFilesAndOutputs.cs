/*
 * Runs the main window's step-by-step input flow, its drawing options, design files and report and
 * drawing output. Child forms edit the temporary application and result data. When the child form
 * manager reports an update, deep copies become the master data and the design is marked changed.
 * Saving writes the progress record and the master data. Opening or starting a design replaces the
 * master data and copies it back into the temporary values. Output works on a fresh copy of the
 * temporary data, calculated again, so the data being edited is not touched. A nested class checks
 * that a working folder under the temp path exists and can be written to.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.CadExport;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms.ChildForms;
using Dorlevel.Applications.FutonKago.Forms.Drawers;
using Dorlevel.Applications.FutonKago.Forms.Properties;
using Dorlevel.Cad;
using Dorlevel.Geometry;
using Dorlevel.Print.DocXUtils;
using FutonKago.Prints.Generators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DocX = Novacode.DocX;

namespace Dorlevel.Applications.FutonKago.Forms
{
    public partial class MainForm
    {
        private const string FileExtension = "fkg";
        private const string FileFilter = "設計データ (*.fkg)|*.fkg|すべてのファイル (*.*)|*.*";

        /// <summary>
        /// True while the layout step holds KagoLayoutForm_TMY.
        /// </summary>
        private bool _kagoLayoutFormIsTMY;

        public int FlowButtonCount
        {
            get { return _flowButtons.Count; }
        }

        #region 入力の流れ

        /// <summary>
        /// Each button's enabled state comes from the manager's array by the same index, so the
        /// array needs at least as many entries as there are flow buttons. The panel is invalidated
        /// so it repaints.
        /// </summary>
        public void SetFlowButtons()
        {
            bool[] enables = _childFormManager.GetFlowButtonsEnableAtFirst();
            for (int i = 0; i < _flowButtons.Count; i++)
            {
                _flowButtons[i].Enabled = enables[i];
            }
            flowPanel.Invalidate();
        }

        /// <summary>
        /// The open step's button is found through the form type or, for a replaced form such as the TMY
        /// layout form, through its base types.
        /// </summary>
        private void setButtonsBackColor()
        {
            // Every button is reset first, so at most one button is highlighted when the loop
            // below finds a match.
            foreach (KryptonButton button in _flowButtons)
            {
                button.BackColor = DefaultFlowButtonBackColor;
            }
            IChildForm opened = _childFormManager.OpendChildForm;
            // The walk goes up from the open form's type until a type in the map is found. With no
            // open form it never runs, and every button keeps the default colour.
            for (Type type = opened == null ? null : opened.GetType(); type != null; type = type.BaseType)
            {
                KryptonButton button;
                if (_formToFlowButtonRepationship.TryGetValue(type, out button))
                {
                    // A type mapped to a null button ends the search without highlighting
                    // anything, so no base type gets a chance.
                    if (button != null)
                    {
                        button.BackColor = ActiveFlowButtonBackColor;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Flow button i opens the step whose order is i + 1. On the start screen, with no design yet,
        /// the first button begins a new one.
        /// </summary>
        private void flowButton_Click(object sender, EventArgs e)
        {
            // A null temporary design means no design has been started. The click then goes to
            // newFile whatever button was pressed.
            if (_tempolaryApplicationData.Value == null)
            {
                newFile();
                setTitleBarText();
                return;
            }
            // The clicked button's index plus one is the key. For example, the third button (index
            // 2) opens the step numbered 3.
            InputFlowType step = _childFormManager.GetNumberToInputFlowTypeDictionary(null)[_flowButtons.IndexOf((KryptonButton)sender) + 1];
            // Nothing happens if the step may not open yet, or if the open child form refuses to
            // close. Because of the short-circuit, the close is only tried once the step may open.
            if (!_childFormManager.CanOpenForm(step) || !_childFormManager.CloseChildForm())
            {
                return;
            }
            // The temporary data is read after closing, because closing may have reset it.
            _childFormManager.ShowChildForm(step, drawingPanel, _tempolaryApplicationData.Value, _tempolaryResultData.Value, _applicationFileData.Value);
            // Enabled states are refreshed before the highlight, because the newly shown step can
            // change which steps may open.
            SetFlowButtons();
            setButtonsBackColor();
        }

        /// <summary>
        /// The arrows point down from each flow button to the next one.
        /// </summary>
        private void drawFlowArrows(Graphics g)
        {
            // With n buttons this draws n - 1 arrows. With zero or one button it draws none.
            for (int i = 0; i + 1 < _flowButtons.Count; i++)
            {
                Rectangle upper = _flowButtons[i].Bounds;
                // The centre sits horizontally in the middle of the upper button and vertically
                // halfway across the gap. For example, an upper bottom of 100 and a next top of
                // 120 give a y of 110.
                Vector center = new Vector(upper.Left + upper.Width / 2.0, (upper.Bottom + _flowButtons[i + 1].Top) / 2.0);
                PointF[] points = new PointF[arrowPoints.Length];
                for (int j = 0; j < arrowPoints.Length; j++)
                {
                    // Each arrow point is rotated a quarter turn and then moved to the centre, so
                    // arrowPoints is drawn around the origin.
                    Vector p = arrowPoints[j].Rotate(Math.PI / 2) + center;
                    points[j] = new PointF((float)p.X, (float)p.Y);
                }
                g.FillPolygon(arrowBrush, points);
                g.DrawPolygon(arrowPen, points);
            }
        }

        /// <summary>
        /// A placeholder picture of the chosen reference book under the flow buttons: a book outline with
        /// the book's name.
        /// </summary>
        private void drawSelectedBookImage(Graphics g)
        {
            // Nothing is drawn until a design exists, because the book name comes from it.
            if (_tempolaryApplicationData.Value == null)
            {
                return;
            }
            // The book is placed relative to the last flow button, so at least one button must
            // exist.
            Rectangle last = _flowButtons[_flowButtons.Count - 1].Bounds;
            // The rectangle is inset 20 px on each side and starts 24 px below the button. For
            // example, Left 10, Width 200 and Bottom 400 give (30, 424, 160, 90).
            Rectangle book = new Rectangle(last.Left + 20, last.Bottom + 24, last.Width - 40, 90);
            g.FillRectangle(Brushes.White, book);
            g.DrawRectangle(arrowPen, book);
            g.DrawLine(arrowPen, book.Left + 8, book.Top, book.Left + 8, book.Bottom);
            // The book name is the type converter's text for the enum value, so any display names
            // set on the enum show here.
            string name = TypeDescriptor.GetConverter(typeof(ReferencesBookType)).ConvertToString(_tempolaryApplicationData.Value.ReferenceBook);
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // The text box starts just right of the spine and is centred both ways inside the
                // book.
                g.DrawString(name, Font, Brushes.DimGray, new RectangleF(book.Left + 10, book.Top, book.Width - 12, book.Height), format);
            }
        }

        #endregion

        #region 図面

        private void onResize()
        {
            // The rectangles are refreshed first, because the result table placement and the
            // redraw that follow rely on the current panel sizes.
            setClientRectangles();
            updateResultTableRectangle();
            _childFormManager.ReDraw();
        }

        /// <summary>
        /// The flow panel sits beside the drawing panel; its rectangle is given in the drawing panel's
        /// coordinates, like the child form's, so the drawing leaves out whatever part it covers.
        /// </summary>
        private void setClientRectangles()
        {
            _drawingPanelClientRectangle.Value = drawingPanel.ClientRectangle;
            Rectangle flows = flowPanel.Bounds;
            // The offset turns form coordinates into drawing panel coordinates. For example, a
            // flow panel at (0, 0) with the drawing panel at (200, 50) becomes (-200, -50).
            flows.Offset(-drawingPanel.Left, -drawingPanel.Top);
            _flowsClientRectangle.Value = flows;
        }

        private void fitViewButton_Click(object sender, EventArgs e)
        {
            _childFormManager.FitView2();
        }

        /// <summary>
        /// The live result table is shown, and every change recalculated, only while the first radio
        /// button is checked; the other one follows it.
        /// </summary>
        private void resultTableVislbleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The partner button and the indicator colour are updated even while events are
            // suppressed, so the controls stay consistent when this is set from code.
            bool realtime = resultTableVislbleRadioButton.Checked;
            resultTableUnvislbleRadioButton.Checked = !realtime;
            realtimeCalculationIconPictureBox.BackColor = realtime ? Color.LimeGreen : Color.LightGray;
            if (_cancelEvent)
            {
                return;
            }
            // The choice is stored in ProductInfo, in the user settings and in the manager, and it
            // also enables or disables the layer check boxes.
            ProductInfo.RealTimeCalculateVisible = realtime;
            Settings.Default.RealtimeCalculation = realtime;
            _childFormManager.SetHaveToRecalculate(realtime);
            setEnableLayerControls(realtime);
            if (realtime)
            {
                // Turning real-time calculation on recalculates at once, so the table does not
                // show stale results.
                _childFormManager.Recalculate();
            }
            drawingPanel.Invalidate();
        }

        private void setEnableLayerControls(bool enable)
        {
            // These layers are only shown with real-time results, so their check boxes follow the
            // radio button's state.
            foreach (KryptonRibbonGroupCheckBox checkBox in new[] { dimensionLineVisibleCheckbox, earthPressureCheckBox,
                waterPressureCheckBox, trialWedgeCheckBox, fluidCheckBox })
            {
                checkBox.Enabled = enable;
            }
        }

        /// <summary>
        /// All five layer boxes share this handler. It copies every box's state each time,
        /// whichever box changed.
        /// </summary>
        private void layerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent)
            {
                return;
            }
            AllDrawingDirector.DimensionLineLayerVisible = dimensionLineVisibleCheckbox.Checked;
            AllDrawingDirector.EarthPressureLayerVisible = earthPressureCheckBox.Checked;
            AllDrawingDirector.WaterPressureLayerVisible = waterPressureCheckBox.Checked;
            AllDrawingDirector.TrialWedgeLayerVisible = trialWedgeCheckBox.Checked;
            AllDrawingDirector.FluidLayerVisible = fluidCheckBox.Checked;
            _childFormManager.ReDraw();
        }

        private void drawingRectangleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only the flag changes here; the panel is invalidated so the next paint uses it.
            _showsDrawingRectangle = drawingRectangleCheckBox.Checked;
            drawingPanel.Invalidate();
        }

        /// <summary>
        /// The property grids show the data being edited; closing the window unchecks the box.
        /// </summary>
        private void appDataPropertyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (appDataPropertyCheckBox.Checked)
            {
                // A new window is made each time the box is checked and gets the SharedObjects
                // themselves, not copies.
                _applicationDataPropertyForm = new DebugForm(_tempolaryApplicationData, _tempolaryResultData);
                // Closing the window unchecks the box, which runs this handler again through the
                // else branch.
                _applicationDataPropertyForm.FormClosed += (s, args) => appDataPropertyCheckBox.Checked = false;
                _applicationDataPropertyForm.UpdateData();
                _applicationDataPropertyForm.Show(this);
            }
            else if (_applicationDataPropertyForm != null && !_applicationDataPropertyForm.IsDisposed)
            {
                _applicationDataPropertyForm.Close();
            }
        }

        private void showEarthPressureCheckerButton_Click(object sender, EventArgs e)
        {
            // The window is reused unless it was never made or has been closed and disposed.
            // Either way it reloads the data before being shown.
            if (_earthPressureCheckForm == null || _earthPressureCheckForm.IsDisposed)
            {
                _earthPressureCheckForm = new EarthPressureCheckForm(_tempolaryApplicationData, _tempolaryResultData);
            }
            _earthPressureCheckForm.UpdateData();
            _earthPressureCheckForm.Show(this);
        }

        #endregion

        #region 子画面からの更新

        private void childFormManagerUpdatingApplicationData(object sender, ChildFormManagerEventArgs args)
        {
            // The master data is updated first, because setKagoLayoutForm reads the reference book
            // from the master data.
            UpdateMasterData(args.TempolaryApplicationData, args.TempolaryResultData);
            setKagoLayoutForm();
            SetFlowButtons();
            setButtonsBackColor();
            // The drawing's result table is rebuilt after every update from a child form, then the
            // panel is repainted.
            generateDrawingResultTable();
            drawingPanel.Invalidate();
        }

        private void _childFormManager_ClosingChildForm(object sender, EventArgs e)
        {
            // When a step closes, the highlight and enabled states are refreshed and the drawing
            // is repainted without that form.
            setButtonsBackColor();
            SetFlowButtons();
            drawingPanel.Invalidate();
        }

        /// <summary>
        /// Deep copies keep the master data separate from the temporary objects that the child
        /// forms keep editing. Any update marks the design as changed, and the title then shows the
        /// change mark.
        /// </summary>
        public void UpdateMasterData(FutonKagoApplicationData tempolaryApplicationData, FutonKagoApplicationResultData tempolaryResultData)
        {
            _applicationData.Value = DeepCopyUtils.DeepCopy(tempolaryApplicationData);
            _resultData.Value = DeepCopyUtils.DeepCopy(tempolaryResultData);
            _changedFileData = true;
            setTitleBarText();
        }

        /// <summary>
        /// The values are replaced, not the SharedObjects, which the manager and the directors share.
        /// </summary>
        public void ResetTempolaryData()
        {
            // The copies go in the other direction from UpdateMasterData, so editing starts again
            // from the last accepted state.
            _tempolaryApplicationData.Value = DeepCopyUtils.DeepCopy(_applicationData.Value);
            _tempolaryResultData.Value = DeepCopyUtils.DeepCopy(_resultData.Value);
        }

        /// <summary>
        /// A design of the TMY book is laid out in KagoLayoutForm_TMY, any other in KagoLayoutForm.
        /// </summary>
        private void setKagoLayoutForm()
        {
            // The reference book of the master data, not of the temporary data, decides the layout
            // form.
            bool tmy = _applicationData.Value.ReferenceBook == ReferencesBookType.TMY;
            // The form is swapped only when the book type changes. The flag starts false, so a
            // non-TMY design needs no swap at first.
            if (tmy != _kagoLayoutFormIsTMY)
            {
                _childFormManager.ChangeKagoLayoutForm(drawingPanel, resultTableVisible(), tmy);
                _kagoLayoutFormIsTMY = tmy;
            }
        }

        #endregion

        #region ファイル

        private void newFile()
        {
            // A cancelled close, or a cancelled save prompt, keeps the current design untouched.
            if (onCloseFile() == DialogResult.Cancel)
            {
                return;
            }
            FutonKagoApplicationData data = new FutonKagoApplicationData();
            // The unit prices loaded at start-up stay with every new design.
            data.TankaSetting = _applicationData.Value.TankaSetting;
            // The old result data is dropped and the progress goes back to the start.
            _applicationData.Value = data;
            _resultData.Value = new FutonKagoApplicationResultData();
            _applicationFileData.Value.CurrentInputFlowStep = InputFlowType.Start;
            // An empty file name marks the design as untitled. Saving then asks for a path, and
            // the title shows 無題.
            _currentFileName = "";
            _changedFileData = false;
            // The temporary data must be refreshed before the child form is shown, because
            // ShowChildForm receives those values.
            ResetTempolaryData();
            setKagoLayoutForm();
            // The view transform is reset so the new design is not shown with the old design's
            // zoom or pan.
            _childFormManager.ResetCommonScreenMatrix();
            _childFormManager.ShowChildForm(InputFlowType.SelectionBook, drawingPanel, _tempolaryApplicationData.Value, _tempolaryResultData.Value, _applicationFileData.Value);
            SetFlowButtons();
            setButtonsBackColor();
        }

        /// <summary>
        /// Closes the open step and asks to save a changed design. Cancel means the design stays.
        /// </summary>
        private DialogResult onCloseFile()
        {
            // A child form that refuses to close counts as Cancel, so the caller keeps the design.
            if (!_childFormManager.CloseChildForm())
            {
                return DialogResult.Cancel;
            }
            // An unchanged design needs no prompt and reports No, which callers treat as going
            // ahead.
            if (!_changedFileData)
            {
                return DialogResult.No;
            }
            DialogResult answer = MessageBox.Show(this, "設計データが変更されています。保存しますか？", ProductInfo.ApplicationName,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes)
            {
                // If saving did not clear the changed flag, for example because the Save As dialog
                // was cancelled, the answer becomes Cancel so the design is not lost.
                saveFileMenuItem_Click(this, EventArgs.Empty);
                if (_changedFileData)
                {
                    return DialogResult.Cancel;
                }
            }
            return answer;
        }

        /// <summary>
        /// A design file holds the progress (ApplicationFileData) and then the data, each binary serialised.
        /// A design whose progress reached the result step is calculated again.
        /// </summary>
        private void openFile(string path)
        {
            ApplicationFileData fileData;
            FutonKagoApplicationData data;
            try
            {
                // The two objects are read in the same order saveFile writes them. Any failure
                // while reading shows the message and leaves the current design as it was.
                using (FileStream stream = File.OpenRead(path))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    fileData = (ApplicationFileData)formatter.Deserialize(stream);
                    data = (FutonKagoApplicationData)formatter.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("{0}を開けませんでした。{1}", path, ex.Message), ProductInfo.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The loaded data becomes the master data with empty results. Nothing is assigned
            // until both objects have been read.
            _applicationData.Value = data;
            _resultData.Value = new FutonKagoApplicationResultData();
            _applicationFileData.Value.CurrentInputFlowStep = fileData.CurrentInputFlowStep;
            _currentFileName = path;
            _changedFileData = false;
            addRecentFile(path);
            ResetTempolaryData();
            setKagoLayoutForm();
            // The comparison relies on the order of the enum's values: any step from
            // CalculationResults onward counts as having reached the results.
            if (fileData.CurrentInputFlowStep >= InputFlowType.CalculationResults)
            {
                // Recalculating fills the temporary results, which are then copied into the master
                // results so both agree.
                _childFormManager.Recalculate();
                _resultData.Value = DeepCopyUtils.DeepCopy(_tempolaryResultData.Value);
                generateDrawingResultTable();
            }
            _childFormManager.ChangeLastDrawingDirector();
            SetFlowButtons();
            setButtonsBackColor();
            setTitleBarText();
        }

        private void saveFile(string path)
        {
            // File.Create overwrites an existing file. The progress record comes first, then the
            // master data, the order openFile expects.
            using (FileStream stream = File.Create(path))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, _applicationFileData.Value);
                formatter.Serialize(stream, _applicationData.Value);
            }
            // The path is remembered, the changed mark is cleared and the recent list is updated
            // only after both objects were written.
            _currentFileName = path;
            _changedFileData = false;
            addRecentFile(path);
            setTitleBarText();
        }

        private void openFileMenuItem_Click(object sender, EventArgs e)
        {
            // The current design is closed, with a save prompt if needed, before the open dialog
            // is shown.
            if (onCloseFile() == DialogResult.Cancel)
            {
                return;
            }
            if (openApplicationDataFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                openFile(openApplicationDataFileDialog.FileName);
            }
        }

        private void saveFileMenuItem_Click(object sender, EventArgs e)
        {
            // An untitled design goes through Save As, so a path is always chosen before writing.
            if (_currentFileName == "")
            {
                saveFileAsMenuItem_Click(sender, e);
                return;
            }
            saveFile(_currentFileName);
        }

        private void saveFileAsMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog offers the current file name. For an untitled design this is the empty
            // string.
            saveApplicationDataFileDialog.FileName = Path.GetFileName(_currentFileName);
            if (saveApplicationDataFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                saveFile(saveApplicationDataFileDialog.FileName);
            }
        }

        private void ApplicationQATButton_Click(object sender, EventArgs e)
        {
            newfileMenuItem_Click(sender, e);
        }

        private void OpenFileQATButton_Click(object sender, EventArgs e)
        {
            openFileMenuItem_Click(sender, e);
        }

        private void SaveAsFileQATButton_Click(object sender, EventArgs e)
        {
            saveFileAsMenuItem_Click(sender, e);
        }

        private void drawingPanel_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; anything else shows the no-drop cursor.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void drawingPanel_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Only the first dropped file is opened. Because of the short-circuit, the save prompt
            // only appears when a file was actually dropped.
            if (files != null && files.Length > 0 && onCloseFile() != DialogResult.Cancel)
            {
                openFile(files[0]);
            }
        }

        private void setTitleBarText()
        {
            // For example, a changed untitled design shows the application name, " - 無題" and " *".
            // A path ending in plan.fkg shows " - plan.fkg" instead.
            string name = _currentFileName == "" ? "無題" : Path.GetFileName(_currentFileName);
            Text = ProductInfo.ApplicationName + " - " + name + (_changedFileData ? " *" : "");
        }

        /// <summary>
        /// 最近利用したファイルの一覧はユーザーごとのフォルダに保存します。
        /// </summary>
        private static string recentFileListPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    ProductInfo.ApplicationName, "RecentFiles.txt");
            }
        }

        private void LoadRecentFileInfo()
        {
            _recentFileInfo.Load(recentFileListPath);
        }

        private void SaveRecentFileInfo()
        {
            _recentFileInfo.Save(recentFileListPath);
        }

        private void addRecentFile(string path)
        {
            // The recent list is added to, shown and written to disk on every open and save, so
            // the stored list matches the menu.
            _recentFileInfo.Add(path);
            setRecentfiles();
            SaveRecentFileInfo();
        }

        private void setRecentfiles()
        {
            // The menu is cleared first so repeated calls do not add duplicate entries.
            kryptonRibbon.RibbonAppButton.AppButtonRecentDocs.Clear();
            foreach (string path in _recentFileInfo.Files)
            {
                KryptonRibbonRecentDoc recentDoc = new KryptonRibbonRecentDoc();
                // Only the file name is shown. The full path rides in Tag for the click handler.
                recentDoc.Text = Path.GetFileName(path);
                recentDoc.Tag = path;
                recentDoc.Click += RecentFileMenuItemClick;
                kryptonRibbon.RibbonAppButton.AppButtonRecentDocs.Add(recentDoc);
            }
        }

        /// <summary>
        /// Closing asks to save a changed design, then stores the settings: the result table's (set when
        /// it is switched) and the ribbon's.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the save prompt keeps the window open. The settings below are saved only
            // when closing goes ahead.
            if (onCloseFile() == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            Settings.Default.RibbonMinimizedMode = kryptonRibbon.MinimizedMode;
            Settings.Default.RibonQATLocationIsAbobe = kryptonRibbon.QATLocation == QATLocation.Above;
            Settings.Default.Save();
        }

        #endregion

        #region 出力

        /// <summary>
        /// The scales a drawing is tried at, largest first, until it fits on the sheet.
        /// </summary>
        private static readonly int[] CadScales = { 20, 50, 100, 200, 500, 1000 };

        /// <summary>
        /// The design being edited, calculated on a copy the way ChildFormManager calculates it; null, after
        /// its message, when the placement cannot be calculated.
        /// </summary>
        private FutonKagoApplicationResultData calculateForOutput(out FutonKagoApplicationData data)
        {
            // The out value is null whenever no design exists. Callers check only the returned
            // result.
            data = null;
            if (_tempolaryApplicationData.Value == null)
            {
                return null;
            }
            // The calculation runs on a deep copy, so placement and calculation cannot change the
            // design being edited.
            data = DeepCopyUtils.DeepCopy(_tempolaryApplicationData.Value);
            string errorMessage;
            if (!FutonKagoCalculator.GetCalculatableBlockPlacement(data, out errorMessage))
            {
                MessageBox.Show(this, errorMessage, ProductInfo.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return new FutonKagoCalculator().Calc(data);
        }

        private string askOutputFile(string filter, string extension)
        {
            outputFileDialog.Filter = filter;
            outputFileDialog.DefaultExt = extension;
            // Returns null when the dialog is cancelled, which callers treat as no output.
            return outputFileDialog.ShowDialog(this) == DialogResult.OK ? outputFileDialog.FileName : null;
        }

        private void wordButton_Click(object sender, EventArgs e)
        {
            FutonKagoApplicationData data;
            FutonKagoApplicationResultData result = calculateForOutput(out data);
            // The file dialog is shown only when the calculation gave a result.
            string path = result == null ? null : askOutputFile("Word 文書 (*.docx)|*.docx", "docx");
            if (path != null)
            {
                writeReport(data, result, path);
            }
        }

        /// <summary>
        /// The load-total, sliding and overturning chapters written in turn into one document, with one
        /// chapter counter and page count, from the templates beside the program.
        /// </summary>
        private static void writeReport(FutonKagoApplicationData data, FutonKagoApplicationResultData result, string path)
        {
            string templateFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
            // One replacement table, chapter list and counter are shared by all three generators,
            // and the page number is passed by ref. This keeps numbering going from one chapter to
            // the next, and their call order decides the chapter order.
            ReplacementTable replacementTable = new ReplacementTable();
            List<ChapterInfo> chapterInfos = new List<ChapterInfo>();
            List<int> chapterCounter = new List<int>();
            int page = 1;
            using (DocX docX = DocX.Create(path))
            {
                new TotalLoadBlockGenerator(replacementTable, data, result, templateFolder).GenerateDocument(docX, chapterInfos, chapterCounter, ref page);
                new SlidingBlockGenerator(replacementTable, data, result, templateFolder).GenerateDocument(docX, chapterInfos, chapterCounter, ref page);
                new OverturningBlockGenerator(replacementTable, data, result, templateFolder).GenerateDocument(docX, chapterInfos, chapterCounter, ref page);
                // The document is saved inside the using block, before DocX is disposed.
                docX.Save();
            }
        }

        /// <summary>
        /// Yes gives the standard drawing (標準図), No the developed drawing (数量根拠図).
        /// </summary>
        private void cadButton_Click(object sender, EventArgs e)
        {
            FutonKagoApplicationData data;
            FutonKagoApplicationResultData result = calculateForOutput(out data);
            if (result == null)
            {
                return;
            }
            // Only placed baskets (KagoPlacementPolygons) can be numbered in the developed drawing.
            DialogResult kind = result.KagoPlacementPolygons == null ? DialogResult.Yes : MessageBox.Show(this, "標準図を出力しますか？\n「いいえ」を選ぶと数量根拠図を出力します。", ProductInfo.ApplicationName,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Cancel ends the command before the file dialog.
            string path = kind == DialogResult.Cancel ? null : askOutputFile("DXF ファイル (*.dxf)|*.dxf", "dxf");
            if (path != null)
            {
                writeCadDrawing(data, result, kind == DialogResult.Yes, path);
            }
        }

        /// <summary>
        /// The drawing on an A3 landscape sheet at the largest scale it fits on.
        /// </summary>
        private static void writeCadDrawing(FutonKagoApplicationData data, FutonKagoApplicationResultData result, bool isStandard, string path)
        {
            Cr5gen cr5gen = null;
            // Each scale gets a fresh Cr5gen and a full redraw. For example, a drawing too large
            // at 1:20 but within the sheet at 1:50 is saved at 50. If none fits, the 1:1000
            // attempt is saved.
            foreach (int scale in CadScales)
            {
                double width = 0, height = 0;
                // The sheet's width and height are computed for the current scale and are then the
                // limits that IsWithin checks against.
                Cr5gen.CalcPaperSize(ref width, ref height, PaperSize.A3, PaperDirection.Landscape, scale);
                cr5gen = new Cr5gen(scale);
                new CadDrawMain(data, result, isStandard).Draw(cr5gen, PaperSize.A3, PaperDirection.Landscape, scale);
                if (cr5gen.IsWithin(width, height))
                {
                    break;
                }
            }
            // The array is never empty, so cr5gen is set by the time it is saved.
            cr5gen.Save(path);
        }

        #endregion

        /// <summary>
        /// 作業用の一時フォルダを確かめます。起動時のプロテクトの確認から呼ばれます。
        /// </summary>
        public class FuttonKagero
        {
            /// <summary>
            /// The folder is named after the application under the system temp path.
            /// </summary>
            private readonly string _tempDirectory = Path.Combine(Path.GetTempPath(), ProductInfo.ApplicationName);

            /// <summary>
            /// Creates the folder when it is missing; false when it cannot be made.
            /// </summary>
            public bool CheckTempDir()
            {
                try
                {
                    // CreateDirectory also succeeds when the folder already exists. Exceptions
                    // other than the two caught ones propagate.
                    Directory.CreateDirectory(_tempDirectory);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    return false;
                }
            }

            /// <summary>
            /// True when a file can be written to and deleted from the folder.
            /// </summary>
            public bool CheckTempDir2()
            {
                // A random name keeps the test from overwriting an existing file. CheckTempDir
                // should run first: a missing folder raises an IOException here and gives false.
                string file = Path.Combine(_tempDirectory, Path.GetRandomFileName());
                try
                {
                    // An empty file is written and removed again, so a true result leaves nothing
                    // behind.
                    File.WriteAllText(file, "");
                    File.Delete(file);
                    return true;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    return false;
                }
            }
        }
    }
}
