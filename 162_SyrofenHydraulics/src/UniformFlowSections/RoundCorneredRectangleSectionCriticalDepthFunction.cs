/*
 * Gives the CriticalDepthFunction base the flow area and top width of a rectangle with rounded
 * corners, defined by span and corner radius, at the inherited m_Depth.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class RoundCorneredRectangleSectionCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public RoundCorneredRectangleSectionCriticalDepthFunction(double discharge
                                                             ,double span
                                                             ,double cornerRadius)
      : base(discharge)
    {
      m_Discharge = discharge;
      m_Span = span;
      m_CornerRadius = cornerRadius;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // These static calls take depth first, then span, then corner radius. No rise or section
        // object is kept, so the result depends only on those three values.
        return RoundCorneredRectangleSection.CalculateFlowArea(m_Depth,
                                                               m_Span,
                                                               m_CornerRadius);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        // Top width uses the same depth, span, corner-radius order as the area call.
        return RoundCorneredRectangleSection.CalculateTopWidth(m_Depth,
                                                               m_Span,
                                                               m_CornerRadius);
      }
    }
    double  m_CornerRadius;
    double  m_Span;
  }
}
