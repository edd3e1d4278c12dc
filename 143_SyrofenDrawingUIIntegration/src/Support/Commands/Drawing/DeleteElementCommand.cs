/*
 * Deletes elements by replaying a Delete key press to the current drawing tool, so the active tool
 * decides what is removed. Execute returns silently without a drawing control or open project. It
 * shows a wait cursor while working and always signals that enablement may have changed
 * afterwards.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using System.Windows.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class DeleteElementCommand : RibbonCommandBase
  {
    #region Constructors

    public DeleteElementCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
      : base("EditDelete", parentFormUIModel)
    {
      DrawingControlDelegate = drawingControlDelegate;
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      // These early returns repeat the CanExecute conditions, except lock state, so a direct call
      // with no control or project does nothing.
      if (DrawingControlDelegate() == null)
      {
        return;
      }

      if (!IsCurrentProjectOpen)
      {
        return;
      }

      try
      {
        // The key-press route assumes the parent form model is a GraphicalParentFormUIModelBase;
        // any other type makes the cast throw.
        Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        ((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager.CurrentTool.HandleKeyDown(DrawingControlDelegate(), new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Delete));
      }
      finally
      {
        // Runs in finally, so the cursor is restored even if the tool throws.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

        // Also in finally. Listeners re-query CanExecute after every attempt, including a failed
        // one.
        OnCanExecuteChanged();
      }
    }

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && DrawingControlDelegate() != null;
    }

    private DrawingControlDelegate DrawingControlDelegate { get; set; }

    #endregion
  }
}
