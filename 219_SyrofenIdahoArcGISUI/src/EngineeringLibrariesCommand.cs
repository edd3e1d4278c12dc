/*
 * Defines a COM-registered ArcGIS command, last in ComponentsMenu, that on click passes
 * ToolboxItemId.EngineeringLibrary cast to int to the inherited ExecuteCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("9FE85151-F8B3-486b-9DC9-BA95BFD4F242")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.EngineeringLibrariesCommand")]
	[ComVisible(true)]
    public class EngineeringLibrariesCommand : ParentCommandBase
    {
        #region Constructors

        public EngineeringLibrariesCommand()
        {
            SetBitmap("engineeringlibrary");
            SetCaptionKey("ToolsEngineeringLibraries");

            RequiresProject = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            // Unlike its siblings, the value comes from ToolboxItemId rather than a collection
            // descriptor enum.
            ExecuteCommand((int)ToolboxItemId.EngineeringLibrary);
        }

        #endregion
    }
}
