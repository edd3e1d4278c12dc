/*
 * Hosts a toolbar above a tree of catalog conduit classes and their sizes, with the tree bound to
 * a model taken from UserControlModel. InitializeBindings attaches the synchronize fly-out and the
 * tree model, builds the tree and then sets toolbar enablement from the current selection. Tree
 * view events are passed on through this control's own public events; selection and change events
 * first recompute which toolbar buttons are enabled. Most toolbar and menu handlers raise
 * ToolbarClicked first, then add, delete or rename nodes, or pass library work to the control
 * model, and finally re-evaluate the toolbar.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application.Components.CatalogConduitClasses;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    public partial class CatalogConduitClassTreeControl :
        SyrofenUserControl
    {
        /// <summary>
        /// InitializeComponent only builds the designer controls; the designer leaves the tree's
        /// TreeModel null, and it stays null until InitializeBindings assigns it.
        /// </summary>
        public CatalogConduitClassTreeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// TreeModel must be assigned before InitializeTree runs and before UpdateToolbarState
        /// reads TreeModel.SelectedNodeModel. If these steps are reordered, that read dereferences
        /// the null model the designer left in place.
        /// </summary>
        protected override void InitializeBindings()
        {
            
            /* Create the fly-out menu */
            this.toolStripDropDownButtonSynchronize.DropDown = CreateSynchronizeMenu();


            // The CatalogConduitClassTreeControlModel property casts UserControlModel with "as".
            // If UserControlModel is some other type, the property yields null and this line
            // throws NullReferenceException.
            this.treeViewControlCatalogConduitClass.TreeModel = CatalogConduitClassTreeControlModel.ConduitCatalogClassTreeModel;

            this.treeViewControlCatalogConduitClass.InitializeTree();

            //The help file to be called from F1 windows is passed here
            InitializeHelpEx(this, "35023");

            // This seeds the toolbar before the first selection event arrives. With no selected
            // node, Delete, Copy, Rename, Report and the size menu item start disabled.
            this.UpdateToolbarState(
                    new TreeNodeSelectionChangedEventArgs(
                        this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel));
        }

        /// <summary>
        /// Two image lists are built: one for the toolbar buttons and one for the tree nodes. Each
        /// ImageIndex below depends on the order of the Add calls, so inserting an icon before
        /// "delete" would shift every later button onto the wrong image.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList il = new ImageList();
            
            il.Images.Add(GraphicResourceManager.Current["new"] as Icon);
            il.Images.Add(GraphicResourceManager.Current["delete"] as Icon);
            il.Images.Add(GraphicResourceManager.Current["copy"] as Icon);
            il.Images.Add(GraphicResourceManager.Current["rename"] as Icon);
            il.Images.Add(GraphicResourceManager.Current["report"] as Icon);
            il.Images.Add(GraphicResourceManager.Current["engineeringlibrary"] as Icon);
            il.Images.Add(GraphicResourceManager.Current["help"] as Icon);
            
            toolStripCatalogConduitClass.ImageList = il;

            // Indices 0 through 6 match the seven Add calls above, in the same order.
            toolStripSplitButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonCopy.ImageIndex = 2;
            toolStripButtonRename.ImageIndex = 3;
            toolStripButtonReport.ImageIndex = 4;
            toolStripDropDownButtonSynchronize.ImageIndex = 5;
            toolStripButtonHelp.ImageIndex = 6;

            // The tree image list holds exactly two icons, pipecatalog at index 0 and
            // pipecatalogsynced at index 1, and replaces any list set earlier.
            ImageList imageList = new ImageList();
            imageList.Images.Add(
                GraphicResourceManager.Current["pipecatalog"] as Icon);
            imageList.Images.Add(
                GraphicResourceManager.Current["pipecatalogsynced"] as Icon);
            this.treeViewControlCatalogConduitClass.TreeViewImageList = imageList;
            
        }

        /// <summary>
        /// Tooltip text comes from TextManager keys, so renaming a key here requires a matching
        /// resource entry. The Copy button uses the "toolBarButtonDuplicate" key.
        /// </summary>
        protected override void InitializeText()
        {
            toolStripSplitButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolStripButtonCopy.ToolTipText = TextManager.Current["toolBarButtonDuplicate"];
            toolStripButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
            toolStripButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
            toolStripDropDownButtonSynchronize.ToolTipText = TextManager.Current["tooltipSynchronize"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
        }

        protected override void InitializeEvents()
        {
            
        }

        protected override void DisposeEvents()
        {
            
        }

        /// <summary>
        /// Enablement is derived from e.Selection alone. New, Synchronize, Help and the class menu
        /// item are enabled unconditionally, while Delete, Copy, Rename, Report and the size menu
        /// item need a non-null selection.
        /// </summary>
        private void UpdateToolbarState(TreeNodeSelectionChangedEventArgs e)
        {
            bool itemSelected = true;

            if (e.Selection == null)
            {
                itemSelected = false;
            }

            this.toolStripSplitButtonNew.Enabled = true;
            this.toolStripButtonDelete.Enabled = itemSelected;
            this.toolStripButtonCopy.Enabled = itemSelected;
            this.toolStripButtonRename.Enabled = itemSelected;
            this.toolStripButtonReport.Enabled = itemSelected;
            this.toolStripDropDownButtonSynchronize.Enabled = true;
            this.toolStripButtonHelp.Enabled = true;
            this.classToolStripMenuItem.Enabled = true;
            this.classSizeToolStripMenuItem.Enabled = itemSelected;

            // A selected class node whose tree model rejects AllowNew cannot take new sizes, so
            // the size item is switched off. A selected size node never meets the type test, so
            // the item stays on and classSizeToolStripMenuItem_Click adds the new size to that
            // node's parent class.
            if (e.Selection != null
                && !this.treeViewControlCatalogConduitClass.TreeModel.AllowNew(e.Selection)
                && (e.Selection.Type == (int) CatalogConduitClassNodeType.CatalogConduitClass))
            {
                this.classSizeToolStripMenuItem.Enabled = false;
            }

            
        }

        /// <summary>
        /// Occurs when [toolbar clicked].
        /// </summary>
        public event EventHandler ToolbarClicked;

        /// <summary>
        /// Handlers call this before they act, so subscribers see the click before the tree model
        /// changes. Nothing happens when there are no subscribers.
        /// </summary>
        private void OnToolbarClicked()
        {
            if (this.ToolbarClicked != null)
            {
                this.ToolbarClicked(this, EventArgs.Empty);
            }
        }

        private void OnSynchronizationStarted()
        {
            
        }

        private void OnSynchronizationCompleted()
        {
            
        }

        /// <summary>
        /// Builds the synchronize fly-out that InitializeBindings attaches to the drop-down button.
        /// The items appear in this order: browse, a separator, synchronize from, synchronize to,
        /// import, export and connect. Each item's text comes from TextManager and each item is
        /// wired to its matching Handle method below.
        /// </summary>
        private ToolStripDropDown CreateSynchronizeMenu()
        {
            ToolStripMenuItem supportElementBrowse = new ToolStripMenuItem(
               TextManager.Current["supportelementBrowseEngineeringLibrary"],
               null,
               new EventHandler(HandleBrowseEngineeringLibrary));
            
            ToolStripSeparator sep = new ToolStripSeparator();

            ToolStripMenuItem supportElementFrom = new ToolStripMenuItem(
               TextManager.Current["supportelementSynchronizeFrom"],
               null,
               new EventHandler(HandleSynchronizeFromLibrary));

            ToolStripMenuItem supportElementTo = new ToolStripMenuItem(
               TextManager.Current["supportelementSynchronizeTo"],
               null,
               new EventHandler(HandleSynchronizeToLibrary));

            ToolStripMenuItem supportElementImportFrom = new ToolStripMenuItem(
               TextManager.Current["supportelementImportFrom"],
               null,
               new EventHandler(HandleImportFromLibrary));

            ToolStripMenuItem supportElementExportTo = new ToolStripMenuItem(
               TextManager.Current["supportelementExportTo"],
               null,
               new EventHandler(HandleExportToLibrary));
           ToolStripMenuItem supportElementConnect = new ToolStripMenuItem(
               TextManager.Current["supportelementConnectTo"],
               null,
               new EventHandler(HandleConnectToLibrary));

            /* Create menu and return */
            ToolStripDropDownMenu menu = new ToolStripDropDownMenu();            
            menu.Items.Add(supportElementBrowse);
            menu.Items.Add(sep);
            menu.Items.Add(supportElementFrom);
            menu.Items.Add(supportElementTo);
            menu.Items.Add(supportElementImportFrom);
            menu.Items.Add(supportElementExportTo);
            menu.Items.Add(supportElementConnect);       
            
           
            return menu;
        }

        private void OnSynchronizationExecuted()
        {
        }

        /// <summary>
        /// The "as" cast yields null when UserControlModel holds another type, and every handler
        /// that reads this property would then throw.
        /// </summary>
        private CatalogConduitClassTreeControlModel CatalogConduitClassTreeControlModel
        {
            get
            {
                return this.UserControlModel as CatalogConduitClassTreeControlModel;
            }
        }

        /// <summary>
        /// Gets or sets the should refresh.
        /// </summary>
        /// <value>The should refresh.</value>
        private bool ShouldRefresh { get; set; }

        #region Events from the TreeView

        /// <summary>
        /// The add event is relayed to subscribers first. Whatever node the tree view has selected
        /// afterwards is then put into label-edit mode; nothing is edited when no node is selected.
        /// </summary>
        private void treeViewControlCatalogConduitClass_TreeNodeAdded(
            object aobject, 
            TreeNodeAddedEventArgs e)
        {
            if (this.TreeNodeAdded != null)
            {
                this.TreeNodeAdded(aobject, e);
            }

            if (this.treeViewControlCatalogConduitClass.TreeView.SelectedNode != null)
            {
                this.treeViewControlCatalogConduitClass.TreeView.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Only NodePath[0] is treated as the selection for the toolbar. A null or empty path skips
        /// the toolbar update, but the event is still relayed.
        /// </summary>
        private void treeViewControlCatalogConduitClass_TreeNodeChanged(
            object aobject, 
            TreeNodeChangedEventArgs e)
        {
            if (e.NodePath != null &&
                e.NodePath.Length > 0)
            {
                this.UpdateToolbarState(
                    new TreeNodeSelectionChangedEventArgs(e.NodePath[0]));
                           
            }
            if (this.TreeNodeChanged != null)
            {
                this.TreeNodeChanged(aobject, e);
            }
        }

        /// <summary>
        /// Passes the tree's context-menu request unchanged to this control's subscribers, who
        /// supply the menu.
        /// </summary>
        private void treeViewControlCatalogConduitClass_TreeNodeMenuRequested(
            object aobject, 
            TreeNodeMenuEventArgs e)
        {
            if (this.TreeNodeMenuRequested != null)
            {
                this.TreeNodeMenuRequested(aobject, e);
            }
        }

        private void treeViewControlCatalogConduitClass_TreeNodeMoved(
            object sender, 
            TreeNodeMovedEventArgs e)
        {
            if (this.TreeNodeMoved != null)
            {
                this.TreeNodeMoved(sender, e);
            }
        }

        private void treeViewControlCatalogConduitClass_TreeNodeRemoved(
            object aobject, 
            TreeNodeRemovedEventArgs e)
        {
            if (this.TreeNodeRemoved != null)
            {
                this.TreeNodeRemoved(aobject, e);
            }
        }

        /// <summary>
        /// The toolbar is updated before the event is relayed, so subscribers already see buttons
        /// that match the new selection.
        /// </summary>
        private void treeViewControlCatalogConduitClass_TreeNodeSelectionChanged(
            object aobject, 
            TreeNodeSelectionChangedEventArgs e)
        {
            this.UpdateToolbarState(e);

            if (this.TreeNodeSelectionChanged != null)
            {
                this.TreeNodeSelectionChanged(aobject, e);
            }
        }

        /// <summary>
        /// Relays the completed label edit unchanged; it does not touch the toolbar.
        /// </summary>
        private void treeViewControlCatalogConduitClass_TreeNodeSelectionEdited(
            object aobject,
            TreeNodeSelectionEditedEventArgs e)
        {
            if (this.TreeNodeSelectionEdited != null)
            {
                this.TreeNodeSelectionEdited(aobject, e);
            }
        }

        #endregion

        /// <summary>
        /// Occurs when [tree node added].
        /// </summary>
        public event TreeNodeAddedEventHandler TreeNodeAdded;

        /// <summary>
        /// Occurs when [tree node changed].
        /// </summary>
        public event TreeNodeChangedEventHandler TreeNodeChanged;

        /// <summary>
        /// Occurs when [tree node menu requested].
        /// </summary>
        public event TreeNodeMenuRequestedHandler TreeNodeMenuRequested;

        /// <summary>
        /// Occurs when [tree node moved].
        /// </summary>
        public event TreeNodeMovedEventHandler TreeNodeMoved;

        /// <summary>
        /// Occurs when [tree node removed].
        /// </summary>
        public event TreeNodeRemovedEventHandler TreeNodeRemoved;

        /// <summary>
        /// Occurs when [tree node selection changed].
        /// </summary>
        public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;

        /// <summary>
        /// Occurs when [tree node selection edited].
        /// </summary>
        public event TreeNodeSelectionEditedEventHandler TreeNodeSelectionEdited;

        #region ToolbarButton Clicks


        /// <summary>
        /// The split button face and the class menu item do the same thing: add a class node with a
        /// null parent, which places it at the top level of the tree.
        /// </summary>
        private void toolStripSplitButtonNew_ButtonClick(object sender, EventArgs e)
        {
            OnToolbarClicked();
            int pipeType = (int)CatalogConduitClassNodeType.CatalogConduitClass;
            this.treeViewControlCatalogConduitClass.TreeModel.AddElement(null, pipeType);
        }

        private void classToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnToolbarClicked();
            int pipeType = (int)CatalogConduitClassNodeType.CatalogConduitClass;
            this.treeViewControlCatalogConduitClass.TreeModel.AddElement(null, pipeType);
        }

        /// <summary>
        /// Sizes are added under a class. If the selected node is itself a size, its Parent is used
        /// instead, so this handler never nests a size under another size. For example, with a size
        /// under class A selected, the new size goes to A. The cast assumes the selected model
        /// derives from TreeNodeModelBaseEx.
        /// </summary>
        private void classSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel != null)
            {
                OnToolbarClicked();
                int pipeType = (int)CatalogConduitClassNodeType.CatalogConduitSize;
                Syrofen.Framework.Adapting.ITreeNodeModel parentnode = this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel;

                if (this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel.Type == (int)CatalogConduitClassNodeType.CatalogConduitSize)
                {
                    parentnode = ((Syrofen.Framework.Adapting.TreeNodeModelBaseEx)this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel).Parent;
                }

                this.treeViewControlCatalogConduitClass.TreeModel
                    .AddElement(parentnode, pipeType);

            }
        }

        /// <summary>
        /// Deletion is left to the tree view control, which acts on its own selected node.
        /// </summary>
        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            OnToolbarClicked();
            this.treeViewControlCatalogConduitClass.DeleteSelectedNode();            
        }

        private void toolStripButtonCopy_Click(object sender, EventArgs e)
        {
            OnToolbarClicked();
        }

        /// <summary>
        /// The null check reads the model's SelectedNodeModel, but the edit starts on the view's
        /// SelectedNode. These two must agree, because a null view node would throw here.
        /// </summary>
        private void toolStripButtonRename_Click(object sender, EventArgs e)
        {
            OnToolbarClicked();
            if (this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel != null)
            {
                this.treeViewControlCatalogConduitClass.TreeView.SelectedNode.BeginEdit();
            }
        }

        private void toolStripButtonReport_Click(object sender, EventArgs e)
        {
            OnToolbarClicked();
        }

        /// <summary>
        /// Uses the same help topic id that InitializeBindings passes to InitializeHelpEx, so F1
        /// and this button open the same topic.
        /// </summary>
        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            OnToolbarClicked();
            this.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, "35023");
        }

        /// <summary>
        /// After browsing, the tree editor model is refreshed so the tree reflects any library
        /// changes. The toolbar is then recomputed from the selection that exists after the
        /// refresh.
        /// </summary>
        private void HandleBrowseEngineeringLibrary(object aobject, EventArgs e)
        {
            OnToolbarClicked();
            CatalogConduitClassTreeControlModel.BrowseEngineeringLibrary();
            this.OnSynchronizationExecuted();
            CatalogConduitClassTreeControlModel.TreeEditorModel.Refresh();
            this.UpdateToolbarState(
                new TreeNodeSelectionChangedEventArgs(
                    CatalogConduitClassTreeControlModel.TreeEditorModel.SelectedNodeModel));
        }

        /// <summary>
        /// The model performs the synchronization. The toolbar is then re-read from the
        /// TreeEditorModel's current selection, because the selected node may have changed.
        /// </summary>
        private void HandleSynchronizeFromLibrary(object aobject, EventArgs e)
        {
            OnToolbarClicked();
            CatalogConduitClassTreeControlModel.SynchronizeFromLibrary();
            this.OnSynchronizationExecuted();
            this.UpdateToolbarState(
                new TreeNodeSelectionChangedEventArgs(
                    CatalogConduitClassTreeControlModel.TreeEditorModel.SelectedNodeModel));
            
        }

        /// <summary>
        /// This is the mirror of synchronize-from: the model pushes to the library, then the
        /// toolbar follows the TreeEditorModel's selection.
        /// </summary>
        private void HandleSynchronizeToLibrary(object aobject, EventArgs e)
        {
            OnToolbarClicked();
            CatalogConduitClassTreeControlModel.SynchronizeToLibrary();
            this.OnSynchronizationExecuted();
            this.UpdateToolbarState(
                new TreeNodeSelectionChangedEventArgs(
                    CatalogConduitClassTreeControlModel.TreeEditorModel.SelectedNodeModel));
            
        }

        /// <summary>
        /// ShouldRefresh is cleared for the whole import and restored in the finally block, even if
        /// selecting or importing throws. The checked items are read from the model after
        /// SelectEngineeringReference returns and are passed whole to ImportFromLibrary. The tree
        /// editor model is then refreshed.
        /// </summary>
        private void HandleImportFromLibrary(object aobject, EventArgs e)
        {
            try
            {
                this.ShouldRefresh = false;

                OnToolbarClicked();
                this.OnSynchronizationStarted();
                IEngineeringReference eReference = CatalogConduitClassTreeControlModel.SelectEngineeringReference();

                IDictionary<object, ICheckedEngineeringLibraryItem> checkedItems = CatalogConduitClassTreeControlModel.CheckedEngineeringRefrenceItems;

                CatalogConduitClassTreeControlModel.ImportFromLibrary(checkedItems);

                CatalogConduitClassTreeControlModel.TreeEditorModel.Refresh();
            }
            finally
            {
                this.OnSynchronizationCompleted();
                this.ShouldRefresh = true;
            }
        }

        /// <summary>
        /// SelectEngineeringLibrary returns an array. An empty array means nothing was chosen, and
        /// the else branch shows a warning. Element 0 is the library. A two-element result exports
        /// with no tree element and element 1 as the name, so {lib, "Name"} becomes
        /// ExportToLibrary(lib, null, "Name"). A three-element result passes element 1 only if it
        /// is an ITreeElement, and element 2 as the string.
        /// </summary>
        private void HandleExportToLibrary(object aobject, EventArgs e)
        {
            OnToolbarClicked();
            this.ShouldRefresh = false;
            object[] selectionObjects =
                CatalogConduitClassTreeControlModel.SelectEngineeringLibrary();

            if (selectionObjects.Length > 0)
            {
                // For any non-empty result, element 0 must implement IEngineeringLibrary;
                // otherwise this cast throws InvalidCastException.
                IEngineeringLibrary eLibrary = (IEngineeringLibrary)selectionObjects[0];

                // When the library source is not available, the handler returns without exporting
                // or showing a message.
                if (eLibrary.IsSourceAvailable())
                {
                    try
                    {
                        // A library that reports IsInProjectWise is checked out, if it is not
                        // already, before anything is written to it. A ProjectWiseException from
                        // the check-out or the export is caught by the outer catch and shown as a
                        // warning.
                        if (eLibrary.IsInProjectWise)
                        {
                            IProjectWiseEngineeringLibrary pwLibrary =
                                (IProjectWiseEngineeringLibrary)eLibrary;
                            if (!pwLibrary.IsCheckedOut())
                            {
                                pwLibrary.CheckOut();
                            }
                        }

                        try
                        {
                            // Result lengths other than 2 or 3 skip the export, but the toolbar
                            // update and the disposal in the finally block still run.
                            if (selectionObjects != null &&
                                selectionObjects.Length == 2 &&
                                selectionObjects[0] != null)
                            {
                                CatalogConduitClassTreeControlModel.ExportToLibrary(
                                    (IEngineeringLibrary)selectionObjects[0], null, selectionObjects[1] as string);
                            }
                            else if (selectionObjects != null &&
                                selectionObjects.Length == 3 &&
                                selectionObjects[0] != null)
                            {
                                CatalogConduitClassTreeControlModel.ExportToLibrary((IEngineeringLibrary)selectionObjects[0],
                                   selectionObjects[1] is ITreeElement ? (ITreeElement)selectionObjects[1] : null
                                   , (string)selectionObjects[2]);
                            }

                            this.OnSynchronizationExecuted();
                            this.UpdateToolbarState(
                                new TreeNodeSelectionChangedEventArgs(
                                    this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel));
                        }
                        catch (System.NotSupportedException)
                        {
                            // ExportToLibrary signals a library that cannot be edited by throwing
                            // NotSupportedException. The return runs only after the finally block
                            // below has restored ShouldRefresh and disposed the library.
                            MessageBoxLibrary.ShowWarning(
                            TextManager.Current["hfwfc.libraryNotEditable"],
                            this.SyrofenContainerControlModel.ApplicationDescription.Label);
                            return;
                        }
                        finally
                        {
                            // This finally block runs on success, after the NotSupportedException
                            // return, and when any other exception escapes. The library is
                            // therefore disposed whether the export succeeds or fails.
                            this.ShouldRefresh = true;
                            if (eLibrary != null)
                            {
                                eLibrary.Dispose();
                            }
                        }
                    }
                    catch (ProjectWiseException pwEx)
                    {
                        MessageBoxLibrary.ShowWarning(
                            pwEx.FriendlyMessage,
                            this.SyrofenContainerControlModel.ApplicationDescription.Label);
                    }
                }
            }
            else
            {
                // This warning takes its caption from UserControlModel, while the other warnings
                // take it from SyrofenContainerControlModel.
                MessageBoxLibrary.ShowWarning(
                    TextManager.Current["PatternExportToLibraryError"],
                    this.UserControlModel.ApplicationDescription.Label);
            }
        }

        /// <summary>
        /// The user picks a reference, using the current catalog as a template. A null result, such
        /// as a cancelled selection, leaves the model and toolbar unchanged. ShouldRefresh is
        /// restored in the finally block either way.
        /// </summary>
        private void HandleConnectToLibrary(object aobject, EventArgs e)
        {
            OnToolbarClicked();
            this.ShouldRefresh = false;
            try
            {
                IEngineeringReference eReference = CatalogConduitClassTreeControlModel.SelectEngineeringReferenceFromCurrentAsTemplate();

                if (eReference != null)
                {
                    CatalogConduitClassTreeControlModel.ConnectToLibrary(eReference);
                    this.UpdateToolbarState(
                            new TreeNodeSelectionChangedEventArgs(
                                this.treeViewControlCatalogConduitClass.TreeModel.SelectedNodeModel));
                }
            }
            finally
            {
                this.ShouldRefresh = true;
            }
        }

            #endregion
}
}
