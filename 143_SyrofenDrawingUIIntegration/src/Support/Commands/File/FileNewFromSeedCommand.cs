/*
 * Creates a project from a seed file. Execute closes the ribbon backstage and initializes the
 * parent form's layout. It then runs the NewFromSeedFile command through the UI model and zooms
 * the form for the new drawing. Both form calls cast the parent form to
 * GraphicalDrawingRibbonParentForm, which throws if it is another type.
 */
using Syrofen.Drawing.UI.Integration.Forms;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.File
{
  /// <summary>
  /// Command to Create a new project from a seed file when the user chooses 'File => New from Seed...'.
  /// </summary>
  public class FileNewFromSeedCommand : FileCommandBase
  {
      /// <summary>
      /// The ribbon services are stored here so Execute can close the backstage.
      /// </summary>
      public FileNewFromSeedCommand(SyrofenParentFormUIModelBase parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices) : base("FileNewFromSeed", parentFormUIModel, parentForm) { RibbonServices = ribbonServices; }

    public override bool CanExecute(object parameter)
    {
      // No open project is needed, because the command creates one.
      return CanExecuteForLockState(CommandName);
    }

    public override void Execute(object parameter)
    {
        // Close the backstage
        RibbonServices.IsBackstageOpen = false;

        ((GraphicalDrawingRibbonParentForm)ParentForm).InitializeLayout();
        // This runs after the layout is initialized and before ZoomOnOpen, so the zoom applies to
        // the drawing the command produced.
        ParentFormUIModel.ExecuteCommand(CommandType.NewFromSeedFile);
        ((GraphicalDrawingRibbonParentForm)ParentForm).ZoomOnOpen();
    }

    #region Properties

    private IRibbonServices RibbonServices { get; set; }

    #endregion
    }

}
