/*
 * Builds the top-level menu as a list of ten nested submenus. ArcGIS asks GetItemInfo for each
 * position and receives the submenu's full type name as its ID, plus a group flag. The help
 * submenu at the end in turn supplies its own items, including the links submenu. All submenu
 * types except HelpMenu come from the imported namespaces.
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
using Syrofen.WaterGEMS;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// This is the top level Idaho Menu.
    /// </summary>
    [ComVisible(true), Guid("B7A5EFAE-44FD-488d-A4A0-2BA095B765BC"), ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoMenu")]

    public class IdahoMenu : ParentMenuBase
    {
        public IdahoMenu()
        {
            // The ten items occupy positions 0 to 9. This count must change along with the cases
            // below.
            InitializeFields(TextManager.Current["agis.IdahoMenuText"], 10, string.Empty);            
        }

        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            // Groups open at positions 1, 4, 8 and 9, so the project menu stands alone. Edit
            // through components form one group and review through report form another. The cloud
            // services and help menus each sit in a group of their own.
            switch (pos)
            {
                
                case 0:
                    itemDef.ID = typeof(ProjectMenu).FullName;
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = typeof(EditMenu).FullName;
                    itemDef.Group = true;
                    break;
                case 2:
                    itemDef.ID = typeof(AnalysisMenu).FullName;
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = typeof(ComponentsMenu).FullName;
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = typeof(ReviewMenu).FullName;
                    itemDef.Group = true;
                    break;
                case 5:
                    itemDef.ID = typeof(ViewMenu).FullName;
                    itemDef.Group = false;
                    break;
                case 6:
                    itemDef.ID = typeof(ToolsMenu).FullName;
                    itemDef.Group = false;
                    break;
                case 7:
                    itemDef.ID = typeof(ReportMenu).FullName;
                    itemDef.Group = false;
                    break;
                case 8:
                    itemDef.ID = typeof(SelneroCloudServicesMenu).FullName;
                    itemDef.Group = true;
                    break;
                case 9:
                    itemDef.ID = typeof(HelpMenu).FullName;
                    itemDef.Group = true;
                    break;
                
            }
        }
    }
}
