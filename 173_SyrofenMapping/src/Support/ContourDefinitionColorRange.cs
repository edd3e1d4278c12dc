/*
 * Holds one entry of a contour color map, made of a threshold value and a color packed as an ARGB
 * integer. It reads and writes both as XML attributes through the storage streams. It compares
 * entries by value, so an ArrayList of them sorts into ascending order.
 */
using System;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
  /// <summary>
  /// Summary description for ContourDefinitionColorRange.
  /// </summary>
  public class ContourDefinitionColorRange : IStorageAtom, INamable, System.IComparable
  {
    #region Fields
    private double m_value;
    /// <summary>
    /// Kept as the int from Color.ToArgb, and turned back into a color with Color.FromArgb by the
    /// code that uses it.
    /// </summary>
    private int m_color;
    #endregion

    #region Public Constructors
    /// <summary>
    /// Public constructor
    /// </summary>
    public ContourDefinitionColorRange()
      : this(0, System.Drawing.Color.Black.ToArgb())
    {
    }

    /// <summary>
    /// Public constructor
    /// </summary>
    public ContourDefinitionColorRange(double value, int color)
    {
      m_value = value;
      m_color = color;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Color range value
    /// </summary>
    public double Value
    {
      get
      {
        return m_value;
      }
      set
      {
        m_value = value;
      }
    }
    
    /// <summary>
    /// Color range color
    /// </summary>
    public int Color
    {
      get
      {
        return m_color;
      }
      set
      {
        m_color = value;
      }
    }

    #endregion

    #region INamable implementation

    public string Name
    {
      get
      {
        return "ContourDefinitionColorRange";
      }
    }

    #endregion

    #region IStorageAtom implementation

    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream) astream;

      xmlWriteStream.WriteAttribute("Value", m_value);
      xmlWriteStream.WriteAttribute("Color", m_color);
    }

    public void Read(IStorageReadStream astream, int aiVersion)
    {
      IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream) astream;

      m_value = xmlReadStream.ReadDoubleAttribute("Value", 0);
      // A missing Color attribute falls back to opaque black and a missing Value to 0, the same as
      // the parameterless constructor.
      m_color = xmlReadStream.ReadIntAttribute("Color", System.Drawing.Color.Black.ToArgb());
    }

    #endregion

    #region IComparable Implementation

    /// <summary>
    /// Compares color ranges by value
    /// </summary>
    public int CompareTo(object obj) 
    {
      // Anything that is not a color range throws ArgumentException, null included, because the is
      // test fails for null.
      if (!(obj is ContourDefinitionColorRange))
        throw new ArgumentException();
      else 
      {
        // Only the sign of the difference is returned, so a small gap such as 0.3 still orders the
        // pair. For 2.5 against 4.0 the result is -1.5, which gives -1. A NaN value makes both
        // tests false, so it compares equal to everything.
        double diff = this.Value - ((ContourDefinitionColorRange)obj).Value;
        if (diff < 0)
          return -1;
        else if (diff > 0)
          return 1;
        return 0;
      }
    }

    #endregion
  }
}
