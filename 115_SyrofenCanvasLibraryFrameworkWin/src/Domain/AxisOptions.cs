/*
 * Holds one axis's scale, direction, range and increment settings, saves them as attributes of a
 * single XML element, and copies them between instances. Write emits an element named by Name with
 * every option as a "Horiz_"-prefixed attribute. Read first moves the reader with NextContentNode
 * and then reads the same attributes back. Missing increment attributes fall back to
 * DefaultMetricIncrement and DefaultUSIncrement, so a caller that wants defaults other than zero
 * must set those two properties before calling Read. Clone and CopyFrom move the eight option
 * fields but leave the default increments untouched.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
  public class AxisOptions : IAxisOptions
  {
    /// <summary>
    /// A new instance scales automatically and steps by 1 in both unit systems; the scales,
    /// direction, range and both default increments start at zero.
    /// </summary>
    public AxisOptions()
    {
      AutomaticScaling = true;
      MetricIncrement = 1;
      USIncrement = 1;
    }

    #region IStorageAtom Members

    public void Write( IStorageWriteStream astream )
    {
      // The cast throws InvalidCastException when the stream is not an XML writer.
      IStorageXmlWriteStream xmlwriter = (IStorageXmlWriteStream)astream;
      xmlwriter.WriteStartElement(Name);
      xmlwriter.WriteAttribute("Horiz_MetricScale", MetricScale);
      xmlwriter.WriteAttribute("Horiz_USScale", USScale);
      xmlwriter.WriteAttribute("Horiz_DirectionType", DirectionType);
      xmlwriter.WriteAttribute("Horiz_AutomaticScaling", AutomaticScaling);
      xmlwriter.WriteAttribute("Horiz_Minimum", Minimum);
      xmlwriter.WriteAttribute("Horiz_Maximum", Maximum);
      xmlwriter.WriteAttribute("Horiz_MetricIncrement", MetricIncrement);
      xmlwriter.WriteAttribute("Horiz_USIncrement", USIncrement);
      xmlwriter.WriteEndElement();
    }

    public void Read( IStorageReadStream astream, int aiVersion )
    {
      IStorageXmlReadStream xmlreader = (IStorageXmlReadStream)astream;
      // Advances to the next content node so the attribute reads below apply to that element;
      // aiVersion is not consulted.
      xmlreader.NextContentNode();
      MetricScale = xmlreader.ReadDoubleAttribute("Horiz_MetricScale", 0);
      USScale = xmlreader.ReadDoubleAttribute("Horiz_USScale", 0);
      DirectionType = xmlreader.ReadIntAttribute("Horiz_DirectionType", 0);
      // A missing attribute leaves automatic scaling on, matching the constructor.
      AutomaticScaling = xmlreader.ReadBooleanAttribute("Horiz_AutomaticScaling", true);
      Minimum = xmlreader.ReadDoubleAttribute("Horiz_Minimum", 0);
      Maximum = xmlreader.ReadDoubleAttribute("Horiz_Maximum", 0);
      // Falls back to the default increment, which is zero unless set beforehand; for example,
      // with DefaultMetricIncrement set to 5 and no Horiz_MetricIncrement attribute,
      // MetricIncrement becomes 5 rather than the constructor's 1.
      MetricIncrement = xmlreader.ReadDoubleAttribute("Horiz_MetricIncrement", DefaultMetricIncrement);
      USIncrement = xmlreader.ReadDoubleAttribute("Horiz_USIncrement", DefaultUSIncrement);
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      // The new instance starts from the constructor's values and then has every option field
      // overwritten; its default increments remain zero.
      AxisOptions retval = new AxisOptions();
      retval.m_doubleMetricScale = this.m_doubleMetricScale;
      retval.m_doubleUSScale = this.m_doubleUSScale;
      retval.m_intDirectionType = this.m_intDirectionType;
      retval.m_boolAutomaticScaling = this.m_boolAutomaticScaling;
      retval.m_doubleMinimum = this.m_doubleMinimum;
      retval.m_doubleMaximum = this.m_doubleMaximum;
      retval.m_doubleMetricIncrement = this.m_doubleMetricIncrement;
      retval.m_doubleUSIncrement = this.m_doubleUSIncrement;
      return retval;
    }

    public void CopyFrom(object axisOptions)
    {
      // Any argument that is not an AxisOptions, null included, leaves this instance unchanged and
      // raises no error.
      AxisOptions retval = axisOptions as AxisOptions;
      if (retval == null)
      {
        return;
      }
      this.m_doubleMetricScale = retval.m_doubleMetricScale;
      this.m_doubleUSScale = retval.m_doubleUSScale;
      this.m_intDirectionType = retval.m_intDirectionType;
      this.m_boolAutomaticScaling = retval.m_boolAutomaticScaling;
      this.m_doubleMinimum = retval.m_doubleMinimum;
      this.m_doubleMaximum = retval.m_doubleMaximum;
      this.m_doubleMetricIncrement = retval.m_doubleMetricIncrement;
      this.m_doubleUSIncrement = retval.m_doubleUSIncrement;
    }

    #endregion

    #region IAxisOptions Members

    public double MetricScale
    {
      get { return m_doubleMetricScale; }
      set { m_doubleMetricScale = value; }
    }

    public double USScale
    {
      get { return m_doubleUSScale; }
      set { m_doubleUSScale = value; }
    }

    public int DirectionType
    {
      get { return m_intDirectionType; }
      set { m_intDirectionType = value; }
    }

    public bool AutomaticScaling
    {
      get { return m_boolAutomaticScaling; }
      set { m_boolAutomaticScaling = value; }
    }

    public double Minimum
    {
      get { return m_doubleMinimum; }
      set { m_doubleMinimum = value; }
    }

    public double Maximum
    {
      get { return m_doubleMaximum; }
      set { m_doubleMaximum = value; }
    }

    public double MetricIncrement
    {
      get { return m_doubleMetricIncrement; }
      set { m_doubleMetricIncrement = value; }
    }

    public double USIncrement
    {
      get { return m_doubleUSIncrement; }
      set { m_doubleUSIncrement = value; }
    }

    #endregion

    #region INamable Members

    public string Name
    {
      // Constant element name used by Write; changing it changes the stored XML.
      get { return "AxisOptions"; }
    }

    #endregion

    public double DefaultMetricIncrement
    {
      get { return m_doubleDefaultMetricIncrement; }
      set { m_doubleDefaultMetricIncrement = value; }
    }

    public double DefaultUSIncrement
    {
      get { return m_doubleDefaultUSIncrement; }
      set { m_doubleDefaultUSIncrement = value; }
    }

    #region Local member variables
    private double m_doubleMetricScale;
    private double m_doubleUSScale;

    private int m_intDirectionType;

    private bool m_boolAutomaticScaling;
    private double m_doubleMinimum;
    private double m_doubleMaximum;

    private double m_doubleMetricIncrement;
    private double m_doubleUSIncrement;
    private double m_doubleDefaultMetricIncrement;
    private double m_doubleDefaultUSIncrement; 
    #endregion
  }
}
