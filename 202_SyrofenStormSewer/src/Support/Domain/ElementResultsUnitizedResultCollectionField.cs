/*
 * Unitized column wrapper for result fields. It adds the IResultField members, each of which
 * delegates to the wrapped field with the same scenario id. Bulk lookup by element ids through
 * GetValuesForElementIDs is not offered and throws NotSupportedException.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System;
  using System.Data;
  using System.Collections;
  using Syrofen.Domain;
  using Syrofen.Support.Support;

  public class ElementResultsUnitizedResultCollectionField : ElementResultsUnitizedCollectionField, IResultField {
    public ElementResultsUnitizedResultCollectionField(DataTable parentTable, IField field, int columnWidth) : base(parentTable, field, columnWidth) {
    }

    #region IResultField Members
    /// <summary>
    /// The scenario id is passed through as is, with no row-index mapping, unlike the value reads
    /// inherited from the base class.
    /// </summary>
    public bool HasResults(int scenarioId) {
      return ((IResultField)Field).HasResults(scenarioId);
    }

    public bool IsActive(int scenarioId) {
      return ((IResultField)Field).IsActive(scenarioId);
    }

    public INumericalEngineType NumericalEngineType {
      get {
        return ((IResultField)Field).NumericalEngineType;
      }
    }

    public IResultRecordType ResultRecordType {
      get {
        return ((IResultField)Field).ResultRecordType;
      }
    }
    #endregion

    #region IResultField Members
    public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID) {
      throw new NotSupportedException("GetValuesForElementIDs not supported.");
    }
    #endregion

  }
}
