// Stand-in for ESRI ArcObjects' ADF component categories (outside GIS host library, not rebuilt). On
// Windows, Register/Unregister write the class's registry key under the ArcMap category so that ArcMap
// lists it; here the category is kept in memory: a registered key is listed until it is unregistered.
using System.Collections.Generic;

namespace ESRI.ArcGIS.ADF.CATIDs
{
	public abstract class ComponentCategory
	{
		private readonly HashSet<string> m_keys = new HashSet<string>();

		protected void Add(string regKey)
		{
			lock (m_keys) m_keys.Add(regKey);
		}

		protected void Remove(string regKey)
		{
			lock (m_keys) m_keys.Remove(regKey);
		}

		public bool Contains(string regKey)
		{
			lock (m_keys) return m_keys.Contains(regKey);
		}
	}

	/// <summary>ArcMap's toolbars and menus category (ESRI Mx Command Bars).</summary>
	public sealed class MxCommandBars : ComponentCategory
	{
		public static readonly MxCommandBars Category = new MxCommandBars();
		public static void Register(string regKey) { Category.Add(regKey); }
		public static void Unregister(string regKey) { Category.Remove(regKey); }
		public static bool IsRegistered(string regKey) { return Category.Contains(regKey); }
	}

	/// <summary>ArcMap's dockable windows category (ESRI Mx Dockable Windows).</summary>
	public sealed class MxDockableWindows : ComponentCategory
	{
		public static readonly MxDockableWindows Category = new MxDockableWindows();
		public static void Register(string regKey) { Category.Add(regKey); }
		public static void Unregister(string regKey) { Category.Remove(regKey); }
		public static bool IsRegistered(string regKey) { return Category.Contains(regKey); }
	}
}
