/*
 * A node-placing tool built on IdahoNodeToolBase for the Gpv element type; its constructor sets
 * the bitmap, caption key, feature-tracking id and the valve cursor.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Domain;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [Guid("53FB6B52-797B-4619-BA0B-8D15C606853C")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.GeneralPurposeValveCommand")]
  public class GeneralPurposeValveCommand : IdahoNodeToolBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GeneralPurposeValveCommand"/> class.
    /// </summary>
    public GeneralPurposeValveCommand() : base(DomainElementTypeConstants.Gpv)
    {
      SetBitmap("gpv");

      SetCaptionKey("GeneralPurposeValve");
      SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutGPV);

      // The Valve cursor is shared with the flow control valve tool.
      m_pCursor = m_pCursorFactory.Valve;
    }
  }
}
