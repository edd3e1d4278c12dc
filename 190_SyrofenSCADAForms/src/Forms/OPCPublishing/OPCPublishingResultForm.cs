/*
 * Lets the user edit OPC publish results in a grid bound to the editor model of an
 * OPCPublishingResultFormModel, inside a Begin/End bracket on that model. OK accepts the edits
 * with Ok; Cancel, or any other way of closing, rolls them back with Cancel. Toolbar actions ask
 * the model to add results by single pick or multiple select, delete grid rows, duplicate the
 * current result, or open the connection simulator form. Batch tag adding opens
 * OPCPublishingTagForm modally and hands its selected tags back to the model. Model events for
 * batch adds suspend and resume grid drawing, and grid events keep the Delete and Duplicate
 * buttons in step with the current row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Mapping.Support;
using Syrofen.Mapping;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.SCADA.Forms.Application.OPCPublishing;
using Syrofen.SCADA.Domain.Application;



namespace Syrofen.SCADA.Forms.Forms.OPCPublishing
{
    /// <summary>
    /// Modeless editor for published results. DialogResult starts as Ignore, so a close that does
    /// not come through OK or Cancel is still treated as a cancel in SyrofenForm_Closed.
    /// </summary>
    public class OPCPublishingResultForm : SyrofenModelessForm
    {
        #region Class constructors

        /// <summary>
        /// The model must be an OPCPublishingResultFormModel; otherwise the typed property returns
        /// null and the bindings, events and toolbar handlers that use it throw.
        /// </summary>
        public OPCPublishingResultForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();

            InitializeHelpEx(buttonHelp, FormModel.HelpId);

            // Ignore marks "closed without OK or Cancel". SyrofenForm_Closed tests for it to roll
            // the model back, so the OK and Cancel handlers have to set their own result before
            // calling Close.
            DialogResult = DialogResult.Ignore;

            // Begin is paired with the End call in SyrofenForm_Closed, which runs however the form
            // is closed.
            formModel.Begin();

        }


        /// <summary>
        /// Locking is done by hiding the form and unlocking by showing it again, bringing it to the
        /// front and giving it focus, rather than by disabling controls.
        /// </summary>
        protected override void LockDownForm(bool _enabled)
        {
            if (_enabled)
            {
                Show();
                FormLibrary.BringToFrontAndFocus(this);
            }
            else
            {
                Hide();
            }
        }


        #endregion


        protected override void InitializeBindings()
        {
            // Falls back to a fixed help id on the form itself when the constructor's
            // InitializeHelpEx left no help provider.
            if (HtmlHelp == null)
                InitializeHelpEx(this, "9005");

            // The finally block makes sure EndUpdate runs even if assigning the table model
            // throws, so the grid is never left suspended.
            flexGridControl.BeginUpdate();

            try
            {
                // InitializeComponent sets TableModel to null. InitializeEvents, the Load handler
                // and the ItemsChanged handler all read flexGridControl.TableModel, so they depend
                // on this assignment having happened.
                flexGridControl.TableModel = OPCPublishingResultFormModel.OPCPublishingResultEditorModel;
            }
            finally
            {
                flexGridControl.EndUpdate();
            }
        }


        protected override void InitializeText()
        {
            // Button texts are looked up by each control's Name, with no format arguments.
            buttonOK.Text = TextManager.Current[buttonOK.Name, new string[0]];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name, new string[0]];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name, new string[0]];
            toolStripSplitButtonNew.ToolTipText = TextManager.Current["tooltipNew", new string[0]];
            toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete", new string[0]];
            toolStripButtonDuplicate.ToolTipText = TextManager.Current["tooltipDuplicate", new string[0]];
            // The Edit button's tooltip uses the connection text because its handler opens the
            // connection simulator form.
            toolStripButtonEdit.ToolTipText = TextManager.Current["toolbarOPCPublishConnection", new string[0]];
            newToolStripMenuItem.Text = TextManager.Current["newToolStripMenuItem", new string[0]];
            batchAddElementsToolStripMenuItem.Text = TextManager.Current["batchAddElementsToolStripMenuItem", new string[0]];
            batchAddTagsToolStripMenuItem.Text = TextManager.Current["batchAddTagsToolStripMenuItem", new string[0]];

            Text = FormModel.Label;
        }


        protected override void InitializeVisually()
        {
            // The order of these Add calls fixes the indices 0 to 3 assigned to the toolbar items
            // below, so the two lists must change together.
            ImageList imageList = new ImageList();

            imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["options"]);

            toolStripOPCPublishing.ImageList = imageList;

            toolStripSplitButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonDuplicate.ImageIndex = 2;
            toolStripButtonEdit.ImageIndex = 3;

            Icon = (Icon)GraphicResourceManager.Current["scadapublishtoopc"];
        }


        protected override void InitializeEvents()
        {
            flexGridControl.TableModel.PositionChanged += new PositionChangeHandler(flexGridControl_PositionChanged);

            flexGridControl.TableModel.ItemsChanged += new ItemsChangedEventHandler(flexGridControl_ItemsChanged);

            OPCPublishingResultFormModel.SelectionEnded += new SelectionEndedEventHandler(OPCPublishingResultFormModel_SelectionEnded);

            OPCPublishingResultFormModel.BatchAddStarted += new EventHandler(OPCPublishingResultFormModel_BatchAddStarted);

            OPCPublishingResultFormModel.BatchAddEnded += new EventHandler(OPCPublishingResultFormModel_BatchAddEnded);
        }

        protected override void DisposeEvents()
        {
            // Detaching with new delegates works because delegates to the same method on the same
            // instance compare equal. This only removes the handlers if TableModel is still the
            // instance that InitializeEvents subscribed to.
            flexGridControl.TableModel.PositionChanged -= new PositionChangeHandler(flexGridControl_PositionChanged);

            flexGridControl.TableModel.ItemsChanged -= new ItemsChangedEventHandler(flexGridControl_ItemsChanged);

            OPCPublishingResultFormModel.SelectionEnded -= new SelectionEndedEventHandler(OPCPublishingResultFormModel_SelectionEnded);

            OPCPublishingResultFormModel.BatchAddStarted -= new EventHandler(OPCPublishingResultFormModel_BatchAddStarted);

            OPCPublishingResultFormModel.BatchAddEnded -= new EventHandler(OPCPublishingResultFormModel_BatchAddEnded);
        }


        #region Properties


        /// <summary>
        /// Typed view of FormModel; the as cast yields null for any other model type instead of
        /// throwing.
        /// </summary>
        OPCPublishingResultFormModel OPCPublishingResultFormModel
        {
            get
            {
                return FormModel as OPCPublishingResultFormModel;
            }
        }


        #endregion


        #region WinForm Event Handlers

        void buttonOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set first so that SyrofenForm_Closed sees OK and does not cancel the
            // changes Ok has just accepted.
            DialogResult = DialogResult.OK;
            // Close then runs SyrofenForm_Closed, which skips the rollback, saves the settings and
            // calls End.
            FormModel.Ok();
            Close();
        }


        void buttonCancel_Click(object sender, EventArgs e)
        {
            // Set before Cancel and Close so that SyrofenForm_Closed does not cancel the model a
            // second time.
            DialogResult = DialogResult.Cancel;

            // Grid drawing is suspended while the model rolls back, and the finally block resumes
            // it even if Cancel throws.
            flexGridControl.BeginUpdate();
            try
            {
                FormModel.Cancel();
            }
            finally
            {
                flexGridControl.EndUpdate();
            }

            Close();
        }


        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);

            // Restores the settings that SyrofenForm_Closed stores with SaveFormSettings.
            LoadFormSettings();
            
            // Delete and Duplicate are enabled only when the grid has rows and a current position.
            // For example, an empty grid has Count 0, so both buttons start disabled; a position
            // of -1 means no current row.
            toolStripButtonDuplicate.Enabled = flexGridControl.TableModel.Count > 0 && flexGridControl.TableModel.Position > -1;
            toolStripButtonDelete.Enabled = flexGridControl.TableModel.Count > 0 && flexGridControl.TableModel.Position > -1;

        }


        protected override void SyrofenForm_Opened()
        {
            base.SyrofenForm_Opened();
        }


        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Ignore is still set only when neither button handler ran, for example when the user
            // closes from the title bar. In that case the edits are cancelled here.
            if (DialogResult == DialogResult.Ignore)
            {
                flexGridControl.BeginUpdate();
                try
                {
                    FormModel.Cancel();
                }
                finally
                {
                    flexGridControl.EndUpdate();
                }
            }

            // Settings are saved and End is called on every close path, whichever result was set.
            SaveFormSettings();

            FormModel.End();

            base.SyrofenForm_Closed(sender, e);
        }


        void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same action as clicking the split button itself.
            OPCPublishingResultFormModel.DoSinglePick(this);
        }


        void batchAddElementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any suspension of grid updates during the multiple select comes from the model's
            // BatchAddStarted and BatchAddEnded events, not from this handler.
            OPCPublishingResultFormModel.DoMultipleSelect(this);
        }


        void batchAddTagsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Two checks must pass in turn: the result model's connection check, then the tag
            // model's own connection check. Each failure shows its own message. Tags are added
            // only when the tag dialog returns OK.
            if (OPCPublishingResultFormModel.IsOPCConnectionValid())
            {
                OPCPublishingTagFormModel tagFormModel = OPCPublishingResultFormModel.NewOPCPublishingTagFormModel();

                if (tagFormModel.IsConnectionValid())
                {
                    var form = new OPCPublishingTagForm(tagFormModel);

                    if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
                    {
                        OPCPublishingResultFormModel.AddTags(tagFormModel.SelectedTags);
                    }
                }
                else
                {
                    ShowWarning(TextManager.Current["OPCPublishingConnectionFailed", new string[0]]);
                }
            }
            else
            {
                OPCPublishingResultFormModel.ShowOPCConnectionInvalidMessage(this);
            }
        }


        void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // The grid deletes the rows itself. Button state is then updated by the ItemsChanged
            // and PositionChanged handlers if the grid raises those events.
            flexGridControl.DeleteSelectedItems();
        }


        void toolStripButtonDuplicate_Click(object sender, EventArgs e)
        {
            // The form is passed to the model, which does the duplication; Refresh then redraws
            // the form.
            OPCPublishingResultFormModel.DuplicateCurrentResult(this);

            Refresh();
        }


        void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            // Opens the connection simulator dialog modally; its result is not used.
            SyrofenFormModel scadaConnectSimulatorFormModel = OPCPublishingResultFormModel.NewSCADAConnectSimulatorFormModel(this);
            var scadaConnectSimulatorForm = new SCADAConnectSimulatorForm(scadaConnectSimulatorFormModel);
            FormLibrary.ShowDialog(scadaConnectSimulatorForm, this, true);
        }


        void toolStripSplitButtonNew_ButtonClick(object sender, EventArgs e)
        {
            OPCPublishingResultFormModel.DoSinglePick(this);
        }


        #endregion


        #region Event Handlers

        void OPCPublishingResultFormModel_SelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            Refresh();
        }


        void OPCPublishingResultFormModel_BatchAddStarted(object sender, EventArgs e)
        {
            // Every BatchAddStarted has to be matched by a BatchAddEnded, or the grid stays
            // suspended.
            flexGridControl.BeginUpdate();
        }


        void OPCPublishingResultFormModel_BatchAddEnded(object sender, EventArgs e)
        {
            flexGridControl.EndUpdate();

            // A full refresh after resuming shows all rows added while drawing was suspended.
            flexGridControl.FullRefresh();
        }


        void flexGridControl_PositionChanged(Object aobject, PositionEventArgs apea)
        {
            // Uses only the reported position, not Count: moving to -1 disables both buttons, and
            // any row index enables them.
            toolStripButtonDelete.Enabled = apea.Position > -1;
            toolStripButtonDuplicate.Enabled = apea.Position > -1;
        }


        void flexGridControl_ItemsChanged(Object aobject, ItemsChangedEventArgs e)
        {
            // Applies the same rule as the Load handler, because adding or removing rows can empty
            // the grid without a position change.
            toolStripButtonDelete.Enabled = flexGridControl.TableModel.Count > 0 && flexGridControl.TableModel.Position > -1;
            toolStripButtonDuplicate.Enabled = flexGridControl.TableModel.Count > 0 && flexGridControl.TableModel.Position > -1;

        }


        #endregion


        #region boilerplate stuff

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components when they exist, then lets the base form release the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OPCPublishingResultForm));
            this.toolStripOPCPublishing = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripSplitButtonNew = new System.Windows.Forms.ToolStripSplitButton();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.batchAddElementsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.batchAddTagsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.flexGridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelTopLevelClientArea.SuspendLayout();
            this.toolStripOPCPublishing.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.buttonHelp);
            this.panelTopLevelClientArea.Controls.Add(this.buttonCancel);
            this.panelTopLevelClientArea.Controls.Add(this.buttonOK);
            this.panelTopLevelClientArea.Controls.Add(this.toolStripOPCPublishing);
            this.panelTopLevelClientArea.Controls.Add(this.flexGridControl);
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            // 
            // toolStripOPCPublishing
            // 
            this.toolStripOPCPublishing.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripOPCPublishing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripSeparator1,
            this.toolStripButtonEdit});
            resources.ApplyResources(this.toolStripOPCPublishing, "toolStripOPCPublishing");
            this.toolStripOPCPublishing.Name = "toolStripOPCPublishing";
            // 
            // toolStripSplitButtonNew
            // 
            this.toolStripSplitButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.toolStripMenuItem1,
            this.batchAddElementsToolStripMenuItem,
            this.batchAddTagsToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonNew, "toolStripSplitButtonNew");
            this.toolStripSplitButtonNew.Name = "toolStripSplitButtonNew";
            this.toolStripSplitButtonNew.ButtonClick += new System.EventHandler(this.toolStripSplitButtonNew_ButtonClick);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // batchAddElementsToolStripMenuItem
            // 
            this.batchAddElementsToolStripMenuItem.Name = "batchAddElementsToolStripMenuItem";
            resources.ApplyResources(this.batchAddElementsToolStripMenuItem, "batchAddElementsToolStripMenuItem");
            this.batchAddElementsToolStripMenuItem.Click += new System.EventHandler(this.batchAddElementsToolStripMenuItem_Click);
            // 
            // batchAddTagsToolStripMenuItem
            // 
            this.batchAddTagsToolStripMenuItem.Name = "batchAddTagsToolStripMenuItem";
            resources.ApplyResources(this.batchAddTagsToolStripMenuItem, "batchAddTagsToolStripMenuItem");
            this.batchAddTagsToolStripMenuItem.Click += new System.EventHandler(this.batchAddTagsToolStripMenuItem_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Click += new System.EventHandler(this.toolStripButtonDuplicate_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Click += new System.EventHandler(this.toolStripButtonEdit_Click);
            // 
            // flexGridControl
            // 
            this.flexGridControl.AllowGlobalEdit = true;
            this.flexGridControl.AllowQueryBasedFiltering = true;
            resources.ApplyResources(this.flexGridControl, "flexGridControl");
            this.flexGridControl.ApplicationModel = null;
            this.flexGridControl.IsDockingWindow = false;
            this.flexGridControl.Name = "flexGridControl";
            this.flexGridControl.QueryModelingElementType = Syrofen.Domain.ModelingElementType.OpcPublishResult;
            this.flexGridControl.RefreshAfterGlobalEdit = false;
            this.flexGridControl.SupportsColumnTooltips = false;
            this.flexGridControl.TableModel = null;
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
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // OPCPublishingResultForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OPCPublishingResultForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            this.toolStripOPCPublishing.ResumeLayout(false);
            this.toolStripOPCPublishing.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripOPCPublishing;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControl;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem batchAddElementsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem batchAddTagsToolStripMenuItem;

        #endregion
    }
}
