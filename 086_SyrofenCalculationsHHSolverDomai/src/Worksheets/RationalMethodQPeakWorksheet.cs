/*
 * Holds the storm collection, the time of concentration collection and the C-area data of a
 * rational method peak-flow worksheet, each created at construction.
 */
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Support.Worksheets;
namespace Syrofen.Calculations.HHSolver.Domain.Worksheets
{
    public class RationalMethodQPeakWorksheet : WorksheetHHElementBase, IWorksheetRationalMethodQPeak
    {
        public RationalMethodQPeakWorksheet(int id) : base(DataType.FRMRATPEAK, WorksheetType.RationalMethodQPeak, id)
        {
            Storms = new RationalMethodQPeakStormCollection();
            TimeOfConcentration = new TimeOfConcentrationCollection();
            CAreaCollection = new CAreaDataCollection();
        }

        #region IWorksheetRationalMethodQPeak implementation

        /// <summary>
        /// Callers fill these collections in place; the private setters keep the references from
        /// being swapped from outside.
        /// </summary>
        public IRationalMethodQPeakStormCollection Storms { get; private set; }

        public ITimeOfConcentrationCollection TimeOfConcentration { get; private set; }

        public ICAreaDataCollection CAreaCollection { get; private set; }

        #endregion
    }
}
