/*
 * Defines a five-button ArcGIS toolbar for project association and portal commands, whose types
 * come from the imported UI namespaces. ArcGIS reads ItemCount and then calls GetItemInfo for
 * positions 0 to 4. The COM register functions add the class to the MxCommandBars category.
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
using Syrofen.WaterGEMS.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true), Guid("AE55BD34-3D92-4E7D-BF00-5E30956CCF9F"), ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoBentleyCloudServicesToolbar")]

    public class IdahoBentleyCloudServicesToolbar : IToolBarDef
    {
        public IdahoBentleyCloudServicesToolbar()
        {

        }

        /// <summary>
        /// Called during COM registration with this class's registry key. Unregister undoes the
        /// same entry.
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
            // The associate and disassociate commands form the first group. PersonalPortal starts
            // a second group that ProjectPortal joins, and the options command stands alone in a
            // third.
            switch (pos)
            {
                
                case 0:
                    itemDef.ID = typeof(AssociateProject).FullName;
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = typeof(DisassociateProject).FullName;
                    itemDef.Group = false;
                    break;
                case 2:
                    itemDef.ID = typeof(PersonalPortal).FullName;
                    itemDef.Group = true;
                    break;
                case 3:
                    itemDef.ID = typeof(ProjectPortal).FullName;
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = typeof(CONNECTEDProjectOptions).FullName;
                    itemDef.Group = true;
                    break;
                
            }
        }

        public string Caption
        {
            get 
            { 
                // The title is looked up under a key, while Name below stays a fixed string that
                // ArcGIS can rely on.
                return TextManager.Current["IdahoBentleyCloudServicesToolbar"]; 
            }
        }

        public string Name
        {
            get
            {
                return "IdahoBentleyCloudServicesToolbar";
            }
        }

        public int ItemCount
        {
            get
            {
                // Keep this equal to the five cases above when adding or removing a button.
                // Otherwise positions go unset or buttons are never requested.
                return 5;
            }
        }
    }
}
