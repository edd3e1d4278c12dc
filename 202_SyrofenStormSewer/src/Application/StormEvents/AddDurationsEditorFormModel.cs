/*
 * Form model for the add-durations editor. It lazily builds one multiple-durations table model,
 * fed by a new duration element manager and the current project's numeric presentation manager,
 * and disposes that table model along with itself.
 */
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class AddDurationsEditorFormModel : SyrofenFormModel	{
		private AddMultipleDurationsTableEditorModel m_tableModelAddDurations;


		public AddDurationsEditorFormModel(IApplicationModel aapplicationModel) : base("AddDurationRangeEditorFormModel", aapplicationModel)	{}


		public override void Dispose()
		{
			// The table model exists only once the property has been read. Clearing the field
			// afterwards lets a later read rebuild it instead of returning a disposed instance.
			if (m_tableModelAddDurations != null)
			{
				m_tableModelAddDurations.Dispose();
			}
			m_tableModelAddDurations = null;
			base.Dispose();
		}

		public AddMultipleDurationsTableEditorModel AddMultipleDurationsTableModel
		{
			get
			{
				if (m_tableModelAddDurations == null)
				{
					// The presentation manager is taken from the project that is current at first
					// access, so the table keeps that project's formatting.
					m_tableModelAddDurations = new AddMultipleDurationsTableEditorModel(new DurationElementManager(), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
				}
				return m_tableModelAddDurations;
			}
		}
	}
}
