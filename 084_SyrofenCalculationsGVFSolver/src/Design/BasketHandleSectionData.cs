/*
 * Gives the full-flow area of a basket handle conduit known only by its rise, and passes span to
 * the base as NaN.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    public class BasketHandleSectionData : ConduitSectionData
    {
        private BasketHandleTableBasedSection m_Section;

        public BasketHandleSectionData(double rise)
            : base(rise, double.NaN)
        {
            // The section is built once here, so a later Rise change reaches it only through the
            // arguments of the area call.
            this.m_Section = new BasketHandleTableBasedSection(rise);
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
