/*
 * Edits ToolStrip menus for the shared MenuItemEditorBase logic. New items are ToolStripMenuItems
 * with the click handler and tag set. They are inserted at a given position in the parent
 * ToolStripMenuItem's drop-down items. Separators are ToolStripSeparator instances. Group-location
 * insertion does nothing, and submenu creation returns null.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class ToolStripMenuItemEditor : MenuItemEditorBase
  {
    #region Constructors

    public ToolStripMenuItemEditor(ToolStripItem amenuitemParent, ToolStripItem amenuitemStart, ToolStripItem amenuitemStop,
      EventHandler aeventhandler, IGlobalUserOptions aoptions)
      : base(amenuitemParent, amenuitemStart, amenuitemStop, aeventhandler, aoptions)
    {
    }
    #endregion

    #region IMenuItemEditor Members

    /// <summary>
    /// Insert places the item before the one currently at aiIndex. The list must be a
    /// ToolStripItemCollection.
    /// </summary>
    public override void AddItem(object aoItem, IList ailist, int aiIndex)
    {
      ToolStripItemCollection toolstripitemcollectionSubMenu = (ToolStripItemCollection)ailist;
      toolstripitemcollectionSubMenu.Insert(aiIndex, (ToolStripItem)aoItem);
    }

    public override object NewItem(string asText, EventHandler ahandler, object aoTag)
    {
      ToolStripMenuItem menuitem = new ToolStripMenuItem(asText, null, ahandler);
      menuitem.Tag = aoTag;
      return menuitem;
    }
    #endregion

    public override void AddItem(object aoItem, int aiIndex, MenuItemGroupLocation groupLocation)
    {
    }

    public override object NewSubMenu(string asText, object[] aoMenuItems, object tag)
    {
      return null;
    }

    protected override IList ParentItems
    {
      // Although the constructor accepts any ToolStripItem, the parent must be a ToolStripMenuItem
      // for this cast to succeed.
      get { return ((ToolStripMenuItem)m_objectParent).DropDownItems; }
    }

    protected override object NewSeparatorItem()
    {
      return new ToolStripSeparator();
    }
  }
}
