using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Application
{
  /// <summary>
  /// The model of the backstage's Seed page: a new project from a seed and the save to a seed.
  /// </summary>
  public class SeedRibbonBackstageUserControlModel : RibbonBackstageUserControlModelBase
  {
    public SeedRibbonBackstageUserControlModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base("Seed", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
    {
    }

    public override IList<IRibbonUICommand> AssociatedCommands
    {
      get
      {
        List<IRibbonUICommand> commands = new List<IRibbonUICommand>();
        commands.Add(RibbonUICommandFactory.GetUICommand("FileNewFromSeed"));
        commands.Add(RibbonUICommandFactory.GetUICommand("FileSaveToSeed"));
        return commands;
      }
    }
  }
}
