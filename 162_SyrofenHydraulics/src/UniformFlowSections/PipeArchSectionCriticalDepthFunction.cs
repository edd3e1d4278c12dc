/*
 * Gives the CriticalDepthFunction base the flow area and top width of a pipe-arch section
 * described by rise, span, full area and bottom, corner and top radii. Each property evaluates the
 * section at the inherited m_Depth through one combined routine and keeps only the value it needs.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class PipeArchSectionCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public PipeArchSectionCriticalDepthFunction(double dischargeInCFS
                                               ,double riseInInches
                                               ,double spanInInches
                                               ,double flowAreaSqFeet
                                               ,double bottomDistanceInFeet
                                               ,double bottomRadiusInFeet
                                               ,double cornerRadiusInFeet
                                               ,double topRadiusInFeet)
      : base(dischargeInCFS)
    {
      // The section receives span before rise, the reverse of this constructor's order. Rise and
      // span are named in inches and the area and radii in feet, and all are passed on unchanged.
      m_PipeArchSection = new PipeArchSection(spanInInches,
                                              riseInInches,
                                              flowAreaSqFeet,
                                              bottomDistanceInFeet,
                                              bottomRadiusInFeet,
                                              cornerRadiusInFeet,
                                              topRadiusInFeet);
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        double wetPerimeter, flowArea, topWidth;
        // The routine fills wetted perimeter, area and top width together, so reading both
        // properties at one depth runs it twice.
        m_PipeArchSection.CalculateAREAAndWPGivenDepth(m_Depth, out wetPerimeter, out flowArea, out topWidth);
        return flowArea;
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        double wetPerimeter, flowArea, topWidth;
        m_PipeArchSection.CalculateAREAAndWPGivenDepth(m_Depth, out wetPerimeter, out flowArea, out topWidth);
        return topWidth;
      }
    }

    PipeArchSection m_PipeArchSection;
  }
}
