/*
 * Output element for the time-variant header section, owning one TimeVariantHeader that the LID
 * results writer fills with start, increment, end and step count and hands to its results output.
 */
namespace Syrofen.Calculations.SWMM5.Output
{
    #region Using Directives

    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Support.Common;

    #endregion //Using Directives

    public class LIDTimeVariantHeaderOutput : HHOutputElementBase, ITimeVariantHeaderOutput
    {
        public LIDTimeVariantHeaderOutput(object uid, int modelingElementType, int elementTypeID, int id)
            : base(DataType.FRMNONE, uid, modelingElementType, elementTypeID, id)
        {
            TimeVariantHeader = new TimeVariantHeader();
        }

        /// <summary>
        /// Each access builds a new instance with key "NULL" and zero IDs, so no two callers share
        /// one.
        /// </summary>
        public static LIDTimeVariantHeaderOutput NULL
        {
            get
            {
                return new LIDTimeVariantHeaderOutput("NULL", 0, 0, 0);
            }
        }

        public override OutputSectionType SectionType
        {
            get { return OutputSectionType.TimeVariantHeader; }
        }

        public ITimeVariantHeader TimeVariantHeader { get; private set; }
    }
}
