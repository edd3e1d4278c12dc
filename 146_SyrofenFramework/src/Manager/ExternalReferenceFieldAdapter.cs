using System.Collections;
using System.Diagnostics;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
  {
  /// <summary>
  /// Wraps another edit field, forwarding everything to it except the label and the default, which
  /// this adapter supplies itself.
  /// </summary>
  public class ExternalReferenceFieldAdapter : IEditField
    {
    #region Construction/Destruction
    public ExternalReferenceFieldAdapter(IEditField internalField, string label, object defaultValue)
      {
      m_internalField = internalField;
      m_label = label;
      m_defaultValue = defaultValue;
      }
    #endregion

    #region IEditField members
    /// <summary>
    /// Some fields can be changed in bulk for a set of elements based on a BatchEditOperation.  An example is a field that represents 
    /// a collection of elements, such as a set of co-located elements on the drawing.  If the user wants to change 
    /// the value for this field, it might make sense to change the value for all the elmements, or just for one of them.
    /// </summary>
    public void SetValues(SetValuesOperation operation, object value)
      {
      InternalField.SetValues(operation, value);
      }

    public void SetValue(int id, object value)
      {
      InternalField.SetValue(id, value);
      }

    public object DefaultValue
      {
      get {return m_defaultValue;}
      }
    #endregion

    #region IField members
    public object GetValue(int id)
      {
      // A null from the wrapped field is replaced by the default given at construction, so callers
      // see null only when that default is itself null.
      object returnValue = InternalField.GetValue(id);
      if (returnValue == null)
        {
        returnValue = DefaultValue;
        }
      return returnValue;
      }

    public int Id
      {
      get{return InternalField.Id;}
      }

    public string Notes
      {
      get{return InternalField.Notes;}
      set{InternalField.Notes = value;}
      }
    /// <summary>
    /// Bulk reads bypass the default substitution that GetValue applies, so ids without a value may
    /// come back null or be absent.
    /// </summary>
    public IDictionary GetValues(HmIDCollection ids)
      {
      return InternalField.GetValues(ids);
      }
    public IDictionary GetValues()
      {
      return InternalField.GetValues();
      }

    public string Name
      {
      get{Debug.Assert(InternalField != null); return InternalField.Name;}
      }

    public FieldDataType FieldDataType
      {
      get{Debug.Assert(InternalField != null); return InternalField.FieldDataType;}
      }

    public string Label
      {
      // A null label falls back to the wrapped field's label; either key is looked up in the
      // current text table.
      get {return m_label == null ? TextManager.Current[InternalField.Label] : TextManager.Current[m_label]; }
      set { m_label = value; }
      }

    public string Category
      {
      get
        {
        return InternalField.Category;
        }
      set
        {
        InternalField.Category = value;
        }
      }
    #endregion

    #region Private Implementation
    private IEditField InternalField { get { return m_internalField; } }

    private IEditField m_internalField;
    private string m_label;
    private object m_defaultValue;
    #endregion
    }
  }
