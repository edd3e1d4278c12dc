/*
 * Output for a rational method catchment: stores a C-area collection and appends peak discharge
 * rows, each built from frequency, base C, C adjustment, final C, intensity, area and peak flow.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    public interface IRationalMethodCatchmentOutput : ICatchmentOutput
    {
        void AddPeakDischarge(double frequency,
            double C,
            double cAdj,
            double cFinal,
            double intensity,
            double area,
            double peakFlow);

        void StoreCAreaResults(ICAreaDataCollection CArea);

        ICAreaDataCollection CArea { get; }

        IList<IPeakDischarge> PeakDischarge { get; }
    }
}
