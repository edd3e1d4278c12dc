/*
 * Undoes the last edit on the current project from the ribbon. Execute holds a monitor on the
 * command instance and pumps pending window messages. It then undoes only if the undo manager has
 * a step; otherwise it shows a "nothing to undo" warning. The undo runs after switching the layout
 * to the "PaletteSelect" tool under a wait cursor. Afterward the drawing selection is cleared and
 * the drawing control restored before feature tracking is marked. CanExecute enables the command
 * only when the lock state allows "EditUndo", a project is open and an undo step exists.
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
  public class EditUndoCommand : RibbonCommandBase
  {
    public EditUndoCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
        : base("EditUndo", parentFormUIModel)
    {
        DrawingControlDelegate = drawingControlDelegate;
    }

    public override void Execute(object parameter)
    {
      lock (this)
      {
        // Pending messages are processed before CanUndo is checked, so the check reflects their
        // effects.
        System.Windows.Forms.Application.DoEvents();

        if (CurrentProject.UndoManager.CanUndo())
        {
          Cursor.Current = Cursors.WaitCursor;
          try
          {
              // The selection tool becomes current before the undo, so no other drawing tool is
              // active while the model changes.
              LayoutController.DrawingToolManager.CurrentTool = LayoutController.DrawingToolManager.ToolNamed("PaletteSelect");
              CurrentProject.UndoManager.Undo();
          }
          finally
          {
            // The finally block resets the cursor even if the tool switch or Undo throws.
            Cursor.Current = Cursors.Default;
          }

          // Each delegate call fetches the current drawing control. Its selection is cleared with
          // true before Restore runs.
          DrawingControlDelegate().DrawingObjectSelection.ClearSelection(true);
          DrawingControlDelegate().Restore();

              DomainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditUndo);
      }
      else
              MessageBoxLibrary.ShowWarning(OwnerWindow, TextManager.Current["hdcf.warning.GraphicalParentFormMenuButtonItemEditUndoNothingToUndo"], DomainApplicationModel.Description.Label);
      }
    }

    public override bool CanExecute(object parameter)
    {
        // The && chain stops early, so UndoManager is touched only when a project is open.
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && CurrentProject.UndoManager.CanUndo();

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
        // Throws InvalidCastException when the parent form UI model is not a
        // GraphicalParentFormUIModelBase.
        get { return ((GraphicalParentFormUIModelBase) ParentFormUIModel).LayoutController; }
    }

    #endregion
  }
}
