/*
 * Redoes the last undone edit on the current project from the ribbon. Execute holds a monitor on
 * the command instance and pumps pending window messages. It then redoes only if the project's
 * undo manager reports a step to redo; otherwise it shows a warning box. Around the redo it
 * switches the layout to the "PaletteSelect" tool under a wait cursor, then clears the drawing
 * selection and restores the drawing control. CanExecute enables the command only when the lock
 * state allows "EditRedo", a project is open and a redo step exists.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Forms;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using System.Windows.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Edit
{
  public class EditRedoCommand : RibbonCommandBase
  {
    public EditRedoCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate) : base("EditRedo", parentFormUIModel)
    {
        DrawingControlDelegate = drawingControlDelegate;
    }

    public override void Execute(object parameter)
    {
      lock (this)
      {
        // Pending window messages are handled before CanRedo is read, so the check sees the undo
        // state those messages leave behind.
        System.Windows.Forms.Application.DoEvents();

        if (CurrentProject.UndoManager.CanRedo())
        {
          Cursor.Current = Cursors.WaitCursor;
          try
          {
              // The tool is switched before Redo runs, so the redo happens with the selection tool
              // active.
              LayoutController.DrawingToolManager.CurrentTool = LayoutController.DrawingToolManager.ToolNamed("PaletteSelect");
            CurrentProject.UndoManager.Redo();
          }
          finally
          {
            // Restoring the cursor in finally means a throwing tool switch or redo still resets
            // it, though the selection clearing below is then skipped.
            Cursor.Current = Cursors.Default;
          }

          // The delegate is invoked on each use, so it returns whatever drawing control is current
          // at that moment.
          DrawingControlDelegate().DrawingObjectSelection.ClearSelection(true);
          DrawingControlDelegate().Restore();

        // Feature tracking is marked only when a redo actually ran.
        DomainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditRedo);
      }
      else
          MessageBoxLibrary.ShowWarning(OwnerWindow, TextManager.Current["hdcf.warning.GraphicalParentFormMenuButtonItemEditUndoNothingToUndo"], DomainApplicationModel.Description.Label);
    }
    }

    public override bool CanExecute(object parameter)
    {
        // Short-circuiting means the project's undo manager is read only when the lock check
        // passes and a project is open.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && CurrentProject.UndoManager.CanRedo();

        return returnValue;
      }

    #region Properties

    private IProject CurrentProject
    {
        get { return DomainApplicationModel.ProjectManager.CurrentProject; }
    }

    private DrawingControlDelegate DrawingControlDelegate { get; set; }
    private IWin32Window OwnerWindow
    {
      get { return DomainApplicationModel.UserInterface.OwnerWindow as IWin32Window; }
    }

    private LayoutControllerBase LayoutController
    {
      // The cast throws InvalidCastException if the parent form UI model is not a
      // GraphicalParentFormUIModelBase.
      get { return ((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController; }
    }

    #endregion
  }
}
