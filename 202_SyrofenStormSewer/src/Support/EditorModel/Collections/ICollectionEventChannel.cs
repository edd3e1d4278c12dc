using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.EditorModel.Collections
{
  /// <summary>
  /// Identifies event handlers and notification responders for when a user
  /// has experienced table changes in a collection attribute of an element.
  /// </summary>
  public interface ICollectionEventChannel
  {
    /// <summary>
    /// Event handle when an element has experienced new table changes.
    /// </summary>
    event DomainElementsChangeHandler ElementsChanged;

    /// <summary>
    /// Notifies event handlers that new table rows have been added.
    /// </summary>
    void NotifyRowsAdded(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project);

    /// <summary>
    /// Notifies event handlers that table rows have been modified.
    /// </summary>
    void NotifyRowsModified(int elementTypeID, int elementID, HmIDCollection positions, IList<string> attributes, IDomainProject project);

    /// <summary>
    /// Notifies event handlers that table rows have been removed.
    /// </summary>
    void NotifyRowsRemoved(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project);

    /// <summary>
    /// Notifies event handlers that table rows have been restored.
    /// </summary>
    void NotifyRowsRestored(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project);
  }

}
