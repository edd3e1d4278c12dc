using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Support.Actions
{
	/// <summary>
	/// The water action factory's performance study action (its callers take the edited study
	/// back, or null when nothing was edited). The tree holds the study's wizard
	/// form model (PerformanceStudyWizardFormModel) and page controls but no wizard form, so this
	/// action tells the user that the study editor is not available here and returns null.
	/// </summary>
	public class OpenPerformanceStudyAction : ActionBase<PerformanceStudy, IQueryGraphicalApplicationState>
	{
		public OpenPerformanceStudyAction(IQueryGraphicalApplicationState queryApplicationState, PerformanceStudy performanceStudy, bool isEditing)
			: base("OpenPerformanceStudyAction", queryApplicationState)
		{
			m_performanceStudy = performanceStudy;
			m_isEditing = isEditing;
		}

		protected override PerformanceStudy ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ComponentsPerformanceStudy);
			MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow, "The pump performance study editor is not available in this build.", applicationModel.Description.Label);
			return null;
		}

		private readonly PerformanceStudy m_performanceStudy;
		private readonly bool m_isEditing;
	}
}
