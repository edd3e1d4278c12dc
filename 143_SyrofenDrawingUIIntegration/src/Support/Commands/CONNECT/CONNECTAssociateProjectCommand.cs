/*
 * Runs the associate-project action when invoked. It fetches the action from the application's
 * action factory and executes it at once. This class overrides only Execute, so enablement comes
 * entirely from its base class.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
  public class CONNECTAssociateProjectCommand : CONNECTCommandBase
  {
    #region Constructors

    public CONNECTAssociateProjectCommand(SyrofenParentFormUIModelBase parentFormUIModel)
      : base("CONNECTAssociateProjectMenu", parentFormUIModel)
    {
    }

    #endregion

    #region Inherited methods and properties

    public override void Execute(object parameter)
    {
      // A new action is requested on every run and is not kept. True, Handle and MessageHandler
      // are passed through unchanged.
      DomainApplicationModel.GetActionFactory<ActionFactory>().GetAssociateProjectAction(true, Handle, MessageHandler).Execute();
    }

    #endregion
  }
}
