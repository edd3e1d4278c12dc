/*
 * Defines a COM-visible command used both in HelpMenuLinks at position 1 and on IdahoHelpToolbar
 * at position 0. It sets a bitmap and caption key and forwards (39, 2) to the inherited
 * ExecuteCommand when clicked.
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
using Syrofen.Drawing.Control.Application;

using System.Reflection;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// CheckForUpdates MenuItem.
    /// </summary>
    [ComVisible(true), Guid("E58CDCF8-2520-4e7a-9181-647F77C67817"), ProgId("Syrofen.Idaho.ArcGIS.UI.CheckForUpdatesCommand")]
    
    public class CheckForUpdatesCommand : ParentCommandBase
    {
        #region Constructors

        public CheckForUpdatesCommand()
        {
            SetBitmap("helpserviceixdanixcom");
            // Like the training command, it passes the assembly of GraphicalHelpType along with
            // its caption key, instead of the key alone.
            SetCaptionKey("HelpCheckForUpdates", Assembly.GetAssembly(typeof(GraphicalHelpType)));
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // The toolbar and the menu both reference this class by its full type name, so this
            // call runs from either place and any change affects both.
            ExecuteCommand(39, 2);
        }

        #endregion
    }
}
