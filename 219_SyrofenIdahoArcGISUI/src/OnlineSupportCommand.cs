/*
 * Defines a COM-visible link command that sets its bitmap and caption key. On click it forwards
 * the code pair (39, 5) to the inherited ExecuteCommand.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Display;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Mapping;
using Syrofen.WaterGEMS.ArcGIS;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Support.Actions;
using Syrofen.WaterGEMS;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// OnlineSupport MenuItem.
    /// </summary>
    [ComVisible(true), Guid("93F88C05-937E-4018-80A8-47FA9B531565"), ProgId("Syrofen.Idaho.ArcGIS.UI.OnlineSupportCommand")]

    public class OnlineSupportCommand : ParentCommandBase
    {
        #region Constructors
        
        public OnlineSupportCommand()
        {
            SetBitmap("helpclientcaresupport");
            SetCaptionKey("HelpOnlineSupport");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // HelpMenuLinks lists this at position 4, where it opens a group. The second code, 5,
            // sits between the services (4) and forums (6) values.
            ExecuteCommand(39, 5);
        }

        #endregion
    }
}
