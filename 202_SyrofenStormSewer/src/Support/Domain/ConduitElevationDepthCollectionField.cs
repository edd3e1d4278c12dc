/*
 * Exposes one conduit's elevation and depth table as a collection-valued field. A single list
 * manager is kept for the whole field, so the id passed to GetValue and SetValue is ignored and
 * every id sees the same table. GetValue creates an empty
 * ConduitElevationDepthCollectionFieldListManager the first time it is needed. SetValue swaps in
 * whatever manager the caller supplies. The bulk read and write methods throw
 * NotSupportedException.
 */
namespace Syrofen.StormSewer.Support.Domain {

  using System;
  using System.Collections;
  using Syrofen.Domain;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;

  /// <summary>Collection field holding the elevations and depths of a conduit.</summary>
  public class ConduitElevationDepthCollectionField : ICollectionField {

    #region Construction
    public ConduitElevationDepthCollectionField() {
    }
    #endregion

    #region ICollectionProperty implementation

    /// <summary>
    /// Lazy creation: the first read, or the first read after SetValue stored null, builds a new
    /// empty manager and keeps it for later calls.
    /// </summary>
    public object GetValue(int id) {
      if (m_cflm == null) {
        m_cflm = GetEmptyCollectionFieldListManager();
      }
      return m_cflm;
    }

    public IDictionary GetValues(HmIDCollection ids) {
      throw new NotSupportedException();
    }

    public IDictionary GetValues() {
      throw new NotSupportedException();
    }

    public ICollectionFieldListManager GetEmptyCollectionFieldListManager() {
      return new ConduitElevationDepthCollectionFieldListManager();
    }

    public void SetValues(SetValuesOperation operation, object value) {
      throw new NotSupportedException();
    }

    /// <summary>
    /// The value must be an ICollectionFieldListManager, or the cast throws InvalidCastException;
    /// the new manager replaces the old one for all ids.
    /// </summary>
    public void SetValue(int id, object value) {
      m_cflm = (ICollectionFieldListManager)value;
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
        return "ElevationDepths";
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
    /// Unlike GetValue, each read builds a separate new empty manager and does not touch the stored
    /// one.
    /// </summary>
    public object DefaultValue {
      get {
        return this.GetEmptyCollectionFieldListManager();
      }
    }

    #endregion

    #region Private Member Variables

    ICollectionFieldListManager m_cflm;

    #endregion

  }
}
