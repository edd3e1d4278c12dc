using Syrofen.Domain;
using Syrofen.Network;

namespace Syrofen.NetworkBuilder.Water
{
    public class GasTracingNetworkInitializer : TracingNetworkInitializerBase
    {
        /// <summary>
        /// Unlike the Idaho initializer, no excluded valve ids are passed to the base.
        /// </summary>
        public GasTracingNetworkInitializer( IDomainDataSet dataSet, HmiIdahoNetwork network,
                                             NetworkBuilderAppContextBase appContext )
            : base( dataSet, network, appContext, null )
        {
        }

        #region TracingNetworkInitializerBase override

        //
        // Note: Expand the predefined status codes to contain the valve of interest, if existing
        //       this valve needs something other than default OPEN status for tracing purpose
        //
        protected override void InitializeClosableDirectedNodesStatusForTracing()
        {
            InitializeClosableValveStatus( GasApplicationContext.RegulatingValveManager,
                                           0 );
        }

        #endregion

        /// <summary>
        /// The as cast gives null for a non-gas context, making the regulating valve lookup throw
        /// NullReferenceException.
        /// </summary>
        private GasNetworkBuilderAppContext GasApplicationContext
        {
            get
            {
                return ApplicationContext as GasNetworkBuilderAppContext;
            }
        }
    }
}
