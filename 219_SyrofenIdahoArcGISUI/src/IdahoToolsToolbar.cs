/*
 * A COM-visible ArcMap toolbar of twelve tool commands, such as topology selection, model
 * building, skeletonizing, load building and batch editing, each referenced by ProgID. ArcMap
 * reads each position through GetItemInfo. The static functions register the class in ArcMap's
 * command bar category.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("C8F0048D-96DA-4472-A163-BE9D9EF9DA1C")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoToolsToolbar")]
    [ComVisible(true)]
	public class IdahoToolsToolbar : IToolBarDef
	{
		#region Constructors

		public IdahoToolsToolbar() {}

		#endregion

		#region Static Methods

		#region Register/Unregister

		/// <summary>
		/// Called during COM registration and unregistration with this class's registry key.
		/// </summary>
		[ComRegisterFunction]
		public static void Register(string sKey)
		{
			MxCommandBars.Register(sKey);
		}
		
		[ComUnregisterFunction]
        public static void Unregister(string sKey)
		{
			MxCommandBars.Unregister(sKey);
		}

		#endregion //Register/Unregister
		#endregion //Static Methods

		#region Implements IToolBar

		/// <summary>
		/// Separators fall before positions 1, 5, 7 and 8. That gives the groups: topology
		/// selection | model builder, T-REX, SCADAConnect, Skelebrator | LoadBuilder, Thiessen
		/// polygons | demand control center | the isolation valve, tap, split and morph batch
		/// commands. Unlisted positions leave itemDef untouched.
		/// </summary>
		public void GetItemInfo(int pos, IItemDef itemDef)
		{
			switch(pos)
			{
				case 0: // TopologySelectionTool
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ActiveTopologySelectionCommand";
					itemDef.Group = false;
					break;
                case 1: // Model Builder 
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ModelBuilderCommand";
                    itemDef.Group = true;
                    break;
				case 2: // T-REX
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TRexCommand";
					itemDef.Group = false;
					break;
				case 3: // SCADAConnect
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SCADAConnectCommand";
					itemDef.Group = false;
					break;
                case 4: // Skelebrator 
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SkelebratorCommand";
                    itemDef.Group = false;
                    break;
                case 5: // LoadBuilder 
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.LoadBuilderCommand";
                    itemDef.Group = true;
                    break;
				case 6: // Thiessen Polygons
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ThiessenPolygonCommand";
					itemDef.Group = false;
					break;
				case 7: // demand control center
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DemandControlCenterCommand";
					itemDef.Group = true;
					break;
				case 8: // Batch Assign Isolation Valves
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.BatchAssignIsolationValvesCommand";
					itemDef.Group = true;
					break;
				case 9: // Assign Taps To Links
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AssignTapsToLinksCommand";
					itemDef.Group = false;
					break;
				case 10: // Batch Split Pipe
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.BatchSplitPipeCommand";
					itemDef.Group = false;
					break;
				case 11: // Batch Morph
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.BatchMorphCommand";
					itemDef.Group = false;
					break;
			}
		}
		public string Caption { get {return TextManager.Current["idahoToolsToolbar"];}}
		public string Name { get { return "IdahoToolsToolbar";} }
		/// <summary>
		/// Must match the twelve cases above, positions 0 to 11; adding an item means adding a case
		/// and raising this count.
		/// </summary>
		public int ItemCount { get {return 12;} }

		#endregion //Implements IToolBar
	}
}
