/*
 * Defines a COM-registered ArcGIS command that, on click, passes the ZoneCollection descriptor
 * cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 1.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must equal the ID string at position 1 of ComponentsMenu.
    /// </summary>
    [Guid("41EACB47-47D7-4f05-95C4-51D094A5318B")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ZonesCommand")]
    [ComVisible(true)]
    public class ZonesCommand : ParentCommandBase
    {
        #region Constructors

        public ZonesCommand()
        {
            SetBitmap("zones");
            SetCaptionKey("AnalysisZones");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.ZoneCollection);
        }

        #endregion
    }
}
