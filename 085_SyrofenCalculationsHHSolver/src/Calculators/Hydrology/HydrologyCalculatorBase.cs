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
            Engine.Current.SetLoadedForm(DataType.Hydrograph, header);

            InputData.tHYGstep = Engine.Current.ppk.HYGprintIncr;
            Catchment = PrepForCalcHYG(header, InputData);
            CalculateImpl(header, Catchment, InputData);
        }

        protected ICatchment Catchment { get; private set; }

        protected abstract ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData);

        protected abstract void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType InputData);

        #endregion
    }
}
