/*
 * A worksheet-step panel that lets the user pick one of five estimated-storage methods, edit a
 * curvilinear stretch field and view a chart whose area between series is shaded. Picking a radio
 * button writes the method into the editor model and refreshes the bound field, while
 * RefreshActiveRadioButton pushes the model's current method back onto the buttons. After
 * LoadUserControl, every chart redraw runs RefreshChartShadedArea, which asks GetShadedAreaPoints
 * for a polygon in screen coordinates. The editor model is reached through the user control model
 * and supplies the labels, the field binding, the graph models and the FormatChanged event. The
 * splitter position is saved and restored under one fixed key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Support.Support;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Syrofen.StormSewer.Components.PondMaker
{
    public class PondMakerEstimatedStorageUserControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl, IPondMakerUserControl
    {
        #region Public Constructors and Destructors

        public PondMakerEstimatedStorageUserControl()
        {
            this.InitializeComponent();
        }

        #endregion Public Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Stores the splitter distance under the same key that LoadLayoutSettings reads, so both
        /// must keep using the constant.
        /// </summary>
        public void SaveLayoutSettingsOn(FormSettingsStorageElement formSettings)
        {
            formSettings.AddSplitContainerControl(
                WORKSHEET_STEP_ESTIMATED_STORAGE_NAME,
                this.splitContainer1.SplitterDistance);
        }

        public void LoadLayoutSettings(FormSettingsStorageElement formSettings)
        {
            SplitContainerControlSettingsElement splitContainerElemetSettings =
                formSettings.GetSplitContainerControl(WORKSHEET_STEP_ESTIMATED_STORAGE_NAME);

            // When no entry was saved under the key, the splitter keeps the distance set in
            // InitializeComponent.
            if (null != splitContainerElemetSettings)
            {
                this.splitContainer1.SplitterDistance = splitContainerElemetSettings.SplitterDistance;
            }
        }

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
            this.IsLoaded = true;
            // After this hook is registered, each chart draw ends with the shaded polygon being
            // repainted on top.
            this.graphUserControl.ChartControl.SetHandleChartAfterDraw(this.RefreshChartShadedArea);
        }

        public override void RefreshUserControl()
        {
            // Redraws the graph first, then refreshes the stretch field, then re-selects the radio
            // button that matches the model.
            this.graphUserControl.RefreshGraph();
            this.RefreshBoundControls();
            this.RefreshActiveRadioButton();
        }

        #endregion Public Methods and Operators

        #region Fields

        private const string WORKSHEET_STEP_ESTIMATED_STORAGE_NAME = "WorksheetStepEstimatedStorage";

        private bool m_IsLoaded;

        private IContainer components;

        private RadioButton m_radioButtonLinearMethod;

        private RadioButton m_radioButtonLowerMethod;

        private RadioButton m_radioButtonUpperMethod;

        private RadioButton m_radioButtonTotalMethod;

        private RadioButton m_radioButtonCurvilinearMethod;

        private GroupBox groupBox1;

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcCurvilinearStretch;

        private ComponentGraphUserControl graphUserControl;

        private SplitContainer splitContainer1;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Set to true by LoadUserControl; only this class can change it.
        /// </summary>
        public bool IsLoaded
        {
            get => this.m_IsLoaded;
            private set => this.m_IsLoaded = value;
        }

        #endregion Properties

        #region Methods

        protected override void InitializeText()
        {
            base.InitializeText();
            PondMakerEstimatedStorageEditorModel editorModel = this.PondMakerEstimatedStorageEditorModel;
            this.m_radioButtonLinearMethod.Text =
                editorModel.GetEstimatedStorageMethodLabel(PondMakerEstimatedStorageMethodEnum.LinearOutflow);
            this.m_radioButtonLowerMethod.Text =
                editorModel.GetEstimatedStorageMethodLabel(PondMakerEstimatedStorageMethodEnum.LowerBoundary);
            this.m_radioButtonUpperMethod.Text =
                editorModel.GetEstimatedStorageMethodLabel(PondMakerEstimatedStorageMethodEnum.UpperBoundary);
            this.m_radioButtonTotalMethod.Text =
                editorModel.GetEstimatedStorageMethodLabel(PondMakerEstimatedStorageMethodEnum.TotalInflowVolume);
            this.m_radioButtonCurvilinearMethod.Text =
                editorModel.GetEstimatedStorageMethodLabel(PondMakerEstimatedStorageMethodEnum.CurvilinearOutflowEstimate);
            this.groupBox1.Text = TextManager.Current["groupStorageEstimateMethod"];
        }

        protected override void InitializeBindings()
        {
            this.m_fdcCurvilinearStretch.FieldDefinition =
                this.PondMakerEstimatedStorageEditorModel.BindingFieldDefinitionNamed(
                    "CurvilinearType_CurvilinearStretch");

            // Checking a button here raises CheckedChanged when its state flips, which writes the
            // same method back to the model and refreshes the bound controls.
            this.RefreshActiveRadioButton();

            this.graphUserControl.GraphableComponent = this.PondMakerEstimatedStorageEditorModel;
        }

        /// <summary>
        /// Checking one button unchecks the others in groupBox1. A method value outside the five
        /// cases leaves every button as it is.
        /// </summary>
        protected void RefreshActiveRadioButton()
        {
            switch (this.PondMakerEstimatedStorageEditorModel.GetCurrentEstimatedStorageMethod())
            {
                case PondMakerEstimatedStorageMethodEnum.LinearOutflow:
                    this.m_radioButtonLinearMethod.Checked = true;
                    break;

                case PondMakerEstimatedStorageMethodEnum.LowerBoundary:
                    this.m_radioButtonLowerMethod.Checked = true;
                    break;

                case PondMakerEstimatedStorageMethodEnum.UpperBoundary:
                    this.m_radioButtonUpperMethod.Checked = true;
                    break;

                case PondMakerEstimatedStorageMethodEnum.TotalInflowVolume:
                    this.m_radioButtonTotalMethod.Checked = true;
                    break;

                case PondMakerEstimatedStorageMethodEnum.CurvilinearOutflowEstimate:
                    this.m_radioButtonCurvilinearMethod.Checked = true;
                    break;
            }
        }

        protected override void RefreshBoundControls()
        {
            base.RefreshBoundControls();

            this.m_fdcCurvilinearStretch.RefreshControls();
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            // A format change only re-reads the bound field, so the displayed stretch value
            // follows the model's new format.
            this.PondMakerEstimatedStorageEditorModel.FormatChanged += this.PondMakerEstimatedStorageEditorModel_FormatChanged;
        }

        protected override void DisposeEvents()
        {
            // Unsubscribes before the base teardown, mirroring the order used in InitializeEvents.
            this.PondMakerEstimatedStorageEditorModel.FormatChanged -= this.PondMakerEstimatedStorageEditorModel_FormatChanged;
            base.DisposeEvents();
        }

        private void RefreshChartShadedArea(Graphics3D g)
        {
            // Removes any chart tools before the polygon is drawn again on every redraw.
            this.graphUserControl.ChartControl.Chart.Chart.Tools.Clear();

            Series blueSeries = null;
            Series redSeries = null;
            if (this.graphUserControl.ChartControl.Chart.Series.Count == 0)
            {
                return;
            }
            // With exactly two series, the first is the blue boundary and the second the red
            // curve. With one series, or with more than two, only series 0 is used, as the red
            // curve with no boundary.
            if (this.graphUserControl.ChartControl.Chart.Series.Count == 2)
            {
                blueSeries = this.graphUserControl.ChartControl.Chart.Series[0];
                redSeries = this.graphUserControl.ChartControl.Chart.Series[1];
            }
            else
            {
                redSeries = this.graphUserControl.ChartControl.Chart.Series[0];
            }

            var shadedAreaPoints = GetShadedAreaPoints(g, redSeries, blueSeries);

            if (null != shadedAreaPoints)
            {
                g.Pen.Style = DashStyle.Solid;
                g.Pen.Color = Color.Blue;
                g.Pen.Transparency = 70;
                g.Brush.Visible = true;
                g.Brush.Color = Color.Blue;
                g.Brush.Transparency = 70;
                // Draws at depth 0 with a 70 percent transparent blue pen and brush, so the curves
                // stay visible beneath the fill.
                g.Polygon(0, shadedAreaPoints.ToArray());
            }
        }

        /// <summary>
        /// Builds a closed outline in screen pixels, or returns null when there is nothing to
        /// shade. With only a red series it traces the red curve. With a blue series it walks the
        /// red curve forward across an X window taken from the blue points, then walks the blue
        /// points back to close the shape. In both cases the last red point is excluded from every
        /// loop.
        /// </summary>
        public static List<Point> GetShadedAreaPoints(Graphics3D g, Series redSeries, Series blueSeries)
        {
            List<Point> shadedPointList = new List<Point>();
            double[] redPointsXAxis = redSeries.XValues.Value;
            double[] redPointsYAxis = redSeries.YValues.Value;
            if (null == blueSeries)
            {
                // Keeps only red points whose screen X lies to the right of the first kept point,
                // then closes the outline by repeating that first point.
                for (int point = 0; point < redPointsXAxis.Length - 1; point++)
                {
                    Point graphPoint = redSeries.ValuePointToScreenPoint(redPointsXAxis[point], redPointsYAxis[point]);
                    if (0 == shadedPointList.Count)
                    {
                        shadedPointList.Add(graphPoint);
                    }
                    else
                    {
                        if (graphPoint.X > shadedPointList[0].X)
                        {
                            shadedPointList.Add(graphPoint);
                        }
                    }
                }
                // The list is empty when the red series has fewer than two points, and there is
                // then nothing to shade.
                if (0 == shadedPointList.Count)
                {
                    return null;
                }
                shadedPointList.Add(shadedPointList[0]);
                return shadedPointList;
            }
            double[] bluePointsXAxis = blueSeries.XValues.Value;
            double[] bluePointsYAxis = blueSeries.YValues.Value;
            // Indexes 0, 1 and 2 of the blue arrays are read below, so a boundary of fewer than
            // three points cannot be shaded.
            if (bluePointsXAxis.Length < 3)
            {
                return null;
            }
            double minimumX_Axis = 0;
            double maximumX_Axis = 0;
            int referencePoint = 0;
            bool decreasingPoints = true;
            // The flag stays true only when no red Y value, up to the second-to-last, is lower
            // than the one before it. In that case the blue series must start with two equal X
            // values, or nothing is drawn.
            for (int point = 1; point < redPointsYAxis.Length - 1; point++)
            {
                if (redPointsYAxis[point] < redPointsYAxis[point - 1])
                {
                    decreasingPoints = false;
                }
            }
            if (decreasingPoints)
            {
                if (bluePointsXAxis[0] != bluePointsXAxis[1])
                {
                    return null;
                }
            }
            // Matches a blue boundary that holds a positive level for two points and then drops to
            // zero. The red curve must then go below that level, rise above it, and come back to
            // or below it. For example, with a level of 5 and red Y values 3, 7, 4, x, the three
            // phases occur at indexes 0, 1 and 2. If any phase is missing, null is returned.
            if (bluePointsYAxis[0] == bluePointsYAxis[1] && bluePointsYAxis[2] == 0 && bluePointsYAxis[1] > 0)
            {
                bool areDecreasingPoints = false;
                int decreasingPointsIndex = -1;
                bool areIncreasingPoints = false;
                int increasingPointsIndex = -1;
                bool areDecreasingPointsFinished = false;
                for (int point = 0; point < redPointsYAxis.Length - 1 && !areDecreasingPointsFinished; point++)
                {
                    if (redPointsYAxis[point] < bluePointsYAxis[0])
                    {
                        areDecreasingPoints = true;
                    }
                    if (areDecreasingPoints && !areIncreasingPoints && redPointsYAxis[point] > bluePointsYAxis[0])
                    {
                        decreasingPointsIndex = point;
                        areIncreasingPoints = true;
                    }
                    if (areIncreasingPoints && !areDecreasingPointsFinished && redPointsYAxis[point] <= bluePointsYAxis[0])
                    {
                        areDecreasingPointsFinished = true;
                        increasingPointsIndex = point;
                    }
                }
                if (!areDecreasingPoints || !areIncreasingPoints || !areDecreasingPointsFinished)
                {
                    return null;
                }
            }
            // A blue series whose X rises at the start sets the window from its first X. An equal
            // or falling start uses the else branch, where the window is 0 to blue X0.
            if (bluePointsXAxis[0] < bluePointsXAxis[1])
            {
                if (bluePointsXAxis.Length != 0)
                {
                    minimumX_Axis = bluePointsXAxis[0];
                }
                // For blue Y 4, 4, 0 at X 0, 10, 10, the window is 0 to 10 and referencePoint is
                // 1. The loop below also stops at index 1, because 4 >= 4 and 4 > 0.
                if (bluePointsYAxis[2] == 0)
                {
                    maximumX_Axis = bluePointsXAxis[1];
                    referencePoint = 1;
                }
                for (int point = 1; point < bluePointsYAxis.Length; point++)
                {
                    // The first blue point that does not rise and is still positive ends the
                    // window there. The loop breaks after this first match.
                    if (bluePointsYAxis[point - 1] >= bluePointsYAxis[point] && bluePointsYAxis[point] > 0)
                    {
                        maximumX_Axis = bluePointsXAxis[point];
                        referencePoint = point;
                        // A plateau is recognised when more than point+9 values exist and the
                        // values at point+1 and point+8 equal this one. The window then shifts to
                        // run from the plateau start to the last blue point before the first zero
                        // Y.
                        if (bluePointsYAxis.Length > point + 9 && bluePointsYAxis[point + 1] == bluePointsYAxis[point] && bluePointsYAxis[point + 8] == bluePointsYAxis[point])
                        {
                            for (int arbirtraryPoint = referencePoint; arbirtraryPoint <= bluePointsYAxis.Length - 1; arbirtraryPoint++)
                            {
                                if (bluePointsYAxis[arbirtraryPoint] == 0)
                                {
                                    minimumX_Axis = maximumX_Axis;
                                    maximumX_Axis = bluePointsXAxis[arbirtraryPoint - 1];
                                    referencePoint = arbirtraryPoint - 1;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                if (bluePointsXAxis.Length != 0)
                {
                    maximumX_Axis = bluePointsXAxis[0];
                }
                referencePoint = 1;
            }
            // Red points inside the window are appended only if their screen X does not move left
            // of the last appended point. This keeps the forward edge ordered left to right.
            for (int point = 0; point < redPointsXAxis.Length - 1; point++)
            {
                if (redPointsXAxis[point] >= minimumX_Axis && redPointsXAxis[point] <= maximumX_Axis)
                {
                    Point graphPoint = redSeries.ValuePointToScreenPoint(redPointsXAxis[point], redPointsYAxis[point]);
                    if (shadedPointList.Count > 0)
                    {
                        if (graphPoint.X >= shadedPointList[shadedPointList.Count - 1].X)
                        {
                            shadedPointList.Add(graphPoint);
                        }
                    }
                    else
                    {
                        shadedPointList.Add(graphPoint);
                    }
                }
            }
            // An equal first pair of X values goes to the else branch above but takes this
            // walk-back branch here.
            if (bluePointsXAxis[0] <= bluePointsXAxis[1])
            {
                // Walks the blue points backward from referencePoint to index 0 to close the
                // outline. Unless referencePoint is 1, points to the right of the last appended
                // point are skipped, and blue points left of the window are left out.
                for (int point = referencePoint; point >= 0; point--)
                {
                    Point graphPoint = blueSeries.ValuePointToScreenPoint(bluePointsXAxis[point], bluePointsYAxis[point]);
                    if (shadedPointList.Count > 0)
                    {
                        if (referencePoint != 1)
                        {
                            if (graphPoint.X > shadedPointList[shadedPointList.Count - 1].X)
                            {
                                continue;
                            }
                        }

                        if (minimumX_Axis <= bluePointsXAxis[point])
                        {
                            shadedPointList.Add(graphPoint);
                        }
                    }
                    else
                    {
                        shadedPointList.Add(graphPoint);
                    }
                }
            }
            else
            {
                // For a blue series whose X falls at the start, the outline drops to Y 0 at blue
                // X0 and is closed with a copy of the first point.
                Point graphPoint = blueSeries.ValuePointToScreenPoint(bluePointsXAxis[0], 0);
                shadedPointList.Add(graphPoint);
                shadedPointList.Add(new Point(shadedPointList[0].X, shadedPointList[0].Y));
            }
            return shadedPointList;
        }

        private void EstimatedStorageMethodChanged(RadioButton button, PondMakerEstimatedStorageMethodEnum method)
        {
            // CheckedChanged fires both for the button being unchecked and for the one being
            // checked. Only the newly checked button updates the model.
            if (button.Checked)
            {
                PondMakerEstimatedStorageEditorModel.SetCurrentEstimatedStorageMethod(method);
                RefreshBoundControls();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the radio buttons and the stretch field inside groupBox1 in the left split
        /// panel, and the graph in the right panel. It also wires the radio CheckedChanged handlers
        /// and the graph's model request.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PondMakerEstimatedStorageUserControl));
            this.m_radioButtonLinearMethod = new RadioButton();
            this.m_radioButtonLowerMethod = new RadioButton();
            this.m_radioButtonUpperMethod = new RadioButton();
            this.m_radioButtonTotalMethod = new RadioButton();
            this.m_radioButtonCurvilinearMethod = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.m_fdcCurvilinearStretch = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.graphUserControl = new ComponentGraphUserControl();
            this.splitContainer1 = new SplitContainer();
            this.groupBox1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            //
            // m_radioButtonLinearMethod
            //
            resources.ApplyResources(this.m_radioButtonLinearMethod, "m_radioButtonLinearMethod");
            this.m_radioButtonLinearMethod.Name = "m_radioButtonLinearMethod";
            this.m_radioButtonLinearMethod.TabStop = true;
            this.m_radioButtonLinearMethod.UseVisualStyleBackColor = true;
            this.m_radioButtonLinearMethod.CheckedChanged += new EventHandler(this.m_radioButtonLinearMethod_CheckedChanged);
            //
            // m_radioButtonLowerMethod
            //
            resources.ApplyResources(this.m_radioButtonLowerMethod, "m_radioButtonLowerMethod");
            this.m_radioButtonLowerMethod.Name = "m_radioButtonLowerMethod";
            this.m_radioButtonLowerMethod.TabStop = true;
            this.m_radioButtonLowerMethod.UseVisualStyleBackColor = true;
            this.m_radioButtonLowerMethod.CheckedChanged += new EventHandler(this.m_radioButtonLowerMethod_CheckedChanged);
            //
            // m_radioButtonUpperMethod
            //
            resources.ApplyResources(this.m_radioButtonUpperMethod, "m_radioButtonUpperMethod");
            this.m_radioButtonUpperMethod.Name = "m_radioButtonUpperMethod";
            this.m_radioButtonUpperMethod.TabStop = true;
            this.m_radioButtonUpperMethod.UseVisualStyleBackColor = true;
            this.m_radioButtonUpperMethod.CheckedChanged += new EventHandler(this.m_radioButtonUpperMethod_CheckedChanged);
            //
            // m_radioButtonTotalMethod
            //
            resources.ApplyResources(this.m_radioButtonTotalMethod, "m_radioButtonTotalMethod");
            this.m_radioButtonTotalMethod.Name = "m_radioButtonTotalMethod";
            this.m_radioButtonTotalMethod.TabStop = true;
            this.m_radioButtonTotalMethod.UseVisualStyleBackColor = true;
            this.m_radioButtonTotalMethod.CheckedChanged += new EventHandler(this.m_radioButtonTotalMethod_CheckedChanged);
            //
            // m_radioButtonCurvilinearMethod
            //
            resources.ApplyResources(this.m_radioButtonCurvilinearMethod, "m_radioButtonCurvilinearMethod");
            this.m_radioButtonCurvilinearMethod.Name = "m_radioButtonCurvilinearMethod";
            this.m_radioButtonCurvilinearMethod.TabStop = true;
            this.m_radioButtonCurvilinearMethod.UseVisualStyleBackColor = true;
            this.m_radioButtonCurvilinearMethod.CheckedChanged += new EventHandler(this.m_radioButtonCurvilinearMethod_CheckedChanged);
            //
            // groupBox1
            //
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.m_radioButtonUpperMethod);
            this.groupBox1.Controls.Add(this.m_radioButtonCurvilinearMethod);
            this.groupBox1.Controls.Add(this.m_radioButtonLinearMethod);
            this.groupBox1.Controls.Add(this.m_radioButtonTotalMethod);
            this.groupBox1.Controls.Add(this.m_radioButtonLowerMethod);
            this.groupBox1.Controls.Add(this.m_fdcCurvilinearStretch);
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            //
            // m_fdcCurvilinearStretch
            //
            resources.ApplyResources(this.m_fdcCurvilinearStretch, "m_fdcCurvilinearStretch");
            this.m_fdcCurvilinearStretch.ControlWidthPercent = 65;
            this.m_fdcCurvilinearStretch.FieldDefinition = null;
            this.m_fdcCurvilinearStretch.FieldDefinitionName = null;
            this.m_fdcCurvilinearStretch.InputBackColor = Color.Empty;
            this.m_fdcCurvilinearStretch.LabelWidthPercent = 35;
            this.m_fdcCurvilinearStretch.ManualSizing = true;
            this.m_fdcCurvilinearStretch.Name = "m_fdcCurvilinearStretch";
            this.m_fdcCurvilinearStretch.ReadOnlyDelegate = null;
            this.m_fdcCurvilinearStretch.StandardCheckBox = false;
            this.m_fdcCurvilinearStretch.UnitWidth = 30;
            //
            // graphUserControl
            //
            this.graphUserControl.AutomaticBottomAxis = true;
            resources.ApplyResources(this.graphUserControl, "graphUserControl");
            this.graphUserControl.GraphableComponent = null;
            this.graphUserControl.LegendAlignment = LegendAlignments.Right;
            this.graphUserControl.Name = "graphUserControl";
            this.graphUserControl.OverrideUserSettings = true;
            this.graphUserControl.ShowGraphList = true;
            this.graphUserControl.ShowLegends = false;
            this.graphUserControl.GraphModelRequested += new GraphModelRequestedDelegate(this.graphUserControl_GraphModelRequested);
            //
            // splitContainer1
            //
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.graphUserControl);
            //
            // PondMakerEstimatedStorageUserControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "PondMakerEstimatedStorageUserControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// A direct cast, so a user control model of any other type throws InvalidCastException
        /// when a member here is used.
        /// </summary>
        private PondMakerEstimatedStorageUserControlModel PondMakerEstimatedStorageUserControlModel => (PondMakerEstimatedStorageUserControlModel)this.UserControlModel;

        private PondMakerEstimatedStorageEditorModel PondMakerEstimatedStorageEditorModel => this.PondMakerEstimatedStorageUserControlModel.PondMakerEstimatedStorageEditorModel;

        #endregion Properties

        #region Event Handling Methods

        private void m_radioButtonLinearMethod_CheckedChanged(object sender, EventArgs e)
        {
            this.EstimatedStorageMethodChanged((RadioButton)sender, PondMakerEstimatedStorageMethodEnum.LinearOutflow);
        }

        private void m_radioButtonLowerMethod_CheckedChanged(object sender, EventArgs e)
        {
            this.EstimatedStorageMethodChanged((RadioButton)sender, PondMakerEstimatedStorageMethodEnum.LowerBoundary);
        }

        private void m_radioButtonUpperMethod_CheckedChanged(object sender, EventArgs e)
        {
            this.EstimatedStorageMethodChanged((RadioButton)sender, PondMakerEstimatedStorageMethodEnum.UpperBoundary);
        }

        private void m_radioButtonTotalMethod_CheckedChanged(object sender, EventArgs e)
        {
            this.EstimatedStorageMethodChanged((RadioButton)sender, PondMakerEstimatedStorageMethodEnum.TotalInflowVolume);
        }

        private void m_radioButtonCurvilinearMethod_CheckedChanged(object sender, EventArgs e)
        {
            this.EstimatedStorageMethodChanged((RadioButton)sender, PondMakerEstimatedStorageMethodEnum.CurvilinearOutflowEstimate);
        }

        private void PondMakerEstimatedStorageEditorModel_FormatChanged(object sender, FormatChangeEventArgs args)
        {
            this.RefreshBoundControls();
        }

        private void graphUserControl_GraphModelRequested(object sender, GraphModelRequestedEventArgs e)
        {
            // The graph control asks for each graph by index, and the editor model supplies the
            // matching graph model.
            e.GraphModel = this.PondMakerEstimatedStorageEditorModel.GraphModelFor(e.GraphIndex);
        }

        #endregion Event Handling Methods

    }
}
