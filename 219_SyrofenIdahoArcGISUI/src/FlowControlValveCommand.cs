/*
 * A node-placing tool that passes the Fcv element type to IdahoNodeToolBase; its constructor sets
 * the bitmap, caption key, feature-tracking id and cursor.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework;
using Syrofen.Drawing.Domain;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [Guid("72A8E985-5385-4835-B86F-4DD6CD6772FB")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.FlowControlValveCommand")]
  public class FlowControlValveCommand : IdahoNodeToolBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FlowControlValveCommand"/> class.
    /// </summary>
    public FlowControlValveCommand() : base(DomainElementTypeConstants.Fcv)
    {
      SetBitmap("fcv");

      SetCaptionKey("FlowControlValve");
      SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutFCV);

      // Uses the factory's Valve cursor, the same one the general purpose valve tool uses.
      m_pCursor = m_pCursorFactory.Valve;
    }
  }
}
