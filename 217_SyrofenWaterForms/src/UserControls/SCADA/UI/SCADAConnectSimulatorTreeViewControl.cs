/*
 * Hosts a tree view bound to the SCADA simulator tree model and turns tree activity into calls on
 * that model or into events for the parent form. InitializeBindings hands the model's tree to the
 * inner TreeViewControlEx, InitializeVisually gives it icons, and InitializeEvents subscribes to
 * six select requests on the tree model, which come back out as this control's events of the same
 * names. Handlers for the inner tree forward selection changes, send node edits to the control
 * model's editor for each node kind, refresh and select the parent after a removal, and add zoom
 * and isolate entries to context menus. DisposeEvents undoes the subscriptions only while the
 * control model is not disposed.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA.UI;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;

namespace Syrofen.Water.Forms.UserControls.SCADA.UI
{
    public partial class SCADAConnectSimulatorTreeViewControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
    {
        /// <summary>
        /// Each of these six events repeats the tree model's event of the same name, raised with
        /// this control as sender, except SelectControlOverrideRequested, which keeps the tree
        /// model's sender.
        /// </summary>
        public event EventHandler SelectPipeBreakRequested;

        public event EventHandler SelectFireDemandRequested;

        public event EventHandler SelectControlOverrideRequested;

        public event EventHandler SelectDemandAdjustmentRequested;

        public event EventHandler SelectShutdownRequested;

        public event EventHandler SelectPowerOutageRequested;

        /// <summary>
        /// Raised in two ways: when the inner tree reports a selection change, and on demand
        /// through TriggerTreeNodeSelectionChanged.
        /// </summary>
        public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;

        public SCADAConnectSimulatorTreeViewControl()
        {
            // Creates the inner tree and wires its six node events; its TreeModel stays null until
            // InitializeBindings assigns one.
            InitializeComponent();
        }

        /// <summary>
        /// Commits the scada tree model if it is not null.
        /// </summary>
        public void Commit()
        {
            // The designer sets TreeModel to null, so before InitializeBindings runs there is
            // nothing to commit and the call is skipped.
            if (treeViewControlSCADA.TreeModel != null)
            {
                treeViewControlSCADA.TreeModel.Commit();
            }
        }

        /// <summary>
        /// Triggers the TreeNodeSelectionChanged event.  This notifies any attached event listeners that the treenodes selection has changed.
        /// </summary>
        public void TriggerTreeNodeSelectionChanged()
        {
            if (TreeNodeSelectionChanged != null)
            {
                // The event args carry only the node selected now, which may be null; listeners
                // get this control as sender, unlike the forwarded case, where the inner tree's
                // sender is kept.
                TreeNodeSelectionChanged(this, new TreeNodeSelectionChangedEventArgs(treeViewControlSCADA.TreeModel.SelectedNodeModel));
            }
        }

        /// <summary>
        /// Zooms to the selected node in the tree.
        /// </summary>
        public void ZoomToSelectedNode()
        {
            if (treeViewControlSCADA.TreeModel.SelectedNodeModel != null)
            {
                // Only simulator nodes can zoom; any other node type gives null here and nothing
                // happens.
                SCADAConnectSimulatorTreeNodeModelBase selectedNode = treeViewControlSCADA.TreeModel.SelectedNodeModel as SCADAConnectSimulatorTreeNodeModelBase;

                if (selectedNode != null && selectedNode.CanZoom())
                {
                    selectedNode.ZoomTo();
                }
            }
        }

        public void IsolatePipeForSelectedNode()
        {
            // The owner window is read through the control model's project chain before the node
            // type is known, and is then passed to the isolate call.
            object ownerWindow = SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.Project.ProjectManager.
                                 ApplicationModel.UserInterface.OwnerWindow;

            // Pipe break nodes isolate the break and shutdown nodes isolate the pipe; any other
            // selection, or none, does nothing.
            if (treeViewControlSCADA.TreeModel.SelectedNodeModel is PipeBreakTreeNodeModel)
            {
                ((PipeBreakTreeNodeModel)treeViewControlSCADA.TreeModel.SelectedNodeModel).IsolateBreak(ownerWindow);
            }
            else if (treeViewControlSCADA.TreeModel.SelectedNodeModel is ShutdownTreeNodeModel)
            {
                ((ShutdownTreeNodeModel)treeViewControlSCADA.TreeModel.SelectedNodeModel).IsolatePipe(ownerWindow);
            }
        }

        /// <summary>
        /// Edits the selected node in the tree.
        /// </summary>
        public void EditSelectedNode()
        {
            treeViewControlSCADA.EditSelectedNode();
        }

        /// <summary>
        /// Deletes the selected node in the tree.
        /// </summary>
        public void DeleteSelectedNode()
        {
            treeViewControlSCADA.DeleteSelectedNode();
        }

        /// <summary>
        /// Expands all of the elements in the tree.
        /// </summary>
        public void ExpandAll()
        {
            treeViewControlSCADA.ExpandAll();
        }

        /// <summary>
        /// Collapses all of the elements in the tree.
        /// </summary>
        public void CollapseAll()
        {
            treeViewControlSCADA.CollapseAll();
        }

        protected override void InitializeBindings()
        {
            // The model is assigned first, and InitializeTree is then called on the tree that now
            // holds it.
            treeViewControlSCADA.TreeModel = SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel;
            treeViewControlSCADA.InitializeTree();
        }

        protected override void InitializeVisually()
        {
            //Set up the ImageList
            ImageList scadaTreeViewImageList = new ImageList();
            // Icons go in as pairs, normal then disabled, so each normal icon lands at an even
            // index with its disabled form right after it: root at 0 and 1, demand adjustments at
            // 2 and 3, through outage at 12 and 13. Adding or reordering one shifts the index of
            // every icon after it.
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["ScadaSimTreeRoot"]);
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["ScadaSimTreeRootDisabled"]);

            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["DemandAdjustments"]);
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["DemandAdjustmentsDisabled"]);

            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["ControlOverrides"]);
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["ControlOverridesDisabled"]);

            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["PipeBreak2"]);
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["PipeBreak2Disabled"]);

            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["Fire6_256"]);
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["Fire6_256_Disabled"]);

            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["pipeshutdown"]);
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["pipeshutdowndisabled"]);

            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["outage"]);
            scadaTreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["outagedisabled"]);

            // The list is attached only after all fourteen icons are added.
            treeViewControlSCADA.TreeViewImageList = scadaTreeViewImageList;
        }

        protected override void InitializeEvents()
        {
            // Each subscription sends a tree model request to its handler below, which raises this
            // control's matching event.
            SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectPipeBreakRequested += new EventHandler(SCADAConnectSimulatorTreeModel_SelectPipeBreakRequested);
            SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectFireDemandRequested += new EventHandler(SCADAConnectSimulatorTreeModel_SelectFireDemandRequested);
            SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectControlOverrideRequested += new EventHandler(SCADAConnectSimulatorTreeModel_SelectControlOverrideRequested);
            SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectDemandAdjustmentRequested += new EventHandler(SCADAConnectSimulatorTreeModel_SelectDemandAdjustmentRequested);
            SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectShutdownRequested += new EventHandler(SCADAConnectSimulatorTreeModel_SelectShutdownRequested);
            SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectPowerOutageRequested += new EventHandler(SCADAConnectSimulatorTreeModel_SelectPowerOutageRequested);
        }

        protected override void DisposeEvents()
        {
            // The tree model is reached through the control model, so the handlers are removed
            // only while that model is not yet disposed. Removing with a new delegate works
            // because delegates compare equal by target and method.
            if (!SCADAConnectSimulatorTreeViewControlModel.IsDisposed)
            {
                SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectPipeBreakRequested -= new EventHandler(SCADAConnectSimulatorTreeModel_SelectPipeBreakRequested);
                SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectFireDemandRequested -= new EventHandler(SCADAConnectSimulatorTreeModel_SelectFireDemandRequested);
                SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectControlOverrideRequested -= new EventHandler(SCADAConnectSimulatorTreeModel_SelectControlOverrideRequested);
                SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectDemandAdjustmentRequested -= new EventHandler(SCADAConnectSimulatorTreeModel_SelectDemandAdjustmentRequested);
                SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectShutdownRequested -= new EventHandler(SCADAConnectSimulatorTreeModel_SelectShutdownRequested);
                SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.SelectPowerOutageRequested -= new EventHandler(SCADAConnectSimulatorTreeModel_SelectPowerOutageRequested);
            }
        }

        /// <summary>
        /// Each On method raises its event only when there are subscribers, so a request with no
        /// listener does nothing.
        /// </summary>
        private void OnSelectShutdownRequested()
        {
            if (SelectShutdownRequested != null)
            {
                SelectShutdownRequested(this, EventArgs.Empty);
            }
        }

        private void OnSelectPowerOutageRequested()
        {
            if (SelectPowerOutageRequested != null)
            {
                SelectPowerOutageRequested(this, EventArgs.Empty);
            }
        }

        private void OnSelectPipeBreakRequested()
        {
            if (SelectPipeBreakRequested != null)
            {
                SelectPipeBreakRequested(this, EventArgs.Empty);
            }
        }

        private void OnSelectFireDemandRequested()
        {
            if (SelectFireDemandRequested != null)
            {
                SelectFireDemandRequested(this, EventArgs.Empty);
            }
        }

        private void OnSelectControlOverrideRequested(object mode)
        {
            if (SelectControlOverrideRequested != null)
            {
                // The mode passed in is the tree model's sender, and it becomes the sender
                // listeners receive instead of this control.
                SelectControlOverrideRequested(mode, EventArgs.Empty);
            }
        }

        private void OnSelectDemandAdjustmentRequested()
        {
            if (SelectDemandAdjustmentRequested != null)
            {
                SelectDemandAdjustmentRequested(this, EventArgs.Empty);
            }
        }

        private SCADAConnectSimulatorTreeViewControlModel SCADAConnectSimulatorTreeViewControlModel
        {
            get
            {
                // Yields null when the base UserControlModel is not a
                // SCADAConnectSimulatorTreeViewControlModel.
                return UserControlModel as SCADAConnectSimulatorTreeViewControlModel;
            }
        }
  
        private void treeViewControlSCADA_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
        {
            // Menu items are added only for simulator nodes; other nodes keep the menu the inner
            // tree built.
            SCADAConnectSimulatorTreeNodeModelBase connectTreeNodeModelBase = e.Node as SCADAConnectSimulatorTreeNodeModelBase;

            if (connectTreeNodeModelBase != null)
            {
                if (connectTreeNodeModelBase.CanZoom())
                {
                    // The item's Tag holds the node so the click handler can act on it without
                    // reading the current selection.
                    TaggedMenuItem zoomMenuItem = new TaggedMenuItem(StringLibrary.StripAmpersands(TextManager.Current["ZoomToElement"]), 
                                                                     HandleZoomToElement);
                    zoomMenuItem.Tag = connectTreeNodeModelBase;


                    // Zoom goes in at 0 and a separator at 1; an isolate item inserted next at 1
                    // pushes the separator to 2, giving zoom, isolate, separator, then the items
                    // already there.
                    e.ContextMenu.MenuItems.Add(0, zoomMenuItem);
                    e.ContextMenu.MenuItems.Add(1, new MenuItem("-"));

                    // Isolate entries are added only for nodes that can zoom, and only for pipe
                    // break or shutdown nodes.
                    if (connectTreeNodeModelBase is PipeBreakTreeNodeModel)
                    {
                        zoomMenuItem = new TaggedMenuItem(StringLibrary.StripAmpersands(TextManager.Current["IsolateBreakCommand"]), 
                                                          HandleIsolateBreak);
                        zoomMenuItem.Tag = connectTreeNodeModelBase;
                        e.ContextMenu.MenuItems.Add(1, zoomMenuItem);
                    }
                    else if (connectTreeNodeModelBase is ShutdownTreeNodeModel)
                    {
                        zoomMenuItem = new TaggedMenuItem(StringLibrary.StripAmpersands(TextManager.Current["IsolateShutdownCommand"]),
                                                          HandleIsolateShutdown);
                        zoomMenuItem.Tag = connectTreeNodeModelBase;
                        e.ContextMenu.MenuItems.Add(1, zoomMenuItem);
                    }
                }


                // When the tree model allows editing, the last menu item, whichever it is after
                // the insertions above, is relabelled with the scadaEdit text.
                if (treeViewControlSCADA.TreeModel.AllowEdit(connectTreeNodeModelBase))
                {
                    e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["scadaEdit"];
                }
            }
        }


        private void HandleIsolateBreak(object sender, EventArgs e)
        {
            object ownerWindow = SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.Project.ProjectManager.
                                 ApplicationModel.UserInterface.OwnerWindow;

            // The Tag was set to a PipeBreakTreeNodeModel when the menu was built, so the cast
            // gets back that node.
            TaggedMenuItem menu = sender as TaggedMenuItem;
            ((PipeBreakTreeNodeModel)menu.Tag).IsolateBreak(ownerWindow);
        }

        private void HandleIsolateShutdown(object sender, EventArgs e)
        {
            object ownerWindow = SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.Project.ProjectManager.
                                 ApplicationModel.UserInterface.OwnerWindow;

            // The Tag was set to a ShutdownTreeNodeModel when the menu was built, so the cast gets
            // back that node.
            TaggedMenuItem menu = sender as TaggedMenuItem;
            ((ShutdownTreeNodeModel)menu.Tag).IsolatePipe(ownerWindow);
        }


        private void HandleZoomToElement(object sender, EventArgs e)
        {
            // Zooms to the node stored in the Tag, not the current selection, which may have
            // changed since the menu opened.
            TaggedMenuItem menu = sender as TaggedMenuItem;
            ((SCADAConnectSimulatorTreeNodeModelBase)menu.Tag).ZoomTo();
        }

        private void treeViewControlSCADA_TreeNodeSelectionChanged(object aobject, 
                                                                   TreeNodeSelectionChangedEventArgs e)
        {
            // Forward the event up
            if (TreeNodeSelectionChanged != null)
            {
                // Forwarded with the inner tree's sender and the same args, before the position
                // update below runs.
                TreeNodeSelectionChanged(aobject, e);
            }

            // Execute existing functionality as well
            if (e.Selection != null && 
                e.Selection != e.PreviousSelection)
            {
                // Reselecting the same node, or clearing the selection, skips this step. Otherwise
                // the node's CollectionRowID is handed back to its own SetPosition.
                SCADAConnectSimulatorTreeNodeModelBase selection = e.Selection as SCADAConnectSimulatorTreeNodeModelBase;
                int position = selection.CollectionRowID;

                selection.SetPosition(position);
            }
        }

        private void treeViewControlSCADA_TreeNodeRemoved(object aobject, 
                                                          TreeNodeRemovedEventArgs e)
        {
            // A node with no parent path has no parent to refresh or select, so nothing happens.
            if (e.ParentPath != null && 
                e.ParentPath.Length > 0)
            {
                // Refresh the parent since it contains the operational summary
                ITreeNodeModel parentNode = e.NodePath[e.ParentPath.Length - 1];
                // The parent is the NodePath entry just before the removed node: with a ParentPath
                // of length 2, NodePath[1] is used. It is refreshed with all change types, with
                // false passed as the last argument.
                SCADAConnectSimulatorTreeViewControlModel.SCADAConnectSimulatorTreeModel.RefreshNode(
                    parentNode,
                    TreeNodeChangedType.All,
                    false);

                // Select the parent node
                treeViewControlSCADA.TreeModel.SelectedNodeModel = parentNode;
            }
        }

        private void treeViewControlSCADA_TreeNodeSelectionEdited(object aobject, 
                                                          TreeNodeSelectionEditedEventArgs e)
        {
            // Both a group node and a single node of one kind open the same editor in the control
            // model; for example, PipeBreaks and PipeBreak both call EditPipeBreaks.
            ITreeNodeModel editedNode = e.TreeNodeModel;
            if (editedNode != null)
            {
                switch ((SCADAConnectNodeType)editedNode.Type)
                {
                    case SCADAConnectNodeType.PipeBreaks:
                    case SCADAConnectNodeType.PipeBreak:
                        SCADAConnectSimulatorTreeViewControlModel.EditPipeBreaks();
                        break;
                    case SCADAConnectNodeType.Fires:
                    case SCADAConnectNodeType.Fire:
                        SCADAConnectSimulatorTreeViewControlModel.EditFireDemand();
                        break;
                    case SCADAConnectNodeType.ControlOverrides:
                    case SCADAConnectNodeType.ControlOverride:
                        SCADAConnectSimulatorTreeViewControlModel.EditControlOverrides();
                        break;
                    case SCADAConnectNodeType.DailyDemandAdjustments:
                    case SCADAConnectNodeType.DailyDemandAdjustment:
                    case SCADAConnectNodeType.DailyUnitDemandAdjustment:
                        // Demand adjustments have three node types, so the type is passed on for
                        // the editor to tell them apart.
                        SCADAConnectSimulatorTreeViewControlModel.EditDemandAdjustments((SCADAConnectNodeType)editedNode.Type);
                        break;
                    case SCADAConnectNodeType.Shutdowns:
                    case SCADAConnectNodeType.Shutdown:
                        SCADAConnectSimulatorTreeViewControlModel.EditShutdowns();
                        break;
                    case SCADAConnectNodeType.PowerOutages:
                    case SCADAConnectNodeType.PowerOutage:
                        SCADAConnectSimulatorTreeViewControlModel.EditPowerOutages();
                        break;

                    // Node types not listed here, such as the root, open no editor.
                    default:
                        break;
                }
            }
        }

        private void treeViewControlSCADA_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
        {
        }

        private void treeViewControlSCADA_TreeNodeChanged(object aobject,
                                                         TreeNodeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Each tree model handler calls its matching On method and drops the tree model's sender,
        /// except the control override handler, which passes it on.
        /// </summary>
        private void SCADAConnectSimulatorTreeModel_SelectShutdownRequested(object sender, 
                                                                            EventArgs e)
        {
            OnSelectShutdownRequested();
        }

        private void SCADAConnectSimulatorTreeModel_SelectPowerOutageRequested(object sender,
                                                                               EventArgs e)
        {
            OnSelectPowerOutageRequested();
        }

        private void SCADAConnectSimulatorTreeModel_SelectPipeBreakRequested(object sender, 
                                                                EventArgs e)
        {
            OnSelectPipeBreakRequested();
        }

        private void SCADAConnectSimulatorTreeModel_SelectFireDemandRequested(object sender, 
                                                                EventArgs e)
        {
            OnSelectFireDemandRequested();
        }

        private void SCADAConnectSimulatorTreeModel_SelectControlOverrideRequested(object sender, 
                                                                EventArgs e)
        {
            // The sender is passed on as the mode for listeners of SelectControlOverrideRequested.
            OnSelectControlOverrideRequested(sender);
        }

        private void SCADAConnectSimulatorTreeModel_SelectDemandAdjustmentRequested(object sender, 
                                                                    EventArgs e)
        {
            OnSelectDemandAdjustmentRequested();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, when disposing is true;
            // the base Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
