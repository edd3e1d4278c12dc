/*
 * Describes an ArcGIS toolbar of ten analysis commands through IToolBarDef. ArcGIS reads
 * ItemCount, then asks GetItemInfo for each position in turn and places the command whose ProgId
 * equals the returned type name. The static Register and Unregister methods run during COM
 * registration and add or remove the class in the MxCommandBars category, which is how ArcMap
 * finds the toolbar. Caption returns text looked up by key, and Name returns a fixed internal
 * name.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using Syrofen.WaterGEMS.ArcGIS;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true), Guid("9ECAA9DC-68D2-4ba2-A48E-95461907437D"), ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoAnalysisToolbar")]

    public class IdahoAnalysisToolbar : IToolBarDef
    {
        public IdahoAnalysisToolbar()
        {

        }

        /// <summary>
        /// Runs when the assembly is registered for COM. sKey is this class's registry key, which
        /// MxCommandBars.Register files under the ArcMap command-bar category.
        /// </summary>
        [ComRegisterFunction()]
        public static void Register(string sKey)
        {
            MxCommandBars.Register(sKey);
        }

        /// <summary>
        /// Runs on COM unregistration with the same key and removes the class from that category
        /// again.
        /// </summary>
        [ComUnregisterFunction()]
        public static void Unregister(string sKey)
        {
            MxCommandBars.Unregister(sKey);
        }

        /// <summary>
        /// Every position sets Group to false, so the ten buttons form one group with no
        /// separators. A position outside 0 to 9 matches no case and leaves itemDef untouched.
        /// </summary>
        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                
                case 0:
                    itemDef.ID = typeof(EnergyCostsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = typeof(EnergyAggregationCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 2:
                    itemDef.ID = typeof(DarwinCalibratorCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = typeof(DarwinDesignerCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = typeof(DarwinSchedulerCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 5:
                    itemDef.ID = typeof(FlushingManagerCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 6:
                    itemDef.ID = typeof(CriticalityCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 7:
                    itemDef.ID = typeof(PressureZoneManagerCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 8:
                    itemDef.ID = typeof(WaterQualityBatchRunCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 9:
                    itemDef.ID = typeof(DistrictMeteredAreasCommand).FullName;
                    itemDef.Group = false;
                    break;
                
            }
        }

        public string Caption
        {
            get 
            { 
                return TextManager.Current["idahoAnalysisToolbar"]; 
            }
        }

        public string Name
        {
            get
            {
                // This fixed identifier stays the same whatever text the Caption lookup returns.
                return "IdahoAnalysisToolbar";
            }
        }

        public int ItemCount
        {
            get
            {
                // This value must equal the number of cases in GetItemInfo. A larger value yields
                // positions that set no ID, and a smaller one hides the last buttons.
                return 10;
            }
        }
    }
}
