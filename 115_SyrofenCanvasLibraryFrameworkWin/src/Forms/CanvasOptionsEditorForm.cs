/*
 * A dialog that edits canvas options on three tabs: axis settings, drawing line widths and text
 * height, and a layers grid. Each tab is bound to a sub-model of the form's
 * CanvasOptionsEditorFormModel. InitializeBindings attaches each field control to a binding field
 * definition looked up by name. For scale and increment, both a metric and a US-customary control
 * exist, and the pair matching the coordinate formatter's unit system is brought to the front. A
 * DirtyChanged event from the axis, drawing or layers model enables Apply, and Apply disables it
 * again. OK and Cancel each call Ok or Cancel, then End, then close the form.
 */
using System;
using System.Windows.Forms;

using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    public partial class CanvasOptionsEditorForm : SyrofenForm
    {
        /// <summary>
        /// The designer controls are created before FormModel.Begin runs, so anything Begin
        /// triggers finds the fields already non-null.
        /// </summary>
        public CanvasOptionsEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
            FormModel.Begin();
        }

        /// <summary>
        /// Uses an as-cast, so this is null when FormModel is some other model type. Every member
        /// below dereferences it without a check, so the form must be given a
        /// CanvasOptionsEditorFormModel.
        /// </summary>
        CanvasOptionsEditorFormModel CanvasOptionsEditorFormModel
        {
            get
            {
                return FormModel as CanvasOptionsEditorFormModel;
            }
        }
        /// <summary>
        /// Starts null and is filled lazily by whichever of DisplayScaleField or
        /// DisplayIncrementField runs first. Its DisplayUnitChanged handler is subscribed only at
        /// that moment, so it is attached once.
        /// </summary>
        NumericFormatter m_formatterCoordinate;

        NumericFormatter CoordinateFormatter
        {
            get
            {
                return m_formatterCoordinate;
            }
            set
            {
                m_formatterCoordinate = value;
            }
        }

        /// <summary>
        /// When the coordinate display unit switches, for example from SI to US customary, both the
        /// scale pair and the increment pair are reselected for the new system.
        /// </summary>
        void CoordinateFormatter_DisplayUnitChanged(object sender, EventArgs e)
        {
            DisplayScaleField();
            DisplayIncrementField();
        }

        /// <summary>
        /// Order matters here. Each scale pair is bound before DisplayScaleField, and the
        /// horizontal increments are bound before DisplayIncrementField. The horizontal and
        /// vertical automatic-scaling definitions are cast to FieldDefinition to subscribe
        /// ValueSet, and that cast throws if the binding returns a different type. The vertical
        /// direction definition is shown in fieldDefinitionControlAxisLabeling.
        /// </summary>
        protected override void InitializeBindings()
        {
            InitializeHelpEx(buttonHelp, FormModel.HelpId);

            this.fieldDefinitionControlHorizMetricScale.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_MetricScale");
            fieldDefinitionControlHorizUSScale.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_USScale");
            DisplayScaleField();

            fieldDefinitionControlHorizDirection.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_DirectionType");
            fieldDefinitionControlHorizAutomaticScaling.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_AutomaticScaling");
            ((FieldDefinition)fieldDefinitionControlHorizAutomaticScaling.FieldDefinition).ValueSet += CanvasOptionsEditorForm_ValueSet;
            fieldDefinitionControlHorizMinimum.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_Minimum");
            fieldDefinitionControlHorizMaximum.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_Maximum");
            fieldDefinitionControlHorizMetricIncrement.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_MetricIncrement");
            fieldDefinitionControlHorizUSIncrement.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Horiz_USIncrement");
            DisplayIncrementField();

            fieldDefinitionControlVertMetricScale.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_MetricScale");
            fieldDefinitionControlVertUSScale.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_USScale");
            fieldDefinitionControlAxisLabeling.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_DirectionType");
            fieldDefinitionControlVertAutomaticScaling.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_AutomaticScaling");
            ((FieldDefinition)fieldDefinitionControlVertAutomaticScaling.FieldDefinition).ValueSet += CanvasOptionsEditorForm_ValueSet;
            fieldDefinitionControlVertMinimum.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_Minimum");
            fieldDefinitionControlVertMaximum.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_Maximum");
            fieldDefinitionControlVertMetricIncrement.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_MetricIncrement");
            fieldDefinitionControlVertUSIncrement.FieldDefinition =
                CanvasOptionsEditorFormModel.AxisOptionsEditorModel.BindingFieldDefinitionNamed("Vert_USIncrement");

            // The text height control binds the TextHeightMultiplier definition from the drawing
            // model.
            fieldDefinitionControlTextHeight.FieldDefinition =
                CanvasOptionsEditorFormModel.DrawingOptionsEditorModel.BindingFieldDefinitionNamed("TextHeightMultiplier");

            fieldDefinitionControlGroundElevationLineWidth.FieldDefinition =
                CanvasOptionsEditorFormModel.DrawingOptionsEditorModel.BindingFieldDefinitionNamed("GroundElevationLineWidth");
            // Each line-width control gets the same label and position tweak right after its
            // definition is assigned.
            AdjustControl(fieldDefinitionControlGroundElevationLineWidth);
            fieldDefinitionControlStructureLineWidth.FieldDefinition =
                CanvasOptionsEditorFormModel.DrawingOptionsEditorModel.BindingFieldDefinitionNamed("StructureLineWidth");
            AdjustControl(fieldDefinitionControlStructureLineWidth);
            fieldDefinitionControlHydraulicGradeLineWidth.FieldDefinition =
                CanvasOptionsEditorFormModel.DrawingOptionsEditorModel.BindingFieldDefinitionNamed("HydraulicGradeLineWidth");
            AdjustControl(fieldDefinitionControlHydraulicGradeLineWidth);
            fieldDefinitionControlEnergyGradeLineWidth.FieldDefinition =
                CanvasOptionsEditorFormModel.DrawingOptionsEditorModel.BindingFieldDefinitionNamed("EnergyGradeLineWidth");
            AdjustControl(fieldDefinitionControlEnergyGradeLineWidth);

            // The grid needs FullRefresh after its table model is replaced, so that it rebuilds
            // from the layers model.
            flexGridControlLayers.TableModel =
                CanvasOptionsEditorFormModel.LayersTableModel;
            flexGridControlLayers.FullRefresh();

            // Fills the controls on whichever tab is selected once all bindings exist.
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Makes both labels auto-size, moves the input 24 pixels right, and puts the unit label 6
        /// pixels past the input's right edge. For example, an input at Left 100 with Width 60
        /// moves to 124, and the unit label goes to 124 + 60 + 6 = 190.
        /// </summary>
        private void AdjustControl(Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl control)
        {
            control.FieldLabel.AutoSize = true;
            control.UnitLabel.AutoSize = true;

            // The shift adds to the current position, so calling this twice on one control moves
            // it 48 pixels.
            control.ActiveInputControl.Left += 24;
            control.UnitLabel.Left = control.ActiveInputControl.Left + control.ActiveInputControl.Width + 6;
        }

        /// <summary>
        /// Each subscription here has a matching removal in DisposeEvents. Keep the two lists in
        /// step, or a handler stays attached to the models after the form goes away.
        /// </summary>
        protected override void InitializeEvents()
        {
            CanvasOptionsEditorFormModel.AxisOptionsEditorModel.FormatChanged += AxisOptionsEditorModel_FormatChanged;
            CanvasOptionsEditorFormModel.AxisOptionsEditorModel.DirtyChanged += Options_DirtyChanged;
            CanvasOptionsEditorFormModel.DrawingOptionsEditorModel.DirtyChanged += Options_DirtyChanged;
            CanvasOptionsEditorFormModel.LayersTableModel.DirtyChanged += Options_DirtyChanged;
        }

        protected override void DisposeEvents()
        {
            CanvasOptionsEditorFormModel.AxisOptionsEditorModel.FormatChanged -= AxisOptionsEditorModel_FormatChanged;
            CanvasOptionsEditorFormModel.AxisOptionsEditorModel.DirtyChanged -= Options_DirtyChanged;
            CanvasOptionsEditorFormModel.DrawingOptionsEditorModel.DirtyChanged -= Options_DirtyChanged;
            CanvasOptionsEditorFormModel.LayersTableModel.DirtyChanged -= Options_DirtyChanged;
        }

        /// <summary>
        /// The formatter is looked up by the lowercased name of
        /// StandardNumericFormatters.Coordinate. If the unit system is neither UsCustomary nor Si,
        /// the stacking order stays as it was.
        /// </summary>
        private void DisplayScaleField()
        {
            if (CoordinateFormatter == null)
            {
                CoordinateFormatter = CanvasOptionsEditorFormModel.NumericPresentationManager[StandardNumericFormatters.Coordinate.ToString().ToLowerInvariant()];
                CoordinateFormatter.DisplayUnitChanged += new EventHandler(CoordinateFormatter_DisplayUnitChanged);
            }

            if (CoordinateFormatter.DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
            {
                this.fieldDefinitionControlHorizUSScale.BringToFront();
                this.fieldDefinitionControlVertUSScale.BringToFront();
            }
            else if (CoordinateFormatter.DisplayUnit.UnitSystem == UnitSystem.Si)
            {
                this.fieldDefinitionControlHorizMetricScale.BringToFront();
                this.fieldDefinitionControlVertMetricScale.BringToFront();
            }
        }

        /// <summary>
        /// Same lazy formatter setup and unit-system test as DisplayScaleField, applied to the
        /// increment controls on both axes.
        /// </summary>
        private void DisplayIncrementField()
        {
            if (CoordinateFormatter == null)
            {
                CoordinateFormatter = CanvasOptionsEditorFormModel.NumericPresentationManager[StandardNumericFormatters.Coordinate.ToString().ToLowerInvariant()];
                CoordinateFormatter.DisplayUnitChanged += new EventHandler(CoordinateFormatter_DisplayUnitChanged);
            }

            if (CoordinateFormatter.DisplayUnit.UnitSystem == UnitSystem.UsCustomary)
            {
                this.fieldDefinitionControlHorizUSIncrement.BringToFront();
                this.fieldDefinitionControlVertUSIncrement.BringToFront();
            }
            else if (CoordinateFormatter.DisplayUnit.UnitSystem == UnitSystem.Si)
            {
                this.fieldDefinitionControlHorizMetricIncrement.BringToFront();
                this.fieldDefinitionControlVertMetricIncrement.BringToFront();
            }
        }

        /// <summary>
        /// Refreshes only the tab that is selected: index 0 is axis, 1 is drawing, and 2 is layers.
        /// Nothing is done for layers because the grid is refreshed through FullRefresh in
        /// InitializeBindings. Controls on other tabs keep their old display until a refresh runs
        /// while their tab is selected.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            switch (tabControlOptions.SelectedIndex)
            {
                case 0:
                    fieldDefinitionControlHorizMetricScale.RefreshControls();
                    fieldDefinitionControlHorizUSScale.RefreshControls();
                    fieldDefinitionControlHorizDirection.RefreshControls();
                    fieldDefinitionControlHorizAutomaticScaling.RefreshControls();
                    fieldDefinitionControlHorizMinimum.RefreshControls();
                    fieldDefinitionControlHorizMaximum.RefreshControls();
                    fieldDefinitionControlHorizMetricIncrement.RefreshControls();
                    fieldDefinitionControlHorizUSIncrement.RefreshControls();

                    fieldDefinitionControlVertMetricScale.RefreshControls();
                    fieldDefinitionControlVertUSScale.RefreshControls();
                    fieldDefinitionControlAxisLabeling.RefreshControls();
                    fieldDefinitionControlVertAutomaticScaling.RefreshControls();
                    fieldDefinitionControlVertMinimum.RefreshControls();
                    fieldDefinitionControlVertMaximum.RefreshControls();
                    fieldDefinitionControlVertMetricIncrement.RefreshControls();
                    fieldDefinitionControlVertUSIncrement.RefreshControls();
                    break;
                case 1:
                    fieldDefinitionControlTextHeight.RefreshControls();
                    fieldDefinitionControlGroundElevationLineWidth.RefreshControls();
                    fieldDefinitionControlStructureLineWidth.RefreshControls();
                    fieldDefinitionControlHydraulicGradeLineWidth.RefreshControls();
                    fieldDefinitionControlEnergyGradeLineWidth.RefreshControls();
                    break;
                case 2:
                    break;
            }
        }

        /// <summary>
        /// A format change in the axis model, such as new units or precision, is shown by redrawing
        /// the current tab's controls.
        /// </summary>
        private void AxisOptionsEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// The caption is looked up in TextManager, keyed by the form's Name.
        /// </summary>
        protected override void InitializeText()
        {
            this.Text = Syrofen.Support.Support.TextManager.Current[this.Name];
        }

        /// <summary>
        /// DialogResult is set before the model commits and ends, and the form is closed last.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.FormModel.Ok();
            this.FormModel.End();
            Close();
        }

        /// <summary>
        /// Apply commits through the form model without ending it, so the dialog stays open. The
        /// button stays disabled until the next DirtyChanged event.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            CanvasOptionsEditorFormModel.Apply();
            this.buttonApply.Enabled = false;
        }

        /// <summary>
        /// This is the handler the designer wires to buttonCancel. It mirrors OK but calls Cancel
        /// on the model.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.FormModel.Cancel();
            this.FormModel.End();
            Close();
        }

        /// <summary>
        /// Fires when either automatic-scaling checkbox value is set. The axis options are
        /// recomputed with UpdateAxisOptions(false), then redrawn so that dependent fields such as
        /// minimum and maximum show the new values.
        /// </summary>
        void CanvasOptionsEditorForm_ValueSet(object sender, EventArgs e)
        {
            CanvasOptionsEditorFormModel.CanvasOptions.UpdateAxisOptions(false);
            RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// The button is enabled on every change notification, whether the model became dirty or
        /// clean.
        /// </summary>
        void Options_DirtyChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
    }
}
