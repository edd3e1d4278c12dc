// Stand-in for ESRI ArcObjects' Framework (outside GIS host library, not rebuilt): the host application
// and its open document with its command bars, and its dockable windows, with only the members 219 calls.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.Framework
{
	public interface IDocument
	{
		string Title { get; }

		/// <summary>The document's command bars, where the tools make their shortcut menus.</summary>
		ICommandBars CommandBars { get; }
	}

	/// <summary>The host's command bars.</summary>
	public interface ICommandBars
	{
		/// <summary>Makes a new command bar of the kind; the caller adds its commands and shows it.</summary>
		ICommandBar Create(string name, esriCmdBarType barType);
	}

	/// <summary>A command bar: commands named by their class id, shown where the host puts it.</summary>
	public interface ICommandBar
	{
		/// <summary>Adds the command the class id names, at the index (Type.Missing: at the end); answers its item on the bar.</summary>
		ICommandItem Add(UID uid, ref object index);

		/// <summary>Shows the bar as a shortcut menu at the screen point; the host runs the command chosen.</summary>
		void Popup(int x, int y);
	}

	/// <summary>A command's item on a command bar.</summary>
	public interface ICommandItem
	{
		/// <summary>Whether a separator stands above the item (it begins a group).</summary>
		bool Group { get; set; }
	}

	public interface IApplication
	{
		IDocument Document { get; }
	}

	/// <summary>A window that the host docks: the plug-in's definition of it, which the host creates.</summary>
	public interface IDockableWindowDef
	{
		string Caption { get; }
		int ChildHWND { get; }
		string Name { get; }
		object UserData { get; }
		void OnCreate(object hook);
		void OnDestroy();
	}

	/// <summary>A dockable window the host made from a definition.</summary>
	public interface IDockableWindow
	{
		void Show(bool show);
	}

	/// <summary>The host's dockable windows, found by the class id of their definition.</summary>
	public interface IDockableWindowManager
	{
		IDockableWindow GetDockableWindow(UID dockableWindowID);
	}
}
