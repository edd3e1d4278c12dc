/*
 * Opens the project portal for the current project. It is enabled only when a project is open,
 * cloud services are available and the project has a CONNECT association.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
  public class CONNECTProjectPortalCommand : CONNECTCommandBase
  {
    #region Constructors

    public CONNECTProjectPortalCommand(SyrofenParentFormUIModelBase parentFormUIModel)
      : base("CONNECTProjectPortalMenu", parentFormUIModel)
    {
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      DomainApplicationModel.GetActionFactory<ActionFactory>().GetOpenProjectPortalAction(MessageHandler).Execute();
    }

    protected override bool GetCanExecute()
    {
      // Short-circuit order: with no open project, neither the cloud check nor the association
      // check runs.
      return IsCurrentProjectOpen && GetIsBentleyCloudServicesAvailable() && GetHasCONNECTEDProject();
    }

    #endregion
  }
}
