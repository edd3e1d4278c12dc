/*
 * A menu command that starts the district metered areas tool through the base ExecuteCommand. It
 * is flagged as requiring a project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;

using System.Windows.Forms;

namespace Syrofen.Idaho.ArcGIS.UI
{
  [ComVisible(true)]
  [ProgId("Syrofen.Idaho.ArcGIS.UI.DistrictMeteredAreasCommand")]
  [Guid("CDCCE591-F83E-4394-A38D-803C34D02C2F")]
  public class DistrictMeteredAreasCommand : ParentCommandBase
  {
    public DistrictMeteredAreasCommand()
      : base()
    {
      SetBitmap(resources.Bitmaps.DMA);
      SetCaptionKey(UIText.PRODUCT_WATERGEMS_DISTRICTMETEREDAREAS);
      RequiresProject = true;
    }

    public override void OnClick()
    {
      // No base.OnClick call and no owner window. The result of ExecuteCommand is discarded.
      base.ExecuteCommand((int)ElementMenuItemGUIDs.ANALYSIS_DMA);
    }
  }
}
