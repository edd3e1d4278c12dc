/*
 * Defines a COM-registered ArcGIS command that, on click, passes the ControlCollection descriptor
 * cast to int to the inherited ExecuteCommand; it is the first entry in ComponentsMenu.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// The ProgId must match the ID string at position 0 of ComponentsMenu.
    /// </summary>
    [Guid("49C692FA-5C62-4200-8345-FEEE2E3C974F")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.LogicalControlsCommand")]
    [ComVisible(true)]
    public class LogicalControlsCommand : ParentCommandBase
    {
        #region Constructors

        public LogicalControlsCommand()
        {
            SetBitmap("logicalcontrol");
            SetCaptionKey("AnalysisLogicalControls");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.ControlCollection);
        }

        #endregion
    }
}
