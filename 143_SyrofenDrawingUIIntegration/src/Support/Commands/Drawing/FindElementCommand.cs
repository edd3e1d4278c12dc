/*
 * Jumps to the find box. It shows the Properties docking pane through the action factory, which
 * also records the find-element feature usage. It then selects the find combo box of the property
 * grid so the user can type immediately.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Forms.Components;
using System.Linq;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Drawing
{
  public class FindElementCommand : RibbonCommandBase
  {
    #region Constructors

    public FindElementCommand(SyrofenParentFormUIModelBase parentFormUIModel)
      : base("EditFindElement", parentFormUIModel)
    {

    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      // The pane is shown before the combo box is selected. The following cast expects the first
      // control in PropertyGridProxy to be a PropertyGridUserControl and throws otherwise.
      ParentFormUIModel.ApplicationModel.GetActionFactory<ActionFactory>().GetShowDockingManagerAction(FeatureTrackingGUIDs.EditFindElement, DockingManagerType.Properties).Execute();

      ((PropertyGridUserControl)((GraphicalParentFormUIModelBase)ParentFormUIModel).PropertyGridProxy.Controls[0]).ComboBoxFind.Select();
    }

    public override bool CanExecute(object parameter)
    {
      // No drawing-control check is made here, because this command never uses the drawing
      // control.
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
    }

    #endregion
  }
}
