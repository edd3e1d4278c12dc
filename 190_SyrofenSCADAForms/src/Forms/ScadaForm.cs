/*
 * Hosts a SCADA tree beside four preview controls that share one panel, and shows the one that
 * matches the selected node. A signal preview appears when both a datasource ID and a signal ID
 * are set, a datasource preview when only a datasource ID is set, and none otherwise. Every tree
 * selection goes through SelectNode, which gives the form model the active IDs, switches the
 * preview and passes both selections to the model's CloseAndOpenDatasource. Adding or editing a
 * datasource opens a modal editor. While the tree is reselected afterwards, the
 * HandleSelectionChanged flag mutes selection events. The constructor calls the form model's
 * Begin, and End is called when the form closes.
 */
using System;
using System.Windows.Forms;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.SCADA.Forms.Forms.Datasources;
using Syrofen.SCADA.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Framework.Adapting;
using Syrofen.SCADA.Forms.UserControls;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Forms
{
    public partial class ScadaForm : SyrofenForm
    {
        public ScadaForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            // Selection events are handled by default; EditDatasource clears this flag only while
            // it reselects nodes itself.
            HandleSelectionChanged = true;

            // Opens the model's session before any control is built; SyrofenForm_Closed ends it
            // with End.
            formModel.Begin();

            InitializeComponent();

            InitializeHelpEx(buttonHelp, FormModel.HelpId);
        }

        protected override void InitializeBindings()
        {
            // The tree gets the model's shared tree control model, while each preview gets a newly
            // created model from the form model.
            scadaTreeViewControl.LoadUserControl(ScadaFormModel.ScadaTreeViewControlModel);
            historicalSignalPreviewUserControl.LoadUserControl(ScadaFormModel.NewHistoricalSignalPreviewUserControlModel());
            historicalDatasourcePreviewUserControl.LoadUserControl(ScadaFormModel.NewHistoricalDatasourcePreviewUserControlModel());
            realtimeDatasourcePreviewUserControl.LoadUserControl(ScadaFormModel.NewRealtimeDatasourcePreviewUserControlModel());
            realTimeSignalPreviewUserControl.LoadUserControl(ScadaFormModel.NewRealTimeSignalPreviewUserControlModel());
        }

        protected override void InitializeText()
        {
            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];

            this.Text = FormModel.Label;
        }

        protected override void InitializeEvents()
        {
            // Selection changes are subscribed here rather than in the designer, and DisposeEvents
            // removes the same handler, so the two must stay paired.
            scadaTreeViewControl.TreeNodeSelectionChanged += scadaTreeViewControl_TreeNodeSelectionChanged;
        }

        protected override void DisposeEvents()
        {
            scadaTreeViewControl.TreeNodeSelectionChanged -= scadaTreeViewControl_TreeNodeSelectionChanged;
        }

        protected override void InitializeVisually()
        {
            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["scadasignal"];
        }

        /// <summary>
        /// Opens the modal editor for a datasource node and returns true only when the user
        /// confirms with OK. The node is cast to IScadaDatasourceTreeNodeModel, so it must be a
        /// datasource node; its Type and Identifier give the datasource type and ID for the editor
        /// model. Afterwards the earlier selection is restored and its preview is shown again.
        /// </summary>
        private bool EditDatasource(ITreeNodeModel node, bool isNew)
        {
            Cursor = Cursors.WaitCursor;

            // Captured before the dialog so the same node can be reselected once the editor
            // closes.
            ScadaTreeNodeModelBase previousSelection = ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel as ScadaTreeNodeModelBase;
            IScadaDatasourceTreeNodeModel datasourceNodeModel = (IScadaDatasourceTreeNodeModel)node;
            ScadaDatasourceFormModelBase model = ScadaFormModel.NewDatasourceFormModel(datasourceNodeModel, ((ScadaDatasourceType)node.Type), (int)node.Identifier, isNew);
            ScadaDataSourceFormBase form = SCADAFormsLibrary.NewScadaDatasourceForm((ScadaDatasourceType)node.Type, model);

            // Puts the cursor back to the default once the editor has loaded.
            form.Load += DataSourceEditor_Load;

            // Zero IDs fall into ShowEditor's last branch, which hides and resets every preview
            // while the editor is open.
            ShowEditor(0, 0);
            var result = FormLibrary.ShowDialog(form, this, true);
            
            if (result == DialogResult.Cancel)
            {
                // A cancelled new node is removed from the tree, and whatever the tree selects
                // after the removal becomes the node to reselect.
                if(isNew)
                {
                    ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.RemoveElement(node);
                    previousSelection = ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel as ScadaTreeNodeModelBase;
                }
            }
            else
            {
                try
                {
                    // Mutes TreeNodeSelectionChanged so the temporary selections below do not each
                    // trigger SelectNode; the finally block turns handling back on even if a step
                    // throws.
                    HandleSelectionChanged = false;

                    // The parent, or the node itself when it has no parent, is selected and
                    // refreshed so the tree reloads that part after the edit; then the original
                    // node is selected again.
                    ITreeNodeModel selectParent = previousSelection;

                    if (previousSelection.Parent != null)
                    {
                        selectParent = previousSelection.Parent;
                    }

                    ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel = selectParent;
                    ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.RefreshSelectedNode();

                    ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel = previousSelection;
                }
                finally
                {
                    HandleSelectionChanged = true;
                }
            }

            // Shows the preview once here with no previous selection, because the muted events
            // above did not update the previews.
            SelectNode(previousSelection, null);

            // Any result other than OK, including Cancel, reports false.
            return result == DialogResult.OK;
        }

        /// <summary>
        /// Shows at most one preview, chosen from the IDs. For example, (3, 7) shows the historical
        /// signal preview when historical data is supported and otherwise the realtime one. (3, 0)
        /// shows the realtime datasource preview when realtime data is supported and otherwise the
        /// historical one. (0, 0) or (-1, -1) hides and resets all four.
        /// </summary>
        private void ShowEditor(int datasourceID, int signalID)
        {
            Cursor = Cursors.WaitCursor;

            historicalSignalPreviewUserControl.Visible = false;
            historicalDatasourcePreviewUserControl.Visible = false;
            realtimeDatasourcePreviewUserControl.Visible = false;
            realTimeSignalPreviewUserControl.Visible = false;
            // Repaints at once so the hidden previews disappear before the chosen one is
            // refreshed.
            Refresh();

            try
            {
                // A signal needs both IDs to be positive; historical data takes precedence, and if
                // neither kind is supported no preview is shown.
                if (datasourceID > 0 && signalID > 0)
                {
                    if(ScadaFormModel.SupportsHistoricalData())
                    {
                        historicalSignalPreviewUserControl.Visible = true;
                        historicalSignalPreviewUserControl.BringToFront();
                        historicalSignalPreviewUserControl.RefreshUserControl();
                        historicalSignalPreviewUserControl.Refresh();
                    }
                    else if (ScadaFormModel.SupportsRealtimeData())
                    {
                        realTimeSignalPreviewUserControl.ResetUI();

                        realTimeSignalPreviewUserControl.Visible = true;
                        realTimeSignalPreviewUserControl.BringToFront();
                        realTimeSignalPreviewUserControl.RefreshUserControl();
                        realTimeSignalPreviewUserControl.Refresh();
                    }
                }
                else if(datasourceID > 0)
                {
                    historicalSignalPreviewUserControl.Visible = false;
                    historicalSignalPreviewUserControl.ResetUI();

                    realTimeSignalPreviewUserControl.Visible = false;
                    realTimeSignalPreviewUserControl.ResetUI();

                    realtimeDatasourcePreviewUserControl.Visible = false;
                    realtimeDatasourcePreviewUserControl.ResetUI();

                    historicalDatasourcePreviewUserControl.Visible = false;
                    historicalDatasourcePreviewUserControl.ResetUI();

                    // Here realtime takes precedence, the reverse of the signal case, and the
                    // historical datasource preview is the fallback.
                    if (ScadaFormModel.SupportsRealtimeData())
                    {
                        realtimeDatasourcePreviewUserControl.Visible = true;
                        realtimeDatasourcePreviewUserControl.BringToFront();
                        realtimeDatasourcePreviewUserControl.ResetUI();
                        realtimeDatasourcePreviewUserControl.RefreshUserControl();
                    }
                    else
                    {
                        historicalDatasourcePreviewUserControl.Visible = true;
                        historicalDatasourcePreviewUserControl.BringToFront();
                        historicalDatasourcePreviewUserControl.ResetUI();
                        historicalDatasourcePreviewUserControl.RefreshUserControl();
                    }
                }
                else
                {
                    historicalSignalPreviewUserControl.Visible = false;
                    historicalSignalPreviewUserControl.ResetUI();

                    realTimeSignalPreviewUserControl.Visible = false;
                    realTimeSignalPreviewUserControl.ResetUI();

                    realtimeDatasourcePreviewUserControl.Visible = false;
                    realtimeDatasourcePreviewUserControl.ResetUI();

                    historicalDatasourcePreviewUserControl.Visible = false;
                    historicalDatasourcePreviewUserControl.ResetUI();
                }

                Refresh();
            }
            finally
            {
                // Always restores the default cursor, so a caller that wants a wait cursor after
                // this call must set it again.
                Cursor = Cursors.Default;
            }
        }
        
        /// <summary>
        /// A null selection clears all previews. Otherwise the node's IDs drive the model and the
        /// previews, and the previous selection is handed to CloseAndOpenDatasource.
        /// </summary>
        private void SelectNode(ITreeNodeModel selection, ITreeNodeModel previousSelection)
        {
            if(selection != null)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;

                    // The selection must implement IScadaTreeNodeModel, or the cast throws.
                    int datasourceID = ((IScadaTreeNodeModel)selection).DatasourceID;
                    int signalID = ((IScadaTreeNodeModel)selection).SignalID;

                    Cursor = Cursors.WaitCursor;
                    // The active IDs are set before ShowEditor, so the previews are refreshed
                    // after the model has the new selection.
                    ScadaFormModel.SetActiveID(datasourceID, signalID);

                    Cursor = Cursors.WaitCursor;
                    ShowEditor(datasourceID, signalID);

                    // ShowEditor resets the cursor in its finally block, so the wait cursor is set
                    // again for the datasource switch.
                    Cursor = Cursors.WaitCursor;
                    ScadaFormModel.CloseAndOpenDatasource(selection, previousSelection);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
            else
            {
                // Negative IDs reach ShowEditor's last branch and clear every preview.
                ShowEditor(-1, -1);
            }
        }

        private ScadaFormModel ScadaFormModel
        {
            get
            {
                // Null when the form was created with another kind of form model.
                return (FormModel as ScadaFormModel);
            }
        }

        /// <summary>
        /// Gate read by the selection-changed handler; it is false only inside EditDatasource's
        /// reselection.
        /// </summary>
        private bool HandleSelectionChanged
        {
            get;
            set;
        }

        private void scadaTreeViewControl_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
        {
            // Copied nodes are left to the copy events. Only a newly added node that the user
            // confirms with OK is refreshed and selected.
            if (!(e is TreeNodeCopiedEventArgs) && EditDatasource(e.NewNodeModel, true))
            {
                ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.RefreshSelectedNode();
                SelectNode(e.NewNodeModel, null);
            }
        }

        private void scadaTreeViewControl_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
        {
            ITreeNodeModel nodeModel = e.TreeNodeModel;

            // Editing a signal edits the datasource it belongs to, because EditDatasource expects
            // a datasource node.
            if(nodeModel.Type == (int)ScadaTreeNodeType.Signal)
            {
                nodeModel = ((TreeNodeModelBaseEx)nodeModel).Parent;
            }

            if (EditDatasource(nodeModel, false))
            {
                ScadaFormModel.ScadaTreeViewControlModel.RefreshSelectedNode();
            }
        }

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Saved settings are loaded before the base load logic runs; then the current
            // selection is shown with no previous selection.
            LoadFormSettings();

            base.SyrofenForm_Load(sender, e);

            SelectNode(ScadaFormModel.ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel, null);
        }

        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            // Settings are saved and the model session is ended before the base handler runs.
            SaveFormSettings();

            FormModel.End();
            base.SyrofenForm_Closed(sender, e); 
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so the caller of the dialog receives OK.
            DialogResult = DialogResult.OK;

            FormModel.Ok();

            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Clears the previews before the model cancels.
            ShowEditor(0, 0);

            DialogResult = DialogResult.Cancel;

            FormModel.Cancel();

            Close();
        }

        private void scadaTreeViewControl_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            // Ignored while EditDatasource reselects nodes itself.
            if(!HandleSelectionChanged)
            {
                return;
            }

            SelectNode(e.Selection, e.PreviousSelection);
        }

        private void DataSourceEditor_Load(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void scadaTreeViewControl_TreeNodeMenuRequested(object aobject, Framework.Windows.Forms.Components.TreeNodeMenuEventArgs e)
        {

        }

        private void scadaTreeViewControl_BeforeTreeNodeCopied(object sender, EventArgs e)
        {
            // Clears all previews before the copy, without calling the model's
            // CloseAndOpenDatasource.
            SelectNode(null, null);
        }

        private void scadaTreeViewControl_AfterTreeNodeCopied(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            // After the copy the selection is applied in full, including the datasource switch.
            SelectNode(e.Selection, e.PreviousSelection);
        }
    }
}
