/*
 * Defines a COM-visible help command used first in HelpMenu and last on IdahoHelpToolbar. It sets
 * a bitmap and caption key, and on click it passes a code pair to the inherited ExecuteCommand.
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
    /// IdahoHelp MenuItem.
    /// </summary>
    [ComVisible(true), Guid("55D48AD9-CEF6-42d8-85C2-DE8D141CB41C"), ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoHelpCommand")]
    
    public class IdahoHelpCommand : ParentCommandBase
    {
        #region Constructors

        public IdahoHelpCommand()
        {
            SetBitmap("help");
            SetCaptionKey("HelpWaterGEMS");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // The second code, 0, is the lowest of the values 0 to 7 used by the help-link
            // commands that share the first code 39.
            ExecuteCommand(39, 0);
        }

        #endregion
    }
}
