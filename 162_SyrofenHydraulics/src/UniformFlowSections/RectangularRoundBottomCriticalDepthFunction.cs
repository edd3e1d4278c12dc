/*
 * Gives the CriticalDepthFunction base the flow area and top width of a rectangle with a rounded
 * bottom, defined by rectangle height, span and bottom radius, at the inherited m_Depth.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class RectangularRoundBottomCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public RectangularRoundBottomCriticalDepthFunction(double discharge
                                                      ,double rectangleHeight
                                                      ,double span
                                                      ,double bottomRadius)
      : base(discharge)
    {
      m_Discharge = discharge;
      m_RectangleHeight = rectangleHeight;
      m_Span = span;
      m_BottomRadius = bottomRadius;
      m_Section = new RectangularRoundBottomSection(rectangleHeight, span, bottomRadius);
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // The section was built with the same dimensions, yet each call passes the stored height,
        // span and radius again, with depth last. All three fields are set only in the
        // constructor, so both sources agree.
        return m_Section.CalculateFlowArea(m_RectangleHeight, m_Span, m_BottomRadius, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return m_Section.CalculateTopWidth(m_RectangleHeight, m_Span, m_BottomRadius, m_Depth);
      }
    }

    double                         m_RectangleHeight;
    double                         m_Span;
    double                         m_BottomRadius;
    RectangularRoundBottomSection  m_Section;
  }
}
