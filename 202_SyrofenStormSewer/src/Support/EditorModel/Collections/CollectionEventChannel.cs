using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using System.Collections.Generic;
using Syrofen.Framework.Application;
namespace Syrofen.StormSewer.Support.EditorModel.Collections
{
  /// <summary>
  /// Maps a specification of changes to an element table to the
  /// <see cref="CollectionChangedEventArgs" /> and proposal a change through the
  /// <see cref="ICollectionEventChannel.ElementsChanged" /> event handle.
  /// </summary>
  public class CollectionEventChannel : ICollectionEventChannel
  {
    #region ICollectionEventChannel Members

    /// <summary>
    /// Event handle when an element has experienced new table changes.
    /// </summary>
    public event DomainElementsChangeHandler ElementsChanged;

    /// <summary>
    /// Notifies event handlers that new table rows have been added.
    /// </summary>
    public void NotifyRowsAdded(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project)
    {
      // Add, Delete and Restore pass null attributes; only a Modify notice carries column names.
      OnElementsChanged(elementTypeID, elementID, ElementChangeType.ElementsAdded,
                        positions, null, project);
    }

    /// <summary>
    /// Notifies event handlers that table rows have been modified.
    /// </summary>
    public void NotifyRowsModified(int elementTypeID, int elementID, HmIDCollection positions,
                                                     IList<string> attributes, IDomainProject project)
    {
      OnElementsChanged(elementTypeID, elementID, ElementChangeType.ElementsModified,
                        positions, attributes, project);
    }

    /// <summary>
    /// Notifies event handlers that table rows have been removed.
    /// </summary>
    public void NotifyRowsRemoved(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project)
    {
      OnElementsChanged(elementTypeID, elementID, ElementChangeType.ElementsRemoved,
                        positions, null, project);
    }

    /// <summary>
    /// Notifies event handlers that table rows have been restored.
    /// </summary>
    public void NotifyRowsRestored(int elementTypeID, int elementID, HmIDCollection positions, IDomainProject project)
    {
      OnElementsChanged(elementTypeID, elementID, ElementChangeType.ElementsRestored,
                        positions, null, project);
    }

    #endregion

    /// <summary>
    /// Invokes the collection-level event with a message of type
    /// <see cref="CollectionChangedEventArgs" />.
    /// </summary>
    private void OnElementsChanged(int elementTypeID, int elementID, ElementChangeType changeType,
                                   HmIDCollection positions,
                                   IList<string> attributes, IDomainProject project)
    {
      // With no subscribers, no event args are built and the notice is dropped.
      if (ElementsChanged != null)
      {
        // The handler runs synchronously on the caller's thread, and an exception it throws
        // reaches the Notify method that called it.
        ElementsChanged(this, new CollectionChangedEventArgs(elementTypeID,
                                                       elementID, changeType,
                                                       positions,
                                                       attributes, project));
      }
    }
  }

}
