/*
 * Gives an output element whose section is the null section, passing every constructor argument
 * straight to the base class. It carries nothing of its own beyond what the base stores.
 */
#region Dependencies

using Syrofen.Calculations.HHSolver.Domain;

#endregion

namespace Syrofen.Calculations.HHSolver.Output.Common
{
    public class NullOutput : HHOutputElementBase
    {
        #region Construction

        public NullOutput(DataType fType, object uid, int modelingElementType, int elementTypeId, int id)
            : base(fType, uid, modelingElementType, elementTypeId, id)
        {
        }

        #endregion

        #region IHHOutputElement

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.NullSection; }
        }

        #endregion
    }
}
