/*
 * Opens the CONNECT project options through the UI action factory rather than the plain action
 * factory. The command is enabled whenever the licensed feature set reports cloud services.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
  public class CONNECTProjectOptionsCommand : CONNECTCommandBase
  {
    #region Constructors

    public CONNECTProjectOptionsCommand(SyrofenParentFormUIModelBase parentFormUIModel)
      : base("CONNECTProjectOptionsMenu", parentFormUIModel)
    {
    }

    #endregion

    #region Inherited methods and properties

    /// <summary>
    /// The parameter is ignored. Enablement is exactly GetCanExecute, with no open-project or
    /// lock-state condition added.
    /// </summary>
    public override bool CanExecute(object parameter)
    {
      return GetCanExecute();
    }

    public override void Execute(object parameter)
    {
      DomainApplicationModel.GetActionFactory<UIActionFactory>().GetOpenCONNECTProjectOptionsAction().Execute();
    }

    protected override bool GetCanExecute()
    {
      // Reads licensing directly from the domain application model instead of going through the
      // availability helper the sibling commands call.
      return DomainApplicationModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable();
    }

    #endregion
  }
}
