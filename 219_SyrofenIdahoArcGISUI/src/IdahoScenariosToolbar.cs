/*
 * A COM-visible ArcMap toolbar of three commands for scenarios, alternatives and calculation
 * options, referenced by ProgID. ArcMap fills it through GetItemInfo, and the static functions
 * register the class in its command bar category.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("32479F1E-3A20-4498-9390-6034AF09BCC6")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoScenariosToolbar")]
    [ComVisible(true)]
    public class IdahoScenariosToolbar : IToolBarDef
    {
        #region Constructors

        public IdahoScenariosToolbar() { }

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
        /// All three items have Group = false, so they form one group with no separators. Positions
        /// other than 0 to 2 are ignored.
        /// </summary>
        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                case 0: // Create and manage scenarios 
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ScenariosCommand";
                    itemDef.Group = false;
                    break;
                case 1: // Create and manage alternatives
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AlternativesCommand"; 
                    itemDef.Group = false;
                    break;
                case 2: // Manage calculation options
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CalculationOptionsCommand";  
                    itemDef.Group = false;
                    break;
            }
        }
        public string Caption { get { return TextManager.Current["idahoScenariosToolbar"]; } }
        public string Name { get { return "IdahoScenariosToolbar"; } }
        /// <summary>
        /// Matches the three cases above; ArcMap asks only for positions below this count.
        /// </summary>
        public int ItemCount { get { return 3; } }

        #endregion //Implements IToolBar
    }
}
