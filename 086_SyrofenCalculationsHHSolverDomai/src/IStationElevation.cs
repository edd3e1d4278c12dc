namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// A station and elevation pair. Both are settable, so any required station ordering must be
    /// kept by the owning collection.
    /// </summary>
    public interface IStationElevation {
        /// <summary>
        /// Gets or sets the station.
        /// </summary>
        /// <value>The station.</value>
        double Station { get; set; }
        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        /// <value>The elevation.</value>
        double Elevation { get; set; }
    }
}
