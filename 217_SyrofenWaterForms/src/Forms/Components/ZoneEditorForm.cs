/*
 * Binds a zone list view and a notes editor to the zone model held in the form model, and writes
 * changes back to that model. Edits are committed in three places: after a toolbar click, from the
 * Close button, and while the form is closing. Moving to another row refreshes the notes editor
 * and clears the status label. Selecting elements writes the selected count into the status label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.Water.Forms.Forms.Components
{
  public partial class ZoneEditorForm : SyrofenForm
  {   
    #region Constructors
    /// <summary>
    /// ctor
    /// </summary>
    public ZoneEditorForm(SyrofenFormModel formModel)
        : base(formModel)
    {
      InitializeComponent();
    }

    //Display controls that notify other forms containing geographic data
    public ZoneEditorForm(SyrofenFormModel formModel, ISelectionInteraction selectionInteraction)
        : this(formModel)
    {
      supportElementListViewControlZones.EnableSelectionInteraction(selectionInteraction);
    }
    #endregion

    #region Control and Form Management

    protected override void InitializeBindings()
    {
      supportElementListViewControlZones.IncludeEditContextMenuItem = false;
      supportElementListViewControlZones.ListViewControl.IncludeEditContextMenuItem = false;

      // CanEdit returns true for every position, so every row is editable.
      supportElementListViewControlZones.CanEditDelegate = CanEdit;
      supportElementListViewControlZones.ListViewControl.CanEditDelegate = CanEdit;

      // The list must be loaded before the notes control asks the editor model for its "Notes"
      // field definition.
      supportElementListViewControlZones.LoadUserControl(ZoneEditorFormModel.ZoneListViewControlModel);
      this.notesFieldDefinitionControl.FieldDefinition = ZoneEditorFormModel.ZoneListViewControlModel.ZoneListViewEditorModel.BindingFieldDefinitionNamed("Notes");
      // The notes control is refreshed once here so it shows the current row's notes straight
      // after binding.
      RefreshBoundControls(this, EventArgs.Empty);
      InitializeHelpEx(buttonHelp, "5601");
    }

    bool CanEdit(int aintPosition)
    {
      return true;
    }

    protected override void InitializeVisually()
    {
      this.Icon = (Icon) Syrofen.Support.Support.GraphicResourceManager.Current["zones"];
    }
    protected override void InitializeText()
    {
      this.Text = Syrofen.Support.Support.TextManager.Current["ZoneEditorForm"];
      buttonClose.Text = Syrofen.Support.Support.TextManager.Current[buttonClose.Name];
      buttonHelp.Text = Syrofen.Support.Support.TextManager.Current[buttonHelp.Name];
    }

    protected override void InitializeEvents()
    {
      supportElementListViewControlZones.ToolbarClicked += supportElementListViewControlZones_ToolbarClicked;
    }

    protected override void DisposeEvents()
    {
      // Removes the same handler that InitializeEvents added, so the list view does not keep a
      // reference to a disposed form.
      supportElementListViewControlZones.ToolbarClicked -= supportElementListViewControlZones_ToolbarClicked;
    }

    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      notesFieldDefinitionControl.RefreshControls();
    }

    protected override void Dispose(bool disposing)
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

    #region Event Handlers
    // Event Handlers

    /// <summary>
    /// Close the form.
    /// </summary>
    private void buttonClose_Click(object sender, EventArgs e)
    {
      ZoneEditorFormModel.ZoneListViewControlModel.ZoneListViewEditorModel.Commit();
      Close();
    }

    private void supportElementListViewControlZones_ToolbarClicked(object sender, EventArgs e)
    {
      // Focus moves to the next control before the commit, so focus leaves the control that was
      // being edited.
      base.SelectNextControl(this, true, true, false, true);
      ZoneEditorFormModel.ZoneListViewControlModel.ZoneListViewEditorModel.Commit();
    }

    protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      base.SelectNextControl(this, true, true, false, true);
      ZoneEditorFormModel.ZoneListViewControlModel.ZoneListViewEditorModel.Commit();
      // The base closing logic runs only after the commit.
      base.SyrofenForm_Closing(sender, e);
    }    

    void supportElementListViewControlZones_SelectionEdited(object aobject, SelectionEditedEventArgs e)
    {
      // The finally block puts the default cursor back even if selecting in the drawing throws.
      this.Cursor = Cursors.WaitCursor;
      try
      {
        // SelectElementsInDrawing returns the count shown in the status label. A negative result
        // clears the label.
        UpdateStatusBar(supportElementListViewControlZones.SelectElementsInDrawing());
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }
    }

    void supportElementListViewControlZones_PositionChanged(object aobject, PositionEventArgs apea)
    {
      RefreshBoundControls(this, EventArgs.Empty);
      // Passing -1 clears the label, because a count from the earlier selection no longer applies
      // after a position change.
      UpdateStatusBar(-1);
    }

    void supportElementListViewControlZones_ElementsSelected(int count)
    {
      UpdateStatusBar(count);
    }

    void UpdateStatusBar(int count)
    {
      // Any negative count clears the label. Zero or more is formatted instead, so a count of 3
      // gives the "ElementsSelectedStatus" text with "3" as its argument.
      if (count < 0)
      {
        toolStripStatusLabelZones.Text = string.Empty;
        return;
      }
      toolStripStatusLabelZones.Text = Syrofen.Support.Support.TextManager.Current["ElementsSelectedStatus", count.ToString()];
    }
    #endregion  

    //Properties
    ZoneEditorFormModel ZoneEditorFormModel
    {
      // The cast throws InvalidCastException if the form was built with a model that is not a
      // ZoneEditorFormModel.
      get { return (ZoneEditorFormModel)FormModel; }
    }
  }
}
