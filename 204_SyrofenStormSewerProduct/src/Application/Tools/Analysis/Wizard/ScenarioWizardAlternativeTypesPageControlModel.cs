/*
 * Supplies the text and the two list models for the scenario wizard page that shows alternative
 * types and storm event profiles. Both list models are built lazily on the first property read,
 * from the shared ScenarioWizard state and the current project's numeric presentation manager, and
 * are then cached in fields. The profile list is filled from the profile manager, filtered by a
 * library looked up from the wizard's stored library identifier when one is set. Dispose releases
 * both cached models and clears the fields, so a later property read would build new ones.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Domain;

#endregion

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	public class ScenarioWizardAlternativeTypesPageControlModel : ScenarioWizardControlModelBase
	{
		#region Private Members

		private AlternativeTypeListViewEditorModel m_listViewModel;
        private StormEventProfileListViewModel m_stormEventProfileListViewModel; 

		#endregion

		#region Constructors

		public ScenarioWizardAlternativeTypesPageControlModel(IApplicationModel applicationModel, ScenarioWizardEditorModel scenarioWizardEditorModel) : base(applicationModel, scenarioWizardEditorModel) { }

		 #endregion

		/// <summary>
		/// Each model is disposed only if it was ever built, and nulling the field afterwards keeps
		/// a second Dispose call from disposing the same object again.
		/// </summary>
		public override void Dispose()
		{
            if (m_stormEventProfileListViewModel != null)
            {
                m_stormEventProfileListViewModel.Dispose();
            }
            m_stormEventProfileListViewModel = null;

			if (m_listViewModel != null)
			{
				m_listViewModel.Dispose();
			}
			m_listViewModel = null;
		}

		public override string Title
		{
			get { return TextManager.Current["ScenarioWizard_AlternativeTypes_Title"]; }
		}

		public override string Description
		{
			get { return TextManager.Current["ScenarioWizard_AlternativeType_Description"]; }
		}

		public AlternativeTypeListViewEditorModel AlternativeTypeListViewEditorModel
		{
			get
			{
				if (m_listViewModel == null)
				{
					m_listViewModel = new AlternativeTypeListViewEditorModel(ScenarioWizard.AlternativeTypes, CurrentProject.NumericPresentationManager);
				}
				return m_listViewModel;
			}
		}

	    public StormEventProfileListViewModel StormEventProfileListViewModel
	    {
	        get
	        {
	            if (m_stormEventProfileListViewModel == null)
	            {
	                m_stormEventProfileListViewModel = NewStormEventProfileListViewModel();
	            }
                return m_stormEventProfileListViewModel;
	        }
	    }

	    /// <summary>
	    /// If the library identifier is empty, or parses to the empty GUID, the library stays null
	    /// and is passed to GetUniqueStormEventProfiles as null.
	    /// </summary>
	    private StormEventProfileListViewModel NewStormEventProfileListViewModel()
	    {
            IEngineeringLibrary engineeringLibrary = null;

            if (!string.IsNullOrEmpty(ScenarioWizard.ProfileLibrary)
                && new System.Guid(ScenarioWizard.ProfileLibrary) != System.Guid.Empty)
	        {
	            engineeringLibrary =
	                EngineeringLibraryService.EngineeringLibrary(new System.Guid(ScenarioWizard.ProfileLibrary),
	                    (HmiProductBeta)ApplicationModel.Description.HmiProduct);
	        }

	        // The storm event group ID and the raw library string are handed on unchanged, along
	        // with the profiles already collected.
	        return new StormEventProfileListViewModel(ApplicationModel,
                ScenarioWizard.StormEventProfileManager.GetUniqueStormEventProfiles(engineeringLibrary,
                                                                                    (HmiProductBeta)ApplicationModel.Description.HmiProduct),
	            CurrentProject.NumericPresentationManager, ScenarioWizard.StormEventGroupID, ScenarioWizard.ProfileLibrary);
	    }
	}
}
