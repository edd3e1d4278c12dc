/*
 * Holds the inputs of a minimum drain time worksheet: an elevation, a start time, an increment and
 * an end time, plus headers for the pond and the outlet structure. Its form type is FRMBMPMIN.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Worksheets;

namespace Syrofen.Calculations.HHSolver.Domain.Worksheets
{
    public class MinimumDrainTimeWorksheet : WorksheetHHElementBase, IWorksheetMinimumDrainTime
    {
        public MinimumDrainTimeWorksheet(int id) : base(DataType.FRMBMPMIN, WorksheetType.MinimumDrainTime, id) {}

        public double Elevation { get; set; }
        public double StartTime { get; set; }
        public double Increment { get; set; }
        public double EndTime { get; set; }

        public IDataHeader Pond { get; set; }

        public IDataHeader OutletStructure { get; set; }
    }
}
