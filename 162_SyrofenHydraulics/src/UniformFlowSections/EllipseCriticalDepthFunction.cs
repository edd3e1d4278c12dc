/*
 * Critical-depth root function for an elliptical section: FlowArea and TopWidth evaluate the
 * ellipse at the depth last set by FGivenX.
 */
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class EllipseCriticalDepthFunction : CriticalDepthFunction
    {
        EllipseSection m_EllipseSection;

        private double m_VerticalAxis;
        private double m_HorizontalAxis;
        
        /// <summary>
        /// The constructor takes the horizontal axis first, while the EllipseSection calls take the
        /// vertical axis first. Keep that order when editing.
        /// </summary>
        public EllipseCriticalDepthFunction(double discharge, double horizontalAxis, double verticalAxis)
            : base(discharge)
        {
            m_Discharge = discharge;
            m_VerticalAxis = verticalAxis;
            m_HorizontalAxis = horizontalAxis;
            m_EllipseSection = new EllipseSection();
        }

        protected override double FlowArea
        {
            get 
            {
                return m_EllipseSection.CalculateFlowAreaGivenDepth(m_Depth, m_VerticalAxis, m_HorizontalAxis);
            }
        }
        protected override double TopWidth
        {
            get { return m_EllipseSection.CalculateTopWidthGivenDepth(m_Depth, m_VerticalAxis, m_HorizontalAxis); }
        }
    }
}
