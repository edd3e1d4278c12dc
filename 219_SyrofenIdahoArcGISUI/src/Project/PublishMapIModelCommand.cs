using Syrofen.ArcGIS.UI;
using Syrofen.Support.User;

namespace Syrofen.Idaho.ArcGIS.UI.Project
{
    [System.Runtime.InteropServices.Guid("0956A3AE-E0F3-43D0-AE50-242465CBDB9B")]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.PublishMapIModelCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]

    /// <summary>
    /// Allows user to publish the map as an i-model.
    /// </summary>
    public class PublishMapIModelCommand : ParentCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PublishMapIModelCommand()
            : base()
        {
            // Uses a different caption key from the model publish command so both can sit in the
            // same menu.
            SetCaptionKey("FileExportPublishMapIModel");
            RequiresProject = true;
        }

        /// <summary>
        /// Executed when the user clicks the tool.
        /// </summary>
        public override void OnClick()
        {
            // Opens the map publish form rather than the model one; the two commands differ only
            // in this definition and caption.
            ExecuteCommand((int)SyrofenUserInterfaceCommandDefinitions.PublishMapIdahoIModelForm);
        }
    }
}
