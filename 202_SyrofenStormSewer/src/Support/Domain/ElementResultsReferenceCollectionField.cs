/*
 * Column wrapper for reference fields: row-index reads go through the base class, and
 * ReferencedElementManager comes straight from the wrapped field. The wrapped field must implement
 * IReferenceField, or the cast throws InvalidCastException.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System.Data;
  using Syrofen.Domain;
  using Syrofen.Support.Support;

  /// <summary>
  /// Summary description for ElementResultsReferenceCollectionField.
  /// </summary>
  public class ElementResultsReferenceCollectionField : ElementResultsCollectionFieldBase, IReferenceField {
    public ElementResultsReferenceCollectionField(DataTable parentTable, IField field, int columnWidth) : base(parentTable, field, columnWidth) {
    }

    #region IReferenceField Members
    public IModelingElementManager ReferencedElementManager {
      get {
        return ((IReferenceField)Field).ReferencedElementManager;
      }
    }
    #endregion
  }
}
