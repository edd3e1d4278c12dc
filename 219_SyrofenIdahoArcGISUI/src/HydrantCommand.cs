/*
 * A node-placing tool for the Hydrant element type, built on IdahoNodeToolBase; its constructor
 * sets the bitmap, caption key, feature-tracking id and the factory's Hydrant cursor.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [Guid("55347602-828E-4a78-B1F3-3C0191A0D9F6")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.HydrantCommand")]
  public class HydrantCommand : IdahoNodeToolBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="HydrantCommand"/> class.
    /// </summary>
    public HydrantCommand() : base(DomainElementTypeConstants.Hydrant)
    {
      SetBitmap("hydrant");

      SetCaptionKey("Hydrant");
      SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutHydrant);

      // Unlike the two valve tools, this one uses its own Hydrant cursor.
      m_pCursor = m_pCursorFactory.Hydrant;
    }

  }
}
