/*
 * A node-placing tool for the HydropneumaticTank element type, built on IdahoNodeToolBase; its
 * constructor sets the bitmap, caption key and feature-tracking id, and takes the matching cursor
 * from the factory.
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
  [Guid("E4111282-3D18-4b75-AAE0-64C2D0EAC9CC")]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.HydropneumaticTankCommand")]
  public class HydropneumaticTankCommand : IdahoNodeToolBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="HydropneumaticTankCommand"/> class.
    /// </summary>
    public HydropneumaticTankCommand() :
      base(DomainElementTypeConstants.HydropneumaticTank)
    {
      SetBitmap("hydrotank");

      SetCaptionKey("HydropneumaticTank");
      SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutHydroTank);

      // The cursor comes from m_pCursorFactory, which this class inherits; this tool uses its
      // HydropneumaticTank entry.
      m_pCursor = m_pCursorFactory.HydropneumaticTank;
    }
  }
}
