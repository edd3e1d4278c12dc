/*
 * Defines a COM-visible link command that sets a bitmap and caption key. On click it forwards the
 * code pair (39, 6) to the inherited ExecuteCommand.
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
    /// OnlineForums MenuItem.
    /// </summary>
    [ComVisible(true), Guid("49FDA33F-37F8-4d62-A404-DC58ED7CA5B0"), ProgId("Syrofen.Idaho.ArcGIS.UI.OnlineForumsCommand")]

    public class OnlineForumsCommand : ParentCommandBase
    {
        #region Constructors

        public OnlineForumsCommand()
        {
            SetBitmap("be");
            SetCaptionKey("HelpDiscussionGroups");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // HelpMenuLinks shows this first, opening its first group. The second code, 6, must
            // stay distinct from the values the other link commands pass with 39.
            ExecuteCommand(39, 6);
        }

        #endregion
    }
}
