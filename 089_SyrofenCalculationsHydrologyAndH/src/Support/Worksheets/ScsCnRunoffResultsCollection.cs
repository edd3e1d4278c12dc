/*
 * List of runoff results that also carries a TotalVolume.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets
{
    public class ScsCnRunoffResultsCollection : List<IScsCnRunoffResult>, IScsCnRunoffResultsCollection
    {
        public ScsCnRunoffResultsCollection() : base() { }

        public void Add(double adjustedCN, double runoff, double area, double volume)
        {
            Add(new ScsCnRunoffResult(adjustedCN, runoff, area, volume));
        }

        /// <summary>
        /// Set by the caller; Add does not update it, so it need not equal the sum of the rows.
        /// </summary>
        public double TotalVolume { get; set; }
    }
}
