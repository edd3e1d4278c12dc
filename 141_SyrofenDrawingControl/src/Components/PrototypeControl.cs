/*
 * Shows the prototypes of the current project as a tree with a toolbar and a context menu, and
 * turns each click into a call on the prototype application model, which is reached by casting
 * UserControlModel. LoadUserControl binds the tree to the model's tree editor. InitializeEvents
 * subscribes to the project channels and the tree's events, and DisposeEvents removes the same
 * handlers. InitializeVisually builds the toolbar images and starts with the UI disabled until a
 * project opens. SetupToolbarState decides which buttons are enabled from the selected node's
 * type, and the context menu is built from those same Enabled flags, so the toolbar state has to
 * be current before a menu is requested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syrofen.Framework.Windows.Forms.Components;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Framework.Application;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Control.Application;



// *********************************************************
#pragma warning disable 1591    // Disables "Missing XML comment" warning.  Design review required.
#pragma warning disable 1573    // Disables "Parameter has no matching param tag in the XML comment" warning.
#pragma warning disable 1570    // Disables "XML comment has badly formed XML" warning.
// *********************************************************

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// Syrofen user control to perform CRUD operations on a bunch of things
    /// </summary>
    public class PrototypeControl : SyrofenDockingUserControl
    {
        #region Fields (3)

        /// <summary>
        /// Tree view that shows the prototype tree. LoadUserControl binds it to
        /// PrototypeTreeEditorModel, and selection, labels and expansion are all read and written
        /// through its TreeModel.
        /// </summary>
        private TreeViewControlEx treeViewControl;
        private ToolStripEx toolStripPrototypeManager;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonMakeCurrent;
        private System.Windows.Forms.ToolStripButton toolStripButtonReport;
        private System.Windows.Forms.ToolStripButton toolStripButtonExpandAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonCollapseAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        /// <summary>
        /// Owns the toolbar ImageList and the tree image list. It starts as null because
        /// InitializeComponent never assigns it, InitializeVisually creates it on demand, and
        /// Dispose releases it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Constructor
        /// </summary>
        public PrototypeControl()
        {
            // Builds the tree and toolbar and wires ItemClicked and ConfirmDeleteRequested. The
            // model-dependent handlers are attached later in InitializeEvents, because the model
            // is not available yet.
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods (18)

        // Public Methods (11) 

        /// <summary>
        /// Reset the prototype application model.
        /// </summary>
        public void Reset()
        {
            // Only the model is reset. The tree is not refreshed here.
            PrototypeUserControlModel.Reset();
        }

        /// <summary>
        /// Associates usercontrol with an application model.
        /// </summary>
        /// <param name="amodelUserControl">Usercontrol to load</param>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            // The base call runs first because the next line reads PrototypeUserControlModel,
            // which casts UserControlModel, so the model must already be associated.
            base.LoadUserControl(amodelUserControl);

            // Binds the tree to the model's tree editor. The selection and expansion helpers below
            // depend on the tree having this model.
            treeViewControl.InitializeTree(PrototypeUserControlModel.PrototypeTreeEditorModel);
        }


        /// <summary>
        /// Add a prototype.
        /// </summary>
        public void AddPrototype()
        {
            // Same steps as the toolbar's New handler. The explicit Refresh redraws the tree after
            // the model adds the element.
            PrototypeUserControlModel.AddPrototypeElement();
            treeViewControl.Refresh();
        }

        /// <summary>
        /// Delete a prototype.
        /// </summary>
        public void DeletePrototype()
        {
            // Deletes through the model directly. The toolbar and context-menu Delete instead call
            // treeViewControl.DeleteSelectedNode, which is the path that the
            // ConfirmDeleteRequested prompt is wired to.
            PrototypeUserControlModel.DeletePrototypeElement();
            treeViewControl.Refresh();
        }

        /// <summary>
        /// Selects the supplied prototype 
        /// </summary>
        /// <param name="node"></param>
        public void SelectPrototype(ITreeNodeModel node)
        {
            // Selection is set on the tree's model rather than on the underlying TreeView.
            treeViewControl.TreeModel.SelectedNodeModel = node;
        }

        /// <summary>
        /// Gets the root tree nodes in the list.
        /// </summary>
        /// <returns>An array of tree node models at the root of the tree.</returns>
        public ITreeNodeModel[] GetRootTreeNodeModels()
        {
            // Returns only the top level of the tree. HandleExpandAll and HandleCollapseAll walk
            // the same array.
            return treeViewControl.TreeModel.GetRootTreeNodeModels();
        }

        /// <summary>
        /// Returns the selected node.
        /// </summary>
        /// <returns>The selected node.</returns>
        public ITreeNodeModel GetSelectedNode()
        {
            return treeViewControl.TreeModel.SelectedNodeModel;
        }

        /// <summary>
        /// Update the label of the current prototype.
        /// </summary>
        /// <param name="label">The label.</param>
        public void UpdateLabel(string label)
        {
            // Renames whatever node is currently selected. If nothing is selected,
            // SelectedNodeModel is passed through as it is.
            treeViewControl.TreeModel.SetLabel(treeViewControl.TreeModel.SelectedNodeModel, label);
            treeViewControl.Refresh();
        }

        /// <summary>
        /// Gets the prototype user control model.
        /// </summary>
        /// <returns></returns>
        public PrototypeUserControlModelBase GetPrototypeUserControlModel()
        {
            // Uses 'as', so this returns null when the model is of another type. The
            // PrototypeUserControlModel property uses a hard cast instead and throws.
            return UserControlModel as PrototypeUserControlModelBase;
        }

        /// <summary>
        /// Handles make current requests
        /// </summary>
        public void MakeCurrent()
        {
            // Same sequence as HandleMakePrototypeCurrent: the model changes first, then listeners
            // are told the active selection changed.
            PrototypeUserControlModel.MakeSelectedPrototypeCurrent();
            NotifyActiveSelectionChanged();
        }

        // Protected Methods (5) 

        /// <summary>
        /// Method to fill in entries in the InitializeBindings collection
        /// </summary>
        protected override void InitializeBindings()
        {
            // Registers help with the same context number that the Help toolbar button passes to
            // HtmlHelp.ShowHelp.
            InitializeHelpEx(this, "30800");
        }

        /// <summary>
        /// Method to attach any events
        /// </summary>
        protected override void InitializeEvents()
        {
            // These private handlers are separate from the overridden HandleProjectEventChannel_*
            // methods below, so both run on the same project events.
            PrototypeUserControlModel.ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
            PrototypeUserControlModel.ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
            PrototypeUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged += HandleDomainElementAvailabilityChanged;
            treeViewControl.TreeNodeSelectionChanged += treeViewControl_TreeNodeSelectionChanged;
            treeViewControl.TreeNodeMenuRequested += treeViewControl_TreeNodeMenuRequested;
            treeViewControl.TreeNodeRemoved += treeViewControl_TreeNodeRemoved;
            treeViewControl.TreeNodeSelectionEdited += treeViewControl_TreeNodeSelectionEdited;
            // The base class attaches its own handlers after this control's handlers.
            base.InitializeEvents();
        }

        /// <summary>
        /// Method to detach any events - used mostly to prevent memory leaks
        /// </summary>
        protected override void DisposeEvents()
        {
            // Must mirror InitializeEvents handler for handler. Any subscription left attached
            // keeps this control referenced by the event channel after it closes.
            PrototypeUserControlModel.ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
            PrototypeUserControlModel.ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
            PrototypeUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged -= HandleDomainElementAvailabilityChanged;
            treeViewControl.TreeNodeSelectionChanged -= treeViewControl_TreeNodeSelectionChanged;
            treeViewControl.TreeNodeMenuRequested -= treeViewControl_TreeNodeMenuRequested;
            treeViewControl.TreeNodeRemoved -= treeViewControl_TreeNodeRemoved;
            treeViewControl.TreeNodeSelectionEdited -= treeViewControl_TreeNodeSelectionEdited;
            base.DisposeEvents();
        }

        /// <summary>
        /// Method to initialize any strings.
        /// </summary>
        protected override void InitializeText()
        {
            // The Copy button's tooltip uses the same text key as the context menu's duplicate
            // item.
            toolStripButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolStripButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
            toolStripButtonMakeCurrent.ToolTipText = TextManager.Current["toolBarButtonMakeCurrent"];
            toolStripButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
            toolStripButtonExpandAll.ToolTipText = TextManager.Current["ExpandAll"];
            toolStripButtonCollapseAll.ToolTipText = TextManager.Current["CollapseAll"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
            toolStripButtonCopy.ToolTipText = TextManager.Current["DuplicateMenuItemText"];
        }

        /// <summary>
        /// Method to initialize the layout of the UI.
        /// </summary>
        protected override void InitializeVisually()
        {
            // components is null on first use because InitializeComponent leaves it unset.
            if (components == null) 
                components = new Container();
            // The image list is added to components, so Dispose frees it together with the
            // container.
            ImageList toolBarImages = new ImageList(components);
            // The order of these Add calls fixes each image's index, and the ImageIndex
            // assignments below must match it. For example, "help" is the sixth image added, so
            // the Help button uses index 5.
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["prototypecurrent"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["report"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["help"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["collapseall"]);
            toolBarImages.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);

            // Buttons resolve their ImageIndex against this list, so it must be assigned before or
            // together with the indices.
            toolStripPrototypeManager.ImageList = toolBarImages;

            //Setting the toolstrip image index.
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonRename.ImageIndex = 2;
            toolStripButtonMakeCurrent.ImageIndex = 3;
            toolStripButtonReport.ImageIndex = 4;
            toolStripButtonHelp.ImageIndex = 5;
            toolStripButtonExpandAll.ImageIndex = 6;
            toolStripButtonCollapseAll.ImageIndex = 7;
            toolStripButtonCopy.ImageIndex = 8;

            // set image list
            treeViewControl.TreeViewImageList = null;

            // Starts disabled. HandleProjectEventChannel_ProjectOpened calls RefreshControls(true)
            // once a project opens.
            RefreshControls(false);
            
        }

        /// <summary>
        /// Method to refresh the state of the user interface.
        /// </summary>
        /// <param name="enabled">Controls whether the UI is enabled/disabled</param>
        protected override void RefreshControls(bool enabled)
        {
            // Disabling the whole toolstrip overrides the individual button flags that
            // SetupToolbarState sets, so buttons it enables still stay unusable while enabled is
            // false.
            base.RefreshControls(enabled);
            toolStripPrototypeManager.Enabled = enabled;
            SetupToolbarState();
            Enabled = enabled;
            treeViewControl.Enabled = enabled;
        }

        /// <summary>
        /// Closes the control and releases resources.  Once called, object cannot be reopened.
        /// </summary>
        /// <param name="disposing"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void Dispose(bool disposing)
        {
            // Only the managed container is released, and only on an explicit Dispose. The base
            // class handles the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the project opened event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event details</param>
        protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            // Enables the UI before the base handler runs.
            RefreshControls(true);
            base.HandleProjectEventChannel_ProjectOpened(sender, e);
        }

        /// <summary>
        /// Handles the project changed event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event details</param>
        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // The UI is enabled only when the event carries a project that is open. For example, a
            // null project or a closed project leaves everything disabled.
            RefreshControls(e.Project != null && e.Project.IsOpen);
            base.HandleProjectEventChannel_ProjectChanged(sender, e);
        }

        /// <summary>
        /// Handles the project closed event.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event details</param>
        protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
        {
            // Nothing beyond the base behaviour: the control's enabled state is not changed here.
            base.HandleProjectEventChannel_ProjectClosed(sender, e);
        }

        // Private Methods (3) 

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void treeViewControl_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
        {
            // After a removal, selects the first node in the event's NodePath if the path has one.
            // With an empty path the selection stays as it was. ResetMakeCurrent runs in both
            // cases.
            if( e.NodePath.Length > 0 ) PrototypeUserControlModel.PrototypeTreeEditorModel.SelectedNodeModel = e.NodePath[0];
            PrototypeUserControlModel.PrototypeTreeEditorModel.ResetMakeCurrent();

        }

        /// <summary>
        /// Forwards in-place edits of the selected node to listeners of the docking control.
        /// </summary>
        private void treeViewControl_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
        {
            NotifyActiveSelectionEdited();
        }

        /// <summary>
        ///  returns the PrototypeUserControlModel
        /// </summary>
        protected PrototypeUserControlModelBase PrototypeUserControlModel
        {
            // Hard cast: if UserControlModel is of another type this throws InvalidCastException.
            // If it is null the cast yields null and the first member access fails, so every
            // caller needs LoadUserControl to have run.
            get
            {
                return (PrototypeUserControlModelBase)UserControlModel;
            }
        }

        /// <summary>
        /// Dispatches on the Tag string that InitializeComponent gives each button. Separators have
        /// no Tag, so the cast gives null, no case matches, and the click is ignored.
        /// </summary>
        private void toolStripPrototypeManager_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            switch ((string)e.ClickedItem.Tag)
            {
                case "New":
                    HandleNewPrototype(sender, EventArgs.Empty);
                    break;
                case "Delete":
                    // Goes through the tree control rather than the model, the same path as the
                    // context-menu Delete.
                    treeViewControl.DeleteSelectedNode();
                    break;
                case "Copy":
                    HandleCopyPrototype(sender, EventArgs.Empty);
                    break;
                case "Rename":
                    HandleRenamePrototype(sender, EventArgs.Empty);
                    break;
                case "MakeCurrent":
                    HandleMakePrototypeCurrent(sender, EventArgs.Empty);
                    break;
                case "Report":
                    HandleReportPrototype(sender, EventArgs.Empty);
                    break;
                case "ExpandAll":
                    HandleExpandAll();
                    break;
                case "CollapseAll":
                    HandleCollapseAll();
                    break;
                case "Help":
                    // Uses the same help context number that InitializeBindings registers.
                    HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.Overview, 30800);
                    break;
            }
        }

        /// <summary>
        /// Has the EventHandler signature so that both the toolbar switch and the context-menu item
        /// can call it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleNewPrototype(object aobject, EventArgs e)
        {
            PrototypeUserControlModel.AddPrototypeElement();
            treeViewControl.Refresh();
        }

        /// <summary>
        /// Context-menu Delete. It uses the same tree-control path as the toolbar Delete case.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleDeletePrototype(object aobject, EventArgs e)
        {
            treeViewControl.DeleteSelectedNode();
        }

        /// <summary>
        /// Copies through the tree editor model. Unlike New, no explicit tree Refresh follows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleCopyPrototype(object sender, EventArgs e)
        {
            PrototypeUserControlModel.PrototypeTreeEditorModel.CopyPrototypeElement();
        }

        /// <summary>
        /// BeginEdit needs a selected TreeNode, and SetupToolbarState enables Rename only when a
        /// non-root node is selected and AllowLabelEdit agrees. MakeDirty is called as soon as
        /// editing starts, whether or not the label ends up changed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleRenamePrototype(object aobject, EventArgs e)
        {
            treeViewControl.TreeView.SelectedNode.BeginEdit();
            PrototypeUserControlModel.PrototypeTreeEditorModel.MakeDirty();
        }
        
        /// <summary>
        /// The model changes first, then NotifyActiveSelectionChanged tells listeners, matching the
        /// public MakeCurrent.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleMakePrototypeCurrent(object aobject, EventArgs e)
        {
            PrototypeUserControlModel.MakeSelectedPrototypeCurrent();
            NotifyActiveSelectionChanged();
        }

        /// <summary>
        /// The report needs string measurements, so a Graphics for this control is created and its
        /// MeasureString method is handed over as a delegate. That delegate refers to a Graphics
        /// that is disposed when this method returns, so it is only usable during the call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleReportPrototype(object aobject, EventArgs e)
        {
            Graphics graphics = CreateGraphics();

            // The finally block disposes the Graphics even if the report throws.
            try
            {
                PrototypeUserControlModel.ReportPrototypeElement(graphics.MeasureString);
            }
            finally
            {
                graphics.Dispose();
            }
        }

        /// <summary>
        /// Expands only the root nodes, one level, then FullRefresh redraws the tree from the
        /// editor model.
        /// </summary>
        private void HandleExpandAll()
        {
            ITreeNodeModel[] nodes = treeViewControl.TreeModel.GetRootTreeNodeModels();
            foreach (ITreeNodeModel node in nodes)
            {
                treeViewControl.TreeModel.SetExpanded(node, true);
            }
            PrototypeUserControlModel.PrototypeTreeEditorModel.FullRefresh();

        }

        /// <summary>
        /// Collapses only those root nodes for which GetInitiallyExpanded returns true and leaves
        /// the others as they are. FullRefresh then redraws the tree.
        /// </summary>
        private void HandleCollapseAll()
        {
            ITreeNodeModel[] nodes = treeViewControl.TreeModel.GetRootTreeNodeModels();

            foreach (ITreeNodeModel node in nodes)
            {
                if (treeViewControl.TreeModel.GetInitiallyExpanded(node)) treeViewControl.TreeModel.SetExpanded(node, false);
            }
            PrototypeUserControlModel.PrototypeTreeEditorModel.FullRefresh();

        }

        /// <summary>
        /// Target of the context menu's Properties item, which is shown only for Element nodes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleEditPrototype(object aobject, EventArgs e)
        {
            NotifyActiveSelectionEdited();
        }

        /// <summary>
        /// Availability events arrive for any project.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void HandleDomainElementAvailabilityChanged(object sender, DomainElementAvailabilityChangedEventArgs e)
        {
            // Ignores events whose project is not this model's current project.
            if (PrototypeUserControlModel.CurrentProject != e.Project) return;

            // Each node the traverser reaches is handed to a visitor built from the event, which
            // applies that node's availability status.
            TreeViewNodeTraverser nodeTraverser = new TreeViewNodeTraverser();
            // The traverser visits only the nodes already loaded (children of nodes never opened
            // are dummies and are skipped), which is all that can show a status.
            nodeTraverser.Traverse(treeViewControl,
                new TreeNodeAvailabilityStatusVisitor(e));
        }

        /// <summary>
        /// Three cases. With no selection or no projects, all editing buttons are off. With a root
        /// node selected, only New is on. With any other node, New, Report and MakeCurrent are on,
        /// and Delete, Rename and Copy follow the editor model's rules. Help, ExpandAll and
        /// CollapseAll follow the control's Enabled.
        /// </summary>
        private void SetupToolbarState()
        {
            // The hard cast assumes every node in this tree is a PrototypeTreeNodeModel. A null
            // selection casts to null and is handled by the first branch.
            PrototypeTreeNodeModel selectedModel = (PrototypeTreeNodeModel)PrototypeUserControlModel.PrototypeTreeEditorModel.SelectedNodeModel;

            toolStripButtonHelp.Enabled = Enabled;
            toolStripButtonExpandAll.Enabled = Enabled;
            toolStripButtonCollapseAll.Enabled = Enabled;

            // The ProjectManager count of zero is checked after the null test, so an empty manager
            // disables editing even when a node is selected.
            if (selectedModel == null || PrototypeUserControlModel.PrototypeTreeEditorModel.ProjectManager.Count == 0)
            {
                toolStripButtonNew.Enabled = false;
                toolStripButtonDelete.Enabled = false;
                toolStripButtonRename.Enabled = false;
                toolStripButtonReport.Enabled = false;
                toolStripButtonMakeCurrent.Enabled = false;
                toolStripButtonCopy.Enabled = false;
            }
            else if (selectedModel.PrototypeTreeNodeType == PrototypeTreeNodeType.RootNode)
            {
                toolStripButtonNew.Enabled = true;
                toolStripButtonDelete.Enabled = false;
                toolStripButtonRename.Enabled = false;
                toolStripButtonReport.Enabled = false;
                toolStripButtonMakeCurrent.Enabled = false;
                toolStripButtonCopy.Enabled = false;
            }
            else
            {
                toolStripButtonNew.Enabled = true;
                // For a selected element, the model decides per node. For example, an element for
                // which AllowRemove returns false gets New, Report and MakeCurrent but no Delete.
                toolStripButtonDelete.Enabled = PrototypeUserControlModel.PrototypeTreeEditorModel.AllowRemove(selectedModel);
                toolStripButtonRename.Enabled = PrototypeUserControlModel.PrototypeTreeEditorModel.AllowLabelEdit(selectedModel);
                toolStripButtonCopy.Enabled = PrototypeUserControlModel.PrototypeTreeEditorModel.AllowCopy(selectedModel);
                toolStripButtonReport.Enabled = true;
                toolStripButtonMakeCurrent.Enabled = true;
                // In this branch Help is forced on whatever Enabled was when it was set above.
                toolStripButtonHelp.Enabled = true;

            }

            
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // Loads the tree icons only when none are set. InitializeVisually clears them, so they
            // are built on the first project open, and GetImageList receives components so the
            // list is disposed together with this control.
            if (treeViewControl.TreeViewImageList == null)
                treeViewControl.TreeViewImageList = PrototypeUserControlModel.GetImageList(components);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void treeViewControl_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            // Listeners are notified first and the toolbar is then recomputed, so a context menu
            // requested afterwards sees flags that match the new selection.
            NotifyActiveSelectionChanged();
            SetupToolbarState();
        }
        

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // Recomputes only button states. RefreshControls, which enables or disables the whole
            // control, is driven by the overridden handler above.
            SetupToolbarState();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods"), SuppressMessage("Microsoft.Security", "CA2113:SecureLateBindingMethods"), SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        private void treeViewControl_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
        {
            // The menu is rebuilt from scratch on each request. Each item appears only if the
            // matching toolbar button is currently enabled, so the menu never offers an action the
            // toolbar disables.
            e.ContextMenu.MenuItems.Clear();
            if (toolStripButtonNew.Enabled) e.ContextMenu.MenuItems.Add(TextManager.Current["New"], new EventHandler(this.HandleNewPrototype));
            if (toolStripButtonDelete.Enabled) e.ContextMenu.MenuItems.Add(TextManager.Current["Delete"], new EventHandler(this.HandleDeletePrototype));
            if (toolStripButtonCopy.Enabled) e.ContextMenu.MenuItems.Add(TextManager.Current["DuplicateMenuItemText"], new EventHandler(this.HandleCopyPrototype));
            if (toolStripButtonRename.Enabled) e.ContextMenu.MenuItems.Add(TextManager.Current["Rename"], new EventHandler(this.HandleRenamePrototype));
            if (toolStripButtonMakeCurrent.Enabled)
            {
                // A "-" caption makes a separator between the editing items and Make Current.
                e.ContextMenu.MenuItems.Add(new MenuItem("-"));
                e.ContextMenu.MenuItems.Add(TextManager.Current["toolBarButtonMakeCurrent"], new EventHandler(this.HandleMakePrototypeCurrent));
            }
            // The Properties item is added only for Element nodes, independently of the toolbar
            // flags.
            if(((PrototypeTreeNodeModel)PrototypeUserControlModel.PrototypeTreeEditorModel.SelectedNodeModel).PrototypeTreeNodeType == PrototypeTreeNodeType.Element)
            {
                e.ContextMenu.MenuItems.Add(new MenuItem("-"));
                e.ContextMenu.MenuItems.Add(TextManager.Current["TreeViewProperties"], new EventHandler(this.HandleEditPrototype));
            }
        }
        #endregion Methods

        #region Component Designer generated code
        /// <summary>
        /// Designer-built layout. The Tag strings set here are the keys that
        /// toolStripPrototypeManager_ItemClicked switches on. The toolbar shows Copy right after
        /// Delete, regardless of the order in which the buttons are created.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrototypeControl));
            this.treeViewControl = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.toolStripPrototypeManager = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMakeCurrent = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripPrototypeManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewControl
            // 
            this.treeViewControl.BackColor = SystemColors.Window;
            this.treeViewControl.CustomDrageEffects = DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControl, "treeViewControl");
            this.treeViewControl.EditAfterAdd = true;
            this.treeViewControl.Name = "treeViewControl";
            this.treeViewControl.ReflectChildOrder = true;
            this.treeViewControl.TreeModel = null;
            this.treeViewControl.TreeViewImageList = null;
            this.treeViewControl.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControl_ConfirmDeleteRequested);
            //
            // _toolStripPrototypeManager
            //             
            this.toolStripPrototypeManager.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripPrototypeManager.Items.AddRange(new ToolStripItem[]
            { this.toolStripButtonNew, this.toolStripButtonDelete, this.toolStripButtonCopy, this.toolStripButtonRename, 
                this.toolStripSeparator1, this.toolStripButtonMakeCurrent, this.toolStripButtonReport,
                this.toolStripButtonExpandAll, this.toolStripButtonCollapseAll, this.toolStripSeparator2, 
                this.toolStripButtonHelp });
            resources.ApplyResources(this.toolStripPrototypeManager, "toolStripPrototypeManager");
            this.toolStripPrototypeManager.Name = "toolStripPrototypeManager";
            this.toolStripPrototypeManager.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripPrototypeManager_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Tag = "Rename";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonMakeCurrent
            // 
            this.toolStripButtonMakeCurrent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMakeCurrent, "toolStripButtonMakeCurrent");
            this.toolStripButtonMakeCurrent.Name = "toolStripButtonMakeCurrent";
            this.toolStripButtonMakeCurrent.Tag = "MakeCurrent";
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Tag = "Report";
            // 
            // toolStripButtonExpandAll
            // 
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonExpandAll, "toolStripButtonExpandAll");
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Tag = "ExpandAll";
            // 
            // toolStripButtonCollapseAll
            // 
            this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCollapseAll, "toolStripButtonCollapseAll");
            this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
            this.toolStripButtonCollapseAll.Tag = "CollapseAll";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // toolStripButtonCopy
            // 
            this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCopy, "toolStripButtonCopy");
            this.toolStripButtonCopy.Name = "toolStripButtonCopy";
            this.toolStripButtonCopy.Tag = "Copy";
            // 
            // PrototypeControl
            // 
            this.Controls.Add(this.treeViewControl);
            this.Controls.Add(this.toolStripPrototypeManager);
            this.Name = "PrototypeControl";
            resources.ApplyResources(this, "$this");
            this.toolStripPrototypeManager.ResumeLayout(false);
            this.toolStripPrototypeManager.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        
        private void treeViewControl_ConfirmDeleteRequested(object sender, CancelEventArgs e)
        {
            // Only an explicit No cancels the delete. Any other response from the confirmation box
            // lets it proceed.
            e.Cancel = (MessageBoxLibrary.ShowDeleteUndoConfirmationResponseMessageBox(this) == DialogResult.No);
        }

    }
}
