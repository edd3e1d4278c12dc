/*
 * Opens a print preview of the current project, fit to page or not. FitToPage starts as true.
 * Execute overwrites it with a bool parameter when one is given, closes the backstage and runs the
 * PrintPreview command with the current FitToPage value. The command is enabled while the lock
 * state allows "FilePrintPreview" and a project is open.
 */
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  public class FilePrintPreviewCommand : RibbonCommand
  {
    public FilePrintPreviewCommand(SyrofenParentFormUIModelBase parentFormUIModel, IRibbonServices ribbonServices)
      : base("FilePrintPreview", parentFormUIModel, CommandType.PrintPreview, true)
    {
        RibbonServices = ribbonServices;
        // Previews fit to the page until a bool parameter says otherwise.
        FitToPage = true;
    }

    public override bool CanExecute(object parameter)
    {
        bool returnValue = CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;

        return returnValue;
    }

    public override void Execute(object parameter)
    {
        // Code to preview the diagram on the GraphicalView
        if (parameter != null && parameter is bool)
        {
            // The value persists: after Execute(false), a later Execute(null) still previews with
            // FitToPage false.
            FitToPage = (bool)parameter;
        }

        RibbonServices.IsBackstageOpen = false;

        ParentFormUIModel.ExecuteCommand(CommandType.PrintPreview, FitToPage);
    }

    #region Properties

    /// <summary>
    /// Public, so callers can also set the default before executing.
    /// </summary>
    public bool FitToPage { get; set; }
    private IRibbonServices RibbonServices { get; set; }

    #endregion
  }
}
