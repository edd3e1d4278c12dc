/*
 * Event data that carries a list of RSS items to handlers; the list reference is stored and
 * returned as given.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.RSS
{
	public class RSSEventArgs : EventArgs
	{
		public RSSEventArgs(List<RSSItem> itemList)
		{
			m_itemList = itemList;
		}
		public List<RSSItem> ItemList
		{
			get { return m_itemList; }
		}
        
        private List<RSSItem> m_itemList;
	}
}
