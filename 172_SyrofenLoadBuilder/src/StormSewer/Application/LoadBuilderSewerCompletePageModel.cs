/*
 * Wizard page model for the sewer completion step. Its only addition is a factory override that
 * builds the sewer completion page control model from the handler, list view model, context,
 * manager, number presentation, help and product label this page holds.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.StormSewer.Application
{
  // wizard page + factory method
  public class LoadBuilderSewerCompletePageModel : Syrofen.LoadBuilder.Application.LoadBuilderCompletePageModel
  {
    public LoadBuilderSewerCompletePageModel(IMessageHandler ahandler, IListViewEditorModel alistviewmodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm, HtmlHelp ahtmlHelp, string productLabel) : 
      base(ahandler, alistviewmodel, acontext, amanager, anpm, ahtmlHelp, productLabel) 
    {
    }

    // factory method
    protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
    {
      // The params arguments are ignored; the control model is built from this page's own state
      // alone.
      return new LoadBuilderSewerCompletePageControlModel(MessageHandler, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager, HtmlHelp, ProductLabel);
    }
  }
}
