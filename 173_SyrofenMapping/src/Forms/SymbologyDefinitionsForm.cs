/*
 * A dialog for managing symbology definitions, with a list of definitions on one side and a tree
 * preview of the selected definition's element symbology on the other. Selecting a definition in
 * the list makes it the manager's active definition and refreshes the preview, so browsing changes
 * the active ID while the dialog is open. The ID that was active when the dialog opened is
 * captured in the constructor and restored when the form closes, unless that definition was
 * deleted. Toolbar buttons and the list's context menu share one dispatcher keyed on each button's
 * Tag string.
 */
namespace Syrofen.Mapping.Forms
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Syrofen.Mapping.Application;
    using Syrofen.Mapping.Adapting;
    using Syrofen.Mapping.Support;
    using Syrofen.ProjectWiseFacade;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms;
    using Syrofen.Framework.Windows.Forms.Components;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Support.Support;

    #endregion

    /// <summary>
    /// Symbology Definitions Editor dialog class.
    /// </summary>
    public class SymbologyDefinitionsForm : SyrofenForm
    {
        #region Fields (2) 

        /// <summary>
        /// Active definition ID to restore on close; taken at construction and replaced only when
        /// that definition itself is deleted, so the close handler never targets a removed ID.
        /// </summary>
        private int m_originalActiveSymbologyDefinitionId;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Class constructor.
        /// </summary>
        public SymbologyDefinitionsForm(SymbologyDefinitionsFormModel formModel)
            : base(formModel)
        {
            // Controls must exist before the base form's initialize passes touch them, so this
            // runs before anything else here.
            InitializeComponent();

            // Read before any list selection happens, because selecting an item later overwrites
            // the manager's active ID.
            m_originalActiveSymbologyDefinitionId = formModel.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

            // Marks the symbology-definitions feature as used in the licensed feature set each
            // time the dialog is built.
            formModel.LicensedFeatureSet.FeatureTrackingMark(
                Framework.Application.FeatureTrackingGUIDs.SymbDef);
        }

        #endregion Constructors 

        #region Protected Methods (6) 

        /// <summary>
        /// Visual component initialization.
        /// </summary>
        protected override void InitializeVisually()
        {
            // Icon order here fixes the ImageIndex values assigned to the buttons below, so adding
            // or reordering icons means renumbering the indexes.
            ImageList lobjImages = new ImageList();

            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["import"]);
            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["export"]);
            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["duplicate"]);
            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
            this.toolStripSymbologyDefinitions.ImageList = lobjImages;
            // Index 0 is the "new" icon added first; each later button takes the next index in the
            // same order.
            this.toolStripButtonNew.ImageIndex = Convert.ToInt32(0);
            this.toolStripButtonImport.ImageIndex = Convert.ToInt32(1);
            this.toolStripButtonExport.ImageIndex = Convert.ToInt32(2);
            this.toolStripButtonDelete.ImageIndex = Convert.ToInt32(3);
            this.toolStripButtonDuplicate.ImageIndex = Convert.ToInt32(4);
            this.toolStripButtonRename.ImageIndex = Convert.ToInt32(5);
            this.toolStripButtonHelp.ImageIndex = Convert.ToInt32(6);

            this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["symbologydefinitions"];

            // A fresh list holds only the definitions icon, used for both large and small views of
            // the list.
            lobjImages = new ImageList();
            lobjImages.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["symbologydefinitions"]);
            this.listViewControlSymbologyDefinitions.ListViewLargeImageList = lobjImages;
            this.listViewControlSymbologyDefinitions.ListViewSmallImageList = lobjImages;

            this.treeViewControlElementSymbology.TreeViewImageList = SymbologyDefinitionsFormModel.GetImageList();
        }

        #region InitializeText Method

        /// <summary>
        /// Text initialization.
        /// </summary>
        protected override void InitializeText()
        {
            // Titles and tooltips come from the text manager so they follow the current language;
            // the base call runs after the local assignments.
            Text = Syrofen.Support.Support.TextManager.Current["SymbologyDefinitions"];
            toolStripButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipNew"];
            toolStripButtonImport.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipImport"];
            toolStripButtonExport.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipExport"];
            toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipDelete"];
            toolStripButtonDuplicate.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipDuplicate"];
            toolStripButtonRename.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipRename"];
            toolStripButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipHelp"];
            groupBoxPreview.Text = Syrofen.Support.Support.TextManager.Current["Preview"];
            base.InitializeText();
        }

        #endregion

        /// <summary>
        /// This function initializes the data bindings from the controls to thier respective 
        /// TemplateEditorMode.
        /// </summary>
        protected override void InitializeBindings()
        {
            // The list model must be assigned before binding, and the tree model before
            // InitializeTree, or the controls would bind to nothing.
            listViewControlSymbologyDefinitions.ListViewModel = SymbologyDefinitionsFormModel.SymbologyDefinitionsListViewEditorModel;
            this.listViewControlSymbologyDefinitions.BindToListViewModel();
            this.treeViewControlElementSymbology.TreeModel = 
                SymbologyDefinitionsFormModel.SymbologyDefinitionsElementSymbologyTreeEditorModel;

            this.treeViewControlElementSymbology.InitializeTree();

            // Simulates selecting position 0 so the toolbar state, the active ID and the preview
            // all reflect the first definition as soon as the dialog opens; this is why the
            // original active ID was saved earlier.
            this.listViewControlSymbologyDefinitions_PositionChanged(this, new PositionEventArgs(0));

            // Registers the same help topic that the Help button opens.
            base.InitializeHelpEx(this, "60031");
        }

        /// <summary>
        /// Refreshes all the controls bound to the form model.
        /// </summary>
        /// <param name="aoSender">The aoSender.</param>
        /// <param name="aea">Always System.EventArgs.Empty</param>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // Unbinding then rebinding makes the list rebuild from the model after additions,
            // imports, duplicates or deletions.
            this.listViewControlSymbologyDefinitions.UnbindToListViewModel();
            this.listViewControlSymbologyDefinitions.BindToListViewModel();
        }

        #endregion Protected Methods 

        #region Private Properties (2) 

        private SymbologyDefinitionsFormModel SymbologyDefinitionsFormModel
        {
            // The base stores the model passed to the constructor, which is always a
            // SymbologyDefinitionsFormModel here.
            get { return (SymbologyDefinitionsFormModel) base.FormModel; }
        }

        private int OriginalActiveSymbologyDefinitionID
        {
            get { return m_originalActiveSymbologyDefinitionId; }
        }

        #endregion Private Properties 

        #region Private Methods (6) 

        /// <summary>
        /// subroutine to help set several tool strip button states.
        /// </summary>
        private void FixupToolbarState()
        {
            // Enables Delete, Duplicate and Rename according to the current selection and list
            // size.
            bool llIsValidElementSelected = (SymbologyDefinitionsFormModel.SymbologyDefinitionsListViewEditorModel.CurrentElement != null);

            // Delete needs more than one definition so at least one always remains; the
            // delete-confirmation handler depends on this to find a replacement active ID.
            toolStripButtonDelete.Enabled = llIsValidElementSelected && 
                SymbologyDefinitionsFormModel.SymbologyDefinitionsListViewEditorModel.Count > 1;
            
            toolStripButtonDuplicate.Enabled = llIsValidElementSelected;
            toolStripButtonRename.Enabled = llIsValidElementSelected;
        }

        #region Event Handlers (7)

        /// <summary>
        /// Routes toolbar clicks by the Tag string set on each button in InitializeComponent; the
        /// context menu calls this too with synthetic click arguments.
        /// </summary>
        private void toolStripSymbologyDefinitions_ItemClicked(
            object sender, ToolStripItemClickedEventArgs e)
        {
            // The separator has no Tag, so its null value matches no case and the click does
            // nothing.
            string name = (string)e.ClickedItem.Tag;
            switch (name)
            {
            case "New":
                SymbologyDefinitionsFormModel.AddNewSymbologyDefinition();
                RefreshBoundControls(this, EventArgs.Empty);
                break;
            case "Import":
                {
                    var lofdOpen = NewImportSymbologyDefinitionsOpenFileWrapper();
                    // Nothing happens unless the file dialog returns OK and the user then confirms
                    // the irreversible replacement.
                    var ldrPromptResult = lofdOpen.ShowPrompt(this, false);
                    if (ldrPromptResult == DialogResult.OK)
                    {
                        // warn the user that the import will replace the existing symbology definitions.
                        DialogResult ldrResult = MessageBoxLibrary.ShowQuestion(
                            this, Syrofen.Support.Support.TextManager.Current["confirmOperationNotUndoable"], 
                            SymbologyDefinitionsFormModel.ApplicationDescription.Label);

                        if (ldrResult == DialogResult.Yes)
                        {
                            WinFormMessageHandler loWinFormMessageHandler =
                                new WinFormMessageHandler(this);
                            // The message handler lets the model report problems through this
                            // form; the import reads from the proxy's local file name.
                            SymbologyDefinitionsFormModel.ImportSymbologyDefinitions(
                                loWinFormMessageHandler, lofdOpen.FileProxy.LocalFileName);
                            RefreshBoundControls(this, EventArgs.Empty);
                        }
                    }
                    break;
                }
            case "Export":
                {
                    // The export method is passed to the save wrapper as a callback with the
                    // message handler rather than being called here.
                    SaveFileWrapper loExportRegSymbFileWrapper = NewExportSymbologyDefinitionsSaveFileWrapper();

                    WinFormMessageHandler loWinFormMessageHandler = new WinFormMessageHandler(this);

                    loExportRegSymbFileWrapper.ShowPrompt(this,
                        SymbologyDefinitionsFormModel.ExportSymbologyDefinitions, loWinFormMessageHandler);
                    break;
                }
            // Removal goes through the list control so its confirmation event runs before anything
            // is deleted.
            case "Delete":
                {
                    // Delete the selected symbology definition.
                    SymbologyDefinition lobjSymbologyDefinition =
                        ((SymbologyDefinitionsListViewEditorModel)this.listViewControlSymbologyDefinitions.ListViewModel).CurrentElement;

                    if (lobjSymbologyDefinition != null)
                    {
                        // The count is compared before and after so the model is told about a
                        // deletion only when one happened; if the confirmation is declined the
                        // count stays, say, 3 and nothing is reported.
                        int lnElementCount =
                            ((SymbologyDefinitionsListViewEditorModel)this.listViewControlSymbologyDefinitions.ListViewModel).Count;
                        listViewControlSymbologyDefinitions.DeleteSelectedItems();

                        int lnNewElementCount =
                            ((SymbologyDefinitionsListViewEditorModel)this.listViewControlSymbologyDefinitions.ListViewModel).Count;

                        if (lnNewElementCount < lnElementCount)
                        {
                            SymbologyDefinitionsFormModel.OnSymbologyDefinitionDeleted(lobjSymbologyDefinition);
                        }

                        RefreshBoundControls(this, EventArgs.Empty);
                    }
                    break;
                }
            case "Duplicate":
                // Duplicate and Rename act only on a single selected item; with zero or several
                // selected they do nothing.
                if (this.listViewControlSymbologyDefinitions.ListView.SelectedItems.Count == 1)
                {
                    SymbologyDefinitionsFormModel.AddDuplicateOfSymbologyDefinition(
                        SymbologyDefinitionsFormModel.SymbologyDefinitionsListViewEditorModel.CurrentElement);
                    RefreshBoundControls(this, EventArgs.Empty);
                }
                break;
            case "Rename":
                if (this.listViewControlSymbologyDefinitions.ListView.SelectedItems.Count == 1)
                {
                    // Starts in-place label editing on the selected list item.
                    listViewControlSymbologyDefinitions.ListView.SelectedItems[0].BeginEdit();
                }
                break;
            case "Help":
                // Opens the same help topic registered in InitializeBindings.
                HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "60031");
                break;
            }
        }

        /// <summary>
        /// Responds to the selected symbology definition in the list being changed.
        /// </summary>
        private void listViewControlSymbologyDefinitions_PositionChanged(object sender, PositionEventArgs pea)
        {
            // Toolbar state is updated first because the Delete button's enabled flag is later
            // read by the context menu and the delete confirmation.
            FixupToolbarState();


            // Position indexes the list model's Elements, so it assumes at least one definition
            // exists, as the delete rule guarantees.
            SymbologyDefinition lobjRegisteredSymbologyDefinition = (SymbologyDefinition)
                SymbologyDefinitionsFormModel.SymbologyDefinitionsListViewEditorModel.Elements[pea.Position];

            SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(
                lobjRegisteredSymbologyDefinition.ID, true);
            // Rebuilds the preview tree so it shows the newly active definition.
            SymbologyDefinitionsFormModel.SymbologyDefinitionsElementSymbologyTreeEditorModel.FullRefresh();

        }

        /// <summary>
        /// Builds the context menu of the list from the tool strip buttons and their
        /// enabled states.
        /// </summary>
        private void listViewControlSymbologyDefinitions_MenuRequested(object sender, ListViewControlMenuEventArgs e)
        {
            // The menu is rebuilt on every request so its items and enabled flags mirror the
            // buttons at that moment.
            e.ContextMenu.MenuItems.Clear();

            // Each entry forwards to the toolbar dispatcher with the matching button, so menu and
            // toolbar follow the same Tag routing.
            e.ContextMenu.MenuItems.Add(toolStripButtonNew.Text,
                delegate
                {
                    toolStripSymbologyDefinitions_ItemClicked(this,
                        new ToolStripItemClickedEventArgs(toolStripButtonNew));
                });
            // The item just added is the last one, so its enabled flag is copied from its button.
            e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Enabled = this.toolStripButtonNew.Enabled;

            e.ContextMenu.MenuItems.Add(toolStripButtonDelete.Text,
                delegate
                {
                    toolStripSymbologyDefinitions_ItemClicked(this,
                        new ToolStripItemClickedEventArgs(toolStripButtonDelete));
                });
            e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Enabled = this.toolStripButtonDelete.Enabled;

            e.ContextMenu.MenuItems.Add(toolStripButtonDuplicate.Text,
                delegate
                {
                    toolStripSymbologyDefinitions_ItemClicked(this,
                        new ToolStripItemClickedEventArgs(toolStripButtonDuplicate));
                });
            e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Enabled = this.toolStripButtonDuplicate.Enabled;

            e.ContextMenu.MenuItems.Add(toolStripButtonRename.Text,
                delegate
                {
                    toolStripSymbologyDefinitions_ItemClicked(this,
                        new ToolStripItemClickedEventArgs(toolStripButtonRename));
                });
            e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Enabled = this.toolStripButtonRename.Enabled;

            // remove the last three options if no item is selected.
            if (listViewControlSymbologyDefinitions.ListView.SelectedItems.Count == 0)
            {
                // Removes Rename, Duplicate and Delete in that order from the end, leaving only
                // New; this depends on New being added first.
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
            }
        }

        /// <summary>
        /// Responds to the form closing action.
        /// </summary>
        private void SymbologyDefinitionsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Restores the active definition held at opening, or its replacement if the original
            // was deleted.
            if (SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.SymbologyDefinitionExists(
                OriginalActiveSymbologyDefinitionID))
            {
                SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(
                    OriginalActiveSymbologyDefinitionID, true);
            }
            else
            {
                // Falls back to the list's first definition, passing false instead of true as the
                // second argument.
                SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(
                    ((SymbologyDefinition)SymbologyDefinitionsFormModel.SymbologyDefinitionsListViewEditorModel.Elements[0]).ID,
                    false);
            }
        }

        /// <summary>
        /// Our overridden handler of listViewControlSymbologyDefinitions_ConfirmDeleteRequested.
        /// This allows us to do some additional processing before the symbology definition is deleted.
        /// </summary>
        private void listViewControlSymbologyDefinitions_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancel if items are not allowed to be deleted, otherwise
            // do the stock confirmation thing with the standard prompt.
            e.Cancel = !toolStripButtonDelete.Enabled;
            // Cancels when Delete is disabled, which blocks removal of the last remaining
            // definition even when the deletion does not come from the toolbar.
            if (e.Cancel)
            {
                return;
            }

            // The stored prompt's result is used as the cancel flag, so a true result stops the
            // deletion.
            e.Cancel = listViewControlSymbologyDefinitions.StandardStoredConfirmationDeletePromptHandler();
            if (e.Cancel)
            {
                return;
            }

            // Check to see if the "active" one is being deleted.
            SymbologyDefinition lobjSymbologyDefinition =
                ((SymbologyDefinitionsListViewEditorModel)this.listViewControlSymbologyDefinitions.ListViewModel).CurrentElement;

            // Only deletion of the currently active definition needs a new active ID chosen before
            // removal.
            if (lobjSymbologyDefinition != null &&
                lobjSymbologyDefinition.ID == SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID)
            {
                // Get the first element that is not the one being deleted.
                int lnIdToBecomeNewActive = ((SymbologyDefinition)SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.Elements()[0]).ID ==
                    lobjSymbologyDefinition.ID ? ((SymbologyDefinition)SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.Elements()[1]).ID
                    : ((SymbologyDefinition)SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.Elements()[0]).ID;

                // When the deleted definition is not the one active at opening, the replacement is
                // set with true and the original is still restored on close.
                if (lobjSymbologyDefinition.ID != OriginalActiveSymbologyDefinitionID)
                {
                    SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(
                    lnIdToBecomeNewActive, true);
                }
                else
                {
                    // When the original is deleted, the replacement is set with false and becomes
                    // the new restore target so the close handler never points at a removed ID.
                    SymbologyDefinitionsFormModel.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(
                        lnIdToBecomeNewActive, false);
                    m_originalActiveSymbologyDefinitionId = lnIdToBecomeNewActive;
                }
            }
        }

        #endregion Event Handlers

        #region Other Private Methods

        /// <summary>
        /// Builds a single-file open dialog limited to the symbology definitions extension; it must
        /// be an existing file in an existing folder.
        /// </summary>
        private OpenFileWrapper NewImportSymbologyDefinitionsOpenFileWrapper()
        {
            string lsExtensionNoPeriod =
                SymbologyDefinitionsImportExportManager.SYMBOLOGY_DEFINITIONS_FILE_EXTENSION_NOPERIOD;
            OpenFileWrapper lofdOpen = new OpenFileWrapper();

            lofdOpen.CheckFileExists = true;
            lofdOpen.CheckPathExists = true;
            lofdOpen.Multiselect = false;
            lofdOpen.DefaultExt = lsExtensionNoPeriod;
            // Filter follows the "label (*.ext)|*.ext" form, with the extension given without its
            // period.
            lofdOpen.Filter =
                Syrofen.Support.Support.TextManager.Current["SymbologyDefinitionsFiles"] +
                " (*." + lsExtensionNoPeriod + ")|*." + lsExtensionNoPeriod;
            lofdOpen.ShowReadOnly = false;
            lofdOpen.Title = Syrofen.Support.Support.TextManager.Current["ImportSymbologyDefinitions"];
            return lofdOpen;
        }

        /// <summary>
        /// Builds the export save dialog, which appends the extension, prompts before overwriting
        /// and suggests a file name.
        /// </summary>
        private SaveFileWrapper NewExportSymbologyDefinitionsSaveFileWrapper()
        {
            string lsExtensionNoPeriod =
                SymbologyDefinitionsImportExportManager.SYMBOLOGY_DEFINITIONS_FILE_EXTENSION_NOPERIOD;

            SaveFileWrapper lsfdSave = new SaveFileWrapper();

            lsfdSave.AddExtension = true;
            lsfdSave.CheckFileExists = false;
            lsfdSave.CheckPathExists = true;
            lsfdSave.DefaultExt = lsExtensionNoPeriod;
            lsfdSave.Filter =
                Syrofen.Support.Support.TextManager.Current["SymbologyDefinitionsFiles"] + " (*." +
                lsExtensionNoPeriod + ")|*." + lsExtensionNoPeriod;
            lsfdSave.OverwritePrompt = true;
            lsfdSave.ShowHelp = false;
            lsfdSave.Title = Syrofen.Support.Support.TextManager.Current["ExportSymbologyDefinitions"];
            // The suggested name is the project label followed by the extension constant that
            // includes the period, for example a label "Main" gives "Main" plus that extension.
            lsfdSave.FileName = SymbologyDefinitionsFormModel.ProjectLabel +
                SymbologyDefinitionsImportExportManager.SYMBOLOGY_DEFINITIONS_FILE_EXTENSION;
            return lsfdSave;
        }

        #endregion

        #endregion Private Methods 

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The split container holds the definition list and toolbar in its first panel and the
        /// preview group with the tree in its second.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.ToolStrip toolStripSymbologyDefinitions;
        /// <summary>
        /// Each toolbar button's Tag ("New", "Import" and so on) is the key the click dispatcher
        /// switches on.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonImport;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlSymbologyDefinitions;
        private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlElementSymbology;
        private System.Windows.Forms.GroupBox groupBoxPreview;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on explicit disposal, then lets the base release
            // the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbologyDefinitionsForm));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.listViewControlSymbologyDefinitions = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.toolStripSymbologyDefinitions = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.treeViewControlElementSymbology = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.toolStripSymbologyDefinitions.SuspendLayout();
            this.groupBoxPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.listViewControlSymbologyDefinitions);
            this.splitContainerMain.Panel1.Controls.Add(this.toolStripSymbologyDefinitions);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.groupBoxPreview);
            resources.ApplyResources(this.splitContainerMain.Panel2, "splitContainerMain.Panel2");
            // 
            // listViewControlSymbologyDefinitions
            // 
            this.listViewControlSymbologyDefinitions.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlSymbologyDefinitions, "listViewControlSymbologyDefinitions");
            this.listViewControlSymbologyDefinitions.ListViewLargeImageList = null;
            this.listViewControlSymbologyDefinitions.ListViewModel = null;
            this.listViewControlSymbologyDefinitions.ListViewSmallImageList = null;
            this.listViewControlSymbologyDefinitions.Name = "listViewControlSymbologyDefinitions";
            this.listViewControlSymbologyDefinitions.OverrideDoubleClick = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlSymbologyDefinitions, ((bool)(resources.GetObject("listViewControlSymbologyDefinitions.ShowHelp"))));
            this.listViewControlSymbologyDefinitions.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlSymbologyDefinitions_PositionChanged);
            this.listViewControlSymbologyDefinitions.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlSymbologyDefinitions_ConfirmDeleteRequested);
            this.listViewControlSymbologyDefinitions.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlSymbologyDefinitions_MenuRequested);
            // 
            // toolStripSymbologyDefinitions
            // 
            this.toolStripSymbologyDefinitions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSymbologyDefinitions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripSymbologyDefinitions, "toolStripSymbologyDefinitions");
            this.toolStripSymbologyDefinitions.Name = "toolStripSymbologyDefinitions";
            this.toolStripSymbologyDefinitions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSymbologyDefinitions_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Tag = "Import";
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Tag = "Export";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Tag = "Duplicate";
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
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Controls.Add(this.treeViewControlElementSymbology);
            resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.TabStop = false;
            // 
            // treeViewControlElementSymbology
            // 
            this.treeViewControlElementSymbology.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlElementSymbology.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControlElementSymbology, "treeViewControlElementSymbology");
            this.treeViewControlElementSymbology.EditAfterAdd = true;
            this.treeViewControlElementSymbology.Name = "treeViewControlElementSymbology";
            this.treeViewControlElementSymbology.ReflectChildOrder = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlElementSymbology, ((bool)(resources.GetObject("treeViewControlElementSymbology.ShowHelp"))));
            this.treeViewControlElementSymbology.TreeModel = null;
            this.treeViewControlElementSymbology.TreeViewImageList = null;
            // 
            // SymbologyDefinitionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbologyDefinitionsForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SymbologyDefinitionsForm_FormClosed);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.toolStripSymbologyDefinitions.ResumeLayout(false);
            this.toolStripSymbologyDefinitions.PerformLayout();
            this.groupBoxPreview.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
