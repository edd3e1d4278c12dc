/*
 * Backs the preview page that lists the scenarios the wizard is about to create. It owns a lazily
 * built ScenarioCreatorTableModel over ScenarioWizard.ScenarioCreator. FillScenarioCreator refills
 * that creator through ScenarioWizardAutoFiller when the storm event group or any related settings
 * have changed. It reads change flags that other pages raise (LoadStormEventGroup sets three of
 * them) and clears most of them afterwards. Two factory methods hand out form models for choosing
 * a storm event and for auto-filling from a group's IDF collection.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard           
{
	#region Using Directives

using System;

	using Syrofen.Domain;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Grid;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.StormSewer.Support.StormEvents;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
	using Syrofen.StormSewerProduct.Support.Actions;
	using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardCreatorPreviewPageControlModel : ScenarioWizardControlModelBase
	{
		#region Data

		/// <summary>
		/// Null until ScenarioCreatorTableModel is first read, and set back to null by Dispose.
		/// </summary>
		private ScenarioCreatorTableModel m_tableModel;

		#endregion

		#region Constructors

		public ScenarioWizardCreatorPreviewPageControlModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			:
			base(applicationModel, scenarioWizardEditorModel)
		{ }

		#endregion

		#region Public Methods

		#region IDisposable Members

		/// <summary>
		/// Nulling the field after disposing means a later read of ScenarioCreatorTableModel builds
		/// a fresh table model, not a disposed one.
		/// </summary>
		public override void Dispose()
		{
			if (null != m_tableModel)
			{
				m_tableModel.Dispose();
			}
			m_tableModel = null;
		}

		#endregion

		/// <summary>
		/// Only the application model is passed in, so no wizard state goes to the selector form
		/// model.
		/// </summary>
		public ScenarioWizardStormEventSelectorFormModel NewScenarioWizardStormEventSelectorFormModel()
		{
			return new ScenarioWizardStormEventSelectorFormModel(ApplicationModel);
		}

		/// <summary>
		/// The IDF collection is looked up for the given group id, and that same id is handed to
		/// the form model alongside it.
		/// </summary>
		public ScenarioWizardAutoFillFormModel NewScenarioWizardAutoFillFormModel(int stormEventGroupID)
		{
			return new ScenarioWizardAutoFillFormModel(ApplicationModel, GetIDFCollection(stormEventGroupID), stormEventGroupID);
		}


		/// <summary>
		/// The creator rows are rebuilt only when an input that feeds them has changed or the
		/// creator holds no rows. Otherwise the existing rows are kept when the page is shown
		/// again.
		/// </summary>
		public void FillScenarioCreator()
		{
			if (ScenarioWizard.StormEventGroupChanged ||
				ScenarioWizard.StormEventProfileManager.SettingsChanged ||
				ScenarioWizard.ReturnEventManager.SettingsChanged ||
				ScenarioWizard.DurationManager.SettingsChanged ||
				ScenarioWizard.ClimateChangeManager.SettingsChanged ||
				ScenarioWizard.ConsiderClimateChangeChanged ||
				ScenarioWizard.ScenarioCreator.Count == 0
				)
			{
				// Filter and sort are cleared and applied before the refill, so the table is not
				// left filtering or sorting against the rows being replaced.
				ScenarioCreatorTableModel.FilterContext = null;
				ScenarioCreatorTableModel.SortContext = null;
				ScenarioCreatorTableModel.ApplySortFilter();

				int stormGroupId = ScenarioWizard.StormEventGroupID;
				// Both helpers are built fresh on each refill from the group id selected at this
				// moment.
				IIDFAutoFillCollectionFieldListManager autoFillFieldListManager = new IDFAutoFillCollectionFieldListManager(GetIDFCollection(stormGroupId), CurrentProject.NumericPresentationManager, stormGroupId, DomainDataSet);
				ScenarioWizardAutoFiller scenarioWizardAutoFiller = new ScenarioWizardAutoFiller(DomainDataSet, (HmiProductBeta)ApplicationModel.Description.HmiProduct);

				scenarioWizardAutoFiller.AutoFill(ScenarioWizard, autoFillFieldListManager);

				// The table model is refreshed after AutoFill has rewritten the creator.
				ScenarioCreatorTableModel.FullRefresh(true);
			}

			// These flags are cleared on every call, refill or not, so the next call refills only
			// on new changes. StormEventGroupChanged is not cleared here; the profile setup page's
			// Commit clears it.
			ScenarioWizard.StormEventProfileManager.SettingsChanged = false;
			ScenarioWizard.ReturnEventManager.SettingsChanged = false;
			ScenarioWizard.DurationManager.SettingsChanged = false;
			ScenarioWizard.ClimateChangeManager.SettingsChanged = false;
			ScenarioWizard.ConsiderClimateChangeChanged = false;
		}

		#endregion

		#region Public properties.

		/// <summary>
		/// Bound to whichever ScenarioCreator instance the wizard holds when this property is first
		/// read.
		/// </summary>
		public ScenarioCreatorTableModel ScenarioCreatorTableModel
		{
			get
			{
				if (null == m_tableModel)
				{
					m_tableModel = new ScenarioCreatorTableModel(ApplicationModel, ScenarioWizard.ScenarioCreator,
						CurrentProject.NumericPresentationManager, ScenarioWizard);
				}
				return m_tableModel;
			}
		}

		public override string Description
		{
			get { return TextManager.Current["ScenarioWizard_CreatorPreviewPageDescription"]; }
		}

		public override string Title
		{
			get { return TextManager.Current["ScenarioWizard_CreatorPreviewPageTitle"]; }
		}

		#endregion
    }

}
