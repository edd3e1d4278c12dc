/*
 * Zooms the drawing around a centre point. It records feature usage, then calls ZoomCenter on the
 * drawing control, passing a new ZoomCenterFormModel built from the application model. Enablement
 * requires lock state, an open project and a non-null control.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class ZoomCenterCommand : RibbonCommandBase
  {
    #region Constructors

    public ZoomCenterCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
      : base("ViewZoomCenter", parentFormUIModel)
    {
      // The delegate is evaluated on each use, so the command always targets the current drawing
      // control.
      DrawingControlDelegate = drawingControlDelegate;
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      // A fresh form model is created per run. The cast on the next line throws
      // InvalidCastException if the control is not a GLDrawingControl.
      ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomCenter);
      ((GLDrawingControl)DrawingControlDelegate()).ZoomCenter(new ZoomCenterFormModel(ParentFormUIModel.ApplicationModel));
    }

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && DrawingControlDelegate() != null;
    }

    private DrawingControlDelegate DrawingControlDelegate { get; set; }

    #endregion
  }
}
