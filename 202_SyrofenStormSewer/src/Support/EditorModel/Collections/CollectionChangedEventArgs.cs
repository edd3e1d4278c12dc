using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewer.Support.EditorModel.Collections
{
  /// <summary>
  /// Provides event handlers with information about an element that has also
  /// experienced an addition, modification or deletion of table rows.
  /// </summary>
  public class CollectionChangedEventArgs : DomainElementsChangedEventArgs
  {
    /// <summary>
    /// Constructs the additional arguments relevant to tabular collections of
    /// elements.
    /// </summary>
    public CollectionChangedEventArgs(int elementTypeID, int elementID,
                                      ElementChangeType changeType,
                                      HmIDCollection positions,
                                      IList<string> attributes, IDomainProject project) : 
      base(elementTypeID, changeType, null, null, project)
    {
      ElementID = elementID;
      Positions = positions;
      // Attributes is null for Add, Delete and Restore notices sent through
      // CollectionEventChannel; only Modify supplies column names.
      Attributes = attributes;
    }

    /// <summary>
    /// GetData the ID of the element that experienced table changes.
    /// </summary>
    public int ElementID { get; private set; }

    /// <summary>
    /// GetData the positions (as 1-based index/row ID) of the records that
    /// experienced changes. These can be the new positions in the case of an
    /// <see cref="ElementChangeType.ElementsAdded" /> change or <see cref="ElementChangeType.ElementsRestored" />
    /// change, or the former position in the case of a <see cref="ElementChangeType.Delete" />
    /// change.
    /// </summary>
    public HmIDCollection Positions { get; private set; }

    /// <summary>
    /// GetData a list of column names where changes are present affiliated with 
    /// an overall <see cref="ElementChangeType.Modify" /> change type.
    /// </summary>
    public IList<string> Attributes { get; private set; }
  }

}
