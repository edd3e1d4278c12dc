/*
 * Zooms the drawing control to the current selection. Unlike the other zoom commands, it records
 * no feature usage and shows no wait cursor.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class ZoomToSelectionCommand : RibbonCommandBase
  {
    #region Constructors

    public ZoomToSelectionCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
      : base("ViewZoomSelection", parentFormUIModel)
    {
      DrawingControlDelegate = drawingControlDelegate;
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      // This relies on CanExecute having rejected a null control. Execute itself makes no check.
      DrawingControlDelegate().ZoomToSelection();
    }

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && DrawingControlDelegate() != null; 
    }

    private DrawingControlDelegate DrawingControlDelegate { get; set; }

    #endregion
  }
}
