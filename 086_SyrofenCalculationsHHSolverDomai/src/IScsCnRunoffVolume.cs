namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// Runoff results for one storm, identified by its frequency and rainfall depth. It holds one
    /// result row per curve-number entry.
    /// </summary>
    public interface IScsCnRunoffVolume {
        /// <summary>
        /// Gets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        double Frequency { get; }
        /// <summary>
        /// Gets the depth.
        /// </summary>
        /// <value>The depth.</value>
        double Depth { get; }
        /// <summary>
        /// Gets the SCS cn runoff results.
        /// </summary>
        /// <value>The SCS cn runoff results.</value>
        IScsCnRunoffResultsCollection ScsCnRunoffResults { get; }
    }
}
