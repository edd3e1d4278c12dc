/*
 * Opens select-by-attribute for one fixed element type. The type is handed to the parent form
 * model as an integer command argument. Afterwards the base class may focus the drawing control.
 */
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.UI.Integration;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class SelectByAttributeCommand : DrawingControlCommandBase
  {
    #region Constructors

    public SelectByAttributeCommand(SyrofenParentFormUIModelBase parentFormUIModel, DrawingControlDelegate drawingControlDelegate, DomainElementType elementType)
      : base("EditSelectByAttribute", parentFormUIModel, drawingControlDelegate)
    {
      // The element type is fixed per instance, so each element type needs its own command object.
      DomainElementType = elementType;
    }

    #endregion

    #region Inherited methods and properties

    public override bool CanExecute(object parameter)
    {
      // No drawing-control requirement is imposed, unlike the other selection commands, because
      // execution goes through the parent form model.
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen; 
    }

    protected override void ExecuteDrawingControlCommand()
    {
      // The enum is cast to its integer value, which is the form the command argument takes.
      ParentFormUIModel.ExecuteCommand(CommandType.SelectByAttribute, (int)DomainElementType);
    }

    private DomainElementType DomainElementType { get; set; }

    #endregion
  }
}
