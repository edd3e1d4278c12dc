/*
 * Describes the top COM-registered ArcGIS project menu: the constructor declares nine positions,
 * and GetItemInfo maps each position 0–8 to the ProgId of a command or of a nested menu such as
 * ImportMenu, ExportMenu or ProjectWiseMenu, so the menus form a tree resolved by ProgId.
 */
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using ESRI.ArcGIS.SystemUI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectMenu.
	/// </summary>
	[Guid("F15E1308-21F4-4d84-917D-FF19B7059784")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectMenu" )]
	[ComVisible(true)]
	public class ProjectMenu : Syrofen.ArcGIS.UI.ParentMenuBase
	{
		#region Constructors

		public ProjectMenu() : base()
		{
			// Nine must equal the case count below, so adding an entry means raising this number
			// and adding a case.
			InitializeFields( TextManager.Current["ProjectMenu"], 9, System.String.Empty );
		}

		#endregion Constructors


		#region Overridden Methods

		
		public override void GetItemInfo( System.Int32 pos, IItemDef itemDef )
		{
			switch( pos )
			{
				case 0:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AddNewProjectCommand";
					itemDef.Group = false;
					break;
				}
				case 1:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AddExistingProjectCommand";
					itemDef.Group = false;
					break;
				}
				case 2:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SaveToPackageCommand";
					// Group true starts a new group; it is set for positions 2, 3, 7 and 8, which
					// splits the menu into five runs: {0,1}, {2}, {3–6}, {7}, {8}.
					itemDef.Group = true;
					break;
				}
				case 3:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseMenu";
					itemDef.Group = true;
					break;
				}
				case 4:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ImportMenu";
					itemDef.Group = false;
					break;
				}
				case 5:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ExportMenu";
					itemDef.Group = false;
					break;
				}
				case 6:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SeedFileMenu";
					itemDef.Group = false;
					break;
				}
				case 7:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.RepositoryManagementMenu";
					itemDef.Group = true;
					break;
				}
				case 8:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectPropertiesCommand";
					itemDef.Group = true;
					break;
				}
			}
		} // GetItemInfo()


		#endregion Overridden Methods

	} // class ProjectMenu
}
