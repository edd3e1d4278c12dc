/*
 * Shows the welcome dialog from the ribbon. Execute closes the backstage and marks feature
 * tracking. It then shows a new WelcomeForm as a dialog over the parent form, with a fresh welcome
 * form model from the parent form model. The command is enabled whenever the lock state allows
 * "HelpWelcomeDialog", with or without an open project.
 */
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Help
{
  public class WelcomeDialogCommand : RibbonCommandBase
  {
    public WelcomeDialogCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentForm parentForm, IRibbonServices ribbonServices)
      : base("HelpWelcomeDialog", parentFormUIModel)
    {
      ParentForm = parentForm;
      RibbonServices = ribbonServices;
    }

    #region Overridden Methods

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName);
    }

    public override void Execute(object parameter)
    {
      RibbonServices.IsBackstageOpen = false;
      ParentFormUIModel.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.HelpWelcomeDialog);
      // Each run builds a new model and form, so the dialog holds no state from earlier runs.
      FormLibrary.ShowDialog(new WelcomeForm(ParentFormUIModel.SyrofenParentFormModel.NewWelcomeFormModel(), ParentForm), ParentForm, true);
    }

    #endregion

    #region Properties

    private IParentForm ParentForm { get; set; }
    private IRibbonServices RibbonServices { get; set; }

    #endregion
  }
}
