/*
 * Forwards ArcReportMenu.PageLayout to the base ExecuteCommand, together with the application's
 * parent-form surrogate window. It sets a caption key but no bitmap, and it requires an open
 * project.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

using Syrofen.Idaho.ArcGIS.UI;
using Syrofen.ArcGIS.UI;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ArcGISCommands;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("088BE709-EF54-4c80-8E19-0C2E37C8C5B1")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.PageSetupCommand")]
    [ComVisible(true)]
    public class PageSetupCommand : ParentCommandBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PageSetupCommand()
        {
            SetCaptionKey("FilePrintSetup");
            this.RequiresProject = true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void OnClick()
        {
            IApplicationManager appManager = ApplicationManagerBase.GetInstance();
            // The surrogate is read from the application manager on each click and passed as the
            // IWin32Window argument.
            System.Windows.Forms.IWin32Window winSurrogate = appManager.ParentFormSurrogate;
            base.ExecuteCommand(ArcReportMenu.PageLayout, winSurrogate);
        }
    }
}
