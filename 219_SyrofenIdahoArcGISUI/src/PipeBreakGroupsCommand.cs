/*
 * Defines a COM-registered ArcGIS command that, on click, passes the GeneralProjectGroupCollection
 * descriptor cast to int to the inherited ExecuteCommand; ComponentsMenu lists it at position 14.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    /// <summary>
    /// Its ProgId must equal the ID string at position 14 in ComponentsMenu.
    /// </summary>
    [Guid("DCABAFDE-A8E9-4c45-BE0D-F5BEE529E6B2")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.PipeBreakGroupsCommand")]
    [ComVisible(true)]
    public class PipeBreakGroupsCommand : ParentCommandBase
    {
        #region Constructors

        public PipeBreakGroupsCommand()
        {
            SetBitmap("pipebreakgroup");
            SetCaptionKey("ComponentsPipeBreakGroups");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

		public override void OnClick()
        {
            ExecuteCommand((int)Syrofen.Domain.WaterGEMS.Modeling.DomainModelCollectionDescriptor.GeneralProjectGroupCollection);
        }

        #endregion
    }
}
