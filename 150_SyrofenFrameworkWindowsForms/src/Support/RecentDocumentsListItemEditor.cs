/*
 * Fills a ListViewEx with recent-document entries through the MenuItemEditorBase interface.
 * ReplaceItems clears the list and, when GlobalUserOptions shows recent files, adds one
 * ListViewItem per text together with the matching tag. Separators and group-location insertion
 * throw NotSupportedException, and submenus come back as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class RecentDocumentsListItemEditor : MenuItemEditorBase
  {
    #region Constructors
    public RecentDocumentsListItemEditor(object aitemParent, object aitemStart, object aitemStop,
      EventHandler aeventhandler, IGlobalUserOptions aoptions)
      : base(aitemParent, aitemStart, aitemStop, aeventhandler, aoptions)
    {
    }
    #endregion

    #region MenuItemEditorBase Members

    /// <summary>
    /// The tag list is read at the same positions as the text list, so it must be at least as long.
    /// Each item is inserted at index i, which equals the list's current count, so items keep the
    /// order of ailistText. When recent files are hidden, the list is still cleared.
    /// </summary>
    public override void ReplaceItems(IList ailistText, IList ailistTag)
    {
      int iMenuItemsInsertIndex = 0;

      IList ilist = ParentItems;

      ilist.Clear();

      if (ailistText.Count > 0 && GlobalUserOptions.RecentFilesVisible)
      {
        // generate the text for the new tem and create a tagged item.
        for (int i = 0, ii = iMenuItemsInsertIndex;
             i < ailistText.Count;
             i++, ++ii)
        {
          object oitemNew = NewItem((string)ailistText[i], m_eventhandler, ailistTag[i]);

          AddItem(oitemNew, ilist, ii);
        }
      }
    }

    public override void AddItem(object aoItem, int aiIndex, MenuItemGroupLocation groupLocation)
    {
      throw new NotSupportedException("void AddItem(object aoItem, int aiIndex, MenuItemGroupLocation groupLocation)");
    }

    /// <summary>
    /// An index past the end inserts at the front instead. For example, with three items, index 5
    /// puts the new item at position 0, while index 3 appends it.
    /// </summary>
    public override void AddItem(object aoItem, IList ailist, int aiIndex)
    {
      if (aiIndex > ailist.Count)
      {
        ((ListView.ListViewItemCollection)ailist).Insert(0, (ListViewItem)aoItem);
        return;
      }
      ((ListView.ListViewItemCollection)ailist).Insert(aiIndex, (ListViewItem)aoItem);
    }

    /// <summary>
    /// The handler is not attached, because a ListViewItem has no click event of its own.
    /// </summary>
    public override object NewItem(string asText, EventHandler ahandler, object aoTag)
    {
      ListViewItem loiNewItem = new ListViewItem(asText);
      loiNewItem.Tag = aoTag;

      return loiNewItem;
    }

    public override object NewSubMenu(string asText, object[] aoMenuItems, object tag)
    {
      return null;
    }
    #endregion

    #region Properties
    protected override IList ParentItems
    {
      get { return RecentDocuments.Items; }
    }

    private ListViewEx RecentDocuments
    {
      // The parent passed to the constructor must be a ListViewEx for this cast to succeed.
      get { return (ListViewEx)m_objectParent; }
    }

    protected override object NewSeparatorItem()
    {
      throw new NotSupportedException();
    }
    #endregion
  }
}
