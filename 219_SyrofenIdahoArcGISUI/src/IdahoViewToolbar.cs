/*
 * A COM-visible ArcMap toolbar of ten commands that open views such as projects, navigators,
 * selection sets, queries, tables, graphs, profiles, contours and properties, each referenced by
 * ProgID. ArcMap fills it through GetItemInfo. The static functions add or remove the class in its
 * command bar category during COM registration.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("3DAD8FC8-2AE1-44fa-9764-458FF46514C7")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoViewToolbar")]
    [ComVisible(true)]
    public class IdahoViewToolbar : IToolBarDef
    {
        #region Constructors

        public IdahoViewToolbar() { }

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
        /// Separators fall before positions 1, 4 and 9. That gives: projects | drawing navigator,
        /// selection sets, queries | customer meters, FLEX tables, graphs, profiles, contours |
        /// properties. Positions outside 0 to 9 leave itemDef unchanged.
        /// </summary>
        public void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                // The same ProgID also fills position 2 of the project toolbar, so one command
                // appears on both bars.
                case 0: // Projects
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectsCommand";
                    itemDef.Group = false;
                    break;
                case 1: // Drawing Navigator
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DrawingNavigatorCommand"; 
                    itemDef.Group = true;
                    break;
                case 2: // Selection Sets
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SelectionSetsCommand";  
                    itemDef.Group = false;
                    break;
                case 3: // Queries
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.QueriesCommand"; 
                    itemDef.Group = false;
                    break;
                case 4: // Customer Meters
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CustomerTableCommand"; 
                    itemDef.Group = true;
                    break;
                case 5: // FLEX Tables
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FlexTablesCommand";  
                    itemDef.Group = false;
                    break;
                case 6: // Graphs
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.GraphsCommand"; 
                    itemDef.Group = false;
                    break;
                case 7: // Profiles
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProfilesCommand";  
                    itemDef.Group = false;
                    break;
                case 8: //Contours
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ContoursCommand"; 
                    itemDef.Group = false;
                    break;
                case 9: // Properties
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PropertiesCommand"; 
                    itemDef.Group = true;
                    break;
            }
        }
        public string Caption { get { return TextManager.Current["idahoViewToolbar"]; } }
        public string Name { get { return "IdahoViewToolbar"; } }
        /// <summary>
        /// Ten items, matching positions 0 to 9 above; the count and the cases must change
        /// together.
        /// </summary>
        public int ItemCount { get { return 10; } }

        #endregion //Implements IToolBar
    }
}
