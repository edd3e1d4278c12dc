// Stand-in for ESRI ArcObjects' Framework (outside GIS host library, not rebuilt): the host application
// and its open document, and its dockable windows, with only the members 219 calls.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Framework
{
	public interface IDocument
	{
		string Title { get; }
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
