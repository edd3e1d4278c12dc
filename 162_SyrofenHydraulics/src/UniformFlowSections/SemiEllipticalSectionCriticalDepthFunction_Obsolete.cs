/*
 * Gives the CriticalDepthFunction base the flow area and top width of a semi-elliptical section at
 * the inherited m_Depth and the fixed rise. The Obsolete attribute has its error flag set, so any
 * code that references this class fails to compile.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
  using System;


  //************************************************************************************************
  [System.Obsolete("replaced with table-function", true)]
  public class SemiEllipticalSectionCriticalDepthFunction_Obsolete : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public SemiEllipticalSectionCriticalDepthFunction_Obsolete(double discharge, double rise)
      : base(discharge)
    {
      m_UniformFlowSection = new SemiEllipticalSection();
      m_Discharge = discharge;
      m_Rise = rise;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // The field is typed as IUniformFlowSection and cast back to SemiEllipticalSection on each
        // read. Only the constructor assigns it, so the cast holds.
        return ((SemiEllipticalSection)m_UniformFlowSection).CalculateFlowArea(m_Rise, m_Depth);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        return ((SemiEllipticalSection)m_UniformFlowSection).CalculateTopWidth(m_Rise, m_Depth);
      }
    }

    double                m_Rise;
    IUniformFlowSection   m_UniformFlowSection;
  }
}
