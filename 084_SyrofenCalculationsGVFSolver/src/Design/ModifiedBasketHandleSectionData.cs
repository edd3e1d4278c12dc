/*
 * Gives the full-flow area of a modified basket handle conduit from rise and span, which are
 * copied to both the base and the section.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class ModifiedBasketHandleSectionData : ConduitSectionData
    {
        private ModifiedBasketHandleSection m_Section;

        public ModifiedBasketHandleSectionData(double rise, double span)
            : base(rise, span)
        {
            this.m_Section = new ModifiedBasketHandleSection();
            this.m_Section.Rise = rise;
            this.m_Section.Span = span;
        }

        public override double Area
        {
            get
            {
                // Uses the base's current Rise and Span, while the section's own Rise and Span are
                // set only in the constructor.
                double area = this.m_Section.CalculateFlowArea(this.Rise, this.Rise, this.Span);
                return area;
            }
        }
    }
}
