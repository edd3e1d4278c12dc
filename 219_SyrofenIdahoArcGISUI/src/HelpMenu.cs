/*
 * Builds a help submenu by telling ArcGIS, one position at a time, which command or submenu ID
 * fills each slot and whether that slot begins a new group. One slot nests the HelpMenuLinks
 * submenu instead of a command.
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
    /// Help Menu.
    /// </summary>
    [ComVisible(true), Guid("44461960-38D7-4dfd-89B6-4ADFF06B6810"), ProgId("Syrofen.Idaho.ArcGIS.UI.HelpMenu")]

    public class HelpMenu : ParentMenuBase
    {
        public HelpMenu()
        {
            // The count 5 matches positions 0 to 4 in GetItemInfo. Adding an entry means raising
            // this number and adding a case together.
            InitializeFields(TextManager.Current["HelpMenu"], 5, string.Empty);
        }

        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                
                case 0:
                    itemDef.ID = typeof(IdahoHelpCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 1:
                    itemDef.ID = typeof(QuickStartLessonsCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 2:
                    itemDef.ID = typeof(HelpMenuLinks).FullName;
                    itemDef.Group = false;
                    break;
                case 3:
                    // This entry uses a literal instead of typeof(...).FullName. The literal
                    // equals the ProgId declared on LicenseManagementCommand, whose lowercase m
                    // differs from the class's full name, so this string and that ProgId must stay
                    // identical.
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.LicensemanagementCommand";
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = typeof(AboutIdahoCommand).FullName;
                    itemDef.Group = true;
                    break;
                
            }
        }
    }
}
