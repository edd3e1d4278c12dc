using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms
{
  /// <summary>
  /// Provides A form for controlling Scenario Batch Runs.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This form supports bidirectional communication with the <see cref="BatchRunEditorFormModel"/> class as illustrated
  /// in the following diagram:
  /// <img src="Images/OtherFrameworkClasses/BatchRunEditorForm.jpg"/>
  /// </para>
  /// </remarks>
  /// <seealso cref="BatchRunEditorFormModel"/>
  /// <seealso cref="BatchRunEditorFormModel.EditorForm"/>
  /// <seealso cref="ListViewControl"/>
  /// <seealso cref="ListViewControl.ListViewModel"/>
  public class BatchRunEditorForm : SyrofenForm
  {
    private Button buttonBatch;
    private Button buttonSelect;
    private Button buttonClose;
    private ListViewControl listViewControlBatchRun;
    private Button buttonHelp;
    private ToolStrip toolStripBatchRun;
    private ToolStripButton toolStripButtonImport;
    private ToolStripButton toolStripButtonExport;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="BatchRunEditorForm"/> class.
    /// </summary>
    /// <param name="formmodel">The model to use for the form.</param>
    public BatchRunEditorForm(SyrofenFormModel formmodel) : base(formmodel)
    {
      InitializeComponent();
      // The list view is bound only after InitializeComponent, which sets ListViewModel to null;
      // moving this line above that call would have the binding cleared again.
      listViewControlBatchRun.ListViewModel = BatchRunFormModel.BatchRunListViewModel;
      // Multi-selection is required because a batch runs every scenario the user picks; single
      // selection would reduce a batch to one scenario.
      listViewControlBatchRun.ListView.MultiSelect = true;
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// 	<para>Clean up any resources being used.</para>
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// 	<para>Required method for Designer support - do not modify
    /// 	the contents of this method with the code editor.</para>
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchRunEditorForm));
      this.buttonBatch = new System.Windows.Forms.Button();
      this.buttonSelect = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.listViewControlBatchRun = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
      this.toolStripBatchRun = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
      this.toolStripBatchRun.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonBatch
      // 
      resources.ApplyResources(this.buttonBatch, "buttonBatch");
      this.buttonBatch.Name = "buttonBatch";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonBatch, ((bool)(resources.GetObject("buttonBatch.ShowHelp"))));
      // 
      // buttonSelect
      // 
      resources.ApplyResources(this.buttonSelect, "buttonSelect");
      this.buttonSelect.Name = "buttonSelect";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelect, ((bool)(resources.GetObject("buttonSelect.ShowHelp"))));
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonClose.Name = "buttonClose";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
      // 
      // listViewControlBatchRun
      // 
      resources.ApplyResources(this.listViewControlBatchRun, "listViewControlBatchRun");
      this.listViewControlBatchRun.BackColor = System.Drawing.SystemColors.Window;
      this.listViewControlBatchRun.CanEditDelegate = null;
      this.listViewControlBatchRun.IncludeEditContextMenuItem = true;
      this.listViewControlBatchRun.ListViewLargeImageList = null;
      this.listViewControlBatchRun.ListViewModel = null;
      this.listViewControlBatchRun.ListViewSmallImageList = null;
      this.listViewControlBatchRun.Name = "listViewControlBatchRun";
      this.listViewControlBatchRun.OverrideDoubleClick = false;
      this.listViewControlBatchRun.Position = -1;
      this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlBatchRun, ((bool)(resources.GetObject("listViewControlBatchRun.ShowHelp"))));
      // 
      // toolStripBatchRun
      // 
      this.toolStripBatchRun.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripBatchRun.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonImport,
            this.toolStripButtonExport});
      resources.ApplyResources(this.toolStripBatchRun, "toolStripBatchRun");
      this.toolStripBatchRun.Name = "toolStripBatchRun";
      // 
      // toolStripButtonImport
      // 
      this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
      this.toolStripButtonImport.Name = "toolStripButtonImport";
      this.toolStripButtonImport.Click += new System.EventHandler(this.toolStripButtonImport_Click);
      // 
      // toolStripButtonExport
      // 
      this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
      this.toolStripButtonExport.Name = "toolStripButtonExport";
      this.toolStripButtonExport.Click += new System.EventHandler(this.toolStripButtonExport_Click);
      // 
      // BatchRunEditorForm
      // 
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.buttonClose;
      this.Controls.Add(this.toolStripBatchRun);
      this.Controls.Add(this.listViewControlBatchRun);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonClose);
      this.Controls.Add(this.buttonSelect);
      this.Controls.Add(this.buttonBatch);
      this.FormHelpButton = this.buttonHelp;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BatchRunEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.toolStripBatchRun.ResumeLayout(false);
      this.toolStripBatchRun.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Enables/disables controls on the form.
    /// </summary>
    /// <param name="aenabled">
    /// if set to <c>true</c> the controls will be enabled, otherwise they will be disabled.
    /// </param>
    protected override void LockDownForm( bool aenabled )
    {
      // Only top-level controls are toggled; child controls follow the enabled state of their
      // parent.
      foreach ( Control ctrl in this.Controls )
      {
        ctrl.Enabled = aenabled;
      }
    }

    /// <summary>
    /// Performs the initial data binding for the form.
    /// </summary>
    protected override void InitializeBindings()
    {
      buttonSelect.ContextMenu = NewSelectMenu();
    }

    /// <summary>
    /// Hooks the events for the form's controls.
    /// </summary>
    protected override void InitializeEvents()
    {
      buttonBatch.Click += new EventHandler( buttonBatch_Click );
      buttonSelect.Click += new EventHandler( buttonSelect_Click );
      buttonClose.Click += new EventHandler( buttonClose_Click );
      // The help button is wired through InitializeHelpEx, so it has no Click handler here and is
      // not unhooked in DisposeEvents.
      this.InitializeHelpEx( buttonHelp, "35072" );
    }

    /// <summary>
    /// Assigns the text from the <see cref="TextManager" /> to the form and its controls.
    /// </summary>
    protected override void InitializeText()
    {
      Text = TextManager.Current[ "batchRun" ];

      buttonBatch.Text = TextManager.Current[ "batchRunButtonBatch" ];
      buttonClose.Text = TextManager.Current[ "batchRunButtonClose" ];
      buttonHelp.Text = TextManager.Current[ "batchRunButtonHelp" ];
      buttonSelect.Text = TextManager.Current[ "batchRunButtonSelect" ];
      toolStripButtonImport.ToolTipText = TextManager.Current[ "tooltipImport" ];
      toolStripButtonExport.ToolTipText = TextManager.Current[ "tooltipExport" ];
    }

    /// <summary>
    /// Disposes form events.
    /// </summary>
    protected override void DisposeEvents()
    {
      // Each removal must match a subscription in InitializeEvents; a handler added there but not
      // removed here stays attached to the button.
      this.buttonBatch.Click -= new EventHandler( buttonBatch_Click );
      this.buttonSelect.Click -= new EventHandler( buttonSelect_Click );
      this.buttonClose.Click -= new EventHandler( buttonClose_Click );
    }

    /// <summary>
    /// Loads any form graphics.
    /// </summary>
    protected override void InitializeVisually()
    {
      System.Windows.Forms.ImageList tbImgs = new System.Windows.Forms.ImageList();
      // The order of images sets the indexes used below: import is at 0 and export at 1.
      tbImgs.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current[ "import" ]);
      tbImgs.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current[ "export" ]);
      this.toolStripBatchRun.ImageList = tbImgs;
      this.toolStripButtonImport.ImageIndex = 0;
      this.toolStripButtonExport.ImageIndex = 1;
    }

    /// <summary>
    /// Refreshes the bindings for controls on the form.
    /// </summary>
    /// <param name="aoSender">The object that sends the event (normally the <see cref="FormModel"/>).</param>
    /// <param name="aea">The <see cref="EventArgs"/> for the event.</param>
    protected override void RefreshBoundControls( object aoSender, EventArgs aea )
    {
    }

    /// <summary>
    /// Creates the context menu for the select button.
    /// </summary>
    /// <returns>The context menu for the select button.</returns>
    private ContextMenu NewSelectMenu()
    {
      ContextMenu lrootContextMenu = new ContextMenu();
      MenuItem lmenuItem = null;

      // Select all and clear selection act through the model, not through the list view, so the
      // model stays the single source of the current selection.
      lmenuItem = new MenuItem( TextManager.Current[ "batchrun_selectall" ], new EventHandler( HandleSelectAll ) );
      lrootContextMenu.MenuItems.Add( lmenuItem );
      lmenuItem = new MenuItem( TextManager.Current[ "batchrun_clearselection" ], new EventHandler( HandleClearSelection ) );
      lrootContextMenu.MenuItems.Add( lmenuItem );

      return lrootContextMenu;
    }

    /// <summary>
    /// Gets the form's <see cref="FormModel"/> as a <see cref="BatchRunEditorFormModel"/>.
    /// </summary>
    private BatchRunEditorFormModel BatchRunFormModel
    {
      get { return (BatchRunEditorFormModel)FormModel; }
    }

    #region Event Handlers for Form Controls
    private void buttonBatch_Click(object sender, EventArgs e)
    {
      if ( BatchRunFormModel.ValidBatch )
      {
        // The count is formatted once and reused for both the confirmation and the completion
        // text, so both messages report the same number even if the model's count changes during
        // the run.
        string lsCount = BatchRunFormModel.BatchCount.ToString( "0" );
        if ( MessageBox.Show( this, TextManager.Current[ BatchRunFormModel.BatchRunConfirmQuestion, lsCount ], TextManager.Current[ BatchRunFormModel.BatchRunConfirmTitle ], MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
        {
          // The model is handed this window before the run starts, so anything the model shows
          // while running can be parented to the dialog.
          BatchRunFormModel.BatchRunWindow = this;
          BatchRunFormModel.BatchRun();
          // The completion message appears only on success; the dialog closes whether or not the
          // run succeeded.
          if ( BatchRunFormModel.BatchRunSuccessful )
          {
            MessageBox.Show( this, TextManager.Current[ BatchRunFormModel.BatchRunCompleteMessage, lsCount ], TextManager.Current[ BatchRunFormModel.BatchRunCompleteTitle ], MessageBoxButtons.OK, MessageBoxIcon.Information );
          }
          // Closing raises Closing and Closed, which save the window settings and end the form
          // model; the owner window is focused only after that.
          Close();
          // The owner is focused only when it is a Windows Forms form; any other owner type is
          // left alone.
          if ( BatchRunFormModel.OwnerWindow is System.Windows.Forms.Form )
          {
            ( BatchRunFormModel.OwnerWindow as System.Windows.Forms.Form ).Focus();
          }
        }
      }
      else
      {
        // When no valid batch is selected nothing runs and the dialog stays open, so the user can
        // adjust the selection.
        MessageBox.Show( this, TextManager.Current[ BatchRunFormModel.BatchRunNoSelectionMessage ], TextManager.Current[ BatchRunFormModel.BatchRunNoSelectionTitle ], MessageBoxButtons.OK, MessageBoxIcon.Warning );
      }
    }

    private void buttonSelect_Click(object sender, EventArgs e)
    {
      // The menu is placed at the button's lower-left corner, so it drops down directly beneath
      // the button, e.g. at (0, 23) for a 23-pixel-high button.
      buttonSelect.ContextMenu.Show( buttonSelect, new Point( 0, buttonSelect.Height ) );
    }

    private void buttonClose_Click(object sender, EventArgs e)
    {
      Close();
    }
    #endregion

    #region Event Handlers for menu items that are not already bound.
    private void HandleSelectAll( object aobject, EventArgs e )
    {
      BatchRunFormModel.SelectAll();
    }

    private void HandleClearSelection( object aobject, EventArgs e )
    {
      BatchRunFormModel.ClearSelection();

    }
    #endregion

    #region Form Events
    /// <summary>
    /// Handles the Form.Load event by loading the stored form settings.
    /// </summary>
    /// <param name="sender">The object that triggers this event.</param>
    /// <param name="e">The event arguments for this event.</param>
    protected override void SyrofenForm_Load( object sender , EventArgs e )
    {
      // The stored size and position are applied before the base load handler runs.
      LoadFormSettings( );
      base.SyrofenForm_Load( sender , e );
    }

    /// <summary>
    /// Handles the Form.Closing (window) event.
    /// </summary>
    /// <param name="sender">The object that triggers this event.</param>
    /// <param name="e">The event arguments for this event.</param>
    protected override void SyrofenForm_Closing( object sender , System.ComponentModel.CancelEventArgs e )
    {
      // Settings are saved before the base closing handler runs, so they are written on every
      // close path, whether through the close button, the batch button or the window frame.
      SaveFormSettings( );
      base.SyrofenForm_Closing( sender , e );
    }

    private void toolStripButtonImport_Click( object sender , EventArgs e )
    {
      OpenFileDialog OpenFileDlg = new OpenFileDialog( );
      OpenFileDlg.AddExtension = true;
      OpenFileDlg.CheckFileExists = true;
      OpenFileDlg.CheckPathExists = true;
      OpenFileDlg.DefaultExt = "xml";
      // Only .sbr files are listed, while DefaultExt is "xml"; with AddExtension set, a name typed
      // without an extension gets ".xml" appended.
      OpenFileDlg.Filter = TextManager.Current[ "ScenarioBatchRunFilter" ] + " (*.sbr)|*.sbr";
      OpenFileDlg.InitialDirectory = FormModel.ApplicationDescription.UserDocumentsDirectory;
      OpenFileDlg.ReadOnlyChecked = false;
      OpenFileDlg.ShowHelp = false;
      OpenFileDlg.ShowReadOnly = false;
      OpenFileDlg.Title = TextManager.Current["ScenarioBatchRunImportTitle"];
      if ( DialogResult.OK == OpenFileDlg.ShowDialog( this ) )
      {
        // The import runs only when the user confirms the dialog; cancelling leaves the current
        // selection unchanged.
        BatchRunFormModel.Import( OpenFileDlg.FileName );
      }
    }

    private void toolStripButtonExport_Click(object sender, EventArgs e)
    {

      SaveFileDialog SaveFileDlg = new SaveFileDialog( );
      SaveFileDlg.AddExtension = true;
      SaveFileDlg.DefaultExt = "xml";
      SaveFileDlg.Filter = TextManager.Current[ "ScenarioBatchRunFilter" ] + " (*.sbr)|*.sbr";
      SaveFileDlg.InitialDirectory = FormModel.ApplicationDescription.UserDocumentsDirectory;
      // With OverwritePrompt set, the user must confirm before an existing file is replaced.
      SaveFileDlg.OverwritePrompt = true;
      SaveFileDlg.ShowHelp = false;
      SaveFileDlg.Title = TextManager.Current["ScenarioBatchRunExportTitle"];
      if ( DialogResult.OK == SaveFileDlg.ShowDialog( this ) )
      {
        BatchRunFormModel.Export( SaveFileDlg.FileName );
      }
    }

    /// <summary>
    /// Handles the Form.Closed (window) event.
    /// </summary>
    /// <param name="sender">The object that triggers this event.</param>
    /// <param name="e">The event arguments for this event.</param>
    protected override void SyrofenForm_Closed( object sender , System.EventArgs e )
    {
      // The model is ended before the base closed handler runs, and this happens on every close
      // path, not only after a batch run.
      this.FormModel.End( );
      base.SyrofenForm_Closed( sender , e );
    }
    #endregion
  }
}
