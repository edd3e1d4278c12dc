/*
 * Holds the area and runoff depth inputs of a first-flush worksheet, with form type FRMBMPMIN.
 */
using Syrofen.Calculations.HHSolver.Domain.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Worksheets
{
    public class FirstFlushWorksheet : WorksheetHHElementBase, IWorksheetFirstFlush
    {
        private const double MAXIMUM = 32767.0;

        public FirstFlushWorksheet(int id) : base(DataType.FRMBMPMIN, WorksheetType.FirstFlush, id) {}

        public double Area { get; set; }

        public double RunoffDepth { get; set; }
    }
}
