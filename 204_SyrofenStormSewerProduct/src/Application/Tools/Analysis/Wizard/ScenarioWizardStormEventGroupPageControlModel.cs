/*
 * Control model for the storm event group page, where return periods, durations and climate change
 * values are set up for the selected group. It owns three lazily built table models over the
 * wizard's ReturnEventManager, DurationManager and ClimateChangeManager, and disposes all three
 * together. LoadStormEventGroup loads the group's available return periods and durations and
 * raises change flags. FillScenarioCreator on the creator preview page reads those flags to decide
 * whether to refill. Validate returns message text for the first problem it finds, or null when
 * the selection passes.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives

	using System;

	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Application;
	using Syrofen.Support.Units;
	using Syrofen.Support.User;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
	using Syrofen.StormSewerProduct.Support.Actions;
	using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardStormEventGroupPageControlModel : ScenarioWizardControlModelBase
	{
		#region Data

		/// <summary>
		/// Each table model stays null until its property is first read, and Dispose sets each back
		/// to null.
		/// </summary>
		private DurationTableModel m_durationTableModel;
		private ReturnPeriodTableModel m_returnPeriodTableModel;
		private ClimateChangeTableModel m_climateChangeTableModel;

		#endregion

		#region Constructors

		public ScenarioWizardStormEventGroupPageControlModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }
		#endregion

		#region Public Methods

		#region IDisposable Members

		public override void Dispose()
		{
			if (null != m_durationTableModel)
			{
				m_durationTableModel.Dispose();
			}
			m_durationTableModel = null;

			if (null != m_returnPeriodTableModel)
			{
				m_returnPeriodTableModel.Dispose();
			}
			m_returnPeriodTableModel = null;

			if (null != m_climateChangeTableModel)
			{
				m_climateChangeTableModel.Dispose();
			}
			m_climateChangeTableModel = null;
		}

		#endregion

		public void Commit()
		{
		}

		/// <summary>
		/// Raising these three flags makes FillScenarioCreator rebuild the creator rows and makes
		/// IDFSettingsChanged on the profile setup page report true. The ClimateChangeManager flag
		/// is not raised here.
		/// </summary>
		public void LoadStormEventGroup()
		{
			int stormGroupId = ScenarioWizardEditorModel.ScenarioWizard.StormEventGroupID;

			ScenarioWizard.ReturnEventManager.SettingsChanged = true;
			ScenarioWizard.DurationManager.SettingsChanged = true;
			ScenarioWizard.StormEventProfileManager.SettingsChanged = true;

			// Available return periods and durations come from the IDF collection of the group id
			// read at the top of this method.
			ScenarioWizardEditorModel.ScenarioWizard.LoadAvailableReturnPeriodsAndDurations(GetIDFCollection(stormGroupId));
		}

		/// <summary>
		/// Passing needs at least one return period and one duration with Use set. Climate change
		/// values are checked only when ConsiderClimateChange is on. Messages follow a fixed order:
		/// no return period, then no duration, then a negative climate change. For example, with no
		/// duration in use and a climate change of -5, the duration message is returned.
		/// </summary>
		public string Validate()
		{
			bool isReturnPeriodUsed = false;
			// Stops at the first element in use. An empty manager leaves the flag false, which
			// fails validation.
			for (int i = 0; i < ScenarioWizard.ReturnEventManager.Count; i++)
			{
				ReturnPeriodElement element = (ReturnPeriodElement)ScenarioWizard.ReturnEventManager.Elements()[i];
				if (element.Use)
				{
					isReturnPeriodUsed = true;
					break;
				}
			}

			// Check Duration
			bool isDurationUsed = false;
			for (int i = 0; i < ScenarioWizard.DurationManager.Count; i++)
			{
				DurationElement element = (DurationElement)ScenarioWizard.DurationManager.Elements()[i];
				if (element.Use)
				{
					isDurationUsed = true;
					break;
				}
			}

			// Check climate change values
			bool hasInvalidClimateChangeValue = false;
			if (ScenarioWizard.ConsiderClimateChange)
			{
				for (int i = 0; i < ScenarioWizard.ClimateChangeManager.Count; i++)
				{
					ClimateChangeElement element = (ClimateChangeElement)ScenarioWizard.ClimateChangeManager.Elements()[i];
					// Zero is accepted; only values below zero make the selection invalid.
					if (element.ClimateChange < 0)
					{
						hasInvalidClimateChangeValue = true;
						break;
					}
				}
			}

			if (!isReturnPeriodUsed)
			{
				return Syrofen.Support.Support.TextManager.Current["ScenarioWizard_StormEventGroup_NoReturnPeriods"];
			}
			else if (!isDurationUsed)
			{
				return Syrofen.Support.Support.TextManager.Current["ScenarioWizard_StormEventGroup_NoDurations"];
			}
			else if (hasInvalidClimateChangeValue)
			{
				// The message shows zero in the project's percent format together with its display
				// unit, so the lower bound appears in the units the user sees.
				NumericFormatter percentFormat =
					CurrentProject.NumericPresentationManager[
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent)];
				string percentZeroText = percentFormat.StringFromDoubleUnit(0, Unit.PercentPercent);

				return Syrofen.Support.Support.TextManager.Current["ScenarioWizard_StormEventGroup_InvalidClimateChangeValue", percentZeroText, percentFormat.DisplayUnit.Label];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Runs the storm data action, resets a selected group id above zero that no longer exists
		/// to 0, and then refreshes the whole editor model.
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

		#endregion

		#region Public Properties

		public override string Title
		{
			get { return Syrofen.Support.Support.TextManager.Current["ScenarioWizard_StormEventGroupPageTitle"]; }
		}

		public override string Description
		{
			get { return Syrofen.Support.Support.TextManager.Current["ScenarioWizard_StormEventGroupPageDescription"]; }
		}

		/// <summary>
		/// Like the other two table properties, this is built on first read over the manager the
		/// wizard holds at that time, using the project's numeric presentation manager.
		/// </summary>
		public DurationTableModel DurationTableModel
		{
			get
			{
				if (null == m_durationTableModel)
				{
					m_durationTableModel = new DurationTableModel(ScenarioWizard.DurationManager, CurrentProject.NumericPresentationManager);
				}
				return m_durationTableModel;
			}
		}

		public ReturnPeriodTableModel ReturnPeriodTableModel
		{
			get
			{
				if (null == m_returnPeriodTableModel)
				{
					m_returnPeriodTableModel = new ReturnPeriodTableModel(ScenarioWizard.ReturnEventManager, CurrentProject.NumericPresentationManager);
				}
				return m_returnPeriodTableModel;
			}
		}

		public ClimateChangeTableModel ClimateChangeTableModel
		{
			get
			{
				if (null == m_climateChangeTableModel)
				{
					m_climateChangeTableModel = new ClimateChangeTableModel(ScenarioWizard.ClimateChangeManager, CurrentProject.NumericPresentationManager);
				}
				return m_climateChangeTableModel;
			}
		}
		#endregion
	}
}
