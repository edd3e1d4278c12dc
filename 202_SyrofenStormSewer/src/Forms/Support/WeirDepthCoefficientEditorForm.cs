/*
 * Edits weir depth coefficient elements: the list on the left picks an element through the list
 * view editor model, and the tabs on the right show that element's coefficient table with its
 * toolbar and line chart, its notes, and its library synchronization details. InitializeBindings
 * ties every right-hand control to models reached from the same control model. A change of list
 * position refreshes the bound controls and the graph and records the element id on the form
 * model. A change of table row refreshes the New and Delete buttons and the graph. Before the form
 * closes or a list toolbar action runs, focus moves to buttonFocus, the grid finishes its edit,
 * and the list editor model is committed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application.Support;

namespace Syrofen.StormSewer.Forms.Support
{
    public partial class WeirDepthCoefficientEditorForm : SyrofenForm
    {
        #region Constructors
        public WeirDepthCoefficientEditorForm()
        {
            InitializeComponent();
        }

        public WeirDepthCoefficientEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }
        #endregion

        #region Protected Members
        protected override void InitializeBindings()
        {
            InitializeHelpEx(this, "60066");

            supportElementListViewControlWeirDepthCoefficient.LoadUserControl(WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel);

            cfdcWeirDepthCoefficient.CollectionDomainFieldDefinition = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.FieldDefinitionNamed("WeirDepthCoefficientTable") as CollectionDomainFieldDefinition;

            notesFieldDefinitionControl.FieldDefinition = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.BindingFieldDefinitionNamed("Notes");

            // The model is assigned first, then BindToListViewModel binds the list to it.
            listViewControlLibrary.ListViewModel = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            listViewControlLibrary.BindToListViewModel();

            // Draws the first chart for whatever position the table field's editor model has now;
            // a position of -1 gives an empty chart.
            RefreshGraph(cfdcWeirDepthCoefficient.CollectionDomainFieldDefinition.EditorModel.Position);

            RefreshToolbar();
        }

        protected override void InitializeEvents()
        {
        }

        protected override void DisposeEvents()
        {
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // The tabs are usable only while an element is selected. When the position is -1 they
            // are disabled and set back to the first tab, so the next selection opens on the data
            // tab.
            tabControlWeirDepth.Enabled = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Position > -1;
            if (!tabControlWeirDepth.Enabled)
            {
                tabControlWeirDepth.SelectedIndex = 0;
            }

            cfdcWeirDepthCoefficient.RefeshControls();
            notesFieldDefinitionControl.RefreshControls();
            
            // Bindings are forced after both controls are refreshed, so the grid shows the rows of
            // the element that is now selected.
            cfdcWeirDepthCoefficient.ForceRefreshBindings();

            // RefreshToolbar works out the tab state again and also sets the toolbar and its
            // buttons.
            RefreshToolbar();
        }

        protected override void InitializeText()
        {
            // The form caption is looked up under the form's Name; the tab captions and tooltips
            // use fixed keys.
            Text = TextManager.Current[Name];
            tabPageWeirDepth.Text = TextManager.Current["WeirDepthData"];
            tabPageNotes.Text = TextManager.Current["tabPageNotes"];
            tabPageLibrary.Text = TextManager.Current["tabPageLibrary"];
            toolStripButtonNew.ToolTipText = TextManager.Current["newToolBarButton"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["deleteToolBarButton"];
        }

        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["weirdepthcoeff"];
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Takes a position from an editor model. Any position above -1 asks the table model for a
        /// graph model, and -1 gives none. With no graph model the series are cleared so lines from
        /// the previous element do not stay on the chart; otherwise the legend is hidden. The panel
        /// colour and bevels are set again on every call.
        /// </summary>
        private void RefreshGraph(int position)
        {
            // Bindings are refreshed before the table model is read, so the graph model is built
            // from the current element's rows.
            cfdcWeirDepthCoefficient.ForceRefreshBindings();

            IGraphModel graphModel = null;
            if (position > -1)
            {
                graphModel = ((CollectionElementTableEditorModelBase)cfdcWeirDepthCoefficient.CollectionTableModel).GraphModel();
            }
            else
            {
                graphModel = null;
            }

            lineChartControlWeirDepthCoefficient.GraphModel = graphModel;
            lineChartControlWeirDepthCoefficient.Refresh();

            if (lineChartControlWeirDepthCoefficient.GraphModel == null)
            {
                lineChartControlWeirDepthCoefficient.Chart.Series.Clear();
            }

            else
            {
                lineChartControlWeirDepthCoefficient.Chart.Legend.Visible = false;
            }

            lineChartControlWeirDepthCoefficient.Chart.Panel.Color = System.Drawing.Color.White;
            lineChartControlWeirDepthCoefficient.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
            lineChartControlWeirDepthCoefficient.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
        }
        #endregion
        #region PrivateProperties

        private WeirDepthCoefficientEditorFormModel WeirDepthCoefficientEditorFormModel
        {
            // This is null if FormModel is some other type.
            get { return FormModel as WeirDepthCoefficientEditorFormModel; }
        }
        #endregion

        #region EventHandling
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
            WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Position =
                           WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.
                           WeirDepthCoefficientListViewEditorModel.InitializePositionFromID(WeirDepthCoefficientEditorFormModel.SelectedElementId);
        }

        private void supportElementListViewControlWeirDepthCoefficient_NewClicked(object sender, EventArgs e)
        {
            RefreshToolbar();
        }

        /// <summary>
        /// The toolbar is enabled only while an element is selected. Delete also needs at least one
        /// table row, for example Count 0 leaves Delete disabled. When the toolbar is disabled the
        /// two buttons keep their old Enabled values.
        /// </summary>
        private void RefreshToolbar()
        {
            tabControlWeirDepth.Enabled = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Position > -1;
            toolBarWeirDepthCoefficient.Enabled = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Position > -1;
            if (toolBarWeirDepthCoefficient.Enabled)
            {
                toolStripButtonNew.Enabled = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Position > -1;
                toolStripButtonDelete.Enabled = toolStripButtonNew.Enabled && cfdcWeirDepthCoefficient.CollectionTableModel.Count > 0;
            }
        }

        private void cfdcWeirDepthCoefficient_PositionChanged(object aobject, PositionEventArgs apea)
        {
            toolStripButtonNew.Enabled = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Position > -1;
            // Here Delete needs a selected table row (Position > -1), not just a row count as in
            // RefreshToolbar.
            toolStripButtonDelete.Enabled = toolStripButtonNew.Enabled && cfdcWeirDepthCoefficient.CollectionTableModel.Position > -1;

            RefreshGraph(cfdcWeirDepthCoefficient.CollectionDomainFieldDefinition.EditorModel.Position);
        }

        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            cfdcWeirDepthCoefficient.AddNew();
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            cfdcWeirDepthCoefficient.FlexGridControl.DeleteSelectedItems();
        }

        /// <summary>
        /// ItemsModified, an edit to items in place, is ignored. Other changes can move the
        /// selection, so the buttons and the bound controls are refreshed.
        /// </summary>
        private void WeirDepthCoefficientListViewEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType != ItemChangeType.ItemsModified)
            {
                toolStripButtonNew.Enabled = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Position > -1;
                toolStripButtonDelete.Enabled = toolStripButtonNew.Enabled && cfdcWeirDepthCoefficient.CollectionTableModel.Position > -1;
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        private void WeirDepthCoefficientListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // The bound controls are refreshed before the graph, and RefreshGraph then forces the
            // grid bindings again for the new position.
            RefreshBoundControls(this, apea);
            RefreshGraph(apea.Position);

            WeirDepthCoefficientEditorFormModel.SelectedElementId = WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.ElementId;
        }

        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Explict focus trigger lost
            buttonFocus.Select();

            // After buttonFocus takes focus the grid ends its current edit, so the commit below
            // includes any value that was still being typed.
            cfdcWeirDepthCoefficient.HandleLeave();

            WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Commit();

            // The base closing handler runs only after the commit.
            base.SyrofenForm_Closing(sender, e);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Pairs with LoadFormSettings in SyrofenForm_Load.
            SaveFormSettings();
            base.SyrofenForm_Closed(sender, e);
        }

        /// <summary>
        /// Uses the same focus, leave and commit steps as closing, so pending grid edits are saved
        /// before the list toolbar acts on the element.
        /// </summary>
        private void supportElementListViewControlWeirDepthCoefficient_ToolbarClicked(object sender, EventArgs e)
        {
            //Explict focus trigger lost
            buttonFocus.Select();

            cfdcWeirDepthCoefficient.HandleLeave();

            WeirDepthCoefficientEditorFormModel.WeirDepthCoefficientControlModel.WeirDepthCoefficientListViewEditorModel.Commit();
        }
        private void supportElementListViewControlWeirDepthCoefficient_HelpClicked(object sender, EventArgs e)
        {
            // This help topic is different from the one registered for the form in
            // InitializeBindings.
            HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, "60029");
        }

        private void supportElementListViewControlWeirDepthCoefficient_SynchronizationExecuted(object sender, EventArgs e)
        {
            // After a synchronization the grid bindings are refreshed so the table shows the
            // element's values after synchronization.
            cfdcWeirDepthCoefficient.ForceRefreshBindings();
        }
        #endregion

    }
}
