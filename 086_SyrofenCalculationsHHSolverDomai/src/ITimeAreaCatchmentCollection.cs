using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// An add-only set of time-area catchments. Count exposes the size without enumerating.
    /// </summary>
    public interface ITimeAreaCatchmentCollection : IEnumerable<ICatchmentTimeArea> {
        /// <summary>
        /// Adds the specified catchment.
        /// </summary>
        /// <param name="catchment">The catchment.</param>
        void Add(ICatchmentTimeArea catchment);
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        int Count { get; }
    }
}
