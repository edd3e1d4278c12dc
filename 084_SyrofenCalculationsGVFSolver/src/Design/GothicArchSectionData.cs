/*
 * Gives the full-flow area of a gothic arch conduit sized by rise alone, with span NaN in the
 * base.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class GothicArchSectionData : ConduitSectionData
    {
        private GothicTableBasedSection m_Section;

        public GothicArchSectionData(double rise)
            : base(rise, double.NaN)
        {
            // The section is built once here; the getter passes it the current Rise but never
            // rebuilds it.
            this.m_Section = new GothicTableBasedSection(rise);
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
