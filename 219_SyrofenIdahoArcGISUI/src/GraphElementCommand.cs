/*
 * A context-menu command that collects every selected element into a hashtable through the project
 * selection. It adds the text stored under noElementSelectedInCurrentProject and sends a Graph
 * command to the parent form's UI model. EditToolCommand adds it whenever at least one element is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

using Syrofen.ArcGIS;
using Syrofen.Support.Support;
using Syrofen.Idaho.Application;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [Guid("5A2555FD-9D13-4d41-9DF0-D0C66B427505")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.GraphElementCommand")]
  public class GraphElementCommand : Syrofen.ArcGIS.UI.ParentCommandBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GraphElementCommand"/> class.
    /// </summary>
    public GraphElementCommand()
    {
      SetBitmap("graph");

      SetCaptionKey("GraphElement");
      // Enabled is switched on here through m_bEnabled, since this class does not override
      // Enabled.
      m_bEnabled = true;

    }

    public override Boolean Public
    {
      get
      {
        return false;
      }
    }

    #region ICommand Members

    public override void OnClick()
    {
      IApplicationManager appMgr = null;
      appMgr = ApplicationManagerBase.GetInstance();
      IArcGISSelection selection = appMgr.CurrentProject.Selection;

      // The selected element count only sets the hashtable's initial capacity;
      // GetSelectedHmIDandTypeIDHashtable fills it.
      System.Collections.IDictionary elements = new System.Collections.Hashtable(selection.SelectedElementCount());
      selection.GetSelectedHmIDandTypeIDHashtable(elements);

      MessageGraphRequestedEventArgs messageGraphRequestedEventArgs = new MessageGraphRequestedEventArgs(elements, TextManager.Current["noElementSelectedInCurrentProject"]);
      // The parent form's model is cast with as to WaterGEMSParentFormUIModel, and its
      // ExecuteCommand receives the graph request.
      WaterGEMSParentFormUIModel parentFormUIModel = appMgr.ParentFormSurrogate.ParentFormUIModel as WaterGEMSParentFormUIModel;

      parentFormUIModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.Graph, messageGraphRequestedEventArgs);
    }

    #endregion
  }
}
