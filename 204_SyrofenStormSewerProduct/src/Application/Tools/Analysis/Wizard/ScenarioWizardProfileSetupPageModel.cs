/*
 * Page model for the profile setup step. When its control model is created, it reads the
 * StormEventGroupType of the group selected in the wizard. It returns
 * ScenarioWizardAussiProfileSetupPageControlModel for the Aussie type and
 * ScenarioWizardProfileSetupPageControlModel for any other type. Title and description come from
 * that control model. The page is dynamic and always visited, and never enables Finish.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives

	using Syrofen.Domain;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Application;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardProfileSetupPageModel : ScenarioWizardPageModelBase
	{
		#region Constructors

		public ScenarioWizardProfileSetupPageModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }

		#endregion

		#region Protected Methods

		#region ElementControlModelBase Overrides

		/// <summary>
		/// The type is read at creation time, so the chosen control model matches the group
		/// selected at that moment. For example, an Aussie group gives the Aussie control model,
		/// and any other type falls through to the general one.
		/// </summary>
		protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			if (GetStormEventGroupType() == StormEventGroupTypeEnum.Aussie)
			{
				return new ScenarioWizardAussiProfileSetupPageControlModel(ApplicationModel, ScenarioWizardEditorModel);
			}

			return new ScenarioWizardProfileSetupPageControlModel(ApplicationModel, ScenarioWizardEditorModel);
		}

		#endregion

		#endregion

		#region Public Members

		#region Public properties

		/// <summary>
		/// The application model must be an IDomainApplicationModel whose current project is an
		/// IDomainProject, because both as casts are used without a null check. The
		/// StormEventGroupType field value for the selected group id is cast directly to the enum.
		/// </summary>
		public StormEventGroupTypeEnum GetStormEventGroupType()
		{
			IDomainProject currentProject = (ApplicationModel as IDomainApplicationModel)
				.ProjectManager.CurrentProject as IDomainProject;
			ISupportElementManager stormEventGroupManager = currentProject.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			Syrofen.Support.Support.IField typeField = stormEventGroupManager.SupportElementField("StormEventGroupType");
			return (StormEventGroupTypeEnum)typeField.GetValue(
				ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID);
		}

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
			get { return true; }
		}

		#endregion

		#endregion
	}
}
