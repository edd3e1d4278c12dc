/*
 * Defines a COM-visible menu command. The constructor sets its bitmap and caption key, and a click
 * forwards a single numeric code to the inherited ExecuteCommand.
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
    /// AboutIdaho MenuItem.
    /// </summary>
    [ComVisible(true), Guid("B649F879-DE2D-4813-8491-C85AF435B2C7"), ProgId("Syrofen.Idaho.ArcGIS.UI.AboutIdahoCommand")]
    
    public class AboutIdahoCommand : ParentCommandBase
    {
        #region Constructors

        public AboutIdahoCommand()
        {
            SetBitmap("aboutproduct32");
            SetCaptionKey("HelpAboutWaterGEMS");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // The help-link commands call the two-argument ExecuteCommand(39, n), but this one
            // passes only 11. HelpMenu places it last, at position 4, in a group of its own.
            ExecuteCommand(11);
        }

        #endregion
    }
}
