/*
 * Gives the full-flow area of a semi-elliptical conduit from its rise alone. The inherited span is
 * left NaN, so Span reads NaN unless it is set.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
	/// <summary>
	/// Section data of a semi-elliptical conduit.
	/// </summary>
    public class SemiEllipticalSectionData : ConduitSectionData
    {
        private SemiEllipticalTableBasedSection m_Section;

        public SemiEllipticalSectionData(double rise)
            : base(rise, double.NaN)
        {
            // The section is built once, so later Rise edits reach it only as arguments of the
            // area call.
            this.m_Section = new SemiEllipticalTableBasedSection(rise);
        }

        public override double Area
        {
            get
            {
                double area = this.m_Section.CalculateFlowArea(this.Rise, this.Rise);
                return area;
            }
        }
    }
}
