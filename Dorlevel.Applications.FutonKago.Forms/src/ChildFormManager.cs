/*
 * Coordinates the application's step-by-step input screens. For each InputFlowType it keeps one
 * child form hosted in a parent control and one drawing director that builds that step's picture.
 * ShowChildForm makes a step current: it hands the form its data, switches to the step's director
 * and redraws through the shared renderer. The forms report back through events, which this class
 * turns into recalculation, saving through MainForm, a progress change or a rollback of temporary
 * data. Progress is the CurrentInputFlowStep in the application file data, and it decides which
 * flow buttons are enabled, which later step an OK close unlocks and what Cancel restores. A saved
 * copy of the renderer's screen matrix is written back when the full-drawing steps are entered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Files;
using Dorlevel.Drawing.Matrix;
using Dorlevel.Drawing.Renderers;
using Dorlevel.Applications.FutonKago.Forms.Drawers;
using Dorlevel.Applications.FutonKago.Forms.ChildForms;

namespace Dorlevel.Applications.FutonKago.Forms
{
    public class ChildFormManager
    {
        /// <summary>
        /// The owning main window, used to save master data, reset temporary data, refresh the
        /// result table and flow buttons, and size the flow button array.
        /// </summary>
        private MainForm _mainForm;
        /// <summary>
        /// One calculator instance is reused by every recalculation.
        /// </summary>
        private FutonKagoCalculator _calculator = new FutonKagoCalculator();
        private SharedObject<Rectangle> _flowsClientRectangle;
        /// <summary>
        /// Area the open child form covers on the drawing panel. It is an empty Rectangle when no
        /// form is shown or the open step is SelectionBook or CalculationConditions. Every director
        /// receives this same instance when it is built.
        /// </summary>
        private SharedObject<Rectangle> _childFormClientRectangle = new SharedObject<Rectangle>();
        /// <summary>
        /// Reassigned from the current director's GetDrawingScreenRectangle before each fit.
        /// </summary>
        private SharedObject<Rectangle> _mainDrawingRectangle;//図面全体の矩形
        private SharedObject<Rectangle> _drawingPanelClientRectangle = new SharedObject<Rectangle>();
        /// <summary>
        /// Step whose form is open, or None. It is set back to None when a hosted form is hidden
        /// and by ResetCurrentChildForm.
        /// </summary>
        private InputFlowType _opendFormInputFlowType = InputFlowType.None;
        /// <summary>
        /// Holds a form for every step from None to CalculationResults. Calculated has no entry
        /// here.
        /// </summary>
        private Dictionary<InputFlowType, IChildForm> _childForms = new Dictionary<InputFlowType, IChildForm>();
        private SharedObject<IDrawingDirector> _drawingDirector;
        /// <summary>
        /// Every step from Start to Calculated has its own director; None has none.
        /// </summary>
        private Dictionary<InputFlowType, IDrawingDirector> _drawingDirectors = new Dictionary<InputFlowType, IDrawingDirector>();
        /// <summary>
        /// Step whose director is on screen. It can differ from the open form: hiding a form leaves
        /// it unchanged, and ChangeLastDrawingDirector sets it from the progress step.
        /// </summary>
        private InputFlowType _currentInputFlowTypeOfDrawingDirector;
        /// <summary>
        /// Shared renderer. ShowChildForm assigns it to the director being shown, and its
        /// ScreenMatrix is what the common view backup saves and restores.
        /// </summary>
        private IEntityRenderer _renderer;
        private SharedObject<FutonKagoApplicationData> _tempolaryApplicationData;
        private SharedObject<FutonKagoApplicationResultData> _tempolaryResultData;
        private SharedObject<ApplicationFileData> _applicationFileData;

        /// <summary>
        /// Maps each step to its position number. Positions index _inputFlowIndexArray, and
        /// position minus one gives a flow button slot.
        /// </summary>
        private Dictionary<InputFlowType, int> _inputFlowOrder;
        private Dictionary<InputFlowType, string> _inputFlowDisplayNameDictionary;
        /// <summary>
        /// Position-to-step lookup. It is the inverse of _inputFlowOrder only when ProductInfo
        /// numbers the steps in the same order as GetNumberToInputFlowTypeDictionary returns them.
        /// </summary>
        private InputFlowType[] _inputFlowIndexArray;
        /// <summary>
        /// Screen matrix shared by the full-drawing steps. It is null until first captured, and
        /// again after ResetCommonScreenMatrix.
        /// </summary>
        private IFixedMatrix2D _commonScreenMatrix;
        /// <summary>
        /// Progress step to put back if the open form is cancelled. None means a cancel leaves
        /// progress as it is.
        /// </summary>
        private InputFlowType _resetInputFlowTypeAtCancel;

        public bool HasCalculated
        {
            // Reads the progress step rather than the result data's HasCalculated flag, so a
            // failed calculation that clears that flag does not change this value.
            get { return _applicationFileData.Value.CurrentInputFlowStep == InputFlowType.Calculated; }
        }

        public InputFlowType OpenedFlowType
        { get { return _opendFormInputFlowType; } }

        /// <summary>
        /// Each incoming holder is wrapped in a new SharedObject before it is stored.
        /// initChildForms runs before the flow order and display names are loaded.
        /// </summary>
        public ChildFormManager(MainForm mainForm, SharedObject<IDrawingDirector> drawingDirector, IEntityRenderer renderer, SharedObject<Rectangle> screenViewRectangle, SharedObject<FutonKagoApplicationData> tempolaryApplicationData,
            SharedObject<FutonKagoApplicationResultData> tempolaryResultData, SharedObject<ApplicationFileData> applicationFileData, SharedObject<Rectangle> flowsClientRectangle, SharedObject<Rectangle> drawingPanelClientRectangle, Control parentControl)
        {
            _mainForm = mainForm;
            _drawingDirector = drawingDirector;
            _renderer = renderer;
            _mainDrawingRectangle = new SharedObject<Rectangle>(screenViewRectangle);
            _tempolaryApplicationData = new SharedObject<FutonKagoApplicationData>(tempolaryApplicationData);
            _tempolaryResultData = new SharedObject<FutonKagoApplicationResultData>(tempolaryResultData);
            _applicationFileData = new SharedObject<ApplicationFileData>(applicationFileData);
            _flowsClientRectangle = new SharedObject<Rectangle>(flowsClientRectangle);
            _drawingPanelClientRectangle = new SharedObject<Rectangle>(drawingPanelClientRectangle);
            initChildForms(parentControl);
            _inputFlowOrder = ProductInfo.GetInputFlowOrder();
            _inputFlowDisplayNameDictionary = ProductInfo.GetInputFlowDictionary();
            _inputFlowIndexArray = GetNumberToInputFlowTypeDictionary(_inputFlowOrder);
        }

        /// <summary>
        /// The lambda reads the field when it is invoked, not when it is created. The directors
        /// built in initChildForms, while the field is still unset, therefore see the order
        /// assigned later in the constructor.
        /// </summary>
        private Func<Dictionary<InputFlowType, int>> getInputFlowOrderFunc()
        {
            return () => { return _inputFlowOrder; };
        }

        /// <summary>
        /// Each get returns a new delegate over the same field.
        /// </summary>
        public Func<Dictionary<InputFlowType, int>> GetInputFlowOrderFunc
        {
            get { return getInputFlowOrderFunc(); }
        }

        /// <summary>
        /// The delegate reads the renderer's current ScreenMatrix on every call, so directors
        /// follow later reassignments such as restoreCommonScreenMatrix.
        /// </summary>
        private Func<IFixedMatrix2D> getScreenMatrix()
        {
            return () => { return _renderer.ScreenMatrix; };
        }

        /// <summary>
        /// Registers a form for each step and a director for each step except None. The forms for
        /// Structure through CalculationConditions also get UITools' Enter handling for their
        /// Krypton numeric inputs. ResultForm receives the main form.
        /// </summary>
        private void initChildForms(Control parentControl)
        {
            //子画面初期化
            //--
            _childForms.Add(InputFlowType.None, new EmptyForm());
            // None and Start each get their own EmptyForm instance.
            _childForms.Add(InputFlowType.Start, new EmptyForm());
            //スタート画面図面
            _drawingDirectors.Add(InputFlowType.Start,
                new StartingDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle));

            //--
            _childForms.Add(InputFlowType.SelectionBook, new SelectionBookForm());
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集なし）②設計施工条件
            _drawingDirectors.Add(InputFlowType.SelectionBook,
                new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData, getInputFlowOrderFunc(), getScreenMatrix()));

            //--
            _childForms.Add(InputFlowType.Structure, new KagoLayoutForm());
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集なし）③函体の設計
            _drawingDirectors.Add(InputFlowType.Structure,
                new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData, getInputFlowOrderFunc(), getScreenMatrix()));
            UITools.SetEnterEventToKryptonNumericUpDownOnForm(_childForms[InputFlowType.Structure] as Form);

            //--
            _childForms.Add(InputFlowType.CalculationModel, new CalculationModelForm());
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集なし）④検討モデル
            _drawingDirectors.Add(InputFlowType.CalculationModel,
                new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData, getInputFlowOrderFunc(), getScreenMatrix()));
            UITools.SetEnterEventToKryptonNumericUpDownOnForm(_childForms[InputFlowType.CalculationModel] as Form);
            //--
            _childForms.Add(InputFlowType.BackSoil, new BackSoilForm());
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集なし）⑤土圧の計算
            _drawingDirectors.Add(InputFlowType.BackSoil,
                new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData, getInputFlowOrderFunc(), getScreenMatrix()));
            UITools.SetEnterEventToKryptonNumericUpDownOnForm(_childForms[InputFlowType.BackSoil] as Form);
            //--
            _childForms.Add(InputFlowType.Water, new WaterForm());
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集なし）⑥水圧の計算
            _drawingDirectors.Add(InputFlowType.Water,
                new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData, getInputFlowOrderFunc(), getScreenMatrix()));
            UITools.SetEnterEventToKryptonNumericUpDownOnForm(_childForms[InputFlowType.Water] as Form);
            //--
            _childForms.Add(InputFlowType.Fluid, new FluidAndTractiveForm());
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集なし）⑦揚圧力と引抜抵抗の計算
            _drawingDirectors.Add(InputFlowType.Fluid,
                new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData, getInputFlowOrderFunc(), getScreenMatrix()));
            UITools.SetEnterEventToKryptonNumericUpDownOnForm(_childForms[InputFlowType.Fluid] as Form);
            //--
            _childForms.Add(InputFlowType.CalculationConditions, new CalculationConditionsForm());
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集なし）⑧設計条件
            _drawingDirectors.Add(InputFlowType.CalculationConditions,
                new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData, _applicationFileData,getInputFlowOrderFunc()
, getScreenMatrix()));
            UITools.SetEnterEventToKryptonNumericUpDownOnForm(_childForms[InputFlowType.CalculationConditions] as Form);
            //--
            _childForms.Add(InputFlowType.CalculationResults, new ResultForm(_mainForm));
            //全図図面(ﾀﾞﾌﾞﾙｸﾘｯｸ編集あり）ここでは計算πと表が無い。ただの図画
            _drawingDirectors.Add(InputFlowType.CalculationResults, new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData,
                 _applicationFileData,getInputFlowOrderFunc(), getScreenMatrix()));

            // Calculated gets a director but no form, so its drawing can be shown with no input
            // form behind it.
            _drawingDirectors.Add(InputFlowType.Calculated, new AllDrawingDirector(_drawingPanelClientRectangle, _flowsClientRectangle, _childFormClientRectangle, _tempolaryApplicationData, _tempolaryResultData,
                 _applicationFileData,getInputFlowOrderFunc(), getScreenMatrix()));


            // Every form is wired to the same handlers, so most handlers work from the manager's
            // fields, such as _opendFormInputFlowType, rather than from the sender.
            foreach (IChildForm childForm in _childForms.Values)
            {
                // A form that is not top-level can be hosted in parentControl. Each one stays
                // hidden until ShowChildForm shows it. ChangeKagoLayoutForm repeats this wiring
                // for a replacement Structure form.
                if (childForm is Form)
                {
                    (childForm as Form).SizeChanged += childFormSizeChanged;
                    (childForm as Form).TopLevel = false;
                    parentControl.Controls.Add(childForm as Form);
                    (childForm as Form).Hide();
                    (childForm as Form).VisibleChanged += childFormVisibleChanged;
                }
                childForm.RequestChangeDrawing += childFormRequestChangeDrawing;
                childForm.BeforeClose += childFormClosing;
                childForm.RequestCalculate += childFormRequestCalculate;
                childForm.Saving += childFormSaving;
            }
        }

        /// <summary>
        /// Fires on both show and hide, but only hiding acts. Clearing the reserved rectangle and
        /// recomputing the drawing rectangle gives the drawing back the space the form took.
        /// ClosingChildForm then tells listeners that no form is open.
        /// </summary>
        private void childFormVisibleChanged(object sender, EventArgs e)
        {
            if (!((Form)sender).Visible)
            {
                _childFormClientRectangle.Value = new Rectangle();
                UpdateDrawingRectangle();
                _opendFormInputFlowType = InputFlowType.None;
                ClosingChildForm?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sets the flag on every registered form, including the EmptyForm entries.
        /// </summary>
        public void SetHaveToRecalculate(bool value)
        {
            foreach (IChildForm childForm in _childForms.Values)
            {
                childForm.HaveToRecalculate = value;
            }
        }
        /// <summary>
        /// Forwards the form's temporary data to MainForm to become the master data; progress is
        /// not touched here.
        /// </summary>
        private void childFormSaving(object sender, ChildFormEventArgs args)
        {
            _mainForm.UpdateMasterData(args.TempolaryApplicationData, args.TempolaryResultData);
        }

        /// <summary>
        /// Runs the same recalculation as Recalculate and hands the result data back to the
        /// requesting form through the args.
        /// </summary>
        private void childFormRequestCalculate(object sender, RequestCalculateEventArgs args)
        {
            recalculate();
            args.ResultData = _tempolaryResultData.Value;
        }

        public void Recalculate()
        {
            recalculate();
        }

        /// <summary>
        /// With no temporary data nothing happens, not even the table refresh. Otherwise the result
        /// table is refreshed after either outcome.
        /// </summary>
        private void recalculate()
        {
            if (_tempolaryApplicationData.Value == null) return;
            string errorMessage;
            // On failure the existing result object is kept and only its HasCalculated flag is
            // cleared, so that path expects _tempolaryResultData.Value to be set.
            if (FutonKagoCalculator.GetCalculatableBlockPlacement(_tempolaryApplicationData.Value, out errorMessage))
            {
                _tempolaryResultData.Value = _calculator.Calc(_tempolaryApplicationData.Value);
                // Progress moves to Calculated here only when the calculation runs while the
                // results step is open.
                if (_opendFormInputFlowType == InputFlowType.CalculationResults)
                {
                    _applicationFileData.Value.CurrentInputFlowStep = InputFlowType.Calculated;
                }
            }
            else
            {
                _tempolaryResultData.Value.HasCalculated = false;
            }
            _mainForm.UpdateDrawingResultTable();
        }

        private void backupCommonScreenMatrix()
        {
            // Records the view transform only for steps that share the full drawing. The start
            // screen and SelectionBook have their own scale, so their transform is not backed up.
            switch (_currentInputFlowTypeOfDrawingDirector)
            {
                case InputFlowType.Structure:
                case InputFlowType.CalculationModel:
                case InputFlowType.BackSoil:
                case InputFlowType.Water:
                case InputFlowType.Fluid:
                case InputFlowType.CalculationConditions:
                case InputFlowType.CalculationResults:
                case InputFlowType.Calculated:
                    // The cast requires the renderer's matrix to be a FixedMatrix2D; any other
                    // IFixedMatrix2D throws InvalidCastException.
                    _commonScreenMatrix = new FixedMatrix2D((FixedMatrix2D)_renderer.ScreenMatrix);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// ShowChildForm calls this after switching _currentInputFlowTypeOfDrawingDirector, so the
        /// switch tests the step being entered. backupCommonScreenMatrix is called before the
        /// switch, so it tests the step being left.
        /// </summary>
        private void restoreCommonScreenMatrix()
        {
            if (_commonScreenMatrix == null) return;
            // SelectionBook may restore the shared view even though it never backs one up.
            switch (_currentInputFlowTypeOfDrawingDirector)
            {
                case InputFlowType.SelectionBook:
                case InputFlowType.Structure:
                case InputFlowType.CalculationModel:
                case InputFlowType.BackSoil:
                case InputFlowType.Water:
                case InputFlowType.Fluid:
                case InputFlowType.CalculationConditions:
                case InputFlowType.CalculationResults:
                case InputFlowType.Calculated:
                    _renderer.ScreenMatrix = _commonScreenMatrix;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rolls back a form's changes. Progress returns to the step recorded when the form opened,
        /// MainForm reloads the temporary data, and the drawing is rebuilt. Clearing
        /// _resetInputFlowTypeAtCancel keeps a second cancel from restoring progress again.
        /// </summary>
        private void cancelValue()
        {
            if (_resetInputFlowTypeAtCancel != InputFlowType.None)
            {
                _applicationFileData.Value.CurrentInputFlowStep = _resetInputFlowTypeAtCancel;
                _resetInputFlowTypeAtCancel = InputFlowType.None;
            }
            _mainForm.ResetTempolaryData();
            ReDraw();
            // HasCalculated is read after the restore, so the table is refreshed only if the
            // restored progress is still Calculated.
            if (HasCalculated)
            {
                _mainForm.UpdateDrawingResultTable();
            }
        }

        /// <summary>
        /// The view is backed up first, while the current director is still the closing form's
        /// step. OK advances progress before raising UpdatingApplicationData, so listeners read the
        /// new step. Any result other than OK or Cancel leaves state alone.
        /// </summary>
        private void childFormClosing(object sender, ChildFormEventArgs args)
        {
            backupCommonScreenMatrix();

            if (args.DialogResult == DialogResult.OK)
            {
                MoveNextFlow(_opendFormInputFlowType);
                UpdatingApplicationData?.Invoke(sender, new ChildFormManagerEventArgs()
                {
                    TempolaryApplicationData = args.TempolaryApplicationData,
                    TempolaryResultData = args.TempolaryResultData
                });
            }
            else if (args.DialogResult == DialogResult.Cancel)
            {
                cancelValue();
            }
        }

        /// <summary>
        /// Raised after an OK close, with the closing form as sender and its temporary data.
        /// </summary>
        public delegate void UpdatingApplicationDataEventHandler(object sender, ChildFormManagerEventArgs args);
        public event UpdatingApplicationDataEventHandler UpdatingApplicationData;
        /// <summary>
        /// Raised whenever a hosted form becomes hidden.
        /// </summary>
        public event EventHandler ClosingChildForm;
        /// <summary>
        /// Raised at the end of every ReDraw.
        /// </summary>
        public event EventHandler ReDrawing;

        /// <summary>
        /// Advances progress after an OK close, taking the later position of progress and the next
        /// enabled step. With positions as in _inputFlowIndexArray and earth pressure off: closing
        /// CalculationModel (3) at progress 3 gives next Water (5), so max(3, 5) = 5 and progress
        /// becomes Water. A form earlier than progress leaves progress where it is.
        /// </summary>
        private void MoveNextFlow(InputFlowType inputFlowType)
        {
            InputFlowType nextInputFlowType = getEnabledFlowType(inputFlowType, true);
            // A result of Start is treated as no step to move to.
            if (nextInputFlowType != InputFlowType.Start)
            {
                // At the last position (Calculated, position 9 of 10) progress is no longer moved.
                if (_inputFlowOrder[_applicationFileData.Value.CurrentInputFlowStep] + 1 < _inputFlowIndexArray.Length)
                {
                    int maxIndex = Math.Max(_inputFlowOrder[_applicationFileData.Value.CurrentInputFlowStep], _inputFlowOrder[nextInputFlowType]);
                    _applicationFileData.Value.CurrentInputFlowStep = _inputFlowIndexArray[maxIndex];
                }
            }
        }

        /// <summary>
        /// Button slots are offset by one from positions, so slot 0 belongs to the step at position
        /// 1. The answer comes from the same table that enables the buttons.
        /// </summary>
        public bool CanOpenForm(InputFlowType inputFlowType)
        {
            return GetFlowButtonsEnableAtFirst()[_inputFlowOrder[inputFlowType] - 1];
        }

        /// <summary>
        /// Resolves which step a flow lands on. With nextFlow the candidate is the step after
        /// value; otherwise it is value itself. Calculated is its own candidate, since nothing
        /// follows it. The result is never behind the progress step, and optional steps whose
        /// inputs are switched off are then passed over.
        /// </summary>
        private InputFlowType getEnabledFlowType(InputFlowType value, bool nextFlow)
        {
            InputFlowType candidateFlowType;
            if (value == InputFlowType.Calculated)
            {
                candidateFlowType = value;
            }
            else
            {

                if (nextFlow)
                {
                    candidateFlowType = _inputFlowIndexArray[_inputFlowOrder[value] + 1];
                }
                else
                {
                    candidateFlowType = _inputFlowIndexArray[_inputFlowOrder[value]];

                }
            }
            InputFlowType resultFlowType;
            // Compares InputFlowType values by their underlying numbers, not by _inputFlowOrder
            // positions. The left side is the progress step looked up through the two tables.
            if (_inputFlowIndexArray[_inputFlowOrder[_applicationFileData.Value.CurrentInputFlowStep]] >= candidateFlowType)
            {
                resultFlowType = _inputFlowIndexArray[_inputFlowOrder[_applicationFileData.Value.CurrentInputFlowStep]];
            }
            else
            {
                resultFlowType = candidateFlowType;

            }
            // The skips are checked in flow order. If earth pressure, front water, and both uplift
            // and tractive are all off, the result cascades from BackSoil to
            // CalculationConditions.
            if (resultFlowType == InputFlowType.BackSoil && !_tempolaryApplicationData.Value.ConsidersEarthPressure)
            {
                resultFlowType = _inputFlowIndexArray[_inputFlowOrder[resultFlowType] + 1];
            }
            if (resultFlowType == InputFlowType.Water && !_tempolaryApplicationData.Value.ConsidersFrontWater)
            {
                resultFlowType = _inputFlowIndexArray[_inputFlowOrder[resultFlowType] + 1];
            }
            // Fluid is passed over only when both uplift and tractive resistance are off; either
            // one keeps the step.
            if (resultFlowType == InputFlowType.Fluid && !_tempolaryApplicationData.Value.ConsidersFruid
                && !_tempolaryApplicationData.Value.CalculatesTractive)
            {
                resultFlowType = _inputFlowIndexArray[_inputFlowOrder[resultFlowType] + 1];
            }
            return resultFlowType;
        }

        /// <summary>
        /// Lets a form ask for its step's drawing to be rebuilt after an edit.
        /// </summary>
        private void childFormRequestChangeDrawing(object sender, EventArgs e)
        {
            ReDraw();
            // Editing the calculation model step can change which optional steps apply, so the flow
            // buttons are refreshed.
            if (_opendFormInputFlowType == InputFlowType.CalculationModel)
                _mainForm?.SetFlowButtons();
        }

        private void childFormSizeChanged(object sender, EventArgs e)
        {
            // Size changes can fire while no step is open. In that case the stored rectangle is
            // left unchanged, as it is for the two forms that reserve no drawing space. Otherwise
            // it is the form's place on the panel, as ShowChildForm sets it.
            if (OpendChildForm == null) return;
            if (_opendFormInputFlowType == InputFlowType.CalculationConditions || _opendFormInputFlowType == InputFlowType.SelectionBook) return;
            _childFormClientRectangle.Value = new Rectangle(OpendChildForm.Location, OpendChildForm.Size);
        }

        /// <summary>
        /// Rebuilds the current director's drawing from scratch. It recomputes the screen rectangle
        /// first so the fit uses the current size, then clears and remakes the entities, fits them,
        /// draws and raises ReDrawing.
        /// </summary>
        public void ReDraw()
        {
            UpdateDrawingRectangle();
            if (_currentInputFlowTypeOfDrawingDirector != InputFlowType.None)
            {
                _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].ClearEntities();
            }
            _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].ReMake("", null);
            _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].UpdateEntities();
            _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].FitView(_mainDrawingRectangle.Value);
            _renderer.DrawEntities();
            ReDrawing?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Forgets the open step without hiding its form or touching the drawing.
        /// </summary>
        public void ResetCurrentChildForm()
        {
            _opendFormInputFlowType = InputFlowType.None;
        }

        /// <summary>
        /// Returns false only when the user picks Cancel in the save prompt, meaning the form stays
        /// open. Every other path returns true, including when no form is open or it is already
        /// hidden.
        /// </summary>
        public bool CloseChildForm()
        {
            if (_opendFormInputFlowType != InputFlowType.None)
            {
                IChildForm childForm = _childForms[_opendFormInputFlowType];
                if (childForm.Visible)
                {
                    if (_childForms[_opendFormInputFlowType].HasChangedInputData)
                    {
                        if (_opendFormInputFlowType == InputFlowType.CalculationResults)
                        {
                            //帳表を開いている時は単に閉じられるようにしておく。
                            //それが出来ないと図面の編集も不可能になってしまう。
                            childForm.SaveAndClose();
                            // This path returns before the shared hide below, so it hides the form
                            // and clears the rectangle itself.
                            childForm.Hide();
                            _childFormClientRectangle.Value = new Rectangle();
                            return true;
                        }
                        else
                        {
                            // The prompt names the step by its display name and is owned by the
                            // form's owner window.
                            string message = string.Format("{0}の入力内容が変更されています。更新しますか？", _inputFlowDisplayNameDictionary[_opendFormInputFlowType]);
                            DialogResult saveQuestion = MessageBox.Show((childForm as Form).Owner, message, ProductInfo.ApplicationName, MessageBoxButtons.YesNoCancel);
                            if (saveQuestion == DialogResult.Yes)
                            {
                                childForm.SaveAndClose();
                                _opendFormInputFlowType = InputFlowType.None;
                            }
                            else if (saveQuestion == DialogResult.No)
                            {
                                _opendFormInputFlowType = InputFlowType.None;
                                //元に戻して
                                cancelValue();
                            }
                            else if (saveQuestion == DialogResult.Cancel)
                                return false;
                        }
                    }
                    else
                    {
                        // An unchanged form is still rolled back, which restores the progress
                        // recorded at opening and reloads the temporary data. The results form is
                        // only hidden.
                        if (_opendFormInputFlowType != InputFlowType.CalculationResults)
                        {
                            //元に戻して
                            cancelValue();
                        }
                    }
                    // Hiding raises VisibleChanged, whose handler also clears the rectangle and
                    // sets the open step to None.
                    childForm.Hide();
                    _childFormClientRectangle.Value = new Rectangle();
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one enabled flag per main-form flow button from the progress step, with
        /// switched-off optional steps passed over. Optional steps that progress has reached are
        /// then forced to match their switch, so a passed-over step stays disabled even below the
        /// progress index. For example, BackSoil at position 4 with progressIndex 6 puts
        /// ConsidersEarthPressure into slot 3.
        /// </summary>
        public bool[] GetFlowButtonsEnableAtFirst()
        {
            bool[] flowButtonsEnable = new bool[_mainForm.FlowButtonCount];
            int progressIndex = _inputFlowOrder[getEnabledFlowType(_applicationFileData.Value.CurrentInputFlowStep, false)];
            flowButtonsEnable[0] = true;
            for (int i = 1; i < flowButtonsEnable.Length; i++)
            {
                // Buttons below the progress index are enabled. For example, progressIndex 4 enables
                // slots 0 to 3.
                flowButtonsEnable[i] = (i < progressIndex);
            }
            if (_tempolaryApplicationData.Value != null)
            {
                if (_inputFlowOrder[InputFlowType.BackSoil] <= progressIndex)
                {
                    flowButtonsEnable[_inputFlowOrder[InputFlowType.BackSoil] - 1] = _tempolaryApplicationData.Value.ConsidersEarthPressure;
                }
                if (_inputFlowOrder[InputFlowType.Water] <= progressIndex)
                {
                    flowButtonsEnable[_inputFlowOrder[InputFlowType.Water] - 1] = _tempolaryApplicationData.Value.ConsidersFrontWater;
                }
                if (_inputFlowOrder[InputFlowType.Fluid] <= progressIndex)
                {
                    flowButtonsEnable[_inputFlowOrder[InputFlowType.Fluid] - 1] = (_tempolaryApplicationData.Value.ConsidersFruid || _tempolaryApplicationData.Value.CalculatesTractive);
                }
            }

            return flowButtonsEnable;
        }

        /// <summary>
        /// Makes a step current in a fixed order. It leaves the old drawing (clearing it and
        /// backing up the view while the old step is still current), updates progress and records
        /// the cancel target. It then loads the form with drawing suppressed, reserves the form's
        /// area, and switches directors and draws. Throws ApplicationException for a step with no
        /// form, such as Calculated.
        /// </summary>
        public void ShowChildForm(InputFlowType inputFlowType, Control parentControl, FutonKagoApplicationData data, FutonKagoApplicationResultData resultData, ApplicationFileData applicationFileData)
        {
            if (!_childForms.ContainsKey(inputFlowType))
                throw new ApplicationException("指定したフォーム名は存在しません。");

            if (_currentInputFlowTypeOfDrawingDirector != InputFlowType.None)
            {
                _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].ClearEntities();
                backupCommonScreenMatrix();
            }

            //最初に入力を行った時
            if (_applicationFileData.Value.CurrentInputFlowStep == InputFlowType.Start &&
                 inputFlowType == InputFlowType.SelectionBook)
            {
                // Opening SelectionBook from the start screen is the first input, so progress
                // moves to it before the cancel target is recorded below.
                _applicationFileData.Value.CurrentInputFlowStep = inputFlowType;
            }

            _opendFormInputFlowType = inputFlowType;
            // A cancel can restore progress only when the form is at or beyond the progress step.
            // CalculationConditions is excluded from this.
            if (_inputFlowOrder[_applicationFileData.Value.CurrentInputFlowStep] <= _inputFlowOrder[_opendFormInputFlowType] &&
                _applicationFileData.Value.CurrentInputFlowStep != InputFlowType.CalculationConditions)
            {
                _resetInputFlowTypeAtCancel = _applicationFileData.Value.CurrentInputFlowStep;
            }
            else
            {
                _resetInputFlowTypeAtCancel = InputFlowType.None;
            }

            IChildForm childForm = _childForms[inputFlowType];
            //section1以外だと手戻りだと入力済みの情報以外で一覧作成されてしまう
            //ので一時的に更新止めておく
            childForm.CancelDrawing = true;
            childForm.SetApplicationData(data, resultData, applicationFileData);
            childForm.HasChangedInputData = false;
            // True when progress is at or before this step, that is, when the step has not yet
            // been passed.
            childForm.HasOpenedOfFirstTime = (_inputFlowOrder[_applicationFileData.Value.CurrentInputFlowStep] <= _inputFlowOrder[inputFlowType]);
            childForm.ShowAsChild(parentControl);
            childForm.CancelDrawing = false;

            // These two steps reserve no drawing area, matching childFormSizeChanged.
            if (_opendFormInputFlowType == InputFlowType.CalculationConditions || _opendFormInputFlowType == InputFlowType.SelectionBook)
            {
                _childFormClientRectangle.Value = new Rectangle();
            }
            else
            {
                _childFormClientRectangle.Value = new Rectangle(OpendChildForm.Location, OpendChildForm.Size);
            }

            _currentInputFlowTypeOfDrawingDirector = inputFlowType;

            restoreCommonScreenMatrix();

            // The director gets the shared renderer before it remakes, fits and draws. Only then
            // is it published through _drawingDirector.
            _drawingDirectors[inputFlowType].Renderer = _renderer;
            _mainDrawingRectangle.Value = _drawingDirectors[inputFlowType].GetDrawingScreenRectangle();
            _drawingDirectors[inputFlowType].ReMake("", null);
            _drawingDirectors[inputFlowType].UpdateEntities();
            _drawingDirectors[inputFlowType].FitView(_mainDrawingRectangle.Value);
            _renderer.DrawEntities();
            _drawingDirector.FixedObject.Value = _drawingDirectors[inputFlowType];

            // The first time a step at or after Structure opens with no saved view, the current
            // matrix is saved, then the view is fitted with FitView2 and redrawn. Later openings
            // take the saved matrix through restoreCommonScreenMatrix.
            if (_commonScreenMatrix == null && _inputFlowOrder[InputFlowType.Structure] <= _inputFlowOrder[inputFlowType])
            {
                _commonScreenMatrix = new FixedMatrix2D((FixedMatrix2D)_renderer.ScreenMatrix);
                FitView2();
                ReDraw();
            }
        }

        /// <summary>
        /// 最終設定した図面に戻す
        /// </summary>
        public void ChangeLastDrawingDirector()
        {
            // With the saved view dropped, nothing is restored during the switch. The backup at
            // the end stores the view this method produced as the new shared one.
            ResetCommonScreenMatrix();

            //切り替え前の図面をクリアして
            _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].ClearEntities();

            //切り替え先を更新する
            //ただしこれは介錯書と帳表の時だけに呼ばれるメソット
            InputFlowType newInputFlowType = _applicationFileData.Value.CurrentInputFlowStep;
            // The director shown follows the progress step, not the open form, so the two can
            // differ after this.
            _currentInputFlowTypeOfDrawingDirector = newInputFlowType;
            _drawingDirectors[newInputFlowType].Renderer = _renderer;

            _mainDrawingRectangle.Value = _drawingDirectors[newInputFlowType].GetDrawingScreenRectangle();
            _drawingDirectors[newInputFlowType].ReMake("", null);
            _drawingDirectors[newInputFlowType].UpdateEntities();
            // The fit uses FitView2; ReDraw then recomputes the rectangle and runs the director's
            // FitView before drawing.
            _drawingDirectors[newInputFlowType].FitView2(_mainDrawingRectangle.Value);
            ReDraw();
            backupCommonScreenMatrix();
        }

        /// <summary>
        /// Refits the current director to a freshly computed screen rectangle and draws, without
        /// rebuilding entities. FitView2 does the same through the director's FitView2.
        /// </summary>
        public void FitView()
        {
            _mainDrawingRectangle.Value = _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].GetDrawingScreenRectangle();
            _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].FitView(_mainDrawingRectangle.Value);
            _renderer.DrawEntities();
        }

        public void FitView2()
        {
            _mainDrawingRectangle.Value = _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].GetDrawingScreenRectangle();
            _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].FitView2(_mainDrawingRectangle.Value);
            _renderer.DrawEntities();
        }

        /// <summary>
        /// The next ShowChildForm for a step at or after Structure then captures and fits a new
        /// view.
        /// </summary>
        public void ResetCommonScreenMatrix()
        {
            _commonScreenMatrix = null;
        }

        /// <summary>
        /// None maps to the EmptyForm registered in initChildForms, so this is non-null while no
        /// step is open. It is null only for a step with no form, such as Calculated.
        /// </summary>
        public IChildForm OpendChildForm { get { return _childForms.ContainsKey(_opendFormInputFlowType) ? _childForms[_opendFormInputFlowType] : null; } }

        /// <summary>
        /// Uses the director of the current drawing step; no director is registered for None.
        /// </summary>
        public void UpdateDrawingRectangle()
        {
            _mainDrawingRectangle.Value = _drawingDirectors[_currentInputFlowTypeOfDrawingDirector].GetDrawingScreenRectangle();
        }

        /// <summary>
        /// Positions 0 to 9 in flow order, with Calculated last.
        /// </summary>
        public InputFlowType[] GetNumberToInputFlowTypeDictionary(Dictionary<InputFlowType, int> dictionary)
        {
            return new InputFlowType[]
            {
                InputFlowType.Start,
                InputFlowType.SelectionBook,
                InputFlowType.Structure,
                InputFlowType.CalculationModel,
                InputFlowType.BackSoil,
                InputFlowType.Water,
                InputFlowType.Fluid,
                InputFlowType.CalculationConditions,
                InputFlowType.CalculationResults,
                //現在の入力の進捗状況
                InputFlowType.Calculated
            };
        }

        /// <summary>
        /// Swaps the Structure form for the standard or TMY layout, disposing the old form first.
        /// The new form is wired like those in initChildForms, then every form's HaveToRecalculate
        /// is set to resultTableVisible. The Structure director is kept.
        /// </summary>
        public void ChangeKagoLayoutForm(Control parent, bool resultTableVisible, bool TMY = false)
        {
            // The replaced form leaves the panel with its handlers.
            (_childForms[InputFlowType.Structure] as Form)?.Dispose();
            if (TMY)
            {
                _childForms[InputFlowType.Structure] = new KagoLayoutForm_TMY();
            }
            else
            {
                _childForms[InputFlowType.Structure] = new KagoLayoutForm();
            }
            IChildForm childForm = _childForms[InputFlowType.Structure];
            if (childForm is Form)
            {
                (childForm as Form).SizeChanged += childFormSizeChanged;
                (childForm as Form).TopLevel = false;
                parent.Controls.Add(childForm as Form);
                (childForm as Form).Hide();
                (childForm as Form).VisibleChanged += childFormVisibleChanged;
            }
            UITools.SetEnterEventToKryptonNumericUpDownOnForm(childForm as Form);
            childForm.RequestChangeDrawing += childFormRequestChangeDrawing;
            childForm.BeforeClose += childFormClosing;
            childForm.RequestCalculate += childFormRequestCalculate;
            childForm.Saving += childFormSaving;
            SetHaveToRecalculate(resultTableVisible);
        }
    }
}
