/*
 * Sets the report header for a time-of-concentration form and returns an empty result keyed to it.
 * The incoming header is cloned into Engine.Current.PrintHead. A "PRE" or "POST" sublabel sets the
 * matching tabulated storm runoff form type. The sublabel is then padded, the clone is added as a
 * report section, and a NullOutput is built from it.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;

namespace Syrofen.Calculations.HHSolver.Calculators.Common.TimeOfConcentration
{
    /// <summary>
    /// Calculator for Time of Concentration Form.
    /// </summary>
    public class TcCalculator : HHCalculatorBase
    {
        public TcCalculator()
        {
        }

        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, Domain.IHHElement element, params object[] args)
        {
            Engine.Current.PrintHead = dataHeader.Clone();

            // The exact, unpadded "PRE" or "POST" selects the form type. Any other value keeps the
            // cloned form type.
            if (Engine.Current.PrintHead.Sublabel == "PRE")
            {
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.Null_PreTabulatedStormRunoff);
            }
            else if (Engine.Current.PrintHead.Sublabel == "POST")
            {
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.Null_PostTabulatedStormRunoff);
            }
            
            // The sublabel is padded to six characters, for example "POST" becomes "POST  ".
            Engine.Current.PrintHead.Sublabel = Engine.Current.PrintHead.Sublabel.PadRight(6);

            Engine.Current.AddReportSection(Engine.Current.PrintHead);

            // Form type and key come from the adjusted clone. The element type and IDs come from
            // the original header.
            return new NullOutput(Engine.Current.PrintHead.FormType, Engine.Current.PrintHead.GetKey(), dataHeader.ModelingElementType, dataHeader.ElementTypeID, dataHeader.ID);
        }
    }
}
