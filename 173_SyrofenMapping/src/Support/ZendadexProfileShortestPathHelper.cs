/*
 * Profile shortest-path helper that builds its network with ZendadexNetworkBuilder and runs a
 * plain HmiDijkstraSearch over the base's m_hmiNetwork. It does not override
 * GetPipeIdToLengthList.
 */
using Syrofen.Domain;

using Syrofen.Network.Algorithm;

using Syrofen.NetworkBuilder;

using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class ZendadexProfileShortestPathHelper
        :
        ProfileShortestPathHelperBase
    {
        public ZendadexProfileShortestPathHelper(IDomainDataSet adomaindataset)
            :
            base(adomaindataset)
        {
        }

        protected override HmiDijkstraSearch GetSearchObject()
        {
            return new HmiDijkstraSearch(m_hmiNetwork);
        }

        protected override Syrofen.NetworkBuilder.NetworkBuilderBase GetNetworkBuilder()
        {
            return new ZendadexNetworkBuilder(m_domaindataset);
        }
    }
}
