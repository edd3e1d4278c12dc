/*
 * Defines a five-button ArcGIS toolbar of calculation-related commands: validate, compute,
 * animation, calculation summary and user notifications. ArcGIS reads ItemCount and then calls
 * GetItemInfo for positions 0 to 4. The COM register hooks list the class under MxCommandBars.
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
    [ComVisible(true), Guid("EF57064F-0A92-4899-A6F6-A7593757F09E"), ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoComputeToolbar")]

    public class IdahoComputeToolbar : IToolBarDef
    {
        public IdahoComputeToolbar()
        {

        }

        /// <summary>
        /// Runs at COM registration with this class's registry key.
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
            switch (pos)
            {
                
                case 0:
                    itemDef.ID = typeof(ValidateCommand).FullName;
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = typeof(ComputeCommand).FullName;
                    // Groups start at positions 1, 2 and 3. That gives four groups: validate
                    // alone, compute alone, animation alone, and the summary followed by user
                    // notifications.
                    itemDef.Group = true;
                    break;
                case 2:
                    itemDef.ID = typeof(AnimationCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 3:
                    itemDef.ID = typeof(CalculationSummaryCommand).FullName;
                    itemDef.Group = true;
                    break;
                case 4:
                    itemDef.ID = typeof(UserNotificationsCommand).FullName;
                    itemDef.Group = false;
                    break;
                
            }
        }

        public string Caption
        {
            get 
            { 
                return TextManager.Current["idahoComputeToolbar"]; 
            }
        }

        public string Name
        {
            get
            {
                return "IdahoComputeToolbar";
            }
        }

        public int ItemCount
        {
            get
            {
                // This equals the five cases above. A mismatch would leave positions without IDs
                // or drop a button.
                return 5;
            }
        }
    }
}
