/*
 * Control model for the wizard's last preview page. Its title and description come from the text
 * manager. It also owns a ScenarioOrganizationTreeEditorModel, which is built the first time it is
 * read and disposed along with the page.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives

	using Syrofen.Framework.Application;
	using Syrofen.Support.Support;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardPreviewPageControlModel : ScenarioWizardControlModelBase

	{
		#region Data


		/// <summary>
		/// Null until ScenarioOrganizationTreeModel is first read. Dispose sets it back to null, so
		/// a later read builds a new tree model.
		/// </summary>
		private ScenarioOrganizationTreeEditorModel m_treeModel;

		#endregion

		#region Constructors

		public ScenarioWizardPreviewPageControlModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }

		#endregion

		#region Public Methods

		#region IDisposable Members

		public override void Dispose()
		{
			if (null != m_treeModel)
			{
				m_treeModel.Dispose();
			}
			m_treeModel = null;
		}


		#endregion

		#endregion

		#region Public Properties

		/// <summary>
		/// The tree model is created without arguments, so nothing from the wizard is passed to it
		/// here.
		/// </summary>
		public ScenarioOrganizationTreeEditorModel ScenarioOrganizationTreeModel
		{
			get
			{
				if (null == m_treeModel)
				{
					m_treeModel = new ScenarioOrganizationTreeEditorModel();
				}
				return m_treeModel;
			}
		}


		public override string Title
		{
			get { return TextManager.Current["ScenarioWizard_PreviewPageTitle"]; }
		}

		public override string Description
		{
			get
			{
				return TextManager.Current["ScenarioWizard_PreviewPageDescription"];
			}
		}


		#endregion

	}
}
