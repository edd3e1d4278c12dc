/*
 * Prepares a water network for tracing by giving the base initializer a list of valve IDs to
 * exclude and filling in one hook. The hook passes each of six valve managers from the application
 * context, with the same status value 0, to the base class's closable-valve status setup.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Network;
using Syrofen.Support.Support;

namespace Syrofen.NetworkBuilder.Water
{
    public class IdahoTracingNetworkInitializer : TracingNetworkInitializerBase
    {
        public IdahoTracingNetworkInitializer( IDomainDataSet dataSet, HmiIdahoNetwork network,
                                               NetworkBuilderAppContextBase appContext,
                                               HmIDCollection excludedValveIds )
            : base( dataSet, network, appContext, excludedValveIds )
        {
        }

        //
        // Note: Expand the predefined status codes to contain the valve of interest, if existing
        //       this valve needs OPEN status for tracing purpose
        //
        protected override void InitializeClosableDirectedNodesStatusForTracing()
        {
            // Every manager gets the same value 0, so adding a valve type means adding one more
            // call like these.
            InitializeClosableValveStatus( IdahoApplicationContext.GpvManager, 0 );
            InitializeClosableValveStatus( IdahoApplicationContext.FcvManager, 0 );
            InitializeClosableValveStatus( IdahoApplicationContext.TcvManager, 0 );
            InitializeClosableValveStatus( IdahoApplicationContext.PsvManager, 0 );
            InitializeClosableValveStatus( IdahoApplicationContext.PrvManager, 0 );
            InitializeClosableValveStatus( IdahoApplicationContext.PbvManager, 0 );
        }

        private IdahoNetworkBuilderAppContext IdahoApplicationContext
        {
            get
            {
                // The `as` cast gives null when the context is another type, so the manager
                // lookups above would then throw.
                return ApplicationContext as IdahoNetworkBuilderAppContext;
            }
        }
    }
}
