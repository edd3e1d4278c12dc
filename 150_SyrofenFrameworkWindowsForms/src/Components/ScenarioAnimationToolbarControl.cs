/*
 * A toolbar control that steps through and animates a scenario's time steps using a track bar,
 * three toolbar buttons (beginning, pause, play) and a timer. LoadScenarioAnimationControl must
 * run first: it stores the control model, project event channel and project, builds the image
 * lists and wires events. Time changes made with the track bar, buttons or timer go through
 * TimePositionChanged into the editor model. Scenario and project events come back through
 * RefreshUnboundControls, which updates the track bar range and value, the time label and the
 * timer interval. The IsChangingActiveTimeStepLocally flag mutes the track bar's ValueChanged
 * handler while code sets Value itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.LibraryObjects.Install;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Toolbar control for animating the time steps of a scenario.
	/// </summary>
	public class ScenarioAnimationToolbarControl : SyrofenUserControl
	{
		/// <summary>
		/// Backs IsEnabled; written by SetEnabled.
		/// </summary>
		private bool m_IsEnabled;
		/// <summary>
		/// Backs IsChangingActiveTimeStepLocally; while true, trackBarTimeSteps_ValueChanged
		/// returns without notifying the model.
		/// </summary>
		private bool m_isChangingActiveTimeStepLocally;

		public ScenarioAnimationToolbarControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			trackBarTimeSteps.Minimum = 0;
		}

		/// <summary>
		/// Load the various data and control configuration properties and methods.
		/// </summary>
		public void LoadScenarioAnimationControl(ScenarioAnimationOptionsControlModel controlModel,
			IProjectEventChannel apec, IDomainProject aproject)
		{
			// Must be set first: EditorModel returns null while this is null, and InitializeEvents
			// and DisposeEvents do nothing without it.
			m_ControlModel = controlModel;

			SyrofenContainerControlModel = controlModel;
			m_projecteventchannel = apec;
			m_project = aproject;
			
			// create editor model
			m_ControlModel.NewScenarioAnimationOptionsEditorModel();
		
			// Order matters: InitializeVisually builds m_AnimationControlImages before SetEnabled
			// assigns it to the toolbar, and InitializeEvents subscribes before the first refresh.
			InitializeLabels();
			InitializeVisually();
			InitializeEvents();
			InitializeText();

			// SetEnabled also stops the timer and forces the controls off when this control's
			// project is not the current one.
			SetEnabled(EditorModel.Enabled);
			RefreshUnboundControls(EditorModel.TimePosition);

			// Indexes follow the order the images are added in InitializeVisually: 0 beginning, 1
			// pause, 2 play.
			toolBarButtonBeginning.ImageIndex = 0;
			toolBarButtonPause.ImageIndex = 1;
			toolBarButtonPlay.ImageIndex = 2;

			trackBarTimeSteps.Minimum = 0;
		}

		public void UnloadScenarioAnimationManager()
		{
			// Control.Dispose() runs Dispose(true), which disposes the components container and
			// unsubscribes every handler through DisposeEvents.
			Dispose();
		}

		/// <summary>
		/// Refreshes the control.
		/// </summary>
		override public void RefreshUserControl()
		{
			RefreshUnboundControls();
		}

		/// <summary>
		/// Moves the track bar to timeStep, clamped to the bar's range, and returns whether Value
		/// actually changed. For example, with Maximum 10, 12.7 becomes 10, 3.9 truncates to 3, and
		/// -2 becomes Minimum.
		/// </summary>
		public bool SetAnimationTimeStepFromAnimationLine(double timeStep, bool shouldSuppressNotify)
		{
			bool valueChanged = false;

			// With suppression on, assigning Value does not reach TimePositionChanged, so the
			// model is not told about a change it already knows.
			if (shouldSuppressNotify)
			{
				IsChangingActiveTimeStepLocally = true;
			}

			try
			{
				if (timeStep < 0)
				{
					valueChanged = (trackBarTimeSteps.Value != trackBarTimeSteps.Minimum);
					trackBarTimeSteps.Value = trackBarTimeSteps.Minimum;
				}
				else
				{
					if (timeStep > trackBarTimeSteps.Maximum)
					{
						timeStep = trackBarTimeSteps.Maximum;
					}

					valueChanged = (trackBarTimeSteps.Value != (int)timeStep);
					trackBarTimeSteps.Value = (int)timeStep;
				}
			}
			finally
			{
				// Cleared unconditionally, even if the flag was already set before this call.
				IsChangingActiveTimeStepLocally = false; 
			}
			
			timeStep = timeStep < 0 ? 0 : timeStep;
			// The label text comes from the editor model, not from timeStep.
			labelCurrentTime.Text = EditorModel.TimeLabel;
			trackBarTimeSteps.Refresh();

			return valueChanged;
		}

		/// <summary>
		/// Sets whether the controls are enabled.
		/// </summary>
		/// <param name="enabled"></param>
		public void SetEnabled(bool enabled)
		{
			// A toolbar for a project other than the current one stays disabled whatever the
			// caller asked.
			if (AssignedProject != m_ControlModel.AppModel.ProjectManager.CurrentProject)
			{
				enabled = false;
			}

			// Every enable or disable call stops a running animation, but PlayingStatus is left as
			// it was.
			TimerForAnimation(false);
			
			IsEnabled = enabled;
			toolBarButtonBeginning.Enabled = enabled;
			toolBarButtonPause.Enabled = enabled;
			toolBarButtonPlay.Enabled = enabled;

			trackBarTimeSteps.Enabled = enabled;
			labelTime.Enabled = enabled;
			toolBarAnimation.ImageList = m_AnimationControlImages;
		}

		public void SetPlayingType(PlayType newPlayType)
		{
			EditorModel.PlayType = newPlayType;
		}

		public string GetNewIncrementText()
		{
			return EditorModel.IncrementLabel;
		}

		/// <summary>
		/// Sets the playstate for the project.
		/// </summary>
		/// <param name="aplaystate"></param>
		public void SetPlayState(PlayState aplaystate)
		{
			// Only notifies and records the state; it does not start or stop the timer.
			PlayStateChanged(aplaystate);
		}

		/// <summary>
		/// Determines the maximum time step value.
		/// </summary>
		public double TimeStepMaximumValue
		{
			get
			{
				// The track bar's int Maximum widened to double.
				return trackBarTimeSteps.Maximum;
			}
		}

		/// <summary>
		/// Determines the current time step value.
		/// </summary>
		public double TimeStepValue
		{
			get
			{
				// Maps the editor model's TimePosition to a time step index through the time step
				// manager, so the result can differ from the track bar position.
				return EditorModel.ScenarioAnimationTimeStepManager.GetTimeStepIndexAt(EditorModel.TimePosition);
			}
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is created in InitializeVisually, so the image lists added to it are
			// disposed here too.
			if (disposing && components != null)
			{
				components.Dispose();
			}

			// Runs whatever the disposing flag is; DisposeEvents does nothing if the control was
			// never loaded.
			DisposeEvents();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Populates the labels on the control with values from the file.
		/// </summary>
		protected void InitializeLabels()
		{
			labelTime.Text = TextManager.Current["scenarioanimationtime"];
		}

		/// <summary>
		/// Assigns events to the controls and model.
		/// </summary>
		protected override void InitializeEvents()
		{
			// Same guard as DisposeEvents, so subscriptions and unsubscriptions stay paired.
			if (m_ControlModel != null)
			{
				toolBarAnimation.ButtonClick += new ToolBarButtonClickEventHandler(toolBarButtons_Click);
				trackBarTimeSteps.ValueChanged += new EventHandler(trackBarTimeSteps_ValueChanged);
				timerForAnimation.Elapsed += new ElapsedEventHandler(timerForAnimation_Elapsed);

				m_ControlModel.AppModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
				m_projecteventchannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
				m_projecteventchannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened); 
				m_projecteventchannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed); 
				m_ControlModel.TimeListViewEditorModel.FormatChanged += new FormatChangeHandler(TimeListViewEditorModel_FormatChanged);
			}
		}

		/// <summary>
		/// Dissasociates events from the model.
		/// </summary>
		protected override void DisposeEvents()
		{
			if (m_ControlModel != null)
			{
				// Removal with new delegate instances works because delegates compare equal when
				// their target and method match.
				toolBarAnimation.ButtonClick -= new ToolBarButtonClickEventHandler(toolBarButtons_Click);
				trackBarTimeSteps.ValueChanged -= new EventHandler(trackBarTimeSteps_ValueChanged);
				timerForAnimation.Elapsed -= new ElapsedEventHandler(timerForAnimation_Elapsed);

				m_ControlModel.AppModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
				m_projecteventchannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
				m_projecteventchannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
				m_projecteventchannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
				m_ControlModel.TimeListViewEditorModel.FormatChanged -= new FormatChangeHandler(TimeListViewEditorModel_FormatChanged);
			}
		}

		/// <summary>
		/// Assigns images to the control that come from a graphics file.
		/// </summary>
		protected override void InitializeVisually()
		{
			// The designer code leaves components null, so it is created here to own the image
			// lists.
			if (components == null)
			{
				components = new System.ComponentModel.Container();
			}

			// The order of these Add calls fixes the ImageIndex values set in
			// LoadScenarioAnimationControl.
			m_AnimationControlImages = new ImageList(components);
			m_AnimationControlImages.Images.Add((Icon)GraphicResourceManager.Current["animationreversefull"]);
			m_AnimationControlImages.Images.Add((Icon)GraphicResourceManager.Current["animationpause"]);
			m_AnimationControlImages.Images.Add((Icon)GraphicResourceManager.Current["animationplay"]);

			// Parallel list in the same order as the enabled images.
			m_AnimationControlDisabledImages = new ImageList(components);
			m_AnimationControlDisabledImages.Images.Add((Icon)GraphicResourceManager.Current["animationreverse"]);
			m_AnimationControlDisabledImages.Images.Add((Icon)GraphicResourceManager.Current["animationpausedisabled"]);
			m_AnimationControlDisabledImages.Images.Add((Icon)GraphicResourceManager.Current["animationplaydisabled"]);
		}

		/// <summary>
		/// Populates the buttons with tooltip text.
		/// </summary>
		protected override void InitializeText()
		{
			toolBarButtonBeginning.ToolTipText = TextManager.Current["scenarioanimationtooltipBeginning"];
			toolBarButtonPause.ToolTipText = TextManager.Current["scenarioanimationtooltipPause"];
			toolBarButtonPlay.ToolTipText = TextManager.Current["scenarioanimationtooltipPlay"];
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Handles scenario events.
		/// </summary>
		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			// Events are ignored while another project is current.
			if (AssignedProject != m_ControlModel.AppModel.ProjectManager.CurrentProject)
			{
				return;
			}

			switch (e.ScenarioChangeType)
			{
				case ScenarioChangeType.SetCurrent:
					// Moves the bar to the event's step without changing EditorModel.TimePosition.
					RefreshUnboundControls(e.TimeStepIdentifier.AdjustedIndex);
					break;

				case ScenarioChangeType.Computed:

					// A -1 on either bound means no range is known, so the current Maximum is
					// kept. RefreshUnboundControls resets Maximum from
					// EditorModel.MaximumTimePosition right afterwards anyway.
					if (e.TimeStepIdentifier.Maximum != -1 && e.TimeStepIdentifier.Minimum != -1)
					{
						trackBarTimeSteps.Maximum = e.TimeStepIdentifier.Maximum;
					}

					// The model's position is stored before the refresh, so later no-argument
					// refreshes keep this step.
					EditorModel.TimePosition = e.TimeStepIdentifier.AdjustedIndex;
					RefreshUnboundControls(e.TimeStepIdentifier.AdjustedIndex);
					break;

				case ScenarioChangeType.NewCalcProcessOut:
				case ScenarioChangeType.RemoveCalcProcessOut:
					 RefreshUnboundControls();
					break;

				case ScenarioChangeType.Obsolete:
				case ScenarioChangeType.ClearResults:
				case ScenarioChangeType.StatusMessage:
					RefreshUnboundControls();
					// Status changes can change whether the model allows animation, so the enabled
					// state is re-evaluated.
					SetEnabled(EditorModel.Enabled && (m_project == m_ControlModel.AppModel.ProjectManager.CurrentProject));
					break;
			}
		}

		private void ProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs apea)
		{
			RefreshUnboundControls();
			// Compares the stored project with the event's project, not with the current project.
			SetEnabled(EditorModel.Enabled && (m_project == (IDomainProject)apea.Project));
		}

		private void ProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs apea)
		{
			// Opening a project that is not current does not affect this toolbar.
			if (apea.Project != apea.Project.ProjectManager.CurrentProject)
			{
				return;
			}

			RefreshUnboundControls();
			SetEnabled(EditorModel.Enabled && (m_project == (IDomainProject)apea.Project));
		}

		private void ProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs apea)
		{
			// A close event with a null project still refreshes; the enabled check then compares
			// m_project with null.
			if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
			{
				return;
			}

			RefreshUnboundControls();
			SetEnabled(EditorModel.Enabled && (m_project == (IDomainProject)apea.Project));
		}

		#endregion

		#region Methods for Controlling the animation panel

		private void RefreshUnboundControls()
		{
			// Refreshes at the editor model's current position.
			RefreshUnboundControls(EditorModel.TimePosition);				
		}

		private void RefreshUnboundControls(int adjustedTimeStep)
		{
			// Refreshing is skipped for a project that is not current, so its bar and label keep
			// their last values.
			if (AssignedProject != m_ControlModel.AppModel.ProjectManager.CurrentProject)
			{
				return;
			}

			trackBarTimeSteps.Minimum = 0;

			if (EditorModel == null)
			{
				return;
			}

			int actualIndex = adjustedTimeStep;

			// Maximum is taken from the model on every refresh.
			trackBarTimeSteps.Maximum = EditorModel.MaximumTimePosition;

			// A negative step means use the model's position; for example, -1 refreshes at
			// TimePosition.
			if (actualIndex < 0)
			{
				actualIndex = EditorModel.TimePosition;
			}

            // Assigning Value below must not call back into TimePositionChanged, which would
            // notify the model again.
            IsChangingActiveTimeStepLocally = true;

			try
			{
                // Value is assigned only when the track bar has a non-empty range (Maximum >
                // Minimum) and actualIndex lies inside it. The index actually
                // assigned is actualIndex, which can differ from TimePosition when a non-negative
                // step is passed in.
                if (trackBarTimeSteps.Maximum > trackBarTimeSteps.Minimum && actualIndex >= trackBarTimeSteps.Minimum && actualIndex <= trackBarTimeSteps.Maximum)
                {
                    trackBarTimeSteps.Value = actualIndex;
                }
			}
			finally
			{
                IsChangingActiveTimeStepLocally = false;
			}
			
			// The label and timer interval are re-read on every refresh, so an interval change in
			// the model applies from the next refresh on.
			labelCurrentTime.Text = this.EditorModel.TimeLabel;
			timerForAnimation.Interval = this.EditorModel.TimerInterval;
		}

		/// <summary>
		/// Handles the clicking of toolbar buttons.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void toolBarButtons_Click(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Setting Value here leaves the flag off, so if the bar was not at 0, ValueChanged
			// also calls TimePositionChanged before the explicit call with 0.
			if (e.Button == toolBarButtonBeginning)
			{
				trackBarTimeSteps.Value = trackBarTimeSteps.Minimum;
				TimePositionChanged(0);
				RefreshUnboundControls();
			}
			else if (e.Button == toolBarButtonPause)
			{
				TimerForAnimation(false);
				PlayStateChanged(PlayState.Pause);
			}
			else if (e.Button == toolBarButtonPlay)
			{
				// The timer starts first; each tick then acts on PlayingStatus, which
				// PlayStateChanged sets.
				TimerForAnimation(true);
				PlayStateChanged(PlayState.Play);
			}
		}

		/// <summary>
		/// Timer event for animating the time steps.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502")]
		private void timerForAnimation_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Re-entrancy guard: DoEvents in the finally block can dispatch another Elapsed tick
			// on the UI thread before this one returns.
			if (m_handlingTimer)
			{
				return;
			}

			m_handlingTimer = true;

			try
			{
				// Pause stops the timer on the next tick rather than immediately.
				if (EditorModel.PlayingStatus == PlayState.Pause)
				{
					TimerForAnimation(false);
				}
				else if (EditorModel.PlayingStatus == PlayState.Play)
				{
					// Steps forward by IncrementPosition while in range. With Maximum 10, Value 8
					// and increment 3, 11 exceeds 10: Normal stops at 10 and pauses, Loop restarts
					// at 0, and any other type jumps to 10 and switches to Reverse.
					if ((trackBarTimeSteps.Value + EditorModel.IncrementPosition) <= trackBarTimeSteps.Maximum)
					{
						// The flag is off, so this assignment also fires
						// trackBarTimeSteps_ValueChanged, which calls TimePositionChanged and
						// refreshes before the explicit calls below.
						trackBarTimeSteps.Value += EditorModel.IncrementPosition;
						TimePositionChanged(trackBarTimeSteps.Value);
						RefreshUnboundControls(trackBarTimeSteps.Value);
					}
					else
					{
						if (EditorModel.PlayType == PlayType.Normal)
						{
							TimerForAnimation(false);

							if (trackBarTimeSteps.Value != trackBarTimeSteps.Maximum)
							{
								trackBarTimeSteps.Value = trackBarTimeSteps.Maximum;
								TimePositionChanged(trackBarTimeSteps.Value);
								RefreshUnboundControls(trackBarTimeSteps.Value);
							}

							PlayStateChanged(PlayState.Pause);
						}
						else if (EditorModel.PlayType == PlayType.Loop)
						{
							trackBarTimeSteps.Value = 0;
							TimePositionChanged(0);
							RefreshUnboundControls(trackBarTimeSteps.Value);
						}
						else
						{
							trackBarTimeSteps.Value = trackBarTimeSteps.Maximum;
							TimePositionChanged(trackBarTimeSteps.Value);
							// The status is set directly, bypassing PlayStateChanged, so no
							// application notification is sent; Play and Reverse both count as
							// playing.
							EditorModel.PlayingStatus = PlayState.Reverse;
							RefreshUnboundControls(trackBarTimeSteps.Value);
						}
					}
				}
				else if (EditorModel.PlayingStatus == PlayState.Reverse)
				{
					// Mirror of the forward case. With Value 2 and increment 3, the result -1 is
					// below 0, so the end-of-range branch runs.
					if ((trackBarTimeSteps.Value - EditorModel.IncrementPosition) >= 0)
					{
						trackBarTimeSteps.Value -= EditorModel.IncrementPosition;
						TimePositionChanged(trackBarTimeSteps.Value);
						RefreshUnboundControls(trackBarTimeSteps.Value);
					}
					else
					{
						if (EditorModel.PlayType == PlayType.Normal)
						{
							TimerForAnimation(false);

							if (trackBarTimeSteps.Value > trackBarTimeSteps.Minimum)
							{
								trackBarTimeSteps.Value = trackBarTimeSteps.Minimum;
								TimePositionChanged(trackBarTimeSteps.Value);
								RefreshUnboundControls(trackBarTimeSteps.Value);
							}

							PlayStateChanged(PlayState.Pause);
						}
						else if (EditorModel.PlayType == PlayType.Loop)
						{
							// In Loop mode, reverse play wraps around to the end of the bar.
							trackBarTimeSteps.Value = trackBarTimeSteps.Maximum;
							TimePositionChanged(trackBarTimeSteps.Value);
							RefreshUnboundControls(trackBarTimeSteps.Value);
						}
						else
						{
							trackBarTimeSteps.Value = trackBarTimeSteps.Minimum;
							TimePositionChanged(trackBarTimeSteps.Value);
							// Bounces back to forward play without a notification, as in the
							// forward case.
							EditorModel.PlayingStatus = PlayState.Play;
							RefreshUnboundControls(trackBarTimeSteps.Value);
						}
					}
				}
			}
			finally
			{
				// Runs on every tick, including the pause path; DoEvents then pumps pending
				// messages so the bar and label repaint during playback.
				RefreshUnboundControls(trackBarTimeSteps.Value);
				System.Windows.Forms.Application.DoEvents();
				m_handlingTimer = false; 
			}
		}

		/// <summary>
		/// Handles the value change of the trackbar.
		/// </summary>
		private void trackBarTimeSteps_ValueChanged(object sender, EventArgs e)
		{
			// Only user moves get through; code-driven moves set the flag first.
			if (IsChangingActiveTimeStepLocally)
			{
				return;
			}

			TimePositionChanged(trackBarTimeSteps.Value);
			RefreshUnboundControls(trackBarTimeSteps.Value);
		}

		/// <summary>
		/// Handles the change of the time position through the trackbar.
		/// </summary>
		private void TimePositionChanged(int trackBarValue)
		{
			// Converts the raw track bar position to a time step index, then passes the index and
			// the raw position, with the range 0 to MaximumTimePosition, to the editor model.
			int active = m_ControlModel.TimeListViewEditorModel.GetTimeStepIndex(trackBarValue);

			EditorModel.ChangeScenarioTimeStep(active, false, 0, EditorModel.MaximumTimePosition, trackBarValue);
		}

		/// <summary>
		/// Notifies the application of playstate changes.
		/// </summary>
		private void PlayStateChanged(PlayState newPlayState)
		{
			// Repeating the current state sends nothing, so repeated Pause clicks do not re-notify
			// the application.
			if (EditorModel.PlayingStatus == newPlayState)
			{
				return;
			}

			switch (newPlayState)
			{
				case PlayState.Play:
				case PlayState.Reverse:
					m_ControlModel.AppModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.AnimationControlPlaying);
					break;
				case PlayState.Pause:
					m_ControlModel.AppModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.AnimationControlStopped);
					break;
			}

			// The status is updated after the notification, so listeners that read EditorModel
			// during it still see the previous state.
			EditorModel.PlayingStatus = newPlayState;
		}

		/// <summary>
		/// Enables or disables the timer.
		/// </summary>
		private void TimerForAnimation(bool enable)
		{
				// Enables the timer
				timerForAnimation.Enabled = enable;
		}


		/// <summary>
		/// Variable which stores whether the user is changing the time step while the application is changing it.
		/// </summary>
        private bool IsChangingActiveTimeStepLocally
		{
			get { return m_isChangingActiveTimeStepLocally; }
			set { m_isChangingActiveTimeStepLocally = value; }
		}

        /// <summary>
        /// Whether the controls are enabled.
        /// </summary>
        private bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }
		#endregion

		#region Format methods

		/// <summary>
		/// Event handler for changes in display formatting by the user.
		/// </summary>
		/// <param name="afea"></param>
		private void TimeListViewEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			// Updates the label first, then forwards the event with its original sender to this
			// control's own subscribers.
			labelCurrentTime.Text = EditorModel.TimeLabel;

			if (NumericFormatChanged != null)
			{
				NumericFormatChanged(aobject, afea);
			}
		}

		/// <summary>
		/// Raised only from TimeListViewEditorModel_FormatChanged.
		/// </summary>
		public event FormatChangeHandler NumericFormatChanged;
		#endregion

		/// <summary>
		/// Gets the semi-static management model for the editor.
		/// </summary>
		private ScenarioAnimationOptionsEditorModel EditorModel
		{
			// Nothing is cached here; every read uses whatever the control model returns.
			get
			{
				if (m_ControlModel != null)
				{
					return m_ControlModel.NewScenarioAnimationOptionsEditorModel();
				}

				return null;
			}
		}

		/// <summary>
		/// The assigned project to the form.
		/// </summary>
		private IDomainProject AssignedProject
		{
			get
			{
				return m_project;
			}
		}

		#region Code Analysis Suppression

		/// <summary>
		/// Designer layout. The timer's SynchronizingObject is this control, so Elapsed runs on the
		/// UI thread and may touch controls. Its 500 ms interval is replaced by
		/// EditorModel.TimerInterval on each refresh, and LargeChange 1 makes page moves one step.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1118:ParameterMustNotSpanMultipleLines", Justification = "Parameter positioning is standard for Microsoft designer files")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1115:ParameterMustFollowComma", Justification = "Parameter positioning is standard for Microsoft designer files")]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioAnimationToolbarControl));
			this.timerForAnimation = new System.Timers.Timer();
			this.toolBarAnimation = new System.Windows.Forms.ToolBar();
			this.toolBarButtonBeginning = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPause = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPlay = new System.Windows.Forms.ToolBarButton();
			this.labelCurrentTime = new System.Windows.Forms.Label();
			this.labelTime = new System.Windows.Forms.Label();
			this.trackBarTimeSteps = new System.Windows.Forms.TrackBar();
			((System.ComponentModel.ISupportInitialize)(this.timerForAnimation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTimeSteps)).BeginInit();
			this.SuspendLayout();
			// 
			// timerForAnimation
			// 
			this.timerForAnimation.Interval = 500;
			this.timerForAnimation.SynchronizingObject = this;
			// 
			// toolBarAnimation
			// 
			resources.ApplyResources(this.toolBarAnimation, "toolBarAnimation");
			this.toolBarAnimation.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								this.toolBarButtonBeginning,
																								this.toolBarButtonPause,
																								this.toolBarButtonPlay});
			this.toolBarAnimation.Divider = false;
			this.toolBarAnimation.Name = "toolBarAnimation";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarAnimation, ((bool)(resources.GetObject("toolBarAnimation.ShowHelp"))));
			// 
			// toolBarButtonBeginning
			// 
			this.toolBarButtonBeginning.Name = "toolBarButtonBeginning";
			// 
			// toolBarButtonPause
			// 
			this.toolBarButtonPause.Name = "toolBarButtonPause";
			// 
			// toolBarButtonPlay
			// 
			this.toolBarButtonPlay.Name = "toolBarButtonPlay";
			// 
			// labelCurrentTime
			// 
			resources.ApplyResources(this.labelCurrentTime, "labelCurrentTime");
			this.labelCurrentTime.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.labelCurrentTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelCurrentTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelCurrentTime.Name = "labelCurrentTime";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelCurrentTime, ((bool)(resources.GetObject("labelCurrentTime.ShowHelp"))));
			// 
			// labelTime
			// 
			this.labelTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.labelTime, "labelTime");
			this.labelTime.Name = "labelTime";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelTime, ((bool)(resources.GetObject("labelTime.ShowHelp"))));
			// 
			// trackBarTimeSteps
			// 
			resources.ApplyResources(this.trackBarTimeSteps, "trackBarTimeSteps");
			this.trackBarTimeSteps.LargeChange = 1;
			this.trackBarTimeSteps.Name = "trackBarTimeSteps";
			this.helpProviderSyrofenForm.SetShowHelp(this.trackBarTimeSteps, ((bool)(resources.GetObject("trackBarTimeSteps.ShowHelp"))));
			// 
			// ScenarioAnimationToolbarControl
			// 
			this.Controls.Add(this.labelCurrentTime);
			this.Controls.Add(this.trackBarTimeSteps);
			this.Controls.Add(this.labelTime);
			this.Controls.Add(this.toolBarAnimation);
			this.Name = "ScenarioAnimationToolbarControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.timerForAnimation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTimeSteps)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Both lists are built in InitializeVisually and owned by components; SetEnabled assigns
		/// m_AnimationControlImages to the toolbar.
		/// </summary>
		private ImageList m_AnimationControlImages;
		private ImageList m_AnimationControlDisabledImages;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set in LoadScenarioAnimationControl; all model access goes through this field.
		/// </summary>
		private ScenarioAnimationOptionsControlModel m_ControlModel;
		private IProjectEventChannel				 m_projecteventchannel;
		/// <summary>
		/// The project this toolbar belongs to, compared with the current project before refreshing
		/// or enabling.
		/// </summary>
		private IDomainProject						 m_project;
		private Label labelCurrentTime;
		private Label labelTime;
		private TrackBar trackBarTimeSteps;
		private System.Timers.Timer timerForAnimation;

		/// <summary>
		/// indicates that the timer event is currently processing
		/// </summary>
		private bool m_handlingTimer;

		#endregion
		/// <summary>
		/// The toolbar holds these buttons in this order, matching image indexes 0 to 2.
		/// </summary>
		private ToolBarButton toolBarButtonBeginning;
		private ToolBarButton toolBarButtonPause;
		private ToolBarButton toolBarButtonPlay;
		private ToolBar toolBarAnimation;
	}
}
