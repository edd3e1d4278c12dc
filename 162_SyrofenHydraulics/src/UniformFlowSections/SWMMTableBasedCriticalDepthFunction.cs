/*
 * Gives the CriticalDepthFunction base the flow area and top width of any table-based section,
 * such as EggTableBasedSection, at the inherited m_Depth.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class SWMMTableBasedCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public SWMMTableBasedCriticalDepthFunction(SWMMTableBasedSectionBase section,
                                               double discharge,
                                               double rise) : base(discharge)
    {
      // The caller passes both the section and the rise. Each geometry call uses this stored rise,
      // not one read from the section, with the current depth second.
      m_Section = section;
      m_Discharge= discharge;
      m_Rise = rise;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        return m_Section.CalculateFlowArea(m_Rise, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return m_Section.CalculateTopWidth(m_Rise, m_Depth);
      }
    }

    double                  m_Rise;
    SWMMTableBasedSectionBase   m_Section;
  }
}
