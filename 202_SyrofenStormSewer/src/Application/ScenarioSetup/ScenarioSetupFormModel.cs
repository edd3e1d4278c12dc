using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.ScenarioSetup;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.EditorModel.ScenarioSetup;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.StormSewer.Application.ScenarioSetup
{
    /// <summary>
    /// This class extends SyrofenFormModel with Scenario Setup functionality
    /// </summary>
    public class ScenarioSetupFormModel : SyrofenFormModel
    {
		#region Fields (4) 

        /// <summary>
        /// Each field is created lazily; the scenario setup element is shared by the editor model,
        /// the table model and the creator.
        /// </summary>
        ScenarioSetupElement m_scenarioSetup;
        ScenarioSetupElementEditorModel m_editorModel;
        ScenarioSetupReturnEventTableModel m_tableModel;
		#endregion Fields 

        #region Constructors (1)

		/// <summary>
		/// this constructor uses a two parameter base class constructor
		/// </summary>
		/// <param name="aapplicationModel">the application model</param>
        public ScenarioSetupFormModel(IApplicationModel aapplicationModel)
            : base("ScenarioSetupFormModel", aapplicationModel)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

		/// <summary>
		/// This property gets the editor model for the scenario setup form
		/// </summary>
		public ScenarioSetupElementEditorModel ScenarioSetupEditorModel
		{
			get
			{
                if (m_editorModel == null)
                {
                    m_editorModel = new ScenarioSetupElementEditorModel(((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.NumericPresentationManager, ScenarioSetup);
                }

                return m_editorModel;
			}
		}


        public override string HelpId
        {
            get
            {
                // Fixed help topic identifier for this form.
                return "60055";
            }
        }

        /// <summary>
		/// This property gets the table model for the scenario setup form
		/// </summary>
		public ScenarioSetupReturnEventTableModel ReturnEventTableModel
		{
			get
			{
                if (m_tableModel == null)
                {
                    m_tableModel = new ScenarioSetupReturnEventTableModel(ScenarioSetup.ReturnEventManager, ((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject.NumericPresentationManager);
                }

                return m_tableModel;
			}
		}

		/// <summary>
		/// Created on first access and kept for the life of this model, so the editor, table and
		/// CreateScenarios all work on the same settings.
		/// </summary>
		private ScenarioSetupElement ScenarioSetup
		{
            get
            {
                if (m_scenarioSetup == null)
                {
                    m_scenarioSetup = new ScenarioSetupElement();
                }

                return m_scenarioSetup;
            }
		}
		#endregion Properties 

        #region Methods (2) 

		// Public Methods (2) 

		/// <summary>
		/// This function creates the specified scenarios in the program
		/// </summary>
        /// <param name="onFileNew"></param>
		public bool CreateScenarios(bool onFileNew)
		{
            // The creator reads the same ScenarioSetup instance the dialog edited, so edits must
            // be committed there before this call.
            ScenarioSetupCreator scenarioSetupCreator = new ScenarioSetupCreator(((IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DomainDataSet, ScenarioSetup);

			// Under a test unit no owner window is passed, keeping any UI parented to nothing
			// during automated runs.
			return scenarioSetupCreator.Create(onFileNew, TestUnitPermission.IsTestUnitRunning() ? null : ApplicationModel.UserInterface.OwnerWindow);
		}

        /// <summary>
        /// This function cleans up any used resources.
        /// </summary>
        public override void Dispose()
        {
            // Only the editor and table models are disposed; the scenario setup element is simply
            // left for collection.
            if (m_editorModel != null)
            {
                m_editorModel.Dispose();
            }
            m_editorModel = null;

            if (m_tableModel != null)
            {
                m_tableModel.Dispose();
            }
            m_tableModel = null;

            base.Dispose();
        }

        #endregion Methods 
    }
}
