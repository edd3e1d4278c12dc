using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;

using Syrofen.Support.Support;

using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Class definition for the Review Menu.
    /// </summary>
    [Guid("C204E682-685D-488a-A1A5-2F7D79993A1C")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ReviewMenu")]
    [ComVisible(true)]
    public class ReviewMenu : ParentMenuBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Syrofen.Idaho.ArcGIS.UI.ReviewMenu"/> class.
        /// </summary>
        public ReviewMenu()
        {
            // The count of five must match the cases in GetItemInfo below, or positions with no
            // case stay blank.
            InitializeFields(TextManager.Current["ReviewMenu"], 5, string.Empty);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Override base method for complete control of sub items. Note: there cannnot be submenus.
        /// </summary>
        /// <param name="pos">pos is the menu item to set properties to</param>
        /// <param name="itemDef"><see cref="IItemDef"/>object containg information on commands</param>
        /// <seealso cref="ParentMenuBase.GetItemInfo"/>
        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            // Position decides the command ProgId; Group true draws a separator before that item,
            // so comparison, the change views and the tracking options fall into separate blocks.
            switch (pos)
            {
                case 0:
                    //scenario comparison command
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ScenarioComparisonCommand";
                    itemDef.Group = false;
                    break;
                case 1:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ViewTrackedChangesCommand";
                    itemDef.Group = true;
                    break;
                case 2:
                    // The track changes toggle sits between viewing and locking, with no separator
                    // before it.
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.TrackChangesCommand";
                    itemDef.Group = false;
                    break;
                case 3:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.LockChangeTrackingCommand";
                    itemDef.Group = false;
                    break;
                case 4:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ChangeTrackingOptionsCommand";
                    itemDef.Group = true;
                	break;                
            }
        }        
        #endregion       
    }
}
