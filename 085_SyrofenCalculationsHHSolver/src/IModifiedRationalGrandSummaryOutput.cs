/*
 * Collects the modified rational grand summary as rows, each built from one
 * AddModifiedRationalFrequency call with area, tc, adjusted C, duration, intensity, peak and
 * allowable flow, and inflow and storage volumes, exposed through GrandSummary.
 */
namespace Syrofen.Calculations.HHSolver
{
    using System.Collections.Generic;
    using Syrofen.Support.Support;
    using Syrofen.Calculations.HHSolver.Domain;

    public interface IModifiedRationalGrandSummaryOutput : IHHOutputElement
    {
        void AddModifiedRationalFrequency(double frequency,
            double area, 
            double tc, 
            double adjustedC, 
            double duration,
            double intensity,
            double peakFlow,
            double allowable,
            double inflowVolume,
            double storageVolume);

        IList<IModifiedRationalSummary> GrandSummary { get; }
    }
}
