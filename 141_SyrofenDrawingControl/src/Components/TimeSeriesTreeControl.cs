using System;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Resources;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.EditorModel.Support;
using Syrofen.Drawing.Control.EditorModel;
using Syrofen.Drawing.Control.Application;



namespace Syrofen.Drawing.Control.Components
{
	/// <summary>
    /// Summary description for TimeSeriesTreeControl.
	/// </summary>
	public class TimeSeriesTreeControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
	{
        public event TreeNodeSelectionChangedEventHandler 
            TreeNodeSelectionChanged;
        public event TreeNodeMenuRequestedHandler
            TreeNodeMenuRequested;
        public event EventHandler ReportClicked;

        private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewTimeSeries;
		private System.Windows.Forms.ToolStrip toolStripTimeSeriesControl;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonRename;
        private ToolStripButton toolStripButtonReport;
        private ToolStripButton toolStripButtonHelp;
        private bool m_boolIsAddingNode = new bool();

		/// <summary>
		/// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Constructors
        public TimeSeriesTreeControl()
        {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        #endregion

        #region Methods

        /// <summary>
        /// Clearing the selection first makes the second assignment a real change even when the
        /// first root was already selected, so selection handlers run again. Throws if the tree has
        /// no root nodes.
        /// </summary>
        public void SelectDefaultNode()
        {
            treeViewTimeSeries.TreeModel.SelectedNodeModel = null;
            treeViewTimeSeries.TreeModel.SelectedNodeModel = 
                treeViewTimeSeries.TreeModel.GetRootTreeNodeModels()[0];
        }

        /// <summary>
        /// Commits only the editor model of the selected series node; with nothing selected there
        /// is nothing to commit.
        /// </summary>
        public void Ok()
        {
            if ( treeViewTimeSeries.TreeModel.SelectedNodeModel != null )
            {
                ((TimeSeriesTreeNodeModelBase)treeViewTimeSeries.TreeModel.SelectedNodeModel).
                    TimeSeriesEditorModel.Commit();
            }
        }

        /// <summary>
        /// Base loading runs first so the control model is set before its HelpId is read for help
        /// wiring.
        /// </summary>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
            InitializeHelpEx(this, ((TimeSeriesTreeControlModel)amodelUserControl).HelpId);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the model given to LoadUserControl; it is only valid after loading and throws if
        /// another model type was loaded.
        /// </summary>
        public TimeSeriesTreeControlModel TimeSeriesTreeControlModel
        {
            get
            {
                return (TimeSeriesTreeControlModel)UserControlModel;
            }
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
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

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeSeriesTreeControl));
            this.treeViewTimeSeries = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.toolStripTimeSeriesControl = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripTimeSeriesControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewTimeSeries
            // 
            this.treeViewTimeSeries.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewTimeSeries.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.treeViewTimeSeries, "treeViewTimeSeries");
            this.treeViewTimeSeries.EditAfterAdd = true;
            this.treeViewTimeSeries.Name = "treeViewTimeSeries";
            this.treeViewTimeSeries.ReflectChildOrder = false;
            this.treeViewTimeSeries.TreeModel = null;
            this.treeViewTimeSeries.TreeViewImageList = null;
            // 
            // toolStripTimeSeriesControl
            // 
            this.toolStripTimeSeriesControl.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripTimeSeriesControl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonReport,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripTimeSeriesControl, "toolStripTimeSeriesControl");
            this.toolStripTimeSeriesControl.Name = "toolStripTimeSeriesControl";
            this.toolStripTimeSeriesControl.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripTimeSeriesControl_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Tag = "Rename";
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Tag = "Report";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // TimeSeriesTreeControl
            // 
            this.Controls.Add(this.treeViewTimeSeries);
            this.Controls.Add(this.toolStripTimeSeriesControl);
            this.Name = "TimeSeriesTreeControl";
            resources.ApplyResources(this, "$this");
            this.toolStripTimeSeriesControl.ResumeLayout(false);
            this.toolStripTimeSeriesControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Component SyrofenUserControl overrides
        /// <summary>
        /// The handlers wired here must match the ones removed in DisposeEvents, or the tree keeps
        /// references to this control.
        /// </summary>
        protected override void InitializeEvents()
        {
            // Wire the TreeViewControl events
            this.treeViewTimeSeries.TreeNodeAdded += new TreeNodeAddedEventHandler(treeViewTimeSeries_TreeNodeAdded);
            this.treeViewTimeSeries.TreeNodeRemoved += new TreeNodeRemovedEventHandler(treeViewTimeSeries_TreeNodeRemoved);
            this.treeViewTimeSeries.TreeNodeChanged += new TreeNodeChangedEventHandler(treeViewTimeSeries_TreeNodeChanged);
            this.treeViewTimeSeries.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(treeViewTimeSeries_TreeNodeSelectionChanged);
            this.treeViewTimeSeries.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(treeViewTimeSeries_TreeNodeMenuRequested);
            
            base.InitializeEvents();
        }

        protected override void DisposeEvents()
        {
            // Unsubscribing from an already disposed tree is skipped.
            if (!this.treeViewTimeSeries.IsDisposed)
            {
                // Unwire the TreeViewControl events
                this.treeViewTimeSeries.TreeNodeAdded -= new TreeNodeAddedEventHandler(treeViewTimeSeries_TreeNodeAdded);
                this.treeViewTimeSeries.TreeNodeRemoved -= new TreeNodeRemovedEventHandler(treeViewTimeSeries_TreeNodeRemoved);
                this.treeViewTimeSeries.TreeNodeChanged -= new TreeNodeChangedEventHandler(treeViewTimeSeries_TreeNodeChanged);
                this.treeViewTimeSeries.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(treeViewTimeSeries_TreeNodeSelectionChanged);
                this.treeViewTimeSeries.TreeNodeMenuRequested -= new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(treeViewTimeSeries_TreeNodeMenuRequested);
            }
            
            base.DisposeEvents();
        }

        protected override void InitializeText()
        {
            this.toolStripButtonNew.ToolTipText = TextManager.Current["toolTipNew"];
            this.toolStripButtonDelete.ToolTipText = TextManager.Current["toolTipDelete"];
            this.toolStripButtonRename.ToolTipText = TextManager.Current["toolTipRename"];
            this.toolStripButtonReport.ToolTipText = TextManager.Current["tooltipReport"];
            this.toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
        }

        /// <summary>
        /// Without a tree model (bindings not yet set up) the toolbar keeps its designer state.
        /// </summary>
        protected override void InitializeVisually()
        {
            if (this.treeViewTimeSeries.TreeModel == null) return;

            // Create an ImageList
            ImageList imageListToolStrip = new ImageList();
            // Image order here fixes the ImageIndex values set below: new 0, delete 1, rename 2,
            // report 3, help 4.
            imageListToolStrip.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
            imageListToolStrip.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
            imageListToolStrip.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["rename"]);
            imageListToolStrip.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["report"]);
            imageListToolStrip.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);

            // Set up the Toolbar
            this.toolStripTimeSeriesControl.ImageList = imageListToolStrip;
            this.toolStripButtonNew.ImageIndex = 0;
            this.toolStripButtonDelete.ImageIndex = 1;
            this.toolStripButtonRename.ImageIndex = 2;
            this.toolStripButtonReport.ImageIndex = 3;
            this.toolStripButtonHelp.ImageIndex = 4;
            this.toolStripButtonNew.Enabled = true;
            // Only New starts enabled; the others wait for a selection, which RefreshBoundControls
            // evaluates.
            this.toolStripButtonDelete.Enabled = false;
            this.toolStripButtonRename.Enabled = false;
            this.toolStripButtonReport.Enabled = false;
        }


        /// <summary>
        /// With no model or no selection the buttons keep their current state. Help is never
        /// touched here, so it stays enabled.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            if ( treeViewTimeSeries.TreeModel != null && treeViewTimeSeries.TreeModel.SelectedNodeModel != null )
            {
                this.toolStripButtonNew.Enabled =
                    this.treeViewTimeSeries.TreeModel.AllowNew(this.treeViewTimeSeries.TreeModel.SelectedNodeModel) &&
                    this.Enabled;
                this.toolStripButtonDelete.Enabled =
                    this.treeViewTimeSeries.TreeModel.AllowRemove(this.treeViewTimeSeries.TreeModel.SelectedNodeModel) &&
                    this.Enabled;
                this.toolStripButtonRename.Enabled =
                    this.treeViewTimeSeries.TreeModel.AllowLabelEdit(this.treeViewTimeSeries.TreeModel.SelectedNodeModel) &&
                    this.Enabled;
                // Report follows the label-edit permission, the same rule as Rename.
                this.toolStripButtonReport.Enabled =
                    this.treeViewTimeSeries.TreeModel.AllowLabelEdit(this.treeViewTimeSeries.TreeModel.SelectedNodeModel) &&
                    this.Enabled;
            }
        }

        /// <summary>
        /// Initializes the bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Builds the tree image list and a map from element type ID to image index before
            // handing the model to the tree.
            HmIDCollection domainElementTypeIDs = TimeSeriesTreeControlModel.GetSupportDomainElementTypes();

            // Create hashtable for ImageListMap
            IHmIDToObjectDictionary imageListMap = new HmIDToObjectHashtable(domainElementTypeIDs.Count);

            // Create an ImageList
            ImageList imageListTree = new ImageList();
            // Index 0 is the "new" icon, so element type images start at index 1; with types 5 and
            // 8 the map gets 5→1 and 8→2.
            imageListTree.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
            for (int i = 0; i < domainElementTypeIDs.Count; i++)
            {
                int elementTypeID = domainElementTypeIDs[i];
                imageListTree.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current[StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName(elementTypeID)]);
                // The index of the image just added is the count minus one.
                int dwTMP = imageListTree.Images.Count - 1;
                imageListMap[elementTypeID] = dwTMP;
            }

            // Update the model's ImageListMap so it can update node images
            TimeSeriesTreeControlModel.TimeSeriesTreeEditorModel.ImageListMap = imageListMap;
            this.treeViewTimeSeries.TreeViewImageList = imageListTree;
            this.treeViewTimeSeries.TreeModel = TimeSeriesTreeControlModel.TimeSeriesTreeEditorModel;
            this.treeViewTimeSeries.InitializeTree();
        }

        /// <summary>
        /// Shows the attribute selection dialog for the element type; returns true only on OK, and
        /// the field is null otherwise.
        /// </summary>
        private bool GetAssociatedAttribute( DomainElementType elementType , out IResultField associatedField )
        {
            TimeSeriesSelectAssociatedAttributesFormModel model = TimeSeriesTreeControlModel.NewTimeSeriesSelectAssociatedAttributesFormModel(elementType);
            TimeSeriesSelectAssociatedAttributesForm form = new TimeSeriesSelectAssociatedAttributesForm(model);
            form.StartPosition = FormStartPosition.CenterParent;
            bool boolCancel = true;
            associatedField = null;

            if ( FormLibrary.ShowDialog(form, TimeSeriesTreeControlModel.OwnerWindow, false) == DialogResult.OK )
            {
                boolCancel = false;
                associatedField = model.AssociatedAttribute;
            }

            // The dialog is disposed on both outcomes after its result has been read.
            form.Dispose();

            return !boolCancel;
        }

        private void OnReportClicked()
        {
            if (ReportClicked != null) ReportClicked(this, EventArgs.Empty);
        }

        private void OnTreeNodeMenuRequested(
            object aobject,
            TreeNodeMenuEventArgs e)
        {
            if (TreeNodeMenuRequested != null)
                TreeNodeMenuRequested(aobject, e);
        }

        #endregion //Component SyrofenUserControl overrides

        #region TreeViewControlTimeSeries events

        private void treeViewTimeSeries_TreeNodeAdded(
            object aobject,
            TreeNodeAddedEventArgs e)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Info, this, "treeViewControlTimeSeries_TreeNodeAdded", e.NewNodeModel.ToString());
        }

        private void treeViewTimeSeries_TreeNodeRemoved( object aobject, TreeNodeRemovedEventArgs e )
        {
            TraceLibrary.WriteLine( HmTraceLevel.Info , this , "treeViewTimeSeries_TreeNodeRemoved" );
        }

        private void treeViewTimeSeries_TreeNodeChanged( object aobject, TreeNodeChangedEventArgs e )
        {
        }

        private void treeViewTimeSeries_TreeNodeMenuRequested(
            object aobject,
            TreeNodeMenuEventArgs e)
        {
            // Every node here is assumed to be a series node; the cast throws for any other model.
            TimeSeriesTreeNodeModelBase tsNode = (TimeSeriesTreeNodeModelBase)e.Node;

            // For nodes that accept new items, the first default menu entry is replaced by an
            // "Add" entry that goes through the attribute dialog.
            if (tsNode.AllowNew())
            {
                e.ContextMenu.MenuItems.RemoveAt(0);
                e.ContextMenu.MenuItems.Add(
                    0,
                    new MenuItem(TextManager.Current["Add"],
                    new EventHandler(AddTimeSeries)));
            }

            // The local handling runs before outside subscribers, so they see the menu already
            // changed.
            OnTreeNodeMenuRequested(this, e);
        }

        private void treeViewTimeSeries_TreeNodeSelectionChanged(
            object aobject,
            TreeNodeSelectionChangedEventArgs e)
        {
            // A cleared selection (null) is ignored: buttons keep their state and subscribers are
            // not told.
            if (e.Selection != null)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Info, this,"treeViewTimeSeries_TreeNodeSelectionChanged", e.Selection.ToString() );
                RefreshBoundControls();

                ((TimeSeriesTreeNodeModelBase)e.Selection).TimeSeriesEditorModel.
                    InitializeAssociatedAttribute((int)e.Selection.Identifier);

                if (TreeNodeSelectionChanged != null)
                    TreeNodeSelectionChanged(aobject, e);
            }
        }

        #endregion // TreeViewControlTimeSeries events

        #region Component Event Handlers

        /// <summary>
        /// Handles the ItemClicked event of the toolStripTimeSeriesControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
        private void toolStripTimeSeriesControl_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Info, this, "toolBarTimeSeriesControl_ButtonClick");

            // May be null; each action checks permission or null before using it, except Report
            // and Help, which do not need a node.
            ITreeNodeModel selectedNodeModel = treeViewTimeSeries.TreeModel.SelectedNodeModel;

            // Dispatches on the Tag strings set in InitializeComponent; renaming a tag breaks its
            // button.
            switch ((string)e.ClickedItem.Tag)
            {
                case "New":
                    if (treeViewTimeSeries.TreeModel.AllowNew(selectedNodeModel))
                        AddTimeSeries(this, EventArgs.Empty);
                    break;
                case "Delete":
                    if (treeViewTimeSeries.TreeModel.AllowRemove(selectedNodeModel))
                        treeViewTimeSeries.TreeModel.RemoveElement(selectedNodeModel);
                    break;
                case "Rename":
                    // Both the model and the visible tree node must be selected, since BeginEdit
                    // acts on the TreeView node.
                    bool boolNodeExists = selectedNodeModel != null && treeViewTimeSeries.TreeView.SelectedNode != null;
                    if (boolNodeExists)
                    {
                        if (treeViewTimeSeries.TreeModel.AllowLabelEdit(selectedNodeModel))
                        {
                            treeViewTimeSeries.TreeView.SelectedNode.BeginEdit();
                        }
                    }
                    break;
                case "Report":
                    OnReportClicked();
                    break;
                case "Help":
                    HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.Detail, TimeSeriesTreeControlModel.HelpId);
                    break;
                default:
                    TraceLibrary.WriteLine(HmTraceLevel.Info, this, "toolBarTimeSeriesControl_ButtonClick", "Default button");
                    break;
            }
        }

        /// <summary>
        /// Used by the New button and the context menu "Add" entry. A cancelled dialog adds
        /// nothing.
        /// </summary>
        private void AddTimeSeries(object sender, EventArgs e)
        {
            IsAddingNode = true;
            TimeSeriesTreeEditorModel tsTreeEditorModel = TimeSeriesTreeControlModel.TimeSeriesTreeEditorModel;
            // Assumes a series node is selected; a null selection throws here.
            TimeSeriesTreeNodeModelBase tsTreeNodeModelBase = (TimeSeriesTreeNodeModelBase)tsTreeEditorModel.SelectedNodeModel;
            IResultField associatedField;

            if (GetAssociatedAttribute(tsTreeNodeModelBase.DomainElementType, out associatedField))
            {
                ((TimeSeriesTreeNodeModelBase)tsTreeEditorModel.SelectedNodeModel).
                    TimeSeriesEditorModel.
                    SetAssociatedAttribute(associatedField.Name,
                    associatedField.ResultRecordType.Name,
                    // No data unit is encoded yet (an encoding without the valid mark), so the
                    // new series reads its data in the attribute's storage unit until a unit
                    // is chosen.
                    new DataUnitEncoder(0));

                tsTreeEditorModel.AddElement(tsTreeNodeModelBase, (int)Syrofen.Domain.SupportElementType.TimeSeries);
            }
            // Not reset if anything above throws, so the flag can stay true.
            IsAddingNode = false;
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether this instance is adding node.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is adding node; otherwise, <c>false</c>.
        /// </value>
        private bool IsAddingNode
        {
            get
            {
                return m_boolIsAddingNode;
            }
            set
            {
                m_boolIsAddingNode = value;
            }
        }
    }
    public class TimeSeriesTreeNodeSelectionChangedEventArgs :
        EventArgs
    {
        TimeSeriesEditorModel m_TimeSeriesEditorModel;

        public TimeSeriesTreeNodeSelectionChangedEventArgs(TimeSeriesEditorModel editorModel)
        {
            m_TimeSeriesEditorModel = editorModel;
        }

        public TimeSeriesEditorModel TimeSeriesEditorModel
        {
            get
            {
                return m_TimeSeriesEditorModel;
            }
        }
    }
}
