/*
 * Worksheet base that forwards its data type to HHElementBase, passing the id as both id
 * arguments, and keeps the worksheet type fixed.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Worksheets
{
    public abstract class WorksheetHHElementBase : HHElementBase, IWorksheet
    {
        public WorksheetHHElementBase(DataType fType, WorksheetType worksheetType, int id)
            : base(fType, id, id)
        {
            WorksheetType = worksheetType;
        }

        #region IWorksheet Members

        public WorksheetType WorksheetType { get; private set; }
        #endregion
    }

}
