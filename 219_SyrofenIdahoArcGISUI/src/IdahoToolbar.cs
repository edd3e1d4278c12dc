/*
 * The main COM-visible ArcMap toolbar. It holds a menu entry, a sign-in command, the edit tool and
 * a placement command for each network element type, all listed by ProgID. ArcMap asks GetItemInfo
 * for every position below ItemCount, and the static register functions add the class to ArcMap's
 * command bar category.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("22B6D513-52B5-4ba9-91A9-557E8D61D06E")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoToolbar")]
    [ComVisible(true)]
	public class IdahoToolbar : IToolBarDef
	{
		#region Constructors

		public IdahoToolbar() {}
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
		/// Position 0 names IdahoMenu rather than a command. Group = true puts a separator before
		/// an item, so each true value starts a new cluster. Example: pipe (3, true) and lateral
		/// (4, false) share one cluster, and junction (5, true) starts the next.
		/// </summary>
		public void GetItemInfo(int pos, IItemDef itemDef)
		{
			switch(pos)
			{
				case 0: //WaterGEMS
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.IdahoMenu";
					itemDef.Group = false;
					break;
				case 1: //CONNECT
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CONNECTSignInCommand";
					itemDef.Group = true;
					break;
				case 2: //EditToolCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.EditToolCommand";
					itemDef.Group = true;
					break;
				case 3: //PipeCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PipeCommand";
					itemDef.Group = true;
					break;
				case 4: //LateralCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.LateralCommand";
					itemDef.Group = false;
					break;
				case 5: //JunctionCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.JunctionCommand";
					itemDef.Group = true;
					break;
				case 6: //HydrantCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.HydrantCommand";
					itemDef.Group = false;
					break;
                case 7: //TankCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TankCommand";
					itemDef.Group = true;
					break;
                case 8: //ReservoirCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ReservoirCommand";
					itemDef.Group = false;
					break;
				case 9: //CustomerNodeCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CustomerNodeCommand";
					itemDef.Group = true;
					break;
				case 10: //TapCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TapCommand";
					itemDef.Group = true;
					break;
                case 11: //SCADAElementCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SCADAElementCommand";
					itemDef.Group = true;
					break;
				// Stands alone, because the items on both sides of it also start groups.
				case 12: // Periodic/Head Flow
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PeriodicHeadFlowCommand";
					itemDef.Group = true;
					break;
				// Starts the pump cluster; pump battery and pump station follow with Group =
				// false.
				case 13: // PumpCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PumpCommand";
					itemDef.Group = true;
					break;
				case 14: //PumpBatteryCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PumpBatteryCommand";
					itemDef.Group = false;
					break;
				case 15: //PumpStationCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PumpStationCommand";
					itemDef.Group = false;
					break;
				case 16: // Energy Recovery
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TurbineCommand";
					itemDef.Group = true;
					break;
				// Begins one group that runs through position 24. Only this item has Group = true,
				// and the seven control and check valves after it join it.
				case 17: //.PRVCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PressureReducingValveCommand";
					itemDef.Group = true;
					break;
				case 18: //.PSVCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PressureSustainingValveCommand";
					itemDef.Group = false;
					break;
				case 19: //.PBVCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PressureBreakerValveCommand";
					itemDef.Group = false;
					break;
				case 20: //.FCVCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FlowControlValveCommand";
					itemDef.Group = false;
					break;
				case 21: //.TCVCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ThrottleControlValveCommand";
					itemDef.Group = false;
					break;
				case 22: //.GPVCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.GeneralPurposeValveCommand";
					itemDef.Group = false;
					break;
				case 23: //.ValveWithLinearAreaChangeCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ValveWithLinearAreaChangeCommand";
					itemDef.Group = false;
					break;
				case 24: //.CheckValveCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CheckValveCommand";
					itemDef.Group = false;
					break;
				case 25: //.OrificeCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.OrificeBetweenPipesCommand";
					itemDef.Group = true;
					break;
				case 26: //.DischargeToAtmosphereCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DischargeToAtmosphereCommand";
					itemDef.Group = false;
					break;
				case 27: //.SurgeTankCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SurgeTankCommand";
					itemDef.Group = true;
					break;
				case 28: //.HydropneumaticTankCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.HydropneumaticTankCommand";
					itemDef.Group = false;
					break;
				// The air valve tool built by AirValveCommand starts a group that the surge valve
				// then joins.
				case 29: //.AirValveCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AirValveCommand";
					itemDef.Group = true;
					break;
				case 30: //.SurgeValveCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SurgeValveCommand";
					itemDef.Group = false;
					break;
				case 31:	//.RuptureDiskCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.RuptureDiskCommand";
					itemDef.Group = true;
					break;
				// Rupture disk, isolation valve and spot elevation each start their own group, so
				// each sits between separators.
				case 32: //IsolationValveCommand
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.IsolationValveCommand";
					itemDef.Group = true;
					break;
				case 33: //Spot Elevation
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SpotElevationCommand";
					itemDef.Group = true;
					break;
			}
		}
		public string Caption { get {return TextManager.Current["idahoToolbar"];}}
		public string Name { get { return "IdahoToolbar";} }
		/// <summary>
		/// Must equal the number of cases, 0 through 33; adding an item means adding a case and
		/// raising this count together.
		/// </summary>
		public int ItemCount { get {return 34;} }

		#endregion //Implements IToolBar
	}
}
