/*
 * Holds two CriticalDepthFunction subclasses for function-based shapes. One is a power-function
 * section defined by rise, span and n; the other is a modified basket-handle section defined by
 * rise and span. Each gives the base class flow area and top width at the inherited m_Depth,
 * calling its section with depth as the first argument.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  //************************************************************************************************
  public class PowerFunctionCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public PowerFunctionCriticalDepthFunction(double discharge
                                             ,double rise
                                             ,double span
                                             ,double n)
      : base(discharge)
    {
      // The section is built with rise, span and n, and the same three values are kept in fields
      // and passed again with the depth on every call.
      m_UniformFlowSection = new PowerFunctionSection(rise, span, n);
      m_Discharge = discharge;
      m_n = n;
      m_Rise = rise;
      m_Span = span;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // The field is typed as IUniformFlowSection and cast back to PowerFunctionSection on each
        // read; the cast holds because only the constructor assigns it. Arguments run depth, rise,
        // span, n.
        return ((PowerFunctionSection)m_UniformFlowSection).CalculateFlowArea(m_Depth,
                                                                              m_Rise,
                                                                              m_Span,
                                                                              m_n);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        // Top width takes the same depth, rise, span, n order, so both properties describe one
        // section at one depth.
        return ((PowerFunctionSection)m_UniformFlowSection).CalculateTopWidth(m_Depth,
                                                                              m_Rise,
                                                                              m_Span,
                                                                              m_n);
      }
    }

    double                m_n;
    double                m_Rise;
    double                m_Span;
    IUniformFlowSection   m_UniformFlowSection;
  }


  //************************************************************************************************
  //************************************************************************************************
  public class ModifiedBasketHandleSectionCriticalDepthFunction : CriticalDepthFunction
  {

    //----------------------------------------------------------------------------------------------
    public ModifiedBasketHandleSectionCriticalDepthFunction(double discharge
                                                           ,double rise
                                                           ,double span)
      : base(discharge)
    {
      // Unlike the power-function case, the section is created without dimensions, so rise and
      // span reach it only through the per-call arguments.
      m_UniformFlowSection = new ModifiedBasketHandleSection();
      m_Discharge = discharge;
      m_Rise = rise;
      m_Span = span;
    }

    //----------------------------------------------------------------------------------------------
    protected override double FlowArea
    {
      get
      {
        // Depth comes first, then rise and span. The cast back to ModifiedBasketHandleSection
        // holds because only the constructor assigns the field.
        return ((ModifiedBasketHandleSection)m_UniformFlowSection).CalculateFlowArea(m_Depth,
                                                                                     m_Rise,
                                                                                     m_Span);
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override double TopWidth
    {
      get
      {
        // Top width uses the same depth, rise, span order.
        return ((ModifiedBasketHandleSection)m_UniformFlowSection).CalculateTopWidth(m_Depth,
                                                                                     m_Rise,
                                                                                     m_Span);
      }
    }

    double                m_Rise;
    double                m_Span;
    IUniformFlowSection   m_UniformFlowSection;
  }
}
