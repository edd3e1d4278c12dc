namespace Syrofen.LoadBuilder.Calculations.SewerCAD
{
	using Syrofen.DWNetworkParserBuilder;
	using Syrofen.Calculations.Dynamic;
	#region SewerCAD Using Directives

    using Syrofen.Support.User;
	using Syrofen.Framework;

    #endregion

    /// <summary>
    /// Specialises the shared flow-monitoring distribution logic by reading the network through a
    /// dedicated parser; all distribution work is inherited.
    /// </summary>
    public class SWRFlowMonitoringDistributionEngine : FlowMonitoringDistributionEngineBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SWRFlowMonitoringDistributionEngine"/> class.
        /// </summary>
        public SWRFlowMonitoringDistributionEngine( )
        {
        }

        #endregion

        #region Event Handlers

        #endregion

        #region Private Methods

        private void LineSegments( )
        { }

        private void AdjustTributaryAreaSurfacing( )
        { }

        #endregion

        #region Protected Methods

        protected override ParsingResultTypeEnum ParseNetwork( out IHFLDNetworkParser parser )
        {
            // The parser is passed on to CreateNetworkParser, which sets it through its own out
            // parameter.
            parser = null;
            // The parser is built from the domain data set, and its result code is passed back to
            // the caller alongside the parser.
            return new ZendadexDWNetworkParserBuilder( m_mpDomainDataSet ).CreateNetworkParser( out parser );
        }

        #endregion

        #region Protected

        /// <summary>
        /// Releases managed and unmanaged resources used by the current object.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged resources;
        /// <see langword="false"/> to release only unmanaged resources.
        /// </param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                try
                {
                }
                finally
                {
                    // Runs in finally so the base engine is always disposed, even if cleanup added
                    // to the try block throws.
                    base.Dispose( true );
                }
            }
            else
            {
                try
                {
                }
                finally
                {
                    // Finalizer path: only unmanaged resources are released, so the base engine is
                    // told false.
                    base.Dispose( false );
                }
            }
        }

        #endregion
    }
}
