/*
 * Connects an animation-options control to the per-scenario animation settings of the current
 * project, and to two editor models that are built on demand. Settings reads and writes go through
 * the current project, cast to DomainProjectBase. Most of these calls do nothing, or return null,
 * when no open project is current. The overloads without a scenario ID first look up the active
 * scenario. NewScenarioAnimationOptionsEditorModel builds the options editor model once.
 * TimeListViewEditorModel builds the time list from that model's time-step manager, so the options
 * editor model must exist before the list is first read. Project and scenario messages are passed
 * to the time list, and Dispose releases the options editor model.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Framework.Application
{
	/// <summary>
	/// ScenarioAnimationOptionsControlModel is the control model for the ScenarioAnimationOptions control.  
	/// </summary>
	public class ScenarioAnimationOptionsControlModel : SyrofenDockingUserControlModel, IMessageHandler, IAnimationOptionsControlModel
	{
		/// <summary>
		/// Options editor model, set by the first NewScenarioAnimationOptionsEditorModel call or
		/// through the EditorModel setter; HasTimeSteps and ScenarioWithTimeSteps read it directly.
		/// </summary>
		protected ScenarioAnimationOptionsEditorModel m_editorModel;
        /// <summary>
        /// Time list model, created on first read of TimeListViewEditorModel; Dispose in this class
        /// does not release it.
        /// </summary>
        protected ScenarioAnimationTimeListViewEditorModel m_listViewTimes;

		public ScenarioAnimationOptionsControlModel(IDomainApplicationModel amodel)
			: base("ScenarioAnimationOptionsControlModel", amodel)
		{
		}

        /// <summary>
        /// Stores the step and increment indices for the given scenario only when a project is
        /// current and open; otherwise the call has no effect.
        /// </summary>
        public void UpdateScenarioAnimationSettings(int scenarioId, int timeStepIndex, int incrementIndex)
        {
            if (DomainApplicationModel.ProjectManager.CurrentProject != null &&
                DomainApplicationModel.ProjectManager.CurrentProject.IsOpen)
            {
                ((DomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).
                    UpdateScenarioAnimationSettings(scenarioId, timeStepIndex, incrementIndex);
            }
        }

        public ScenarioAnimationSettingsElement GetCurrentScenarioAnimationSettings()
        {
            // Reads the active scenario of the current project; returns null when no project
            // is loaded.
            if (DomainApplicationModel.ProjectManager.CurrentProject == null)
            {
                return null;
            }
            // The ID overload also requires IsOpen, so a project that is loaded but not open also
            // yields null.
            return GetCurrentScenarioAnimationSettings(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID);
        }

        public ScenarioAnimationSettingsElement GetCurrentScenarioAnimationSettings(int scenarioID)
        {
            if (DomainApplicationModel.ProjectManager.CurrentProject != null &&
                DomainApplicationModel.ProjectManager.CurrentProject.IsOpen)
            {
                return ((DomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).
                    GetScenarioAnimationSettings(scenarioID);
            }
            return null;
        }

        /// <summary>
        /// Applies the indices to whichever scenario is active at call time, and does nothing if
        /// the application model is null or no open project is current.
        /// </summary>
        public void SetCurrentScenarioAnimationSettings(int timeStepIndex, int timeIncrementIndex)
        {
            if (DomainApplicationModel == null)
            {
                return;
            }

            if (DomainApplicationModel.ProjectManager.CurrentProject != null &&
                DomainApplicationModel.ProjectManager.CurrentProject.IsOpen)
            {
                int scenarioID = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID;

                SetCurrentScenarioAnimationSettings(scenarioID, timeStepIndex, timeIncrementIndex); 
            }
        }

        /// <summary>
        /// Unlike the two-argument overload, this one checks no project state, so callers must make
        /// sure an open project is current.
        /// </summary>
        public void SetCurrentScenarioAnimationSettings(int scenarioId, int timeStepIndex, int timeIncrementIndex)
        {
            ((DomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).
                UpdateScenarioAnimationSettings(scenarioId, timeStepIndex, timeIncrementIndex); 
        }

        /// <summary>
        /// On the first call it creates a manager over the scenario animation options in the user
        /// options and adds one element. It then builds the editor model with the current project's
        /// numeric presentation manager (null if no project) and the project and scenario event
        /// channels. Later calls return the cached instance even after the project changes.
        /// </summary>
        public virtual ScenarioAnimationOptionsEditorModel NewScenarioAnimationOptionsEditorModel()
		{
			if (m_editorModel == null)
			{
                ScenarioAnimationOptionsManager manager = new ScenarioAnimationOptionsManager(
                    ((DomainGlobalUserOptions)((IDomainApplicationModel)ApplicationModel).UserOptions).ScenarioAnimationOptions);
                manager.Add();
				m_editorModel = new ScenarioAnimationOptionsEditorModel("ScenarioAnimationOptionsEditorModel", manager,
					DomainApplicationModel.ProjectManager.CurrentProject == null ? null : DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ProjectEventChannel, ((IDomainApplicationModel)ApplicationModel).ScenarioEventChannel);
			}
			return m_editorModel;
		}

        public ScreenCaptureFormModel NewScreenCaptureFormModel(IApplicationModel appModel, IAnimationPlayer animationPlayer, Guid? guid)
        {
            return new ScreenCaptureFormModel(appModel, animationPlayer, guid);
        }

        public PlaybackFormModel NewPlaybackFormModel(Guid? guid)
        {
            return new PlaybackFormModel(ApplicationModel, guid);
        }

		/// <summary>
		/// Only the options editor model is disposed and cleared here, before the base disposal
		/// runs.
		/// </summary>
		public override void Dispose()
		{
			if (m_editorModel != null)
			{
				m_editorModel.Dispose();
				m_editorModel = null;
			}
			base.Dispose();
		}

        /// <summary>
        /// Refreshes the time list against the current project first, so the filter runs over data
        /// that matches that project.
        /// </summary>
        public void Filter(int factorIndex)
        {
            TimeListViewEditorModel.RefreshEditorModel(new ProjectEventArgs(DomainApplicationModel.ProjectManager.CurrentProject));

            TimeListViewEditorModel.Filter(factorIndex);
        }

        public IDomainApplicationModel AppModel
        {
            get { return (DomainApplicationModel)ApplicationModel; }
        }

        #region Properties

        public bool HasTimeSteps(HmIDCollection scenarioIDs)
        {
            return m_editorModel.HasTimeSteps(scenarioIDs);
        }

        public int ScenarioWithTimeSteps(HmIDCollection scenarioIDs)
        {
            return m_editorModel.ScenarioWithTimeSteps(scenarioIDs);
        }

        /// <summary>
        /// Created on first read from the options editor model's time-step manager, so that model
        /// must already exist. NumberOfCustomIncrements is copied only once, at creation time.
        /// </summary>
        public virtual ScenarioAnimationTimeListViewEditorModel TimeListViewEditorModel
		{
			get
			{
                if (m_listViewTimes == null)
				{
					m_listViewTimes = new ScenarioAnimationTimeListViewEditorModel(m_editorModel.ScenarioAnimationTimeStepManager, null);
                    m_listViewTimes.NumberOfCustomIncrements = NumberOfCustomIncrements;
				}
				return m_listViewTimes;
            }
        }

        /// <summary>
        /// Defaults to one custom increment; subclasses can override this, and the value is read
        /// when the time list is created.
        /// </summary>
        public virtual int NumberOfCustomIncrements
        {
            get
            {
                return 1;
            }
        }

		public int FilteredTimeStepsCount
		{
			get
			{
				// Counts the same time list instance that Filter narrows.
				return TimeListViewEditorModel.Count;
			}
		}

		public ScenarioAnimationOptionsEditorModel EditorModel
		{
			get
			{
				return m_editorModel;
			}
			set
			{
				m_editorModel = value;
			}
		}

		private IScenarioEventChannel ScenarioEventChannel
		{
			get
			{
				return ((DomainApplicationModel)ApplicationModel).ScenarioEventChannel;
			}
		}

		#endregion

		#region Overrides

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return null;
		}

		#endregion

		#region HandleEventMessages

		/// <summary>
		/// Each project and scenario message goes straight to the time list, which creates the list
		/// if this is the first access.
		/// </summary>
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			TimeListViewEditorModel.ProjectChanged(e);
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			TimeListViewEditorModel.ProjectClosed(e);
		}

		public  override void HandleProjectOpened(ProjectEventArgs e)
		{
			TimeListViewEditorModel.ProjectOpened(e);
		}

		public void HandleScenarioChanged(ScenarioChangedEventArgs e)
		{
			TimeListViewEditorModel.ScenarioChanged(e);
		}

        /// <summary>
        /// Empty by default, so warnings are dropped unless a subclass overrides it.
        /// </summary>
        public virtual void ShowWarning(string astringWarning)
        {
        }
        #endregion



    }

}
