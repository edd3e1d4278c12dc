/*
 * Lets the user pick a scope of features and some options, then runs batch morphing from the OK
 * button. InitializeBindings fills the selection-set list and binds two field-definition controls
 * to fields of the model's editor model, so those options live in that editor model. The scope, by
 * contrast, is read from the radio buttons only when OK is clicked. The model turns it into an ID
 * collection, which is handed to PerformBatchMorphing together with a progress form. Both buttons
 * set DialogResult and close the form themselves.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Drawing.Control.Application.Support.Tools;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Tools;

namespace Syrofen.Water.Forms.Forms.Tools
{
    public class BatchMorphToolForm : SyrofenForm
    {
        private GroupBox groupBoxSelection;
        private RadioButton radioButtonSelectionSet;
        private RadioButton radioButtonSelection;
        private RadioButton radioButtonAll;
        private ComboBox comboBoxSelectionSets;
        private GroupBox groupBoxOptions;
        /// <summary>
        /// These controls edit fields of the editor model once InitializeBindings assigns their
        /// FieldDefinition; the designer leaves it null.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcElementType;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcIncludeInactiveElements;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;
        private Label label1;

        public BatchMorphToolForm(BatchMorphToolFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        #region Initialization

        protected override void InitializeBindings()
        {
            // The help id here is a fixed literal rather than a value taken from the model.
            InitializeHelpEx(buttonHelp, "76020");

            comboBoxSelectionSets.BeginUpdate();
            // Items are DictionaryEntry pairs: DisplayMember shows the Value, while buttonOK_Click
            // reads the Key as the set ID.
            comboBoxSelectionSets.DataSource = BatchMorphToolFormModel.GetSelectionSetsList();
            comboBoxSelectionSets.DisplayMember = "Value";
            comboBoxSelectionSets.EndUpdate();

            fdcIncludeInactiveElements.FieldDefinition = BatchMorphToolFormModel.BatchMorphToolEditorModel.BindingFieldDefinitionNamed("IncludeInactiveElements");
            fdcElementType.FieldDefinition = BatchMorphToolFormModel.BatchMorphToolEditorModel.BindingFieldDefinitionNamed("TargetElementType");

            // DataSource is cast to IList to count its items; with no sets, the selection-set
            // scope is disabled.
            if (((IList)comboBoxSelectionSets.DataSource).Count == 0)
            {
                this.radioButtonSelectionSet.Enabled = false;
            }
        }

        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["batchmorph"];

            // When a drawing selection exists, PerformClick checks the current-selection button by
            // default; no click handlers are wired to the radio buttons, so this only sets which
            // one is checked.
            if (BatchMorphToolFormModel.DrawingSelectionExists)
            {
                this.radioButtonSelection.PerformClick();
            }

        }

        protected override void InitializeText()
        {
            this.Text = TextManager.Current["batchMorphForm"];
            label1.Text = TextManager.Current["batchMorphHeader"];
            groupBoxSelection.Text = TextManager.Current["bacthMorphFeaturesList"];
            radioButtonAll.Text = TextManager.Current["radioButtonAllFeatures"];
            radioButtonSelection.Text = TextManager.Current["radioButtonSelection"];
            radioButtonSelectionSet.Text = TextManager.Current["radioButtonSelectionSet"];
            groupBoxOptions.Text = TextManager.Current["groupBoxOptions"];
            buttonOK.Text = TextManager.Current["buttonOK"];
            buttonCancel.Text = TextManager.Current["buttonCancel"];
            buttonHelp.Text = TextManager.Current["buttonHelp"];
        }

        #endregion Initialization

        #region Helper Methods
        private BatchMorphToolFormModel BatchMorphToolFormModel
        {
            get
            {
                return (BatchMorphToolFormModel)FormModel;
            }
        }

        #endregion

        #region Event Handlers
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // If no radio button is checked, for example when there is no drawing selection and
            // the user never picked one, the AllFeatures default stands.
            SelectionGroup selectionGroup = SelectionGroup.AllFeatures;

            if (radioButtonAll.Checked)
            {
                selectionGroup = SelectionGroup.AllFeatures;
            }
            else if (radioButtonSelection.Checked)
            {
                selectionGroup = SelectionGroup.CurrentSelection;
            }
            else if (radioButtonSelectionSet.Checked)
            {
                selectionGroup = SelectionGroup.SelectionSet;
            }

            // -1 means no set was chosen; when an item is selected, its ID is read and passed
            // whatever scope was picked.
            int selectionSetId = -1;
            if (comboBoxSelectionSets.SelectedItem != null)
            {
                selectionSetId = (int)((System.Collections.DictionaryEntry)comboBoxSelectionSets.SelectedItem).Key;
            }

            HmIDCollection scopeIds = BatchMorphToolFormModel.GetScopeIds(selectionGroup, selectionSetId);

            // Morphing runs only when the collection holds at least one ID, with progress shown in
            // a new progress form owned by this dialog; with zero IDs an information message is
            // shown instead.
            if (scopeIds.Count > 0)
            {
                BatchMorphToolFormModel.PerformBatchMorphing(scopeIds, new ProgressIndicatorForm(true, this));
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this,
                                                    TextManager.Current["noBatchMorphCandidatesFound"],
                                                    TextManager.Current["batchMorphForm"],
                                                    System.Windows.Forms.MessageBoxButtons.OK,
                                                    MessageBoxIcon.Information);
            }

            // The result is OK whether or not anything was morphed, and the form closes itself
            // because buttonOK has no DialogResult of its own.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // buttonCancel is also the form's CancelButton, so pressing Esc runs this handler too.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void comboBoxSelectionSets_DropDown(object sender, EventArgs e)
        {
            // Adjusts the drop-down width through the library helper each time the list opens.
            ComboBoxLibrary.UpdateDropDownWidth(comboBoxSelectionSets);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// fdcElementType splits its width 60/40 between input and label and sizes manually;
        /// fdcIncludeInactiveElements keeps its default proportions.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchMorphToolForm));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxSelection = new System.Windows.Forms.GroupBox();
            this.comboBoxSelectionSets = new System.Windows.Forms.ComboBox();
            this.radioButtonSelectionSet = new System.Windows.Forms.RadioButton();
            this.radioButtonSelection = new System.Windows.Forms.RadioButton();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.fdcElementType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcIncludeInactiveElements = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxSelection.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBoxSelection
            // 
            this.groupBoxSelection.Controls.Add(this.comboBoxSelectionSets);
            this.groupBoxSelection.Controls.Add(this.radioButtonSelectionSet);
            this.groupBoxSelection.Controls.Add(this.radioButtonSelection);
            this.groupBoxSelection.Controls.Add(this.radioButtonAll);
            resources.ApplyResources(this.groupBoxSelection, "groupBoxSelection");
            this.groupBoxSelection.Name = "groupBoxSelection";
            this.groupBoxSelection.TabStop = false;
            // 
            // comboBoxSelectionSets
            // 
            this.comboBoxSelectionSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectionSets.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSelectionSets, "comboBoxSelectionSets");
            this.comboBoxSelectionSets.Name = "comboBoxSelectionSets";
            this.helpProviderSyrofenForm.SetShowHelp(this.comboBoxSelectionSets, ((bool)(resources.GetObject("comboBoxSelectionSets.ShowHelp"))));
            this.comboBoxSelectionSets.DropDown += new System.EventHandler(this.comboBoxSelectionSets_DropDown);
            // 
            // radioButtonSelectionSet
            // 
            resources.ApplyResources(this.radioButtonSelectionSet, "radioButtonSelectionSet");
            this.radioButtonSelectionSet.Name = "radioButtonSelectionSet";
            this.radioButtonSelectionSet.TabStop = true;
            this.radioButtonSelectionSet.UseVisualStyleBackColor = true;
            // 
            // radioButtonSelection
            // 
            resources.ApplyResources(this.radioButtonSelection, "radioButtonSelection");
            this.radioButtonSelection.Name = "radioButtonSelection";
            this.radioButtonSelection.TabStop = true;
            this.radioButtonSelection.UseVisualStyleBackColor = true;
            // 
            // radioButtonAll
            // 
            resources.ApplyResources(this.radioButtonAll, "radioButtonAll");
            this.radioButtonAll.Name = "radioButtonAll";
            this.radioButtonAll.TabStop = true;
            this.radioButtonAll.UseVisualStyleBackColor = true;
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Controls.Add(this.fdcElementType);
            this.groupBoxOptions.Controls.Add(this.fdcIncludeInactiveElements);
            resources.ApplyResources(this.groupBoxOptions, "groupBoxOptions");
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.TabStop = false;
            // 
            // fdcElementType
            // 
            resources.ApplyResources(this.fdcElementType, "fdcElementType");
            this.fdcElementType.ControlWidthPercent = 60;
            this.fdcElementType.ExpandInputControlOverUnitLabel = true;
            this.fdcElementType.FieldDefinition = null;
            this.fdcElementType.FieldDefinitionName = null;
            this.fdcElementType.InputBackColor = System.Drawing.Color.Empty;
            this.fdcElementType.LabelWidthPercent = 40;
            this.fdcElementType.ManualSizing = true;
            this.fdcElementType.Name = "fdcElementType";
            this.fdcElementType.ReadOnlyDelegate = null;
            this.fdcElementType.SupportsTooltips = false;
            this.fdcElementType.TooltipAutoPopDelay = 0;
            this.fdcElementType.UnitWidth = 0;
            // 
            // fdcIncludeInactiveElements
            // 
            resources.ApplyResources(this.fdcIncludeInactiveElements, "fdcIncludeInactiveElements");
            this.fdcIncludeInactiveElements.FieldDefinition = null;
            this.fdcIncludeInactiveElements.FieldDefinitionName = null;
            this.fdcIncludeInactiveElements.InputBackColor = System.Drawing.Color.Empty;
            this.fdcIncludeInactiveElements.Name = "fdcIncludeInactiveElements";
            this.fdcIncludeInactiveElements.ReadOnlyDelegate = null;
            this.fdcIncludeInactiveElements.SupportsTooltips = false;
            this.fdcIncludeInactiveElements.TooltipAutoPopDelay = 0;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // BatchMorphToolForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxOptions);
            this.Controls.Add(this.groupBoxSelection);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.FormHelpButton = this.buttonHelp;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchMorphToolForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBoxSelection.ResumeLayout(false);
            this.groupBoxSelection.PerformLayout();
            this.groupBoxOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
