using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// A list of per-storm runoff volumes. Add builds and returns the new entry so callers can fill
    /// in its results.
    /// </summary>
    public interface IScsCnRunoffVolumeCollection:IList<IScsCnRunoffVolume> {
        /// <summary>
        /// Adds the specified frequency.
        /// </summary>
        /// <param name="frequency">The frequency.</param>
        /// <param name="depth">The depth.</param>
        /// <returns></returns>
        IScsCnRunoffVolume Add(double frequency, double depth);
    }
}
