namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// One row of a time-area table, pairing an area with a runoff coefficient at a given time.
    /// </summary>
    public interface ITimeAreaCoefficientData {
        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <value>The time.</value>
        double Time { get; }
        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>The area.</value>
        double Area { get; }
        /// <summary>
        /// Gets the coefficient.
        /// </summary>
        /// <value>The coefficient.</value>
        double Coefficient { get; }
    }
}
