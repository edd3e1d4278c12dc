/*
 * Describes a COM-registered ArcGIS menu of four import entries: the count comes from
 * InitializeFields, and GetItemInfo gives the ProgId for each position 0–3.
 */
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using ESRI.ArcGIS.SystemUI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ImportMenu.
	/// </summary>
	[Guid("532EB18B-D0E3-4e2e-8876-D52EBA51D9DC")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ImportMenu" )]
	[ComVisible(true)]
	public class ImportMenu : Syrofen.ArcGIS.UI.ParentMenuBase
	{
		#region Constructors

		public ImportMenu() : base()
		{
			// The caption key ImportMenu is shared with ProjectWiseImportMenu, so both menus show
			// the same title, and the 4 must match the cases below.
			InitializeFields( TextManager.Current["ImportMenu"], 4, System.String.Empty );
		}

		#endregion Constructors


		#region Overridden Methods

		
		public override void GetItemInfo( System.Int32 pos, IItemDef itemDef )
		{
			// Positions outside 0–3 match no case and leave itemDef untouched.
			switch( pos )
			{
				case 0:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ImportIdahoDatabaseCommand";
					itemDef.Group = false;
					break;
				}
				case 1:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ImportEPANETCommand";
					itemDef.Group = false;
					break;
				}
				case 2:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ImportSubmodelsCommand";
					itemDef.Group = false;
					break;
				}
				case 3:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ImportResultsCommand";
					itemDef.Group = false;
					break;
				}
			}
		}
		//GetItemInfo()

		#endregion Overridden Methods

	}
	// ImportMenu
}
