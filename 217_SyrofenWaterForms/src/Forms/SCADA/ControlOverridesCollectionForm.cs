/*
 * A modeless dialog for editing a collection of control overrides held by a
 * ControlOverridesCollectionFormModel. The constructor builds the controls and marks the result as
 * Ignore, and the overridden base-form hooks bind the grid to the model's collection field
 * definition and set its images and text. New asks the model for a single pick, and Delete removes
 * the selected grid rows. OK commits the model and its element editor, while Cancel rolls back
 * pending edits. Every close saves settings, cancels the model if the result is still Ignore, and
 * notifies a sort change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Forms.SCADA
{
    /// <summary>
    /// Summary description for ControlOverridesCollectionForm.
    /// </summary>
    public class ControlOverridesCollectionForm : SyrofenModelessForm
    {
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the New and Delete buttons; their images come from the ImageList assigned in
        /// InitializeVisually.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolStripControlOverrides;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        /// <summary>
        /// The designer leaves CollectionDomainFieldDefinition null; InitializeBindings supplies
        /// the real definition.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl overrideControlsCollectionControl;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlOverridesCollectionForm));
            this.toolStripControlOverrides = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.overrideControlsCollectionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelTopLevelClientArea.SuspendLayout();
            this.toolStripControlOverrides.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.buttonCancel);
            this.panelTopLevelClientArea.Controls.Add(this.buttonOK);
            this.panelTopLevelClientArea.Controls.Add(this.buttonHelp);
            this.panelTopLevelClientArea.Controls.Add(this.toolStripControlOverrides);
            this.panelTopLevelClientArea.Controls.Add(this.overrideControlsCollectionControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // toolStripControlOverrides
            // 
            this.toolStripControlOverrides.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripControlOverrides.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete});
            resources.ApplyResources(this.toolStripControlOverrides, "toolStripControlOverrides");
            this.toolStripControlOverrides.Name = "toolStripControlOverrides";
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // overrideControlsCollectionControl
            // 
            resources.ApplyResources(this.overrideControlsCollectionControl, "overrideControlsCollectionControl");
            this.overrideControlsCollectionControl.CollectionDomainFieldDefinition = null;
            this.overrideControlsCollectionControl.Name = "overrideControlsCollectionControl";
            this.overrideControlsCollectionControl.NoCollectionDisplayText = "<No Collection>";
            this.overrideControlsCollectionControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.overrideControlsCollectionControl_PositionChanged);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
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
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ControlOverridesCollectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlOverridesCollectionForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            this.toolStripControlOverrides.ResumeLayout(false);
            this.toolStripControlOverrides.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion Windows Form Designer generated code

        /// <summary>
        /// formModel must be a ControlOverridesCollectionFormModel, otherwise the
        /// ControlOverridesFormModel property returns null and the handlers that use it throw.
        /// </summary>
        public ControlOverridesCollectionForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();

            // Ignore marks the dialog as neither confirmed nor cancelled; SyrofenForm_Closed
            // relies on it to cancel the model when the form is closed any other way, such as the
            // title-bar close button.
            DialogResult = DialogResult.Ignore;

            // Wires the Help button to the help topic the model names.
            InitializeHelpEx(buttonHelp, formModel.HelpId);
        }

        #region	 ModelControlBridge Methods

        /// <summary>
        /// True shows and focuses this form; false hides it and hands focus back to the model's
        /// owner window.
        /// </summary>
        protected override void LockDownForm(bool aenabled)
        {
            if (aenabled)
            {
                Show();
                FormLibrary.BringToFrontAndFocus(this);
            }
            else
            {
                Hide();
                FormLibrary.BringToFrontAndFocus(this.ControlOverridesFormModel.OwnerWindow);
            }
        }

        protected override void InitializeBindings()
        {
            overrideControlsCollectionControl.CollectionDomainFieldDefinition = this.ControlOverridesFormModel.CollectionFieldDefinition;

            // Delete starts enabled only when the bound collection has at least one row; after
            // that, PositionChanged keeps it current.
            toolStripButtonDelete.Enabled = overrideControlsCollectionControl.CollectionTableModel.Count > 0;
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        #endregion Control

        /// <summary>
        /// Initialize the visuals of the controls.  This method can contain:
        /// 1) Setting the colors of the controls
        /// 2) Setting the images of the controls
        /// 3) Setting the Icon of the form.
        /// </summary>
        protected override void InitializeVisually()
        {
            // The order of Add calls sets the indices: "new" is 0 and "delete" is 1, matching the
            // ImageIndex values below.
            ImageList localImageList = new ImageList();
            localImageList.Images.Add(GraphicResourceManager.Current["new"] as Icon);
            localImageList.Images.Add(GraphicResourceManager.Current["delete"] as Icon);
                        
            toolStripControlOverrides.ImageList = localImageList;
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;

            Icon = GraphicResourceManager.Current["logicalcontrolaction"] as Icon;
        }

        /// <summary>
        /// Initialize the text of the controls.  This method can contain:
        /// 1) Setting the text of the control
        /// 2) Setting the tooltips of the controls
        /// 3) Setting the text of the form
        /// </summary>
        protected override void InitializeText()
        {
            toolStripButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];

            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];

            // The window title is the label of the collection field being edited.
            Text = ControlOverridesFormModel.CollectionFieldDefinition.Label;
        }

        /// <summary>
        /// The row argument is not used; the pick is driven entirely by the model's DoSinglePick
        /// over the grid's table model.
        /// </summary>
        private void SelectElement(int row)
        {
            ControlOverridesFormModel.DoSinglePick(overrideControlsCollectionControl.CollectionTableModel);
        }

        /// <summary>
        /// An "as" cast, so it yields null rather than throwing when FormModel is a different type.
        /// </summary>
        private ControlOverridesCollectionFormModel ControlOverridesFormModel
        {
            get { return FormModel as ControlOverridesCollectionFormModel; }
        }

        #region Form Events

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Settings are loaded before the base load logic runs.
            LoadFormSettings();

            base.SyrofenForm_Load(sender, e);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Saved on every close path, including OK and Cancel.
            SaveFormSettings();

            // The OK and Cancel handlers set another result before closing, so only other ways of
            // closing reach Cancel here.
            if (DialogResult == DialogResult.Ignore)
            {
                FormModel.Cancel();
            }

            // Runs whatever the dialog result was.
            ControlOverridesFormModel.NotifySortChanged();

            base.SyrofenForm_Closed(sender, e);
        }

        #endregion Form Events

        #region Control Events

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Set before Close so that SyrofenForm_Closed sees OK and does not cancel the model.
            DialogResult = DialogResult.OK;

            // The grid gets its leave handling before Ok and Commit, so whatever it does on
            // leaving happens before the model is accepted.
            overrideControlsCollectionControl.HandleLeave();

            ControlOverridesFormModel.Ok();
            // The element editor is committed only after the collection model has accepted.
            ControlOverridesFormModel.ElementEditorModel.Commit();

            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Set before Close so that SyrofenForm_Closed does not call Cancel a second time.
            DialogResult = DialogResult.Cancel;

            // CancelEdit discards pending grid changes, and BeginEdit reopens an edit session so
            // the table model is left editable.
            overrideControlsCollectionControl.CollectionTableModel.CancelEdit();
            overrideControlsCollectionControl.CollectionTableModel.BeginEdit();

            // The same discard-and-reopen is applied to the element editor before the model itself
            // is cancelled.
            ControlOverridesFormModel.ElementEditorModel.CancelEdit();
            ControlOverridesFormModel.ElementEditorModel.BeginEdit();

            ControlOverridesFormModel.Cancel();

            Close();
        }

        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            // -1 stands for no row, but SelectElement ignores the value anyway.
            SelectElement(-1);
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // The Delete button's enabled state is not updated here; it follows the grid's
            // PositionChanged events.
            overrideControlsCollectionControl.FlexGridControl.DeleteSelectedItems();
        }

        #endregion Control Events

        /// <summary>
        /// When a selection ends, the owner window is disabled again and focus returns to this
        /// dialog.
        /// </summary>
        private void ControlOverridesFormModel_SelectionEnded(object sender, Syrofen.Mapping.Support.SelectionEndedEventArgs e)
        {
            FormLibrary.DisableOwnerWindow(ControlOverridesFormModel.OwnerWindow);
            FormLibrary.BringToFrontAndFocus(this);
        }

        private void overrideControlsCollectionControl_PositionChanged(object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea)
        {
            // A position of -1 means no current row, so an emptied grid disables Delete, while
            // position 0 enables it.
            toolStripButtonDelete.Enabled = apea.Position > -1;
        }
    }
}
