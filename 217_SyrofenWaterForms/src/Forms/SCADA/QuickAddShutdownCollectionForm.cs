/*
 * Hosts a modeless editor for a collection of shutdown elements, shown in a grid control bound to
 * the form model's collection field definition. Toolbar buttons add a row and hand element picking
 * to the model, delete rows, zoom to the current element or run the collection field's isolate
 * command. OK commits the model's element editor, while Cancel rolls back both the table and
 * element editors and sets a flag that the closing handler reads to refresh the SCADA highlight.
 * Removing or resetting grid items refreshes the shutdown and fire demand highlights.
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
  public partial class QuickAddShutdownCollectionForm : SyrofenModelessForm
  {
    #region Constructors

    public QuickAddShutdownCollectionForm(SyrofenFormModel formModel)
      : base(formModel)
    {
      InitializeComponent();
    }

    #endregion

    #region Public and Framework Methods

    /// <summary>
    /// Showing the form brings it to the front, and hiding it hands focus back to the owner window.
    /// Focus moves in either case only when the model's OwnerWindow equals this form's Owner.
    /// </summary>
    protected override void LockDownForm(bool aenable)
    {
      if (aenable)
      {
        Show();
        if (QuickAddShutdownFormModel.OwnerWindow.Equals(Owner))
        {
          FormLibrary.BringToFrontAndFocus(this);
        }
      }
      else
      {
        Hide();
        if (QuickAddShutdownFormModel.OwnerWindow.Equals(Owner))
        {
          FormLibrary.BringToFrontAndFocus(QuickAddShutdownFormModel.OwnerWindow);
        }
      }
    }

    /// <summary>
    /// The grid is bound to the model's collection field definition first. The three row-dependent
    /// buttons then start enabled only when the table already has rows. With zero rows, Delete,
    /// Zoom To and Isolate start disabled until PositionChanged reports a current row.
    /// </summary>
    protected override void InitializeBindings()
    {
      quickAddShutdownCollectionControl.CollectionDomainFieldDefinition =
        QuickAddShutdownFormModel.CollectionFieldDefinition;

      toolStripButtonDelete.Enabled =
        quickAddShutdownCollectionControl.CollectionTableModel.Count > 0;
      toolStripButtonZoomTo.Enabled =
        quickAddShutdownCollectionControl.CollectionTableModel.Count > 0;
      toolStripButtonIsolateShutdown.Enabled =
        quickAddShutdownCollectionControl.CollectionTableModel.Count > 0;

      InitializeHelpEx(buttonHelp, FormModel.HelpId);
      InitializeHelpEx(this, FormModel.HelpId);
    }

    /// <summary>
    /// A double-click on a row header zooms just like the Zoom To button. Item changes drive the
    /// highlight refresh; DisposeEvents removes that subscription.
    /// </summary>
    protected override void InitializeEvents()
    {
      quickAddShutdownCollectionControl.FlexGridControl.FlexGridRowHeaderDoubleClick +=
        new FlexGridRowHeaderActionHandler(FlexGridControl_FlexGridRowHeaderDoubleClick);

      quickAddShutdownCollectionControl.CollectionTableModel.ItemsChanged +=
        new ItemsChangedEventHandler(CollectionTableModel_ItemsChanged);
    }

    protected override void DisposeEvents()
    {
      quickAddShutdownCollectionControl.CollectionTableModel.ItemsChanged -=
        new ItemsChangedEventHandler(CollectionTableModel_ItemsChanged);
    }

    /// <summary>
    /// The order of the images in the list must match the ImageIndex values set below: 0 new, 1
    /// delete, 2 zoomin, 3 isolate. Inserting an image earlier in the list shifts every later
    /// button's icon.
    /// </summary>
    protected override void InitializeVisually()
    {
      ImageList imageList = new ImageList();
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomin"]);
      imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["isolate"]);
      toolStripQuickAddPipeBreak.ImageList = imageList;

      toolStripButtonNew.ImageIndex = 0;
      toolStripButtonDelete.ImageIndex = 1;
      toolStripButtonZoomTo.ImageIndex = 2;
      toolStripButtonIsolateShutdown.ImageIndex = 3;

      Icon = (Icon)GraphicResourceManager.Current["logicalcontrolaction"];
    }

    /// <summary>
    /// Button captions are looked up by control name, and tooltips by fixed keys. The window title
    /// is the collection field's label, and the Isolate tooltip repeats that button's own caption.
    /// </summary>
    protected override void InitializeText()
    {
      toolStripButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
      toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
      toolStripButtonZoomTo.ToolTipText = TextManager.Current["tooltipZoomCenter"];

      buttonOK.Text = TextManager.Current[buttonOK.Name];
      buttonCancel.Text = TextManager.Current[buttonCancel.Name];
      buttonHelp.Text = TextManager.Current[buttonHelp.Name];

      Text = QuickAddShutdownFormModel.CollectionFieldDefinition.Label;
      toolStripButtonIsolateShutdown.Text = TextManager.Current[toolStripButtonIsolateShutdown.Name];
      toolStripButtonIsolateShutdown.ToolTipText = toolStripButtonIsolateShutdown.Text;
    }
    #endregion

    #region Utilities

    /// <summary>
    /// AddNew creates the empty row before the cast check, so the row exists even if the exception
    /// is thrown. Otherwise the model's DoSinglePick lets the user choose the element for that row,
    /// with a fresh helper for each pick.
    /// </summary>
    private void AddRowAndSelectElement()
    {
      ITableEditorModel collectionTableModel =
        quickAddShutdownCollectionControl.CollectionTableModel;
      collectionTableModel.AddNew();

      IDomainElementEditorModel deem = collectionTableModel as IDomainElementEditorModel;
      if (deem == null)
      {
        throw new Exception("Something fubar in AddRowAndSelectElement.");
      }

      SelectFromDrawingAssistanceFormHelper helper = new SelectFromDrawingAssistanceFormHelper();
      QuickAddShutdownFormModel.DoSinglePick(deem, helper);
    }
    #endregion

    #region Properties

    /// <summary>
    /// This is null whenever FormModel is not a QuickAddShutdownCollectionFormModel.
    /// </summary>
    private QuickAddShutdownCollectionFormModel QuickAddShutdownFormModel
    {
      get { return FormModel as QuickAddShutdownCollectionFormModel; }
    }

    /// <summary>
    /// Only the Cancel button sets this flag, and only SyrofenForm_Closing reads it.
    /// </summary>
    private bool IsCancelled { get; set; }

    #endregion

    #region Event Handlers

    protected override void SyrofenForm_Load(object sender, EventArgs e)
    {
      // Saved settings are restored before the base load runs.
      LoadFormSettings();
      base.SyrofenForm_Load(sender, e);
    }

    protected override void SyrofenForm_Closed(object sender, EventArgs e)
    {
      SaveFormSettings();
      base.SyrofenForm_Closed(sender, e);
    }

    /// <summary>
    /// The SCADA highlight is refreshed only on a close started by Cancel. Closing through OK or
    /// the window's close box skips it.
    /// </summary>
    protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
    {
      if (IsCancelled)
      {
        QuickAddShutdownFormModel.RefreshSCADAHighlightOnFormClosing();
      }

      base.SyrofenForm_Closing(sender, e);
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // The control's HandleLeave runs before Commit, so the commit follows whatever the control
      // does when it is left.
      quickAddShutdownCollectionControl.HandleLeave();
      QuickAddShutdownFormModel.ElementEditorModel.Commit();
      Close();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // The flag is set before Close so that SyrofenForm_Closing can see it.
      IsCancelled = true;
      quickAddShutdownCollectionControl.CollectionTableModel.CancelEdit();
      // Each editor is rolled back with CancelEdit and then put back into edit mode with
      // BeginEdit. Both editors therefore remain in an edit session after the rollback.
      quickAddShutdownCollectionControl.CollectionTableModel.BeginEdit();

      QuickAddShutdownFormModel.ElementEditorModel.CancelEdit();
      QuickAddShutdownFormModel.ElementEditorModel.BeginEdit();

      Close();
    }

    private void toolStripButtonNew_Click(object sender, EventArgs e)
    {
      // An open cell edit is ended before AddNew, so the new row is not added while another cell
      // is still being edited.
      if (quickAddShutdownCollectionControl.FlexGridControl.Grid.IsCurrentCellInEditMode)
      {
        quickAddShutdownCollectionControl.FlexGridControl.Grid.EndEdit();
      }
      AddRowAndSelectElement();
    }

    private void toolStripButtonDelete_Click(object sender, EventArgs e)
    {
      quickAddShutdownCollectionControl.FlexGridControl.DeleteSelectedItems();
    }

    private void QuickAddPipeBreakFormModel_SelectionEnded(object sender, SelectionEndedEventArgs e)
    {
      FormLibrary.DisableOwnerWindow(QuickAddShutdownFormModel.OwnerWindow);
      FormLibrary.BringToFrontAndFocus(this);
    }

    private void overrideControlsCollectionControl_PositionChanged(object aobject, PositionEventArgs pea)
    {
      // A position of -1 means there is no current row and disables the three row buttons. Any
      // position of 0 or higher enables them.
      toolStripButtonDelete.Enabled = pea.Position > -1;
      toolStripButtonZoomTo.Enabled = pea.Position > -1;
      toolStripButtonIsolateShutdown.Enabled = pea.Position > -1;
    }

    private void toolStripButtonZoomTo_Click(object sender, EventArgs e)
    {
      QuickAddShutdownFormModel.ZoomToElement((quickAddShutdownCollectionControl.CollectionTableModel) as CollectionElementTableEditorModelBase);
    }

    private void FlexGridControl_FlexGridRowHeaderDoubleClick(object sender, EventArgs e)
    {
      QuickAddShutdownFormModel.ZoomToElement((quickAddShutdownCollectionControl.CollectionTableModel) as CollectionElementTableEditorModelBase);
    }

    void toolStripButtonIsolateShutdown_Click(object sender, EventArgs e)
    {
      this.quickAddShutdownCollectionControl.HandleLeave();
      // The isolate command is the first extra edit command of the ShutdownElementsCollection
      // field. If that command opens a form, it is parented to this form before it runs.
      IFieldDefinition fieldDefinition = ((CollectionElementTableEditorModelBase)this.quickAddShutdownCollectionControl.CollectionTableModel).FieldDefinitionNamed("ShutdownElementsCollection");
      ICommandItem isolateShutdown = fieldDefinition.ExtraEditCommands[0];
      IShowFormCommandItem showFormCommand = isolateShutdown as IShowFormCommandItem;
      if (showFormCommand != null)
      {
        showFormCommand.ParentForm = this.FindForm();
      }
      isolateShutdown.Execute();
    }

    private void CollectionTableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Only removals and resets refresh the highlights. Additions and any other change types fall
      // through the switch with no action.
      switch (e.ItemChangeType)
      {
        case ItemChangeType.ItemsRemoved:
        case ItemChangeType.ItemsReset:
          ICollectionFieldListManager collectionFieldListManager =
            (quickAddShutdownCollectionControl.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
          QuickAddShutdownFormModel.RefreshShutdownsHightlight(collectionFieldListManager);

          QuickAddShutdownFormModel.RefreshFireDemandsHightlight();
          break;
      }
    }
    #endregion
  }
}
