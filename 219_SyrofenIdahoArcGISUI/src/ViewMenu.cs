/*
 * Defines the Idaho View menu for ArcGIS, whose constructor sets the localized menu caption.
 * ArcGIS calls GetItemInfo once per position to learn which command, named by ProgId, fills that
 * slot and whether it starts a new group. The positions handled run from 0 to 16, seventeen
 * entries in all, and their order in the switch is the order the items appear in the menu.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Represents the custom "View" menu for the Idaho editions.
    /// </summary>
    [System.Runtime.InteropServices.Guid("816490A4-1302-47e8-9F70-5A0EE639F9DD")]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.ViewMenu")]
    [System.Runtime.InteropServices.ComVisible(true)]

    public class ViewMenu : ParentMenuBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ViewMenu()
        {
            // The caption is looked up from TextManager once, at construction, so it takes the
            // text current at that moment.
            InitializeFields(TextManager.Current["ViewMenu"], 17, string.Empty);
        }

        /// <summary>
        /// Defines the menu items to be shown.
        /// </summary>
        public override void GetItemInfo(int pos, ESRI.ArcGIS.SystemUI.IItemDef itemDef)
        {

            // A position outside 0 to 16 matches no case, so itemDef is left as the caller passed
            // it.
            switch (pos)
            {
                case 0:
                    // Each ID names a command by its ProgId, in the same form as the ProgId
                    // attributes on the command classes.
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectsCommand";
                    itemDef.Group = false;//true for a separator bar, false for no separator
                    break;

                case 1:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DrawingNavigatorCommand";
                    // Group is true on positions 1, 4, 5, 11, 12, 14 and 15, which splits the menu
                    // into eight runs: 0, 1 to 3, 4, 5 to 10, 11, 12 to 13, 14, and 15 to 16.
                    itemDef.Group = true;
                    break;

                case 2:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SelectionSetsCommand";
                    itemDef.Group = false;
                    break;

                case 3:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.QueriesCommand";
                    itemDef.Group = false;
                    break;

                case 4:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PrototypesCommand";
                    itemDef.Group = true;
                    break;

                case 5:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CustomerTableCommand";
                    itemDef.Group = true;
                    break;

                case 6:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FlexTablesCommand";
                    itemDef.Group = false;
                    break;

                case 7:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.GraphsCommand";
                    itemDef.Group = false;
                    break;

                case 8:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.QuickGraphCommand";
                    itemDef.Group = false;
                    break;

                case 9:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProfilesCommand";
                    itemDef.Group = false;
                    break;

                case 10:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ContoursCommand";
                    itemDef.Group = false;
                    break;

                case 11:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.NamedViewsCommand";
                    itemDef.Group = true;
                    break;

                case 12:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PropertiesCommand";
                    itemDef.Group = true;
                    break;

                case 13:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CustomizationsCommand";
                    itemDef.Group = false;
                    break;

                case 14:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AutoRefreshCommand";
                    itemDef.Group = true;
                    break;

                case 15:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ApplyIdahoRendererCommand";
                    itemDef.Group = true;
                    break;

                case 16:
                    // Case 16 ends the list, so a new item placed after it would be case 17.
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ShowFlowArrowsCommand";
                    itemDef.Group = false;
                    break;
            }
        }

    }
}
