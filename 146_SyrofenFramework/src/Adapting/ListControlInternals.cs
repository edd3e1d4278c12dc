/*
 * Event argument types for list controls. They carry which items changed and how, the value
 * committed from a combo selection, and, in a list-view variant, which item attribute changed.
 * Each type stores its constructor values and exposes them read-only.
 */
using System;

namespace Syrofen.Framework.Adapting
{
  /// <summary>
  /// Summary description for ItemsChangedEventArgs.
  /// </summary>
  public class ItemsChangedEventArgs : EventArgs
  {
    private ItemChangeType m_itemChangeType;
    /// <summary>
    /// The index list is kept by reference, not copied, so later changes the caller makes to it
    /// show through ItemIndices.
    /// </summary>
    private System.Collections.IList m_itemIndices;

    public ItemsChangedEventArgs( ItemChangeType aitemchangetype, System.Collections.IList aindices )
    {
      m_itemChangeType = aitemchangetype;
      m_itemIndices = aindices;
    }

    public ItemChangeType ItemChangeType { get { return m_itemChangeType; } }
    public System.Collections.IList ItemIndices { get { return m_itemIndices; } }
  }

  public class ComboSelectionCommittedEventArgs : System.EventArgs
  {
    private object m_value;
    public ComboSelectionCommittedEventArgs( object value )
    {
      m_value = value;
    }

    public object Value { get { return m_value; } }
  }

  public class ListViewItemsChangedEventArgs : ItemsChangedEventArgs
  {
    private ListViewItemAttributeChangeType m_itemAttributeChangeType;
    /// <summary>
    /// Hands the change type and indices to the base and adds only the attribute change type.
    /// </summary>
    public ListViewItemsChangedEventArgs(ItemChangeType aitemchangetype, System.Collections.IList aindices, ListViewItemAttributeChangeType aitemAttributeChangeType) : base( aitemchangetype, aindices )
    {
      m_itemAttributeChangeType = aitemAttributeChangeType;
    }

    public ListViewItemAttributeChangeType ItemAttributeChangeType { get { return m_itemAttributeChangeType; }  }
  }
}
