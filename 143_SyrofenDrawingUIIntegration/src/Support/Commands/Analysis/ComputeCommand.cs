using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Analysis
{
  /// <summary>
  /// The ribbon's Compute (F9): computes the active scenario through the graphical parent form
  /// model, as the drawing window's own compute does.
  /// </summary>
  public class ComputeCommand : RibbonCommandBase
  {
    public ComputeCommand(SyrofenParentFormUIModelBase parentFormUIModel)
      : base("AnalysisCompute", parentFormUIModel)
    {
    }

    public override void Execute(object parameter)
    {
      ((GraphicalParentFormModelBase)ParentFormUIModel.SyrofenParentFormModel).Compute();
    }

    public override bool CanExecute(object parameter)
    {
      return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
    }
  }
}
