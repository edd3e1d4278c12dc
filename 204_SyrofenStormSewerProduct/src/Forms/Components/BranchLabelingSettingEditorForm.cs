/*
 * Dialog for editing the numbering settings used in branch labeling. Seven field controls are
 * bound by name to field definitions on the form model's editor model. Every ItemsChanged event
 * from that model refreshes all seven, so the preview follows each edit. The model-taking
 * constructor calls Begin on the form model before the controls are built. OK closes only when the
 * setting validates, and any close whose result is still Cancel calls Cancel on the form model.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Components;

namespace Syrofen.StormSewerProduct.Forms.Components
{
    /// <summary>
    /// This form is used to edit branch labeling setting to set the numbering schema for
    /// branch labeling.
    /// </summary>
    public partial class BranchLabelingSettingEditorForm : SyrofenForm
    {
        #region Constructors

        public BranchLabelingSettingEditorForm()
        {
            // Preset to Cancel, the result SyrofenForm_Closed checks before cancelling the form
            // model.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            // Required for Windows Form Designer support
            InitializeComponent();
        }

        public BranchLabelingSettingEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            // Begin runs before the controls exist; it pairs with the Cancel call in
            // SyrofenForm_Closed when the dialog ends with Cancel.
            formModel.Begin();
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        #endregion
        
        #region Overridden Methods

        /// <summary>
        /// Each control gets its field definition by a name looked up on the editor model, so these
        /// strings must match the names that model exposes.
        /// </summary>
        protected override void InitializeBindings()
        {
            fieldDefinitionControlStartNumber.FieldDefinition = BranchLabelingSettingFormModel
                .BranchLabelingSettingEditorModel.BindingFieldDefinitionNamed("BranchStartNumber");

            fieldDefinitionControlBranchNumberIncrement.FieldDefinition = BranchLabelingSettingFormModel
                .BranchLabelingSettingEditorModel.BindingFieldDefinitionNamed("BranchNumberIncrement");
            fieldDefinitionControlPipeStartNumber.FieldDefinition = BranchLabelingSettingFormModel
                .BranchLabelingSettingEditorModel.BindingFieldDefinitionNamed("PipeStartNumber");
            fieldDefinitionControlPipeNumberIncrement.FieldDefinition = BranchLabelingSettingFormModel
                .BranchLabelingSettingEditorModel.BindingFieldDefinitionNamed("PipeNumberIncrement");
            fieldDefinitionControlSeparatorString.FieldDefinition = BranchLabelingSettingFormModel
                .BranchLabelingSettingEditorModel.BindingFieldDefinitionNamed("SeparatorString");
            fieldDefinitionControlNumOfDecimalPlaces.FieldDefinition = BranchLabelingSettingFormModel
                .BranchLabelingSettingEditorModel.BindingFieldDefinitionNamed("NumberOfDecimalPlaces");
            fieldDefinitionControlPreview.FieldDefinition = BranchLabelingSettingFormModel
                .BranchLabelingSettingEditorModel.BindingFieldDefinitionNamed("Preview");
            fieldDefinitionControlPreview.HighReadOnlyColor = true;
            // The preview's input is painted with the read-only colours from the global user
            // options, built from their separate alpha, red, green and blue parts.
            fieldDefinitionControlPreview.ActiveInputControl.BackColor = System.Drawing.Color.FromArgb(
                FormModel.LazyGlobalUserOptions.ReadOnlyBack.Alpha,
                FormModel.LazyGlobalUserOptions.ReadOnlyBack.Red,
                FormModel.LazyGlobalUserOptions.ReadOnlyBack.Green,
                FormModel.LazyGlobalUserOptions.ReadOnlyBack.Blue);
            fieldDefinitionControlPreview.ActiveInputControl.ForeColor = System.Drawing.Color.FromArgb(
                FormModel.LazyGlobalUserOptions.ReadOnlyFore.Alpha,
                FormModel.LazyGlobalUserOptions.ReadOnlyFore.Red,
                FormModel.LazyGlobalUserOptions.ReadOnlyFore.Green,
                FormModel.LazyGlobalUserOptions.ReadOnlyFore.Blue);
            // Links the Help button to the help topic with this id.
            InitializeHelpEx(buttonHelp, "81560");
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();

            this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["branchlabeling"];
            // InitializeText also sets Text, from the form model's label, so the title shown is
            // whichever of the two runs last.
            this.Text = TextManager.Current["BranchLabelingSettings"];
        }

        protected override void InitializeText()
        {
            this.Text = this.FormModel.Label;
            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
            // Group labels are looked up by control name, so each text key equals the control's
            // Name.
            groupHeaderUserControlBranchNumbering.GroupLabel = TextManager.Current[groupHeaderUserControlBranchNumbering.Name];
            groupHeaderUserControlPipeNumbering.GroupLabel = TextManager.Current[groupHeaderUserControlPipeNumbering.Name];
        }

        protected override void InitializeEvents()
        {
            this.BranchLabelingSettingFormModel.BranchLabelingSettingEditorModel.ItemsChanged +=
                new ItemsChangedEventHandler(BranchLabelingSettingEditorModel_ItemsChanged);
        }

        protected override void DisposeEvents()
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // handler added in InitializeEvents.
            this.BranchLabelingSettingFormModel.BranchLabelingSettingEditorModel.ItemsChanged -=
                new ItemsChangedEventHandler(BranchLabelingSettingEditorModel_ItemsChanged);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Only a Cancel result cancels the form model; an OK result leaves its changes in
            // place.
            if (this.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                BranchLabelingSettingFormModel.Cancel();
            }
        }

        #endregion

        #region Private Methods

        private BranchLabelingSettingFormModel BranchLabelingSettingFormModel
        {
            get
            {
                // Throws InvalidCastException if the form was built with a form model of another
                // type.
                return (BranchLabelingSettingFormModel)FormModel;
            }
        }

        #endregion

        #region Event Handlers

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string message;
            // If validation fails, the message is shown as a warning titled with the application
            // label, and the dialog stays open with its result unchanged.
            if (!BranchLabelingSettingFormModel.BranchLabelingSettingEditorModel.BranchLabelingSetting.ValidateBranchLabelingSettingData(out message))
            {
                MessageBoxLibrary.ShowWarning(this, message, BranchLabelingSettingFormModel.ApplicationDescription.Label);
                return;
            }
            // The result must be OK before Close, or SyrofenForm_Closed would still see Cancel and
            // cancel the form model.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void BranchLabelingSettingEditorModel_ItemsChanged(
            object aobject, ItemsChangedEventArgs e)
        {
            // Any change in the editor model refreshes every bound control, which keeps the
            // preview in step with the other fields.
            this.RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Refreshes each of the seven bound controls; a control added to the form must be added
        /// here as well, or it will not follow model changes.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlStartNumber.RefreshControls();
            fieldDefinitionControlBranchNumberIncrement.RefreshControls();
            fieldDefinitionControlPipeStartNumber.RefreshControls();
            fieldDefinitionControlPipeNumberIncrement.RefreshControls();
            fieldDefinitionControlNumOfDecimalPlaces.RefreshControls();
            fieldDefinitionControlSeparatorString.RefreshControls();
            fieldDefinitionControlPreview.RefreshControls();
        }

        #endregion
    }
}
