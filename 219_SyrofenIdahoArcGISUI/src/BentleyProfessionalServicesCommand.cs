/*
 * Defines a COM-visible menu command that sets its bitmap and caption key at construction. On
 * click it hands the code pair (39, 4) to the inherited ExecuteCommand.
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
    /// BentleyProfessionalServices MenuItem.
    /// </summary>
    [ComVisible(true), Guid("EA93BD18-B1FF-497c-9BF5-F66AE3664CA7"), ProgId("Syrofen.Idaho.ArcGIS.UI.BentleyProfessionalServicesCommand")]
    
    public class BentleyProfessionalServicesCommand : ParentCommandBase
    {
        #region Constructors

        public BentleyProfessionalServicesCommand()
        {
            SetBitmap("professionalservices");
            SetCaptionKey("menuHelpServices");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // HelpMenuLinks shows this at position 3, where it starts a new group. Keep the second
            // code distinct from the 0 to 7 used by the other link commands, because it is the
            // only argument that differs between their calls.
            ExecuteCommand(39, 4);
        }

        #endregion
    }
}
