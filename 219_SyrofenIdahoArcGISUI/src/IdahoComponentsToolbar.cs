/*
 * Lays out a sixteen-button ArcGIS toolbar of component editors through IToolBarDef. ArcGIS first
 * reads ItemCount, then calls GetItemInfo once for each position from 0 to 15 and places whichever
 * command has the returned full type name as its ProgId. Register and Unregister run during COM
 * registration and unregistration to add or remove the class in the MxCommandBars category, which
 * is how ArcMap finds the toolbar. Caption and Name give the displayed title and the fixed
 * internal name.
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
    [ComVisible(true), Guid("BFAC1585-36CF-4000-835A-6D004A5D02C9"), ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoComponentsToolbar")]

    public class IdahoComponentsToolbar : IToolBarDef
    {
        public IdahoComponentsToolbar()
        {

        }

        /// <summary>
        /// Receives the registry key of this class during COM registration and passes it to
        /// MxCommandBars.
        /// </summary>
        [ComRegisterFunction()]
        public static void Register(string sKey)
        {
            MxCommandBars.Register(sKey);
        }

        [ComUnregisterFunction()]
        public static void Unregister(string sKey)
        {
            MxCommandBars.Unregister(sKey);
        }

        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            // Positions must run without gaps from 0 to ItemCount - 1. A missing case, or any
            // number at or above ItemCount, leaves that itemDef with no ID.
            switch (pos)
            {
                
                case 0:
                    itemDef.ID = typeof(LogicalControlsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = typeof(ZonesCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 2:
                    itemDef.ID = typeof(SCADASignalsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = typeof(AlertsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = typeof(PatternsCommand).FullName;
                    // Groups begin at positions 4, 5, 6, 10 and 15, giving six runs. These are
                    // controls through alerts (0 to 3), patterns alone (4), pressure-dependent
                    // demand alone (5), unit demand through headloss (6 to 9), constituents
                    // through pipe-break groups (10 to 14), and engineering libraries alone (15).
                    itemDef.Group = true;
                    break;
                case 5:
                    itemDef.ID = typeof(PressureDependentDemandCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 6:
                    itemDef.ID = typeof(UnitDemandCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 7:
                    itemDef.ID = typeof(PumpCurvesCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 8:
                    itemDef.ID = typeof(MinorLossCoefficientsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 9:
                    itemDef.ID = typeof(GPVHeadlossCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 10:
                    itemDef.ID = typeof(ConstituentsCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 11:
                    itemDef.ID = typeof(MultiSpeciesAnalysisSetupsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 12:
                    itemDef.ID = typeof(ValveCharacteristicsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 13:
                    itemDef.ID = typeof(TimeSeriesCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 14:
                    itemDef.ID = typeof(PipeBreakGroupsCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 15:
                    itemDef.ID = typeof(EngineeringLibrariesCommand).FullName;
                    itemDef.Group = true;
                    break;
                
            }
        }

        public string Caption
        {
            get 
            { 
                // The title text comes from TextManager under a key, whereas Name returns a
                // literal.
                return TextManager.Current["idahoComponentsToolbar"]; 
            }
        }

        public string Name
        {
            get
            {
                return "IdahoComponentsToolbar";
            }
        }

        public int ItemCount
        {
            get
            {
                // Sixteen matches cases 0 to 15. Change this value whenever a case is added or
                // removed.
                return 16;
            }
        }
    }
}
