/*
 * Turns a domain-library IGutter into the IGutterFlowData that answers flow-by-station queries.
 */
using Syrofen.Domain.StormSewer.Library.Gutters;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public interface IGutterFlowGenerator
    {
        IGutterFlowData GetFlowDataForGutter(IGutter gutter);
    }
}
