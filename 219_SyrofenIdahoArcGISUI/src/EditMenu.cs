/*
 * Defines the COM-visible Edit menu for ArcMap. The constructor takes its caption from the
 * TextManager entry under the key EditMenu, and ArcGIS then calls GetItemInfo once per position to
 * learn which command or submenu, by ProgId, sits there.
 */
using System;
using System.Runtime.InteropServices;
using comMgr = ESRI.ArcGIS.SystemUI; //ICommand

namespace Syrofen.Idaho.ArcGIS.UI
{
    using Support = Syrofen.Support.Support;

    [Guid("70349AF2-A575-4519-9D92-4452667F59B6")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.EditMenu")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class EditMenu : Syrofen.ArcGIS.UI.ParentMenuBase
    {
        public EditMenu()
        {
            // The 6 here matches the six positions, 0 through 5, that GetItemInfo fills.
            base.InitializeFields(Support.TextManager.Current["EditMenu"], 6, string.Empty);
        }
        
        #region ArcGIS MenuDef
        public override void GetItemInfo(int pos, ESRI.ArcGIS.SystemUI.IItemDef itemDef)
        { 
            // Each case sets the ProgId of a command class, and Group true makes that item begin a
            // new group, so the menu reads: the select items, then the two clear commands, then
            // find. Positions outside 0 to 5 leave itemDef untouched.
            switch (pos)
            {
                case 0:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SelectAllCommand";
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.InvertSelectionCommand";
                    itemDef.Group = false;
                    break;
                case 2:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.SelectByElementMenu";
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ClearSelectionCommand";
                    itemDef.Group = true;
                    break;
                case 4:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ClearHighlightCommand";
                    itemDef.Group = false;
                    break;
                case 5:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.FindElementCommand";
                    itemDef.Group = true;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
