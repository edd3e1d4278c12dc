/*
 * A graph series that also reports its peak flow, the index of a maximum peak flow, and whether it
 * holds its scenario's maximum peak flow.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;



namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
    public interface ICriticalStormGraphSeriesModel : IGraphSeriesModel
    {
    	bool IsScenarioMaximumPeakFlow { get; }
    	int MaximumPeakFlowIndex { get; }
        double PeakFlow { get; }
    }

}
