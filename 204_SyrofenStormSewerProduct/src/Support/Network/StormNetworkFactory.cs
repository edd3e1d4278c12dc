/*
 * Supplies the storm-sewer network tools: a StormNetworkBuilder for a data set, a shortest-path
 * search over a network built normally or for profiling, and storm upstream and downstream
 * searches. The application model given to the constructor is handed to both of those searches.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.NetworkBuilder;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewerProduct.Support.Network
{
   public class StormNetworkFactory : NetworkFactory
   {
      private IDomainApplicationModel m_ApplicationModel;

      public StormNetworkFactory(IDomainApplicationModel appModel)
      {
         m_ApplicationModel = appModel;
      }

      protected IDomainApplicationModel ApplicationModel
      {
         get{ return m_ApplicationModel; }
      }

      public override Syrofen.NetworkBuilder.NetworkBuilderBase NewNetworkBuilder(Syrofen.Domain.IDomainDataSet domainDataSet)
      {
         string engineName = ActiveEngineLibrary.GetActiveNumericalEngineName(domainDataSet, domainDataSet.ScenarioManager.ActiveScenarioID);
         // Every data set gets the storm builder.
         return new StormNetworkBuilder(domainDataSet);
      }
   
        public override IShortestDirectedPathSearch NewShortestDirectedPathSearch(IDomainDataSet domainDataSet,
                                                                                  NetworkBuilderBase networkBuilder, 
                                                                                  bool forProfilePath)
        {
            // For profile paths the network keeps inactive elements as vertices and leaves out
            // gutter and lateral links, so a path can pass through elements that are currently
            // inactive.
            HmiNetwork network = forProfilePath ? networkBuilder.CreateNetworkForProfiling() : networkBuilder.CreateNetwork();
            
            HmiGarvivikShortestDirectedPathSearch garvivikShortestDirectedPathSearch = new HmiGarvivikShortestDirectedPathSearch(network);
            return garvivikShortestDirectedPathSearch;
        }

        public override IUpstreamSearch NewUpstreamSearch(IDomainDataSet domainDataSet, NetworkBuilderBase networkBuilder)
        {
            // The upstream and downstream searches get the data set and the application model
            // rather than the builder's network.
            return new StormUpstreamSearch(domainDataSet, ApplicationModel);
        }

        public override IDownstreamSearch NewDownstreamSearch(IDomainDataSet domainDataSet, NetworkBuilderBase networkBuilder)
        {
            return new StormDownstreamSearch(domainDataSet, ApplicationModel);
        }
    } 
}
