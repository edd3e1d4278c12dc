/*
 * Opens the SCADA initial settings import form as a modeless form registered for the current
 * project, parented to the application's main window.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.SCADA.Forms.Application.Import;
using Syrofen.SCADA.Forms.Forms.Import;

namespace Syrofen.Water.Forms.Support.Actions.Tools
{
	public class OpenSCADAInitialSettingsImportAction : ActionBase<bool, IQueryGraphicalApplicationState> {
		public OpenSCADAInitialSettingsImportAction(IQueryGraphicalApplicationState queryApplicationState) : base("OpenSCADAInitialSettingsImportAction", queryApplicationState)
		{}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState) 
		{
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IProject project = queryApplicationState.QueryCurrentProject<IProject>();

            // The model is created on each Execute, outside the registry's factory delegate; that
            // delegate only constructs the form around this model.
            InitialSettingsImportFormModel formModel = new InitialSettingsImportFormModel("InitialSettingsImportFormModel", applicationModel);


            ModelessFormRegistry.Current.ShowForm(project, typeof(InitialSettingsImportForm), 
				delegate { return new InitialSettingsImportForm(formModel); },
				applicationModel.UserInterface.OwnerWindow);

			return true;
		}
	}
}
