/*
 * Shows element symbology as a tree in a docking panel: element-type nodes hold groups, annotation
 * definitions and color-coding definitions. The panel also has a tool strip, a combo box of
 * symbology definitions and a button for the view-associations mode. The Initialize overrides
 * build the tree editor model, fill the combo box, load images and texts, and subscribe to events.
 * After that, RefreshControls and RefreshBoundControls keep the controls in step with the open
 * project and the current selection. Tree and tool strip actions go to
 * ElementSymbologyUserControlModel, and the model's events come back here to add nodes, refresh
 * the tree or rebuild the combo list. Project open, change and close handlers rebuild or close the
 * color-coding legend viewer forms that the model keeps per project. Two flags hold shared state:
 * one suppresses selection notifications while a project changes, and one stops the combo box from
 * rebuilding itself while it sets the active definition.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms.Components
{
   /// <summary>
   /// Summary description for ElementSymbologyEditorUserControl.
   /// </summary>
   public class ElementSymbologyUserControl : SyrofenDockingUserControl
   {
      #region Windows Form Designer generated code

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.ContextMenu contextMenu1;
      private System.Windows.Forms.MenuItem menuItemRefreshAnnotation;
      /// <summary>
      /// Until InitializeBindings assigns its TreeModel, anything that reads the tree editor model
      /// through this control fails or falls back to defaults.
      /// </summary>
      private TreeViewControlEx treeViewControl;
      private System.Windows.Forms.ContextMenu contextMenu2;
      private System.Windows.Forms.MenuItem menuItemAnnotation;
      private System.Windows.Forms.MenuItem menuItemColorCoding;
      private System.Windows.Forms.MenuItem menuItemGroup;
      private System.Windows.Forms.MenuItem menuItem1;
      private System.Windows.Forms.MenuItem menuItemUpdateAnnotationOffset;
      private System.Windows.Forms.MenuItem menuItemUpdateAnnotationHeight;
      private System.Windows.Forms.ContextMenu contextMenu3;
      private System.Windows.Forms.MenuItem menuItemTreeExpandAll;
      private System.Windows.Forms.MenuItem menuItemTreeCollapseAll;
      private System.Windows.Forms.ContextMenu contextMenuDrawingStyle;
      private System.Windows.Forms.MenuItem menuItemDrawingStyleCAD;
      private System.Windows.Forms.MenuItem menuItemDrawingStyleGIS;
      /// <summary>
      /// Each button carries a Tag string that toolStrip1_ItemClicked switches on, so a Tag must
      /// match its case label exactly.
      /// </summary>
      private ToolStripEx toolStrip1;
      private System.Windows.Forms.ToolStripDropDownButton toolStripButtonNew;
      private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
      private System.Windows.Forms.ToolStripButton toolStripButtonRename;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
      private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
      private System.Windows.Forms.ToolStripSplitButton toolStripButtonRefreshElementSymbology;
      private System.Windows.Forms.ToolStripButton toolStripButtonShiftUp;
      private System.Windows.Forms.ToolStripButton toolStripButtonShiftDown;
      private System.Windows.Forms.ToolStripDropDownButton toolStripButtonDrawingStyle;
      private System.Windows.Forms.ToolStripDropDownButton toolStripButtonTreeExpand;
      private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAnnotation;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemColorCoding;
      private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGroup;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRefreshAnnotation;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUpdateAnnotationOffset;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUpdateAnnotationHeight;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDrawingStyleCAD;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDrawingStyleGIS;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTreeExpandAll;
      private System.Windows.Forms.Panel panelElementSymbology;
      private System.Windows.Forms.Panel panelSymbologyDefinitions;
      private System.Windows.Forms.Panel panelSymbologyDefinitionsControls;
      private System.Windows.Forms.Panel panelViewAssociationsMode;
      private ToolStripEx toolStripViewAssociationsMode;
      /// <summary>
      /// Bound to key/value entries: DisplayMember is the entry's Key and ValueMember its Value, so
      /// SelectedValue is the definition ID as an int.
      /// </summary>
      private System.Windows.Forms.ComboBox comboBoxSymbologyDefinitions;
      private System.Windows.Forms.ToolStripDropDownButton toolStripSymbologyDefinitionModeDropDownButton;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSynchronizedMode;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIndependentMode;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRefreshElementSymbology;
      private System.Windows.Forms.ToolStripSeparator toolStripMenuItemSeparator;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTreeExpandAllInUse;
      private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTreeCollapseAllNotInUse;
      /// <summary>
      /// Its Enabled state is copied from the combo box, once in InitializeVisually and again on
      /// every EnabledChanged of the combo box.
      /// </summary>
      private System.Windows.Forms.Button buttonOpenSymbologyDefinitionsManager;
      private System.Windows.Forms.ToolTip toolTip;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTreeCollapseAll;

      #endregion

      /// <summary>
      /// Only builds the controls; bindings, images, texts and event subscriptions are set up later
      /// by the Initialize overrides.
      /// </summary>
      public ElementSymbologyUserControl()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Builds the tree view's contents through InitializeTree when the host asks for it, instead
      /// of during construction.
      /// </summary>
      public void DoLazyInitialization()
      {
         treeViewControl.InitializeTree();
      }

      #region Public Methods

      /// <summary>
      /// Renders the specified symbology as a new element.
      /// </summary>
      /// <param name="aelement"></param>
      public void AddNode(ElementSymbologyTreeNodeModel aparentNode, ElementSymbology aelement)
      {
         // This follows the same path as the ElementAdded case in
         // ElementSymbologyUserControlModel_ElementsChanged. ivnewnode is null when aelement is
         // not a group, annotation or color-coding definition, and that null is passed on
         // unchanged.
         ElementSymbologyTreeNodeModel ivnewnode = CreateNodeModel(aparentNode, aelement);

         ElementSymbologyTreeEditorModel.NotifyTreeNodeAdded(ivnewnode);
      }

      /// <summary>
      /// The help ID is stored on the tree editor model, not on this control. In design mode or
      /// before a tree model exists, the getter returns String.Empty and the setter drops the
      /// value. A value set before InitializeBindings is therefore lost.
      /// </summary>
      public string AnnotationPropertiesFormHelpID
      {
         get
         {
            if (!DesignMode && (treeViewControl != null) && (treeViewControl.TreeModel != null))
            {
               // Passed to the annotation dialogs in treeViewControl_TreeNodeSelectionEdited and
               // menuItemAddAnnotation_Click.
               return this.ElementSymbologyTreeEditorModel.AnnotationPropertiesFormHelpID;
            }
            return String.Empty;
         }
         set
         {
            if (!DesignMode && (treeViewControl != null) && (treeViewControl.TreeModel != null))
            {
               this.ElementSymbologyTreeEditorModel.AnnotationPropertiesFormHelpID = value;
            }
         }
      }

      /// <summary>
      /// Follows the same guard as AnnotationPropertiesFormHelpID. The value reaches
      /// ShowColorCodingDialog and AddColorCodingDialog.
      /// </summary>
      public string ColorCodingPropertiesFormHelpID
      {
         get
         {
            if (!DesignMode && (treeViewControl != null) && (treeViewControl.TreeModel != null))
            {
               return this.ElementSymbologyTreeEditorModel.ColorCodingPropertiesFormHelpID;
            }
            return String.Empty;
         }
         set
         {
            if (!DesignMode && (treeViewControl != null) && (treeViewControl.TreeModel != null))
            {
               this.ElementSymbologyTreeEditorModel.ColorCodingPropertiesFormHelpID = value;
            }
         }
      }

      /// <summary>
      /// Reads straight through to the tree model without a guard, so it needs InitializeBindings
      /// to have set TreeModel.
      /// </summary>
      public ITreeNodeModel[] RootTreeNodeModels
      {
         get
         {
            return treeViewControl.TreeModel.GetRootTreeNodeModels();
         }
      }

      public bool ShowSymbologyDefinitions
      {
         get { return m_showSymbologyDefinitions; }
         set
         {
            if (value != m_showSymbologyDefinitions)
            {
               m_showSymbologyDefinitions = value;
               panelSymbologyDefinitionsControls.Visible = false;
            }
         }
      }
      bool m_showSymbologyDefinitions = true;

      #endregion // Public Methods

      #region SyrofenDockingUserControl Overrides

      /// <summary>
      /// Reports the flag that the tree's selection-changed and node-changed handlers set. It is
      /// false while the tree editor model says the project is changing, and true otherwise.
      /// </summary>
      public override bool SupportsActiveSelectionChanged
      {
         get { return m_boolSupportsActiveSelectionChanged; }
      }
      private bool m_boolSupportsActiveSelectionChanged = true;
      private IDictionary m_colorCodingViewerFormMap = new Hashtable();


      #endregion

      #region Dispose

      /// <summary>
      /// Events are unhooked before the model is disposed, because DisposeEvents reads the model
      /// and its sub-models. The null check skips both steps when no model was ever attached.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if(disposing )
         {
            if (UserControlModel != null)
            {
               DisposeEvents();
               UserControlModel.Dispose();
            }
                  
            if(components != null )
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }
      
      /// <summary>
      /// Builds every control and wires handlers. Several handlers are shared between the old
      /// MenuItem menus and the tool strip drop-down items; for example, both Annotation items call
      /// menuItemAddAnnotation_Click. The tool strip buttons receive the Tag strings that
      /// toolStrip1_ItemClicked dispatches on. The help provider used for panelViewAssociationsMode
      /// comes from the base form.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementSymbologyUserControl));
         this.contextMenu2 = new System.Windows.Forms.ContextMenu();
         this.menuItemAnnotation = new System.Windows.Forms.MenuItem();
         this.menuItemColorCoding = new System.Windows.Forms.MenuItem();
         this.menuItem1 = new System.Windows.Forms.MenuItem();
         this.menuItemGroup = new System.Windows.Forms.MenuItem();
         this.contextMenu1 = new System.Windows.Forms.ContextMenu();
         this.menuItemRefreshAnnotation = new System.Windows.Forms.MenuItem();
         this.menuItemUpdateAnnotationOffset = new System.Windows.Forms.MenuItem();
         this.menuItemUpdateAnnotationHeight = new System.Windows.Forms.MenuItem();
         this.contextMenuDrawingStyle = new System.Windows.Forms.ContextMenu();
         this.menuItemDrawingStyleCAD = new System.Windows.Forms.MenuItem();
         this.menuItemDrawingStyleGIS = new System.Windows.Forms.MenuItem();
         this.contextMenu3 = new System.Windows.Forms.ContextMenu();
         this.menuItemTreeExpandAll = new System.Windows.Forms.MenuItem();
         this.menuItemTreeCollapseAll = new System.Windows.Forms.MenuItem();
         this.treeViewControl = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
         this.toolStrip1 = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
         this.toolStripMenuItemAnnotation = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemColorCoding = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripMenuItemGroup = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonRefreshElementSymbology = new System.Windows.Forms.ToolStripSplitButton();
         this.toolStripMenuItemRefreshElementSymbology = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemSeparator = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripMenuItemRefreshAnnotation = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemUpdateAnnotationOffset = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemUpdateAnnotationHeight = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripButtonShiftUp = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonShiftDown = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonDrawingStyle = new System.Windows.Forms.ToolStripDropDownButton();
         this.toolStripMenuItemDrawingStyleCAD = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemDrawingStyleGIS = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripButtonTreeExpand = new System.Windows.Forms.ToolStripDropDownButton();
         this.toolStripMenuItemTreeExpandAllInUse = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemTreeExpandAll = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripMenuItemTreeCollapseAllNotInUse = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemTreeCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
         this.panelElementSymbology = new System.Windows.Forms.Panel();
         this.panelSymbologyDefinitions = new System.Windows.Forms.Panel();
         this.buttonOpenSymbologyDefinitionsManager = new System.Windows.Forms.Button();
         this.comboBoxSymbologyDefinitions = new System.Windows.Forms.ComboBox();
         this.panelSymbologyDefinitionsControls = new System.Windows.Forms.Panel();
         this.panelViewAssociationsMode = new System.Windows.Forms.Panel();
         this.toolStripViewAssociationsMode = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
         this.toolStripSymbologyDefinitionModeDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
         this.toolStripMenuItemSynchronizedMode = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemIndependentMode = new System.Windows.Forms.ToolStripMenuItem();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.toolStrip1.SuspendLayout();
         this.panelElementSymbology.SuspendLayout();
         this.panelSymbologyDefinitions.SuspendLayout();
         this.panelSymbologyDefinitionsControls.SuspendLayout();
         this.panelViewAssociationsMode.SuspendLayout();
         this.toolStripViewAssociationsMode.SuspendLayout();
         this.SuspendLayout();
         // 
         // contextMenu2
         // 
         this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAnnotation,
            this.menuItemColorCoding,
            this.menuItem1,
            this.menuItemGroup});
         // 
         // menuItemAnnotation
         // 
         this.menuItemAnnotation.Index = 0;
         resources.ApplyResources(this.menuItemAnnotation, "menuItemAnnotation");
         this.menuItemAnnotation.Click += new System.EventHandler(this.menuItemAddAnnotation_Click);
         // 
         // menuItemColorCoding
         // 
         this.menuItemColorCoding.Index = 1;
         resources.ApplyResources(this.menuItemColorCoding, "menuItemColorCoding");
         this.menuItemColorCoding.Click += new System.EventHandler(this.menuItemAddColorCoding_Click);
         // 
         // menuItem1
         // 
         this.menuItem1.Index = 2;
         resources.ApplyResources(this.menuItem1, "menuItem1");
         // 
         // menuItemGroup
         // 
         this.menuItemGroup.Index = 3;
         resources.ApplyResources(this.menuItemGroup, "menuItemGroup");
         this.menuItemGroup.Click += new System.EventHandler(this.menuItemAddGroup_Click);
         // 
         // contextMenu1
         // 
         this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRefreshAnnotation,
            this.menuItemUpdateAnnotationOffset,
            this.menuItemUpdateAnnotationHeight});
         // 
         // menuItemRefreshAnnotation
         // 
         this.menuItemRefreshAnnotation.Index = 0;
         resources.ApplyResources(this.menuItemRefreshAnnotation, "menuItemRefreshAnnotation");
         this.menuItemRefreshAnnotation.Click += new System.EventHandler(this.menuItemRefreshAnnotation_Click);
         // 
         // menuItemUpdateAnnotationOffset
         // 
         this.menuItemUpdateAnnotationOffset.Index = 1;
         resources.ApplyResources(this.menuItemUpdateAnnotationOffset, "menuItemUpdateAnnotationOffset");
         this.menuItemUpdateAnnotationOffset.Click += new System.EventHandler(this.menuItemUpdateAnnotationOffset_Click);
         // 
         // menuItemUpdateAnnotationHeight
         // 
         this.menuItemUpdateAnnotationHeight.Index = 2;
         resources.ApplyResources(this.menuItemUpdateAnnotationHeight, "menuItemUpdateAnnotationHeight");
         this.menuItemUpdateAnnotationHeight.Click += new System.EventHandler(this.menuItemUpdateAnnotationHeight_Click);
         // 
         // contextMenuDrawingStyle
         // 
         this.contextMenuDrawingStyle.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDrawingStyleCAD,
            this.menuItemDrawingStyleGIS});
         // 
         // menuItemDrawingStyleCAD
         // 
         this.menuItemDrawingStyleCAD.Index = 0;
         resources.ApplyResources(this.menuItemDrawingStyleCAD, "menuItemDrawingStyleCAD");
         this.menuItemDrawingStyleCAD.Click += new System.EventHandler(this.menuItemDrawingStyleCAD_Click);
         // 
         // menuItemDrawingStyleGIS
         // 
         this.menuItemDrawingStyleGIS.Index = 1;
         resources.ApplyResources(this.menuItemDrawingStyleGIS, "menuItemDrawingStyleGIS");
         this.menuItemDrawingStyleGIS.Click += new System.EventHandler(this.menuItemDrawingStyleGIS_Click);
         // 
         // contextMenu3
         // 
         this.contextMenu3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemTreeExpandAll,
            this.menuItemTreeCollapseAll});
         // 
         // menuItemTreeExpandAll
         // 
         this.menuItemTreeExpandAll.Index = 0;
         resources.ApplyResources(this.menuItemTreeExpandAll, "menuItemTreeExpandAll");
         this.menuItemTreeExpandAll.Click += new System.EventHandler(this.menuItemTreeExpandAll_Click);
         // 
         // menuItemTreeCollapseAll
         // 
         this.menuItemTreeCollapseAll.Index = 1;
         resources.ApplyResources(this.menuItemTreeCollapseAll, "menuItemTreeCollapseAll");
         this.menuItemTreeCollapseAll.Click += new System.EventHandler(this.menuItemTreeCollapseAll_Click);
         // 
         // treeViewControl
         // 
         this.treeViewControl.BackColor = System.Drawing.SystemColors.Window;
         this.treeViewControl.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
         resources.ApplyResources(this.treeViewControl, "treeViewControl");
         this.treeViewControl.EditAfterAdd = true;
         this.treeViewControl.Name = "treeViewControl";
         this.treeViewControl.ReflectChildOrder = true;
         this.treeViewControl.TreeModel = null;
         this.treeViewControl.TreeViewImageList = null;
         this.treeViewControl.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControl_TreeNodeMenuRequested);
         this.treeViewControl.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControl_TreeNodeRemoved);
         this.treeViewControl.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControl_TreeNodeChanged);
         this.treeViewControl.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControl_ConfirmDeleteRequested);
         this.treeViewControl.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControl_TreeNodeAdded);
         this.treeViewControl.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControl_TreeNodeSelectionChanged);
         this.treeViewControl.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControl_TreeNodeSelectionEdited);
         // 
         // toolStrip1
         // 
         this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator1,
            this.toolStripButtonEdit,
            this.toolStripButtonRefreshElementSymbology,
            this.toolStripButtonShiftUp,
            this.toolStripButtonShiftDown,
            this.toolStripButtonDrawingStyle,
            this.toolStripButtonTreeExpand,
            this.toolStripButtonHelp});
         resources.ApplyResources(this.toolStrip1, "toolStrip1");
         this.toolStrip1.Name = "toolStrip1";
         this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
         // 
         // toolStripButtonNew
         // 
         this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAnnotation,
            this.toolStripMenuItemColorCoding,
            this.toolStripMenuItem1,
            this.toolStripMenuItemGroup});
         resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
         this.toolStripButtonNew.Name = "toolStripButtonNew";
         this.toolStripButtonNew.Tag = "New";
         // 
         // toolStripMenuItemAnnotation
         // 
         this.toolStripMenuItemAnnotation.Name = "toolStripMenuItemAnnotation";
         resources.ApplyResources(this.toolStripMenuItemAnnotation, "toolStripMenuItemAnnotation");
         this.toolStripMenuItemAnnotation.Click += new System.EventHandler(this.menuItemAddAnnotation_Click);
         // 
         // toolStripMenuItemColorCoding
         // 
         this.toolStripMenuItemColorCoding.Name = "toolStripMenuItemColorCoding";
         resources.ApplyResources(this.toolStripMenuItemColorCoding, "toolStripMenuItemColorCoding");
         this.toolStripMenuItemColorCoding.Click += new System.EventHandler(this.menuItemAddColorCoding_Click);
         // 
         // toolStripMenuItem1
         // 
         this.toolStripMenuItem1.Name = "toolStripMenuItem1";
         resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
         // 
         // toolStripMenuItemGroup
         // 
         this.toolStripMenuItemGroup.Name = "toolStripMenuItemGroup";
         resources.ApplyResources(this.toolStripMenuItemGroup, "toolStripMenuItemGroup");
         this.toolStripMenuItemGroup.Click += new System.EventHandler(this.menuItemAddGroup_Click);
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
         // toolStripButtonEdit
         // 
         this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
         this.toolStripButtonEdit.Name = "toolStripButtonEdit";
         this.toolStripButtonEdit.Tag = "Edit";
         // 
         // toolStripButtonRefreshElementSymbology
         // 
         this.toolStripButtonRefreshElementSymbology.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonRefreshElementSymbology.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemRefreshElementSymbology,
            this.toolStripMenuItemSeparator,
            this.toolStripMenuItemRefreshAnnotation,
            this.toolStripMenuItemUpdateAnnotationOffset,
            this.toolStripMenuItemUpdateAnnotationHeight});
         resources.ApplyResources(this.toolStripButtonRefreshElementSymbology, "toolStripButtonRefreshElementSymbology");
         this.toolStripButtonRefreshElementSymbology.Name = "toolStripButtonRefreshElementSymbology";
         this.toolStripButtonRefreshElementSymbology.Tag = "UpdateSymbology";
         this.toolStripButtonRefreshElementSymbology.ButtonClick += new System.EventHandler(this.toolStripButtonRefreshElementSymbology_ButtonClick);
         // 
         // toolStripMenuItemRefreshElementSymbology
         // 
         this.toolStripMenuItemRefreshElementSymbology.Name = "toolStripMenuItemRefreshElementSymbology";
         resources.ApplyResources(this.toolStripMenuItemRefreshElementSymbology, "toolStripMenuItemRefreshElementSymbology");
         this.toolStripMenuItemRefreshElementSymbology.Click += new System.EventHandler(this.menuItemRefreshElementSymbology_Click);
         // 
         // toolStripMenuItemSeparator
         // 
         this.toolStripMenuItemSeparator.Name = "toolStripMenuItemSeparator";
         resources.ApplyResources(this.toolStripMenuItemSeparator, "toolStripMenuItemSeparator");
         // 
         // toolStripMenuItemRefreshAnnotation
         // 
         this.toolStripMenuItemRefreshAnnotation.Name = "toolStripMenuItemRefreshAnnotation";
         resources.ApplyResources(this.toolStripMenuItemRefreshAnnotation, "toolStripMenuItemRefreshAnnotation");
         this.toolStripMenuItemRefreshAnnotation.Click += new System.EventHandler(this.menuItemRefreshAnnotation_Click);
         // 
         // toolStripMenuItemUpdateAnnotationOffset
         // 
         this.toolStripMenuItemUpdateAnnotationOffset.Name = "toolStripMenuItemUpdateAnnotationOffset";
         resources.ApplyResources(this.toolStripMenuItemUpdateAnnotationOffset, "toolStripMenuItemUpdateAnnotationOffset");
         this.toolStripMenuItemUpdateAnnotationOffset.Click += new System.EventHandler(this.menuItemUpdateAnnotationOffset_Click);
         // 
         // toolStripMenuItemUpdateAnnotationHeight
         // 
         this.toolStripMenuItemUpdateAnnotationHeight.Name = "toolStripMenuItemUpdateAnnotationHeight";
         resources.ApplyResources(this.toolStripMenuItemUpdateAnnotationHeight, "toolStripMenuItemUpdateAnnotationHeight");
         this.toolStripMenuItemUpdateAnnotationHeight.Click += new System.EventHandler(this.menuItemUpdateAnnotationHeight_Click);
         // 
         // toolStripButtonShiftUp
         // 
         this.toolStripButtonShiftUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonShiftUp, "toolStripButtonShiftUp");
         this.toolStripButtonShiftUp.Name = "toolStripButtonShiftUp";
         this.toolStripButtonShiftUp.Tag = "ShiftUp";
         // 
         // toolStripButtonShiftDown
         // 
         this.toolStripButtonShiftDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonShiftDown, "toolStripButtonShiftDown");
         this.toolStripButtonShiftDown.Name = "toolStripButtonShiftDown";
         this.toolStripButtonShiftDown.Tag = "ShiftDown";
         // 
         // toolStripButtonDrawingStyle
         // 
         this.toolStripButtonDrawingStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonDrawingStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDrawingStyleCAD,
            this.toolStripMenuItemDrawingStyleGIS});
         resources.ApplyResources(this.toolStripButtonDrawingStyle, "toolStripButtonDrawingStyle");
         this.toolStripButtonDrawingStyle.Name = "toolStripButtonDrawingStyle";
         this.toolStripButtonDrawingStyle.Tag = "DrawingStyle";
         // 
         // toolStripMenuItemDrawingStyleCAD
         // 
         this.toolStripMenuItemDrawingStyleCAD.Name = "toolStripMenuItemDrawingStyleCAD";
         resources.ApplyResources(this.toolStripMenuItemDrawingStyleCAD, "toolStripMenuItemDrawingStyleCAD");
         this.toolStripMenuItemDrawingStyleCAD.Click += new System.EventHandler(this.menuItemDrawingStyleCAD_Click);
         // 
         // toolStripMenuItemDrawingStyleGIS
         // 
         this.toolStripMenuItemDrawingStyleGIS.Name = "toolStripMenuItemDrawingStyleGIS";
         resources.ApplyResources(this.toolStripMenuItemDrawingStyleGIS, "toolStripMenuItemDrawingStyleGIS");
         this.toolStripMenuItemDrawingStyleGIS.Click += new System.EventHandler(this.menuItemDrawingStyleGIS_Click);
         // 
         // toolStripButtonTreeExpand
         // 
         this.toolStripButtonTreeExpand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripButtonTreeExpand.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemTreeExpandAllInUse,
            this.toolStripMenuItemTreeExpandAll,
            this.toolStripMenuItem2,
            this.toolStripMenuItemTreeCollapseAllNotInUse,
            this.toolStripMenuItemTreeCollapseAll});
         resources.ApplyResources(this.toolStripButtonTreeExpand, "toolStripButtonTreeExpand");
         this.toolStripButtonTreeExpand.Name = "toolStripButtonTreeExpand";
         this.toolStripButtonTreeExpand.Tag = "TreeExpand";
         // 
         // toolStripMenuItemTreeExpandAllInUse
         // 
         this.toolStripMenuItemTreeExpandAllInUse.Name = "toolStripMenuItemTreeExpandAllInUse";
         resources.ApplyResources(this.toolStripMenuItemTreeExpandAllInUse, "toolStripMenuItemTreeExpandAllInUse");
         this.toolStripMenuItemTreeExpandAllInUse.Click += new System.EventHandler(this.toolStripMenuItemTreeExpandAllInUse_Click);
         // 
         // toolStripMenuItemTreeExpandAll
         // 
         this.toolStripMenuItemTreeExpandAll.Name = "toolStripMenuItemTreeExpandAll";
         resources.ApplyResources(this.toolStripMenuItemTreeExpandAll, "toolStripMenuItemTreeExpandAll");
         this.toolStripMenuItemTreeExpandAll.Click += new System.EventHandler(this.menuItemTreeExpandAll_Click);
         // 
         // toolStripMenuItem2
         // 
         this.toolStripMenuItem2.Name = "toolStripMenuItem2";
         resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
         // 
         // toolStripMenuItemTreeCollapseAllNotInUse
         // 
         this.toolStripMenuItemTreeCollapseAllNotInUse.Name = "toolStripMenuItemTreeCollapseAllNotInUse";
         resources.ApplyResources(this.toolStripMenuItemTreeCollapseAllNotInUse, "toolStripMenuItemTreeCollapseAllNotInUse");
         this.toolStripMenuItemTreeCollapseAllNotInUse.Click += new System.EventHandler(this.toolStripMenuItemTreeCollapseAllNotInUse_Click);
         // 
         // toolStripMenuItemTreeCollapseAll
         // 
         this.toolStripMenuItemTreeCollapseAll.Name = "toolStripMenuItemTreeCollapseAll";
         resources.ApplyResources(this.toolStripMenuItemTreeCollapseAll, "toolStripMenuItemTreeCollapseAll");
         this.toolStripMenuItemTreeCollapseAll.Click += new System.EventHandler(this.menuItemTreeCollapseAll_Click);
         // 
         // toolStripButtonHelp
         // 
         this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
         this.toolStripButtonHelp.Name = "toolStripButtonHelp";
         this.toolStripButtonHelp.Tag = "Help";
         // 
         // panelElementSymbology
         // 
         this.panelElementSymbology.Controls.Add(this.treeViewControl);
         this.panelElementSymbology.Controls.Add(this.toolStrip1);
         resources.ApplyResources(this.panelElementSymbology, "panelElementSymbology");
         this.panelElementSymbology.Name = "panelElementSymbology";
         // 
         // panelSymbologyDefinitions
         // 
         this.panelSymbologyDefinitions.Controls.Add(this.buttonOpenSymbologyDefinitionsManager);
         this.panelSymbologyDefinitions.Controls.Add(this.comboBoxSymbologyDefinitions);
         resources.ApplyResources(this.panelSymbologyDefinitions, "panelSymbologyDefinitions");
         this.panelSymbologyDefinitions.Name = "panelSymbologyDefinitions";
         // 
         // buttonOpenSymbologyDefinitionsManager
         // 
         resources.ApplyResources(this.buttonOpenSymbologyDefinitionsManager, "buttonOpenSymbologyDefinitionsManager");
         this.buttonOpenSymbologyDefinitionsManager.FlatAppearance.BorderSize = 0;
         this.buttonOpenSymbologyDefinitionsManager.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
         this.buttonOpenSymbologyDefinitionsManager.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientActiveCaption;
         this.buttonOpenSymbologyDefinitionsManager.Name = "buttonOpenSymbologyDefinitionsManager";
         this.buttonOpenSymbologyDefinitionsManager.UseVisualStyleBackColor = true;
         this.buttonOpenSymbologyDefinitionsManager.Click += new System.EventHandler(this.toolStripButtonOpenSymbologyDefinitionsManager_Click);
         // 
         // comboBoxSymbologyDefinitions
         // 
         resources.ApplyResources(this.comboBoxSymbologyDefinitions, "comboBoxSymbologyDefinitions");
         this.comboBoxSymbologyDefinitions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxSymbologyDefinitions.FormattingEnabled = true;
         this.comboBoxSymbologyDefinitions.Name = "comboBoxSymbologyDefinitions";
         this.comboBoxSymbologyDefinitions.EnabledChanged += new System.EventHandler(this.comboBoxSymbologyDefinitions_EnabledChanged);
         this.comboBoxSymbologyDefinitions.SelectedValueChanged += new System.EventHandler(this.comboBoxSymbologyDefinitions_SelectedValueChanged);
         // 
         // panelSymbologyDefinitionsControls
         // 
         this.panelSymbologyDefinitionsControls.Controls.Add(this.panelSymbologyDefinitions);
         this.panelSymbologyDefinitionsControls.Controls.Add(this.panelViewAssociationsMode);
         resources.ApplyResources(this.panelSymbologyDefinitionsControls, "panelSymbologyDefinitionsControls");
         this.panelSymbologyDefinitionsControls.Name = "panelSymbologyDefinitionsControls";
         // 
         // panelViewAssociationsMode
         // 
         this.panelViewAssociationsMode.Controls.Add(this.toolStripViewAssociationsMode);
         resources.ApplyResources(this.panelViewAssociationsMode, "panelViewAssociationsMode");
         this.panelViewAssociationsMode.Name = "panelViewAssociationsMode";
         this.helpProviderSyrofenForm.SetShowHelp(this.panelViewAssociationsMode, ((bool)(resources.GetObject("panelViewAssociationsMode.ShowHelp"))));
         // 
         // toolStripViewAssociationsMode
         // 
         this.toolStripViewAssociationsMode.AllowMerge = false;
         this.toolStripViewAssociationsMode.CanOverflow = false;
         resources.ApplyResources(this.toolStripViewAssociationsMode, "toolStripViewAssociationsMode");
         this.toolStripViewAssociationsMode.GripMargin = new System.Windows.Forms.Padding(0);
         this.toolStripViewAssociationsMode.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripViewAssociationsMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSymbologyDefinitionModeDropDownButton});
         this.toolStripViewAssociationsMode.Name = "toolStripViewAssociationsMode";
         // 
         // toolStripSymbologyDefinitionModeDropDownButton
         // 
         this.toolStripSymbologyDefinitionModeDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripSymbologyDefinitionModeDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSynchronizedMode,
            this.toolStripMenuItemIndependentMode});
         resources.ApplyResources(this.toolStripSymbologyDefinitionModeDropDownButton, "toolStripSymbologyDefinitionModeDropDownButton");
         this.toolStripSymbologyDefinitionModeDropDownButton.Name = "toolStripSymbologyDefinitionModeDropDownButton";
         this.toolStripSymbologyDefinitionModeDropDownButton.DropDownOpening += new System.EventHandler(this.toolStripSymbologyDefinitionModeDropDownButton_DropDownOpening);
         // 
         // toolStripMenuItemSynchronizedMode
         // 
         this.toolStripMenuItemSynchronizedMode.Name = "toolStripMenuItemSynchronizedMode";
         resources.ApplyResources(this.toolStripMenuItemSynchronizedMode, "toolStripMenuItemSynchronizedMode");
         this.toolStripMenuItemSynchronizedMode.Click += new System.EventHandler(this.toolStripMenuItemSynchronizedMode_Click);
         // 
         // toolStripMenuItemIndependentMode
         // 
         this.toolStripMenuItemIndependentMode.Name = "toolStripMenuItemIndependentMode";
         resources.ApplyResources(this.toolStripMenuItemIndependentMode, "toolStripMenuItemIndependentMode");
         this.toolStripMenuItemIndependentMode.Click += new System.EventHandler(this.toolStripMenuItemIndependentMode_Click);
         // 
         // ElementSymbologyUserControl
         // 
         this.Controls.Add(this.panelElementSymbology);
         this.Controls.Add(this.panelSymbologyDefinitionsControls);
         resources.ApplyResources(this, "$this");
         this.Name = "ElementSymbologyUserControl";
         this.toolStrip1.ResumeLayout(false);
         this.toolStrip1.PerformLayout();
         this.panelElementSymbology.ResumeLayout(false);
         this.panelElementSymbology.PerformLayout();
         this.panelSymbologyDefinitions.ResumeLayout(false);
         this.panelSymbologyDefinitionsControls.ResumeLayout(false);
         this.panelViewAssociationsMode.ResumeLayout(false);
         this.panelViewAssociationsMode.PerformLayout();
         this.toolStripViewAssociationsMode.ResumeLayout(false);
         this.toolStripViewAssociationsMode.PerformLayout();
         this.ResumeLayout(false);

      }
      #endregion

      #region Overrides

      /// <summary>
      /// A true result from the stored-confirmation prompt becomes e.Cancel, so true here cancels
      /// the delete.
      /// </summary>
      private void treeViewControl_ConfirmDeleteRequested(object sender, CancelEventArgs e)
      {
         e.Cancel = treeViewControl.StandardStoredConfirmationDeletePromptHandler();
      }

      protected override void InitializeBindings()
      {
         // Each call creates a fresh tree editor model from the user control model; every later
         // ElementSymbologyTreeEditorModel access reads this object back through the tree control.
         this.treeViewControl.TreeModel = ElementSymbologyUserControlModel.NewTreeEditorModel();

         // Refresh the combo box data source - this handles updating the choices as they change...
         this.comboBoxSymbologyDefinitions.SelectedValueChanged -= this.comboBoxSymbologyDefinitions_SelectedValueChanged;
         try
         {
            // Setting DataSource makes the combo box select an item and raise
            // SelectedValueChanged. With the handler detached, that selection does not push a new
            // active definition to the manager. The finally block reattaches the handler even if
            // fetching the choices throws.
            this.comboBoxSymbologyDefinitions.DataSource = ElementSymbologyUserControlModel.SymbologyDefinitionsSingleElementEditorModel.GetSymbologyDefinitionChoices();
            this.comboBoxSymbologyDefinitions.DisplayMember = "Key";
            this.comboBoxSymbologyDefinitions.ValueMember = "Value";
         }
         finally
         {
            this.comboBoxSymbologyDefinitions.SelectedValueChanged += this.comboBoxSymbologyDefinitions_SelectedValueChanged;
         }


         // The Help button case in toolStrip1_ItemClicked opens the same topic number, so the two
         // must be kept in step.
         this.InitializeHelpEx(this, "35069");
         this.panelSymbologyDefinitionsControls.Visible = ElementSymbologyUserControlModel.DoesApplicationSupportSymbologyDefinitions;
         // The mode selector is shown only when both conditions hold. For example, an application
         // that supports definitions but not multiple-view independence shows the combo box
         // without the mode button.
         this.panelViewAssociationsMode.Visible = ElementSymbologyUserControlModel.DoesApplicationSupportSymbologyDefinitions && ElementSymbologyUserControlModel.DoesApplicationSupportMultipleViewIndependence;

      }

      /// <summary>
      /// The tool strip images are added one at a time, and each button takes Count - 1 as its
      /// index, which is the image just added. For example, "new" goes first, Count becomes 1 and
      /// New gets index 0; "delete" then gets index 1. Reordering the adds keeps every button
      /// matched to its own icon.
      /// </summary>
      protected override void InitializeVisually()
      {
         // The image lists below are owned by components so they are disposed with it; this covers
         // the case where components is null.
         if (components == null)
         {
            components = new Container();
         }

         ImageList ilsmalliconsButtons = new ImageList(this.components);
         this.treeViewControl.TreeViewImageList = new ImageList(this.components);
         toolStrip1.ImageList = ilsmalliconsButtons;


         // Bas Images
         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["new"]);
         this.toolStripButtonNew.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
         this.toolStripButtonDelete.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
         this.toolStripButtonRename.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
         this.toolStripButtonEdit.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["refreshsymbology"]);
         this.toolStripButtonRefreshElementSymbology.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["shiftup"]);
         this.toolStripButtonShiftUp.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["shiftdown"]);
         this.toolStripButtonShiftDown.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
         this.toolStripButtonTreeExpand.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["help"]);
         this.toolStripButtonHelp.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         ilsmalliconsButtons.Images.Add((Icon)GraphicResourceManager.Current["cadgisstyle"]);
         this.toolStripButtonDrawingStyle.ImageIndex = ilsmalliconsButtons.Images.Count - 1;

         // Replaces the tree's image list with the one the model builds for the node types.
         this.treeViewControl.TreeViewImageList = this.ElementSymbologyUserControlModel.GetImageList(this.components);

         // These start off, but RefreshControls at the end sets every tool strip item to the
         // project-open state. It then sets Edit again from the current selection, so these two
         // lines only last while no project is open.
         this.toolStripButtonRefreshElementSymbology.Enabled = false;
         this.toolStripButtonEdit.Enabled = false;

         toolStripButtonDrawingStyle.Visible = ElementSymbologyTreeEditorModel.DoesPlatformSupportsVariousDrawingStyles;

         this.toolStrip1.Refresh();

         // Hidden in both the legacy context menu and the tool strip drop-down, so neither path
         // can add color coding when the model does not support it.
         menuItemColorCoding.Visible = this.ElementSymbologyUserControlModel.SupportsColorCoding;
         toolStripMenuItemColorCoding.Visible = this.ElementSymbologyUserControlModel.SupportsColorCoding;

         this.buttonOpenSymbologyDefinitionsManager.Enabled = this.comboBoxSymbologyDefinitions.Enabled;

         //VIEW ASSOCIATIONS SYMBOLOGY DEFINITIONS
         toolStripViewAssociationsMode.ImageList = new ImageList(this.components);
         // The two mode images are added in a fixed order, and their indexes are kept for
         // RefreshSymbologyViewAssociationsToolImage. With an empty list, independent gets 0 and
         // synchronized gets 1. The button starts on the synchronized image until RefreshControls
         // checks the real mode.
         toolStripViewAssociationsMode.ImageList.Images.Add((Icon)GraphicResourceManager.Current["viewassociationsymbologydefinitionmode"]);
         m_viewAssociationSymbologyDefinitionModeIndependentImageIndex = toolStripViewAssociationsMode.ImageList.Images.Count - 1;
         toolStripViewAssociationsMode.ImageList.Images.Add((Icon)GraphicResourceManager.Current["viewassociationsymbologydefinitionmodesynchronized"]);
         m_viewAssociationSymbologyDefinitionModeSychronizedImageIndex = toolStripViewAssociationsMode.ImageList.Images.Count - 1;
         toolStripSymbologyDefinitionModeDropDownButton.ImageIndex = m_viewAssociationSymbologyDefinitionModeSychronizedImageIndex;

         var imageList = new ImageList();
         imageList.Images.Add((Icon)GraphicResourceManager.Current["ellipsis"]);
         buttonOpenSymbologyDefinitionsManager.ImageList = imageList;
         buttonOpenSymbologyDefinitionsManager.ImageIndex = 0;

         // Enables or disables the whole panel according to whether a project is open. This also
         // runs the selection-based button updates.
         RefreshControls(DockingUserControlModel.HasCurrentProject());
      }

      /// <summary>
      /// Every subscription here has a matching removal in DisposeEvents under the same conditions.
      /// The view-associations channel is used only when AppModel implements
      /// IMappingApplicationModel, and the availability channel only when it is non-null. A new
      /// subscription needs its removal added there too.
      /// </summary>
      protected override void InitializeEvents()
      {
         base.InitializeEvents();

         ElementSymbologyUserControlModel.ElementsChanged += this.ElementSymbologyUserControlModel_ElementsChanged;
         ElementSymbologyUserControlModel.FormatChanged += this.ElementSymbologyUserControlModel_FormatChanged;
         ElementSymbologyUserControlModel.ScenarioChanged += this.ElementSymbologyUserControlModel_ScenarioChanged;
         ElementSymbologyUserControlModel.SymbologyDefinitionIDChanged += this.ElementSymbologyUserControlModel_SymbologyDefinitionIDChanged;
         ElementSymbologyUserControlModel.SymbologyDefinitionsSingleElementEditorModel.ActiveSymbologyDefinitionChanged += this.SymbologyDefinitionsSingleElementEditorModel_ActiveSymbologyDefinitionChanged;
         if (ElementSymbologyUserControlModel.AppModel is IMappingApplicationModel)
         {
            ((IMappingApplicationModel)ElementSymbologyUserControlModel.AppModel).ViewAssociationsEventChannel.SymbologyDefinitionViewModeChanged += this.ViewAssociationsEventChannel_SymbologyDefinitionViewModeChanged;
         }

         if (ElementSymbologyUserControlModel.DomainElementAvailabilityEventChannel != null)
         {
            ElementSymbologyUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged += this.HandleDomainElementAvailabilityChanged;
         }
      }

      /// <summary>
      /// Repeats the conditions of InitializeEvents, so a handler is removed only from a channel it
      /// could have been added to.
      /// </summary>
      protected override void DisposeEvents()
      {
         base.DisposeEvents();

         ElementSymbologyUserControlModel.ElementsChanged -= this.ElementSymbologyUserControlModel_ElementsChanged;
         ElementSymbologyUserControlModel.FormatChanged -= this.ElementSymbologyUserControlModel_FormatChanged;
         ElementSymbologyUserControlModel.ScenarioChanged -= this.ElementSymbologyUserControlModel_ScenarioChanged;
         ElementSymbologyUserControlModel.SymbologyDefinitionIDChanged -= this.ElementSymbologyUserControlModel_SymbologyDefinitionIDChanged;
         ElementSymbologyUserControlModel.SymbologyDefinitionsSingleElementEditorModel.ActiveSymbologyDefinitionChanged -= this.SymbologyDefinitionsSingleElementEditorModel_ActiveSymbologyDefinitionChanged;
         if (ElementSymbologyUserControlModel.AppModel is IMappingApplicationModel)
         {
            ((IMappingApplicationModel)ElementSymbologyUserControlModel.AppModel).ViewAssociationsEventChannel.SymbologyDefinitionViewModeChanged -= this.ViewAssociationsEventChannel_SymbologyDefinitionViewModeChanged;
         }

         if (ElementSymbologyUserControlModel.DomainElementAvailabilityEventChannel != null)
         {
            ElementSymbologyUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged -= this.HandleDomainElementAvailabilityChanged;
         }

      }
      /// <summary>
      /// Tool tips and drop-down texts come from TextManager by key. The legacy MenuItems are not
      /// set here and keep the texts applied from resources in InitializeComponent.
      /// </summary>
      protected override void InitializeText()
      {
         toolStripButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
         toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
         toolStripButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
         toolStripButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
         toolStripButtonRefreshElementSymbology.ToolTipText = TextManager.Current["toolBarButtonRefreshSymbology"];
         toolStripButtonShiftUp.ToolTipText = TextManager.Current["toolBarButtonShiftUp"];
         toolStripButtonShiftDown.ToolTipText = TextManager.Current["toolBarButtonShiftDown"];
         toolStripButtonTreeExpand.ToolTipText = TextManager.Current["TreeExpand"];
         toolStripButtonDrawingStyle.ToolTipText = TextManager.Current["DrawingStyle"];
         toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];

         toolStripMenuItemAnnotation.Text = TextManager.Current["menuItemAnnotation.Text"];
         toolStripMenuItemColorCoding.Text = TextManager.Current["menuItemColorCoding.Text"];
         toolStripMenuItemGroup.Text = TextManager.Current["menuItemGroup.Text"];
         toolStripMenuItemRefreshElementSymbology.Text = TextManager.Current["menuItemRefreshElementSymbology"];
         toolStripMenuItemRefreshAnnotation.Text = TextManager.Current["menuItemRefreshAnnotation"];
         toolStripMenuItemUpdateAnnotationOffset.Text = TextManager.Current["menuItemUpdateAnnotationOffset"];
         toolStripMenuItemUpdateAnnotationHeight.Text = TextManager.Current["menuItemUpdateAnnotationHeight"];
         toolStripMenuItemDrawingStyleCAD.Text = TextManager.Current["menuItemDrawingStyleCAD"];
         toolStripMenuItemDrawingStyleGIS.Text = TextManager.Current["menuItemDrawingStyleGIS"];
         toolStripMenuItemTreeExpandAll.Text = TextManager.Current["menuItemExpandAll"];
         toolStripMenuItemTreeExpandAllInUse.Text = TextManager.Current["menuItemExpandAllInUse"];
         toolStripMenuItemTreeCollapseAll.Text = TextManager.Current["menuItemCollapseAll"];
         toolStripMenuItemTreeCollapseAllNotInUse.Text = TextManager.Current["menuItemCollapseAllNotInUse"];

         toolStripSymbologyDefinitionModeDropDownButton.ToolTipText = TextManager.Current["tooltipViewAssociationsSymbologyDefinitionMode"];
         toolStripMenuItemIndependentMode.Text = TextManager.Current["independentMode"];
         toolStripMenuItemSynchronizedMode.Text = TextManager.Current["synchronizedMode"];

         toolTip.SetToolTip(buttonOpenSymbologyDefinitionsManager, TextManager.Current["OpenSymbologyDefinitionsManager"]);
      }

      /// <summary>
      /// Both tool strips and all their items are first set to the same state. When the panel is
      /// enabled, buttons are then narrowed by the selected node. For an element-type node, Rename,
      /// Delete and the shifts are off; for an annotation definition, the annotation refresh items
      /// and Edit are on. When disabled, the selection step is skipped and everything stays off.
      /// </summary>
      protected override void RefreshControls(bool enabled)
      {
         if (treeViewControl.Enabled != enabled)
         {
            this.treeViewControl.Enabled = enabled;
         }

         RefreshToolStrip(toolStrip1, enabled);
         RefreshToolStrip(toolStripViewAssociationsMode, enabled);

         RefreshSymbologyViewAssociationsToolImage();

         if (enabled)
         {
            ITreeNodeModel selectedViewModel = ElementSymbologyTreeEditorModel.SelectedNodeModel;
            SetActiveToolbarButtons((selectedViewModel != null) && !(selectedViewModel is ElementSymbologyElementTypeTreeNodeModel));
            UpdateElementSymbologyDropdownToolbarMenuItems(selectedViewModel is ElementSymbologyAnnotationDefinitionTreeNodeModel);
            SetActiveDefinitionToolbarButtons(((selectedViewModel is ElementSymbologyColorCodingDefinitionTreeNodeModel) || (selectedViewModel is ElementSymbologyAnnotationDefinitionTreeNodeModel)));
         }

         base.RefreshControls(enabled);
      }

      /// <summary>
      /// Events for a project other than the current one are ignored. Otherwise every node in the
      /// tree view is visited with a visitor built from the event arguments.
      /// </summary>
      private void HandleDomainElementAvailabilityChanged(object sender, DomainElementAvailabilityChangedEventArgs e)
      {
         if (ElementSymbologyUserControlModel.AppModel.ProjectManager.CurrentProject != e.Project)
         {
            return;
         }

         TreeViewNodeTraverser nontest = new TreeViewNodeTraverser();
         nontest.Traverse(treeViewControl, new TreeNodeAvailabilityStatusVisitor(e));
      }

      /// <summary>
      /// Item Enabled values are set one by one in addition to the strip's own flag. The
      /// selection-based updates in RefreshControls therefore start from one uniform item state.
      /// </summary>
      private void RefreshToolStrip(System.Windows.Forms.ToolStrip toolStrip, bool enabled)
      {
         if (toolStrip.Enabled != enabled)
         {
            toolStrip.Enabled = enabled;
         }
         for (int ipindex = 0; ipindex < toolStrip.Items.Count; ipindex++)
         {
            toolStrip.Items[ipindex].Enabled = enabled;
         }
      }

      /// <summary>
      /// Skipped entirely while a test unit is running. Otherwise the combo list is rebuilt in
      /// place: the IList already bound as DataSource is cleared and refilled, not replaced.
      /// Binding is suspended and the selection handler detached during the rebuild, and the nested
      /// finally blocks restore both even if the refill throws.
      /// </summary>
      protected override void RefreshBoundControls()
      {
         if (!TestUnitPermission.IsTestUnitRunning())
         {
            try
            {
               string[] comboItems = null;

               // Refresh the combo box data source - this handles updating the choices as they change...
               BindingManagerBase cm = this.comboBoxSymbologyDefinitions.BindingContext[comboBoxSymbologyDefinitions.DataSource];

               this.comboBoxSymbologyDefinitions.SelectedValueChanged -= this.comboBoxSymbologyDefinitions_SelectedValueChanged;
               try
               {
                  cm.SuspendBinding();
                  try
                  {
                     // These are <key , value> pairs.  The key is the name of the symbology definition and value is the ID.
                     IList choices = ElementSymbologyUserControlModel.SymbologyDefinitionsSingleElementEditorModel.GetSymbologyDefinitionChoices();

                     // The data source assigned in InitializeBindings must be an IList that allows
                     // Clear and Add. Refilling it keeps the binding set up there.
                     IList comboDataSource = (IList) this.comboBoxSymbologyDefinitions.DataSource;

                     comboItems = new string[choices.Count];

                     comboDataSource.Clear();
                     for (int i = 0; i < choices.Count; i++)
                     {
                        comboDataSource.Add(choices[i]);
                        // Each choice must be a DictionaryEntryEx with a string Key, or the cast
                        // throws InvalidCastException, which the catch below does not handle. The
                        // collected names size the drop-down. For example, with three definitions
                        // the drop-down becomes as wide as the longest of the three names.
                        comboItems[i] = (string)((DictionaryEntryEx)choices[i]).Key;
                     }
                  }
                  finally
                  {
                     cm.ResumeBinding();
                  }
               }
               finally
               {
                  this.comboBoxSymbologyDefinitions.SelectedValueChanged += this.comboBoxSymbologyDefinitions_SelectedValueChanged;
               }

               // The active definition is selected after the handler is attached again; the
               // equality check in the handler makes this a no-op when the ID already matches.
               // With no project open there is no manager collection: the combo keeps its one blank choice.
               if (ElementSymbologyUserControlModel.ElementSymbologyManagerCollection != null)
                  this.comboBoxSymbologyDefinitions.SelectedValue = ElementSymbologyUserControlModel.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

               if (comboItems != null)
               {
                  ComboBoxLibrary.UpdateDropDownWidth(comboBoxSymbologyDefinitions, comboItems);
               }
            }
            catch(ArgumentException ex)
            {
               // An ArgumentException from binding or selecting is only traced at Debug2. The
               // combo box may then keep whatever list and selection it had reached.
               TraceLibrary.WriteLine(HmTraceLevel.Debug2, typeof(ElementSymbologyUserControl), "RefreshBoundControls", ex);
            }
         }
      }

      /// <summary>
      /// Recursive refresh
      /// </summary>
      /// <param name="atreenode"></param>
      private void RefreshSymbologyGroup(ElementSymbologyTreeNodeModel atreenode, ArrayList colorCodingTreeNodeCollection)
      {
         // If the node is a element group, loop through and refresh all of it's children
         if (atreenode is ElementSymbologyGroupTreeNodeModel || atreenode is ElementSymbologyElementTypeTreeNodeModel)
         {
            // Only group and element-type nodes are walked. Child groups recurse, annotation
            // definitions are refreshed at once, and color-coding definitions are only collected
            // for one batched refresh by the caller. For example, with group G holding annotation
            // A and subgroup S holding color coding C, A is redrawn immediately and C is added to
            // the list. Other node types are skipped.
            foreach (ElementSymbologyTreeNodeModel childnode in atreenode.GetChildren())
            {
               // make sure it's either a color coding symbol or a annotation symbol
               switch(childnode.Type)
               {
                  case (int)ElementSymbologyTreeNodeType.Group:
                  {
                     RefreshSymbologyGroup((ElementSymbologyGroupTreeNodeModel)childnode,colorCodingTreeNodeCollection);
                  }
                     break;

                  case (int)ElementSymbologyTreeNodeType.AnnotationDefinition:
                  {
                     RefreshAnnotation((ElementSymbologyAnnotationDefinitionTreeNodeModel)childnode);
                  }
                     break;

                  case (int)ElementSymbologyTreeNodeType.ColorCodingDefinition:
                  {
                     colorCodingTreeNodeCollection.Add(childnode);
                  }
                     break;

                  default:
                  {
                     continue;
                  }
               }
            }
         }
      }

      #endregion

      #region Symbology Refresh

      /// <summary>
      /// Annotates a user selected group of elements.
      /// </summary>
      /// <param name="selectednode"></param>
      private void RefreshAnnotation(ElementSymbologyAnnotationDefinitionTreeNodeModel atreenode)
      {
         // The annotation's selected IDs are rebuilt from the app model before the model redraws
         // it, so the redraw covers the current selection of elements.
         Cursor.Current = Cursors.WaitCursor;

         ElementSymbologyAnnotationDefinition annotateElement = (ElementSymbologyAnnotationDefinition)atreenode.ElementSymbology;

         annotateElement.RepopulateSelectedIDs(this.ElementSymbologyUserControlModel.AppModel);

         ElementSymbologyUserControlModel.RefreshAnnotation(annotateElement);

         Cursor.Current = Cursors.Default;
      }

      /// <summary>
      /// Refresh a color code element
      /// </summary>
      /// <param name="selectednode"></param>
      /// <param name="mapTarget"></param>
      private void RefreshColorCoding(ElementSymbologyColorCodingDefinitionTreeNodeModel atreenode)
      {
         // Follows the same two steps as RefreshAnnotation: rebuild the selected IDs, then ask the
         // model to redraw this one definition.
         ElementSymbologyColorCodingDefinition colorCodeElement = (ElementSymbologyColorCodingDefinition)atreenode.ElementSymbology;

         colorCodeElement.RepopulateSelectedIDs(this.ElementSymbologyUserControlModel.AppModel);
         ElementSymbologyUserControlModel.RefreshColorCoding(colorCodeElement);
      }

      private void RefreshColorCoding(ArrayList colorCodingTreeNodeCollection, int elementTypeID)
      {
         // The array is sized to the collected nodes. With none collected, an empty array is still
         // passed to the model together with elementTypeID.
         ElementSymbologyColorCodingDefinition[] refreshNodes = new ElementSymbologyColorCodingDefinition[colorCodingTreeNodeCollection.Count];

         if (colorCodingTreeNodeCollection.Count > 0)
         {
            IDomainProject currentProject = (IDomainProject)ElementSymbologyUserControlModel.AppModel.ProjectManager.CurrentProject;

            for (int index = 0; index < refreshNodes.Length; index++)
            {
               // Entries must be color-coding definition tree nodes, as RefreshSymbologyGroup
               // collects them. Array order follows collection order, which is the tree's
               // depth-first order.
               ElementSymbologyColorCodingDefinition colorCodeElement = (ElementSymbologyColorCodingDefinition)((ElementSymbologyColorCodingDefinitionTreeNodeModel)colorCodingTreeNodeCollection[index]).ElementSymbology;
               colorCodeElement.RepopulateSelectedIDs(this.ElementSymbologyUserControlModel.AppModel);
               refreshNodes[index] = colorCodeElement;
            }
         }

         ElementSymbologyUserControlModel.RefreshColorCoding(refreshNodes, elementTypeID);
      }

      private void RefreshAllElementSymbology()
      {
         Cursor.Current = Cursors.WaitCursor;

         // The caller's animation setting is saved and animation forced on for the duration. The
         // finally block restores the cursor, stops the animation and restores the setting even if
         // the refresh throws.
         bool originalShouldAnimate = Syrofen.Framework.Windows.Forms.Support.AnimationFormManager.Current.ShouldAnimate;
         AnimationFormManager.Current.ShouldAnimate = true;
         AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], ElementSymbologyUserControlModel.UserInterfaceOwnerWindow);

         try
         {
            ElementSymbologyUserControlModel.RefreshAllElementSymbology();
         }
         finally
         {
            Cursor.Current = Cursors.Default;
            AnimationFormManager.Current.StopAnimation();
            AnimationFormManager.Current.ShouldAnimate = originalShouldAnimate;
         }
      }

      /// <summary>
      /// Rename, Delete and the two shift buttons share one flag; callers pass false for no
      /// selection or an element-type node.
      /// </summary>
      private void SetActiveToolbarButtons(bool enabled)
      {
         toolStripButtonRename.Enabled = enabled;
         toolStripButtonDelete.Enabled = enabled;
         toolStripButtonShiftUp.Enabled = enabled;
         toolStripButtonShiftDown.Enabled = enabled;
      }

      private void SetActiveDefinitionToolbarButtons(bool enabled)
      {
         this.toolStripButtonEdit.Enabled = enabled;
      }

      /// <summary>
      /// These three drop-down entries act on the selected node as an annotation definition, so
      /// callers enable them only for annotation definition nodes.
      /// </summary>
      private void UpdateElementSymbologyDropdownToolbarMenuItems(bool enabled)
      {
         this.toolStripMenuItemRefreshAnnotation.Enabled = enabled;
         this.toolStripMenuItemUpdateAnnotationOffset.Enabled = enabled;
         this.toolStripMenuItemUpdateAnnotationHeight.Enabled = enabled;
      }

      private void SetActiveAnnotationToolbarButtons(bool enabled)
      {
         toolStripButtonRefreshElementSymbology.Enabled = enabled;
         this.toolStrip1.Refresh();
      }

      /// <summary>
      /// Prepare the interface on a new element collection.
      /// </summary>
      /// <param name="parentNode"></param>
      /// <param name="element"></param>
      private ElementSymbologyTreeNodeModel CreateNodeModel(ElementSymbologyTreeNodeModel aparentNode, ElementSymbology aelement)
      {
         // The node class is chosen by the symbology's runtime type, and the integer type is
         // stored on the node. Handlers such as treeViewControl_TreeNodeRemoved switch on that
         // integer later. Every node shares the manager collection of the user control model.
         int nodetype = -1;
         ElementSymbologyTreeNodeModel ivnewnode = null;

         ElementSymbologyManagerCollection managerCollection = ((ElementSymbologyUserControlModel)UserControlModel).ElementSymbologyManagerCollection;

         //create a new node based on the type of symbology
         if (aelement is ElementSymbologyGroup)
         {
            nodetype = (int)ElementSymbologyTreeNodeType.Group;
            ivnewnode = new ElementSymbologyGroupTreeNodeModel(nodetype, aelement, aparentNode, aelement.Label, managerCollection);
         }

         if (aelement is ElementSymbologyAnnotationDefinition)
         {
            nodetype = (int)ElementSymbologyTreeNodeType.AnnotationDefinition;
            ivnewnode = new ElementSymbologyAnnotationDefinitionTreeNodeModel(nodetype, aelement, aparentNode, aelement.Label, managerCollection);
         }
         else if (aelement is ElementSymbologyColorCodingDefinition)
         {
            nodetype = (int)ElementSymbologyTreeNodeType.ColorCodingDefinition;
            ivnewnode = new ElementSymbologyColorCodingDefinitionTreeNodeModel(nodetype, aelement, aparentNode, aelement.Label, managerCollection);
         }

         return ivnewnode;
      }

      /// <summary>
      /// Children are handled before their parent (post-order). Annotation definitions are shown
      /// and element-type nodes show their features. Color-coding definitions are refreshed once
      /// per element type, and group nodes only pass the walk on to their children.
      /// </summary>
      private void UpdateActiveStatus(ElementSymbologyTreeNodeModel treenode, HmIDCollection colorCodedIDs)

      {
         ITreeNodeModel[] children = treenode.GetChildren();

         if (children != null)
         {
            for (int i = 0; i < children.Length; i++)
            {
               this.UpdateActiveStatus((ElementSymbologyTreeNodeModel)children[i], colorCodedIDs);
            }
         }

         ElementSymbologyTreeNodeType type = (ElementSymbologyTreeNodeType)treenode.Type;
         switch (type)
         {
            case ElementSymbologyTreeNodeType.AnnotationDefinition:
               ElementSymbologyUserControlModel.ShowAnnotation((ElementSymbologyAnnotationDefinition)treenode.ElementSymbology);
               break;
            case ElementSymbologyTreeNodeType.ColorCodingDefinition:
               int elementType = treenode.ElementSymbology.ElementTypeID;
               // colorCodedIDs records which element types were already recolored during this
               // walk. For example, with two color-coding definitions for element type 5, the
               // first refreshes type 5 and adds it, and the second finds 5 and skips both the
               // refresh and the show.
               if (!colorCodedIDs.Contains(elementType))
               {
                  this.ElementSymbologyUserControlModel.RefreshColorCoding(elementType);
                  this.ElementSymbologyUserControlModel.ShowColorCodingDefinitionIfApplicable((ElementSymbologyColorCodingDefinition)treenode.ElementSymbology);

                  colorCodedIDs.Add(elementType);
               }
               break;
            case ElementSymbologyTreeNodeType.NodeElementType:
            case ElementSymbologyTreeNodeType.LinkElementType:
            case ElementSymbologyTreeNodeType.PolygonElementType:
               ElementSymbologyUserControlModel.ShowFeatures((ElementSymbologyElementType)treenode.ElementSymbology);
               break;
         }
      }

      /// <summary>
      /// Casts on every access; it fails if UserControlModel is not an
      /// ElementSymbologyUserControlModel.
      /// </summary>
      ElementSymbologyUserControlModel ElementSymbologyUserControlModel
      {
         get { return (ElementSymbologyUserControlModel)this.UserControlModel; }
      }

      /// <summary>
      /// Null until InitializeBindings assigns the tree model; members read through it fail before
      /// then.
      /// </summary>
      ElementSymbologyTreeEditorModel ElementSymbologyTreeEditorModel
      {
         get { return (ElementSymbologyTreeEditorModel)treeViewControl.TreeModel; }
      }

      #endregion // Overrides

      #region Event Channel Handlers


      protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
      {
         // The dirty flag is read before any legend work. A project that opened clean is made
         // clean again at the end, so rebuilding legends does not leave it marked as changed.
         bool originalProjectDirty = e.Project.IsDirty;

         base.HandleProjectEventChannel_ProjectOpened(sender, e);
         //Update the ColorCoding Legend Map to add a Project Entry
         ElementSymbologyUserControlModel.UpdateColorCodingViewerFormMap(e.Project);
         // Legends are rebuilt from the flags stored on each definition. A definition with
         // CreatedColorCodingLegend gets two AddColorCodingLegend calls with different flag sets,
         // and the form model from the first is kept. A viewer flag reuses that form model, or
         // creates one if the legend flag was false.
         for (int i = 0; i < ElementSymbologyUserControlModel.ElementSymbologyColorCodingDefinitionManager.Count; i++)
         {
            ElementSymbologyColorCodingDefinition ivcolorCodingElement = (ElementSymbologyColorCodingDefinition)ElementSymbologyUserControlModel.ElementSymbologyColorCodingDefinitionManager.ElementAt(i);
            ColorCodingDefinitionViewerFormModel colorCodingLegendForm = null;
            if (ivcolorCodingElement.CreatedColorCodingLegend)
            {
               colorCodingLegendForm = ElementSymbologyUserControlModel.AddColorCodingLegend(ivcolorCodingElement, false, true, true, e.Project as IDomainProject);
               ElementSymbologyUserControlModel.AddColorCodingLegend(ivcolorCodingElement, true, false, true, e.Project as IDomainProject);
            }
            if (ivcolorCodingElement.CreatedColorCodingLegendViewer)
            {
               if (colorCodingLegendForm == null)
               {
                  colorCodingLegendForm = ElementSymbologyUserControlModel.AddColorCodingLegend(ivcolorCodingElement, false, true, true, e.Project as IDomainProject);
               }
               ElementSymbologyUserControlModel.AddColorCodingLegendViewerForm(colorCodingLegendForm, ivcolorCodingElement);
            }
         }
         if (!originalProjectDirty)
         {
            ((ProjectBase) e.Project).MakeClean();
         }
      }

      protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
      {
         ElementSymbologyUserControlModel.UpdateColorCodingViewerFormMap(e.Project);
         // Each viewer form has its Closed and refresh handlers removed before Close. The model's
         // Closed handler therefore does not run for these forms while this loop is still
         // enumerating the map.
         IDictionaryEnumerator enumerator = ElementSymbologyUserControlModel.ColorCodingViewerFormMap.GetEnumerator();
         while (enumerator.MoveNext())
         {
            Form childForm = (Form)enumerator.Value;
            if (childForm != null && !childForm.IsDisposed)
            {
               childForm.Closed -= ElementSymbologyUserControlModel.ColorCodingLegendViewerForm_Closed;
               ((ColorCodingDefinitionViewerForm) childForm).ColorCodingDefinitionRefresh -= ElementSymbologyUserControlModel.ColorCodingLegendViwer_Refreshed;
               childForm.Close();
            }

         }
         // After the forms are closed, the map is cleared and the project's entry removed. Only
         // then does the base handler run.
         ElementSymbologyUserControlModel.ColorCodingViewerFormMap.Clear();
         ElementSymbologyUserControlModel.ColorCodingViewerProjectMap.Remove(e.Project);

         base.HandleProjectEventChannel_ProjectClosed(sender, e);
      }

      protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
      {
         // Starts true so MakeClean at the end runs only when a new, open project was clean before
         // this handler touched it.
         bool originalProjectDirty = true;
            //Close the color-coded legends associated with the old project
         if (((ChangedProjectEventArgs)e).OldProject != null && ElementSymbologyUserControlModel.ColorCodingViewerProjectMap.Contains(((ChangedProjectEventArgs)e).OldProject))
         {
            // Each stored value must be a form that is closable as a
            // ColorCodingDefinitionViewerForm, because the cast below is not checked.
            IDictionary colorCodingForms = (IDictionary)ElementSymbologyUserControlModel.ColorCodingViewerProjectMap[((ChangedProjectEventArgs)e).OldProject];
            IDictionaryEnumerator enumerator = colorCodingForms.GetEnumerator();
            while (enumerator.MoveNext())
            {
               Form childForm = (Form)enumerator.Value;
               if (childForm != null && !childForm.IsDisposed)
               {
                  childForm.Closed -= ElementSymbologyUserControlModel.ColorCodingLegendViewerForm_Closed;
                  ((ColorCodingDefinitionViewerForm)childForm).ColorCodingDefinitionRefresh -= ElementSymbologyUserControlModel.ColorCodingLegendViwer_Refreshed;
                  childForm.Close();
               }
            }
            ElementSymbologyUserControlModel.ColorCodingViewerProjectMap.Remove(((ChangedProjectEventArgs)e).OldProject);
         }
         if (e.Project != null && e.Project.IsOpen)
         {
            originalProjectDirty = e.Project.IsDirty;
            ElementSymbologyUserControlModel.UpdateColorCodingViewerFormMap(e.Project);
         }
         base.HandleProjectEventChannel_ProjectChanged(sender, e);
         //Open the new color-coded legends associated with the new project
         if (e.Project != null && e.Project.IsOpen)
         {
            // Unlike ProjectOpened, every definition gets a legend form model here, whether or not
            // its flags are set. The legend and viewer flags then decide the extra legend call and
            // the viewer form.
            for (int i = 0; i < ElementSymbologyUserControlModel.ElementSymbologyColorCodingDefinitionManager.Count; i++)
            {
               ElementSymbologyColorCodingDefinition ivcolorCodingElement = (ElementSymbologyColorCodingDefinition)ElementSymbologyUserControlModel.ElementSymbologyColorCodingDefinitionManager.ElementAt(i);
               ColorCodingDefinitionViewerFormModel colorCodingLegendForm = ElementSymbologyUserControlModel.AddColorCodingLegend(ivcolorCodingElement, false, true);
               if (ivcolorCodingElement.CreatedColorCodingLegend)
               {
                  ElementSymbologyUserControlModel.AddColorCodingLegend(ivcolorCodingElement, true, false);
               }
               if (ivcolorCodingElement.CreatedColorCodingLegendViewer)
               {
                  ElementSymbologyUserControlModel.AddColorCodingLegendViewerForm(colorCodingLegendForm, ivcolorCodingElement);
               }
            }
         }
         if (!originalProjectDirty && e.Project != null && e.Project.IsOpen)
         {
            ((ProjectBase) e.Project).MakeClean();
         }
      }

      #endregion // Event Channel Handlers


      #region ToolStrip, Toolbar and Menu Handlers

      /// <summary>
      /// Drop-down buttons such as New, UpdateSymbology, TreeExpand and DrawingStyle do nothing
      /// here, because their menu items or ButtonClick handler carry the action.
      /// </summary>
      private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
      {
         Syrofen.Mapping.Adapting.ElementSymbologyTreeEditorModel ivelementTree = (Syrofen.Mapping.Adapting.ElementSymbologyTreeEditorModel)treeViewControl.TreeModel;
         switch ((string)e.ClickedItem.Tag)
         {
            case "New":
               break;
            case "Edit":
               // Reuses the tree's edit handler with the selected node, so the Edit button and
               // editing in the tree open the same dialogs.
               treeViewControl_TreeNodeSelectionEdited(sender, new TreeNodeSelectionEditedEventArgs(ivelementTree.SelectedNodeModel));
               break;
            case "Rename":
               // Needs a selected tree node; this relies on SetActiveToolbarButtons keeping Rename
               // disabled when nothing is selected.
               treeViewControl.TreeView.SelectedNode.BeginEdit();
               break;
            case "Delete":
               // Goes through the tree control, which raises ConfirmDeleteRequested and then
               // TreeNodeRemoved for the legend and annotation cleanup.
               treeViewControl.DeleteSelectedNode();
               break;
            case "Refresh":
               ivelementTree.RefreshTreeNodes(false);
               break;
            case "UpdateSymbology":
               break;
            case "ShiftUp":
               ivelementTree.ShiftUp();
               break;
            case "ShiftDown":
               ivelementTree.ShiftDown();
               break;
            case "TreeExpand":
               break;
            case "DrawingStyle":
               break;
            case "Help":
               base.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 35069);
               break;
         }
      }

      //To support .NET 2.0 Win32 Visual Style Tool
      private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
      {
         Syrofen.Mapping.Adapting.ElementSymbologyTreeEditorModel ivelementTree = (Syrofen.Mapping.Adapting.ElementSymbologyTreeEditorModel)treeViewControl.TreeModel;
         switch ((string)e.Button.Tag)
         {
            case "New":
               e.Button.Pushed = true;
               e.Button.DropDownMenu.GetContextMenu().Show(this, new Point(e.Button.Rectangle.Left,
               e.Button.Rectangle.Bottom));
               e.Button.Pushed = false;
               break;
            case "Edit":
               treeViewControl_TreeNodeSelectionEdited(sender, new TreeNodeSelectionEditedEventArgs(ivelementTree.SelectedNodeModel));
               break;
            case "Rename":
               treeViewControl.TreeView.SelectedNode.BeginEdit();
               break;
            case "Delete":
               if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["deleteItemQuestion", ivelementTree.GetLabel(ivelementTree.SelectedNodeModel)], TextManager.Current["deleteItemQuestionCaption"]) == DialogResult.Yes)
               {
                  ivelementTree.RemoveElement(ivelementTree.SelectedNodeModel);
               }
               break;
            case "Refresh":
               ivelementTree.RefreshTreeNodes(false);
               break;
            case "UpdateSymbology":
               e.Button.Pushed = true;
               e.Button.DropDownMenu.GetContextMenu().Show(this, new Point(e.Button.Rectangle.Left,
               e.Button.Rectangle.Bottom));
               e.Button.Pushed = false;
               break;
            case "ShiftUp":
               ivelementTree.ShiftUp();
               break;
            case "ShiftDown":
               ivelementTree.ShiftDown();
               break;
            case "TreeExpand":
               e.Button.Pushed = true;
               e.Button.DropDownMenu.GetContextMenu().Show(this, new Point(e.Button.Rectangle.Left,
               e.Button.Rectangle.Bottom));
               e.Button.Pushed = false;
               break;
            case "DrawingStyle":
               e.Button.Pushed = true;
               e.Button.DropDownMenu.GetContextMenu().Show(this, new Point(e.Button.Rectangle.Left,
                  e.Button.Rectangle.Bottom));
               e.Button.Pushed = false;
               break;
            case "Help":
               base.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 35069);
               break;
         }
      }

      private void treeViewControl_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
      {
         // Color-coding and annotation definitions open their property dialogs with the help IDs
         // stored on the tree model. Any other node type is passed to the base as an edit of the
         // active selection.
         ElementSymbologyTreeNodeModel ivtreenode = (ElementSymbologyTreeNodeModel)e.TreeNodeModel;
         if (ivtreenode.Type == (int)ElementSymbologyTreeNodeType.ColorCodingDefinition)
         {
            ElementSymbologyUserControlModel.ShowColorCodingDialog(ivtreenode, this.ColorCodingPropertiesFormHelpID);
         }
         else if (ivtreenode.Type == (int)ElementSymbologyTreeNodeType.AnnotationDefinition)
         {
            ElementSymbologyUserControlModel.ShowAnnotationDialog(ivtreenode, this.AnnotationPropertiesFormHelpID);
         }
         else
         {
            NotifyActiveSelectionEdited();
         }
      }

      private void treeViewControl_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
      {
         // While the project is changing, no notification is sent and the toolbar is left
         // untouched, so buttons keep their previous states until the next selection change.
         if (this.ElementSymbologyTreeEditorModel.IsProjectChanging)
         {
            this.m_boolSupportsActiveSelectionChanged = false;
            return;
         }
         else
         {
            this.m_boolSupportsActiveSelectionChanged = true;
            NotifyActiveSelectionChanged();
         }

         // For example, selecting a color-coding definition turns on Rename, Delete and the
         // shifts, turns off the annotation drop-down items, and turns on Edit.
         SetActiveToolbarButtons(e.Selection != null && !(e.Selection is ElementSymbologyElementTypeTreeNodeModel) );
         UpdateElementSymbologyDropdownToolbarMenuItems(e.Selection is ElementSymbologyAnnotationDefinitionTreeNodeModel);
         SetActiveDefinitionToolbarButtons((e.Selection is ElementSymbologyColorCodingDefinitionTreeNodeModel || e.Selection is ElementSymbologyAnnotationDefinitionTreeNodeModel));
      }

      #region ContextMenu

      private void menuItemAddAnnotation_Click(object sender, System.EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNode = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;

         // Climbs from the selection to the nearest element-type or group node, counting the node
         // itself. For example, with an annotation inside group G selected, the new annotation is
         // added under G. If no such ancestor exists, nothing happens.
         while (selectedNode != null && selectedNode.Type != (int)ElementSymbologyTreeNodeType.NodeElementType &&
            selectedNode.Type != (int)ElementSymbologyTreeNodeType.LinkElementType &&
            selectedNode.Type != (int)ElementSymbologyTreeNodeType.PolygonElementType &&
            selectedNode.Type != (int)ElementSymbologyTreeNodeType.Group)
         {
            selectedNode = selectedNode.Parent;
         }

         if (selectedNode != null)
         {
            ElementSymbologyUserControlModel.AddAnnotationDialog(selectedNode, this.AnnotationPropertiesFormHelpID);
         }
      }

      private void menuItemAddColorCoding_Click(object sender, System.EventArgs e)
      {
         // Unlike adding an annotation, the selected node is passed as is, without climbing to a
         // group or element type.
         ElementSymbologyTreeNodeModel selectedNode = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;
         if (selectedNode != null)
         {
            ElementSymbologyUserControlModel.AddColorCodingDialog(selectedNode, this.ColorCodingPropertiesFormHelpID);
         }
      }

      private void menuItemAddGroup_Click(object sender, System.EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNode = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;
         if (selectedNode != null)
         {
            ElementSymbologyUserControlModel.AddGroup(selectedNode);
         }
      }

      private void toolStripButtonRefreshElementSymbology_ButtonClick(object sender, EventArgs e)
      {
         RefreshAllElementSymbology();
      }

      private void menuItemRefreshElementSymbology_Click(object sender, EventArgs e)
      {
         RefreshAllElementSymbology();
      }

      private void menuItemRefreshGroup_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNode = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;
         // Color-coding definitions found under the selection are refreshed in one batch, using
         // the element type ID of the selected node's symbology.
         ArrayList colorCodingTreeNodeCollection = new ArrayList();

         RefreshSymbologyGroup(selectedNode, colorCodingTreeNodeCollection);
         RefreshColorCoding(colorCodingTreeNodeCollection, selectedNode.ElementSymbology.ElementTypeID);
      }

      private void menuItemRefreshAnnotation_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNode = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;
         if (selectedNode is ElementSymbologyAnnotationDefinitionTreeNodeModel)
         {
            RefreshAnnotation((ElementSymbologyAnnotationDefinitionTreeNodeModel)selectedNode);
         }
      }

      private void menuItemUpdateAnnotationOffset_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNodeModel = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;

         if (selectedNodeModel.Type == (int)ElementSymbologyTreeNodeType.AnnotationDefinition)
         {
            // Any answer other than Yes leaves the offsets unchanged.
            DialogResult result = MessageBoxLibrary.ShowQuestion(this, TextManager.Current["ResetInitialOffsetsQuestion"], TextManager.Current["ResetInitialOffset"]);
            if (result != System.Windows.Forms.DialogResult.Yes)
            {
               return;
            }

            Cursor.Current = Cursors.WaitCursor;
            ElementSymbologyUserControlModel.UpdateAnnotationOffset((ElementSymbologyAnnotationDefinition)selectedNodeModel.ElementSymbology);
            Cursor.Current = Cursors.Default;
         }
      }

      private void menuItemUpdateAnnotationHeight_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNodeModel = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;

         // Acts only on annotation definitions and, unlike the offset reset, asks for no
         // confirmation.
         if (selectedNodeModel.Type == (int)ElementSymbologyTreeNodeType.AnnotationDefinition)
         {
            Cursor.Current = Cursors.WaitCursor;
            ElementSymbologyUserControlModel.UpdateAnnotationHeight((ElementSymbologyAnnotationDefinition)selectedNodeModel.ElementSymbology);
            Cursor.Current = Cursors.Default;
         }
      }

      private void menuItemRefreshColorCodingLegendViewer_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNodeModel = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;
         ElementSymbologyColorCodingDefinition existingColorCodingElement = (ElementSymbologyColorCodingDefinition)selectedNodeModel.ElementSymbology;


         // A fresh legend form model replaces the existing viewer. Setting
         // CreatedColorCodingLegendViewer lets project open and change restore this viewer later.
         ColorCodingDefinitionViewerFormModel colorCodingLegendForm = ElementSymbologyUserControlModel.AddColorCodingLegend(existingColorCodingElement, false, false);
         ElementSymbologyUserControlModel.RemoveColorCodingLegendViewerForm(existingColorCodingElement);
         ElementSymbologyUserControlModel.AddColorCodingLegendViewerForm(colorCodingLegendForm, existingColorCodingElement);
         existingColorCodingElement.CreatedColorCodingLegendViewer = true;
      }

      private void menuItemCloseColorCodingLegendViewer_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeNodeModel selectedNodeModel = (ElementSymbologyTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;
         ElementSymbologyColorCodingDefinition existingColorCodingElement = (ElementSymbologyColorCodingDefinition)selectedNodeModel.ElementSymbology;

         ElementSymbologyUserControlModel.RemoveColorCodingViewerForm(existingColorCodingElement);
      }

      private void menuItemRefreshColorCoding_Click(object sender, EventArgs e)
      {
         // The cast requires the selection to be a color-coding definition node.
         ElementSymbologyColorCodingDefinitionTreeNodeModel selectedNode = (ElementSymbologyColorCodingDefinitionTreeNodeModel)treeViewControl.TreeModel.SelectedNodeModel;
         RefreshColorCoding(selectedNode);
      }

      private void toolStripMenuItemTreeExpandAllInUse_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeEditorModel.ExpandAllInUse();
      }

      private void menuItemTreeExpandAll_Click(object sender, System.EventArgs e)
      {
         ElementSymbologyTreeEditorModel.ExpandAll();
      }

      private void toolStripMenuItemTreeCollapseAllNotInUse_Click(object sender, EventArgs e)
      {
         ElementSymbologyTreeEditorModel.CollapseAllNotInUse();
      }

      private void menuItemTreeCollapseAll_Click(object sender, System.EventArgs e)
      {
         ElementSymbologyTreeEditorModel.CollapseAll();
      }

      private void menuItemDrawingStyleGIS_Click(object sender, System.EventArgs e)
      {
         // Applies to every layer through the tree editor model, not just the selected node.
         ElementSymbologyTreeEditorModel.SetDrawingStyleForAllLayers(SymbolStyle.GIS);
      }

      private void menuItemDrawingStyleCAD_Click(object sender, System.EventArgs e)
      {
         ElementSymbologyTreeEditorModel.SetDrawingStyleForAllLayers(SymbolStyle.CAD);
      }

      #endregion // ContextMenus

      private void treeViewControl_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
      {
         ElementSymbologyTreeNodeModel ivsymbolnode = null;
         switch (e.TreeNodeChangedType)
         {
            case TreeNodeChangedType.ForAllNodesToLevel:
               // ForAllNodesToLevel uses the first node of the path and only recolors when that
               // node is an element type. An empty path does nothing.
               if (e.NodePath.Length > 0)
               {
                  ivsymbolnode = (ElementSymbologyTreeNodeModel)e.NodePath[0];
                  // Get the color symbology (testing - This doesn't update the GIS.  This only sets the symbology ID on the tree node)
                  if (ivsymbolnode.ElementSymbology is ElementSymbologyElementType)
                  {
                     ElementSymbologyUserControlModel.RefreshColorCoding(ivsymbolnode.ElementSymbology.ElementTypeID);
                  }
               }
               break;
            case TreeNodeChangedType.ForAllNodesToBottom:
               Cursor.Current = Cursors.WaitCursor;

               // Redraw is suspended while UpdateActiveStatus walks down from the last node of the
               // path. A new ID collection is used for each walk, so each element type is
               // recolored once per change.
               ElementSymbologyUserControlModel.SuspendRedraw();
               ivsymbolnode = (ElementSymbologyTreeNodeModel)e.NodePath[e.NodePath.Length - 1];
               this.UpdateActiveStatus(ivsymbolnode, new HmIDCollection());
               ElementSymbologyUserControlModel.ResumeRedraw();

               Cursor.Current = Cursors.Default;
               break;
         }

         // this needs to be called after all changes have been made to
         // the structure.
         if (this.ElementSymbologyTreeEditorModel.IsProjectChanging)
         {
            // The flag is set only after the tree changes above, as the existing note says; during
            // a project change no selection notification is sent.
            this.m_boolSupportsActiveSelectionChanged = false;
         }
         else
         {
            this.m_boolSupportsActiveSelectionChanged = true;
            NotifyActiveSelectionChanged();
         }
      }

      private void treeViewControl_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
      {
         ElementSymbologyTreeNodeModel ivsymbolnode = (ElementSymbologyTreeNodeModel)e.NewNodeModel;
         //  Refresh the color coding since elements may have been moved out of a defintion
         switch ((ElementSymbologyTreeNodeType)ivsymbolnode.Type)
         {
            case ElementSymbologyTreeNodeType.ColorCodingDefinition:
               {
                  Cursor.Current = Cursors.WaitCursor;
                  ElementSymbologyColorCodingDefinition ivsymbology = (ElementSymbologyColorCodingDefinition)ivsymbolnode.ElementSymbology;
                  ElementSymbologyUserControlModel.ReOrderColorCoding(ivsymbology.ElementTypeID);
                  Cursor.Current = Cursors.Default;
                  break;
               }
         }
      }

      private void treeViewControl_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
      {
         // The last entry of the path is the removed node.
         ElementSymbologyTreeNodeModel ivsymbolnode = (ElementSymbologyTreeNodeModel)e.NodePath[e.NodePath.Length - 1];
         switch ((ElementSymbologyTreeNodeType)ivsymbolnode.Type)
         {
            case ElementSymbologyTreeNodeType.AnnotationDefinition:
               {
                  Cursor.Current = Cursors.WaitCursor;

                  ElementSymbologyUserControlModel.RemoveAnnotation((ElementSymbologyAnnotationDefinition)ivsymbolnode.ElementSymbology);

                  Cursor.Current = Cursors.Default;
                  break;
               }

            case ElementSymbologyTreeNodeType.ColorCodingDefinition:
               {
                  Cursor.Current = Cursors.WaitCursor;

                  ElementSymbologyColorCodingDefinition ivsymbology = (ElementSymbologyColorCodingDefinition)ivsymbolnode.ElementSymbology;
                  // The legend and its viewer form are removed only if the definition recorded
                  // creating them. The element type's coloring is then refreshed without this
                  // definition, and finally the viewer form entry is removed.
                  if (ivsymbology.CreatedColorCodingLegend)
                  {
                     ElementSymbologyUserControlModel.RemoveColorCodingLegend(ivsymbology);
                  }
                  if (ivsymbology.CreatedColorCodingLegendViewer)
                  {
                     ElementSymbologyUserControlModel.RemoveColorCodingLegendViewerForm(ivsymbology);
                  }

                  ElementSymbologyUserControlModel.RefreshColorCoding(ivsymbology.ElementTypeID);
                  
                  Cursor.Current = Cursors.Default;
                  ElementSymbologyUserControlModel.RemoveColorCodingViewerForm(ivsymbology);
                  break;
               }
         }
      }

      private void treeViewControl_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
      {
         // The context menu for a node is built entirely by the model.
         ElementSymbologyUserControlModel.TreeNodeMenuRequested(aobject, e);

      }

      #endregion // ToolStrip, Toolbar and Menu Handlers

      #region ElementSymbologyUserControlModel Event Channel Handlers

      private void ElementSymbologyUserControlModel_ElementsChanged(object sender, ElementSymbologyEventArgs e)
      {
         // An addition inserts one node under the event's parent, as AddNode does. A removal
         // rebuilds the tree nodes instead of removing a single node. Other change types are
         // ignored.
         switch (e.ElementSymbolgyChangeType)
         {
            case ElementSymbologyChangeType.ElementAdded:
               {
                  ElementSymbologyTreeNodeModel ivnewnode = CreateNodeModel(e.ParentTreeNodeModel, e.ElementSymbology);

                  ElementSymbologyTreeEditorModel.NotifyTreeNodeAdded(ivnewnode);
               }
               break;
            case ElementSymbologyChangeType.ElementRemoved:
               {
                  ElementSymbologyTreeEditorModel.RefreshTreeNodes(false);
               }
               break;
         }
      }

      #region Event Handler

      private void ElementSymbologyUserControlModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
      {
         // Format changes are handled entirely by the model.
         this.ElementSymbologyUserControlModel.OnFormatChanged(afea);
      }

      #endregion // Event Handler

      #region Scenario Change
      private void ElementSymbologyUserControlModel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
      {
         // Scenario changes are handled entirely by the model.
         ElementSymbologyUserControlModel.OnScenarioChanged(e);
      }
      #endregion Scenario Change

      #endregion // ElementSymbologyUserControlModel Event Channel Handlers

      #region ViewAssociations Symbology Definitions

      void toolStripButtonOpenSymbologyDefinitionsManager_Click(object sender, EventArgs e)
      {
         // The dialog is modal and owned by the application's owner window. Afterwards, whatever
         // the result, the single-element editor follows the active definition, the combo list is
         // rebuilt, and the tree is fully refreshed.
         SymbologyDefinitionsFormModel viewModel = new SymbologyDefinitionsFormModel(this.ElementSymbologyUserControlModel.AppModel, (Mapping.Support.IMappingProject)this.ElementSymbologyUserControlModel.AppModel.ProjectManager.CurrentProject, this.ElementSymbologyUserControlModel);
         SymbologyDefinitionsForm dlg = new SymbologyDefinitionsForm(viewModel);
         FormLibrary.ShowDialog(dlg, this.ElementSymbologyUserControlModel.AppModel.UserInterface.OwnerWindow, true);

         this.ElementSymbologyUserControlModel.SymbologyDefinitionsSingleElementEditorModel.UpdateToActiveSymbologyDefinition();
         this.RefreshBoundControls();
         this.ElementSymbologyTreeEditorModel.FullRefresh();
      }

      private void RefreshSymbologyViewAssociationsToolImage()
      {
         // Any mode other than Independent shows the synchronized image.
         bool isInIndependentMode = ElementSymbologyUserControlModel.GetViewAssociationsSymbologyDefinitionMode() == ViewAssociationsMode.Independent;

         toolStripSymbologyDefinitionModeDropDownButton.ImageIndex = isInIndependentMode ? m_viewAssociationSymbologyDefinitionModeIndependentImageIndex : m_viewAssociationSymbologyDefinitionModeSychronizedImageIndex;
      }

      void SymbologyDefinitionsSingleElementEditorModel_ActiveSymbologyDefinitionChanged(int oldSymbologyDefinitionId, int newSymbologyDefinitionId)
      {
         // The first root node is selected before the full refresh, when there is one. The old and
         // new IDs are not used.
         ITreeNodeModel[] viewNodeModels = this.RootTreeNodeModels;
         if (viewNodeModels != null && viewNodeModels.Length > 0)
         {
            this.ElementSymbologyTreeEditorModel.SelectedNodeModel = viewNodeModels[0];
         }
         this.ElementSymbologyTreeEditorModel.FullRefresh();
      }

      /// <summary>
      /// This will be raised IF the symbology definition changed as a result of this user control being resynced. In other words
      /// if the ID is changing GLOBALLY and everything needs to be updated.
      /// </summary>
      void ElementSymbologyUserControlModel_SymbologyDefinitionIDChanged()
      {
         // The flag is true while comboBoxSymbologyDefinitions_SelectedValueChanged is setting the
         // new ID. In that case RefreshBoundControls is skipped, so it does not clear and refill
         // the list the user has just picked from.
         if (!m_updatingSymbologyDefinitionOnComboBoxSelectionChange)
         {

            this.RefreshBoundControls();
         }
      }

      void comboBoxSymbologyDefinitions_EnabledChanged(object sender, System.EventArgs e)
      {
         // Keeps the manager button usable only while the definition list is.
         this.buttonOpenSymbologyDefinitionsManager.Enabled = this.comboBoxSymbologyDefinitions.Enabled;
      }

      private void comboBoxSymbologyDefinitions_SelectedValueChanged(object sender, EventArgs e)
      {
         // Needs both the manager collection and its definitions manager, since there is none
         // without an open project. SelectedValue is unboxed to int as the definition ID.
         if(this.ElementSymbologyUserControlModel.ElementSymbologyManagerCollection != null)
         {
            SymbologyDefinitionsManager symDefsManager = this.ElementSymbologyUserControlModel.ElementSymbologyManagerCollection.SymbologyDefinitionsManager;

            if(symDefsManager != null)
            {
               int oldSymbologyDefinitionId = symDefsManager.ActiveSymbologyDefinitionID;
               int newSymbologyDefinitionId = (int)this.comboBoxSymbologyDefinitions.SelectedValue;

               // Nothing happens when the selection already matches, as when RefreshBoundControls
               // sets SelectedValue to the active ID. For example, with 3 active and 5 picked, the
               // flag is true during SetActiveSymbologyDefinitionID(5), so any
               // SymbologyDefinitionIDChanged raised then skips the refresh. The finally block
               // clears the flag even on failure.
               if(oldSymbologyDefinitionId != newSymbologyDefinitionId)
               {
                  this.m_updatingSymbologyDefinitionOnComboBoxSelectionChange = true;

                  try
                  {
                     symDefsManager.SetActiveSymbologyDefinitionID(newSymbologyDefinitionId);
                  }
                  finally
                  {
                     this.m_updatingSymbologyDefinitionOnComboBoxSelectionChange = false;
                  }
               }
            }
         }
      }

      private void toolStripMenuItemSynchronizedMode_Click(object sender, EventArgs e)
      {
         // The button image does not change here; it follows when the view-associations channel
         // raises SymbologyDefinitionViewModeChanged.
         this.ElementSymbologyUserControlModel.ChangeViewAssociationsSymbologyDefinitionMode(ViewAssociationsMode.Synchronized);
      }

      private void toolStripMenuItemIndependentMode_Click(object sender, EventArgs e)
      {
         this.ElementSymbologyUserControlModel.ChangeViewAssociationsSymbologyDefinitionMode(ViewAssociationsMode.Independent);
      }

      private void toolStripSymbologyDefinitionModeDropDownButton_DropDownOpening(object sender, EventArgs e)
      {
         // The check marks are worked out from the model each time the drop-down opens, not
         // stored.
         bool isIndependent = this.ElementSymbologyUserControlModel.GetViewAssociationsSymbologyDefinitionMode() == ViewAssociationsMode.Independent;
         this.toolStripMenuItemIndependentMode.Checked = isIndependent;
         this.toolStripMenuItemSynchronizedMode.Checked = !isIndependent;
      }

      /// <summary>
      /// Set in InitializeVisually from the image list count; both stay 0 before that.
      /// </summary>
      private int m_viewAssociationSymbologyDefinitionModeIndependentImageIndex;
      private int m_viewAssociationSymbologyDefinitionModeSychronizedImageIndex;
      private bool m_updatingSymbologyDefinitionOnComboBoxSelectionChange = false;

      void ViewAssociationsEventChannel_SymbologyDefinitionViewModeChanged(ViewAssociationsMode viewAssociationsMode)
      {
         // Called through the subscription made in InitializeEvents when the application model has
         // the view-associations channel.
         RefreshSymbologyViewAssociationsToolImage();
      }

      #endregion
   }
}
