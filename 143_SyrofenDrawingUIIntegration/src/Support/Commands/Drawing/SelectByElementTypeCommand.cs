/*
 * Selects all elements of one domain element type in the drawing control. It first runs the
 * supplied palette-select ribbon command to return to the select tool. It then records the
 * caller-supplied tracking GUID and asks the control to select that type. The wait cursor covers
 * the whole sequence, and the base class refocuses the control afterwards.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using System;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class SelectByElementTypeCommand : DrawingControlCommandBase
  {
    #region Constructors

    public SelectByElementTypeCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate, IRibbonUICommand paletteSelectCommand, DomainElementType domainElementType, Guid featureTrackingGUID)
      : base("EditSelectByElement", parentFormUIModel, drawingControlDelegate)
    {
      DrawingControlDelegate = drawingControlDelegate;
      // Element type and tracking GUID come from the caller, so each instance targets and reports
      // a single type.
      DomainElementType = domainElementType;
      FeatureTrackingGUID = featureTrackingGUID;
      // This is a ribbon UI command rather than a tool reference. Executing it switches tools the
      // same way the palette button does.
      PaletteSelectCommand = paletteSelectCommand;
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
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        //First set the tool back to Select:
        PaletteSelectCommand.Execute(null);

        // Tracking uses the per-instance GUID instead of a fixed one, so each element-type variant
        // reports separately.
        DomainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUID);
        // The control takes the element type as an int.
        DrawingControlDelegate().SelectElementType((int)DomainElementType);
      }
      finally
      {
        // Restored in finally, so a failure in either step still resets the cursor.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    private DomainElementType DomainElementType { get; set; }

    private Guid FeatureTrackingGUID { get; set; }

    private IRibbonUICommand PaletteSelectCommand { get; set; }

    #endregion
  }
}
