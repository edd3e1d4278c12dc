using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support.Worksheets
{
    /// <summary>
    /// The CN runoff results for all sub-catchments for a single storm event.
    /// </summary>
    public class ScsCnRunoffResultsCollection : List<IScsCnRunoffResult>, IScsCnRunoffResultsCollection
    {
        #region Constructor

        /// <summary>
        /// Creates an empty results list; TotalVolume starts at zero.
        /// </summary>
        public ScsCnRunoffResultsCollection() : base()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wraps the four values in a result object and appends it to the list.
        /// </summary>
        public void Add(double adjustedCn, double runoff, double area, double volume)
        {
            Add(new ScsCnRunoffResult(adjustedCn, runoff, area, volume));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Runoff Volume
        /// </summary>
        public double TotalVolume { get; set; }
        #endregion
    }
}
