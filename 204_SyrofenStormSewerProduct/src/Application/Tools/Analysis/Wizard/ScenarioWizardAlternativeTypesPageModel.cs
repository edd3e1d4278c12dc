/*
 * Describes the alternative types step to the wizard framework. Its title and description come
 * from the control model it creates, the page is always visited, it never enables Finish and it is
 * not dynamic.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

#endregion

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	public class ScenarioWizardAlternativeTypesPageModel : ScenarioWizardPageModelBase
	{
		#region Constructors

		public ScenarioWizardAlternativeTypesPageModel(IApplicationModel applicationModel, ScenarioWizardEditorModel scenarioWizardEditorModel) : base(applicationModel, scenarioWizardEditorModel) { }

		#endregion

		public override string Title
		{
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

		public override bool IsFinishEnabled
		{
			get { return false; }
		}

		public override bool IsDynamic
		{
			get { return false; }
		}

		/// <summary>
		/// Any parameters are ignored, and each call builds a fresh control model over the same
		/// application and wizard editor models.
		/// </summary>
		protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			return new ScenarioWizardAlternativeTypesPageControlModel(ApplicationModel, ScenarioWizardEditorModel);
		}
	}
}
