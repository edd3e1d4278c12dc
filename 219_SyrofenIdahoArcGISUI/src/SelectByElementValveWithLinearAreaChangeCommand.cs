/*
 * Defines a COM-visible select-by-element-type command that needs an open project and records its
 * own feature-tracking id. On click it runs the base click handling, then ExecuteArcGISCommand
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
    /// Select by element ValveWithLinearAreaChange MenuItem.
    /// </summary>
    [ComVisible(true), Guid("86DC83E0-1386-4bf5-A225-D59FE11C78F3"), ProgId("Syrofen.Idaho.ArcGIS.UI.SelectByElementValveWithLinearAreaChangeCommand")]
    
    public class SelectByElementValveWithLinearAreaChangeCommand : ParentCommandBase
    {
        #region Constructors

        public SelectByElementValveWithLinearAreaChangeCommand()
        {
            SetBitmap("linearareavalve");
            SetCaptionKey("MenuItemPaletteValveWithLinearAreaChange");

            // The tracking id is set in the constructor, before any click, so it is already in
            // place when the base OnClick runs.
            SetFeatureTrackingGuid(FeatureTrackingGUIDs.EditSelectElValveLinearAreaChange);

            RequiresProject = true;
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            base.OnClick();
            // The code 310 is wrapped in an IntPtr. The turbine selection command follows the same
            // pattern with 300, so each element type needs its own distinct value here.
            ExecuteArcGISCommand(ArcGISCommandType.SelectElementByType, new IntPtr(310));
        }

        #endregion
    }
}
