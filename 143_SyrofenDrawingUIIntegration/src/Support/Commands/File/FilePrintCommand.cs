/*
 * Sends a print request to the UI model with the caller's parameter array. Execute closes the
 * backstage and forwards the array to the Print command unchanged. The command is enabled when the
 * lock state allows "FilePrint" and a project is open.
 */
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FilePrintCommand : RibbonCommandBase
  {
    #region Constructor

    public FilePrintCommand(SyrofenParentFormUIModelBase parentFormUIModel, IRibbonServices ribbonServices)
      : base("FilePrint", parentFormUIModel)
    {
      RibbonServices = ribbonServices;
    }
    #endregion

    public override bool CanExecute(object parameter)
    {
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

      return returnValue;
    }

    public override void Execute(object parameter)
    {
        // A null or non-array parameter returns at once, so nothing prints and the backstage stays
        // open.
        if (parameter == null) return;
        if (!(parameter is object[])) return;

        // Close the backstage
        RibbonServices.IsBackstageOpen = false;
        
        // The object array is passed through as is; the Print command handler reads its contents.
        ParentFormUIModel.ExecuteCommand(CommandType.Print, parameter);
    }

    #region Properties

    private IRibbonServices RibbonServices { get; set; }

    #endregion
  }
}
