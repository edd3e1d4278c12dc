/*
 * Supplies the summary step of the pump performance study wizard. Its title and description come
 * from its wizard page control model, which NewWizardPageControlModel builds as a
 * PerformanceStudySummaryPageControlModel from the base class's application model, current
 * project, editor model and study. It differs from the settings step only in enabling Finish.
 */
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Application.Components.Curves.PumpPerformances;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance

{
	public class PerformanceStudySummaryPageModel : PerformanceStudyPageModelBase

	{

		#region Constructors

		public PerformanceStudySummaryPageModel(
            IApplicationModel applicationModel,
            IDomainProject project,
            PumpPerformanceStudyEditorModel performanceStudyEditorModel,
            PerformanceStudy performanceStudy)
            : base(applicationModel, project, performanceStudyEditorModel, performanceStudy)
		{
		}
		#endregion //Constructors

		#region Framework Overrides
		public override string Title
		{
			// The header text is taken from the control model built below, not stored on the page.
			get { return WizardPageControlModel.Title; }
		}

		public override string Description
		{
			get { return WizardPageControlModel.Description; }
		}

		public override bool ShouldBeVisited
		{
			get { return true; }
		}

		protected override Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			// The control model gets the same four objects the settings page passes to its own
			// control model.
			return new PerformanceStudySummaryPageControlModel(ApplicationModel, CurrentProject, PerformanceStudyEditorModel, PerformanceStudy);
		}

		public override bool IsFinishEnabled
		{
			get
			{
				// Finish is enabled on this step only, since the settings page returns false.
				return true;
			}
		}

		public override bool IsDynamic
		{
			get
			{
				return false;
			}
		}
		#endregion //Framework Overrides
	}
}
