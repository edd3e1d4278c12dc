using System.Collections.Generic;

namespace Syrofen.Support.NumericalMethods
{
    /// <summary>
    /// Interface for "new world" numerical engines to implement in
    /// order to get access to DTM surface data of conduits that are
    /// above their covers while calculating a hydraulic profile, for
    /// example.  
    /// <br />
    /// This approach allows us to leave the DTM pieces in the
    /// numerical engines behind.  Providing an interface for this
    /// let's us implement this interface in an engine, and then configure
    /// the hydraulic profile to setup to run with DTM data.  In a secondary
    /// pass, resolved DTM data is used in the cover computations, and available
    /// via this interface for reporting.
    /// </summary>
    public interface INumericalEngineDTM
    {
        /// <summary>
        /// Sets the DTM surface reader.
        /// </summary>
        /// <value>The DTM surface reader.</value>
        IDTMSurfaceReader DTMSurfaceReader { get; set; }

        /// <summary>
        /// Sets a value indicating whether to run only conduit cover calculation.
        /// </summary>
        /// <value><c>true</c> if run conduit cover calculation only; otherwise, <c>false</c>.</value>
        bool RunConduitCoverCalculationOnly { set; }

        /// <summary>
        /// Runs the requested scenarios to calculation cover for each
        /// conduit in each scenario. Internal data for the calculation results
        /// can be accessed via the DTMSurfaceReader.
        /// </summary>
        /// <param name="scenarioIds">The scenario ids.</param>
        void RunConduitCoverCalculation(IList<int> scenarioIds);
    }
}
