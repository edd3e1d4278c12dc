/*
 * Describes the backstage Repository page, registered under the name RepositoryManagement, with
 * the base class holding its services. On every read, AssociatedCommands asks the ribbon command
 * factory for FileCreateRepository and then FileUpdateRepository, and returns them in a new list.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Application
{
  /// <summary>
  /// The model of the backstage's Repository page: the repository commands.
  /// </summary>
  public class RepositoryRibbonBackstageUserControlModel : RibbonBackstageUserControlModelBase
  {
    public RepositoryRibbonBackstageUserControlModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base("RepositoryManagement", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
    {
    }

    public override IList<IRibbonUICommand> AssociatedCommands
    {
      get
      {
        // A fresh list on each get, so callers may add to it or reorder it without touching what
        // the model hands out next time.
        List<IRibbonUICommand> commands = new List<IRibbonUICommand>();
        commands.Add(RibbonUICommandFactory.GetUICommand("FileCreateRepository"));
        commands.Add(RibbonUICommandFactory.GetUICommand("FileUpdateRepository"));
        return commands;
      }
    }
  }
}
