/*
 * Replaces the menu items lying between two marker items of a parent menu with a newly generated
 * list. Subclasses supply the parent's item list and the creation and insertion of items.
 * ReplaceItems removes everything strictly between the start and stop markers. It then inserts one
 * item per text, with the shared handler and the matching tag, followed by a separator.
 */
using System;
using System.Collections;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public abstract class MenuItemEditorBase : IMenuItemEditor
	{		
		public MenuItemEditorBase(object aitemParent, object aitemStart, 
			object aitemStop, EventHandler aeventhandler, IGlobalUserOptions aoptions)
		{
			m_objectParent = aitemParent;
			m_objectStart = aitemStart;
			m_objectStop = aitemStop;
			m_eventhandler = aeventhandler;		
			m_iglobaluseroptions = aoptions;
		}

		#region IMenuItemEditor Members

		public virtual void ReplaceItems(IList ailistText, IList ailistTag)
		{
			IList menuitems = ParentItems;
			int i_start = menuitems.IndexOf(m_objectStart);
			int i_stop = menuitems.IndexOf(m_objectStop);

			// With start at 2 and stop at 6, the loop runs three times and removes index 3 each
			// time, deleting the items at 3, 4 and 5. A stop at or before start+1 removes nothing.
			for (int i=(i_stop - i_start - 1);i > 0;i--)
			{
				menuitems.RemoveAt(i_start + 1);
			}

			// If recent files are enabled and they exist, add the menu items.
			if ( ailistText.Count > 0 && GlobalUserOptions.RecentFilesVisible )
			{
				// ailistTag must have at least as many entries as ailistText. Items go in at
				// consecutive indexes after the start marker, in list order, and the separator
				// goes after the last of them.
				int k = 0;
				int m = i_start + 1;
				while (k < ailistText.Count)
				{
					object oitem = NewItem((string)ailistText[k], m_eventhandler, ailistTag[k]);
					AddItem(oitem,menuitems,m);
					k++;
					m++;
				}

				AddItem(NewSeparatorItem(), menuitems, m);
			}
		}

		public abstract void AddItem(Object aoItem, IList ailist, Int32 aiIndex);

		public abstract void AddItem(Object aoItem, Int32 aiIndex, MenuItemGroupLocation groupLocation);

		public abstract Object NewItem(String asText, EventHandler ahandler, Object aoTag);

		public abstract Object NewSubMenu(String asText, Object[] aoMenuItems, Object tag);

		#endregion

		#region Fields

		protected EventHandler m_eventhandler;
		protected Object m_objectParent;
		protected Object m_objectStart;
		protected Object m_objectStop;

		private IGlobalUserOptions m_iglobaluseroptions;

		#endregion //Fields

		#region Methods

		protected IGlobalUserOptions GlobalUserOptions
		{
			get{ return m_iglobaluseroptions; }
		}

		protected abstract Object NewSeparatorItem();

		#endregion //Methods

		#region Protected Properties

		protected abstract IList ParentItems { get;}

		#endregion //Protected Properties
	}
}
