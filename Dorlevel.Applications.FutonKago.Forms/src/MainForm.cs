/*
 * Runs the application's main window: a ribbon-driven shell whose drawing panel shows the current
 * input step and whose flow panel holds eight step buttons. Wrapped values are handed to a
 * ChildFormManager, which shows the child form for each step and writes into the temporary
 * application and result data and the shared drawing rectangles. The form paints with the director
 * the manager supplies and overlays a result table and a mode label through the renderer's
 * billboard callback. The _cancelEvent flag keeps the panel handlers idle until the constructor
 * has wired the manager and the renderer.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Esty;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms.Drawers;
using Dorlevel.Drawing.Renderers;
using Dorlevel.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using Dorlevel.Drawing;
using System.Drawing;
using Dorlevel.Applications.FutonKago.Forms.Billboard;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms
{
    public partial class MainForm : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        #region Fields

        /// <summary>
        /// Starts null; nothing in the constructor creates it.
        /// </summary>
        private Dorlevel.Applications.FutonKago.Forms.DebugForm _applicationDataPropertyForm = null;

        /// <summary>
        /// Built on drawingPanel in the constructor; its billboard callback lets this form draw the
        /// result table and mode label.
        /// </summary>
        private IEntityRenderer _renderer;

        /// <summary>
        /// Owns the flow of child forms and receives the form's shared wrappers, so it must be
        /// built after every wrapper it takes has its final instance.
        /// </summary>
        private ChildFormManager _childFormManager;

        /// <summary>
        /// Filled in step order (kpFlowButton1 first), so index i holds kpFlowButton(i+1), whatever
        /// order the fields are declared in.
        /// </summary>
        private List<KryptonButton> _flowButtons;
        /// <summary>
        /// Used by drawingPanel_Paint to outline _mainDrawingRectangle when _showsDrawingRectangle
        /// is set.
        /// </summary>
        private System.Drawing.Pen _drawingRectLinePen = new Pen(Color.CornflowerBlue, 2);

        /// <summary>
        /// Set by the child form manager; drawingPanel_Paint renders through its Value only when
        /// that is non-null and CanRender is true.
        /// </summary>
        private SharedObject<IDrawingDirector> _drawingDirector;
        /// <summary>
        /// Shared with the child form manager; drawingPanel_Paint reads it for the debug outline.
        /// </summary>
        private SharedObject<Rectangle> _mainDrawingRectangle = new SharedObject<Rectangle>();
        private SharedObject<Rectangle> _flowsClientRectangle = new SharedObject<Rectangle>();
        private SharedObject<Rectangle> _drawingPanelClientRectangle = new SharedObject<Rectangle>();

        /// <summary>
        /// Holds the application data that generateDrawingResultTable uses to build the result
        /// table's structure; unlike the temporary pair, it is not handed to the child form
        /// manager.
        /// </summary>
        private SharedObject<FutonKagoApplicationData> _applicationData = new SharedObject<FutonKagoApplicationData>();
        /// <summary>
        /// Starts with no value; the child form manager receives this wrapper, and the billboard
        /// checks for a null Value before reading it.
        /// </summary>
        private SharedObject<FutonKagoApplicationData> _tempolaryApplicationData = new SharedObject<FutonKagoApplicationData>();
        /// <summary>
        /// The only data wrapper created with a value at declaration; generateDrawingResultTable
        /// builds the table from it together with _applicationData.
        /// </summary>
        private SharedObject<FutonKagoApplicationResultData> _resultData =
            new SharedObject<FutonKagoApplicationResultData>(new FutonKagoApplicationResultData());
        /// <summary>
        /// Given to the child form manager; its HasCalculated flag is one of the conditions for
        /// building and drawing the result table.
        /// </summary>
        private SharedObject<FutonKagoApplicationResultData> _tempolaryResultData =
            new SharedObject<FutonKagoApplicationResultData>();
        /// <summary>
        /// This initializer's instance is replaced in the constructor before the child form manager
        /// is created.
        /// </summary>
        private SharedObject<ApplicationFileData> _applicationFileData =
            new SharedObject<ApplicationFileData>();

        /// <summary>
        /// True from construction until the constructor finishes wiring, so drawingPanel's Paint,
        /// Resize and MouseDown handlers return at once while controls and the manager are still
        /// being set up.
        /// </summary>
        private bool _cancelEvent = true;
        private RecentFileInfo _recentFileInfo = new RecentFileInfo();
        private bool _showsDrawingRectangle;

        private string _currentFileName = "";

        private TableDrawer _tableDrawer = new TableDrawer();

        /// <summary>
        /// Three points of a triangle whose tip is at (10, 0) and whose base corners are at (-5,
        /// -10) and (-5, 10), so it points along +x.
        /// </summary>
        private Vector[] arrowPoints = { new Vector(-5, -10), new Vector(10, 0.0), new Vector(-5, 10) };
        private Pen arrowPen = new Pen(Color.FromArgb(200, Color.SlateGray), 1);
        private Brush arrowBrush = new SolidBrush(Color.FromArgb(255, 180, 180, 180));
        readonly Color DefaultFlowButtonBackColor = Color.FromArgb(255, 230, 250, 255);
        readonly Color ActiveFlowButtonBackColor = Color.FromArgb(255, 170, 250, 255);
        /// <summary>
        /// Assigned to the result table's TableBackBrush on each billboard draw.
        /// </summary>
        public readonly Brush ResultTableBackBrush = new SolidBrush(Color.FromArgb(255, 240, 240, 255));

        /// <summary>
        /// Empty until generateDrawingResultTable places the table; after each billboard draw it
        /// takes the drawer's TableRectangle.
        /// </summary>
        private Rectangle _resultTableDrawingRectangle = Rectangle.Empty;

        /// <summary>
        /// Maps each child form type to the flow button for its step; EmptyForm is present with a
        /// null button, so a lookup for it returns null instead of throwing.
        /// </summary>
        private Dictionary<Type, KryptonButton> _formToFlowButtonRepationship;
        private bool _changedFileData;

        private EarthPressureCheckForm _earthPressureCheckForm;

        #endregion

        #region コントロール

        /// <summary>
        /// InitializeComponent creates the controls below, and the constructor reads several of
        /// them (flow buttons, radio buttons, tabs) right after it, so it has to run first.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private KryptonRibbon kryptonRibbon;
        private KryptonContextMenuItem exitMenuItem;
        private KryptonRibbonTab homeRibbonTab;
        private KryptonRibbonGroup kryptonRibbonGroup6;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple4;
        private KryptonRibbonGroupButton SampleDouroButton;
        private KryptonRibbonGroupLines kryptonRibbonGroupLines2;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton10;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton11;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton21;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton22;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton23;
        private KryptonRibbonGroupLines kryptonRibbonGroupLines5;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton24;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton25;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton26;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton27;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton28;
        private System.Windows.Forms.ImageList imageList1;
        private KryptonRibbonTab developToolRibbonTab;
        private KryptonRibbonGroup kryptonRibbonGroup1;
        private KryptonRibbonGroupLines kryptonRibbonGroupLines1;
        private KryptonRibbonGroupCheckBox drawingRectangleCheckBox;
        private KryptonRibbonGroupGallery kryptonRibbonGroupGallery1;
        private KryptonRibbonGroup kryptonRibbonGroup2;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton1;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton2;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton3;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple1;
        private System.Windows.Forms.PictureBox drawingPanel;
        private KryptonRibbonGroupCheckBox appDataPropertyCheckBox;
        private KryptonContextMenu kryptonContextMenu1;
        private KryptonContextMenuItems kryptonContextMenuItems1;
        private KryptonContextMenuItem kryptonContextMenuItem2;
        private KryptonContextMenuItem openFileMenuItem;
        private KryptonContextMenuItem saveFileMenuItem;
        private System.Windows.Forms.OpenFileDialog openApplicationDataFileDialog;
        private System.Windows.Forms.SaveFileDialog saveApplicationDataFileDialog;
        private KryptonContextMenuItem saveFileAsMenuItem;
        private KryptonContextMenuItem newFileMenuItem;
        private KryptonRibbonGroup kryptonRibbonGroup3;
        private KryptonRibbonGroupLines kryptonRibbonGroupLines3;
        private KryptonRibbonGroupRadioButton resultTableUnvislbleRadioButton;
        private KryptonRibbonGroupRadioButton resultTableVislbleRadioButton;
        private KryptonRibbonGroup testReportDiagramGroup;
        private KryptonRibbonGroupLines kryptonRibbonGroupLines6;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple2;
        private KryptonRibbonGroupButton SampleDonouLButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple3;
        private KryptonRibbonGroupButton SampleRubbleLButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple6;
        private KryptonRibbonGroupButton SampleJakagoButton;
        private KryptonRibbonTab helpRibbonTab;
        private KryptonRibbonGroup kryptonRibbonGroup4;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple7;
        private KryptonRibbonGroupButton OpenManualButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox1;
        private KryptonRibbonGroupGallery kryptonRibbonGroupGallery2;
        private KryptonRibbonGroup kryptonRibbonGroup7;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple5;
        private KryptonRibbonQATButton saveAsFileQATButton;
        private KryptonRibbonQATButton openFileQATButton;
        private KryptonRibbonQATButton saveFileQATButton;
        private System.Windows.Forms.Panel flowPanel;
        private KryptonButton kpFlowButton1;
        private KryptonButton kpFlowButton8;
        private KryptonButton kpFlowButton7;
        private KryptonButton kpFlowButton6;
        private KryptonButton kpFlowButton5;
        private KryptonButton kpFlowButton4;
        private KryptonButton kpFlowButton3;
        private KryptonButton kpFlowButton2;
        private KryptonRibbonQATButton applicationQATButton;
        private KryptonRibbonGroupButton drawReportFluidButton6;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple8;
        private KryptonRibbonGroupCustomControl kryptonRibbonGroupCustomControl1;
        private System.Windows.Forms.PictureBox realtimeCalculationIconPictureBox;
        private KryptonRibbonGroupButton drawReportFluidButton7;
        private KryptonRibbonGroupButton drawReportFluidButton8;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple9;
        private KryptonRibbonGroupButton DORLEVELSupportButton;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton5;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator1;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple10;
        private KryptonRibbonGroupButton CheckUpdateButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple11;
        private KryptonRibbonGroupButton VersionButton;
        private KryptonRibbonGroupButton drawReportFluidButton9;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator2;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple12;
        private KryptonRibbonGroupButton SampleDonouGButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple13;
        private KryptonRibbonGroupButton SampleRubbleGButton;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator3;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator4;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator5;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple14;
        private KryptonRibbonGroupButton showEarthPressureViewerButton;
        private KryptonRibbonGroupButton fitViewButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple15;
        private KryptonRibbonGroupButton showReportFiguresButton;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator6;
        private KryptonContextMenuSeparator kryptonContextMenuSeparator1;
        private KryptonRibbonGroupCheckBox dimensionLineVisibleCheckbox;
        private KryptonRibbonGroup layersRibbonGroup;
        private KryptonRibbonGroupLines kryptonRibbonGroupLines7;
        private KryptonRibbonGroupCheckBox earthPressureCheckBox;
        private KryptonRibbonGroupCheckBox waterPressureCheckBox;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple16;
        private KryptonRibbonGroupButton showEarthPressureCheckerButton;
        private KryptonRibbonGroupCheckBox trialWedgeCheckBox;
        private KryptonRibbonGroupButton drawReportFluidButton10;
        private KryptonRibbonGroupCheckBox dorlevelXmlLayerVisibleCheckbox;
        private KryptonRibbonGroupCheckBox fluidCheckBox;
        private KryptonRibbonGroup outputRibbonGroup;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple17;
        private KryptonRibbonGroupButton wordButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple18;
        private KryptonRibbonGroupButton cadButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple19;
        private KryptonRibbonGroupButton xmlButton;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple20;
        private KryptonRibbonGroupButton kryptonRibbonGroupButton4;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator7;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator8;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator9;
        private System.Windows.Forms.SaveFileDialog outputFileDialog;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple21;
        private KryptonRibbonGroupButton showReportFigures2Button;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator10;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator11;
        private KryptonRibbonGroupCheckBox earthMassCheckBox;
        private KryptonRibbonGroupSeparator SeparatorBeforeWebKey;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple22;
        private KryptonRibbonGroupButton WebKeyButton;
        private KryptonRibbonGroupSeparator kryptonRibbonGroupSeparator12;
        private KryptonRibbonGroupTriple kryptonRibbonGroupTriple23;
        private KryptonRibbonGroupButton SampleTMYButton;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public MainForm()
        {
            // Set before InitializeComponent so that any Paint, Resize or MouseDown raised while
            // controls are created does nothing.
            _cancelEvent = true;

            // デザイナ生成のコードです。
            InitializeComponent();

            // Must follow InitializeComponent, which creates the kpFlowButton instances added
            // here.
            _flowButtons = new List<KryptonButton>();
            _flowButtons.Add(kpFlowButton1);
            _flowButtons.Add(kpFlowButton2);
            _flowButtons.Add(kpFlowButton3);
            _flowButtons.Add(kpFlowButton4);
            _flowButtons.Add(kpFlowButton5);
            _flowButtons.Add(kpFlowButton6);
            _flowButtons.Add(kpFlowButton7);
            _flowButtons.Add(kpFlowButton8);

            _formToFlowButtonRepationship = new Dictionary<Type, KryptonButton>();
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.SelectionBookForm), kpFlowButton1);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.KagoLayoutForm), kpFlowButton2);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.CalculationModelForm), kpFlowButton3);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.BackSoilForm), kpFlowButton4);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.WaterForm), kpFlowButton5);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.FluidAndTractiveForm), kpFlowButton6);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.CalculationConditionsForm), kpFlowButton7);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.ResultForm), kpFlowButton8);
            _formToFlowButtonRepationship.Add(typeof(FutonKago.Forms.ChildForms.EmptyForm), null);

            // Replaces _applicationFileData with a wrapper holding a new ApplicationFileData whose
            // step is Start, before the child form manager is given that wrapper.
            _applicationData.Value = new FutonKagoApplicationData();
            _applicationFileData = new SharedObject<ApplicationFileData>(new FutonKago.Files.ApplicationFileData());
            _applicationFileData.Value.CurrentInputFlowStep = InputFlowType.Start;

            // The renderer draws into the drawingPanel PictureBox; its billboard handler is
            // attached here so overlays are drawn with each render.
            _renderer = new EntityRenderer(drawingPanel);
            _renderer.MaxScale = 10000;
            _renderer.OnDrawBillboard += _renderer_OnDrawBillboard;
            _renderer.BackColor = DrawTools2.Get<Color>("背景色");
            _renderer.PaperView.Caption = "用紙";
            _renderer.PaperView.Add(new EnLayer("L1"));

            // Created without a director; the child form manager sets its Value.
            _drawingDirector = new SharedObject<IDrawingDirector>();

            // Receives the temporary data, not _applicationData, so the result table's structure
            // keeps coming from the non-temporary data held only by this form.
            _childFormManager = new ChildFormManager(this, _drawingDirector, _renderer,
                _mainDrawingRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData,
                _flowsClientRectangle, _drawingPanelClientRectangle, drawingPanel);
            _childFormManager.UpdatingApplicationData += childFormManagerUpdatingApplicationData;
            _childFormManager.ClosingChildForm += _childFormManager_ClosingChildForm;
            _childFormManager.SetHaveToRecalculate(resultTableUnvislbleRadioButton.Visible);

            // The flow always starts at the start screen, matching CurrentInputFlowStep set above.
            _childFormManager.ShowChildForm(InputFlowType.Start, drawingPanel, _tempolaryApplicationData.Value, _tempolaryResultData.Value, _applicationFileData.Value);

            // A PictureBox gets wheel events only while focused, which drawingPanel_MouseDown
            // arranges.
            drawingPanel.MouseWheel += DrawingPanel_MouseWheel;

            newFileMenuItem.Click += newfileMenuItem_Click;
            openFileMenuItem.Click += openFileMenuItem_Click;
            saveFileAsMenuItem.Click += saveFileAsMenuItem_Click;
            saveFileMenuItem.Click += saveFileMenuItem_Click;
            exitMenuItem.Click += exitFileMenuItem_Click;

            applicationQATButton.Click += ApplicationQATButton_Click;
            openFileQATButton.Click += OpenFileQATButton_Click;
            saveFileQATButton.Click += SaveFileQATButton_Click;
            saveAsFileQATButton.Click += SaveAsFileQATButton_Click;

            // Lays out the flow buttons and then colours them; both read _flowButtons and the step
            // in the application file data set above.
            SetFlowButtons();
            setButtonsBackColor();

            // The stored recent-file list is loaded first so setRecentfiles can fill the ribbon
            // from it.
            LoadRecentFileInfo();
            setRecentfiles();
            setTitleBarText();

            kryptonRibbon.SelectedTab = homeRibbonTab;

            // Restores the realtime-calculation choice from user settings; ProductInfo mirrors it
            // and the layer controls are enabled to match.
            resultTableVislbleRadioButton.Checked = Dorlevel.Applications.FutonKago.Forms.Properties.Settings.Default.RealtimeCalculation;
            ProductInfo.RealTimeCalculateVisible = resultTableVislbleRadioButton.Checked;
            setEnableLayerControls(ProductInfo.RealTimeCalculateVisible);

            // Ribbon minimize state and quick-access toolbar position also come from user
            // settings; QAT goes above the ribbon only when that setting is true.
            kryptonRibbon.MinimizedMode = Dorlevel.Applications.FutonKago.Forms.Properties.Settings.Default.RibbonMinimizedMode;
            kryptonRibbon.QATLocation = Dorlevel.Applications.FutonKago.Forms.Properties.Settings.Default.RibonQATLocationIsAbobe ?
                QATLocation.Above : QATLocation.Below;

            // The developer tab shows only when a file named developer_mode exists in the
            // application's base directory.
            developToolRibbonTab.Visible = false;
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\developer_mode"))
            {
                developToolRibbonTab.Visible = true;
            }

            // The web key button and its separator are made visible only when
            // WebPeriod.IsWebPeriod returns true.
            if (Dorlevel.FutonCalc.WebPeriod.IsWebPeriod())
            {
                WebKeyButton.Visible = true;
                SeparatorBeforeWebKey.Visible = true;
            }


            // Lets the panel accept drag and drop; no drop handler is attached in this
            // constructor.
            drawingPanel.AllowDrop = true;

            // From here on the drawingPanel handlers run normally.
            _cancelEvent = false;

            // A property can't be passed by ref, so the setting is copied to a local, loaded in
            // place, then assigned back so the loaded value reaches the application data.
            TankaSetting tankaSetting = _applicationData.Value.TankaSetting;
            TankaSettingFile.LoadFixed(ref tankaSetting);
            _applicationData.Value.TankaSetting = tankaSetting;

        }

        #endregion
        #region メソッド

        /// <summary>
        /// Only asks the child form manager to redraw; the handler changes no scale or position
        /// itself.
        /// </summary>
        private void DrawingPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            _childFormManager.ReDraw();
        }

        /// <summary>
        /// Called by the renderer while it draws, so everything here paints over the rendered
        /// drawing.
        /// </summary>
        void _renderer_OnDrawBillboard(System.Drawing.Graphics g)
        {
            //　（途中式）表の描画
            if (_childFormManager.HasCalculated && !resultTableUnvislbleRadioButton.Checked &&
                _tableDrawer.DrawingTable != null &&_tempolaryResultData.Value.HasCalculated)
            {
                // The table is drawn only when both calculated flags hold, the hide option isn't
                // selected and a table has been built; afterwards the stored rectangle takes the
                // drawer's actual bounds, which the label below uses.
                _tableDrawer.DrawingTable.TableBackBrush = ResultTableBackBrush;
                _tableDrawer.Draw(g, _resultTableDrawingRectangle.Location);
                _resultTableDrawingRectangle = _tableDrawer.TableRectangle;
            }
            if (_tempolaryApplicationData.Value != null)
            {
                // The label's box is the table rectangle moved 16 pixels up; with Far alignment
                // its text is right-aligned just above the table. Example: a table at top 20 puts
                // the label box at top 4.
                Rectangle r = _resultTableDrawingRectangle;
                r.Offset(0, -16);
                using System.Drawing.StringFormat sf = new System.Drawing.StringFormat(StringFormat.GenericTypographic);
                sf.Alignment = System.Drawing.StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Near;

                // The parenthesised earth-pressure note is added only in the earthquake case.
                // Example: DuringEarthquake true and ConsiderEarthquakeDoatsu false give
                // 検討モード：地震時(常時土圧); DuringEarthquake false gives 検討モード：常時 whatever the other flag
                // is.
                String text = "検討モード：";
                String aditionalText = _tempolaryApplicationData.Value.ConsiderEarthquakeDoatsu ?
                    "(地震時土圧)" :"(常時土圧)";
                if (_tempolaryApplicationData.Value.DuringEarthquake)
                    text += "地震時" + aditionalText;
                else
                    text += "常時";
                using Font font = new Font("ＭＳ ゴシック", 10, FontStyle.Regular);
                using SolidBrush brush = new SolidBrush(Color.FromArgb(255, 50, 50, 100));
                g.DrawString(text, font, brush, r, sf);
            }
        }

        /// <summary>
        /// Reads the show option directly; the billboard instead tests that the hide option is not
        /// checked.
        /// </summary>
        private bool resultTableVisible()
        {
            return resultTableVislbleRadioButton.Checked;
        }

        /// <summary>
        /// Renders through the director first and then the debug outline, so the outline is drawn
        /// on top.
        /// </summary>
        private void drawingPanel_Paint(object sender, PaintEventArgs e)
        {
            if (_cancelEvent)
            {
                return;
            }

            if (_drawingDirector.Value != null && _drawingDirector.Value.CanRender)
            {
                _drawingDirector.Value.Render(e.Graphics);
            }

            if (_showsDrawingRectangle)
            {
                e.Graphics.DrawRectangle(_drawingRectLinePen, _mainDrawingRectangle.Value);
            }
        }

        /// <summary>
        /// Draws the arrows first and the selected-book image over them; unlike the drawingPanel
        /// handlers, it doesn't check _cancelEvent.
        /// </summary>
        private void flowPanel_Paint(object sender, PaintEventArgs e)
        {
            drawFlowArrows(e.Graphics);
            drawSelectedBookImage(e.Graphics);
        }
        /// <summary>
        /// The resize work is skipped until construction is finished.
        /// </summary>
        private void drawingPanel_Resize(object sender, EventArgs e)
        {
            if (_cancelEvent)
            {
                return;
            }

            onResize();
        }

        /// <summary>
        /// Clicking gives the PictureBox focus so it then receives mouse wheel events.
        /// </summary>
        private void drawingPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (_cancelEvent)
            {
                return;
            }

            drawingPanel.Focus();
        }
        /// <summary>
        /// Pins the table to the panel's top-right corner: 4 pixels from the right edge and 20 from
        /// the top. Example: a panel 800 wide and a table 300 wide give left 800 - 300 - 4 = 496.
        /// </summary>
        void updateResultTableRectangle()
        {
            int l = drawingPanel.ClientRectangle.Right - _tableDrawer.DrawingRectangleSize.Width - 4;
            int t = 20;
            _resultTableDrawingRectangle = new Rectangle(l, t,
                _tableDrawer.DrawingRectangleSize.Width,
                _tableDrawer.DrawingRectangleSize.Height);
        }

        /// <summary>
        /// Leaves the table unchanged unless both the manager and the temporary results report a
        /// calculation.
        /// </summary>
        void generateDrawingResultTable()
        {
            if (!_childFormManager.HasCalculated || !_tempolaryResultData.Value.HasCalculated)
                return;
            // The table's structure comes from the non-temporary data, and its cells are then
            // filled from the temporary data; UpdateCells acts on tbl, since the drawer now holds
            // it.
            DrawingTable tbl = ResultDrawingTableCreator.Create(_applicationData.Value, _resultData.Value);
            _tableDrawer.DrawingTable = tbl;
            ResultDrawingTableCreator.UpdateCells(_tableDrawer.DrawingTable, 
                _tempolaryApplicationData.Value, _tempolaryResultData.Value);
            // The rectangle is computed last because it reads DrawingRectangleSize, after
            // SetTableLayout has run on the new table.
            _tableDrawer.SetTableLayout(tbl);
            updateResultTableRectangle();
        }

        /// <summary>
        /// Lets other classes ask for the table to be rebuilt; it returns early under the same
        /// conditions as generateDrawingResultTable.
        /// </summary>
        public void UpdateDrawingResultTable()
        {
            generateDrawingResultTable();
        }
        /// <summary>
        /// The title bar is refreshed after newFile so it reflects the file state newFile leaves.
        /// </summary>
        private void newfileMenuItem_Click(object sender, EventArgs e)
        {
            newFile();
            setTitleBarText();
        }

        private void exitFileMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A recent-document entry carries its path in Tag; the current file is confirmed before
        /// anything is loaded, and Cancel leaves it open.
        /// </summary>
        private void RecentFileMenuItemClick(object sender, EventArgs e)
        {
            // ファイルを読み込む前に確認する
            if (onCloseFile() == DialogResult.Cancel)
            {
                return;
            }

            string recentFile = (string)((sender as ComponentFactory.Krypton.Ribbon.KryptonRibbonRecentDoc).Tag);
            // A path that no longer exists is reported, removed from the list, the ribbon entries
            // rebuilt and the list saved, so it does not reappear next start.
            if (!File.Exists(recentFile))
            {
                MessageBox.Show(String.Format("{0}は存在しませんでした。" +
                    "最近利用したファイルリストから削除します。", recentFile),
                    ProductInfo.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _recentFileInfo.Remove(recentFile);
                setRecentfiles();
                SaveRecentFileInfo();
                return;
            }

            openFile(recentFile);
        }

        #endregion

        /// <summary>
        /// Forwards to the Save menu handler with the same sender and arguments, so both entry
        /// points save the same way.
        /// </summary>
        private void SaveFileQATButton_Click(object sender, EventArgs e)
        {
            saveFileMenuItem_Click(sender, e);
        }
    }
}
