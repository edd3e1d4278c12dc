/*
 * Works like the GPV curve command: the single selected feature's element id goes into
 * CurvePlotRequestedEventArgs and is passed to the base class's ExecuteCommand, here with command
 * number 72. EditToolCommand offers it when a single Hydrant or Junction is selected.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Water.Forms;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [Guid("F9D1DC34-0D83-4924-89B3-E617A87ED8C7")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.HydrantCurveOnContextCommand")]
  public class HydrantCurveOnContextCommand : Syrofen.ArcGIS.UI.ParentCommandBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="HydrantCurveOnContextCommand"/> class.
    /// </summary>
    public HydrantCurveOnContextCommand()
    {
      SetCaptionKey("NewHydrantFlowCurve");
      this.RequiresProject = true;
    }

    #region ICommand Members

    public override void OnClick()
    {
      IApplicationManager appMgr = null;

      appMgr = ApplicationManagerBase.GetInstance();
      IArcGISSelection selection = appMgr.CurrentProject.Selection;

      // Get selected ID from MapView Selection
      int selectedId = selection.GetSingleSelectedFeature().ElementId;

      // GetSingleSelectedFeature above relies on exactly one selected feature; as in the GPV
      // command, only its element id is sent.
      CurvePlotRequestedEventArgs eventArgs = new CurvePlotRequestedEventArgs(selectedId);

      base.ExecuteCommand(72, eventArgs);
    }

    #endregion
  }
}
