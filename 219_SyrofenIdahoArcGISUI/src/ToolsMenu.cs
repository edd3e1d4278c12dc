/*
 * A COM-visible ArcMap menu that lists its items by ProgID string. The constructor passes the
 * localized ToolsMenu caption to InitializeFields, together with 21, which matches the 21
 * positions 0 to 20 handled by GetItemInfo. ArcMap calls GetItemInfo with a position and an item
 * definition to fill. Each case sets the item's ID and whether that item starts a new group, which
 * ArcMap draws with a separator above it.
 */
using System;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// The Tools menu of the ArcMap extension.
	/// </summary>
	[System.Runtime.InteropServices.Guid("0BFAF263-551E-440e-9FF5-EBFA8AF9026F")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.ToolsMenu")]

	public class ToolsMenu : Syrofen.ArcGIS.UI.ParentMenuBase
	{
		#region Constructors ............................................................................

		public ToolsMenu()
			:
			base()
		{
			// The caption comes from TextManager.Current using the ToolsMenu key and an empty
			// argument array.
			this.InitializeFields( TextManager.Current["ToolsMenu", new string[0]], 21, string.Empty );
		}
		#endregion
		#region Overrides ...............................................................................

		/// <summary>
		/// Supplies the command id and grouping of the menu item at the given position.
		/// </summary>
		public override void GetItemInfo( int pos, IItemDef itemDef )
		{
			// A position outside 0 to 20 falls to default and leaves itemDef untouched.
			switch ( pos )
			{
				case 0:
					// Each ID is the ProgID string written in the target class's ProgId attribute,
					// as can be seen for ModelBuilderCommand and TRexCommand in this assembly.
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.ActiveTopologySelectionCommand";
					itemDef.Group = false;
					break;
				case 1:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.ModelBuilderCommand";
					// Group is true at positions 1, 4, 7, 11, 13, 18 and 19, giving eight groups
					// in all counting the first one that starts at position 0.
					itemDef.Group = true;
					break;
				case 2:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.GISIDControlCenterCommand";
					itemDef.Group = false;
					break;
				case 3:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.GISIDControlCenterForDeletedElementsCommand";
					itemDef.Group = false;
					break;
				case 4:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.TRexCommand";
					itemDef.Group = true;
					break;
				case 5:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.SCADAConnectCommand";
					itemDef.Group = false;
					break;
				case 6:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.SkelebratorCommand";
					itemDef.Group = false;
					break;
				case 7:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.LoadBuilderCommand";
					itemDef.Group = true;
					break;
				case 8:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.ThiessenPolygonCommand";
					itemDef.Group = false;
					break;
				case 9:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.DemandControlCenterCommand";
					itemDef.Group = false;
					break;
				case 10:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.UnitDemandControlCenterCommand";
					itemDef.Group = false;
					break;
				case 11:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.HyperlinksCommand";
					itemDef.Group = true;
					break;
				case 12:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.UserDataExtensionsCommand";
					itemDef.Group = false;
					break;
				case 13:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.BatchAssignIsolationValvesCommand";
					itemDef.Group = true;
					break;
				case 14:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.AssignTapsToLinksCommand";
					itemDef.Group = false;
					break;
				case 15:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.BatchSplitPipeCommand";
					itemDef.Group = false;
					break;
				case 16:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.BatchMorphCommand";
					itemDef.Group = false;
					break;
				case 17:
					// This entry's ID ends in Menu rather than Command; ArcMap resolves it through
					// its ProgID like every other entry.
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.DatabaseUtilitiesMenu";
					itemDef.Group = false;
					break;
				case 18:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.ExternalToolsCommand";
					itemDef.Group = true;
					break;
				case 19:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.LayerSymbologyCommand";
					// Position 19 starts the last group, which holds only this entry and
					// OptionsCommand at position 20.
					itemDef.Group = true;
					break;
				case 20:
					itemDef.ID    = "Syrofen.Idaho.ArcGIS.UI.OptionsCommand";
					itemDef.Group = false;
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
