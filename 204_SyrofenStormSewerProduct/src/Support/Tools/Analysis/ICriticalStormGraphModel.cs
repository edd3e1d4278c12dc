using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
    // The critical storm analyzer fills one per return period (a bar series per duration), the
    // summary graph form lists them by label and the bar chart control draws their series with the
    // label as the bottom axis title.
    public interface ICriticalStormGraphModel : IGraphModel, ILabeled
    {
    }
}
