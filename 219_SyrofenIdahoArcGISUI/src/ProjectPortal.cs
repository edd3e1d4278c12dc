/*
 * Defines a COM-registered ArcGIS command that opens the project portal through ActionFactory,
 * passing the parent form's UI model as an IMessageHandler, and stays disabled unless the base
 * checks pass and the current project reports HasCONNECTProject.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.User;

namespace Syrofen.Idaho.ArcGIS.UI
{
    [Guid("68B3BAA2-D868-4511-932B-B8DE880E9986")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.ProjectPortal")]
    [ComVisible(true)]
    public class ProjectPortal : ParentCommandBase
    {
        #region Constructors

        public ProjectPortal()
        {
            SetCaptionKey("CONNECTProjectPortalMenu");
            SetBitmap(@"connectprojectportal");

            RequiresProject = true;
            RequiresBentleyCloudServices = true;
        }

        #endregion

        #region Overridden Methods

        public override void OnClick()
        {
            var appMgr = ApplicationManagerBase.GetInstance();
            // The as-cast gives null when the form UI model is not an IMessageHandler; the action
            // then receives that null.
            var parent = appMgr.ParentFormSurrogate.ParentFormUIModel as IMessageHandler;

            appMgr.ApplicationModel.GetActionFactory<ActionFactory>().GetOpenProjectPortalAction(parent).Execute();
        }

        public override bool Enabled
        {
            get
            {
                // Returning early skips the project lookup and cast whenever the base conditions
                // already disable the command.
                if (!base.Enabled)
                    return false;

                var appMgr = ApplicationManagerBase.GetInstance();
                // Reads the project from ApplicationModel.ProjectManager, whereas
                // DisassociateProject reads appMgr.CurrentProject.Project; the explicit cast
                // throws if the object is not an IDomainProject4.
                var project = (Framework.Application.IDomainProject4)appMgr.ApplicationModel.ProjectManager.CurrentProject;

                return base.Enabled && project.HasCONNECTProject();
            }
        }

        #endregion
    }
}
