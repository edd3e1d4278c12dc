/*
 * Collection-valued field that exposes an ElementResultsCollectionFieldListManager. The
 * constructor creates that manager right away and keeps it for the life of the field. GetValue,
 * GetEmptyCollectionFieldListManager and DefaultValue all return that same instance whatever id is
 * passed. Writes through SetValue and SetValues change nothing.
 */
namespace Syrofen.StormSewer.Support.Domain {
  
  using System;
  using System.Collections;
  using Syrofen.Domain;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;

  public class ElementResultsCollectionField : ICollectionField {
    
    #region Construction
    /// <summary>
    /// The return value is thrown away; the call is made only so that m_cflm is filled before the
    /// first GetValue.
    /// </summary>
    public ElementResultsCollectionField() {
      this.GetEmptyCollectionFieldListManager();
    }
    #endregion

    #region ICollectionProperty implementation
    /// <summary>
    /// Returns the shared manager for every id and never creates one, so it relies on the
    /// constructor's eager call.
    /// </summary>
    public object GetValue(int id) {
      return m_cflm;
    }

    public IDictionary GetValues(HmIDCollection ids) {
      throw new NotSupportedException();
    }

    public IDictionary GetValues() {
      throw new NotSupportedException();
    }

    public ICollectionFieldListManager GetEmptyCollectionFieldListManager() {
      if (m_cflm == null) {
        m_cflm = new ElementResultsCollectionFieldListManager();
      }
      return m_cflm;
    }

    /// <summary>
    /// Both setters are empty, so callers cannot replace the manager held by this field.
    /// </summary>
    public void SetValues(SetValuesOperation operation, object value) {
    }

    public void SetValue(int id, object value) {
    }
    #endregion

    #region IField implementation
    public int Id {
      get {
        return 0;
      }
    }

    public string Notes {
      get {
        return string.Empty;
      }
      set {
      }
    }

    public string Name {
      get {
        return "ElementResultsCollection";
      }
    }

    public FieldDataType FieldDataType {
      get {
        return FieldDataType.Collection;
      }
    }

    public string Label {
      get {
        return TextManager.Current[Name];
      }
      set {
      }
    }

    public string Category {
      get {
        return string.Empty;
      }
      set {
      }
    }

    /// <summary>
    /// Returns the shared instance, so a default taken after AddElementID calls already contains
    /// those rows.
    /// </summary>
    public object DefaultValue {
      get {
        return this.GetEmptyCollectionFieldListManager();
      }
    }
    #endregion

    private IElementResultsCollectionFieldListManager m_cflm;
  }
}
