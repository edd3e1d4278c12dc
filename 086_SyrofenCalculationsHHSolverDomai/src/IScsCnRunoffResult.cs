namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// One row of curve-number runoff results. It carries the adjusted CN, the runoff, the area it
    /// applies to and the resulting volume, all read-only once built.
    /// </summary>
    public interface IScsCnRunoffResult {
        /// <summary>
        /// Gets the adjusted CN.
        /// </summary>
        /// <value>The adjusted CN.</value>
        double AdjustedCN { get; }
        /// <summary>
        /// Gets the runoff.
        /// </summary>
        /// <value>The runoff.</value>
        double Runoff { get; }
        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>The area.</value>
        double Area { get; }
        /// <summary>
        /// Gets the volume.
        /// </summary>
        /// <value>The volume.</value>
        double Volume { get; }
    }
}
