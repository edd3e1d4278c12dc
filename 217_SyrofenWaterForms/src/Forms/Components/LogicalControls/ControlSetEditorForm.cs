/*
 * Edits a control set in a grid bound to the form model's control set table model, with a check
 * box that switches between all rows and only the control IDs the control set manager has
 * filtered. The status strip shows the visible and unfiltered row counts and the active filter and
 * sort. UpdateStatusBar rebuilds it whenever the check box changes or the grid finishes a sort or
 * filter. OK commits the model and closes, and Cancel closes without committing. Report opens a
 * report and the form stays open, because its Ignore result makes the Closing handler cancel the
 * close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using WFGrid = Syrofen.Framework.Windows.Forms.Grid.Components;
using WFSupport = Syrofen.Framework.Windows.Forms.Support;
using F = Syrofen.Framework.Windows.Forms.Forms;
using WF = Syrofen.Framework.Windows.Forms;



namespace Syrofen.Water.Forms.Forms.Components.LogicalControls
{  
    //***************************************************************************        
    public class ControlSetEditorForm : F.SyrofenForm
    {
        private IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;
        /// <summary>
        /// TableModel is set in InitializeBindings; UpdateStatusBar casts it to
        /// ISelectableTableEditorModel, so a model lacking that interface makes the cast throw.
        /// </summary>
        private WFGrid.FlexGridControl flexGridControl;

        /// <summary>
        /// Checked, the designer default, shows every row; unchecked limits the table model to the
        /// manager's FilteredControlIDs. The box is visible only when the form model has filtered
        /// IDs.
        /// </summary>
        private CheckBox checkBoxShowAll;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusBarPanelGeneral;
        private ToolStripStatusLabel statusBarPanelFiltered;
        private ToolStripStatusLabel statusBarPanelSorted;
        private Button buttonReport;
        //***********************************************************************
        public ControlSetEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }
        //***********************************************************************
        protected override void InitializeBindings()
        {
            flexGridControl.BeginUpdate();
            flexGridControl.TableModel = ControlSetFormModel.ControlSetTableModel;
            // The old state is kept because assigning Checked raises CheckedChanged only when the
            // value changes. With no filtered IDs the box goes from true to true, no event fires,
            // and only the explicit call below fills the status bar. When the value does flip, the
            // CheckedChanged handler resets the filter and sort and refreshes the status bar
            // itself.
            bool lShowAll = checkBoxShowAll.Checked;
            checkBoxShowAll.Checked = !ControlSetFormModel.HasFilteredControlIDs;
            checkBoxShowAll.Visible = ControlSetFormModel.HasFilteredControlIDs;
            if (lShowAll)
                UpdateStatusBar();
            flexGridControl.EndUpdate();

            // Help is registered on the form only when no help object exists yet; the Help button
            // opens the same topic.
            if (HtmlHelp == null)
                InitializeHelpEx(this, "81030");
        }
        //***********************************************************************
        protected override void InitializeText()
        {
            // Each caption is looked up in the text manager under the control's Name, so renaming
            // a control changes its text key.
            Text = Syrofen.Support.Support.TextManager.Current[Name];
            buttonOK.Text = Syrofen.Support.Support.TextManager.Current[buttonOK.Name];
            buttonReport.Text = Syrofen.Support.Support.TextManager.Current[buttonReport.Name];
            buttonCancel.Text = Syrofen.Support.Support.TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
            checkBoxShowAll.Text = Syrofen.Support.Support.TextManager.Current[checkBoxShowAll.Name];
        }
        //***********************************************************************
        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["controlset"];
        }
        //***********************************************************************
        private TableEditorFilterContext[] GetVisibleFilterContext()
        {
            // Direct cast: the grid's table model must implement ISelectableTableEditorModel, or
            // this throws InvalidCastException.
            return ((ISelectableTableEditorModel)flexGridControl.TableModel).FilterContext;
        }
        //***********************************************************************
        private void UpdateStatusBar()
        {
            if (DesignMode)
                return;

            TableEditorFilterContext[] lFilterContext = GetVisibleFilterContext();
            bool lbFiltering = (lFilterContext != null) && (lFilterContext.Length > 0);
            statusBarPanelFiltered.Text = lbFiltering ? TextManager.Current["statusBarFiltered"] : string.Empty;
            statusBarPanelFiltered.ToolTipText = string.Empty;
            if (lbFiltering && (lFilterContext != null))
            {
                // The tooltip starts with the active-filters caption and puts each filter on its
                // own line, with a comma between entries. A column filter on A followed by a query
                // filter gives caption + "\nA op value" + "," + "\nSQL". Column filters translate
                // the operator name through the text manager; query filters show their SQL string
                // unchanged.
                for (int liIndex = 0; liIndex < lFilterContext.Length; liIndex++)
                {
                    statusBarPanelFiltered.ToolTipText += (liIndex > 0) ? "," : TextManager.Current["statusBarActiveFilters"];
                    if (lFilterContext[liIndex].IsQueryBased)
                        statusBarPanelFiltered.ToolTipText += "\n" + lFilterContext[liIndex].SQLString;
                    else
                        statusBarPanelFiltered.ToolTipText += "\n" + lFilterContext[liIndex].ColumnDefinition.Label + " " +
                                TextManager.Current[lFilterContext[liIndex].ComparisonOperator.ToString()] + " " + lFilterContext[liIndex].Value;
                }
            }

            // The grid's current filtered count is set against the table model's unfiltered total.
            // With 12 of 40 rows visible, "12" and "40" are passed to the statusBarElementCount
            // text.
            int liCount = flexGridControl.TableModel.Count;
            int liOriginalCount = ControlSetFormModel.ControlSetTableModel.UnfilteredCount;
            statusBarPanelGeneral.Text = TextManager.Current["statusBarElementCount", liCount.ToString(), liOriginalCount.ToString()];

            // The sort panel follows the same pattern: a caption, then one "Label (order)" line
            // per sort column, with the order name translated.
            TableEditorSortContext[] lSortContext = ((ISelectableTableEditorModel)flexGridControl.TableModel).SortContext;
            bool lbSorting = (lSortContext != null) && (lSortContext.Length > 0);
            statusBarPanelSorted.Text = lbSorting ? TextManager.Current["statusBarSorted"] : string.Empty;
            statusBarPanelSorted.ToolTipText = string.Empty;
            if (lbSorting)
                for (int liIndex = 0; liIndex < lSortContext.Length; liIndex++)
                {
                    statusBarPanelSorted.ToolTipText += (liIndex > 0) ? "," : TextManager.Current["statusBarSortedBy"];
                    statusBarPanelSorted.ToolTipText += "\n" + lSortContext[liIndex].ColumnDefinition.Label + " (" +
                            TextManager.Current[lSortContext[liIndex].SortOrder.ToString()] + ")";
                }
        }
        //***********************************************************************
        private Syrofen.Water.Forms.Application.Components.LogicalControls.ControlSetEditorFormModel ControlSetFormModel
        {
            get
            {
                // Null when FormModel is not a ControlSetEditorFormModel, and each use in this
                // form would then throw NullReferenceException.
                return FormModel as Syrofen.Water.Forms.Application.Components.LogicalControls.ControlSetEditorFormModel;
            }
        }
        //***********************************************************************
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }
        //***********************************************************************
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // A close requested with DialogResult.Ignore, which the Report button sets, is
            // cancelled and the editor stays open. In that case settings are not saved and the
            // base Closing handler is not called.
            if (DialogResult == DialogResult.Ignore)
                e.Cancel = true;
            else
            {
                SaveFormSettings();
                base.SyrofenForm_Closing(sender, e);
            }
        }
        //***********************************************************************
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before committing. If Commit throws, the finally block still
            // restores the cursor, but Close is not reached.
            DialogResult = DialogResult.OK;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ControlSetFormModel.Commit();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            Close();
        }
        //***********************************************************************
        private void buttonReport_Click(object sender, System.EventArgs e)
        {
            // Ignore, not the Cancel result the button carries from the designer, is what the
            // Closing handler checks to keep the form open. The Graphics object only supplies
            // MeasureString as a delegate and is disposed as soon as OpenReport returns, so that
            // delegate must not be kept for later.
            DialogResult = DialogResult.Ignore;
            using (System.Drawing.Graphics lGraphics = this.CreateGraphics())
            {
                ControlSetFormModel.OpenReport(lGraphics.MeasureString);
            }
        }
        //***********************************************************************
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        //***********************************************************************
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HtmlHelp.ShowHelp(this, WFSupport.HtmlHelp.HelpWindowType.External, "81030");
        }
        //***********************************************************************
        private void checkBoxShowFiltered_CheckedChanged(object sender, EventArgs e)
        {
            // Every toggle discards any filter or sort the user set in the grid. A null
            // SelectedIds means all rows; otherwise only the manager's filtered control IDs are
            // kept, and ApplySortFilter applies these settings.
            ControlSetFormModel.ControlSetTableModel.FilterContext = null;
            ControlSetFormModel.ControlSetTableModel.SortContext = null;
            if (checkBoxShowAll.Checked)
                ControlSetFormModel.ControlSetTableModel.SelectedIds = null;
            else
                ControlSetFormModel.ControlSetTableModel.SelectedIds = ControlSetFormModel.ControlSetManager.FilteredControlIDs;
            
            ControlSetFormModel.ControlSetTableModel.ApplySortFilter();
            UpdateStatusBar();
        }
        //***********************************************************************
        private void flexGridControl_BeforeSortAndFilter(object sender, System.EventArgs e)
        {
            // The wait cursor stays on for the whole sort or filter. The After handler restores it
            // and refreshes the status bar, because counts, filters and sort may have changed.
            this.Cursor = Cursors.WaitCursor;
        }
        //***********************************************************************
        private void flexGridControl_AfterSortAndFilter(object sender, System.EventArgs e)
        {
            UpdateStatusBar();
            this.Cursor = Cursors.Default;
        }
        //***********************************************************************
        private void flexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
        {
            // Global edits only toggle the wait cursor; the status bar is not refreshed after
            // them.
            this.Cursor = Cursors.WaitCursor;
        }
        //***********************************************************************
        private void flexGridControl_AfterGlobalEdit(GlobalEditEventArgs e)
        {
            this.Cursor = Cursors.Default;
        }
        //********************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        //***************************************************************************        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSetEditorForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.flexGridControl = new WFGrid.FlexGridControl();
            this.checkBoxShowAll = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusBarPanelGeneral = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarPanelFiltered = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarPanelSorted = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonReport = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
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
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // flexGridControl
            // 
            this.flexGridControl.AllowGlobalEdit = true;
            this.flexGridControl.AllowQueryBasedFiltering = false;
            resources.ApplyResources(this.flexGridControl, "flexGridControl");
            this.flexGridControl.ApplicationModel = null;
            this.flexGridControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControl.CausesValidation = false;
            this.flexGridControl.IsDockingWindow = false;
            this.flexGridControl.ListViewMode = false;
            this.flexGridControl.Name = "flexGridControl";
            this.flexGridControl.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControl.RefreshAfterGlobalEdit = false;
            this.flexGridControl.SupportsColumnTooltips = false;
            this.flexGridControl.TableModel = null;
            this.flexGridControl.BeforeSortAndFilter += new System.EventHandler(this.flexGridControl_BeforeSortAndFilter);
            this.flexGridControl.AfterSortAndFilter += new System.EventHandler(this.flexGridControl_AfterSortAndFilter);
            this.flexGridControl.BeforeGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControl_BeforeGlobalEdit);
            this.flexGridControl.AfterGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControl_AfterGlobalEdit);
            // 
            // checkBoxShowAll
            // 
            resources.ApplyResources(this.checkBoxShowAll, "checkBoxShowAll");
            this.checkBoxShowAll.Checked = true;
            this.checkBoxShowAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowAll.Name = "checkBoxShowAll";
            this.checkBoxShowAll.UseVisualStyleBackColor = true;
            this.checkBoxShowAll.CheckedChanged += new System.EventHandler(this.checkBoxShowFiltered_CheckedChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarPanelGeneral,
            this.statusBarPanelFiltered,
            this.statusBarPanelSorted});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ShowItemToolTips = true;
            // 
            // statusBarPanelGeneral
            // 
            this.statusBarPanelGeneral.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusBarPanelGeneral.Name = "statusBarPanelGeneral";
            resources.ApplyResources(this.statusBarPanelGeneral, "statusBarPanelGeneral");
            this.statusBarPanelGeneral.Spring = true;
            // 
            // statusBarPanelFiltered
            // 
            this.statusBarPanelFiltered.Name = "statusBarPanelFiltered";
            resources.ApplyResources(this.statusBarPanelFiltered, "statusBarPanelFiltered");
            // 
            // statusBarPanelSorted
            // 
            this.statusBarPanelSorted.Name = "statusBarPanelSorted";
            resources.ApplyResources(this.statusBarPanelSorted, "statusBarPanelSorted");
            // 
            // buttonReport
            // 
            resources.ApplyResources(this.buttonReport, "buttonReport");
            this.buttonReport.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonReport.Name = "buttonReport";
            this.buttonReport.UseVisualStyleBackColor = true;
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // ControlSetEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonReport);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.checkBoxShowAll);
            this.Controls.Add(this.flexGridControl);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlSetEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

}
