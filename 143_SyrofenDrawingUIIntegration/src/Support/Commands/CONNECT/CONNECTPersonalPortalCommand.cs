/*
 * Opens the personal portal through an action that reports problems via the shared MessageHandler.
 * Enablement depends only on cloud-service availability.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
  public class CONNECTPersonalPortalCommand : CONNECTCommandBase
  {
    #region Constructors

    public CONNECTPersonalPortalCommand(SyrofenParentFormUIModelBase parentFormUIModel)
      : base("CONNECTPersonalPortalMenu", parentFormUIModel)
    {
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      DomainApplicationModel.GetActionFactory<ActionFactory>().GetOpenPersonalPortalAction(MessageHandler).Execute();
    }

    /// <summary>
    /// Unlike the project portal and disassociate commands, this does not require an open project.
    /// Only cloud-service availability is checked.
    /// </summary>
    protected override bool GetCanExecute()
    {
      return GetIsBentleyCloudServicesAvailable();
    }

    #endregion
  }
}
