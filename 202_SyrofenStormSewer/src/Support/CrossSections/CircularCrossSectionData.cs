/*
 * Holds a circular cross section's diameter together with the formatter used to display it; both
 * are plain settable values with no checks.
 */
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.CrossSections
{
  public class CircularCrossSectionData
  {
    private double m_diameter;

    private NumericFormatter m_diameterNumericFormatter;

    /// <summary>
    /// Leaves the formatter null, so any caller that reads its DisplayUnit must set one first.
    /// </summary>
    public CircularCrossSectionData()
    {
      
    }

    public CircularCrossSectionData(double diameter, NumericFormatter diameterNumericFormatter)
    {
      m_diameter = diameter;
      m_diameterNumericFormatter = diameterNumericFormatter;
    }

    #region Properties

    public double Diameter
    {
      get { return m_diameter; }
      set { m_diameter = value; }
    }

    public NumericFormatter DiameterNumericFormatter
    {
      get { return m_diameterNumericFormatter; }
      set { m_diameterNumericFormatter = value; }
    }

    #endregion
  }
}
