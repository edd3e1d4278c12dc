/*
 * Describes the backstage Print page, registered under the name Print, with the base class holding
 * the services it is given. On every read, AssociatedCommands asks the ribbon command factory for
 * three commands in the order preview, print, page setup, and callers see them in that order.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Application
{
  /// <summary>
  /// The model of the backstage's Print page: the print preview, print and page setup commands.
  /// </summary>
  public class PrintRibbonBackstageUserControlModel : RibbonBackstageUserControlModelBase
  {
    public PrintRibbonBackstageUserControlModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base("Print", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
    {
    }

    public override IList<IRibbonUICommand> AssociatedCommands
    {
      get
      {
        // Built anew on each get, so editing the returned list leaves later reads unaffected.
        List<IRibbonUICommand> commands = new List<IRibbonUICommand>();
        commands.Add(RibbonUICommandFactory.GetUICommand("FilePrintPreview"));
        commands.Add(RibbonUICommandFactory.GetUICommand("FilePrint"));
        commands.Add(RibbonUICommandFactory.GetUICommand("FilePrintSetup"));
        return commands;
      }
    }
  }
}
