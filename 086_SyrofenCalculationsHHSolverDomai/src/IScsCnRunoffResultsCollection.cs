using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// The runoff result rows for one storm. TotalVolume is settable on its own, so nothing in this
    /// contract keeps it equal to the sum of the row volumes.
    /// </summary>
    public interface IScsCnRunoffResultsCollection : IList<IScsCnRunoffResult> {
        /// <summary>
        /// Adds the specified adjusted CN.
        /// </summary>
        /// <param name="adjustedCN">The adjusted CN.</param>
        /// <param name="runoff">The runoff.</param>
        /// <param name="area">The area.</param>
        /// <param name="volume">The volume.</param>
        void Add(double adjustedCN, double runoff, double area, double volume);
        /// <summary>
        /// Gets or sets the total volume.
        /// </summary>
        /// <value>The total volume.</value>
        double TotalVolume { get; set; }
    }
}
