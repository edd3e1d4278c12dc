/*
 * Gives the CriticalDepthFunction base the flow area and top width of a horseshoe-arch section at
 * the inherited m_Depth and the rise fixed at construction.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class HorseshoeArchSectionCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public HorseshoeArchSectionCriticalDepthFunction(double discharge, double rise)
      : base(discharge)
    {
      m_UniformFlowSection = new HorseshoeArchSection();
      m_Discharge = discharge;
      m_Rise = rise;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // The field is typed as IUniformFlowSection, so each read casts it back to
        // HorseshoeArchSection. The cast holds because the constructor is the only place that
        // assigns it.
        return ((HorseshoeArchSection)m_UniformFlowSection).CalculateFlowArea(m_Rise, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return ((HorseshoeArchSection)m_UniformFlowSection).CalculateTopWidth(m_Rise, m_Depth);
      }
    }

    double                m_Rise;
    IUniformFlowSection   m_UniformFlowSection;
  }
}
