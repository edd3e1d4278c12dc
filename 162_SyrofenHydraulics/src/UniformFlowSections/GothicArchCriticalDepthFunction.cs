/*
 * Gives the CriticalDepthFunction base the flow area and top width of a gothic-arch section at the
 * inherited m_Depth, using the rise fixed at construction.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class GothicArchCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public GothicArchCriticalDepthFunction(double discharge,double rise)
      : base(discharge)
    {
      m_Discharge = discharge;
      m_Rise = rise;
      m_GothicArchSection = new GothicArchSection();
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // The section object is built without dimensions, and the rise and current depth are
        // passed on each call, so every read reflects the depth in effect at that moment.
        return m_GothicArchSection.CalculateFlowArea(m_Rise, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return m_GothicArchSection.CalculateTopWidth(m_Rise, m_Depth);
      }
    }

    GothicArchSection m_GothicArchSection;
    double            m_Rise;
  }
}
