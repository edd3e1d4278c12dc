/*
 * Gives the CriticalDepthFunction base the flow area and top width of a basket-handle section at
 * the inherited m_Depth, using the rise fixed at construction. Both properties recompute through
 * BasketHandleSection on every read, so each value reflects the depth in effect at that moment and
 * nothing is cached between trial depths.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class BasketHandleCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public BasketHandleCriticalDepthFunction(double discharge,double rise)
      : base(discharge)
    {
      m_Discharge = discharge;
      m_Rise = rise;
      m_BasketHandleSection = new BasketHandleSection();
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        return m_BasketHandleSection.CalculateFlowArea(m_Rise, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return m_BasketHandleSection.CalculateTopWidth(m_Rise, m_Depth);
      }
    }

    BasketHandleSection m_BasketHandleSection;
    double              m_Rise;
  }
}
