using Syrofen.ArcGIS.UI;
using Syrofen.Support.User;

namespace Syrofen.Idaho.ArcGIS.UI.Project
{
    [System.Runtime.InteropServices.Guid("A795492A-21A8-4c40-84D6-A21B590EE0B7")]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.PublishIModelCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]

    /// <summary>
    /// Allows user to publish the model as an i-model.
    /// </summary>
    public class PublishIModelCommand : ParentCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PublishIModelCommand()
            : base()
        {
            // No bitmap is set, so the command shows only its caption text.
            SetCaptionKey("FileExportPublishIModel");
            RequiresProject = true;
        }

        /// <summary>
        /// Executed when the user clicks the tool.
        /// </summary>
        public override void OnClick()
        {
            // Publishing the whole model and publishing the map are separate command definitions;
            // this one opens the model form.
            ExecuteCommand((int)SyrofenUserInterfaceCommandDefinitions.PublishIdahoIModelForm);
        }
    }
}
