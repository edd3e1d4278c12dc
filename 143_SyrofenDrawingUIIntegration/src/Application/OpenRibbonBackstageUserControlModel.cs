using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Application
{
  /// <summary>
  /// The model of the backstage's Open page: the recent files that the page lists (its own open command is the page's item, so it holds no other commands).
  /// </summary>
  public class OpenRibbonBackstageUserControlModel : RibbonBackstageUserControlModelBase
  {
    public OpenRibbonBackstageUserControlModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
      : base("FileOpen", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
    {
    }
  }
}
