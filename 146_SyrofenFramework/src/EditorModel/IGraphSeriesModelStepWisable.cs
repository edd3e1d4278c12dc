/*
 * Adds a method to the graph series model that reports whether the series is step-wise.
 */
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    public interface IGraphSeriesModelStepWisable : IGraphSeriesModel
    {
        bool IsStepWise();
    }
}
