/*
 * A COM-visible ArcMap toolbar of five scenario comparison and change tracking commands, each
 * referenced by ProgID. ArcMap fills it through GetItemInfo, and the static methods add or remove
 * the class in its command bar category during COM registration.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("84EDCFCB-F088-48D2-8430-85DC7ADCFF43")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoReviewToolbar")]
    [ComVisible(true)]
    public class IdahoReviewToolbar : IToolBarDef
    {
        #region Constructors

        public IdahoReviewToolbar() { }

        #endregion

        #region Static Methods

        #region Register/Unregister

        /// <summary>
        /// Called during COM registration and unregistration with this class's registry key.
        /// </summary>
        [ComRegisterFunction]
        public static void Register(string sKey)
        {
            MxCommandBars.Register(sKey);
        }

        [ComUnregisterFunction]
        public static void Unregister(string sKey)
        {
            MxCommandBars.Unregister(sKey);
        }

        #endregion //Register/Unregister
        #endregion //Static Methods

        #region Implements IToolBar

        /// <summary>
        /// Positions 1, 2 and 4 begin new groups, giving: compare scenarios | view tracked changes
        /// | track changes, lock change tracking | options. Positions outside 0 to 4 leave itemDef
        /// untouched.
        /// </summary>
        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                case 0: // Compare Scenarios 
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ScenarioComparisonCommand";
                    itemDef.Group = false;
                    break;
                case 1: //View Tracked Changes
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ViewTrackedChangesCommand";
                    itemDef.Group = true;
                    break;
                case 2: // Track Changes
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TrackChangesCommand";  
                    itemDef.Group = true;
                    break;
                case 3: // Lock Change Tracking
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.LockChangeTrackingCommand"; 
                    itemDef.Group = false;
                    break;
                case 4: //Options
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ChangeTrackingOptionsCommand";
                    itemDef.Group = true;
                    break;
            }
        }
        public string Caption { get { return TextManager.Current["IdahoReviewToolbar"]; } }
        public string Name { get { return "IdahoReviewToolbar"; } }
        /// <summary>
        /// Five items, matching positions 0 to 4 above; adding a case requires raising this count
        /// as well.
        /// </summary>
        public int ItemCount { get { return 5; } }

        #endregion //Implements IToolBar
    }
}
