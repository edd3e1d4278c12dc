/*
 * Supplies two profile shortest-path helpers, one for the IdahoPipe manager and one for GasPipe.
 * Each provides the parts the base class asks for: a network builder over the domain data set, a
 * Dijkstra search over the base's m_hmiNetwork, and a dictionary of pipe lengths from a pipe
 * result field. The two classes differ only in the manager, result field and builder they name.
 */
using System.Collections;

using Syrofen.Domain;

using Syrofen.Network.Algorithm;

using Syrofen.NetworkBuilder.Water;

using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class IdahoProfileShortestPathHelper
        :
        ProfileShortestPathHelperBase
    {
        public IdahoProfileShortestPathHelper(IDomainDataSet adomaindataset)
            :
            base(adomaindataset)
        {
        }

        protected override IDictionary GetPipeIdToLengthList()
        {
            // Reads the unified-length result field of that pipe manager. GetValues returns the
            // whole dictionary, not a single value.
            IDomainElementManager domelemmgrParam = m_domaindataset.DomainElementManager("IdahoPipe");
            IField pipelengthresults = domelemmgrParam.ResultField("IdahoPipeLengthResults_PipeUnifiedLength", "IdahoPipeLengthResults");
            return pipelengthresults.GetValues();
        }

        protected override HmiDijkstraSearch GetSearchObject()
        {
            // Wraps the base's m_hmiNetwork field, using its value at the time of the call.
            return new HmiDijkstraSearch(m_hmiNetwork);
        }

        protected override Syrofen.NetworkBuilder.NetworkBuilderBase GetNetworkBuilder()
        {
            return new IdahoNetworkBuilder(m_domaindataset);
        }
    }

    public class GasProfileShortestPathHelper
        :
        ProfileShortestPathHelperBase
    {
        public GasProfileShortestPathHelper(IDomainDataSet adomaindataset)
            :
            base(adomaindataset)
        {
        }

        protected override IDictionary GetPipeIdToLengthList()
        {
            IDomainElementManager domelemmgrParam = m_domaindataset.DomainElementManager("GasPipe");
            // Same lookup as the Idaho helper, against the GasPipe manager and its results field.
            IField pipelengthresults = domelemmgrParam.ResultField("GasPipeResults_PipeUnifiedLength", "GasPipeResults");
            return pipelengthresults.GetValues();
        }

        protected override HmiDijkstraSearch GetSearchObject()
        {
            return new HmiDijkstraSearch(m_hmiNetwork);
        }

        protected override Syrofen.NetworkBuilder.NetworkBuilderBase GetNetworkBuilder()
        {
            return new GasNetworkBuilder(m_domaindataset);
        }
    }
}
