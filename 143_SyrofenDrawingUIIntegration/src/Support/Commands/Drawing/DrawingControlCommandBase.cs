/*
 * Base for commands that act on the drawing control and then return keyboard focus to it. Execute
 * calls the subclass's ExecuteDrawingControlCommand first. Afterwards, if ShouldFocus is still
 * true, it focuses the control when that control is a GLDrawingControl. A subclass can clear
 * ShouldFocus inside its command to skip the focus step.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public abstract class DrawingControlCommandBase : RibbonCommandBase
  {
    #region Constructors

    public DrawingControlCommandBase(string commandName, SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate)
      : base(commandName, parentFormUIModel)
    {
      DrawingControlDelegate = drawingControlDelegate;
      // Focusing is the default. This base never resets the flag, so a subclass that clears it
      // must set it again itself.
      ShouldFocus = true;
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      ExecuteDrawingControlCommand();

      if (ShouldFocus)
      {
        // Read after the command has run, so focus goes to the control current at that point. A
        // null result fails the type check below and is skipped.
        var drawingControl = DrawingControlDelegate();

        //The control won't get focus if the tool changes - especially if a dialog opens as a result of the tool change.
        if (drawingControl is GLDrawingControl)
        {
          ((GLDrawingControl)drawingControl).Focus();
        }
      }
    }

    protected abstract void ExecuteDrawingControlCommand();

    protected DrawingControlDelegate DrawingControlDelegate { get; set; }

    protected bool ShouldFocus { get; set; }

    #endregion
  }
}
