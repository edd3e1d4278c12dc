/*
 * Gives the CriticalDepthFunction base the flow area and top width of a semicircular section at
 * the inherited m_Depth, through the static SemiCircleSection functions.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class SemiCircleCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public SemiCircleCriticalDepthFunction(double discharge, double radius)
      : base(discharge)
    {
      m_Discharge= discharge;
      // The radius is kept in m_Rise and passed as the first argument to SemiCircleSection, the
      // same form EggSection uses for its top arc.
      m_Rise = radius;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        return SemiCircleSection.CalculateFlowArea(m_Rise, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return SemiCircleSection.CalculateTopWidth(m_Rise, m_Depth);
      }
    }
    double m_Rise;
  }
}
