/*
 * Creates a network builder for a domain data set. The shortest directed path, upstream and
 * downstream searches each take both the data set and a builder, so a builder is created first.
 */
using Syrofen.NetworkBuilder;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
	public interface INetworkFactory
	{
        Syrofen.NetworkBuilder.NetworkBuilderBase NewNetworkBuilder(IDomainDataSet domainDataSet);

        Syrofen.Network.IShortestDirectedPathSearch
			NewShortestDirectedPathSearch(
			Syrofen.Domain.IDomainDataSet domainDataSet, 
			Syrofen.NetworkBuilder.NetworkBuilderBase networkBuilder, 
			bool forProfilePath);

		Syrofen.Network.IUpstreamSearch
			NewUpstreamSearch(IDomainDataSet domainDataSet, Syrofen.NetworkBuilder.NetworkBuilderBase networkBuilder);

		Syrofen.Network.IDownstreamSearch
			NewDownstreamSearch(IDomainDataSet domainDataSet, Syrofen.NetworkBuilder.NetworkBuilderBase networkBuilder);

	}
}
