/*
 * Gives the CriticalDepthFunction base the flow area and top width of an egg section at the
 * inherited m_Depth and the rise fixed at construction. Both properties call the static EggSection
 * geometry, so a depth at or below zero yields zero and a rise at or below zero throws.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class EggCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public EggCriticalDepthFunction(double discharge,double rise)
      : base(discharge)
    {
      m_Discharge = discharge;
      m_Rise = rise;
      m_EggSection = new EggTableBasedSection(rise);
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        return EggSection.CalculateFlowArea(m_Rise, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return EggSection.CalculateTopWidth(m_Rise, m_Depth);
      }
    }
    private EggTableBasedSection m_EggSection;
    private double               m_Rise;
  }
}
