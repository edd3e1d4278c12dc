/*
 * Builds an ArcGIS cloud-services menu of five commands: the constructor sets the caption from
 * TextManager and a log ID through InitializeFields, and GetItemInfo maps each zero-based
 * position, named by the constants at the end of the class, to one command ProgId. Group breaks
 * before the personal portal and project options entries split the menu into three groups.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.SystemUI;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("4DFD5C30-35EE-4CA2-8E95-FCA68B3B8635")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.SelneroCloudServicesMenu")]
    [ComVisible(true)]
    public class SelneroCloudServicesMenu : ParentMenuBase
    {
        #region Constructors

        public SelneroCloudServicesMenu()
        {
            #region Bentley Log Code

            // The text key and log ID are fixed once at construction; the third argument is an
            // empty string.
            base.InitializeFields(TextManager.Current["BentleyCloundServicesMenu"], BENTLEY_CLOUD_SERVICES_BENTLEY_LOG_ID, string.Empty);

            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        /// Positions other than 0 to 4 match no case and leave itemDef as it came in.
        /// </summary>
        public override void GetItemInfo(int pos, IItemDef itemDef)
        {
            switch (pos)
            {
                case ASSOCIATE_PROJECT_MENU_ITEM_NUMBER:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AssociateProject";
                    itemDef.Group = false;
                    break;
                case DISASSOCIATE_PROJECT_MENU_ITEM_NUMBER:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.DisassociateProject";
                    itemDef.Group = false;
                    break;
                case PERSONAL_PORTAL_MENU_ITEM_NUMBER:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PersonalPortal";
                    // Group true starts the second group, separating the two association commands
                    // from the two portal commands.
                    itemDef.Group = true;
                    break;
                case PROJECT_PORTAL_MENU_ITEM_NUMBER:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectPortal";
                    itemDef.Group = false;
                    break;
                case BENTLEY_CLOUD_SERVICES_MENU_ITEM_NUMBER:
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.CONNECTEDProjectOptions";
                    itemDef.Group = true;
                    break;
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Switch labels require these five position values to be distinct; their numeric order
        /// sets the order of the menu entries.
        /// </summary>
        private const int ASSOCIATE_PROJECT_MENU_ITEM_NUMBER = 0;
        private const int DISASSOCIATE_PROJECT_MENU_ITEM_NUMBER = 1;
        private const int PERSONAL_PORTAL_MENU_ITEM_NUMBER = 2;
        private const int PROJECT_PORTAL_MENU_ITEM_NUMBER = 3;
        private const int BENTLEY_CLOUD_SERVICES_MENU_ITEM_NUMBER = 4;
        /// <summary>
        /// Not a menu position; used only as the InitializeFields log ID in the constructor.
        /// </summary>
        private const int BENTLEY_CLOUD_SERVICES_BENTLEY_LOG_ID = 5;

        #endregion
    }
}
