/*
 * Lets the user edit a list of weir submergence elements. The list view on the left sets the
 * position of the list editor model, and -1 means no element is selected. The tabs on the right
 * show the selected element's table, a line chart of that table, its notes and its library
 * synchronization details. While the position is -1, the tabs and the table toolbar are disabled.
 * Before the form closes, and on every list toolbar click, pending edits are pushed into the
 * model: focus moves to buttonFocus, the grid's cell is left, and the list editor model commits.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Forms.Support
{
    public partial class WeirSubmergenceEditorForm : SyrofenForm
    {
        /// <summary>
        /// This form is best used with a WeirSubmergenceEditorFormModel.
        /// </summary>
        public WeirSubmergenceEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The model passed in must be a WeirSubmergenceEditorFormModel. The typed property casts
        /// it with as, so any other type yields null, and the first use of that property throws
        /// NullReferenceException.
        /// </summary>
        public WeirSubmergenceEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        #region SyrofenForm Concrete Implementations

        /// <summary>
        /// Connects each child control to its part of the form model, then draws the graph and sets
        /// the toolbar for whatever position the list editor model holds now.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Uses the same help string as the HelpClicked handler, so both routes pass one value.
            base.InitializeHelpEx(this, "60030");
            supportElementListViewControlWeirSubmergence.LoadUserControl(WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel);

            // The cast assumes the field named WeirSubmergenceTable is a
            // CollectionDomainFieldDefinition. If it is another type, the cast throws
            // InvalidCastException.
            cfdcWeirSubmergence.CollectionDomainFieldDefinition =
                 (CollectionDomainFieldDefinition)WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.FieldDefinitionNamed("WeirSubmergenceTable");

            notesFieldDefinitionControl.FieldDefinition = WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.BindingFieldDefinitionNamed("Notes"); 

            // The library tab lists the synchronization details and is bound once here, after its
            // model is set.
            listViewControlLibrary.ListViewModel = WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            listViewControlLibrary.BindToListViewModel();

            RefreshGraph(WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position);

            RefreshToolbar();
        }

        protected override void InitializeEvents()
        { }

        protected override void DisposeEvents()
        { }

        protected override void InitializeText()
        {
            // The window title is looked up by the form's Name, which InitializeComponent sets to
            // WeirSubmergenceEditorForm.
            this.Text = TextManager.Current[this.Name];

            tabPageWeirSubmergence.Text = TextManager.Current["WeirSubmergenceData"];
            tabPageNotes.Text = TextManager.Current["tabPageNotes"];
            tabPageLibrary.Text = TextManager.Current["tabPageLibrary"];
            toolStripButtonNew.ToolTipText = TextManager.Current["newToolBarButton"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["deleteToolBarButton"];
        }

        protected override void InitializeVisually()
        {
            base.Icon = (System.Drawing.Icon)(GraphicResourceManager.Current["weirsubmergence"]);
        }

        /// <summary>
        /// Rebuilds the chart for the given position. A position of -1 gives no graph model, which
        /// disables the tabs and the table toolbar and clears the chart series. Any other position
        /// takes the graph model from the collection table model, which is cast to
        /// CollectionElementTableEditorModelBase.
        /// </summary>
        private void RefreshGraph(int position)
        {
            // Bindings are refreshed first, so the graph model is read from current table data.
            this.cfdcWeirSubmergence.ForceRefreshBindings();

            IGraphModel gm = null;
            if (position > -1)
            {
                gm = ((CollectionElementTableEditorModelBase)cfdcWeirSubmergence.CollectionTableModel).GraphModel();
            }
            else
            {
                gm = null;
            }

            tabControlWeirSubmergence.Enabled = (gm != null);
            toolBarWeirSubmergence.Enabled = (gm != null);
            this.lineChartControlWeirSubmergence.GraphModel = gm;
            this.lineChartControlWeirSubmergence.Refresh();
            // The series are cleared by hand when there is no model, so stale lines do not stay
            // drawn. The legend is hidden only when a model exists.
            if (lineChartControlWeirSubmergence.GraphModel == null)
            {
                lineChartControlWeirSubmergence.Chart.Series.Clear();
            }
            else
            {
                lineChartControlWeirSubmergence.Chart.Legend.Visible = false;
            }

            // The panel colour and bevel styles are set on every call, whatever the graph model.
            lineChartControlWeirSubmergence.Chart.Panel.Color = System.Drawing.Color.White;
            lineChartControlWeirSubmergence.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
            lineChartControlWeirSubmergence.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
        }

        /// <summary>
        /// Example: position 2 with an empty table enables New and disables Delete. Position -1
        /// disables the whole toolbar, and the two buttons keep whatever Enabled state they had.
        /// </summary>
        private void RefreshToolbar()
        {
            tabControlWeirSubmergence.Enabled = (WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position > -1);

            toolBarWeirSubmergence.Enabled = (WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position > -1);

            if (toolBarWeirSubmergence.Enabled)
            {
                toolStripButtonNew.Enabled = (WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position > -1);

                // Delete depends on the table holding at least one row, not on a row being
                // selected.
                toolStripButtonDelete.Enabled = toolStripButtonNew.Enabled
                    && (cfdcWeirSubmergence.CollectionTableModel.Count > 0);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Typed view of FormModel. It is null when FormModel is not a
        /// WeirSubmergenceEditorFormModel.
        /// </summary>
        private WeirSubmergenceEditorFormModel WeirSubmergenceEditorFormModel
        {
            get
            {
                return FormModel as WeirSubmergenceEditorFormModel;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Saved settings are loaded before the base load runs. The starting position is assigned
        /// after it, from the element id stored in the form model.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);

            WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position = 
                WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.InitializePositionFromID(WeirSubmergenceEditorFormModel.SelectedElementId);
        }

        private void supportElementListViewControlWeirSubmergence_NewClicked(object sender, EventArgs e)
        {
            RefreshToolbar();
        }

        /// <summary>
        /// Runs when the row position in the table control changes. Unlike RefreshToolbar, Delete
        /// here needs a selected row, so position -1 in the table disables it even when rows exist.
        /// </summary>
        private void cfdcWeirSubmergence_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.toolStripButtonNew.Enabled = (WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position > -1);

            this.toolStripButtonDelete.Enabled = toolStripButtonNew.Enabled
                && (cfdcWeirSubmergence.CollectionTableModel.Position > -1);

            // The graph follows the position of the collection field's own editor model.
            RefreshGraph(cfdcWeirSubmergence.CollectionDomainFieldDefinition.EditorModel.Position);
        }

        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            cfdcWeirSubmergence.AddNew();
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // Deletes the rows selected in the grid, not the row under the table position.
            cfdcWeirSubmergence.FlexGridControl.DeleteSelectedItems();
        }

        /// <summary>
        /// ItemsReset changes are skipped entirely: buttons and bound controls are left as they are
        /// for that change type.
        /// </summary>
        private void WeirSubmergenceListViewEditorModel_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType != ItemChangeType.ItemsReset)
            {
                this.toolStripButtonNew.Enabled = (WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position > -1);

                this.toolStripButtonDelete.Enabled = toolStripButtonNew.Enabled
                    && (cfdcWeirSubmergence.CollectionTableModel.Position > -1);

                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reacts to a new element being chosen in the list. Bound controls are refreshed first,
        /// then the graph, then the toolbar.
        /// </summary>
        private void WeirSubmergenceListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshBoundControls(this, EventArgs.Empty);
            RefreshGraph(apea.Position);
            RefreshToolbar();

            // Writes the new element id back to the form model, which is the same id that Load
            // reads to choose the starting position.
            WeirSubmergenceEditorFormModel.SelectedElementId = WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.ElementId;
        }

        /// <summary>
        /// The three steps run before the base closing handler, so the standard closing behaviour
        /// sees the committed values.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Force the enter event on user's selected control for proper filtering of bindings.
            buttonFocus.Select();

            // Force filtering on cell that is in masked mode (and was not given a LeaveCell event).
            cfdcWeirSubmergence.HandleLeave();

            // Force last changes to occur for innermost bindings.
            WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Commit();

            // Fire event to do the standard closing behavior.
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Settings are saved before the base closed handler runs, matching LoadFormSettings in
        /// Load.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            SaveFormSettings();

            base.SyrofenForm_Closed(sender, e);
        }

        /// <summary>
        /// Format changed.
        /// </summary>
        /// <param name="aobject"></param>
        /// <param name="afea"></param>
        private void supportElementListViewControlWeirSubmergence_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            // Force a refresh of all the bindings.
            this.RefreshBoundControls(this, afea);
        }

        /// <summary>
        /// With no element selected, the tab control is disabled and switched back to its first
        /// tab. The table and notes controls are then refreshed and the toolbar re-evaluated.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            tabControlWeirSubmergence.Enabled = (WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Position > -1);

            if (!tabControlWeirSubmergence.Enabled)
            {
                tabControlWeirSubmergence.SelectedIndex = 0;
            }

            cfdcWeirSubmergence.RefeshControls();
            notesFieldDefinitionControl.RefreshControls();
            cfdcWeirSubmergence.ForceRefreshBindings();

            RefreshToolbar();
        }

        /// <summary>
        /// Applies the same commit sequence as closing, so an action started from the list toolbar
        /// works on edits already committed.
        /// </summary>
        private void supportElementListViewControlWeirSubmergence_ToolbarClicked(object sender, EventArgs e)
        {
            // Force the enter event on user's selected control for proper filtering of bindings.
            buttonFocus.Select();

            // Force filtering on cell that is in masked mode (and was not given a LeaveCell event).
            cfdcWeirSubmergence.HandleLeave();

            // Force last changes to occur for innermost bindings.
            WeirSubmergenceEditorFormModel.WeirSubmergenceControlModel.WeirSubmergenceListViewEditorModel.Commit();
        }

        private void supportElementListViewControlWeirSubmergence_HelpClicked(object sender, EventArgs e)
        {
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, "60030");
        }

        /// <summary>
        /// After synchronization, the table bindings are re-read so the grid shows the updated
        /// data.
        /// </summary>
        private void supportElementListViewControlWeirSubmergence_SynchronizationExecuted(object sender, System.EventArgs e)
        {
            cfdcWeirSubmergence.ForceRefreshBindings();
        }

        #endregion


    }
}
