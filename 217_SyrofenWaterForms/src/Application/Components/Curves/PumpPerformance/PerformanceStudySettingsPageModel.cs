/*
 * Supplies the settings step of the pump performance study wizard. Its title and description come
 * from its wizard page control model, which NewWizardPageControlModel builds as a
 * PerformanceStudySettingsPageControlModel from the base class's application model, current
 * project, editor model and study. The page is always to be visited and is not dynamic, and Finish
 * stays disabled on it.
 */
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.Components.Curves.PumpPerformances;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpPerformance;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpPerformance

{
	public class PerformanceStudySettingsPageModel : PerformanceStudyPageModelBase

	{

		#region Constructors

		public PerformanceStudySettingsPageModel(
            IApplicationModel applicationModel,
            IDomainProject project,
            PumpPerformanceStudyEditorModel performanceStudyEditorModel,
            PerformanceStudy performanceStudy) : base(applicationModel, project, performanceStudyEditorModel, performanceStudy)
		{
		}
		#endregion //Constructors

		#region Framework Overrides
		public override string Title
		{
			// The header text is read from the control model rather than kept here, so both texts
			// follow that model.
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
			// A new control model is made on each call from the base class's properties.
			return new PerformanceStudySettingsPageControlModel(ApplicationModel, CurrentProject, PerformanceStudyEditorModel, PerformanceStudy);
		}

		public override bool IsFinishEnabled
		{
			get
			{
				// Finish stays off on this step, while the summary page returns true.
				return false;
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
