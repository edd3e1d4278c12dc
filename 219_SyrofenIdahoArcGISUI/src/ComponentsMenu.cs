/*
 * Builds the ArcGIS Components menu: the constructor sets the caption from TextManager and an ID
 * constant through InitializeFields, and ArcGIS then asks GetItemInfo, one position at a time,
 * which command to show there. Positions 0 through 16 each map to one command class by its ProgId,
 * and the Group flag marks where a new group begins. Renaming a command's ProgId requires changing
 * the matching ID string here.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("AAC22C83-C4E1-47ee-BDB4-17A69DE504E8")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ComponentsMenu")]
    [ComVisible(true)]
    public class ComponentsMenu : ParentMenuBase
    {
        public ComponentsMenu()
        {
            // The caption is looked up under the key "ComponentsMenu" once, when the menu object
            // is created; the log ID constant below supplies the second argument and an empty
            // string the third.
            base.InitializeFields(TextManager.Current["ComponentsMenu"], COMPONENTS_BENTLEY_LOG_ID, string.Empty);
        }

        /// <summary>
        /// Fills itemDef for one zero-based position; any pos outside 0 to 16 matches no case and
        /// leaves itemDef unchanged. Reordering the cases reorders the menu.
        /// </summary>
        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                case 0:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.LogicalControlsCommand";
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ZonesCommand";
                    itemDef.Group = false;
                    break;
                case 2:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SCADASignalsCommand";
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AlertsCommand";
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PatternsCommand";
                    // Group true starts a new group at Patterns, so ArcGIS draws a separator
                    // between the first four entries and the rest.
                    itemDef.Group = true;
                    break;
                case 5:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PressureDependentDemandCommand";
                    itemDef.Group = false;
                    break;
                case 6:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.UnitDemandCommand";
                    itemDef.Group = false;
                    break;
                case 7:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PumpCurvesCommand";
                    itemDef.Group = false;
                    break;
                case 8:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.MinorLossCoefficientsCommand";
                    itemDef.Group = false;
                    break;
                case 9:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.GPVHeadlossCommand";
                    itemDef.Group = false;
                    break;
                case 10:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ConstituentsCommand";
                    itemDef.Group = false;
                    break;
                case 11:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.MultiSpeciesAnalysisSetupsCommand";
                    itemDef.Group = false;
                    break;
                case 12:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ValveCharacteristicsCommand";
                    itemDef.Group = false;
                    break;
                case 13:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AirFlowCurvesCommand";
                    itemDef.Group = false;
                    break;
                case 14:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PipeBreakGroupsCommand";
                    itemDef.Group = false;
                    break;
                case 15:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TimeSeriesCommand";
                    // Second group break: TimeSeries and EngineeringLibraries form the final group
                    // of the menu.
                    itemDef.Group = true;
                    break;
                case 16:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.EngineeringLibrariesCommand";
                    itemDef.Group = false;
                    break;
            }
        }

        /// <summary>
        /// Used only as the second InitializeFields argument in the constructor, not as a menu
        /// position.
        /// </summary>
        private const int COMPONENTS_BENTLEY_LOG_ID = 17;
    }
}
