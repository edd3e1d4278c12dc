/*
 * Defines a COM-visible help-link menu command. The constructor picks its bitmap and caption key,
 * and a click forwards the code pair (39, 3) to the inherited ExecuteCommand.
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
    /// BentleyInstituteTraining MenuItem.
    /// </summary>
    [ComVisible(true), Guid("DF0CC726-F4EE-4800-BDC8-47B006358500"), ProgId("Syrofen.Idaho.ArcGIS.UI.BentleyInstituteTrainingCommand")]
    
    public class BentleyInstituteTrainingCommand : ParentCommandBase
    {
        #region Constructors

        public BentleyInstituteTrainingCommand()
        {
            SetBitmap("helptraining");
            // The caption key is passed together with the assembly that declares
            // GraphicalHelpType, as CheckForUpdatesCommand also does. Most other commands here
            // pass only the key, so moving that type to another assembly changes which assembly is
            // handed over with the key.
            SetCaptionKey("HelpTraining", Assembly.GetAssembly(typeof(GraphicalHelpType)));
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            // HelpMenuLinks shows this command at position 2, where it opens a new group. The
            // second code, 3, is what separates it from the sibling link commands.
            ExecuteCommand(39, 3);
        }

        #endregion
    }
}
