/*
 * Describes a COM-registered ArcGIS menu of three import entries, nested as the last item of
 * ProjectWiseMenu, and GetItemInfo maps positions 0–2 to the ProgIds of the matching import
 * commands.
 */
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using ESRI.ArcGIS.SystemUI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ProjectWiseImportMenu.
	/// </summary>
	[Guid("D5B6868E-5FE3-4352-9B33-5899FF8218EB")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportMenu" )]
	[ComVisible(true)]
	public class ProjectWiseImportMenu : Syrofen.ArcGIS.UI.ParentMenuBase
	{
		#region Constructors

		public ProjectWiseImportMenu() : base()
		{
			// Reuses caption key ImportMenu, so it shows the same title as ImportMenu, and the 3
			// must match the case count below.
			InitializeFields( TextManager.Current["ImportMenu"], 3, System.String.Empty );
		}

		#endregion Constructors


		#region Overridden Methods

		public override void GetItemInfo( System.Int32 pos, IItemDef itemDef )
		{
			// Any other position leaves itemDef as it was passed in.
			switch( pos )
			{
				case 0:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportIdahoDatabaseCommand";
					itemDef.Group = false;
					break;
				}
				case 1:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportEPANETCommand";
					itemDef.Group = false;
					break;
				}
				case 2:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectWiseImportSubmodelsCommand";
					itemDef.Group = false;
					break;
				}
			}
		}
		//GetItemInfo()

		#endregion Overridden Methods

	}
	// ProjectWiseImportMenu
}
