/*
 * Defines a COM-visible command that only sets its bitmap and caption key. It overrides nothing
 * else, so a click runs whatever ParentCommandBase provides.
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
using Syrofen.LicensingFacade;
using Syrofen.WaterProduct;
using Syrofen.Framework.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// License Management MenuItem.
    /// </summary>
    [ComVisible(true), Guid("F0D47EA8-210A-4956-96DA-CF990FBDD5AD"), ProgId("Syrofen.Idaho.ArcGIS.UI.LicensemanagementCommand")]

    public class LicenseManagementCommand : ParentCommandBase
    {
        #region Constructors

        /// <summary>
        /// The ProgId above spells the class with a lowercase m. HelpMenu refers to the command by
        /// that exact literal rather than by type name, so the two must change together.
        /// </summary>
        public LicenseManagementCommand()
        {
            SetBitmap("licensemanagement32");
            SetCaptionKey("HelpLicenseManagement");
        }

        #endregion
    }
}
