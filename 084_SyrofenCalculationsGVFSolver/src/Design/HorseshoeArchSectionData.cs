/*
 * Gives the full-flow area of a horseshoe conduit sized by rise alone, and the base receives NaN
 * for span.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class HorseshoeArchSectionData : ConduitSectionData
    {
        private HorseshoeTableBasedSection m_Section;

        public HorseshoeArchSectionData(double rise)
            : base( rise, double.NaN)
        {
            // The section is kept for the object's life; a new Rise is passed to it on each area
            // read rather than used to rebuild it.
            this.m_Section = new HorseshoeTableBasedSection(rise);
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
