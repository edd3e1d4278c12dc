/*
 * Runs the disassociate-project action from the action factory. The command is enabled only while
 * a project is open, cloud services are available and the project already has a CONNECT
 * association.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
  public class CONNECTDisassociateProjectCommand : CONNECTCommandBase
  {
    #region Constructors

    public CONNECTDisassociateProjectCommand(SyrofenParentFormUIModelBase parentFormUIModel)
      : base("CONNECTDisassociateProjectMenu", parentFormUIModel)
    {
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      DomainApplicationModel.GetActionFactory<ActionFactory>().GetDisassociateProjectAction().Execute();
    }

    protected override bool GetCanExecute()
    {
      // The && operators short-circuit. The cloud and association checks are only evaluated once a
      // project is open, so a closed project disables the command without querying either.
      return IsCurrentProjectOpen && GetIsBentleyCloudServicesAvailable() && GetHasCONNECTEDProject();
    }

    #endregion
  }
}
