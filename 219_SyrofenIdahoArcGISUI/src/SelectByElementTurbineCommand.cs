/*
 * Defines a COM-visible select-by-element-type command that needs an open project and reports a
 * feature-tracking id. On click it runs the base click handling, then calls ExecuteArcGISCommand
 * with SelectElementByType and a numeric type code.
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
    /// Select by element Turbine MenuItem.
    /// </summary>
    [ComVisible(true), Guid("B07A2AD0-E013-4a22-973E-E918D5013D1F"), ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementTurbineCommand")]
    
    public class SelectByElementTurbineCommand : ParentCommandBase
    {
        #region Constructors

        public SelectByElementTurbineCommand()
        {
            SetBitmap("turbine");
            SetCaptionKey("MenuItemPaletteTurbine");

            SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElTurbine);

            RequiresProject = true;
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // The base handler runs first, then the selection command.
            base.OnClick();
            // The type code is passed as an IntPtr. The linear-area valve command differs from
            // this one only in passing 310 instead of 300, with its own bitmap, caption and
            // tracking id.
            ExecuteArcGISCommand(ArcGISCommandType.SelectElementByType, new IntPtr(300));
        }

        #endregion
    }
}
