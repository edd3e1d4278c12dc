/*
 * Lists system head curves in a docking panel, with a toolbar for new, delete, rename, edit, help
 * and search. Adding a row leads to ItemsChanged, which gives the new element a pump id, makes it
 * current and opens the single-element editor. While the editor is open the owner window and
 * toolbar are disabled. The editor's Closed handler re-enables them, can drop the new row and
 * commits the list model. CreatedFromDrawing and NewNodeID carry state from AddNew through
 * ItemsChanged into the editor and its close handler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.Forms.Components.Curves;

namespace Syrofen.Water.Forms.UserControls.Components.Curves
   {
   public class SystemHeadCurveListViewDockingControl : SyrofenDockingUserControl
      {
      #region Members
      private ListViewControl listViewControlSHC;
      private ToolStripEx toolStripSHC;
      private ToolStripButton toolStripButtonNew;
      private ToolStripButton toolStripButtonDelete;
      private ToolStripButton toolStripButtonRename;
      private ToolStripButton toolStripButtonEdit;
      private ToolStripButton toolStripButtonHelp;
      private ToolStripButton toolStripButtonBeSearch;

      private System.ComponentModel.Container components = null;
      /// <summary>
      /// Editor model and form for the curve being edited. Both are replaced on every
      /// EditSystemHeadCurve call, so they refer only to the most recently opened editor.
      /// </summary>
      private SystemHeadCurveSingleElementEditorFormModel m_formModelSystemHeadCurveElement = null;
      private SystemHeadCurveSingleElementEditorForm m_formSystemHeadCurve = null;
      /// <summary>
      /// Set by AddNew and cleared only when the editor closes with a result other than Ignore.
      /// While it is true, closing the editor asks whether to keep the new curve.
      /// </summary>
      bool m_boolCreatedFromDrawing;
      /// <summary>
      /// Pump id passed to AddNew. Zero means no id, so ItemsChanged asks the user to pick a pump
      /// instead.
      /// </summary>
      int m_intNewNodeID;
      #endregion
      #region Contstructor
      public SystemHeadCurveListViewDockingControl()
         {
         InitializeComponent();
         }
      #endregion
      #region Overridden Methods

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing)
         {
         if( disposing)
            {
            if(components != null)
               {
               components.Dispose();
               }
            }

         base.Dispose( disposing );
         }
      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemHeadCurveListViewDockingControl));
          this.listViewControlSHC = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
          this.toolStripSHC = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
          this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
          this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
          this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
          this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
          this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
          this.toolStripButtonBeSearch = new System.Windows.Forms.ToolStripButton();
          this.toolStripSHC.SuspendLayout();
          this.SuspendLayout();
          // 
          // listViewControlSHC
          // 
          this.listViewControlSHC.BackColor = System.Drawing.SystemColors.Window;
          this.listViewControlSHC.Dock = System.Windows.Forms.DockStyle.Fill;
          this.listViewControlSHC.ListViewLargeImageList = null;
          this.listViewControlSHC.ListViewModel = null;
          this.listViewControlSHC.ListViewSmallImageList = null;
          this.listViewControlSHC.Location = new System.Drawing.Point(0, 25);
          this.listViewControlSHC.Name = "listViewControlSHC";
          this.listViewControlSHC.OverrideDoubleClick = false;
          this.listViewControlSHC.Size = new System.Drawing.Size(250, 375);
          this.listViewControlSHC.TabIndex = 3;
          this.listViewControlSHC.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.listViewControlSHC_ItemsChanged);
          this.listViewControlSHC.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlSHC_PositionChanged);
          this.listViewControlSHC.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.listViewControlSHC_SelectionEdited);
          this.listViewControlSHC.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlSHC_MenuRequested);
          this.listViewControlSHC.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlSHC_ConfirmDeleteRequested);
          // 
          // toolStripSHC
          // 
          this.toolStripSHC.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
          this.toolStripSHC.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonEdit,
            this.toolStripButtonBeSearch,
            this.toolStripButtonHelp});
          this.toolStripSHC.Location = new System.Drawing.Point(0, 0);
          this.toolStripSHC.Name = "toolStripSHC";
          this.toolStripSHC.Size = new System.Drawing.Size(250, 25);
          this.toolStripSHC.TabIndex = 4;
          this.toolStripSHC.Text = "toolStrip1";
          this.toolStripSHC.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripSHC_ItemClicked);
          // 
          // toolStripButtonNew
          // 
          this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNew.Image")));
          this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonNew.Name = "toolStripButtonNew";
          this.toolStripButtonNew.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonNew.Tag = "New";
          this.toolStripButtonNew.ToolTipText = "New";
          // 
          // toolStripButtonDelete
          // 
          this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
          this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonDelete.Name = "toolStripButtonDelete";
          this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonDelete.Tag = "Delete";
          this.toolStripButtonDelete.ToolTipText = "Delete";
          // 
          // toolStripButtonRename
          // 
          this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonRename.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRename.Image")));
          this.toolStripButtonRename.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonRename.Name = "toolStripButtonRename";
          this.toolStripButtonRename.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonRename.Tag = "Rename";
          this.toolStripButtonRename.ToolTipText = "Rename";
          // 
          // toolStripButtonEdit
          // 
          this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEdit.Image")));
          this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonEdit.Name = "toolStripButtonEdit";
          this.toolStripButtonEdit.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonEdit.Tag = "Edit";
          this.toolStripButtonEdit.ToolTipText = "Edit";
          // 
          // toolStripButtonHelp
          // 
          this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.toolStripButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelp.Image")));
          this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonHelp.Name = "toolStripButtonHelp";
          this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
          this.toolStripButtonHelp.Tag = "Help";
          this.toolStripButtonHelp.ToolTipText = "Help";
          // 
          // toolStripButtonBeSearch
          // 
          this.toolStripButtonBeSearch.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonBeSearch.Image")));
          this.toolStripButtonBeSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.toolStripButtonBeSearch.Name = "toolStripButtonBeSearch";
          this.toolStripButtonBeSearch.Size = new System.Drawing.Size(62, 22);
          this.toolStripButtonBeSearch.Tag = "BeSearch";
          this.toolStripButtonBeSearch.Text = "Search";
          this.toolStripButtonBeSearch.Click += new System.EventHandler(this.toolStripButtonBeSearch_Click);
          // 
          // SystemHeadCurveListViewDockingControl
          // 
          this.Controls.Add(this.listViewControlSHC);
          this.Controls.Add(this.toolStripSHC);
          this.Name = "SystemHeadCurveListViewDockingControl";
          this.Size = new System.Drawing.Size(250, 400);
          this.toolStripSHC.ResumeLayout(false);
          this.toolStripSHC.PerformLayout();
          this.ResumeLayout(false);
          this.PerformLayout();

      }
      #endregion

       private void listViewControlSHC_ConfirmDeleteRequested(object sender, CancelEventArgs e)
       {
           // The prompt handler's result becomes Cancel, so a true return stops the deletion.
           e.Cancel = listViewControlSHC.StandardStoredConfirmationDeletePromptHandler();
       }

      #endregion
      #region Public Methods
       /// <summary>
       /// This adds a new SHC from the drawing when the control is already open.
       /// </summary>
       public void AddNew(int pumpId)
       {
           CreatedFromDrawing = true;
           NewNodeID = pumpId;
           SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.AddNew();
           // Passing true keeps New, Help and Search on. Delete, Rename and Edit stay on only if
           // the list has a current row (Position > -1).
           SetupToolbar(true, SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.Position > -1);
           // Reset right after AddNew returns, so the id is only visible to handling that runs
           // during that call. Later toolbar additions therefore prompt for a pump.
           // CreatedFromDrawing is deliberately left set until the editor closes.
           NewNodeID = 0;
       }
      public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
         {
         base.LoadUserControl (amodelUserControl);
         // The toolbar starts enabled only when the model reports it is open.
         RefreshControls(SystemHeadCurveElementDockingControlModel.IsOpen);
         }
      #endregion
      #region Protected Methods
      protected override void InitializeBindings()
         {
         base.InitializeHelpEx (this, "9011");
         // The list view must get its model before BindToListViewModel is called. MultiSelect lets
         // Delete remove several rows at once, while Rename acts only on a single selection.
         listViewControlSHC.ListViewModel = SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel;
         listViewControlSHC.BindToListViewModel();
         listViewControlSHC.ListView.MultiSelect = true;
         }
      protected override void InitializeEvents()
         {
         base.InitializeEvents();
         }
      protected override void DisposeEvents()
         {
         base.DisposeEvents ();
         }
      /// <summary>
      /// Sets up all UI Text to get values from the TextManager.
      /// </summary>
      protected override void InitializeText()
         {
         this.toolStripButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
         this.toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
         this.toolStripButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
         this.toolStripButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
         this.toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
         this.toolStripButtonBeSearch.Text = TextManager.Current["toolBarButtonBeHelp"];
         this.toolStripButtonBeSearch.ToolTipText = TextManager.Current["toolBarButtonBeHelp.ToolTipText"];
         }
      protected override void InitializeVisually()
         {
         // Icons are added in the order the buttons are indexed below. Changing either the Add
         // order or the ImageIndex values without the other shows the wrong icons.
         ImageList toolbarImages = new ImageList();
         toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["new"]);
         toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
         toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
         toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
         toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["help"]);
         toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["bentley16"]);
         this.toolStripSHC.ImageList = toolbarImages;
         //Set The ToolButton Image Indexes.
         toolStripButtonNew.ImageIndex = 0;
         toolStripButtonDelete.ImageIndex = 1;
         toolStripButtonRename.ImageIndex = 2;
         toolStripButtonEdit.ImageIndex = 3;
         toolStripButtonHelp.ImageIndex = 4;
         toolStripButtonBeSearch.ImageIndex = 5;


         ImageList listviewImages = new ImageList();
         // A single small icon is used for every row in the list.
         listviewImages.Images.Add((Icon)GraphicResourceManager.Current["systemheadcurve"]);
         listViewControlSHC.ListViewSmallImageList = listviewImages;
         }
      protected override void RefreshBoundControls()
         {
         }
      protected override void RefreshControls(bool enabled)
         {
         //Set Toolbar Items Enabled Property
         for(int intIndex=0; intIndex<this.toolStripSHC.Items.Count; intIndex++)
            {
            // This loop sets every item, but SetupToolbar below overwrites each one. For example,
            // enabled=true with Position=-1 leaves only New, Help and Search on.
            this.toolStripSHC.Items[intIndex].Enabled = enabled;
            }
         base.RefreshControls(enabled);
         SetupToolbar(enabled, enabled && SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.Position > -1);
         }
      private void SetupToolbar(bool projectOpened, bool enabled)
         {
         for(int intIndex=0; intIndex<this.toolStripSHC.Items.Count; intIndex++)
            {
            this.toolStripSHC.Items[intIndex].Enabled = enabled;
            }
         // After all items get the shared flag, projectOpened forces New, Help and Search on. For
         // example, (true, false) leaves Delete, Rename and Edit off, and (false, x) sets every
         // item to x.
         if(projectOpened)
            {
            this.toolStripButtonNew.Enabled = true;

            this.toolStripButtonHelp.Enabled = true;

            this.toolStripButtonBeSearch.Enabled = true;

            }
         }
      #endregion
      private void EditSystemHeadCurve()
         {
         EditSystemHeadCurve(this, EventArgs.Empty);
         }
      private void EditSystemHeadCurve(object sender, EventArgs e)
         {
         // A fresh editor model is created for the list's current element on every call. The
         // previous one is dropped.
         SystemHeadCurveEditorFormModel = SystemHeadCurveElementDockingControlModel.NewSystemHeadCurveSingleElementEditorFormModel();

         // The nominal flow is seeded only when the edit starts during a drawing-driven AddNew,
         // because NewNodeID is zero at any other time. The computed flow is written to
         // MaximumFlow and committed before the form is built, so the form opens showing it.
         if (CreatedFromDrawing && NewNodeID > 0 && SystemHeadCurveEditorFormModel.SingleElementEditorModel.ShouldComputeNominalFlow)
         {
             double newFlow = SystemHeadCurveEditorFormModel.SingleElementEditorModel.ComputeNominalFlow(NewNodeID);
             SystemHeadCurveEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MaximumFlow").Value = newFlow;
             SystemHeadCurveEditorFormModel.SingleElementEditorModel.Commit();
         }

         SystemHeadCurveEditorForm = new SystemHeadCurveSingleElementEditorForm(SystemHeadCurveEditorFormModel);

         // The Closed handler is the only place that re-enables the owner window and toolbar
         // disabled below.
         SystemHeadCurveEditorForm.Closed += new EventHandler(SystemHeadCurveEditorForm_Closed);

         FormLibrary.DisableOwnerWindow(SystemHeadCurveElementDockingControlModel.OwnerWindow);

         // The toolbar is switched off so no second edit, delete or add can start while the editor
         // is open.
         RefreshControls(false);

         FormLibrary.Show(SystemHeadCurveEditorForm, SystemHeadCurveElementDockingControlModel.OwnerWindow , FormStartPosition.CenterScreen);
         }

      #region Properties
      private SystemHeadCurveElementDockingControlModel SystemHeadCurveElementDockingControlModel
         {
         get
            {
            // The base model is cast on every access. Loading a model of any other type throws an
            // InvalidCastException here.
            return (SystemHeadCurveElementDockingControlModel)DockingUserControlModel;
            }
         }
      private SystemHeadCurveSingleElementEditorFormModel SystemHeadCurveEditorFormModel
         {
         get
            {
            return m_formModelSystemHeadCurveElement;
            }
         set
            {
            m_formModelSystemHeadCurveElement = value;
            }
         }
      private SystemHeadCurveSingleElementEditorForm SystemHeadCurveEditorForm
         {
         get
            {
            return m_formSystemHeadCurve;
            }
         set
            {
            m_formSystemHeadCurve = value;
            }
         }

      /// <summary>
      /// Determines if the SHC list view was activated from a drawing.
      /// </summary>
      private bool CreatedFromDrawing
      {
          get { return m_boolCreatedFromDrawing; }
          set { m_boolCreatedFromDrawing = value; }
      }

      /// <summary>
      /// This holds the new node ID from the drawing so that the FFE can be set to that value as default.
      /// </summary>
      private int NewNodeID
      {
          get { return m_intNewNodeID; }
          set { m_intNewNodeID = value; }
      }
      #endregion

      #region Handled Project Events
      protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
         {
         // cycle the listview models and bindings in an attempt to avoid editor window exceptions
         listViewControlSHC.UnbindToListViewModel();
         listViewControlSHC.BindToListViewModel();
         base.HandleProjectEventChannel_ProjectOpened (sender, e);
         }
      protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
         {
         // The list is rebound only when the changed project exists and is open. A null or closed
         // project goes straight to the base handler.
         if(e.Project != null && e.Project.IsOpen )
            {
            // cycle the listview models and bindings in an attempt to avoid editor window exceptions
            listViewControlSHC.UnbindToListViewModel();
            listViewControlSHC.BindToListViewModel();
            }
         base.HandleProjectEventChannel_ProjectChanged (sender, e);
         }
      protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
         {
         base.HandleProjectEventChannel_ProjectClosed (sender, e);
         }
      #endregion

      #region Event Handlers
      private void toolStripSHC_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
         {
         // Dispatch uses the Tag strings set in InitializeComponent. "BeSearch" has no case here
         // and is handled by its own Click handler, and any unknown tag does nothing.
         string strItemTag = (string)e.ClickedItem.Tag;
         switch( strItemTag )
            {
            case "New":
               SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.AddNew();
               break;
            case "Delete":
               // Pending edits are committed before the selected rows are deleted.
               listViewControlSHC.ListViewModel.Commit();
               listViewControlSHC.DeleteSelectedItems();
               break;
            case "Rename":
               // Zero or several selected rows leave Rename doing nothing.
               if(listViewControlSHC.ListView.SelectedItems.Count == 1)
                  listViewControlSHC.ListView.SelectedItems[0].BeginEdit();
               break;
            case "Edit":
               EditSystemHeadCurve();
               break;
            case "Help":
               base.HtmlHelp.ShowHelp(this,Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane,9011);
               break;
            }
         }
      private void listViewControlSHC_PositionChanged(object aobject, PositionEventArgs apea)
         {
         // Delete, Rename and Edit need both a valid position and a non-empty list.
         // NotifyActiveSelectionChanged then tells the base control that the current row changed.
         SetupToolbar(true, apea.Position > -1 &&
            SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.Count > 0);
         this.toolStripButtonNew.Enabled     = true;
         this.toolStripButtonHelp.Enabled    = true;
         this.toolStripButtonBeSearch.Enabled = true;
         base.NotifyActiveSelectionChanged();
         }
      private void ViewProperties(object aobject, System.EventArgs e)
         {
         this.NotifyActiveSelectionEdited();
         }
      private void listViewControlSHC_MenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e)
         {
         int intMenuCount = e.ContextMenu.MenuItems.Count;
         if(intMenuCount != 0)
            {
            // Only a menu with exactly four items is changed. With [A,B,C,D], Open is inserted at
            // index 3, giving [A,B,C,Open,D]. A separator is inserted at index 4, giving
            // [A,B,C,Open,-,D]. The last item is removed and Properties is appended, so the result
            // is [A,B,C,Open,-,Properties].
            if(intMenuCount == 4)
               {
               MenuItem mnuOpen      = new MenuItem(TextManager.Current["Open"], new System.EventHandler(this.EditSystemHeadCurve));
               MenuItem mnuSeperator = new MenuItem("-");
               e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count - 1, mnuOpen);
               e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count - 1, mnuSeperator);
               e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count-1);
               e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["TreeViewProperties"], new System.EventHandler(this.ViewProperties)));
               }
            }
         }
      private void SystemHeadCurveEditorForm_Closed(object sender, EventArgs e)
         {
         // A result of Ignore skips all cleanup here: the owner window and toolbar stay disabled,
         // and only the commit at the end runs.
         if(SystemHeadCurveEditorForm.DialogResult != DialogResult.Ignore)
            {
            // Answering No removes the row at the current position. That is the newly added curve,
            // because ItemsChanged moved Position to it before opening the editor.
            if (CreatedFromDrawing && MessageBoxLibrary.ShowQuestion(SystemHeadCurveEditorForm, TextManager.Current["SaveSystemHeadCurveMsg"],
                TextManager.Current["SaveSystemHeadCurveTitle"], MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                IList indices = new ArrayList(1);
                indices.Add(listViewControlSHC.ListViewModel.Position);
                listViewControlSHC.ListViewModel.RemoveIndices(indices);
            }
            // Cleared so that later additions from the toolbar no longer ask about keeping the
            // curve.
            CreatedFromDrawing = false;
            SystemHeadCurveEditorForm.Dispose();
            // New, Help and Search are forced on. The other buttons follow whether the list still
            // has any rows.
            SetupToolbar(true, SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.Count > 0);
            this.toolStripButtonNew.Enabled = true;
            this.toolStripButtonHelp.Enabled = true;
            this.toolStripButtonBeSearch.Enabled = true;
            FormLibrary.EnableOwnerWindow(SystemHeadCurveElementDockingControlModel.OwnerWindow);
            // RefreshControls recomputes the whole toolbar from the current position, replacing
            // the state set just above.
            RefreshControls(true);
            }
         // The list model is committed whatever the dialog result was.
         listViewControlSHC.ListViewModel.Commit();
         }
      /// <summary>
      /// This handles the row add event from the ListView.
      /// </summary>
      /// <param name="e">item changed event args.</param>
      private void listViewControlSHC_ItemsChanged(object aobject, ItemsChangedEventArgs e)
         {
         // Only additions are handled here; every other change type is ignored.
         if(e.ItemChangeType == ItemChangeType.ItemsAdded)
             {
             int pumpId = 0;
             // Without a drawing-supplied id, the model is asked for the pump selected in the
             // drawing. It is given a progress form owned by the main window.
             if (!CreatedFromDrawing || NewNodeID == 0)
             {
                 // Prompt user to select a pump in the drawing.
                 pumpId = SystemHeadCurveElementDockingControlModel.GetSelectedPumpId(
                     new ProgressIndicatorForm(true, SystemHeadCurveElementDockingControlModel.OwnerWindow));
             }
             else
             {
                 pumpId = NewNodeID;
             }
            // Only the first added index is used, so if several rows arrive together only the
            // first gets the pump id and is opened. The position must be set first, so that
            // CurrentElement and the editor refer to the new row.
            SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.Position = (int)e.ItemIndices[0];
            SystemHeadCurveElementDockingControlModel.SystemHeadCurveListViewModel.CurrentElement.ElementId = pumpId;
            EditSystemHeadCurve();
            }
         }
      private void listViewControlSHC_SelectionEdited(object aobject, SelectionEditedEventArgs e)
         {
         // Editing a selection opens the same editor as the toolbar Edit button, for the current
         // element.
         EditSystemHeadCurve();
         }
      #endregion

      private void toolStripButtonBeSearch_Click(object sender, EventArgs e)
          {
          // The search itself is left entirely to the model.
          SystemHeadCurveElementDockingControlModel.OpenBeSearch();
          }
      }
   }
