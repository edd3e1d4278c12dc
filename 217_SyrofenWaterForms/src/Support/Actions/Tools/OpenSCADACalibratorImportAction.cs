/*
 * Opens the SCADA calibrator import form as a modeless form registered for the current project,
 * working on the study whose id was given at construction.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.SCADA.Forms.Application.Import;
using Syrofen.SCADA.Forms.Forms.Import;
using Syrofen.Water.Forms.Application;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Support.Actions.Tools
{
	public class OpenSCADACalibratorImportAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		public OpenSCADACalibratorImportAction(IQueryGraphicalApplicationState queryApplicationState, object ownerWindow, int studyId) : base("OpenSCADACalibratorImportAction",queryApplicationState)
		{
			OwnerWindow = ownerWindow;
			StudyId = studyId;
		}

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IProject project = queryApplicationState.QueryCurrentProject<IProject>();

			// The form model is created on each Execute, outside the factory delegate, and is
			// bound to the stored study id.
			CalibratorImportFormModel formModel = new CalibratorImportFormModel("CalibratorImportFormModel", applicationModel, StudyId);

			// The form is parented to the caller-supplied owner window, or to the application's
			// main window when that argument is null.
			ModelessFormRegistry.Current.ShowForm(project, typeof(CalibratorImportForm), 
				delegate
				{
					return new CalibratorImportForm(formModel);
				},
				OwnerWindow ?? applicationModel.UserInterface.OwnerWindow);

			return true;
		}

		/// <summary>
		/// Set once by the constructor and passed to every form model this action creates.
		/// </summary>
		private int StudyId { get; set; }
		private object OwnerWindow { get; set; }
	}
}
