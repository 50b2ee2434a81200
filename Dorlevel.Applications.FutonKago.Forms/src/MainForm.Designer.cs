using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Dorlevel.Applications.FutonKago.Files;
using System.Collections.Generic;

namespace Dorlevel.Applications.FutonKago.Forms
{
    partial class MainForm
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The controls are the fields declared in MainForm.cs; the ribbon, the flow panel with its
        /// eight flow buttons inside the drawing panel, the dialogs and the designer wirings.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kryptonRibbon = new KryptonRibbon();
            this.exitMenuItem = new KryptonContextMenuItem();
            this.homeRibbonTab = new KryptonRibbonTab();
            this.kryptonRibbonGroup6 = new KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple4 = new KryptonRibbonGroupTriple();
            this.SampleDouroButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines2 = new KryptonRibbonGroupLines();
            this.kryptonRibbonGroupButton10 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton11 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton21 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton22 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton23 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines5 = new KryptonRibbonGroupLines();
            this.kryptonRibbonGroupButton24 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton25 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton26 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton27 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton28 = new KryptonRibbonGroupButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.developToolRibbonTab = new KryptonRibbonTab();
            this.kryptonRibbonGroup1 = new KryptonRibbonGroup();
            this.kryptonRibbonGroupLines1 = new KryptonRibbonGroupLines();
            this.drawingRectangleCheckBox = new KryptonRibbonGroupCheckBox();
            this.kryptonRibbonGroupGallery1 = new KryptonRibbonGroupGallery();
            this.kryptonRibbonGroup2 = new KryptonRibbonGroup();
            this.kryptonRibbonGroupButton1 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton2 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton3 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple1 = new KryptonRibbonGroupTriple();
            this.drawingPanel = new System.Windows.Forms.PictureBox();
            this.appDataPropertyCheckBox = new KryptonRibbonGroupCheckBox();
            this.kryptonContextMenu1 = new KryptonContextMenu();
            this.kryptonContextMenuItems1 = new KryptonContextMenuItems();
            this.kryptonContextMenuItem2 = new KryptonContextMenuItem();
            this.openFileMenuItem = new KryptonContextMenuItem();
            this.saveFileMenuItem = new KryptonContextMenuItem();
            this.openApplicationDataFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveApplicationDataFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveFileAsMenuItem = new KryptonContextMenuItem();
            this.newFileMenuItem = new KryptonContextMenuItem();
            this.kryptonRibbonGroup3 = new KryptonRibbonGroup();
            this.kryptonRibbonGroupLines3 = new KryptonRibbonGroupLines();
            this.resultTableUnvislbleRadioButton = new KryptonRibbonGroupRadioButton();
            this.resultTableVislbleRadioButton = new KryptonRibbonGroupRadioButton();
            this.testReportDiagramGroup = new KryptonRibbonGroup();
            this.kryptonRibbonGroupLines6 = new KryptonRibbonGroupLines();
            this.kryptonRibbonGroupTriple2 = new KryptonRibbonGroupTriple();
            this.SampleDonouLButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple3 = new KryptonRibbonGroupTriple();
            this.SampleRubbleLButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple6 = new KryptonRibbonGroupTriple();
            this.SampleJakagoButton = new KryptonRibbonGroupButton();
            this.helpRibbonTab = new KryptonRibbonTab();
            this.kryptonRibbonGroup4 = new KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple7 = new KryptonRibbonGroupTriple();
            this.OpenManualButton = new KryptonRibbonGroupButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.kryptonRibbonGroupGallery2 = new KryptonRibbonGroupGallery();
            this.kryptonRibbonGroup7 = new KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple5 = new KryptonRibbonGroupTriple();
            this.saveAsFileQATButton = new KryptonRibbonQATButton();
            this.openFileQATButton = new KryptonRibbonQATButton();
            this.saveFileQATButton = new KryptonRibbonQATButton();
            this.flowPanel = new System.Windows.Forms.Panel();
            this.kpFlowButton1 = new KryptonButton();
            this.kpFlowButton8 = new KryptonButton();
            this.kpFlowButton7 = new KryptonButton();
            this.kpFlowButton6 = new KryptonButton();
            this.kpFlowButton5 = new KryptonButton();
            this.kpFlowButton4 = new KryptonButton();
            this.kpFlowButton3 = new KryptonButton();
            this.kpFlowButton2 = new KryptonButton();
            this.applicationQATButton = new KryptonRibbonQATButton();
            this.drawReportFluidButton6 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple8 = new KryptonRibbonGroupTriple();
            this.kryptonRibbonGroupCustomControl1 = new KryptonRibbonGroupCustomControl();
            this.realtimeCalculationIconPictureBox = new System.Windows.Forms.PictureBox();
            this.drawReportFluidButton7 = new KryptonRibbonGroupButton();
            this.drawReportFluidButton8 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple9 = new KryptonRibbonGroupTriple();
            this.DORLEVELSupportButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton5 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupSeparator1 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupTriple10 = new KryptonRibbonGroupTriple();
            this.CheckUpdateButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple11 = new KryptonRibbonGroupTriple();
            this.VersionButton = new KryptonRibbonGroupButton();
            this.drawReportFluidButton9 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupSeparator2 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupTriple12 = new KryptonRibbonGroupTriple();
            this.SampleDonouGButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple13 = new KryptonRibbonGroupTriple();
            this.SampleRubbleGButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupSeparator3 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupSeparator4 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupSeparator5 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupTriple14 = new KryptonRibbonGroupTriple();
            this.showEarthPressureViewerButton = new KryptonRibbonGroupButton();
            this.fitViewButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple15 = new KryptonRibbonGroupTriple();
            this.showReportFiguresButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupSeparator6 = new KryptonRibbonGroupSeparator();
            this.kryptonContextMenuSeparator1 = new KryptonContextMenuSeparator();
            this.dimensionLineVisibleCheckbox = new KryptonRibbonGroupCheckBox();
            this.layersRibbonGroup = new KryptonRibbonGroup();
            this.kryptonRibbonGroupLines7 = new KryptonRibbonGroupLines();
            this.earthPressureCheckBox = new KryptonRibbonGroupCheckBox();
            this.waterPressureCheckBox = new KryptonRibbonGroupCheckBox();
            this.kryptonRibbonGroupTriple16 = new KryptonRibbonGroupTriple();
            this.showEarthPressureCheckerButton = new KryptonRibbonGroupButton();
            this.trialWedgeCheckBox = new KryptonRibbonGroupCheckBox();
            this.drawReportFluidButton10 = new KryptonRibbonGroupButton();
            this.dorlevelXmlLayerVisibleCheckbox = new KryptonRibbonGroupCheckBox();
            this.fluidCheckBox = new KryptonRibbonGroupCheckBox();
            this.outputRibbonGroup = new KryptonRibbonGroup();
            this.kryptonRibbonGroupTriple17 = new KryptonRibbonGroupTriple();
            this.wordButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple18 = new KryptonRibbonGroupTriple();
            this.cadButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple19 = new KryptonRibbonGroupTriple();
            this.xmlButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupTriple20 = new KryptonRibbonGroupTriple();
            this.kryptonRibbonGroupButton4 = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupSeparator7 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupSeparator8 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupSeparator9 = new KryptonRibbonGroupSeparator();
            this.outputFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.kryptonRibbonGroupTriple21 = new KryptonRibbonGroupTriple();
            this.showReportFigures2Button = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupSeparator10 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupSeparator11 = new KryptonRibbonGroupSeparator();
            this.earthMassCheckBox = new KryptonRibbonGroupCheckBox();
            this.SeparatorBeforeWebKey = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupTriple22 = new KryptonRibbonGroupTriple();
            this.WebKeyButton = new KryptonRibbonGroupButton();
            this.kryptonRibbonGroupSeparator12 = new KryptonRibbonGroupSeparator();
            this.kryptonRibbonGroupTriple23 = new KryptonRibbonGroupTriple();
            this.SampleTMYButton = new KryptonRibbonGroupButton();
            this.SuspendLayout();
            // 
            // kryptonRibbon
            // 
            this.kryptonRibbon.RibbonAppButton.AppButtonText = "ファイル";
            this.kryptonRibbon.RibbonAppButton.AppButtonMenuItems.AddRange(new KryptonContextMenuItemBase[] {
            this.newFileMenuItem, this.openFileMenuItem, this.saveFileMenuItem, this.saveFileAsMenuItem,
            this.kryptonContextMenuSeparator1, this.exitMenuItem});
            this.kryptonRibbon.QATButtons.AddRange(new KryptonRibbonQATButton[] {
            this.applicationQATButton, this.openFileQATButton, this.saveFileQATButton, this.saveAsFileQATButton});
            this.kryptonRibbon.RibbonTabs.AddRange(new KryptonRibbonTab[] {
            this.homeRibbonTab, this.developToolRibbonTab, this.helpRibbonTab});
            this.kryptonRibbon.Name = "kryptonRibbon";
            this.newFileMenuItem.Text = "新規作成";
            this.openFileMenuItem.Text = "開く...";
            this.saveFileMenuItem.Text = "上書き保存";
            this.saveFileAsMenuItem.Text = "名前を付けて保存...";
            this.exitMenuItem.Text = "終了";
            this.applicationQATButton.Text = "新規作成";
            this.openFileQATButton.Text = "開く";
            this.saveFileQATButton.Text = "上書き保存";
            this.saveAsFileQATButton.Text = "名前を付けて保存";
            this.kryptonContextMenuItem2.Text = "全体表示";
            this.kryptonContextMenuItems1.Items.AddRange(new KryptonContextMenuItemBase[] { this.kryptonContextMenuItem2 });
            this.kryptonContextMenu1.Items.AddRange(new KryptonContextMenuItemBase[] { this.kryptonContextMenuItems1 });
            // 
            // homeRibbonTab
            // 
            this.homeRibbonTab.Text = "ホーム";
            this.homeRibbonTab.Groups.AddRange(new KryptonRibbonGroup[] {
            this.kryptonRibbonGroup6, this.kryptonRibbonGroup3, this.layersRibbonGroup, this.kryptonRibbonGroup7, this.outputRibbonGroup});
            this.kryptonRibbonGroup6.TextLine1 = "サンプル";
            this.kryptonRibbonGroup6.Items.AddRange(new KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple4, this.kryptonRibbonGroupSeparator1, this.kryptonRibbonGroupTriple2, this.kryptonRibbonGroupTriple12,
            this.kryptonRibbonGroupSeparator2, this.kryptonRibbonGroupTriple3, this.kryptonRibbonGroupTriple13, this.kryptonRibbonGroupSeparator3,
            this.kryptonRibbonGroupTriple6, this.kryptonRibbonGroupSeparator12, this.kryptonRibbonGroupTriple23});
            setButton(this.kryptonRibbonGroupTriple4, this.SampleDouroButton, "道路土工", "");
            setButton(this.kryptonRibbonGroupTriple2, this.SampleDonouLButton, "土のう", "もたれ式");
            setButton(this.kryptonRibbonGroupTriple12, this.SampleDonouGButton, "土のう", "重力式");
            setButton(this.kryptonRibbonGroupTriple3, this.SampleRubbleLButton, "ラブルネット", "もたれ式");
            setButton(this.kryptonRibbonGroupTriple13, this.SampleRubbleGButton, "ラブルネット", "重力式");
            setButton(this.kryptonRibbonGroupTriple6, this.SampleJakagoButton, "じゃかご", "");
            setButton(this.kryptonRibbonGroupTriple23, this.SampleTMYButton, "網部一体", "ふとん籠");
            this.kryptonRibbonGroup3.TextLine1 = "結果表 (リアルタイム計算)";
            this.kryptonRibbonGroup3.Items.AddRange(new KryptonRibbonGroupContainer[] { this.kryptonRibbonGroupLines3, this.kryptonRibbonGroupTriple8 });
            this.resultTableVislbleRadioButton.TextLine1 = "表示する";
            this.resultTableUnvislbleRadioButton.TextLine1 = "表示しない";
            this.kryptonRibbonGroupLines3.Items.AddRange(new KryptonRibbonGroupItem[] { this.resultTableVislbleRadioButton, this.resultTableUnvislbleRadioButton });
            this.resultTableVislbleRadioButton.CheckedChanged += new System.EventHandler(this.resultTableVislbleRadioButton_CheckedChanged);
            this.resultTableVislbleRadioButton.Checked = true;
            this.realtimeCalculationIconPictureBox.Size = new System.Drawing.Size(24, 24);
            this.realtimeCalculationIconPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.kryptonRibbonGroupCustomControl1.CustomControl = this.realtimeCalculationIconPictureBox;
            this.kryptonRibbonGroupTriple8.Items.AddRange(new KryptonRibbonGroupItem[] { this.kryptonRibbonGroupCustomControl1 });
            this.layersRibbonGroup.TextLine1 = "レイヤ";
            this.layersRibbonGroup.Items.AddRange(new KryptonRibbonGroupContainer[] { this.kryptonRibbonGroupLines7 });
            this.kryptonRibbonGroupLines7.Items.AddRange(new KryptonRibbonGroupItem[] {
            this.dimensionLineVisibleCheckbox, this.earthPressureCheckBox, this.waterPressureCheckBox, this.trialWedgeCheckBox,
            this.fluidCheckBox, this.earthMassCheckBox, this.dorlevelXmlLayerVisibleCheckbox});
            setCheckBox(this.dimensionLineVisibleCheckbox, "寸法線", true);
            setCheckBox(this.earthPressureCheckBox, "土圧", true);
            setCheckBox(this.waterPressureCheckBox, "水圧", true);
            setCheckBox(this.trialWedgeCheckBox, "試行くさび", true);
            setCheckBox(this.fluidCheckBox, "流体力", true);
            setCheckBox(this.earthMassCheckBox, "土塊", true);
            setCheckBox(this.dorlevelXmlLayerVisibleCheckbox, "XMLレイヤ", false);
            this.dorlevelXmlLayerVisibleCheckbox.Visible = false;
            this.dimensionLineVisibleCheckbox.CheckedChanged += new System.EventHandler(this.layerCheckBox_CheckedChanged);
            this.earthPressureCheckBox.CheckedChanged += new System.EventHandler(this.layerCheckBox_CheckedChanged);
            this.waterPressureCheckBox.CheckedChanged += new System.EventHandler(this.layerCheckBox_CheckedChanged);
            this.trialWedgeCheckBox.CheckedChanged += new System.EventHandler(this.layerCheckBox_CheckedChanged);
            this.fluidCheckBox.CheckedChanged += new System.EventHandler(this.layerCheckBox_CheckedChanged);
            this.kryptonRibbonGroup7.TextLine1 = "図面";
            this.kryptonRibbonGroup7.Items.AddRange(new KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple5, this.kryptonRibbonGroupSeparator4, this.kryptonRibbonGroupTriple14, this.kryptonRibbonGroupTriple16,
            this.kryptonRibbonGroupSeparator5, this.kryptonRibbonGroupTriple15, this.kryptonRibbonGroupTriple21});
            setButton(this.kryptonRibbonGroupTriple5, this.fitViewButton, "全体", "表示");
            this.fitViewButton.Click += new System.EventHandler(this.fitViewButton_Click);
            setButton(this.kryptonRibbonGroupTriple14, this.showEarthPressureViewerButton, "土圧の", "図");
            setButton(this.kryptonRibbonGroupTriple16, this.showEarthPressureCheckerButton, "土圧の", "確認");
            this.showEarthPressureCheckerButton.Click += new System.EventHandler(this.showEarthPressureCheckerButton_Click);
            setButton(this.kryptonRibbonGroupTriple15, this.showReportFiguresButton, "計算書の", "図");
            setButton(this.kryptonRibbonGroupTriple21, this.showReportFigures2Button, "計算書の", "図2");
            this.outputRibbonGroup.TextLine1 = "出力";
            this.outputRibbonGroup.Items.AddRange(new KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple17, this.kryptonRibbonGroupTriple18, this.kryptonRibbonGroupTriple19});
            setButton(this.kryptonRibbonGroupTriple17, this.wordButton, "計算書", "(Word)");
            setButton(this.kryptonRibbonGroupTriple18, this.cadButton, "図面", "(CAD)");
            setButton(this.kryptonRibbonGroupTriple19, this.xmlButton, "XML", "");
            this.wordButton.Click += new System.EventHandler(this.wordButton_Click);
            this.cadButton.Click += new System.EventHandler(this.cadButton_Click);
            // 
            // developToolRibbonTab
            // 
            this.developToolRibbonTab.Text = "開発";
            this.developToolRibbonTab.Groups.AddRange(new KryptonRibbonGroup[] { this.kryptonRibbonGroup1, this.kryptonRibbonGroup2, this.testReportDiagramGroup });
            this.kryptonRibbonGroup1.TextLine1 = "表示";
            this.kryptonRibbonGroup1.Items.AddRange(new KryptonRibbonGroupContainer[] { this.kryptonRibbonGroupLines1 });
            this.kryptonRibbonGroupLines1.Items.AddRange(new KryptonRibbonGroupItem[] {
            this.drawingRectangleCheckBox, this.appDataPropertyCheckBox, this.kryptonRibbonGroupGallery2});
            setCheckBox(this.drawingRectangleCheckBox, "図面の範囲", false);
            this.drawingRectangleCheckBox.CheckedChanged += new System.EventHandler(this.drawingRectangleCheckBox_CheckedChanged);
            setCheckBox(this.appDataPropertyCheckBox, "データの一覧", false);
            this.appDataPropertyCheckBox.CheckedChanged += new System.EventHandler(this.appDataPropertyCheckBox_CheckedChanged);
            this.kryptonRibbonGroupGallery1.ImageList = this.imageList1;
            this.kryptonRibbonGroupGallery2.ImageList = this.imageList1;
            this.kryptonRibbonGroup2.TextLine1 = "試験";
            this.kryptonRibbonGroup2.Items.AddRange(new KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple1, this.kryptonRibbonGroupSeparator6, this.kryptonRibbonGroupLines2, this.kryptonRibbonGroupSeparator7,
            this.kryptonRibbonGroupLines5, this.kryptonRibbonGroupSeparator8, this.kryptonRibbonGroupTriple20});
            this.kryptonRibbonGroupTriple1.Items.AddRange(new KryptonRibbonGroupItem[] {
            this.kryptonRibbonGroupButton1, this.kryptonRibbonGroupButton2, this.kryptonRibbonGroupButton3});
            this.kryptonRibbonGroupLines2.Items.AddRange(new KryptonRibbonGroupItem[] {
            this.kryptonRibbonGroupButton10, this.kryptonRibbonGroupButton11, this.kryptonRibbonGroupButton21,
            this.kryptonRibbonGroupButton22, this.kryptonRibbonGroupButton23});
            this.kryptonRibbonGroupLines5.Items.AddRange(new KryptonRibbonGroupItem[] {
            this.kryptonRibbonGroupButton24, this.kryptonRibbonGroupButton25, this.kryptonRibbonGroupButton26,
            this.kryptonRibbonGroupButton27, this.kryptonRibbonGroupButton28});
            this.kryptonRibbonGroupTriple20.Items.AddRange(new KryptonRibbonGroupItem[] {
            this.kryptonRibbonGroupButton4, this.kryptonRibbonGroupButton5, this.kryptonRibbonGroupGallery1});
            this.testReportDiagramGroup.TextLine1 = "計算書の図の試験";
            this.testReportDiagramGroup.Items.AddRange(new KryptonRibbonGroupContainer[] { this.kryptonRibbonGroupLines6 });
            this.kryptonRibbonGroupLines6.Items.AddRange(new KryptonRibbonGroupItem[] {
            this.drawReportFluidButton6, this.drawReportFluidButton7, this.drawReportFluidButton8,
            this.drawReportFluidButton9, this.drawReportFluidButton10});
            // 
            // helpRibbonTab
            // 
            this.helpRibbonTab.Text = "ヘルプ";
            this.helpRibbonTab.Groups.AddRange(new KryptonRibbonGroup[] { this.kryptonRibbonGroup4 });
            this.kryptonRibbonGroup4.TextLine1 = "ヘルプ";
            this.kryptonRibbonGroup4.Items.AddRange(new KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupTriple7, this.kryptonRibbonGroupSeparator11, this.kryptonRibbonGroupTriple9, this.kryptonRibbonGroupSeparator9,
            this.kryptonRibbonGroupTriple10, this.kryptonRibbonGroupTriple11, this.SeparatorBeforeWebKey, this.kryptonRibbonGroupTriple22,
            this.kryptonRibbonGroupSeparator10});
            setButton(this.kryptonRibbonGroupTriple7, this.OpenManualButton, "マニュアル", "");
            setButton(this.kryptonRibbonGroupTriple9, this.DORLEVELSupportButton, "サポート", "");
            setButton(this.kryptonRibbonGroupTriple10, this.CheckUpdateButton, "更新の", "確認");
            setButton(this.kryptonRibbonGroupTriple11, this.VersionButton, "バージョン", "情報");
            setButton(this.kryptonRibbonGroupTriple22, this.WebKeyButton, "Web", "キー");
            this.SeparatorBeforeWebKey.Visible = false;
            this.WebKeyButton.Visible = false;
            // 
            // drawingPanel
            // 
            this.drawingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawingPanel.Name = "drawingPanel";
            this.drawingPanel.TabStop = false;
            this.drawingPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.drawingPanel_Paint);
            this.drawingPanel.Resize += new System.EventHandler(this.drawingPanel_Resize);
            this.drawingPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.drawingPanel_MouseDown);
            this.drawingPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.drawingPanel_DragEnter);
            this.drawingPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.drawingPanel_DragDrop);
            // 
            // flowPanel
            // 
            this.flowPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Width = 170;
            this.flowPanel.BackColor = System.Drawing.Color.FromArgb(255, 245, 248, 252);
            this.flowPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.flowPanel_Paint);
            KryptonButton[] flowButtons = { this.kpFlowButton1, this.kpFlowButton2, this.kpFlowButton3, this.kpFlowButton4,
                this.kpFlowButton5, this.kpFlowButton6, this.kpFlowButton7, this.kpFlowButton8 };
            Dictionary<InputFlowType, string> flowNames = ProductInfo.GetInputFlowDictionary();
            for (int i = 0; i < flowButtons.Length; i++)
            {
                flowButtons[i].Location = new System.Drawing.Point(15, 15 + i * 60);
                flowButtons[i].Size = new System.Drawing.Size(140, 36);
                flowButtons[i].Name = "kpFlowButton" + (i + 1);
                flowButtons[i].Text = "①②③④⑤⑥⑦⑧"[i] + " " + flowNames[(InputFlowType)(i + 2)];
                flowButtons[i].Click += new System.EventHandler(this.flowButton_Click);
                this.flowPanel.Controls.Add(flowButtons[i]);
            }
            // 
            // dialogs
            // 
            this.openApplicationDataFileDialog.Filter = FileFilter;
            this.saveApplicationDataFileDialog.Filter = FileFilter;
            this.saveApplicationDataFileDialog.DefaultExt = FileExtension;
            this.outputFileDialog.Filter = "すべてのファイル (*.*)|*.*";
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.comboBox1);
            this.panel1.Visible = false;
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1360, 820);
            this.Controls.Add(this.drawingPanel);
            this.Controls.Add(this.flowPanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.kryptonRibbon);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);
            setClientRectangles();
        }

        private static void setButton(KryptonRibbonGroupTriple triple, KryptonRibbonGroupButton button, string textLine1, string textLine2)
        {
            button.TextLine1 = textLine1;
            button.TextLine2 = textLine2;
            triple.Items.Add(button);
        }

        private static void setCheckBox(KryptonRibbonGroupCheckBox checkBox, string text, bool check)
        {
            checkBox.TextLine1 = text;
            checkBox.Checked = check;
        }
    }
}
