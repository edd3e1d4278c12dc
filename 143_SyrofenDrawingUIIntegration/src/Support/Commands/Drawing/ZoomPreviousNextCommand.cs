/*
 * One class serves both Zoom Previous and Zoom Next; the constructor flag chooses the direction.
 * Enablement and execution both follow the control's CanZoomPrevious or CanZoomNext. The command
 * subscribes to project opening and closing. On open it attaches to the control's
 * CanZoomPreviousChanged and CanZoomNextChanged events; on closing it detaches. Those handlers
 * only raise CanExecuteChanged, so the button refreshes whenever the zoom history changes.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class ZoomPreviousNextCommand : RibbonCommandBase
  {
    #region Constructors

    public ZoomPreviousNextCommand(string name, SyrofenParentFormUIModelBase parentFormUIModel, bool isZoomPrevious, DrawingControlDelegate drawingControlDelegate)
      : base(name, parentFormUIModel)
    {
      // Fixed for the object's life. A Zoom Previous and a Zoom Next button are therefore two
      // separate instances.
      IsZoomPrevious = isZoomPrevious;
      DrawingControlDelegate = drawingControlDelegate;

      ((IDomainApplicationModel)parentFormUIModel.ApplicationModel).ProjectManager.ProjectOpened += ProjectManager_ProjectOpened; //Called so that the ZoomPrevious or ZoomNext events are hooked up when the project is opened.
      ((IDomainApplicationModel)parentFormUIModel.ApplicationModel).ProjectManager.ProjectClosing += ProjectManager_ProjectClosing;
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      // The history is checked again at run time. For example, with IsZoomPrevious true and
      // CanZoomPrevious false, nothing runs and nothing is tracked. The else-if does not fall
      // through to zoom next, because it requires IsZoomPrevious to be false.
      if (IsZoomPrevious && DrawingControlDelegate().CanZoomPrevious)
      {
        // Only an actual zoom is tracked, under the GUID for its direction.
        ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomPrevious);
        DrawingControlDelegate().ZoomPrevious();
      }
      else if (!IsZoomPrevious && DrawingControlDelegate().CanZoomNext)
      {
        // Mirror of the previous branch for the next direction.
        ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewZoomNext);
        DrawingControlDelegate().ZoomNext();
      }
    }

    public override bool CanExecute(object parameter)
    {
      // Checks run cheapest first: project, control, then lock state, and only then the zoom
      // history.
      if (!IsCurrentProjectOpen) return false;
      // Without a control there is no history to query, and the calls below would fail.
      if (DrawingControlDelegate() == null) return false;

      // Lock state must allow the command before the direction decides the result.
      if (CanExecuteForLockState(CommandName))
      {
        if (IsZoomPrevious)
        {
          return DrawingControlDelegate().CanZoomPrevious;
        }
        else
        {
          return DrawingControlDelegate().CanZoomNext;
        }
      }

      // Reached only when lock state forbids the command.
      return false;
    }

    private bool IsZoomPrevious { get; set; }

    private DrawingControlDelegate DrawingControlDelegate { get; set; }

    #endregion

    #region Event handling and methods

    /// <summary>
    /// Turns a history change in the control into a ribbon enablement refresh.
    /// </summary>
    private void ZoomPreviousNextCommand_CanZoomPreviousChanged(object sender, CanZoomChangedEventArgs e)
    {
      OnCanExecuteChanged();
    }

    /// <summary>
    /// Same as above, for the next direction.
    /// </summary>
    private void ZoomPreviousNextCommand_CanZoomNextChanged(object sender, CanZoomChangedEventArgs e)
    {
      OnCanExecuteChanged();
    }

    /// <summary>
    /// Both CanZoom events are attached together, and only if the opened project reports IsOpen and
    /// a control exists at that moment. If the control is null then, this project gets no handlers.
    /// </summary>
    protected override void ProjectManager_ProjectOpened(object aobject, ProjectEventArgs apea)
    {
      if (apea.Project != null && apea.Project.IsOpen && DrawingControlDelegate() != null)
      {
        DrawingControlDelegate().CanZoomPreviousChanged += ZoomPreviousNextCommand_CanZoomPreviousChanged;
        DrawingControlDelegate().CanZoomNextChanged += ZoomPreviousNextCommand_CanZoomNextChanged;
      }

      // The base handling runs after the zoom events are attached.
      base.ProjectManager_ProjectOpened(aobject, apea);
    }

    /// <summary>
    /// Uses the same conditions as the open handler. During ProjectClosing the project can still
    /// report IsOpen, so the handlers attached at open are removed here.
    /// </summary>
    protected override void ProjectManager_ProjectClosing(object aobject, ProjectEventArgs apea)
    {
      if (apea.Project != null && apea.Project.IsOpen && DrawingControlDelegate() != null)
      {
        DrawingControlDelegate().CanZoomPreviousChanged -= ZoomPreviousNextCommand_CanZoomPreviousChanged;
        DrawingControlDelegate().CanZoomNextChanged -= ZoomPreviousNextCommand_CanZoomNextChanged;
      }

      // The base handling runs after detaching, matching the order used on open.
      base.ProjectManager_ProjectClosing(aobject, apea);
    }

    #endregion
  }
}
