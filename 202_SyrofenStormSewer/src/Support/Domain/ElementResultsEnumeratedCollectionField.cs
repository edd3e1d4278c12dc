/*
 * Column wrapper for enumerated fields: it reads by row index through the base class and returns
 * the wrapped field's enumerated members unchanged. The wrapped field must implement
 * IEnumeratedField.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System.Data;
  using Syrofen.Domain;
  using Syrofen.Support.Support;

  public class ElementResultsEnumeratedCollectionField : ElementResultsCollectionFieldBase, IEnumeratedField {

    public ElementResultsEnumeratedCollectionField(DataTable parentTable, IField field, int columnWidth) : base(parentTable, field, columnWidth) {
    }

    #region IEnumeratedField Members
    public IEnumeratedMember[] GetEnumeratedMembers() {
      return ((IEnumeratedField)Field).GetEnumeratedMembers();
    }
    #endregion
  }
}
