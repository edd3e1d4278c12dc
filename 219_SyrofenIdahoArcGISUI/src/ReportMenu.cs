using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;

using Syrofen.Support.Support;

using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId here is what the host uses to load this menu; changing it detaches the menu from
    /// any toolbar that names it.
    /// </summary>
    [Guid("BB70C774-63DE-4a4e-9A44-CC704AA0C621")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ReportMenu")]
    [ComVisible(true)]
    public class ReportMenu : ParentMenuBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ReportMenu()
        {
            // The item count must equal the number of cases in GetItemInfo; with a higher count,
            // positions with no case get no ID.
            InitializeFields(TextManager.Current["ReportMenu"], 7, string.Empty);
        }

        /// <summary>
        /// Override base method for complete control of sub items. Note: there cannnot be submenus.
        /// </summary>
        /// <param name="pos">menu item to set properties to</param>
        /// <param name="itemDef">object containing information on commands, names, icons types etc.</param>
        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            // Each position maps to a command ProgId; Group set to true draws a separator before
            // that item, so the report list is split into blocks.
            switch (pos)
            {
                case 0:
                    //Custom Report Command
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CustomReportCommand";
                    itemDef.Group = false;
                    break;
                case 1:
                    // This entry is a menu, not a command, though the summary notes say submenus
                    // are not possible.
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ElementTablesMenu";
                    itemDef.Group = true;
                    break;
                case 2:
                    //Scenario summary
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ScenarioSummaryCommand";
                    itemDef.Group = true;
                    break;
                case 3:
                    //Project inventory
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectInventoryCommand";
                    itemDef.Group = false;
                    break;
                case 4:
                    //Pressure pipe inventory
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PressurePipeInventoryCommand";
                    itemDef.Group = false;
                    break;
                case 5:
                    //Page layout
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PageSetupCommand";
                    itemDef.Group = true;
                    break;
                case 6:
                    //Report Options
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ReportOptionsCommand";
                    itemDef.Group = false;
                    break;            
            }
        }
    }
}
