/*
 * Opens the OPC publishing result window as a modeless form registered for the current project.
 * The application's main window and the caller-supplied owner window are both disabled before the
 * form is shown. Both are re-enabled from the form's FormClosing handler, so they stay blocked
 * while the form is open. The form model and form are built inside the factory delegate handed to
 * the registry.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.SCADA.Forms.Application.OPCPublishing;
using Syrofen.SCADA.Forms.Forms.OPCPublishing;
using Syrofen.Water.Forms.Application;
using System.Windows.Forms;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Water.Forms.Support.Actions.Tools {
	public class OpenOPCPublishingAction : ActionBase<bool, IQueryGraphicalApplicationState>  {

        #region Constructors 

        public OpenOPCPublishingAction(IQueryGraphicalApplicationState queryApplicationState, object ownerWindow) : base("OpenOPCPublishingAction", queryApplicationState)
		{
            OwnerWindow = ownerWindow;
		}

        #endregion


        #region Overridden CommandBase Methods

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IProject project = queryApplicationState.QueryCurrentProject<IProject>();            

            // These disable calls pair with the enable calls in the FormClosing handler below,
            // which re-enable the windows in the reverse order.
            FormLibrary.DisableOwnerWindow(applicationModel.UserInterface.OwnerWindow);
            FormLibrary.DisableOwnerWindow(OwnerWindow);

            ModelessFormRegistry.Current.ShowForm(project, typeof(OPCPublishingResultForm), delegate()
            {
                OPCPublishingResultFormModel formModel = new OPCPublishingResultFormModel(applicationModel);
                OPCPublishingResultForm scada = new OPCPublishingResultForm(formModel);

                scada.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    FormLibrary.EnableOwnerWindow(OwnerWindow);
                    FormLibrary.EnableOwnerWindow(applicationModel.UserInterface.OwnerWindow);
                };

                return scada;
            }, applicationModel.UserInterface.OwnerWindow);

			return true;
		}

        /// <summary>
        /// The window supplied by the caller. It is disabled and re-enabled alongside the
        /// application's main window, and may be a different window from it.
        /// </summary>
        private object OwnerWindow { get; set; }

        #endregion
	}
}
