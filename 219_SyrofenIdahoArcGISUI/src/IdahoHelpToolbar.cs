/*
 * Defines a two-button ArcGIS toolbar that reuses the update-check and help commands from the help
 * menus. ArcGIS reads ItemCount and asks GetItemInfo for positions 0 and 1. The COM register
 * functions add the class to MxCommandBars.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using Syrofen.WaterGEMS.ArcGIS;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;
using Syrofen.WaterGEMS;
using Syrofen.ArcGIS;
using Syrofen.Idaho.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true), Guid("A9186CE0-EC1D-4e67-9FA3-442C81A3ED89"), ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoHelpToolbar")]

    public class IdahoHelpToolbar : IToolBarDef
    {
        public IdahoHelpToolbar()
        {

        }

        [ComRegisterFunction()]
        public static void Register(string sKey)
        {
            // Called at COM registration with this class's registry key. Unregister removes the
            // same entry.
            MxCommandBars.Register(sKey);
        }

        [ComUnregisterFunction()]
        public static void Unregister(string sKey)
        {
            MxCommandBars.Unregister(sKey);
        }

        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                case 0:
                    itemDef.ID = typeof(CheckForUpdatesCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = typeof(IdahoHelpCommand).FullName;
                    // Group is true here, so the help command sits in its own group after the
                    // update button.
                    itemDef.Group = true;
                    break;
                
            }
        }

        public string Caption
        {
            get 
            { 
                return TextManager.Current["idahoHelpToolbar"]; 
            }
        }

        public string Name
        {
            get
            {
                return "IdahoHelpToolbar";
            }
        }

        public int ItemCount
        {
            get
            {
                // Two, matching cases 0 and 1. Any other position sets nothing on itemDef.
                return 2;
            }
        }
    }
}
