/*
 * Builds a menu of five database utility commands, each named by its class's full type name. The
 * constructor sets the item count to 5, and GetItemInfo maps positions 0 through 4 to those
 * commands in order, none starting a new group.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS.ArcGIS.UI;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[ComVisible(true), ProgId("Syrofen.Idaho.ArcGIS.UI.DatabaseUtilitiesMenu")]
	[Guid("61369299-29F4-4aa5-9AED-77092614336A")]
    public class DatabaseUtilitiesMenu : ParentMenuBase
	{
		public DatabaseUtilitiesMenu()
		{
			// The count 5 must match the cases below; a position outside 0 to 4 leaves itemDef
			// unchanged.
			InitializeFields(TextManager.Current["DatabaseUtilitiesMenu"], 5, "");
		}

		public override void GetItemInfo(int pos, IItemDef itemDef)
		{
			switch (pos)
			{
				case 0:
					itemDef.ID = typeof(CompactDatabaseCommand).FullName;
					itemDef.Group = false;
					break;
				case 1:
					itemDef.ID = typeof(SynchronizeDrawingCommand).FullName;
					itemDef.Group = false;
					break;
				case 2:
					itemDef.ID = typeof(UpdateDatabaseCacheCommand).FullName;
					itemDef.Group = false;
					break;
				case 3:
					itemDef.ID = typeof(CopyResultsToCustomDirectoryCommand).FullName;
					itemDef.Group = false;
					break;
				case 4:
					itemDef.ID = typeof(CopyResultsToProjectDirectoryCommand).FullName;
					itemDef.Group = false;
					break;

			}
		}
	}
}
