/*
 * Abstract INetworkFactory base. Subclasses must create the network builder and the shortest
 * directed-path search, which is told whether it serves a profile path. The upstream and
 * downstream searches are virtual and throw System.Exception unless a subclass overrides them.
 */
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
    public abstract class NetworkFactory : INetworkFactory
    {
        public abstract NetworkBuilderBase NewNetworkBuilder(IDomainDataSet domainDataSet);

        public abstract IShortestDirectedPathSearch NewShortestDirectedPathSearch(IDomainDataSet domainDataSet,
                                                                    NetworkBuilderBase networkBuilder,
                                                                    bool forProfilePath);

        #region INetworkFactory Members
        public virtual IUpstreamSearch NewUpstreamSearch(IDomainDataSet domainDataSet, Syrofen.NetworkBuilder.NetworkBuilderBase networkBuilder)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual IDownstreamSearch NewDownstreamSearch(IDomainDataSet domainDataSet, Syrofen.NetworkBuilder.NetworkBuilderBase networkBuilder)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
