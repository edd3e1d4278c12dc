/*
 * Opens the SCADA historical overrides import form for the current domain project through the
 * SCADA forms library's fake-modal display. The form model receives the domain application model
 * and the water parent UI adapter. The form's FormClosing handler asks the library to re-enable
 * the parent form, which pairs with the fake-modal show.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.SCADA.Forms.Application.Import;
using Syrofen.SCADA.Forms.Forms.Import;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Library.SCADA;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Support.Actions.Tools
{
	public class OpenSCADAHistoricalOverridesImportAction : ActionBase<bool, IQueryGraphicalApplicationState> {
		public OpenSCADAHistoricalOverridesImportAction(IQueryGraphicalApplicationState queryApplicationState) : base("OpenSCADAHistoricalOverridesImportAction", queryApplicationState)
		{}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState) 
		{
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            WaterParentFormUIModelBase uiDialog = queryApplicationState.QueryUIAdapter<WaterParentFormUIModelBase>();
            // The project is queried as IProject and then cast, so a current project that is not
            // an IDomainProject throws InvalidCastException here.
            IDomainProject domainProject = (IDomainProject)queryApplicationState.QueryCurrentProject<IProject>();

            HistoricalOverridesImportFormModel formModel = new HistoricalOverridesImportFormModel("HistoricalOverridesImportFormModel", applicationModel, uiDialog);
		    OverridesImportForm scada = new OverridesImportForm(formModel);

            // The handler is attached before the form is shown, so the parent is re-enabled
            // however the form closes.
            scada.FormClosing += delegate(object sender, FormClosingEventArgs e) { SCADAFormsLibrary.ReEnableParentForm(domainProject); };
            SCADAFormsLibrary.ShowFakeModalForm(scada, domainProject, false, FormStartPosition.CenterParent);

			return true;
		}
	}
}
