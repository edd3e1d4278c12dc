/*
 * Gives the CriticalDepthFunction base the flow area and top width of an arch section built from
 * span and rise, evaluating both at the inherited m_Depth on every read.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class GenericArchCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public GenericArchCriticalDepthFunction(double discharge, double span, double rise)
      : base(discharge)
    {
      m_Discharge = discharge;
      m_VerticalAxis  = rise;
      m_HorizontalAxis = span;
      // The section takes span before rise, the reverse of this constructor's parameter order. The
      // properties pass m_Depth explicitly, so they do not rely on the FlowDepth value copied
      // here.
      m_Section = new GenericArchSection(m_HorizontalAxis, m_VerticalAxis);
      m_Section.FlowDepth = m_Depth;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        return m_Section.CalculateFlowAreaGivenDepth(m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return m_Section.CalculateTopWidthGivenDepth(m_Depth);
      }
    }
    GenericArchSection  m_Section;
    double              m_VerticalAxis;
    double              m_HorizontalAxis;
  }
}
