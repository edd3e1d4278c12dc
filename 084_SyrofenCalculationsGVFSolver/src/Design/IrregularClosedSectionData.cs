using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.GVFSolver.Design
{
    /// <summary>
    /// Section data of an irregular closed conduit defined by widths and elevations.
    /// </summary>
    public class IrregularClosedSectionData : ConduitSectionData
    {
        /// <summary>
        /// Span stays NaN; rise is taken from the elevations.
        /// </summary>
        private IrregularClosedSection m_Section;
        double[] m_widths;
        double[] m_elevations;

        /// <summary>
        /// The arrays are kept as references and are not copied, so changing them later leaves the
        /// section out of step with the Widths and Elevations properties.
        /// </summary>
        public IrregularClosedSectionData(double[] widths, double[] elevations) : base( double.NaN, double.NaN)
        {
            this.m_Section = new IrregularClosedSection(widths, elevations);
            this.m_widths = widths;
            this.m_elevations = elevations;

            // The rise is set directly on the field because the base constructor received NaN.
            this.m_rise = this.m_Section.ComputeMaxRise(elevations);
        }

        /// <summary>
        /// Get full flow area.
        /// This is a read only property.
        /// </summary>
        public override double Area
        {
            get
            {
                double area = this.m_Section.ComputeFullArea();
                return area;
            }
        }

        public double[] Widths
        {
            get { return this.m_widths; }
        }

        public double[] Elevations
        {
            get { return this.m_elevations; }
        }
    }
}
