/*
 * Defines a COM-visible menu command with a bitmap and caption key. A click runs the inherited
 * ExecuteCommand with a fixed pair of codes.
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
    /// BentleyDotCom MenuItem.
    /// </summary>
    [ComVisible(true), Guid("8A376F92-7A06-4e9d-B5FB-0DF93512C781"), ProgId("Syrofen.Idaho.ArcGIS.UI.BentleyDotComCommand")]
    
    public class BentleyDotComCommand : ParentCommandBase
    {
        #region Constructors

        public BentleyDotComCommand()
        {
            SetBitmap("bentley16");
            SetCaptionKey("menuHelpBentleyCom");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // Every command in these files that passes two codes uses 39 first, and the second
            // code tells them apart. This command's 7 is the highest of the values 0 to 7 they
            // use, and HelpMenuLinks lists it last, at position 5.
            ExecuteCommand(39, 7);
            
        }

        #endregion
    }
}
