namespace Syrofen.ModelBuilder.Support
{
  #region References
  using System;
  #endregion

  /// <summary>
  /// HmArrayListRow implments the IArrayListRow interface.
  /// HmArrayListRow contains a label and set of value that are placed in a grid.
  /// </summary>
  public class HmArrayListRow : IArrayListRow
  {
    #region Class Properties

    private object m_value;
    private string m_label;
    private object m_secondaryValue;

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="avalue">object to be looked up with label</param>
    /// <param name="alabel">label for object</param>
    public HmArrayListRow(object avalue, string alabel) : this(avalue, alabel, null)
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="avalue">object to be looked up with label</param>
    /// <param name="alabel">label for object</param>
    /// <param name="secondaryValue">secondary information about the row</param>
    public HmArrayListRow(object avalue, string alabel, object secondaryValue) 
    {
      // The secondary value stays null when the two-argument constructor is used.
      m_value = avalue;
      m_label = alabel;
      m_secondaryValue = secondaryValue;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Object value of the row.
    /// </summary>
    public object Value 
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
    /// Label for row
    /// </summary>
    public string Label 
    {
      get 
      {
        return m_label;
      }
      set 
      {
        m_label = value;
      }
    }

    /// <summary>
    /// Returns the label when called ToString()
    /// </summary>
    /// <returns>string image of the object</returns>
    public override string ToString()
    {
      // Grids and list controls that display rows through ToString show the label, so the label is
      // what appears on screen.
      return this.Label;
    }

    /// <summary>
    /// Any secondary information about the element in the row.
    /// </summary>
    public object SecondaryValue
    {
      get
      {
        return m_secondaryValue;
      }
      set
      {
        m_secondaryValue = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Compare the labels of two objects
    /// </summary>
    /// <param name="compare">other object</param>
    /// <returns>comparison result</returns>
    /// <seealso cref="System.IComparable.CompareTo(Object)">System.IComparable.CompareTo Interface</seealso>
    public virtual int CompareTo(Object compare) 
    {
      // The cast throws InvalidCastException when compare is not an HmArrayListRow, and a null
      // Label on this row throws NullReferenceException.
      HmArrayListRow c = (HmArrayListRow) compare;
      // Ordering is culture-sensitive and case-sensitive, so a sort follows the current culture's
      // rules for text.
      return this.Label.CompareTo(c.Label);
    }

    #endregion
  }
}
