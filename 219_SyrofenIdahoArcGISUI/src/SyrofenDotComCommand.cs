/*
 * Defines a COM-visible command that assigns its small bitmap and caption key in the constructor.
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
    /// SyrofenDotCom MenuItem.
    /// </summary>
    [ComVisible(true), Guid("B4F68785-609A-460d-AEC6-6077F87B0BB5"), ProgId("Syrofen.Idaho.ArcGIS.UI.SyrofenDotComCommand")]
    
    public class SyrofenDotComCommand : ParentCommandBase
    {
        #region Constructors

        public SyrofenDotComCommand()
        {
            SetBitmap("syrofen16");
            // The caption key is passed on its own, without an assembly argument, like most of the
            // link commands in these files.
            SetCaptionKey("menuHelpSyrofenCom");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {

        }

        #endregion
    }
}
