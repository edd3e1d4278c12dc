/*
 * Growable list of rational method results, with an Add overload that builds each result from its
 * seven values in constructor order.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets
{
    public class RationalMethodQPeakResultsCollection : List<IRationalMethodQPeakResult>, IRationalMethodQPeakResultsCollection
    {
        public RationalMethodQPeakResultsCollection() : base() { }

        public void Add (double frequency, double ccoefficient, double cadjustment, double cfinal, double intensity, double area, double flow)
        {
            Add(new RationalMethodQPeakResult(frequency, ccoefficient, cadjustment, cfinal, intensity, area, flow));
        }
    }
}
