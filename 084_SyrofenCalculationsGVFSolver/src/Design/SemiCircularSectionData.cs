/*
 * Gives the full-flow area of a semicircular conduit sized by rise alone, with span left as NaN.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class SemiCircularSectionData : ConduitSectionData
    {
        private SemiCircularTableBasedSection m_Section;

        public SemiCircularSectionData(double rise)
            : base(rise, double.NaN)
        {
            // The section is created once from the constructor's rise, and Area hands it the
            // current Rise each time it is read.
            this.m_Section = new SemiCircularTableBasedSection(rise);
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
