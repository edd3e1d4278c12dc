/*
 * The constructor calls Begin on the form model and starts the dialog result at Cancel, so any
 * close that did not go through a completed OK ends in the form model's Cancel in
 * SyrofenForm_Closed. RunsDerivation switches between two uses. When true, OK maps the checked
 * radio button to a run scope and runs the update, whose out flag can keep the dialog open. When
 * false, as GutterCrossSectionSettingsForm sets it, the radio buttons are hidden and OK just
 * closes with OK.
 */
using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Components.DTM;

namespace Syrofen.StormSewerProduct.Forms.Components.DTM
{
    /// <summary>
    /// Derives the gutters' cross sections from the terrain model: the derivation settings in a
    /// property grid (with the selection set to run on) and the gutters to run on (all, the current
    /// selection or that selection set).
    /// Edits go straight into the settings and are rolled back through Cancel unless OK runs.
    /// </summary>
    public class DTMDeriveGutterCrossSectionsBatchRunForm : SyrofenForm
    {
        private PropertyGridControl propertyGridControlSettings;
        private RadioButton radioButtonAll;
        private RadioButton radioButtonCurrentSelection;
        private RadioButton radioButtonSelectionSet;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;

        public DTMDeriveGutterCrossSectionsBatchRunForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            // Starts at Cancel so the Closed handler rolls back unless buttonOK_Click sets OK.
            base.DialogResult = DialogResult.Cancel;
            // Begin pairs with the Cancel in SyrofenForm_Closed; an OK close skips that Cancel and
            // leaves the edits in place.
            formModel.Begin();
            InitializeComponent();
        }

        protected DTMDeriveGutterCrossSectionBatchRunFormModel BatchRunFormModel
        {
            get { return (DTMDeriveGutterCrossSectionBatchRunFormModel)FormModel; }
        }

        /// <summary>
        /// Whether the gutters to run on are chosen and OK runs the derivation; the settings form
        /// only edits the settings.
        /// </summary>
        protected virtual bool RunsDerivation
        {
            get { return true; }
        }

        private void InitializeComponent()
        {
            propertyGridControlSettings = new PropertyGridControl();
            radioButtonAll = new RadioButton();
            radioButtonCurrentSelection = new RadioButton();
            radioButtonSelectionSet = new RadioButton();
            buttonOK = new Button();
            buttonCancel = new Button();
            buttonHelp = new Button();
            SuspendLayout();

            propertyGridControlSettings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            propertyGridControlSettings.Location = new System.Drawing.Point(8, 8);
            propertyGridControlSettings.Name = "propertyGridControlSettings";
            propertyGridControlSettings.Size = new System.Drawing.Size(376, 200);

            radioButtonAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            radioButtonAll.Location = new System.Drawing.Point(8, 216);
            radioButtonAll.Name = "radioButtonAll";
            radioButtonAll.Size = new System.Drawing.Size(200, 20);
            radioButtonAll.Checked = true;

            radioButtonCurrentSelection.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            radioButtonCurrentSelection.Location = new System.Drawing.Point(8, 238);
            radioButtonCurrentSelection.Name = "radioButtonCurrentSelection";
            radioButtonCurrentSelection.Size = new System.Drawing.Size(200, 20);

            radioButtonSelectionSet.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            radioButtonSelectionSet.Location = new System.Drawing.Point(8, 260);
            radioButtonSelectionSet.Name = "radioButtonSelectionSet";
            radioButtonSelectionSet.Size = new System.Drawing.Size(140, 20);

            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new System.Drawing.Point(136, 292);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(80, 23);
            buttonOK.Click += buttonOK_Click;

            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(220, 292);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(80, 23);

            buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonHelp.Location = new System.Drawing.Point(304, 292);
            buttonHelp.Name = "buttonHelp";
            buttonHelp.Size = new System.Drawing.Size(80, 23);

            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(392, 323);
            Controls.Add(propertyGridControlSettings);
            Controls.Add(radioButtonAll);
            Controls.Add(radioButtonCurrentSelection);
            Controls.Add(radioButtonSelectionSet);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Controls.Add(buttonHelp);
            Name = "DTMDeriveGutterCrossSectionsBatchRunForm";
            ResumeLayout(false);
        }

        protected override void InitializeBindings()
        {
            propertyGridControlSettings.ElementEditorModel = BatchRunFormModel.DTMDeriveGutterCrossSectionBatchRunEditorModel;

            radioButtonAll.Visible = radioButtonCurrentSelection.Visible = radioButtonSelectionSet.Visible = RunsDerivation;
            // Scopes the model reports as unavailable are disabled; radioButtonAll is checked in
            // InitializeComponent, so with no selection or selection set the run covers all
            // gutters.
            radioButtonCurrentSelection.Enabled = BatchRunFormModel.HasElementSelected();
            radioButtonSelectionSet.Enabled = BatchRunFormModel.HasSelectionSet();
            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

        protected override void InitializeText()
        {
            Text = FormModel.Label;
            radioButtonAll.Text = TextManager.Current[radioButtonAll.Name];
            radioButtonCurrentSelection.Text = TextManager.Current[radioButtonCurrentSelection.Name];
            radioButtonSelectionSet.Text = TextManager.Current[radioButtonSelectionSet.Name];
            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Stays true when RunsDerivation is false, so the settings-only form closes at once.
            bool closeDialog = true;
            if (RunsDerivation)
            {
                // The selection set is the one picked in the settings grid.
                int selectionSetId = BatchRunFormModel.DTMDeriveGutterCrossSectionBatchRunEditorModel.SelectionSetId;
                // The selection set wins when checked, then the current selection, and otherwise
                // All; the selection set id is passed whatever scope is chosen.
                if (radioButtonSelectionSet.Checked)
                {
                    BatchRunFormModel.GutterCrossSectionRunScope = GutterCrossSectionRunScopeTypeEnum.SelectionSet;
                }
                else
                {
                    BatchRunFormModel.GutterCrossSectionRunScope = radioButtonCurrentSelection.Checked
                        ? GutterCrossSectionRunScopeTypeEnum.CurrentSelection : GutterCrossSectionRunScopeTypeEnum.All;
                }
                // The model sets closeDialog; when it comes back false the dialog stays open with
                // its result still Cancel.
                BatchRunFormModel.RunUpdateGutterCrossSections(selectionSetId, out closeDialog);
            }
            if (closeDialog)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // A close without OK, whether from the Cancel button, Escape or the window's close
            // box, rolls the settings back through Cancel.
            if (DialogResult != DialogResult.OK)
            {
                BatchRunFormModel.Cancel();
            }
            base.SyrofenForm_Closed(sender, e);
        }
    }
}
