/*
 * A rational method peak flow worksheet that combines its storms, its time of concentration data
 * and its CArea data.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
    public interface IWorksheetRationalMethodQPeak : IWorksheet {
        IRationalMethodQPeakStormCollection Storms { get; }
        ITimeOfConcentrationCollection TimeOfConcentration { get; }
        ICAreaDataCollection CAreaCollection { get; }
    }
}
