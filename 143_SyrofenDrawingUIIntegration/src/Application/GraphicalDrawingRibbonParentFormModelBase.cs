/*
 * Abstract form model whose derived classes all pass the same fixed form name, together with the
 * application model, to the base.
 */
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.UI.Integration.Application
{
    public abstract class GraphicalDrawingRibbonParentFormModelBase : SyrofenFormModel
    {
        public GraphicalDrawingRibbonParentFormModelBase(IApplicationModel applicationModel)
            : base("GraphicalDrawingRibbonParentFormModel", applicationModel) { }
    }
}
