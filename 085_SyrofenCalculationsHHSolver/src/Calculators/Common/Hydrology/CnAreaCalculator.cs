/*
 * Records a curve number area form in the report and returns an empty result. The incoming header
 * is cloned into Engine.Current.PrintHead and added as a report section unchanged.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;

namespace Syrofen.Calculations.HHSolver.Calculators.Common.Hydrology
{
    /// <summary>
    /// Calculator for Curve Number Area Form.
    /// </summary>
    public class CnAreaCalculator : HHCalculatorBase
    {
        public CnAreaCalculator()
        {
        }

        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, Domain.IHHElement element, params object[] args)
        {
            Engine.Current.PrintHead = dataHeader.Clone();
            
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            // Unlike the rational and Tc forms, the form type and key come from the caller's
            // header.
            return new NullOutput(dataHeader.FormType, dataHeader.GetKey(), dataHeader.ModelingElementType, dataHeader.ElementTypeID, dataHeader.ID);
        }
    }
}
