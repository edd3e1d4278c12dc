/*
 * Defines a COM-registered ArcGIS command that, when clicked, passes the AlertCollection
 * descriptor as an int to the inherited ExecuteCommand; ComponentsMenu places it at position 3.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must stay equal to the ID string ComponentsMenu assigns at position 3, or that
    /// menu entry no longer points here.
    /// </summary>
    [Guid("A3EDD7E6-0652-45D3-9BA9-632E4DF48ED0")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.AlertsCommand")]
    [ComVisible(true)]
    public class AlertsCommand : ParentCommandBase
    {
        #region Constructors

        public AlertsCommand()
        {
            SetBitmap("alerts");
            SetCaptionKey("ComponentsAlerts");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.AlertCollection);
        }

        #endregion
    }
}
