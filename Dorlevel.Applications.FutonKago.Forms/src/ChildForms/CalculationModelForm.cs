/*
 * Lets the user turn the conditions of the calculation model on or off and shows a figure of that
 * model. These conditions are back soil, normal or earthquake earth pressure, front water, water
 * shield sheet, water pressure with its vertical force, and fluid force. On load, the inherited
 * working data _tempolaryAppData is copied into the controls while _cancelEvent holds the change
 * handlers back, and then the figure is drawn. Each handler writes one flag back to that working
 * data and updates which dependent controls are enabled. It then asks for a recalculation when
 * HaveToRecalculate says so, requests a drawing change and redraws. The figure is not built from
 * the user's dimensions: DrawModel sets fixed prototype dimensions, runs FutonKagoCalculator on
 * them and renders the result into the picture box.
 */
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Applications.FutonKago.Forms.Drawers;
using Dorlevel.Applications.FutonKago.Forms.ReferenceForms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms.ChildForms
{
    public class CalculationModelForm : ChildForm
    {
        bool _cancelEvent; //コントロールがフォームに作成されるのとイベントが登録されているのの間にデフォルト値などでイベントが実行されてしまう問題に対処

        /// <summary>
        /// Data the figure is drawn from: the result of DeepCopy on _tempolaryAppData, overwritten
        /// with prototype dimensions in DrawModel.
        /// </summary>
        FutonKagoApplicationData _appData;
        /// <summary>
        /// Calculator output for _appData, used only by the drawer.
        /// </summary>
        FutonKagoApplicationResultData _resultData;

        #region formのデザイナー関連コード
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        System.Windows.Forms.CheckBox backSoilCheck;
        System.Windows.Forms.CheckBox waterCheck;
        System.Windows.Forms.CheckBox sheetCheck;
        System.Windows.Forms.CheckBox waterPressureCheck;
        System.Windows.Forms.CheckBox verticalForceCheck;
        System.Windows.Forms.CheckBox fluidCheck;
        System.Windows.Forms.GroupBox groupBox1;
        System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.PictureBox drawingPictureBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox soilGroup;
        private System.Windows.Forms.RadioButton earthquakeSoilRadio;
        private System.Windows.Forms.RadioButton normalSoilRadio;
        private Label displaySoilLabel;
        private Button EarthPressureReferenceButton;
        private GroupBox earthquakeGroup;

        /// <summary>
        /// backSoilCheck, displaySoilLabel and earthquakeGroup sit in soilGroup. waterCheck,
        /// sheetCheck, fluidCheck, button2 and groupBox2 sit in groupBox1. Because both radios
        /// share earthquakeGroup, checking one unchecks the other. Every CheckedChanged handler is
        /// attached here, before any data is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.backSoilCheck = new System.Windows.Forms.CheckBox();
            this.waterCheck = new System.Windows.Forms.CheckBox();
            this.sheetCheck = new System.Windows.Forms.CheckBox();
            this.waterPressureCheck = new System.Windows.Forms.CheckBox();
            this.verticalForceCheck = new System.Windows.Forms.CheckBox();
            this.fluidCheck = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.drawingPictureBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.soilGroup = new System.Windows.Forms.GroupBox();
            this.earthquakeGroup = new System.Windows.Forms.GroupBox();
            this.normalSoilRadio = new System.Windows.Forms.RadioButton();
            this.earthquakeSoilRadio = new System.Windows.Forms.RadioButton();
            this.displaySoilLabel = new System.Windows.Forms.Label();
            this.EarthPressureReferenceButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.drawingPictureBox)).BeginInit();
            this.soilGroup.SuspendLayout();
            this.earthquakeGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // backSoilCheck
            // 
            this.backSoilCheck.AutoSize = true;
            this.backSoilCheck.Location = new System.Drawing.Point(11, 0);
            this.backSoilCheck.Name = "backSoilCheck";
            this.backSoilCheck.Size = new System.Drawing.Size(122, 17);
            this.backSoilCheck.TabIndex = 0;
            this.backSoilCheck.Text = "背面土を考慮する";
            this.backSoilCheck.UseVisualStyleBackColor = true;
            this.backSoilCheck.CheckedChanged += new System.EventHandler(this.backSoilCheck_CheckedChanged);
            // 
            // waterCheck
            // 
            this.waterCheck.AutoSize = true;
            this.waterCheck.Location = new System.Drawing.Point(10, 0);
            this.waterCheck.Name = "waterCheck";
            this.waterCheck.Size = new System.Drawing.Size(109, 17);
            this.waterCheck.TabIndex = 1;
            this.waterCheck.Text = "水位を考慮する";
            this.waterCheck.UseVisualStyleBackColor = true;
            this.waterCheck.CheckedChanged += new System.EventHandler(this.waterCheck_CheckedChanged);
            // 
            // sheetCheck
            // 
            this.sheetCheck.AutoSize = true;
            this.sheetCheck.Location = new System.Drawing.Point(23, 23);
            this.sheetCheck.Name = "sheetCheck";
            this.sheetCheck.Size = new System.Drawing.Size(114, 17);
            this.sheetCheck.TabIndex = 2;
            this.sheetCheck.Text = "遮水シートを使う";
            this.sheetCheck.UseVisualStyleBackColor = true;
            this.sheetCheck.CheckedChanged += new System.EventHandler(this.sheetCheck_CheckedChanged);
            // 
            // waterPressureCheck
            // 
            this.waterPressureCheck.AutoSize = true;
            this.waterPressureCheck.Location = new System.Drawing.Point(6, 0);
            this.waterPressureCheck.Name = "waterPressureCheck";
            this.waterPressureCheck.Size = new System.Drawing.Size(109, 17);
            this.waterPressureCheck.TabIndex = 4;
            this.waterPressureCheck.Text = "水圧を考慮する";
            this.waterPressureCheck.UseVisualStyleBackColor = true;
            this.waterPressureCheck.CheckedChanged += new System.EventHandler(this.waterPressureCheck_CheckedChanged);
            // 
            // verticalForceCheck
            // 
            this.verticalForceCheck.AutoSize = true;
            this.verticalForceCheck.Location = new System.Drawing.Point(18, 23);
            this.verticalForceCheck.Name = "verticalForceCheck";
            this.verticalForceCheck.Size = new System.Drawing.Size(122, 17);
            this.verticalForceCheck.TabIndex = 5;
            this.verticalForceCheck.Text = "鉛直力を考慮する";
            this.verticalForceCheck.UseVisualStyleBackColor = true;
            this.verticalForceCheck.CheckedChanged += new System.EventHandler(this.verticalForceCheck_CheckedChanged);
            // 
            // fluidCheck
            // 
            this.fluidCheck.AutoSize = true;
            this.fluidCheck.Location = new System.Drawing.Point(23, 103);
            this.fluidCheck.Name = "fluidCheck";
            this.fluidCheck.Size = new System.Drawing.Size(122, 17);
            this.fluidCheck.TabIndex = 6;
            this.fluidCheck.Text = "流体力を考慮する";
            this.fluidCheck.UseVisualStyleBackColor = true;
            this.fluidCheck.CheckedChanged += new System.EventHandler(this.fluidCheck_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.waterCheck);
            this.groupBox1.Controls.Add(this.sheetCheck);
            this.groupBox1.Controls.Add(this.fluidCheck);
            this.groupBox1.Location = new System.Drawing.Point(16, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(228, 128);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // button2
            // 
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(155, 19);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(43, 22);
            this.button2.TabIndex = 3;
            this.button2.Text = "解説";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.waterPressureCheck);
            this.groupBox2.Controls.Add(this.verticalForceCheck);
            this.groupBox2.Location = new System.Drawing.Point(17, 46);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(154, 48);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            // 
            // drawingPictureBox
            // 
            this.drawingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.drawingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.drawingPictureBox.Location = new System.Drawing.Point(16, 300);
            this.drawingPictureBox.Name = "drawingPictureBox";
            this.drawingPictureBox.Size = new System.Drawing.Size(332, 193);
            this.drawingPictureBox.TabIndex = 1003;
            this.drawingPictureBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 282);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 1004;
            this.label1.Text = "検討モデル図";
            // 
            // soilGroup
            // 
            this.soilGroup.Controls.Add(this.earthquakeGroup);
            this.soilGroup.Controls.Add(this.displaySoilLabel);
            this.soilGroup.Controls.Add(this.backSoilCheck);
            this.soilGroup.Location = new System.Drawing.Point(16, 30);
            this.soilGroup.Name = "soilGroup";
            this.soilGroup.Size = new System.Drawing.Size(228, 104);
            this.soilGroup.TabIndex = 1005;
            this.soilGroup.TabStop = false;
            // 
            // earthquakeGroup
            // 
            this.earthquakeGroup.Controls.Add(this.normalSoilRadio);
            this.earthquakeGroup.Controls.Add(this.earthquakeSoilRadio);
            this.earthquakeGroup.Location = new System.Drawing.Point(17, 24);
            this.earthquakeGroup.Name = "earthquakeGroup";
            this.earthquakeGroup.Size = new System.Drawing.Size(200, 69);
            this.earthquakeGroup.TabIndex = 6;
            this.earthquakeGroup.TabStop = false;
            this.earthquakeGroup.Text = "地震時の土圧設定";
            // 
            // normalSoilRadio
            // 
            this.normalSoilRadio.AutoSize = true;
            this.normalSoilRadio.Location = new System.Drawing.Point(9, 20);
            this.normalSoilRadio.Name = "normalSoilRadio";
            this.normalSoilRadio.Size = new System.Drawing.Size(113, 17);
            this.normalSoilRadio.TabIndex = 0;
            this.normalSoilRadio.TabStop = true;
            this.normalSoilRadio.Text = "常時土圧を使用";
            this.normalSoilRadio.UseVisualStyleBackColor = true;
            this.normalSoilRadio.CheckedChanged += new System.EventHandler(this.SoilRadio_CheckedChanged);
            // 
            // earthquakeSoilRadio
            // 
            this.earthquakeSoilRadio.AutoSize = true;
            this.earthquakeSoilRadio.Location = new System.Drawing.Point(9, 43);
            this.earthquakeSoilRadio.Name = "earthquakeSoilRadio";
            this.earthquakeSoilRadio.Size = new System.Drawing.Size(126, 17);
            this.earthquakeSoilRadio.TabIndex = 0;
            this.earthquakeSoilRadio.TabStop = true;
            this.earthquakeSoilRadio.Text = "地震時土圧を使用";
            this.earthquakeSoilRadio.UseVisualStyleBackColor = true;
            this.earthquakeSoilRadio.CheckedChanged += new System.EventHandler(this.SoilRadio_CheckedChanged);
            // 
            // displaySoilLabel
            // 
            this.displaySoilLabel.AutoSize = true;
            this.displaySoilLabel.Location = new System.Drawing.Point(27, 1);
            this.displaySoilLabel.Name = "displaySoilLabel";
            this.displaySoilLabel.Size = new System.Drawing.Size(103, 13);
            this.displaySoilLabel.TabIndex = 1006;
            this.displaySoilLabel.Text = "背面土を考慮する";
            this.displaySoilLabel.Visible = false;
            // 
            // EarthPressureReferenceButton
            // 
            this.EarthPressureReferenceButton.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.EarthPressureReferenceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.EarthPressureReferenceButton.Location = new System.Drawing.Point(171, 86);
            this.EarthPressureReferenceButton.Name = "EarthPressureReferenceButton";
            this.EarthPressureReferenceButton.Size = new System.Drawing.Size(43, 22);
            this.EarthPressureReferenceButton.TabIndex = 1007;
            this.EarthPressureReferenceButton.Text = "解説";
            this.EarthPressureReferenceButton.UseVisualStyleBackColor = false;
            this.EarthPressureReferenceButton.Click += new System.EventHandler(this.EarthPressureReferenceButton_Click);
            // 
            // CalculationModelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.ClientSize = new System.Drawing.Size(364, 540);
            this.Controls.Add(this.EarthPressureReferenceButton);
            this.Controls.Add(this.soilGroup);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.drawingPictureBox);
            this.Controls.Add(this.groupBox1);
            this.Name = "CalculationModelForm";
            this.OkAndCancelButtonVisible = true;
            this.Text = "検討モデル";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.drawingPictureBox, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.soilGroup, 0);
            this.Controls.SetChildIndex(this.EarthPressureReferenceButton, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.drawingPictureBox)).EndInit();
            this.soilGroup.ResumeLayout(false);
            this.soilGroup.PerformLayout();
            this.earthquakeGroup.ResumeLayout(false);
            this.earthquakeGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public CalculationModelForm() : base()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Mirrors the working data into the controls and sets each Enabled state from the same
        /// rules the handlers use.
        /// </summary>
        private void setWorkApplicationDataInForm()
        {
            // While this is true, every handler returns at once, so the assignments below neither
            // mark the input as changed nor trigger a recalculation or redraw.
            _cancelEvent = true;
            backSoilCheck.Checked = _tempolaryAppData.ConsidersEarthPressure;
            normalSoilRadio.Checked = !_tempolaryAppData.ConsiderEarthquakeDoatsu;
            earthquakeSoilRadio.Checked = _tempolaryAppData.ConsiderEarthquakeDoatsu;
            waterCheck.Checked = _tempolaryAppData.ConsidersFrontWater;
            sheetCheck.Checked = _tempolaryAppData.ConsidersWaterShield;            
            waterPressureCheck.Checked = _tempolaryAppData.ConsidersWaterPressure;
            verticalForceCheck.Checked = _tempolaryAppData.ConsidersWaterPressureVerticalForce;
            fluidCheck.Checked = _tempolaryAppData.ConsidersFruid;

            // Back soil is optional only for a gravity wall (重力式). For any other wall, the same-text label is shown
            // in place of the disabled check.
            backSoilCheck.Enabled =_tempolaryAppData.RetainingWall == RetainingWallType.Gravity;
            displaySoilLabel.Visible = !backSoilCheck.Enabled;
            // The sheet can be chosen only with front water, the manual method and a reference
            // book other than TMY; waterCheck_CheckedChanged applies the same rule.
            sheetCheck.Enabled = _tempolaryAppData.ConsidersFrontWater && _tempolaryAppData.KagoMethod == KagoMethodType.Manual && _tempolaryAppData.ReferenceBook != ReferencesBookType.TMY;
            waterPressureCheck.Enabled = _tempolaryAppData.ConsidersFrontWater;
            verticalForceCheck.Enabled = _tempolaryAppData.ConsidersWaterPressure;
            fluidCheck.Enabled = _tempolaryAppData.ConsidersFrontWater;
            // The earthquake pressure choice is offered only when earth pressure is considered and
            // DuringEarthquake is set.
            earthquakeGroup.Enabled = _tempolaryAppData.ConsidersEarthPressure && _tempolaryAppData.DuringEarthquake;
            _cancelEvent = false;
        }

        private void DrawModel()
        {
            //検討条件の特性値を作成するために内部条件を作る
            _appData = Dorlevel.DeepCopyUtils.DeepCopy(_tempolaryAppData);
            _resultData = Dorlevel.DeepCopyUtils.DeepCopy(_tempolaryResultData);
            if (_appData.KagoMethod == KagoMethodType.Manual) //モデル図だと布団篭法の場合「土留め」ではなく「擁壁をする」でみたいので
            {
                // A Free wall is drawn as Leaning, with SpecifyDoatsuRow cleared, so the figure
                // always shows a wall shape.
                if(_appData.RetainingWall == RetainingWallType.Free)
                {
                    _appData.RetainingWall = RetainingWallType.Leaning;
                    _appData.SpecifyDoatsuRow = false;
                }
                //画像作成用のプロトタイプ特性値設定
                if (_appData.RetainingWall == RetainingWallType.Gravity)
                {
                    // Each branch gives RowN one entry per row: N = 3 gives three entries here,
                    // and the TMY case with N = 4 gives four.
                    _appData.H = 1000;
                    _appData.B = 1000;
                    _appData.TopN = 2;
                    _appData.N = 3;
                    _appData.RowN = new int[] { 4, 3, 2 };
                }
                else if (_appData.ReferenceBook == ReferencesBookType.TMY)
                {
                    _appData.H = 800;
                    _appData.BG = 800;
                    _appData.B = 3000;
                    _appData.N = 4;
                    _appData.RowN = new int[] { 1, 1, 1, 1 };
                }
                else
                {
                    _appData.H = 1000;
                    _appData.B = 1000;
                    _appData.N = 3;
                    _appData.RowN = new int[] { 2, 2, 2 };
                }
                // These values are shared by every manual case; Hd is 1500 only when front water
                // is considered, so the figure shows water only then.
                _appData.N1 = 0.5;
                _appData.H0 = 1000;
                _appData.Bt = 1000;
                _appData.N2 = 1.5;
                _appData.Hd = _appData.ConsidersFrontWater ? 1500 : 0;
            }
            else
            {
                //画像作成用のプロトタイプ特性値設定
                _appData.B1 = _appData.RetainingWall == RetainingWallType.Gravity ? 1000 : 1500;
                _appData.H1 = 3000;
                _appData.N1 = 0.5;
                _appData.H0 = 1000;
                _appData.Bt = 1000;
                _appData.N2 = 1.5;
                _appData.Hd = _appData.ConsidersFrontWater ? 2000 : 0;
            }
            // These values are set for every method. H2 follows ConsidersBackWater, which
            // sheetCheck_CheckedChanged keeps equal to the sheet choice, so H2 is 2500 with the
            // sheet and 0 without it.
            _appData.L2 = 5000;
            _appData.ConsidersL2 = true;
            _appData.Q = 10;
            _appData.H2 = _appData.ConsidersBackWater ? 2500 : 0;
            _appData.ConsidersEarthPressureCutting = false;
            //Calculatorを使って特性値計算
            FutonKagoCalculator calc = new FutonKagoCalculator();
            // The drawer gets results computed from the prototype data, not the user's results.
            _resultData = calc.Calc(_appData);
            drawFigure(new CalculationModelsDrawer(new SharedObject<FutonKagoApplicationData>(_appData),
                                                            new SharedObject<FutonKagoApplicationResultData>(_resultData),
                                                            new SharedObject<ApplicationFileData>(_applicationFileData)));
        }

        /// <summary>
        /// The entities must be cleared, added and updated before the view is fitted. The view must
        /// be fitted before rendering, or the scale would be taken from stale entities.
        /// </summary>
        private void drawFigure(IReportDrawingDirector drawingDirector)
        {
            drawingDirector.ClearEntities();
            drawingDirector.AddEntities();
            drawingDirector.UpdateEntities();
            #region 図形の表示サイズと画像の縮尺値の調整
            Rectangle drawingScreenRect = drawingDirector.GetDrawingScreenRectangle();
            drawingDirector.FitView(drawingScreenRect);
            #endregion

            #region 図面出力
            using Graphics gs = Graphics.FromImage(drawingDirector.OutputImage);
            gs.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            drawingDirector.Render(gs);
            drawingPictureBox.Image = drawingDirector.OutputImage;
            #endregion
        }

        /// <summary>
        /// Reads the working data through the inherited fields, then draws once the controls hold
        /// their values.
        /// </summary>
        protected override void onLoadingApplicationData(FutonKagoApplicationData tempolaryAppData, FutonKagoApplicationResultData tempolaryResultData)
        {
            setWorkApplicationDataInForm();
            DrawModel();
        }

        /// <summary>
        /// Every CheckedChanged handler follows the same order: guard, mark the input changed,
        /// store the flag, adjust dependent controls, recalculate if required, request a drawing
        /// change, redraw the model.
        /// </summary>
        private void backSoilCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent) { return; }
            HasChangedInputData = true;
            _tempolaryAppData.ConsidersEarthPressure = backSoilCheck.Checked; //内部条件に適切に反映
            // Matches the rule in setWorkApplicationDataInForm, using the new check state in place
            // of the stored flag.
            earthquakeGroup.Enabled = backSoilCheck.Checked && _tempolaryAppData.DuringEarthquake;
            if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
            onRequestChangeDrawing();
            DrawModel();
        }

        private void waterCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent) { return; }
            HasChangedInputData = true;
            _tempolaryAppData.ConsidersFrontWater = waterCheck.Checked; //内部条件に適切に反映
            sheetCheck.Enabled = _tempolaryAppData.ConsidersFrontWater && _tempolaryAppData.KagoMethod == KagoMethodType.Manual && _tempolaryAppData.ReferenceBook != ReferencesBookType.TMY;
            waterPressureCheck.Enabled = waterCheck.Checked;
            fluidCheck.Enabled = waterCheck.Checked;
            // Traction calculation is switched on only for the Jakago book, but it is
            // switched off for every book when water is unchecked.
            if (waterCheck.Checked)
            {
                if (_tempolaryAppData.ReferenceBook == ReferencesBookType.Jakago)
                {
                    _tempolaryAppData.CalculatesTractive = true;
                }
            }
            else
            {
                // Clearing these checks runs their own handlers, but only for boxes that were
                // checked, because CheckedChanged fires only on a real change. Unchecking a
                // checked sheet also clears ConsidersBackWater, and unchecking water pressure
                // clears the vertical force in turn.
                sheetCheck.Checked = false;
                waterPressureCheck.Checked = false;
                fluidCheck.Checked = false;
                _tempolaryAppData.CalculatesTractive = false;
            }
            if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
            onRequestChangeDrawing();
            DrawModel();
        }

        private void sheetCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent) { return; }
            HasChangedInputData = true;
            _tempolaryAppData.ConsidersWaterShield = sheetCheck.Checked; //内部条件に適切に反映
            //遮水シートの使用は、背後水を考慮する事例のみ。
            //つまり、２種類のチェックボックスは1種類に集約できる。
            //ただし、ヒューマンエラー防止のためにも、あえて2種類のチェックボックスを残しておく方針。
            _tempolaryAppData.ConsidersBackWater = sheetCheck.Checked;
            if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
            onRequestChangeDrawing();
            DrawModel();
        }

        /// <summary>
        /// Unchecking water pressure also disables and clears the vertical force check, whose
        /// handler then stores false.
        /// </summary>
        private void waterPressureCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent) { return; }
            HasChangedInputData = true;
            _tempolaryAppData.ConsidersWaterPressure = waterPressureCheck.Checked; //内部条件に適切に反映
            verticalForceCheck.Enabled = waterPressureCheck.Checked;
            if (!waterPressureCheck.Checked)
            {
                verticalForceCheck.Checked = false;
            }
            if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
            onRequestChangeDrawing();
            DrawModel();
        }

        private void verticalForceCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent) { return; }
            HasChangedInputData = true;
            _tempolaryAppData.ConsidersWaterPressureVerticalForce = verticalForceCheck.Checked; //内部条件に適切に反映
            if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
            onRequestChangeDrawing();
            DrawModel();
        }

        private void fluidCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent) { return; }
            HasChangedInputData = true;
            _tempolaryAppData.ConsidersFruid = fluidCheck.Checked; //内部条件に適切に反映
            if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
            onRequestChangeDrawing();
            DrawModel();
        }

        /// <summary>
        /// Opens the sheet reference modally and disposes it when closed.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            using SheetReferenceForm form = new SheetReferenceForm();
            form.ShowDialog(this);
        }

        /// <summary>
        /// Switching radios fires this once for each radio whose state changes, so one click can
        /// run it twice; both runs store the same value. If neither radio is checked at that
        /// moment, the flag is left as it was.
        /// </summary>
        private void SoilRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_cancelEvent) { return; }
            HasChangedInputData = true;

            if (normalSoilRadio.Checked)
            {
                _tempolaryAppData.ConsiderEarthquakeDoatsu = false;
            }
            else if (earthquakeSoilRadio.Checked)
            {
                _tempolaryAppData.ConsiderEarthquakeDoatsu = true;
            }
            if (HaveToRecalculate) { onRequestCalculate(); } //計算が必要な場合は計算
            onRequestChangeDrawing();
            DrawModel();
        }

        /// <summary>
        /// Opens the earth pressure reference modally and disposes it when closed.
        /// </summary>
        private void EarthPressureReferenceButton_Click(object sender, EventArgs e)
        {
            using EarthPressureReference2Form form = new EarthPressureReference2Form();
            form.ShowDialog(this);
        }
    }
}
