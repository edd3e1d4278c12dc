/*
 * Base output for hydraulic structures: collects tailwater entries, per-elevation convergence rows
 * and formatted messages, and exposes contributing structures, rating tables and the output type.
 */
namespace Syrofen.Calculations.HHSolver
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using Syrofen.Support.Support;
    using Syrofen.Calculations.HHSolver.Domain;

    public interface IStructureOutput : IHHOutputElement
    {
        void AddTailwater(double tailwater,
            OutletOutputType outletOutputType);

        /// <summary>
        /// Each row holds one elevation with its flow, the solver's convergence terms and errors,
        /// the next downstream HGL, and tailwater with its error.
        /// </summary>
        void AddElevation(double elevation,
            double flow,
            double hwRENDATIA,
            double dsRENDATIAConverge,
            double nextDSHGL,
            double dsRENDATIAError,
            double flowSumError,
            double tailwater,
            double twError);

        /// <summary>
        /// Message arguments are a params double array, so callers can pass any number of numeric
        /// values, including none.
        /// </summary>
        void AddMessage(string message, params double[] args);

        IList<StringCollection> ContributingStructures { get; }

        IList<IOutletStructureRatingTable> RatingTable { get; }

        OutletOutputType OutletOutputType { get; }
    }
}
