/*
 * Column wrapper that adds nothing to the base class's row-index-to-ElementID reads.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System.Data;
  using Syrofen.Support.Support;

  public class ElementResultsStandardCollectionField : ElementResultsCollectionFieldBase {
    public ElementResultsStandardCollectionField(DataTable parentTable, IField field, int columnWidth) : base(parentTable, field, columnWidth) {
    }
  }
}
