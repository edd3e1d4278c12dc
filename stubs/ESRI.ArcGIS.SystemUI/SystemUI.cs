// Stand-in for ESRI ArcObjects' SystemUI (outside GIS host library, not rebuilt): the interfaces by which
// the GIS host (ArcMap) reads a plug-in's commands, toolbars and menus. The host calls GetItemInfo(pos,
// itemDef) for each position below ItemCount and reads the item's ID (a command's ProgId) and Group flag.
namespace ESRI.ArcGIS.SystemUI
{
	public interface ICommand
	{
		int Bitmap { get; }
		string Caption { get; }
		string Category { get; }
		bool Checked { get; }
		bool Enabled { get; }
		int HelpContextID { get; }
		string HelpFile { get; }
		string Message { get; }
		string Name { get; }
		string Tooltip { get; }
		void OnClick();
		void OnCreate(object hook);
	}

	public interface IItemDef
	{
		string ID { get; set; }
		bool Group { get; set; }
		int SubType { get; set; }
	}

	public interface IToolBarDef
	{
		int ItemCount { get; }
		string Name { get; }
		string Caption { get; }
		void GetItemInfo(int pos, IItemDef itemDef);
	}

	public interface IMenuDef
	{
		int ItemCount { get; }
		string Name { get; }
		string Caption { get; }
		void GetItemInfo(int pos, IItemDef itemDef);
	}
}

namespace ESRI.ArcGIS.SystemUI
{
	/// <summary>A command the host makes current; the host then hands it the map's mouse and key events.</summary>
	public interface ITool
	{
		int Cursor { get; }
		bool Deactivate();
		bool OnContextMenu(int x, int y);
		void OnDblClick();
		void OnKeyDown(int keyCode, int shift);
		void OnKeyUp(int keyCode, int shift);
		void OnMouseDown(int button, int shift, int x, int y);
		void OnMouseMove(int button, int shift, int x, int y);
		void OnMouseUp(int button, int shift, int x, int y);
		void Refresh(int hdc);
	}

	/// <summary>The kinds of command bar the host makes.</summary>
	public enum esriCmdBarType
	{
		esriCmdBarTypeToolbar = 0,
		esriCmdBarTypeMenu = 1,
		esriCmdBarTypeShortcutMenu = 2,
	}
}
