/*
 * Abstract model for the quick graph viewer's hosting form: subclasses create the control model
 * for a given chart type, and the constructor only passes the application model to the base.
 */
using Syrofen.Framework.Adapting;
namespace Syrofen.Framework.Application
{
  /// <summary>
  /// Form model for QuickGraphViewerControl's hosting form.
  /// </summary>
  public abstract class QuickGraphViewerFormModelBase : GraphViewerFormModelBase
  {
      public abstract QuickGraphViewerControlModelBase NewQuickGraphViewerControlModel(ChartType chartType);

      public QuickGraphViewerFormModelBase(IApplicationModel applicationmodel)
      : base (applicationmodel) {
    }
  }
}
