using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using System;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  /// <summary>
  /// Switches the current drawing tool to the tool whose name is also this command's name.
  /// </summary>
  public class DrawingToolCommand : DrawingControlCommandBase
  {
    #region Constructors

    public DrawingToolCommand(SyrofenParentFormUIModelBase parentFormUIModel, string toolName, Guid featureTrackingGuid, DrawingControlDelegate drawingControlDelegate)
      : base(toolName, parentFormUIModel, drawingControlDelegate)
    {
      ToolName = toolName;
      FeatureTrackingGuid = featureTrackingGuid;
      DrawingControlDelegate = drawingControlDelegate;
    }

    #endregion

    #region Inherited methods and properties

    public override bool CanExecute(object parameter)
    {
      return !string.IsNullOrEmpty(ToolName) && CanExecuteForLockState(CommandName) && IsCurrentProjectOpen && DrawingControlDelegate() != null; 
    }

    protected override void ExecuteDrawingControlCommand()
    {
      // Focus stays off unless the tool really changes below.
      ShouldFocus = false;

      if (!string.IsNullOrEmpty(ToolName))
      {
        var drawingTool = LayoutController.DrawingToolManager.ToolNamed(ToolName);

        // When the tool is already current, as when this command runs in response to the tool
        // changing, nothing more is done, which avoids setting the tool a second time.
        IsHandled = LayoutController.DrawingToolManager.CurrentTool == drawingTool;

        if (!IsHandled)
        {
          if (drawingTool is LayoutTool) //This supports proper launching of the linked elements tools (such as from Gravity Main to Inlet in hdprxgbd_UC)
          {
            ((LayoutTool)drawingTool).ActivateLinkTool(ToolName);
          }

          // The tool is set after the link tool is activated, so the layout tool starts in the
          // right linked mode.
          LayoutController.DrawingToolManager.CurrentTool = drawingTool;
          ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGuid);

          DrawingControlDelegate().ResetToAppropriateCursor();

          ShouldFocus = true; //This should occur only after a tool change actually occurs.
        }

        // Reset so the next call makes its own comparison.
        IsHandled = false;
      }
    }

    private LayoutControllerBase LayoutController
    {
      get
      {
        return ((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController;
      }
    }

    private string ToolName { get; set; }

    private Guid FeatureTrackingGuid { get; set; }

    /// Whenever a drawing tool command executes due to a change in DrawingToolManager.CurrentTool (let's call that x), DrawingToolManager.CurrentTool will be set to x.
    /// When ExecuteDrawingControlCommand is called, it will check to see if drawingToolManager.CurrentTool is already x.  For all cases except calc points, it will be x
    /// and nothing will happen.  For calc points when the tool changes, drawingToolManager.CurrentTool will already have been set to x before DrawingToolManager_ToolChanged
    /// is hit.  In this case, additional behavior is needed.
    private bool IsHandled { get; set; }

    #endregion
  }
}
