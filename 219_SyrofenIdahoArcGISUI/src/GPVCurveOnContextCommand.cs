/*
 * A context-menu command that reads the element id of the single selected feature from the current
 * project's selection. It wraps that id in CurvePlotRequestedEventArgs and passes it to the base
 * class's ExecuteCommand with command number 70. EditToolCommand adds it only when a single Gpv is
 * selected.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Water.Forms;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;


namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [Guid("B8563E14-8B71-4EB7-A0B4-98899A6CAC14")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.GPVCurveOnContextCommand")]
  public class GPVCurveOnContextCommand : Syrofen.ArcGIS.UI.ParentCommandBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GPVCurveOnContextCommand"/> class.
    /// </summary>
    public GPVCurveOnContextCommand()
    {
      SetCaptionKey("idahoGPVCurveMenuItem");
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

      // GetSingleSelectedFeature above relies on exactly one selected feature; the element id, not
      // the type id, is what goes into the request.
      CurvePlotRequestedEventArgs eventArgs = new CurvePlotRequestedEventArgs(selectedId);

      base.ExecuteCommand(70, eventArgs);
    }

    #endregion
  }
}
