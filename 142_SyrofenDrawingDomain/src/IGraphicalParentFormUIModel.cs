/*
 * Extends the parent form UI model with a read-only layout controller.
 */
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Domain
{
    public interface IGraphicalParentFormUIModel : IParentFormUIModel
    {
        LayoutControllerBase LayoutController { get; }
    }
}
