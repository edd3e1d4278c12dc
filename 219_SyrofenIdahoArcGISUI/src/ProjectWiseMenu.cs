/*
 * Describes a COM-registered ArcGIS submenu, item 3 of ProjectMenu, with four entries: the open,
 * save-as and change-datasource commands at positions 0–2 and the nested ProjectWiseImportMenu at
 * position 3, each given by ProgId in GetItemInfo.
 */
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using ESRI.ArcGIS.SystemUI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseMenu.
	/// </summary>
    [Guid( "8A078F0A-9EC6-4db4-8F4E-C0BFB176FE54" )]
    [ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseMenu" )]
    [ComVisible( true )]
	public class ProjectWiseMenu : Syrofen.ArcGIS.UI.ParentMenuBase
	{
		#region Constructors

		public ProjectWiseMenu() : base()
		{
			// Four must equal the cases below, because raising it without a new case leaves the
			// extra position's itemDef unset.
			InitializeFields( TextManager.Current["ProjectWiseMenu"], 4, System.String.Empty );
		}

		#endregion Constructors


		#region Overridden Methods

		
		public override void GetItemInfo( System.Int32 pos, IItemDef itemDef )
		{
			switch( pos )
			{
				case 0:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseOpenCommand";
					itemDef.Group = false;
					break;
				}
				case 1:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseSaveAsCommand";
					itemDef.Group = false;
					break;
				}
				case 2:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseChangeDatasourceCommand";
					itemDef.Group = false;
					break;
				}
				case 3:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportMenu";
					itemDef.Group = false;
					// Group stays false for all four entries, so they form one run.
					break;
				}
			}
		} // GetItemInfo()

		#endregion Overridden Methods

	} // class ProjectWiseMenu
}
