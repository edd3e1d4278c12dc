using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology
{
    public abstract class HydrologyCalculatorBase : HHCalculatorBase
    {
        public HydrologyCalculatorBase()
            : base()
        { }

        #region IHydrologyCalculator Members

        /// <summary>
        /// Order matters: the print increment is written into InputData before the subclass prep
        /// runs, so PrepForCalcHYG and CalculateImpl see that step.
        /// </summary>
        public override void Calculate(IDataHeader header, CalcDataType InputData)
        {
            Engine.Current.SetLoadedForm(1, header);

            InputData.tHYGstep = Engine.Current.ppk.HYGprintIncr;
            Catchment = PrepForCalcHYG(header, InputData);
            CalculateImpl(header, Catchment, InputData);
        }

        protected ICatchment Catchment { get; private set; }

        /// <summary>
        /// Files a catchment's computed hydrograph (Q, 1-based, starting at tHYGstart every
        /// tHYGstep seconds) under the header's hydrograph number in a network run, or appends it
        /// to the hydrograph table otherwise, as the unit hydrograph calculators do.
        /// </summary>
        protected void StoreCatchmentHydrograph(IDataHeader header, CalcDataType h, double[] Q)
        {
            bool formOut = (Engine.Current.Network.ComputeNet.FormHYGout != null);
            h.FormHYGout = new DataHeader(DataType.CATCHMENT_INFO_1, header.OwnerID, header.ID, header.Label, header.Sublabel);
            h.tHYGend = h.tHYGstart + ((h.nHYGpts - 1) * h.tHYGstep);

            if (Engine.Current.ComputeNetwork)
            {
                Engine.Current.HygTableData.AddHYGpointer(header.HYGnum, formOut, false, false, h);
                Engine.Current.HygTableData.AddArraytoTable(header.HYGnum, h, Q);
            }
            else
            {
                Engine.Current.HygTableData.AddtoHYGtable(formOut, false, false, h, Q);
            }
        }

        protected abstract ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData);

        protected abstract void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType InputData);

        #endregion
    }
}
