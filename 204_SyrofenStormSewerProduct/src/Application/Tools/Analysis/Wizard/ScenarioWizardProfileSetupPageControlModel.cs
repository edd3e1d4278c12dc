/*
 * Control model for the storm event profile setup page. It owns a lazily built
 * StormEventProfileTableModel over the wizard's StormEventProfileManager and the selected storm
 * event group. ResetStormEventProfilesTable discards that table so the next read builds one for
 * the current group. Commit clears the group and library change flags that
 * StormEventSettingsChanged reports. OpenStormData runs the storm data action and then drops a
 * selected group id that no longer exists. Several members are virtual and can be overridden.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives

	using System;
	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Support.Support;
	using Syrofen.Domain.StormSewer;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
	using Syrofen.StormSewerProduct.Support.Actions;
	using Syrofen.Framework.Support;

	#endregion

	public class ScenarioWizardProfileSetupPageControlModel : ScenarioWizardControlModelBase
	{
		#region Data

		private StormEventProfileTableModel m_profileTableModel;

		#endregion

		#region Constructors

		public ScenarioWizardProfileSetupPageControlModel(IApplicationModel applicationModel, 
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }
		#endregion

		#region Public Methods
		/// <summary>
		/// Reads the Label field value for the selected StormEventGroupID through the field manager
		/// and inserts it into the IDFStormGroupLabel text.
		/// </summary>
		public string GetIDFStormGroupLabel()
		{
			IField field = DomainDataSet.FieldManager.ModelingElementField(
				"Label",
				ModelingElementType.SupportElement,
				105);
			string label = Syrofen.Support.Support.TextManager.Current["IDFStormGroupLabel", (string)field.GetValue(ScenarioWizard.StormEventGroupID)];

			return label;
		}

		#region IDisposable Members

		public override void Dispose()
		{
			if (null != m_profileTableModel)
			{
				m_profileTableModel.Dispose();
			}
			m_profileTableModel = null;
		}
		#endregion

		/// <summary>
		/// Clearing both flags makes StormEventSettingsChanged return false until the group or
		/// library changes again. ProfileLibrary is set to the string form of Guid.Empty.
		/// </summary>
		public virtual void Commit()
		{
			ScenarioWizard.ProfileLibrary = Guid.Empty.ToString();
			ScenarioWizard.StormEventGroupChanged = false;
			ScenarioWizard.StormEventLibraryChanged = false;
		}

		/// <summary>
		/// The storm data action runs first and the whole editor model is refreshed last, so the
		/// page reflects any edits made through that action. A group id of 0 or below skips the
		/// existence check.
		/// </summary>
		public void OpenStormData()
		{
			ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenStormDataAction().Execute();

			//The storm event group may have been removed; reset the id if it no longer exists.
			if (ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID > 0)
			{
				ISupportElementManager stormEventGroupManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
				if (!stormEventGroupManager.Exists(ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID))
				{
					ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID = 0;
				}
			}
			ScenarioWizardEditorModel.FullRefresh();
		}

		/// <summary>
		/// True if the group or the library changed since Commit last cleared these flags.
		/// </summary>
		public bool StormEventSettingsChanged()
		{
			return ScenarioWizard.StormEventGroupChanged || ScenarioWizard.StormEventLibraryChanged;
		}
		/// <summary>
		/// Only the return period and duration flags are checked; climate change settings do not
		/// count here. LoadStormEventGroup sets both of these flags to true.
		/// </summary>
		public bool IDFSettingsChanged()
		{
			return ScenarioWizard.ReturnEventManager.SettingsChanged || ScenarioWizard.DurationManager.SettingsChanged;
		}
		/// <summary>
		/// The profile manager is reset and the table model is discarded. The next read of
		/// StormEventProfileTableModel then builds a table against the current StormEventGroupID.
		/// </summary>
		public virtual void ResetStormEventProfilesTable()
		{
			ScenarioWizard.StormEventProfileManager.Reset();
			
			if (null != m_profileTableModel)
			{
				m_profileTableModel.Dispose();
			}
			m_profileTableModel = null;
		}

		/// <summary>
		/// Reading the property may build the table model first, so this call also works before the
		/// table has ever been shown.
		/// </summary>
		public virtual void RefreshStormEventProfiles()
		{
			StormEventProfileTableModel.RefreshAvailableStormEventProfiles(ScenarioWizard.StormEventGroupID);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The group id is an int passed at build time, so a later group change is only picked up
		/// through ResetStormEventProfilesTable or RefreshStormEventProfiles.
		/// </summary>
		public StormEventProfileTableModel StormEventProfileTableModel
		{
			get
			{
				if (null == m_profileTableModel)
				{
					m_profileTableModel = NewStormEventProfileTableModel();
				}

				return m_profileTableModel;
			}
		}

		#endregion

		#region ScenarioWizardPageControlModelBase Overrides

		public override string Title
		{
			get { return TextManager.Current["ScenarioWizard_ProfileSetupPageTitle"]; }
		}

		public override string Description
		{
			get { return TextManager.Current["ScenarioWizard_ProfileSetupPageDescription"]; }
}
		#endregion

		#region Protected Members

		#region ScenarioWizardPageControlModelBase Members

		/// <summary>
		/// Virtual so an overriding page can supply a different table model. It is called only when
		/// the cached field is null.
		/// </summary>
		protected virtual StormEventProfileTableModel NewStormEventProfileTableModel()
		{
			return new StormEventProfileTableModel(ApplicationModel, ScenarioWizard.StormEventProfileManager,
				CurrentProject.NumericPresentationManager, ScenarioWizard.StormEventGroupID);
		}

		#endregion

		#endregion
	}
}
