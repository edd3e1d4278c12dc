// The base of the plug-in's ArcMap menus (namespace Syrofen.ArcGIS.UI), with only the members the menus
// use. A menu is an ArcMap IMenuDef: the host asks it for ItemCount items through GetItemInfo, each
// naming a command or submenu by its ProgId.
using ESRI.ArcGIS.SystemUI;

namespace Syrofen.ArcGIS.UI
{
	public abstract class ParentMenuBase : IMenuDef
	{
		private string m_caption;
		private int m_itemCount;
		private string m_name;

		protected ParentMenuBase()
		{
		}

		protected void InitializeFields(string caption, int itemCount)
		{
			InitializeFields(caption, itemCount, string.Empty);
		}

		/// <summary>An empty name leaves the menu known to the host by its ProgId.</summary>
		protected void InitializeFields(string caption, int itemCount, string name)
		{
			m_caption = caption;
			m_itemCount = itemCount;
			m_name = name;
		}

		public string Caption { get { return m_caption; } }

		public int ItemCount { get { return m_itemCount; } }

		public string Name { get { return string.IsNullOrEmpty(m_name) ? GetType().FullName : m_name; } }

		public abstract void GetItemInfo(int pos, IItemDef itemDef);
	}
}
