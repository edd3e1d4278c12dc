using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain {
    /// <summary>
    /// TR-55 subareas. Add builds a subarea from its description, area, CN, Tc and Tt.
    /// </summary>
    public interface ITr55SubareaCollection:IList<ITr55Subarea> {
        /// <summary>
        /// Adds a new Tr55 Subarea to the collection.
        /// </summary>
        /// <param name="descr">Descr for the calculation.</param>
        /// <param name="area">Area for this subarea.</param>
        /// <param name="cn">The CN.</param>
        /// <param name="tc">The time of concentration.</param>
        /// <param name="tt">The travel time for this Tr55 subarea.</param>
        void Add(string descr, double area, double cn, double tc, double tt);
    }
}
