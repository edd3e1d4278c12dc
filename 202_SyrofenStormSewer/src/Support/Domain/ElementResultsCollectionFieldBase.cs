/*
 * Base class for column wrappers over a results DataTable. Each wrapper holds an underlying IField
 * and the parent table, and treats the ids it receives as row indexes into that table. Before
 * delegating, it turns each row index into the row's ElementID. Name, label, notes and the other
 * metadata are passed straight through to the underlying field. ColumnWidth is the only state the
 * wrapper owns.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System;
  using System.Collections;
  using System.Data;
  using Syrofen.Domain;
  using Syrofen.Support.Support;

  /// <summary>
  /// base class for ElementResultsCollectionFieldBase.
  /// </summary>
  public abstract class ElementResultsCollectionFieldBase : IElementResultsCollectionField {

    #region Construction

    public ElementResultsCollectionFieldBase(DataTable parentTable, IField field, int columnWidth) {
      m_parentTable = parentTable;
      m_field = field;
      m_intColumnWidth = columnWidth;
    }
    #endregion

    #region IField Members

    /// <summary>
    /// The id is a row position, not an element id: it goes through ElementIdAt, and the resulting
    /// ElementID is the key passed to the underlying field.
    /// </summary>
    public virtual object GetValue(int id) {
      return Field.GetValue(ElementIdAt(id));
    }

    /// <summary>
    /// The result is re-keyed by row index, and indexes whose element has no value are left out.
    /// For example, if rows 0 and 2 hold elements 17 and 42 and the field returns only {17: a}, the
    /// result is {0: a}.
    /// </summary>
    public virtual IDictionary GetValues(HmIDCollection ids) {
      HmIDCollection elementIds = ElementIdsAt(ids);
      IDictionary values = Field.GetValues(elementIds);
      IDictionary result = new Hashtable(ids.Count);
      for (int i = 0; i < ids.Count; i++) {
        if (values.Contains(elementIds[i])) {
          result[ids[i]] = values[elementIds[i]];
        }
      }
      return result;
    }

    /// <summary>
    /// Passed through unchanged, so these keys are element ids rather than row indexes.
    /// </summary>
    public virtual IDictionary GetValues() {
      return Field.GetValues();
    }

    public int Id {
      get { return Field.Id; }
    }

    public string Notes {
      get { return Field.Notes; }
      set { Field.Notes = value; }
    }

    public string Name {
      get { return Field.Name; }
    }

    public FieldDataType FieldDataType {
      get { return Field.FieldDataType; }
    }

    public string Label {
      get { return Field.Label; }
      set { Field.Label = value; }
    }

    public string Category {
      get { return Field.Category; }
      set { Field.Category = value; }
    }

    #endregion

    #region IElementResultsCollectionField Members

    public int ColumnWidth {
      get {return m_intColumnWidth;}
      set {m_intColumnWidth = value;}
    }

    #endregion

    #region Implementation

    /// <summary>
    /// The ElementID column must hold boxed ints for the cast to work; an index outside the table
    /// makes the Rows indexer throw.
    /// </summary>
    protected int ElementIdAt(int index) {
      return (int)ParentTable.Rows[index]["ElementID"];
    }

    protected HmIDCollection ElementIdsAt(HmIDCollection ids) {
      HmIDCollection result = new HmIDCollection(ids.Count);
      for (int i = 0; i < ids.Count; i++) {
        result.Add(ElementIdAt(ids[i]));
      }
      return result;
    }

    #endregion

    #region Member variables

    DataTable m_parentTable;
    int m_intColumnWidth;

    protected DataTable ParentTable { get { return m_parentTable; } }
    protected IField Field { get { return m_field; } }
    IField m_field;

    #endregion

  }
}
