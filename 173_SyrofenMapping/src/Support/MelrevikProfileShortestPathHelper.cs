/*
 * Profile shortest-path helper that builds its network with MelrevikNetworkBuilder. It searches
 * with HmiShortestDirectedPathSearch, returned where an HmiDijkstraSearch is expected, and does
 * not override GetPipeIdToLengthList.
 */
using Syrofen.Domain;

using Syrofen.Network.Algorithm;

using Syrofen.NetworkBuilder;

using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class MelrevikProfileShortestPathHelper
        :
        ProfileShortestPathHelperBase
    {
        public MelrevikProfileShortestPathHelper(IDomainDataSet adomaindataset)
            :
            base(adomaindataset)
        {
        }

        protected override HmiDijkstraSearch GetSearchObject()
        {
            return new HmiShortestDirectedPathSearch(m_hmiNetwork);
        }

        protected override Syrofen.NetworkBuilder.NetworkBuilderBase GetNetworkBuilder()
        {
            return new MelrevikNetworkBuilder(m_domaindataset);
        }
    }
}
