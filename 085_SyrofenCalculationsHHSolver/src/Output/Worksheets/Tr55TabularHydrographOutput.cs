using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Output.Worksheets
{
    /// <summary>
    /// TR-55 tabular hydrographs for a pond, keyed by index.
    /// </summary>
    public class Tr55TabularHydrographOutput : WorksheetOutputBase
    {
        public Tr55TabularHydrographOutput( object uid, int id )
            :
                base(DataType.BasicTabularHydrograph, uid, (int)ModelingElementType.Pond, (int)PondType.Tr55TabularHydrograph , id)
        {
            Tr55Hydrographs = new Dictionary<int, KeyValuePair<CalcDataType, double[]>>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if a hydrograph is already stored under the same
        /// index.
        /// </summary>
        public void StoreHydrograph( int index, CalcDataType HYGdata,
                                     double[] flows )
        {
            Tr55Hydrographs.Add( index, new KeyValuePair<CalcDataType, double[]>( HYGdata, flows ) );
        }

        public IDictionary<int, KeyValuePair<CalcDataType, double[]>>
            Tr55Hydrographs { get; private set; }
        #region IWorksheetOutputElement Members

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.TabularReport; }
        }

        public override  WorksheetType WorksheetType
        {
            get { return WorksheetType.TabularHydrograph; }
        }
        #endregion
    }
}
