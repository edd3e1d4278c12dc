/*
 * Wraps a time-variant header as a solver output element of the time-variant header section. The
 * constructor always creates a fresh, empty TimeVariantHeader and fixes the data type to Null.
 */
#region Dependencies

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Common;

#endregion

namespace Syrofen.Calculations.HHSolver.Output.Common
{
    public class TimeVariantHeaderOutput : HHOutputElementBase, ITimeVariantHeaderOutput
    {
        #region Construction

        public TimeVariantHeaderOutput(object uid, int modelingElementType, int elementTypeId, int id) :
            base(DataType.Null, uid, modelingElementType, elementTypeId, id)
        {
            TimeVariantHeader = new TimeVariantHeader();
        }

        #endregion

        #region Static Members
        /// <summary>
        /// Each read builds a new instance with uid "NULL" and zero ids. Two reads therefore never
        /// return the same object, and changes to one do not reach the other.
        /// </summary>
        public static TimeVariantHeaderOutput NULL
        {
            get { return new TimeVariantHeaderOutput("NULL", 0, 0, 0); }
        } 
        #endregion

        #region IHHOutputElement Members

        public ITimeVariantHeader TimeVariantHeader { get; private set; }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.TimeVariantHeader; }
        }

        #endregion
    }
}
