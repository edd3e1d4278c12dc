/*
 * Gives the full-flow area of a catenary arch conduit sized by rise alone, with span NaN in the
 * base.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class CatenarySectionData : ConduitSectionData
    {
        private CatenaryArchTableBasedSection m_Section;

        public CatenarySectionData(double rise)
            : base(rise, double.NaN)
        {
            // The section is built once from the constructor's rise, so later Rise changes reach
            // it only as arguments of the area call.
            this.m_Section = new CatenaryArchTableBasedSection(rise);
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
