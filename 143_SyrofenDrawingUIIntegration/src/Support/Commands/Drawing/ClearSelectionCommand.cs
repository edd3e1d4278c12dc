/*
 * Clears the current selection in the drawing control. The control is obtained through a delegate
 * on each call rather than held directly. CanExecute combines lock state, an open project and a
 * non-null control. Execute records feature usage before clearing.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class ClearSelectionCommand : RibbonCommandBase
  {
    #region Constructors

    public ClearSelectionCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
      : base("EditClearSelection", parentFormUIModel)
    {
      // Only the delegate is stored, not its result, so each call sees whichever drawing control
      // is current at that moment.
      DrawingControlDelegate = drawingControlDelegate;
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditClearSelection);
      DrawingControlDelegate().ClearSelection();
    }

    public override bool CanExecute(object parameter)
    {
      // A null drawing control disables the command, because Execute invokes the delegate result
      // directly.
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && DrawingControlDelegate() != null;

    }

    private DrawingControlDelegate DrawingControlDelegate { get; set; }

    #endregion
  }
}
