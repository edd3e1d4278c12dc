/*
 * Shows a dialog of seven statistics field controls for a statistics element editor model reached
 * through the form model. InitializeBindings gives each control the binding field definition of
 * the same name and hides the standard deviation control when the form model says so.
 * InitializeEvents subscribes to the element model's FormatChanged event, whose handler re-reads
 * every control through RefreshBoundControls, and DisposeEvents removes that subscription.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Statistics Editor dialog form.
	/// </summary>
	public partial class StatisticsEditorForm : SyrofenForm
    {
        #region Private Properties

        /// <summary>
        /// Casting the base FormModel fails with an InvalidCastException if the form was built with
        /// a model of another type.
        /// </summary>
        private StatisticsEditorFormModel StatisticsEditorFormModel
        {
            get { return (StatisticsEditorFormModel)FormModel; }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Any format change refreshes all seven controls, not just the one whose format changed.
        /// </summary>
        private void StatisticsElementEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls(this, EventArgs.Empty);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region SyrofenForm Overrides

        protected override void InitializeBindings()
        {
            // Each name string must match a field name known to the element editor model.
            fieldDefinitionControlAreaUnderCurve.FieldDefinition = StatisticsEditorFormModel.StatisticsElementEditorModel.BindingFieldDefinitionNamed("AreaUnderCurve");
            fieldDefinitionControlCount.FieldDefinition = StatisticsEditorFormModel.StatisticsElementEditorModel.BindingFieldDefinitionNamed("Count");
            fieldDefinitionControlMaximum.FieldDefinition = StatisticsEditorFormModel.StatisticsElementEditorModel.BindingFieldDefinitionNamed("Maximum");
            fieldDefinitionControlMean.FieldDefinition = StatisticsEditorFormModel.StatisticsElementEditorModel.BindingFieldDefinitionNamed("Mean");
            fieldDefinitionControlMinimum.FieldDefinition = StatisticsEditorFormModel.StatisticsElementEditorModel.BindingFieldDefinitionNamed("Minimum");
            fieldDefinitionControlStandardDeviation.FieldDefinition = StatisticsEditorFormModel.StatisticsElementEditorModel.BindingFieldDefinitionNamed("StandardDeviation");
            fieldDefinitionControlSum.FieldDefinition = StatisticsEditorFormModel.StatisticsElementEditorModel.BindingFieldDefinitionNamed("Sum");
            // Only the visibility changes here, so the hidden control keeps its binding and is
            // still refreshed.
            fieldDefinitionControlStandardDeviation.Visible = this.StatisticsEditorFormModel.ShowStandardDeviation;

            InitializeHelpEx(buttonHelp, "9058");
        }

        protected override void InitializeEvents()
        {
            StatisticsEditorFormModel.StatisticsElementEditorModel.FormatChanged += new FormatChangeHandler(StatisticsElementEditorModel_FormatChanged);
        }

        protected override void DisposeEvents()
        {
            // A new delegate instance still removes the earlier one, because delegates compare
            // equal by target and method.
            StatisticsEditorFormModel.StatisticsElementEditorModel.FormatChanged -= new FormatChangeHandler(StatisticsElementEditorModel_FormatChanged);
        }

        protected override void RefreshBoundControls(Object aoSender, EventArgs aea)
        {
            fieldDefinitionControlAreaUnderCurve.RefreshControls();
            fieldDefinitionControlCount.RefreshControls();
            fieldDefinitionControlMaximum.RefreshControls();
            fieldDefinitionControlMean.RefreshControls();
            fieldDefinitionControlMinimum.RefreshControls();
            fieldDefinitionControlStandardDeviation.RefreshControls();
            fieldDefinitionControlSum.RefreshControls();
        }

        protected override void InitializeText()
        {
            // The title is looked up by the form's Name, which the designer sets to
            // "StatisticsEditorForm".
            Text = TextManager.Current[Name];
        }

        #endregion
    }
}
