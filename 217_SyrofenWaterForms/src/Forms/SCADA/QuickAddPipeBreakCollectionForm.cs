/*
 * Shows the pipe break rows of a collection field definition, taken from the form model, in an
 * editable grid with New, Delete, Zoom To and Isolate buttons. The base form's overrides bind the
 * grid, hook the row header double-click and the table model's item changes, and fill four icons
 * and localized text. Removed or reset rows redraw the pipe break and fire demand highlights.
 * Isolate runs a command found on the ClosedElementsCollection field, with this form as its
 * parent. OK commits the element editor through the form model. Cancel rolls back and reopens both
 * the table model and that editor, and has the highlights restored while the form closes.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Grid.Components;

using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Water.Forms.Application.SCADA;

#endregion

namespace Syrofen.Water.Forms.Forms.SCADA
{
  /// <summary>
  /// The SCADA simulator's quick-add pipe break list (its caller is
  /// SCADAConnectSimulatorOptionsPropertyGridEditorModel; laid out as its
  /// shutdown sibling, whose layout still carries the pipe break names): the options' pipe break
  /// rows in a grid, New (a row whose pipe is picked on the drawing), Delete, Zoom To and Isolate
  /// (the closed elements of the current break), OK and Cancel.
  /// </summary>
  public partial class QuickAddPipeBreakCollectionForm : SyrofenModelessForm
  {
    #region Constructors

    /// <summary>
    /// Builds the designer controls; the model given to the base is what QuickAddPipeBreakFormModel
    /// casts back.
    /// </summary>
    public QuickAddPipeBreakCollectionForm(SyrofenFormModel formModel)
      : base(formModel)
    {
      InitializeComponent();
    }

    #endregion

    #region Public and Framework Methods

    /// <summary>
    /// Showing brings this form forward, and hiding returns focus to the owner window. Either move
    /// happens only when this form's Owner equals the model's OwnerWindow.
    /// </summary>
    protected override void LockDownForm(bool aenable)
    {
      if (aenable)
      {
        Show();
        if (QuickAddPipeBreakFormModel.OwnerWindow.Equals(Owner))
        {
          FormLibrary.BringToFrontAndFocus(this);
        }
      }
      else
      {
        Hide();
        if (QuickAddPipeBreakFormModel.OwnerWindow.Equals(Owner))
        {
          FormLibrary.BringToFrontAndFocus(QuickAddPipeBreakFormModel.OwnerWindow);
        }
      }
    }

    protected override void InitializeBindings()
    {
      // The grid takes its columns and rows from the field definition the form model supplies.
      quickAddPipeBreakCollectionControl.CollectionDomainFieldDefinition =
        QuickAddPipeBreakFormModel.CollectionFieldDefinition;

      // Delete, Zoom To and Isolate each need a row; with Count 0 all three start disabled until
      // PositionChanged reports a current row.
      toolStripButtonDelete.Enabled =
        quickAddPipeBreakCollectionControl.CollectionTableModel.Count > 0;
      toolStripButtonZoomTo.Enabled =
        quickAddPipeBreakCollectionControl.CollectionTableModel.Count > 0;
      toolStripButtonIsolatePipeBreak.Enabled =
        quickAddPipeBreakCollectionControl.CollectionTableModel.Count > 0;

      // The help id goes on both the Help button and the form itself.
      InitializeHelpEx(buttonHelp, FormModel.HelpId);
      InitializeHelpEx(this, FormModel.HelpId);
    }

    protected override void InitializeEvents()
    {
      // The double-click handler zooms like Zoom To. Only ItemsChanged is unhooked again in
      // DisposeEvents.
      quickAddPipeBreakCollectionControl.FlexGridControl.FlexGridRowHeaderDoubleClick +=
        new FlexGridRowHeaderActionHandler(FlexGridControl_FlexGridRowHeaderDoubleClick);

      quickAddPipeBreakCollectionControl.CollectionTableModel.ItemsChanged +=
        new ItemsChangedEventHandler(CollectionTableModel_ItemsChanged);
    }

    protected override void DisposeEvents()
    {
      quickAddPipeBreakCollectionControl.CollectionTableModel.ItemsChanged -=
        new ItemsChangedEventHandler(CollectionTableModel_ItemsChanged);
    }

    protected override void InitializeVisually()
    {
      // Icons are added in the order new, delete, zoom in, isolate; ImageIndex values 0 to 3 below
      // rely on that order.
      ImageList imageList = new ImageList();
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomin"]);
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["isolate"]);
      toolStripQuickAddPipeBreak.ImageList = imageList;

      toolStripButtonNew.ImageIndex = 0;
      toolStripButtonDelete.ImageIndex = 1;
      toolStripButtonZoomTo.ImageIndex = 2;
      toolStripButtonIsolatePipeBreak.ImageIndex = 3;

      // The window's own icon comes from a separate resource key, not from the toolbar image list.
      Icon = (Icon)GraphicResourceManager.Current["logicalcontrolaction"];
    }

    protected override void InitializeText()
    {
      // The three image-only buttons get tooltips from fixed keys; the OK, Cancel and Help
      // captions are keyed by each button's Name.
      toolStripButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
      toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
      toolStripButtonZoomTo.ToolTipText = TextManager.Current["tooltipZoomCenter"];

      buttonOK.Text = TextManager.Current[buttonOK.Name];
      buttonCancel.Text = TextManager.Current[buttonCancel.Name];
      buttonHelp.Text = TextManager.Current[buttonHelp.Name];

      Text = QuickAddPipeBreakFormModel.CollectionFieldDefinition.Label;
      // Isolate's caption is looked up by its Name and copied into its tooltip, so both show the
      // same text.
      toolStripButtonIsolatePipeBreak.Text = TextManager.Current[toolStripButtonIsolatePipeBreak.Name];
      toolStripButtonIsolatePipeBreak.ToolTipText = toolStripButtonIsolatePipeBreak.Text;
    }
    #endregion

    #region Utilities

    private void AddRowAndSelectElement()
    {
      // AddNew comes before the pick, so the new row exists when the table model, seen as an
      // IDomainElementEditorModel, is passed to DoSinglePick.
      ITableEditorModel collectionTableModel =
        quickAddPipeBreakCollectionControl.CollectionTableModel;
      collectionTableModel.AddNew();

      IDomainElementEditorModel deem = collectionTableModel as IDomainElementEditorModel;
      // If the table model lacks that interface, this throws, but only after AddNew has already
      // added the row.
      if (deem == null)
      {
        throw new InvalidCastException();
      }

      // A new helper is created for every pick.
      SelectFromDrawingAssistanceFormHelper helper = new SelectFromDrawingAssistanceFormHelper();
      QuickAddPipeBreakFormModel.DoSinglePick(deem, helper);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Uses an as cast, so any other form model type yields null, and every member that reads this
    /// property then throws NullReferenceException.
    /// </summary>
    private QuickAddPipeBreakCollectionFormModel QuickAddPipeBreakFormModel
    {
      get { return FormModel as QuickAddPipeBreakCollectionFormModel; }
    }

    /// <summary>
    /// Set only by the Cancel button, and read in SyrofenForm_Closing.
    /// </summary>
    private bool IsCancelled { get; set; }

    #endregion

    #region Event Handlers

    protected override void SyrofenForm_Load(object sender, EventArgs e)
    {
      // Stored settings are applied before the base load; SyrofenForm_Closed saves them before the
      // base close handling.
      LoadFormSettings();
      base.SyrofenForm_Load(sender, e);
    }

    protected override void SyrofenForm_Closed(object sender, EventArgs e)
    {
      SaveFormSettings();
      base.SyrofenForm_Closed(sender, e);
    }

    protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
    {
      // Only a Cancel restores the SCADA highlights; OK, or closing any other way, skips this.
      if (IsCancelled)
      {
        QuickAddPipeBreakFormModel.RefreshSCADAHighlightOnFormClosing();
      }

      base.SyrofenForm_Closing(sender, e);
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // HandleLeave makes the grid finish its pending edit before the element editor commits.
      quickAddPipeBreakCollectionControl.HandleLeave();
      QuickAddPipeBreakFormModel.ElementEditorModel.Commit();
      Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // Set before Close so the closing handler sees it.
      IsCancelled = true;
      // Each model cancels its edits and then begins again, table model first, leaving both open
      // for editing.
      quickAddPipeBreakCollectionControl.CollectionTableModel.CancelEdit();
      quickAddPipeBreakCollectionControl.CollectionTableModel.BeginEdit();

      QuickAddPipeBreakFormModel.ElementEditorModel.CancelEdit();
      QuickAddPipeBreakFormModel.ElementEditorModel.BeginEdit();

      Close();
    }

    private void toolStripButtonNew_Click(object sender, EventArgs e)
    {
      // Ends a pending cell edit before AddNew adds the next row.
      if (quickAddPipeBreakCollectionControl.FlexGridControl.Grid.IsCurrentCellInEditMode)
      {
        quickAddPipeBreakCollectionControl.FlexGridControl.Grid.EndEdit();
      }
      AddRowAndSelectElement();
    }

    private void toolStripButtonDelete_Click(object sender, EventArgs e)
    {
      // Highlights are redrawn in CollectionTableModel_ItemsChanged when the table model reports
      // the removal.
      quickAddPipeBreakCollectionControl.FlexGridControl.DeleteSelectedItems();
    }

    private void quickAddPipeBreakCollectionControl_PositionChanged(object aobject, PositionEventArgs pea)
    {
      // A position of -1 disables all three buttons; any row index, such as 0, enables all three
      // together.
      toolStripButtonDelete.Enabled = pea.Position > -1;
      toolStripButtonZoomTo.Enabled = pea.Position > -1;
      toolStripButtonIsolatePipeBreak.Enabled = pea.Position > -1;
    }

    private void toolStripButtonZoomTo_Click(object sender, EventArgs e)
    {
      // The as cast hands ZoomToElement null if the table model is of another type.
      QuickAddPipeBreakFormModel.ZoomToElement((quickAddPipeBreakCollectionControl.CollectionTableModel) as CollectionElementTableEditorModelBase);
    }

    /// <summary>
    /// Wired in InitializeEvents to the row header double-click; it does the same zoom as the
    /// toolbar button.
    /// </summary>
    private void FlexGridControl_FlexGridRowHeaderDoubleClick(object sender, EventArgs e)
    {
      QuickAddPipeBreakFormModel.ZoomToElement((quickAddPipeBreakCollectionControl.CollectionTableModel) as CollectionElementTableEditorModelBase);
    }

    /// <summary>
    /// Runs the first extra edit command of the current break's closed elements (the isolation of
    /// the break), with this form as the parent of the window it shows.
    /// </summary>
    void toolStripButtonIsolatePipeBreak_Click(object sender, EventArgs e)
    {
      // HandleLeave makes the grid finish its pending edit before the command reads the row.
      this.quickAddPipeBreakCollectionControl.HandleLeave();
      // This is a direct cast, so a table model of another type throws InvalidCastException. The
      // ClosedElementsCollection field must offer at least one extra edit command, because index 0
      // is read without a check.
      IFieldDefinition fieldDefinition = ((CollectionElementTableEditorModelBase)this.quickAddPipeBreakCollectionControl.CollectionTableModel).FieldDefinitionNamed("ClosedElementsCollection");
      ICommandItem isolatePipeBreak = fieldDefinition.ExtraEditCommands[0];
      IShowFormCommandItem showFormCommand = isolatePipeBreak as IShowFormCommandItem;
      // ParentForm is set only for show-form commands; FindForm on a form returns the form itself,
      // so the window it opens is parented to this list.
      if (showFormCommand != null)
      {
        showFormCommand.ParentForm = this.FindForm();
      }
      isolatePipeBreak.Execute();
    }

    /// <summary>
    /// A removed or reset row redraws the pipe break markers from the rows left, and the fire
    /// demands with them.
    /// </summary>
    private void CollectionTableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Only removed and reset rows redraw here; added rows and other change types fall through.
      switch (e.ItemChangeType)
      {
        case ItemChangeType.ItemsRemoved:
        case ItemChangeType.ItemsReset:
          // The as cast is dereferenced at once, so the table model must be a
          // CollectionElementTableEditorModelBase. Pipe breaks are redrawn from its list manager,
          // then fire demands with no argument.
          ICollectionFieldListManager collectionFieldListManager =
            (quickAddPipeBreakCollectionControl.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
          QuickAddPipeBreakFormModel.RefreshPipeBreaksHightlight(collectionFieldListManager);

          QuickAddPipeBreakFormModel.RefreshFireDemandsHightlight();
          break;
      }
    }
    #endregion
  }
}
