/*
 * Zooms the drawing control to show its full extents. A wait cursor is shown while the zoom runs
 * and is restored in a finally block. Feature usage is recorded just before the zoom call.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class ZoomExtentsCommand : RibbonCommandBase
  {
    #region Constructors

    public ZoomExtentsCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
      : base("ViewZoomExtents", parentFormUIModel)
    {
      DrawingControlDelegate = drawingControlDelegate;
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      try
      {
        // Set first, so the cursor covers both the tracking call and the zoom.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        // Usage is recorded before zooming, so it is counted even if the zoom throws.
        ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomExtents);    
        // CanExecute's null check is what keeps this call from receiving a null control.
        DrawingControlDelegate().ZoomExtents();
      }
      finally
      {
        // Runs on success and failure alike, so the wait cursor is never left showing.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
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
