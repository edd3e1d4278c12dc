/*
 * Supplies the action list view with its editor model, taken from the application's water editor
 * model factory for this view's name and project.
 */
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	public class LogicalControlActionListViewControlModel : ControlActionListViewControlModel
	{
		public LogicalControlActionListViewControlModel(
			string name,
			IApplicationModel aapplicationModel, 
			IProject assignedProject)
			: base(name, aapplicationModel, assignedProject)
		{
		}

		/// <summary>
		/// The casts require a DomainApplicationModel holding a WaterEditorModelFactory, and a
		/// project that is not an IDomainProject is passed as null.
		/// </summary>
		protected override ControlActionEditorModel NewControlActionListViewEditorModel()
		{
			return (ControlActionEditorModel)((WaterEditorModelFactory)((DomainApplicationModel)ApplicationModel).EditorModelFactory)
				.NewControlActionEditorModel(Name, AssignedProject as IDomainProject);
		}
	}
}
