/*
 * Defines a COM-visible command whose constructor assigns the bitmap and caption key it displays.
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
    /// IntroductionToIdaho MenuItem.
    /// </summary>
    [ComVisible(true), Guid("2785761B-6EB6-4287-B76C-3F0BAB1880EE"), ProgId("Syrofen.Idaho.ArcGIS.UI.IntroductionToIdahoCommand")]

    public class IntroductionToIdahoCommand : ParentCommandBase
    {
        #region Constructors

        public IntroductionToIdahoCommand()
        {
            // The bitmap and caption are set by key through the ParentCommandBase setters. The
            // caption key is passed without an assembly argument, unlike the training and update
            // commands.
            SetBitmap("multimedia");
            SetCaptionKey("HelpIntroducingIdaho");
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
        }

        #endregion
    }
}
