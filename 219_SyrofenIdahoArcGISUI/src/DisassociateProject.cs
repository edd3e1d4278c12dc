/*
 * Defines a COM-registered ArcGIS command that runs the disassociate-project action from the
 * application's ActionFactory, and is enabled only when the base checks pass and the current
 * project reports HasCONNECTProject.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("D19FFFC6-33E5-4F10-8591-27CFE4AA2053")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.DisassociateProject")]
    [ComVisible(true)]
    public class DisassociateProject : ParentCommandBase
    {
        #region Constructors

        public DisassociateProject()
        {
            SetCaptionKey("CONNECTDisassociateProjectMenu");
            SetBitmap(@"connectdisassociateproject");

            RequiresProject = true;
            RequiresBentleyCloudServices = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            var appMgr = ApplicationManagerBase.GetInstance();
            appMgr.ApplicationModel.GetActionFactory<ActionFactory>().GetDisassociateProjectAction().Execute();
        }

        public override bool Enabled
        {
            get
            {
                // Returning early keeps the cast and the HasCONNECTProject call from running
                // whenever the base conditions already disable the command.
                if (!base.Enabled)
                    return false;

                var appMgr = ApplicationManagerBase.GetInstance();
                // Explicit cast: a project object that does not implement IDomainProject4 throws
                // InvalidCastException here instead of yielding false.
                var project = (Framework.Application.IDomainProject4)appMgr.CurrentProject.Project;

                return base.Enabled && project.HasCONNECTProject();
            }
        }

        #endregion
    }
}
