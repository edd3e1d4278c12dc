/*
 * Sets the report header for a rational-method area form and returns an empty result keyed to it.
 * Calculate clones the incoming header into the shared Engine.Current.PrintHead. A "PRE" or "POST"
 * sublabel switches the clone to the matching rational storm runoff form type. The sublabel is
 * then padded, the clone is added as a report section, and a NullOutput is built from it.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;

namespace Syrofen.Calculations.HHSolver.Calculators.Common.Hydrology
{
    /// <summary>
    /// Calculator for C Method tributary Area Form.
    /// </summary>
    public class CAreaCalculator : HHCalculatorBase
    {
        public CAreaCalculator()
        {
        }

        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
        {
            Engine.Current.PrintHead = dataHeader.Clone();

            // The sublabel is compared before padding, so only exact "PRE" or "POST" change the
            // form type. Any other sublabel keeps the form type it was cloned with.
            if (Engine.Current.PrintHead.Sublabel == "PRE")
            {
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.Null_PreRationalStormRunoff);
            }
            else if (Engine.Current.PrintHead.Sublabel == "POST")
            {
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.Null_PostRationalStormRunoff);
            }

            // The sublabel is padded with spaces to six characters, for example "PRE" becomes "PRE
            // ", before the report section is added.
            Engine.Current.PrintHead.Sublabel = Engine.Current.PrintHead.Sublabel.PadRight(6);
            
            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            // Form type and key come from the adjusted clone, not from the caller's header.
            return new NullOutput(Engine.Current.PrintHead.FormType, Engine.Current.PrintHead.GetKey(), dataHeader.ModelingElementType, dataHeader.ElementTypeID, dataHeader.ID);
        }
    }
}
