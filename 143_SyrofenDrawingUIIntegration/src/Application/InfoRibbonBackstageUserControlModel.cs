/*
 * Describes the backstage Info page, registered under the name FileInfo, and passes all its
 * services to the base class unchanged. Its AssociatedCommands property asks the ribbon command
 * factory for the FileProperties command and then the FileSaveToPackageFile command on every read.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Application
{
  /// <summary>
  /// The model of the backstage's Info page: the project's properties and its package file.
  /// </summary>
  public class InfoRibbonBackstageUserControlModel : RibbonBackstageUserControlModelBase
  {
    public InfoRibbonBackstageUserControlModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base("FileInfo", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
    {
    }

    public override IList<IRibbonUICommand> AssociatedCommands
    {
      get
      {
        // A new list is built on each get, so a caller that edits the returned list never changes
        // what the next caller receives.
        List<IRibbonUICommand> commands = new List<IRibbonUICommand>();
        commands.Add(RibbonUICommandFactory.GetUICommand("FileProperties"));
        commands.Add(RibbonUICommandFactory.GetUICommand("FileSaveToPackageFile"));
        return commands;
      }
    }
  }
}
