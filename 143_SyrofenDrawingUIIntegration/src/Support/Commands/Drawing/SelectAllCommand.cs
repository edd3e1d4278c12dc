/*
 * Selects every element in the drawing control. It first switches the current tool to the one
 * named PaletteSelect and records feature usage. The wait cursor shows throughout. Because
 * ShouldFocus stays true, the base class then focuses the control if it is a GLDrawingControl.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class SelectAllCommand : DrawingControlCommandBase
  {
    #region Constructors

    public SelectAllCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
      : base("EditSelectAll", parentFormUIModel, drawingControlDelegate)
    {

    }

    #endregion

    #region Inherited methods and properties

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && DrawingControlDelegate() != null;
    }

    protected override void ExecuteDrawingControlCommand()
    {
      try
      {
        // Set before the tool switch, so the cursor covers both the switch and the selection.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        //First set the tool back to Select:

        ((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager.CurrentTool = ((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager.ToolNamed("PaletteSelect");
        // Tracking happens after the tool switch and before the selection itself.
        ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAll);

        // Uses the delegate again rather than a cached control. CanExecute has already required a
        // non-null result.
        DrawingControlDelegate().SelectAll();
      }
      finally
      {
        // In finally, so the default cursor returns even when selecting throws.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    #endregion
  }
}
