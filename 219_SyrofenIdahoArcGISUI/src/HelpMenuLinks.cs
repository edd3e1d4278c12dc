/*
 * Supplies a nested menu of six link commands. For each position it reports the command's full
 * type name, which equals that command's ProgId, and whether a new group begins there.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using Syrofen.WaterGEMS.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.WaterGEMS;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// HelpMenuLinks Menu.
    /// </summary>
    [ComVisible(true), Guid("11B29208-AC8F-41D1-9601-72C15EE3BD2F"), ProgId("Syrofen.Idaho.ArcGIS.UI.HelpMenuLinks")]
    
    public class HelpMenuLinks : ParentMenuBase
    {
        public HelpMenuLinks()
        {
            // The six items occupy positions 0 to 5. HelpMenu refers to this menu by its type's
            // full name and places it at position 2.
            InitializeFields(TextManager.Current["BentleyHelpLinks"], 6, string.Empty);
        }

        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            // Group is true at positions 0, 2, 3 and 4 and false at 1 and 5. The forums, training,
            // services and support entries each open a group, while the update check and the final
            // entry join the group above them.
            switch (pos)
            {
                
                case 0:
                    itemDef.ID = typeof(OnlineForumsCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 1:
                    itemDef.ID = typeof(CheckForUpdatesCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 2:
                    itemDef.ID = typeof(BentleyInstituteTrainingCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 3:
                    itemDef.ID = typeof(BentleyProfessionalServicesCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 4:
                    itemDef.ID = typeof(OnlineSupportCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 5:
                    itemDef.ID = typeof(BentleyDotComCommand).FullName;
                    itemDef.Group = false;
                    break;
                
            }
        }
    }
}
