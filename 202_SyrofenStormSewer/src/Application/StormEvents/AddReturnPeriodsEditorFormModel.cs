/*
 * Form model for the add-return-periods editor. It lazily creates one multiple-return-periods
 * table model, backed by a new return period element manager and the current project's numeric
 * presentation manager, and disposes it when the form model is disposed.
 */
using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class AddReturnPeriodsEditorFormModel : SyrofenFormModel
	{
		private AddMultipleReturnPeriodsTableEditorModel m_tableModelAddReturnPeriods;


		public AddReturnPeriodsEditorFormModel(IApplicationModel aapplicationModel) : base("AddReturnPeriodsEditorFormModel", aapplicationModel) {}
		public override void Dispose()
		{
			// The null check is needed because the table model is created only on first property
			// access. Nulling the field means a later read builds a new one.
			if (m_tableModelAddReturnPeriods != null)
			{
				m_tableModelAddReturnPeriods.Dispose();
			}
			m_tableModelAddReturnPeriods = null;
			base.Dispose();
		}

		public AddMultipleReturnPeriodsTableEditorModel AddMultipleReturnPeriodsTableEditorModel
		{
			get
			{
				if (m_tableModelAddReturnPeriods == null)
				{
					// Formatting comes from the project that is current at this first access.
					m_tableModelAddReturnPeriods = new AddMultipleReturnPeriodsTableEditorModel(new ReturnPeriodElementManager(), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
				}
				return m_tableModelAddReturnPeriods;
			}
		}
	}
}
