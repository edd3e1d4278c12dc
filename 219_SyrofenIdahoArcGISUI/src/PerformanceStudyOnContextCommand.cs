/*
 * Opens a performance study for the feature currently selected in the active project. On click it
 * fetches the application manager and reads the single selected feature's element id. The water
 * action factory then builds and runs the open-performance-study action for that id.
 */
using System;
using System.Windows.Forms;

using System.Globalization; //CultureInfo

using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Support; //ComCategory
using Syrofen.Support.Support; //TextManager
using Syrofen.WaterGEMS.ArcGIS;
using ESRI.ArcGIS; //Additional ESRI Dll's

using ESRI.ArcGIS.ADF.CATIDs; //MxCommandBars
using ESRI.ArcGIS.Carto; //ILayer and all the other *Layer classes
using ESRI.ArcGIS.Framework; //IApplication
using ESRI.ArcGIS.ArcMapUI;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Control.Support;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Drawing.Control.Application;
using Syrofen.WaterGEMS;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.ArcGIS;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [ComVisible(true), Guid("F23F6CAC-CCEA-4211-A0EF-F31B844BCBAF"), ProgId("Syrofen.Idaho.ArcGIS.UI.PerformanceStudyOnContextCommand")]

    public class PerformanceStudyOnContextCommand : ParentCommandBase
    {
        #region Constructors

        public PerformanceStudyOnContextCommand()
        {
            SetCaptionKey("NewPerformanceStudy");
            // Flags the command as needing a project. OnClick depends on this, because it reads
            // the selection from CurrentProject.
            RequiresProject = true;
        }
        #endregion
        #region Methods
        public override void OnClick()
        {
            //Get address of element that user right clicked on
            IApplicationManager applicationManager = null;
            applicationManager = Syrofen.ArcGIS.ApplicationManagerBase.GetInstance();
            IArcGISSelection selection = applicationManager.CurrentProject.Selection;
            // Only one feature's element id is read, so the study opens for a single element. What
            // a selection of zero or several features yields is determined by
            // GetSingleSelectedFeature.
            int elementId = selection.GetSingleSelectedFeature().ElementId;
            Syrofen.Water.Forms.Support.Actions.WaterActionFactory waterActionFactory =
                Syrofen.ArcGIS.ApplicationManagerBase.GetInstance().ApplicationModel.GetActionFactory<Syrofen.Water.Forms.Support.Actions.WaterActionFactory>();

            // The factory is fetched from the application model on each click. The action it
            // returns is executed at once rather than stored.
            waterActionFactory.GetOpenPerformanceStudyAction(elementId).Execute();
        }
        #endregion
    
    }
}
