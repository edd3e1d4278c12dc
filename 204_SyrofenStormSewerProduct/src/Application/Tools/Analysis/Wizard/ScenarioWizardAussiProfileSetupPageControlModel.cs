/*
 * Australian variant of the profile setup page. It rebuilds the storm event profile table from the
 * wizard's duration and return period choices, refreshes the available profiles for the storm
 * event group, and supplies its own localized texts and table model. Commit does nothing but clear
 * the wizard's group-changed and library-changed flags.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	public class ScenarioWizardAussiProfileSetupPageControlModel : ScenarioWizardProfileSetupPageControlModel
	{
		#region Constructors

		public ScenarioWizardAussiProfileSetupPageControlModel(IApplicationModel applicationModel, ScenarioWizardEditorModel scenarioWizardEditorModel) : base(applicationModel, scenarioWizardEditorModel) { }

		#endregion

	    /// <summary>
	    /// Clears the profile manager, then adds one element for each pair of a used duration and a
	    /// used return period; for example, two used durations out of three and three used return
	    /// periods out of four give six elements.
	    /// </summary>
	    public override void ResetStormEventProfilesTable()
		{
			ScenarioWizard.StormEventProfileManager.Reset();
			for (int i = 0; i < ScenarioWizard.DurationManager.Count; ++i)
			{
				DurationElement duration = (DurationElement)ScenarioWizard.DurationManager.Elements()[i];
				if (duration.Use)
				{
					for (int j = 0; j < ScenarioWizard.ReturnEventManager.Count; ++j)
					{
						ReturnPeriodElement returnPeriod = (ReturnPeriodElement)ScenarioWizard.ReturnEventManager.Elements()[j];
						if (returnPeriod.Use)
						{
							StormEventProfileElement eventProfileElement = (StormEventProfileElement)ScenarioWizard.StormEventProfileManager.Add(new object[0]);
							eventProfileElement.ReturnEvent = returnPeriod.ReturnPeriod;
							eventProfileElement.ReturnPeriod = returnPeriod.ReturnEvent;
							eventProfileElement.Duration = duration.Duration;
							eventProfileElement.ProfileLibrary = ScenarioWizard.ProfileLibrary;
							// The indices are positions in the full duration and return period
							// lists, unused entries included, so a used duration at position 2
							// stores DurationIndex 2 even if the entry before it is unused.
							eventProfileElement.ReturnPeriodIndex = j;
							eventProfileElement.DurationIndex = i;
						}
					}
				}
			}
		}

	    public override void RefreshStormEventProfiles()
	    {
            // The wizard editor model is refreshed before the table model, and both use the same
            // storm event group.
            ScenarioWizardEditorModel.RefreshAvailableStormEventProfiles(ScenarioWizard.StormEventGroupID);
	        StormEventProfileTableModel.RefreshAvailableStormEventProfiles(ScenarioWizard.StormEventGroupID);
	        
	    }

	    public override void Commit()
        {
            ScenarioWizard.StormEventGroupChanged = false;
	        ScenarioWizard.StormEventLibraryChanged = false;
        }

		public override string Title
		{
		    get { return TextManager.Current["ScenarioWizard_ProfileSetupPageTitle_Australia"]; }
		}

		public override string Description
		{
		    get { return TextManager.Current["ScenarioWizard_ProfileSetupPageDescription_Australia"]; }
		}

        protected override StormEventProfileTableModel NewStormEventProfileTableModel()
        {
            return new AussiStormEventProfileTableModel(ApplicationModel, ScenarioWizard.StormEventProfileManager, CurrentProject.NumericPresentationManager, ScenarioWizard.StormEventGroupID, ScenarioWizard);
        }
	}
}
