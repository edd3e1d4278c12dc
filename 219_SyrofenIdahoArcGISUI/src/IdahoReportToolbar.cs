/*
 * A COM-visible ArcMap toolbar of five report commands, each referenced by ProgID. ArcMap reads it
 * one position at a time through GetItemInfo. The static methods register and unregister the class
 * in ArcMap's command bar category.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("9C298FC9-1A84-4947-8370-6516743A5698")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoReportToolbar")]
    [ComVisible(true)]
    public class IdahoReportToolbar : IToolBarDef
    {
        #region Constructors

        public IdahoReportToolbar() { }

        #endregion

        #region Static Methods

        #region Register/Unregister

        /// <summary>
        /// Called during COM registration with the class's registry key, so the toolbar appears in
        /// ArcMap's list of command bars; Unregister below undoes this.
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
        /// Each position maps to one command ProgID. Group = true starts a new group, drawn with a
        /// separator before the item. Here that splits the bar as: custom report | scenario
        /// summary, project inventory, pressure pipe inventory | options.
        /// </summary>
        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                case 0:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CustomReportCommand"; //Custom Report
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ScenarioSummaryCommand"; // Scenario Summary
                    itemDef.Group = true;
                    break;
                case 2:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectInventoryCommand";  //Project Inventory
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PressurePipeInventoryCommand"; //Pressure Pipe Inventory
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ReportOptionsCommand"; //Options
                    itemDef.Group = true;
                    break;
            }
        }
        public string Caption { get { return TextManager.Current["idahoReportToolbar"]; } }
        public string Name { get { return "IdahoReportToolbar"; } }
        /// <summary>
        /// Must match the cases above, positions 0 to 4; a larger count would leave the extra
        /// positions unfilled.
        /// </summary>
        public int ItemCount { get { return 5; } }

        #endregion //Implements IToolBar
    }
}
