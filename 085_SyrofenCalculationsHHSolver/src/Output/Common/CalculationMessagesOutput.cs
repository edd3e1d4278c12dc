/*
 * Represents a solver output element that only places itself in the calculation-messages section.
 * It adds no data or behaviour of its own beyond what it hands to the base constructor.
 */
#region Dependencies

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Common;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Domain;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Calculations.HHSolver.Output.Common
{
    public class CalculationMessagesOutput : HHOutputElementBase
    {

        #region Construction

        public CalculationMessagesOutput(DataType fType, object uid)
            : base(DataType.MESSAGE_OUTPUT, uid, 0, 0, 0)
        { }

        #endregion

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.CalculationMessages; }
        }

    }
}
