/*
 * Edits classic Windows Forms MenuItem menus for the shared MenuItemEditorBase logic. New items
 * are TaggedMenuItem objects that carry a tag and a click handler. They are inserted at a given
 * position in the parent MenuItem's sub-items. A MenuItem with the text "-" is the separator,
 * which Windows Forms draws as a divider line. Group-location insertion does nothing, and submenu
 * creation returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class DotNetMenuItemEditor : MenuItemEditorBase
  {
    #region Constructors

    public DotNetMenuItemEditor(MenuItem amenuitemParent, MenuItem amenuitemStart, MenuItem amenuitemStop,
      EventHandler aeventhandler, IGlobalUserOptions aoptions)
      : base(amenuitemParent, amenuitemStart, amenuitemStop, aeventhandler, aoptions)
    {
    }
    #endregion

    #region IMenuItemEditor Members

    public override void AddItem(object aoItem, IList ailist, int aiIndex)
    {
      // The list must be a Menu.MenuItemCollection and the item a MenuItem, or the casts throw.
      Menu.MenuItemCollection menuitemcollectionSubMenu = (Menu.MenuItemCollection)ailist;
      menuitemcollectionSubMenu.Add(aiIndex, (MenuItem)aoItem);
    }

    public override object NewItem(string asText, EventHandler ahandler, object aoTag)
    {
      TaggedMenuItem menuitem = new TaggedMenuItem(asText, ahandler);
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
      // The parent object given to the constructor must be a MenuItem for this cast to succeed.
      get { return ((MenuItem)m_objectParent).MenuItems; }
    }

    protected override object NewSeparatorItem()
    {
      return new MenuItem("-");
    }
  }
}
