/*
 * Gives the CriticalDepthFunction base the flow area and top width of a rectangle over a
 * triangular bottom, defined by rise, span and triangle height, at the inherited m_Depth.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class RectangularTriangularBottomCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public RectangularTriangularBottomCriticalDepthFunction(double discharge
                                                           ,double rise
                                                           ,double span
                                                           ,double triangleHeight)
      : base(discharge)
    {
      m_Discharge = discharge;
      m_TriangleHeight = triangleHeight;
      m_Span = span;
      m_Rise = rise;
      // The section is built with rise, span and triangle height in that order, the same order
      // this constructor receives them after the discharge.
      aRectangularTriangularBottomSection = new RectangularTriangularBottomSection(rise, span, triangleHeight);
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // Each call passes the stored rise, span and triangle height followed by the current
        // depth, so area follows m_Depth without any cached state. These fields are set only in
        // the constructor and match the section's own dimensions.
        return aRectangularTriangularBottomSection.CalculateFlowArea(m_Rise,
                                                                     m_Span,
                                                                     m_TriangleHeight,
                                                                     m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        // Top width uses the same argument order as the area call.
        return aRectangularTriangularBottomSection.CalculateTopWidth(m_Rise,
                                                                     m_Span,
                                                                     m_TriangleHeight,
                                                                     m_Depth);
      }
    }

    double  m_Rise;
    double  m_Span;
    double  m_TriangleHeight;
    RectangularTriangularBottomSection aRectangularTriangularBottomSection;
  }
}
