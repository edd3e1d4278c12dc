/*
 * Drives a docked playback panel that steps through the active scenario's result time steps. A
 * track bar holds the current position, a list view mirrors it, a combo box picks the time
 * increment that filters the time list, and a second track bar sets playback speed.
 * LoadScenarioAnimationControl must run first: it stores the control model and event channel, then
 * initializes labels, bindings, images, values and event subscriptions. A UI-marshalled timer
 * advances or rewinds the position on each tick according to the editor model's play state and
 * play type. Project and scenario events rebuild the increment list and time range, and boolean
 * flags keep the control's own changes from being treated as user changes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using HSU = Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Win32Api;

#endregion

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary> 
	/// Summary description for ScenarioAnimationControl.
	/// </summary>
	public class ScenarioAnimationControl : SyrofenDockingUserControl, IAnimationPlayer
	{
		#region Control Declarations
        private System.Windows.Forms.Label labelCurrentTime;
        /// <summary>
        /// Interval starts at 500 ms, but RefreshUnboundControls replaces it with
        /// EditorModel.TimerInterval. SynchronizingObject is this control, so Elapsed is raised on
        /// the UI thread and the handler can touch controls directly.
        /// </summary>
        private System.Timers.Timer timerForAnimation;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Source of the editor model, the time list model and the application model. It is null
		/// until LoadScenarioAnimationControl runs, and until then the EditorModel property returns
		/// null.
		/// </summary>
		private ScenarioAnimationOptionsControlModel m_ControlModel;
        /// <summary>
        /// Both icon lists are filled in InitializeVisually. SetEnabled assigns one or the other to
        /// the tool strip, and the buttons keep their ImageIndex values across the swap.
        /// </summary>
        private ImageList animationControlImages;
        private ImageList animationControlDisabledImages;
        private IProjectEventChannel m_projecteventchannel;
        private TrackBar trackBarDelay;
        private Panel panelButtons;
        private TrackBar trackBarTimeSteps;
	    /// <summary>
	    /// Bound to the editor model's increment list. Its SelectedIndex, offset by the count of
	    /// custom increments, is the scenario's ActiveTimeIncrement. Code that reassigns DataSource
	    /// or SelectedIndex detaches comboBoxIncrements_SelectedIndexChanged first, so the change
	    /// is not treated as a user pick.
	    /// </summary>
	    private ComboBoxEx comboBoxIncrements;
        private ToolStripEx toolStripButtons;
        private ToolStripButton toolStripButtonBeginning;
        private ToolStripButton toolStripButtonReverse;
        private ToolStripButton toolStripButtonBack;
        private ToolStripButton toolStripButtonPause;
        private ToolStripButton toolStripButtonForward;
        private ToolStripButton toolStripButtonPlay;
        private ToolStripButton toolStripButtonEnd;
        private ToolStripButton toolStripButtonOptions;
        private ToolStripButton toolStripButtonHelp;
        private Label labelTime;
        private Label labelIncrement;
        private ToolStripSeparator toolStripSeparator1;
        private ToolTip toolTip1;
        private ToolStripSplitButton toolStripButtonRecordAnimation;
        private ToolStripMenuItem tsmiScreenCapture;
        private ToolStripMenuItem tsmiVideoPlayer;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Lists the filtered times. Its Position uses the same zero-based index as
        /// trackBarTimeSteps.Value, and most handlers set the two equal by hand.
        /// </summary>
        private VirtualListViewControl flexGridListViewControlTimes;
		#endregion

        /// <summary>
        /// Only builds the designer layout. The control cannot work until
        /// LoadScenarioAnimationControl supplies the models, because EditorModel is null before
        /// then.
        /// </summary>
        public ScenarioAnimationControl()
		{
            InitializeComponent();
            // Pins the time track bar's lower bound at zero; every position index in this class is
            // zero-based, and later code only moves Maximum.
            this.trackBarTimeSteps.Minimum = 0;
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose; the finalizer path
			// skips managed objects.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioAnimationControl));
            this.labelCurrentTime = new System.Windows.Forms.Label();
            this.timerForAnimation = new System.Timers.Timer();
            this.trackBarDelay = new System.Windows.Forms.TrackBar();
            this.trackBarTimeSteps = new System.Windows.Forms.TrackBar();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.toolStripButtons = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonBeginning = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReverse = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPause = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonForward = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPlay = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEnd = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRecordAnimation = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiScreenCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVideoPlayer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.labelIncrement = new System.Windows.Forms.Label();
            this.comboBoxIncrements = new Syrofen.Framework.Windows.Forms.Components.ComboBoxEx();
            this.labelTime = new System.Windows.Forms.Label();
            this.flexGridListViewControlTimes = new Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.timerForAnimation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTimeSteps)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.toolStripButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCurrentTime
            // 
            resources.ApplyResources(this.labelCurrentTime, "labelCurrentTime");
            this.labelCurrentTime.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelCurrentTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCurrentTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCurrentTime.Name = "labelCurrentTime";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelCurrentTime, ((bool)(resources.GetObject("labelCurrentTime.ShowHelp"))));
            this.labelCurrentTime.UseMnemonic = false;
            // 
            // timerForAnimation
            // 
            this.timerForAnimation.Interval = 500D;
            this.timerForAnimation.SynchronizingObject = this;
            // 
            // trackBarDelay
            // 
            resources.ApplyResources(this.trackBarDelay, "trackBarDelay");
            this.trackBarDelay.LargeChange = 1;
            this.trackBarDelay.Name = "trackBarDelay";
            this.helpProviderSyrofenForm.SetShowHelp(this.trackBarDelay, ((bool)(resources.GetObject("trackBarDelay.ShowHelp"))));
            this.trackBarDelay.TickStyle = System.Windows.Forms.TickStyle.None;
            this.toolTip1.SetToolTip(this.trackBarDelay, resources.GetString("trackBarDelay.ToolTip"));
            // 
            // trackBarTimeSteps
            // 
            resources.ApplyResources(this.trackBarTimeSteps, "trackBarTimeSteps");
            this.trackBarTimeSteps.LargeChange = 1;
            this.trackBarTimeSteps.Name = "trackBarTimeSteps";
            this.helpProviderSyrofenForm.SetShowHelp(this.trackBarTimeSteps, ((bool)(resources.GetObject("trackBarTimeSteps.ShowHelp"))));
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.toolStripButtons);
            this.panelButtons.Name = "panelButtons";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelButtons, ((bool)(resources.GetObject("panelButtons.ShowHelp"))));
            // 
            // toolStripButtons
            // 
            resources.ApplyResources(this.toolStripButtons, "toolStripButtons");
            this.toolStripButtons.CanOverflow = false;
            this.toolStripButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonBeginning,
            this.toolStripButtonReverse,
            this.toolStripButtonBack,
            this.toolStripButtonPause,
            this.toolStripButtonForward,
            this.toolStripButtonPlay,
            this.toolStripButtonEnd,
            this.toolStripSeparator1,
            this.toolStripButtonRecordAnimation,
            this.toolStripButtonOptions,
            this.toolStripSeparator2,
            this.toolStripButtonHelp});
            this.toolStripButtons.Name = "toolStripButtons";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripButtons, ((bool)(resources.GetObject("toolStripButtons.ShowHelp"))));
            this.toolStripButtons.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripButtons_ItemClicked);
            // 
            // toolStripButtonBeginning
            // 
            this.toolStripButtonBeginning.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonBeginning, "toolStripButtonBeginning");
            this.toolStripButtonBeginning.Name = "toolStripButtonBeginning";
            // 
            // toolStripButtonReverse
            // 
            this.toolStripButtonReverse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReverse, "toolStripButtonReverse");
            this.toolStripButtonReverse.Name = "toolStripButtonReverse";
            // 
            // toolStripButtonBack
            // 
            this.toolStripButtonBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonBack, "toolStripButtonBack");
            this.toolStripButtonBack.Name = "toolStripButtonBack";
            // 
            // toolStripButtonPause
            // 
            this.toolStripButtonPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPause, "toolStripButtonPause");
            this.toolStripButtonPause.Name = "toolStripButtonPause";
            // 
            // toolStripButtonForward
            // 
            this.toolStripButtonForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonForward, "toolStripButtonForward");
            this.toolStripButtonForward.Name = "toolStripButtonForward";
            // 
            // toolStripButtonPlay
            // 
            this.toolStripButtonPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPlay, "toolStripButtonPlay");
            this.toolStripButtonPlay.Name = "toolStripButtonPlay";
            // 
            // toolStripButtonEnd
            // 
            this.toolStripButtonEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEnd, "toolStripButtonEnd");
            this.toolStripButtonEnd.Name = "toolStripButtonEnd";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonRecordAnimation
            // 
            this.toolStripButtonRecordAnimation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRecordAnimation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiScreenCapture,
            this.tsmiVideoPlayer});
            resources.ApplyResources(this.toolStripButtonRecordAnimation, "toolStripButtonRecordAnimation");
            this.toolStripButtonRecordAnimation.Name = "toolStripButtonRecordAnimation";
            this.toolStripButtonRecordAnimation.ButtonClick += new System.EventHandler(this.btnRecorderAndPlayer_ButtonClick);
            // 
            // tsmiScreenCapture
            // 
            this.tsmiScreenCapture.Name = "tsmiScreenCapture";
            resources.ApplyResources(this.tsmiScreenCapture, "tsmiScreenCapture");
            this.tsmiScreenCapture.Click += new System.EventHandler(this.tsmiScreenCapture_Click);
            // 
            // tsmiVideoPlayer
            // 
            this.tsmiVideoPlayer.Name = "tsmiVideoPlayer";
            resources.ApplyResources(this.tsmiVideoPlayer, "tsmiVideoPlayer");
            this.tsmiVideoPlayer.Click += new System.EventHandler(this.tsmiVideoPlayer_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonOptions
            // 
            this.toolStripButtonOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonOptions, "toolStripButtonOptions");
            this.toolStripButtonOptions.Name = "toolStripButtonOptions";
            this.toolStripButtonOptions.Tag = "Options";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // labelIncrement
            // 
            resources.ApplyResources(this.labelIncrement, "labelIncrement");
            this.labelIncrement.Name = "labelIncrement";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelIncrement, ((bool)(resources.GetObject("labelIncrement.ShowHelp"))));
            // 
            // comboBoxIncrements
            // 
            this.comboBoxIncrements.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIncrements.DropDownWidth = 125;
            resources.ApplyResources(this.comboBoxIncrements, "comboBoxIncrements");
            this.comboBoxIncrements.Name = "comboBoxIncrements";
            this.helpProviderSyrofenForm.SetShowHelp(this.comboBoxIncrements, ((bool)(resources.GetObject("comboBoxIncrements.ShowHelp"))));
            this.comboBoxIncrements.SelectedIndexChanged += new System.EventHandler(this.comboBoxIncrements_SelectedIndexChanged);
            // 
            // labelTime
            // 
            resources.ApplyResources(this.labelTime, "labelTime");
            this.labelTime.Name = "labelTime";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelTime, ((bool)(resources.GetObject("labelTime.ShowHelp"))));
            // 
            // flexGridListViewControlTimes
            // 
            resources.ApplyResources(this.flexGridListViewControlTimes, "flexGridListViewControlTimes");
            this.flexGridListViewControlTimes.BackColor = System.Drawing.SystemColors.Window;
            this.flexGridListViewControlTimes.CanEditDelegate = null;
            this.flexGridListViewControlTimes.IncludeEditContextMenuItem = true;
            this.flexGridListViewControlTimes.ListViewLargeImageList = null;
            this.flexGridListViewControlTimes.ListViewModel = null;
            this.flexGridListViewControlTimes.ListViewSmallImageList = null;
            this.flexGridListViewControlTimes.Name = "flexGridListViewControlTimes";
            this.flexGridListViewControlTimes.OverrideDoubleClick = false;
            this.flexGridListViewControlTimes.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridListViewControlTimes, ((bool)(resources.GetObject("flexGridListViewControlTimes.ShowHelp"))));
            this.flexGridListViewControlTimes.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.flexGridListViewControlTimes_PositionChanged);
            // 
            // ScenarioAnimationControl
            // 
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.labelCurrentTime);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.trackBarDelay);
            this.Controls.Add(this.labelIncrement);
            this.Controls.Add(this.comboBoxIncrements);
            this.Controls.Add(this.trackBarTimeSteps);
            this.Controls.Add(this.flexGridListViewControlTimes);
            this.Name = "ScenarioAnimationControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.ScenarioAnimationControl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.timerForAnimation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTimeSteps)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.toolStripButtons.ResumeLayout(false);
            this.toolStripButtons.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion


        #region Public Methods
        /// <summary>
        /// Load and Initialize Scenario Animation Manager Dialog Box
        /// </summary>
        public void LoadScenarioAnimationControl(ScenarioAnimationOptionsControlModel controlModel, IProjectEventChannel apec)
        {
            // Both fields are read by the EditorModel property and by every event handler, so they
            // are assigned before any initialization step.
            m_ControlModel = controlModel;
            this.SyrofenContainerControlModel = controlModel;
            m_projecteventchannel = apec;

            //Call NewScenarioAnimationOptionsEditorModel here to derive from the NullScenarioAnimationOptionsEditorModel
            m_ControlModel.NewScenarioAnimationOptionsEditorModel();

            // Initialize UI Elements
            InitializeLabels();
            // Bindings need the editor model's increment list and the control model's time list
            // model, so they follow the editor model creation above.
            InitializeBindings();
            InitializeVisually();
            InitializeValues();
            // Subscribing last means the track bar, timer and project handlers cannot fire while
            // the controls above are still being set up.
            InitializeEvents();   
            // Applies the editor model's enabled flag. This also stops the timer and chooses the
            // enabled or disabled icon list.
            SetEnabled(this.EditorModel.Enabled);
            
            // Indices 0 to 6 follow the order in which InitializeVisually adds the seven playback
            // icons: full reverse, reverse, reverse step, pause, play step, play and full play.
            toolStripButtonBeginning.ImageIndex = 0;
            toolStripButtonReverse.ImageIndex = 1;
            toolStripButtonBack.ImageIndex = 2;
            toolStripButtonPause.ImageIndex = 3;
            toolStripButtonForward.ImageIndex = 4;
            toolStripButtonPlay.ImageIndex = 5;
            toolStripButtonEnd.ImageIndex = 6;
        }

        /// <summary>
        /// Detaches every handler InitializeEvents attached, including those on the shared scenario
        /// and project channels, so an unloaded panel stops reacting to them.
        /// </summary>
        public void UnloadScenarioAnimationManager()
        {
            DisposeEvents();            
        }

        public void DoLazyInitialization()
        {
        }

        /// <summary>
        /// Set Animation status to Enabled or Disabled
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            // The timer is stopped whenever the enabled state is applied. Disabling during a
            // compute lock therefore halts playback, while PlayingStatus is left as it was.
            TimerForAnimation(false);
            this.Enabled = enabled;

            // The whole disabled icon list is assigned to the tool strip instead of toggling each
            // button's image.
            if (!enabled)
                toolStripButtons.ImageList = animationControlDisabledImages;
            else
                toolStripButtons.ImageList = animationControlImages;
        }

        /// <summary>
        /// Changes only the end-of-range behaviour read by timerForAnimation_Elapsed: Normal stops,
        /// Loop wraps to the other end, and any other type turns around.
        /// </summary>
        public void SetPlayingType(PlayType newPlayType)
        {
            EditorModel.PlayType = newPlayType;
        }

        /// <summary>
        /// The increment is the number of track bar positions moved per timer tick; the Back and
        /// Forward buttons still move by one.
        /// </summary>
        public void SetIncrement(Int32 newIncrement)
        {
            EditorModel.IncrementPosition = newIncrement;
        }

        /// <summary>
        /// Returns the label text the editor model computes for its current increment.
        /// </summary>
        public string GetNewIncrementText()
        {
            return EditorModel.IncrementLabel;
        }

        /// <summary>
        /// Goes through PlayStateChanged, so the application is notified and the increment combo
        /// box is locked or unlocked; the timer is not touched here.
        /// </summary>
        public void SetPlayState(PlayState aplaystate)
        {
            PlayStateChanged(aplaystate);
        }

        /// <summary>
        /// Pauses without stopping the timer; the next tick sees PlayState.Pause and stops it.
        /// </summary>
        public void PausePlayback()
        {
            PlayStateChanged(PlayState.Pause);
        }

        /// <summary>
        /// The type is set to Normal so playback stops at the last step instead of looping. The
        /// position is then reset to zero, the timer started and the state set to Play.
        /// </summary>
        public void PlayForScreenCapture()
        {
            SetPlayingType(PlayType.Normal);
            SetAnimationToBeginning();
            TimerForAnimation(true);
            SetPlayState(PlayState.Play);
        }

        /// <summary>
        /// Setting Value raises ValueChanged, which notifies the scenario unless the bar was
        /// already at zero. The explicit refreshes below update the label, range and list in either
        /// case.
        /// </summary>
        public void SetAnimationToBeginning()
        {
            trackBarTimeSteps.Value = 0;
            RefreshOnTimePositionChanged(0, false);
            RefreshUnboundControls(0);
            flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reports that this panel does not take part in active-selection changes.
        /// </summary>
        public override bool SupportsActiveSelectionChanged
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The selection handler is detached while DataSource is assigned. Binding a new list
        /// changes SelectedIndex, which would otherwise reset the scenario's increment and time
        /// position.
        /// </summary>
        protected override void InitializeBindings()
        {
            comboBoxIncrements.SelectedIndexChanged -= new EventHandler(comboBoxIncrements_SelectedIndexChanged);
            comboBoxIncrements.DisplayMember = "Key";
            comboBoxIncrements.ValueMember = "Value";
            comboBoxIncrements.DataSource = EditorModel.GetIncrementList();
            comboBoxIncrements.SelectedIndexChanged += new EventHandler(comboBoxIncrements_SelectedIndexChanged);

            // The list view reads its rows from the control model's time list model, and
            // BindToListViewModel has to follow the assignment.
            flexGridListViewControlTimes.ListViewModel = m_ControlModel.TimeListViewEditorModel;
            flexGridListViewControlTimes.BindToListViewModel();

        }

        protected void InitializeLabels()
        {
            // Ties the panel to help topic 35062, the same topic buttonHelp_Click opens.
            InitializeHelpEx(this, "35062");
            // All visible strings and tooltips come from TextManager keys, overwriting the
            // resource text applied by InitializeComponent.
            toolTip1.SetToolTip(trackBarDelay, TextManager.Current["scenarioanimationspeed"]);
            labelIncrement.Text = TextManager.Current["scenarioanimationincrement"];
            labelTime.Text = TextManager.Current["scenarioanimationTimeLabel"];

            toolStripButtonBeginning.ToolTipText = TextManager.Current["scenarioanimationtooltipBeginning"];
            toolStripButtonReverse.ToolTipText = TextManager.Current["scenarioanimationtooltipReverse"];
            toolStripButtonBack.ToolTipText = TextManager.Current["scenarioanimationtooltipBack"];
            toolStripButtonPause.ToolTipText = TextManager.Current["scenarioanimationtooltipPause"];
            toolStripButtonForward.ToolTipText = TextManager.Current["scenarioanimationtooltipForward"];
            toolStripButtonPlay.ToolTipText = TextManager.Current["scenarioanimationtooltipPlay"];
            toolStripButtonEnd.ToolTipText = TextManager.Current["scenarioanimationtooltipEnd"];
            toolStripButtonOptions.ToolTipText = TextManager.Current["scenarioAnimationOptions_Options"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["scenarioAnimationOptions_Help"];
            toolStripButtonRecordAnimation.ToolTipText = TextManager.Current["screenCaptureFormTitle"];
            tsmiScreenCapture.Text = TextManager.Current["screenCaptureFormTitle"];
            tsmiVideoPlayer.Text = TextManager.Current["playbackFormTitle"];

        }

        protected override void InitializeEvents()
        {
            // Base subscriptions are made first; DisposeEvents removes the same set here and calls
            // the base last.
            base.InitializeEvents();
            trackBarTimeSteps.ValueChanged += new EventHandler(trackBarTimeSteps_ValueChanged);
            trackBarDelay.Scroll += new EventHandler(trackBarDelay_Scroll);
            timerForAnimation.Elapsed += new System.Timers.ElapsedEventHandler(timerForAnimation_Elapsed);
            // The application-wide scenario channel drives resynchronisation after computes,
            // increment changes and result loading.
            m_ControlModel.AppModel.ScenarioEventChannel.ScenarioChanged += new Syrofen.Framework.Support.ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            m_projecteventchannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            m_projecteventchannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            m_projecteventchannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);

            // A format change on the time list rebuilds the increment combo box text when time
            // formatting is involved.
            m_ControlModel.TimeListViewEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(TimeList_FormatChanged);
        }

        /// <summary>
        /// Each removal passes a new delegate for the same method, which removes the matching
        /// subscription made in InitializeEvents.
        /// </summary>
        protected override void DisposeEvents()
        {
            trackBarTimeSteps.ValueChanged -= new EventHandler(trackBarTimeSteps_ValueChanged);
            trackBarDelay.Scroll -= new EventHandler(trackBarDelay_Scroll);
            timerForAnimation.Elapsed -= new System.Timers.ElapsedEventHandler(timerForAnimation_Elapsed);
            m_ControlModel.AppModel.ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
            m_projecteventchannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            m_projecteventchannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            m_projecteventchannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);

            m_ControlModel.TimeListViewEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(TimeList_FormatChanged);
            base.DisposeEvents();
        }

        /// <summary>
        /// Speed range and value come from the editor model; trackBarDelay_Scroll later hands the
        /// track bar position back unchanged as SpeedPosition.
        /// </summary>
        private void InitializeValues()
        {
            trackBarDelay.Maximum = EditorModel.MaximumSpeedPosition;            
            trackBarDelay.Value = EditorModel.SpeedPosition;
        }
        
        /// <summary>
        /// Builds two icon lists from GraphicResourceManager and sets the image indices of the
        /// options, help and recording buttons. The seven playback buttons get their indices in
        /// LoadScenarioAnimationControl.
        /// </summary>
        protected override void InitializeVisually()
		{
            // Creates a container if the designer did not.
            if (components == null)
			{
				components = new System.ComponentModel.Container();
			}

            animationControlImages = new ImageList();
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationreversefull"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationreverse"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationreversestep"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationpause"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationplaystep"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationplay"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationplayfull"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["options"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationcamera"]);

            animationControlDisabledImages = new ImageList();
            animationControlDisabledImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationreversefulldisabled"]);
            animationControlDisabledImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationreversedisabled"]);
            animationControlDisabledImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationreversestepdisabled"]);
            animationControlDisabledImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationpausedisabled"]);
            animationControlDisabledImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationplaystepdisabled"]);
            animationControlDisabledImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationplaydisabled"]);
            animationControlDisabledImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationplayfulldisabled"]);            
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["options"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);

            animationControlImages.Images.Add((Icon)GraphicResourceManager.Current["recordbutton"]);
            animationControlImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["animationcamera"]);

            // For the options dialog..
            ImageList optionsImages = new ImageList();
            optionsImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["options"]);
            optionsImages.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);

            // These indices refer to positions in animationControlImages: 7 is options, 8 is help
            // and 9 is the camera.
            toolStripButtonOptions.ImageIndex = 7;
            toolStripButtonHelp.ImageIndex = 8;
            toolStripButtonRecordAnimation.ImageIndex = 9;
            toolStripButtonRecordAnimation.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButtonRecordAnimation.DropDownItems["tsmiScreenCapture"].ImageIndex = 10;
            toolStripButtonRecordAnimation.DropDownItems["tsmiVideoPlayer"].ImageIndex = 9;
            toolStripButtonRecordAnimation.DropDownItems[1].ImageIndex = 10;
        }

        void ScenarioAnimationControl_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only a compute-model lock disables the panel; other lock types leave it as it is.
        /// </summary>
        protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
        {
            if (e.ApplicationLockType == ApplicationLockType.ComputeModel)
            {
                SetEnabled(false);
            }
        }

        protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
        {
            // Any unlock restores the editor model's own enabled flag instead of simply enabling,
            // so a panel with no results stays disabled.
            SetEnabled(EditorModel.Enabled);
        }       

        private void ScenarioEventChannel_ScenarioChanged(object sender, Syrofen.Framework.Support.ScenarioChangedEventArgs e)
        {
            // The active scenario is looked up once, before the switch, and each case uses it.
            IScenarioManager manager = (m_ControlModel.AppModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager;
            IScenario scenario = (IScenario)manager.Element(manager.ActiveScenarioID);

            switch (e.ScenarioChangeType)
            {
                case Syrofen.Framework.Support.ScenarioChangeType.TimeIncrementChanged:

                    // A TimeIncrementChanged raised while comboBoxIncrements_SelectedIndexChanged
                    // is running comes from this control. Handling it again would redo the
                    // position reset that handler already performed.
                    if (IsChangingActiveTimeIncrementLocally)
                    {
                        break;
                    }

                    // AdjustedIndex is the position in the filtered time list, so it becomes the
                    // editor model's position. The scenario's current step and increment are also
                    // saved per scenario before the track bar is refreshed.
                    EditorModel.TimePosition = e.TimeStepIdentifier.AdjustedIndex;
                    m_ControlModel.SetCurrentScenarioAnimationSettings(scenario.Id, scenario.ActiveTimeStep, scenario.ActiveTimeIncrement);
                    RefreshUnboundControls(e.TimeStepIdentifier.AdjustedIndex);

                    flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;

                    break;

                case Syrofen.Framework.Support.ScenarioChangeType.TimeStepChanged:
                // For these changes only the list view is realigned with the track bar.
                case Syrofen.Framework.Support.ScenarioChangeType.ActiveTimeStepsComparisonChanged:

                    flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;
                    break;

                case Syrofen.Framework.Support.ScenarioChangeType.NumericalResultsInFile:

                    // Only result connections that translate time steps need preparing. They are
                    // primed with the scenario's active increment so that later time step requests
                    // match the filtered list.
                    string interfaceName = scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");
                    INumericalEngine numEngine = (m_ControlModel.AppModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.NumericalEngine(interfaceName);
                    IResultDataConnection resultDataConnection = numEngine.ResultDataConnection;
                    if (resultDataConnection is ITranslatingTimeStepsResultDataConnection)
                    {
                        ((ITranslatingTimeStepsResultDataConnection)resultDataConnection).PrepareResultDataConnectionForTimeStepsRequest(scenario.ActiveTimeIncrement);
                    }
                    break;
                    
                case Syrofen.Framework.Support.ScenarioChangeType.Compute:
                case Syrofen.Framework.Support.ScenarioChangeType.Computed:

                    // The panel is enabled only when results exist and hold more than one time
                    // step in seconds; a single step leaves nothing to step through. An inactive
                    // result manager is opened first so TimeSteps can be read.
                    IResultManager resultManager = scenario.ResultManager(scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
                    Boolean hasResults = false;
                    
                    if (resultManager.HasResults)
                    {
                        if (!resultManager.IsActive)
                        {
                            resultManager.Open();
                        }
                        hasResults = resultManager.TimeSteps(HSU.TimeUnit.Seconds).Length > 1;
                    }
                    
                    EditorModel.Enabled = hasResults;

                    // IsOpening is true only while the control model handles the change.
                    // RefreshOnTimePositionChanged passes it on to ChangeScenarioTimeStep, and the
                    // finally block clears it even if the handler throws.
                    IsOpening = true;
                    try
                    {
                        m_ControlModel.HandleScenarioChanged(e);
                    }
                    finally
                    {
                        IsOpening = false;
                    }
                    
                    // Rebuilds the increments, time list, range and position for this scenario,
                    // then stores its settings.
                    RefreshAfterScenarioChanged(scenario);
                    m_ControlModel.SetCurrentScenarioAnimationSettings(scenario.Id, scenario.ActiveTimeStep, scenario.ActiveTimeIncrement);
                    // The flag makes trackBarTimeSteps_ValueChanged return early if enabling the
                    // panel moves the track bar, so no time step change is pushed back to the
                    // scenario.
                    IsChangingActiveTimeStepLocally = true;
                    try
                    {
                        SetEnabled(EditorModel.Enabled);
                    }
                    finally
                    {
                        IsChangingActiveTimeStepLocally = false;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// actively selected scenario has changed, we need to reload the animation 
        /// options.
        /// </summary>
        private void RefreshAfterScenarioChanged(IScenario scenario)
        {
            // Detaching keeps the DataSource and SelectedIndex assignments from running
            // comboBoxIncrements_SelectedIndexChanged. That handler would overwrite the scenario's
            // increment and reset the position to zero; the finally block reattaches it.
            comboBoxIncrements.SelectedIndexChanged -= new EventHandler(comboBoxIncrements_SelectedIndexChanged);
  
            try
            {
                comboBoxIncrements.DataSource = EditorModel.GetIncrementList(scenario.Id);
  
                // int.MinValue marks a scenario with no stored increment. It is replaced by the
                // negative custom count, so the index computed below is 0, the first entry.
                if (scenario.ActiveTimeIncrement == int.MinValue)
                {
                    scenario.ActiveTimeIncrement = 0 - m_ControlModel.NumberOfCustomIncrements;
                }

                // ActiveTimeIncrement is offset by the custom increment count. With 3 custom
                // entries, increment -3 maps to index 0, 0 to index 3 and 2 to index 5. Any index
                // outside the list, including on an empty list, falls back to 0.
                int incrementIndex = scenario.ActiveTimeIncrement + m_ControlModel.NumberOfCustomIncrements;
                if (comboBoxIncrements.Items.Count > 0 &&
                    incrementIndex >= 0 && incrementIndex < comboBoxIncrements.Items.Count)
                {
                    comboBoxIncrements.SelectedIndex = incrementIndex;
                }
                else
                {
                    // Timeseries with no increments can end up here
                    comboBoxIncrements.SelectedIndex = 0;
                }
            }
            finally
            {
                comboBoxIncrements.SelectedIndexChanged += new EventHandler(comboBoxIncrements_SelectedIndexChanged);
            }
            
            // The time list is filtered to the chosen increment before its times and count are
            // read, so the range below covers only the filtered steps.
            m_ControlModel.Filter(scenario.ActiveTimeIncrement);                  
            flexGridListViewControlTimes.FullRefresh();
            this.EditorModel.UpdateAnimationOptionsWithNewTimeSteps(m_ControlModel.TimeListViewEditorModel.GetTimes(), scenario.Id);

            // The maximum position is the last filtered index; for example, 25 filtered times give
            // positions 0 to 24.
            this.EditorModel.MaximumTimePosition = m_ControlModel.TimeListViewEditorModel.Count - 1;
            int timeStepIndex = scenario.ActiveTimeStep;
            // The list model looks up the scenario's active time step. A negative resulting
            // position, such as -1, is clamped to 0.
            m_ControlModel.TimeListViewEditorModel.SelectTime(timeStepIndex);
            var pos = m_ControlModel.TimeListViewEditorModel.Position;            
            pos = pos < 0 ? 0 : pos;
            EditorModel.TimePosition = pos;
            flexGridListViewControlTimes.Position = pos;            
            // Applies the new range and position to the track bar, the current time label and the
            // timer interval.
            RefreshUnboundControls(pos);
            flexGridListViewControlTimes.FullRefresh();
            
        }

        private void ProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs apea)
        {
            // Returns when the event carries no old project. apea has to be a
            // ChangedProjectEventArgs, or the cast throws.
            if (((ChangedProjectEventArgs)apea).OldProject == null)
            {
                return;
            }

            // The maximum position is reset before the control model handles the change, and the
            // view is rebuilt only when the new project is open.
            EditorModel.ResetMaximumTimePosition();
            try
            {
                IsOpening = true;
                m_ControlModel.HandleProjectChanged(apea);

                if (apea.Project != null && apea.Project.IsOpen)
                {
                    flexGridListViewControlTimes.RefreshUnitizedColumns();
                    IScenarioManager scenarioManager = (m_ControlModel.AppModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager;
                    ScenarioBase currentScenario = (ScenarioBase)scenarioManager.Element(scenarioManager.ActiveScenarioID);
                    RefreshAfterScenarioChanged(currentScenario);
                }
            }
            finally
            {
                // The finally block clears IsOpening and reapplies the enabled state even if
                // refreshing throws.
                IsOpening = false;
                SetEnabled(EditorModel.Enabled);
            }
        }

        private void ProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs apea)
        {
            // Openings of projects other than the current one are ignored.
            if (apea.Project != apea.Project.ProjectManager.CurrentProject)
            {
                return;
            }

            IsOpening = true;
            try
            {
                EditorModel.ResetMaximumTimePosition();
                m_ControlModel.HandleProjectOpened(apea);

                if (apea.Project != null && apea.Project.IsOpen)
                {

                    flexGridListViewControlTimes.RefreshUnitizedColumns();

                    IScenarioManager scenarioManager = (m_ControlModel.AppModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager;
                    ScenarioBase currentScenario = (ScenarioBase)scenarioManager.Element(scenarioManager.ActiveScenarioID);
                    
                    Syrofen.Framework.Support.ScenarioAnimationSettingsElement settings = null;         
                    // Every scenario, not just the active one, gets its stored active time step
                    // and increment back from the control model. Switching scenarios later then
                    // shows each one's own animation position.
                    HmIDCollection scenarioIds = scenarioManager.ElementIDs();
                    
                    HmIDCollection.IHmIDCollectionEnumerator hmIDCollectionEnumerator = scenarioIds.GetEnumerator();
                    ScenarioBase scenario = null;
                    while (hmIDCollectionEnumerator.MoveNext())
                    {
                        scenario = (ScenarioBase)scenarioManager.Element(hmIDCollectionEnumerator.Current);
                        settings = m_ControlModel.GetCurrentScenarioAnimationSettings(scenario.Id);
                        scenario.ActiveTimeStep = settings.ActiveTimeStep;
                        scenario.ActiveTimeIncrement = settings.IncrementIndex;
                    }

                    // Only the active scenario is then shown.
                    RefreshAfterScenarioChanged(currentScenario);
                }
            }
            finally
            {
                IsOpening = false;
                SetEnabled(EditorModel.Enabled);
            }
        }

        private void ProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs apea)
        {
            // Runs when the closed project is the current one or when no project is given; closing
            // any other project leaves the panel alone.
            if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
            {
                return;
            }

            EditorModel.ResetMaximumTimePosition();
            m_ControlModel.HandleProjectClosed(apea);

            // With the project gone the position returns to zero, and the label, range and timer
            // are refreshed from the editor model.
            EditorModel.TimePosition = 0;
            RefreshUnboundControls();

            SetEnabled(EditorModel.Enabled);
        }

        /// <summary>
        /// Refreshes using the editor model's stored position.
        /// </summary>
        private void RefreshUnboundControls()
        {
            RefreshUnboundControls(EditorModel.TimePosition);
        }

        /// <summary>
        /// Copies the editor model into the controls that are not data bound: track bar range and
        /// value, current time label, speed range and timer interval. A non-positive
        /// adjustedTimeStep, such as the -1 callers pass when the first increment entry is
        /// selected, means EditorModel.TimePosition is used instead.
        /// </summary>
        private void RefreshUnboundControls(int adjustedTimeStep)
        {
            // Minimum is reset before the null check, so the track bar keeps a zero lower bound
            // even before a model is loaded.
            trackBarTimeSteps.Minimum = 0;

            if (EditorModel == null)
            {
                return;
            }

            // Setting Value here must not count as a user move. The flag makes
            // trackBarTimeSteps_ValueChanged return at once, and the finally block clears it.
            IsChangingActiveTimeStepLocally = true;
            try
            {
                int value = adjustedTimeStep;
                trackBarTimeSteps.Maximum = EditorModel.MaximumTimePosition;

                if (value <= 0)
                {
                    // this means the time we sugggested is not in the newly calculated time data
                    value = EditorModel.TimePosition;
                }

                // Value is assigned only when the range holds more than one position and the
                // model's position lies inside it, since TrackBar.Value throws outside
                // Minimum..Maximum. With Maximum 24, TimePosition 10 and adjustedTimeStep 6, Value
                // becomes 6; with Maximum 0, nothing is assigned.
                if (trackBarTimeSteps.Maximum > trackBarTimeSteps.Minimum &&
                    EditorModel.TimePosition >= trackBarTimeSteps.Minimum &&
                    EditorModel.TimePosition <= trackBarTimeSteps.Maximum)
                {
                    trackBarTimeSteps.Value = value;
                }

            }
            finally
            {
                IsChangingActiveTimeStepLocally = false;
            }

            // The label, speed range and interval are updated even when the track bar value was
            // not set.
            labelCurrentTime.Text = EditorModel.TimeLabel;
            trackBarDelay.Maximum = EditorModel.MaximumSpeedPosition;
            // A speed change reaches the timer only through this line.
            timerForAnimation.Interval = EditorModel.TimerInterval;

        }

        /// <summary>
        /// Set while a tick is being handled. Application.DoEvents runs at the end of each tick, so
        /// another marshalled Elapsed can arrive inside it and has to return at once.
        /// </summary>
        private Boolean m_handlingTimer;
        /// <summary>
        /// Moves the time track bar one increment per tick in the current direction. When the next
        /// step would leave the range, PlayType decides: Normal snaps to the end and pauses, Loop
        /// jumps to the other end, and any other type snaps to the end and reverses direction.
        /// </summary>
        private void timerForAnimation_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (m_handlingTimer)
            {
                return;
            }

            m_handlingTimer = true;
            // A hidden panel pauses playback, and the Pause branch below then stops the timer in
            // the same tick.
            if (!User32Dll.IsWindowVisible(this.Handle))
            {
                SetPlayState(PlayState.Pause);
            }
           
            try
            {
                // A Pause seen here, whether set above or by PausePlayback, is where the timer
                // actually stops.
                if (EditorModel.PlayingStatus == PlayState.Pause)
                {
                    TimerForAnimation(false);
                }
                else if (EditorModel.PlayingStatus == PlayState.Play)
                {
                    // With Value 8, increment 3 and Maximum 10, the sum 11 is past the end, so the
                    // PlayType branch runs; with Value 6 the bar moves to 9. Setting Value also
                    // raises ValueChanged, which tells the scenario about the new time step.
                    if ((trackBarTimeSteps.Value + EditorModel.IncrementPosition) <= trackBarTimeSteps.Maximum)
                    {
                        trackBarTimeSteps.Value += EditorModel.IncrementPosition;
                        RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                        RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                    }
                    else
                    {
                        switch (EditorModel.PlayType)
                        {
                            case PlayType.Normal:
                            {
                                TimerForAnimation(false);
                                // Snapping to Maximum happens only if the bar is short of it, so a
                                // run that lands exactly on the end does not refresh again.
                                if (trackBarTimeSteps.Value != trackBarTimeSteps.Maximum)
                                {
                                    trackBarTimeSteps.Value = trackBarTimeSteps.Maximum;
                                    RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                                    RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                                }
                                PlayStateChanged(PlayState.Pause);
                            }
                                break;
                            case PlayType.Loop:
                            {
                                trackBarTimeSteps.Value = trackBarTimeSteps.Minimum;
                                RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                                RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                            }
                                break;
                            default:
                            {
                                trackBarTimeSteps.Value = trackBarTimeSteps.Maximum;
                                RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                                // Direction flips by writing PlayingStatus directly, bypassing
                                // PlayStateChanged, which gives Play and Reverse the same
                                // notification and combo box state anyway.
                                EditorModel.PlayingStatus = PlayState.Reverse;
                                RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                            }
                                break;
                        }
                    }
                }                
                // Playing State is Reverse
                else if (EditorModel.PlayingStatus == PlayState.Reverse)
                {
                    // With Value 2 and increment 3, the result -1 is below zero, so the PlayType
                    // branch runs; with Value 5 the bar moves to 2.
                    if ((trackBarTimeSteps.Value - EditorModel.IncrementPosition) >= 0)
                    {
                        trackBarTimeSteps.Value -= EditorModel.IncrementPosition;
                        RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                        RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                    }
                    else
                    {
                        switch (EditorModel.PlayType)
                        {
                            case PlayType.Normal:
                            {
                                TimerForAnimation(false);
                                // Snaps to Minimum only if the bar has not reached it yet.
                                if (trackBarTimeSteps.Value > trackBarTimeSteps.Minimum)
                                {
                                    trackBarTimeSteps.Value = trackBarTimeSteps.Minimum;
                                    RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                                    RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                                }
                                PlayStateChanged(PlayState.Pause);
                            }
                                break;
                            case PlayType.Loop:
                            {
                                trackBarTimeSteps.Value = trackBarTimeSteps.Maximum;
                                RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                                RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                            }
                                break;
                            default:
                            {
                                trackBarTimeSteps.Value = trackBarTimeSteps.Minimum;
                                RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                                // Reaching the start turns playback forward again.
                                EditorModel.PlayingStatus = PlayState.Play;
                                RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                            }
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Lets pending window messages, such as repaints of the views updated above, run
                // before the guard is cleared.
                System.Windows.Forms.Application.DoEvents();
                m_handlingTimer = false;
            }
        }

        /// <summary>
        /// Stores the position and label in the editor model and maps the position to the
        /// scenario's time step index through the filtered time list. Only callers reacting to a
        /// track bar move pass shouldNotify, which sends ChangeScenarioTimeStep with the range
        /// 0..MaximumTimePosition and the IsOpening flag.
        /// </summary>
        private void RefreshOnTimePositionChanged(int trackBarValue, Boolean shouldNotify)
        {
            EditorModel.TimePosition = trackBarValue;
            EditorModel.ResetTimeLabel(trackBarValue);            
            int timeStepIndex = m_ControlModel.TimeListViewEditorModel.GetTimeStepIndex(trackBarValue);
            if (shouldNotify)
            {
                EditorModel.ChangeScenarioTimeStep(timeStepIndex, IsOpening, 0, EditorModel.MaximumTimePosition, trackBarValue);
            }
            
            // While paused, callers position the list view themselves; during playback it follows
            // from here.
            if (EditorModel.PlayingStatus != PlayState.Pause)
            {
                flexGridListViewControlTimes.Position = trackBarValue;
            }
        }

        
        /// <summary>
        /// Single place for play state changes. Play and Reverse announce AnimationControlPlaying
        /// and lock the increment combo box; Pause announces AnimationControlStopped and unlocks
        /// it. The timer is not changed here.
        /// </summary>
        private void PlayStateChanged(PlayState newPlayState)
        {
            // No need to change anything if the state hasn't changed
            if (EditorModel.PlayingStatus == newPlayState)
            {
                return;
            }

            switch (newPlayState)
            {
                case PlayState.Play:
                case PlayState.Reverse:
                    m_ControlModel.AppModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.AnimationControlPlaying);
                    comboBoxIncrements.Enabled = false;
                    break;

                case PlayState.Pause:
                    m_ControlModel.AppModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.AnimationControlStopped);
                    comboBoxIncrements.Enabled = true;
                    break;
            }

            // A state other than Play, Reverse or Pause is stored without any notification.
            EditorModel.PlayingStatus = newPlayState;
        }

        /// <summary>
        /// Only this starts or stops ticking; changing the play state alone does not.
        /// </summary>
        private void TimerForAnimation(Boolean enable)
        {
            timerForAnimation.Enabled = enable;
        }


        #region Button Click Methods                      
        
        /// <summary>
        /// Opens the options dialog modally over the application's owner window, seeded with the
        /// current play type and increment. The dialog receives this control, which exposes
        /// SetPlayingType and SetIncrement.
        /// </summary>
        private void m_ButtonStandalone_Click(object sender, EventArgs e)
        {
            ScenarioAnimationControlOptionsForm animationOptionsForm = new ScenarioAnimationControlOptionsForm();
            animationOptionsForm.LoadScenarioAnimationControlOptionsForm(this, EditorModel.PlayType, EditorModel.IncrementPosition);
            animationOptionsForm.StartPosition = FormStartPosition.CenterParent;
            FormLibrary.ShowDialog(animationOptionsForm, m_ControlModel.AppModel.UserInterface.OwnerWindow, true);
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            // Opens tri-pane help at the same topic the panel registers in InitializeLabels.
            HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TriPane, 35062);
        }
        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// One dispatcher for every tool strip button, matched by reference. Back and Forward move
        /// exactly one position and only pause when the bar is already at that edge.
        /// </summary>
        private void toolStripButtons_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
           if (e.ClickedItem == toolStripButtonBeginning) //"|<"
            {
                SetAnimationToBeginning();

            }
           else if (e.ClickedItem == toolStripButtonReverse) //"<<""
           {
               // The state is set before the timer starts, so the first tick already moves
               // backwards.
               PlayStateChanged(PlayState.Reverse);
               TimerForAnimation(true);
           }
           else if (e.ClickedItem == toolStripButtonBack) //"<"
           {
               // Time bar value is greater than minimum value
               if (trackBarTimeSteps.Value > trackBarTimeSteps.Minimum)
               {
                   // Lowering Value raises ValueChanged, which notifies the scenario when paused
                   // or playing; the calls after it refresh the label, range and list.
                   trackBarTimeSteps.Value -= 1;
                   RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                   RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                   flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;
               }
               else
               {
                   // At the first position the Back button only pauses.
                   PlayStateChanged(PlayState.Pause);
               }
           }
           else if (e.ClickedItem == toolStripButtonPause) //"||"
           {
               // Stopping the timer directly avoids waiting for the next tick to notice the pause.
               TimerForAnimation(false);
               PlayStateChanged(PlayState.Pause);
           }
           else if (e.ClickedItem == toolStripButtonForward) //">"
           {
               if (trackBarTimeSteps.Value < trackBarTimeSteps.Maximum)
               {
                   trackBarTimeSteps.Value += 1;
                   RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);
                   RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
                   flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;
               }
               else
               {
                   PlayStateChanged(PlayState.Pause);
               }
           }
           else if (e.ClickedItem == toolStripButtonPlay) //">>"
           {
               TimerForAnimation(true);
               PlayStateChanged(PlayState.Play);
           }
           else if (e.ClickedItem == toolStripButtonEnd) //">|
           {
               // Jumps to the last filtered position, which is always a valid track bar value.
               trackBarTimeSteps.Value = trackBarTimeSteps.Maximum;
               RefreshOnTimePositionChanged(trackBarTimeSteps.Value, false);

               RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
               flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;

           }
           else if (e.ClickedItem == toolStripButtonOptions)
           {
               // Forwards to the same handler that opens the options dialog.
               m_ButtonStandalone_Click(this, System.EventArgs.Empty);
           }
           else if (e.ClickedItem == toolStripButtonHelp)
           {
               buttonHelp_Click(this, System.EventArgs.Empty);
           }
        }

        /// <summary>
        /// Reacts to track bar moves that did not come from this class's own refresh code, which
        /// the flag filters out. In Pause, Play and Reverse it aligns the list, updates the labels
        /// and notifies the scenario of the new time step.
        /// </summary>
        private void trackBarTimeSteps_ValueChanged(object sender, EventArgs e)
        {
            if (IsChangingActiveTimeStepLocally)
            {
                return;
            }

            if (EditorModel.PlayingStatus == PlayState.Pause)
            {
                flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;
                flexGridListViewControlTimes.Refresh();

                RefreshOnTimePositionChanged(trackBarTimeSteps.Value, true);
                RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
            }
            else if (EditorModel.PlayingStatus == PlayState.Play || EditorModel.PlayingStatus == PlayState.Reverse)
            {
                flexGridListViewControlTimes.Position = trackBarTimeSteps.Value;
                flexGridListViewControlTimes.Refresh();

                RefreshOnTimePositionChanged(trackBarTimeSteps.Value, true);
                RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
            }
        }

        /// <summary>
        /// Stores the new speed position; RefreshUnboundControls then copies
        /// EditorModel.TimerInterval into the timer.
        /// </summary>
        private void trackBarDelay_Scroll(object sender, EventArgs e)
        {
            EditorModel.SpeedPosition = trackBarDelay.Value;
            RefreshUnboundControls(comboBoxIncrements.SelectedIndex > 0 ? trackBarTimeSteps.Value : -1);
        }

        /// <summary>
        /// True only while comboBoxIncrements_SelectedIndexChanged runs; during that time
        /// ScenarioEventChannel_ScenarioChanged ignores TimeIncrementChanged.
        /// </summary>
        private Boolean m_isChangingActiveTimeIncrementLocally = false;
        private Boolean IsChangingActiveTimeIncrementLocally
        {
            get { return m_isChangingActiveTimeIncrementLocally; }
            set { m_isChangingActiveTimeIncrementLocally = value; }
        }

        /// <summary>
        /// True while this class sets the time track bar itself or reapplies the enabled state
        /// after a compute; trackBarTimeSteps_ValueChanged returns early while it is set.
        /// </summary>
        private Boolean m_isChangingActiveTimeStepLocally;

        private Boolean IsChangingActiveTimeStepLocally
        {
            get { return m_isChangingActiveTimeStepLocally; }
            set { m_isChangingActiveTimeStepLocally = value; }
        }


        /// <summary>
        /// Reads through the control model on every access and returns null before
        /// LoadScenarioAnimationControl. Code that can run before loading, such as
        /// RefreshUnboundControls, checks for null.
        /// </summary>
        private Syrofen.Framework.EditorModel.ScenarioAnimationOptionsEditorModel EditorModel
        {
            get
            {
                if (m_ControlModel != null)
                {
                    return m_ControlModel.NewScenarioAnimationOptionsEditorModel();
                }
                else
                {
                    return null;
                }
            }
        }

    
        /// <summary>
        /// True while a project is opening or changing, or while the control model handles a
        /// compute change; its value is passed to ChangeScenarioTimeStep.
        /// </summary>
        private Boolean m_boolIsOpening;

        private Boolean IsOpening
        {
            get { return m_boolIsOpening; }
            set { m_boolIsOpening = value; }
        }        

        /// <summary>
        /// Applies a user's increment choice. It saves the choice on the active scenario and in the
        /// per-scenario settings, filters the time list, and resets the position to the first
        /// filtered time with a rebuilt range.
        /// </summary>
        private void comboBoxIncrements_SelectedIndexChanged(object sender, EventArgs e)
        {
            IsChangingActiveTimeIncrementLocally = true;
            try
            {
                IScenarioManager scenarioManager = ((IDomainProject)m_ControlModel.AppModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager;
                IScenario scenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);

                // convert the control position to the custom increment value
                int customIncrementValue = comboBoxIncrements.SelectedIndex - m_ControlModel.EditorModel.SizeOfCustomIncrementList;

                // The index minus the custom count gives the stored increment. With 3 custom
                // entries, index 0 becomes -3 and index 4 becomes 1, the inverse of the mapping in
                // RefreshAfterScenarioChanged.
                scenario.ActiveTimeIncrement = customIncrementValue;
                m_ControlModel.SetCurrentScenarioAnimationSettings(scenario.Id, scenario.ActiveTimeStep, scenario.ActiveTimeIncrement);

                // Filtering must come before GetTimes and Count, so both reflect the new
                // increment.
                m_ControlModel.Filter(customIncrementValue);
                flexGridListViewControlTimes.FullRefresh();

                // There may be no scenario at this point, since the ScenarioChanged event may or may not have happened yet
                if (scenarioManager.Exists(scenarioManager.ActiveScenarioID))
                {
                    this.EditorModel.UpdateAnimationOptionsWithNewTimeSteps(m_ControlModel.TimeListViewEditorModel.GetTimes(), scenario.Id);
                }

                scenarioManager = null;

                // Notifies the scenario of the increment change; the flag set above makes any
                // resulting TimeIncrementChanged event be ignored here.
                EditorModel.ChangeScenarioTimeIncrement(0, false, -1, -1, 0);

                // The position returns to zero because indices in the old filtered list do not
                // carry over to the new one.
                trackBarTimeSteps.Value = 0;
                RefreshOnTimePositionChanged(0, false);
                EditorModel.MaximumTimePosition=m_ControlModel.TimeListViewEditorModel.Count - 1;
                EditorModel.TimePosition = 0;
                trackBarTimeSteps.Minimum = 0;
                RefreshUnboundControls(0);

                flexGridListViewControlTimes.Position = 0;
            }
            finally
            {
                IsChangingActiveTimeIncrementLocally = false;
            }
        }

        /// <summary>
        /// A list selection moves the track bar only while paused, and only with a valid index
        /// inside a range of more than one position. This keeps the list updates made during
        /// playback from feeding back. Setting Value raises ValueChanged, which notifies the
        /// scenario.
        /// </summary>
        private void flexGridListViewControlTimes_PositionChanged(object aobject, Framework.Adapting.PositionEventArgs apea)
        {
            if (apea.Position > -1
                    && EditorModel.PlayingStatus == PlayState.Pause
                        && trackBarTimeSteps.Maximum > trackBarTimeSteps.Minimum 
                        && apea.Position >= trackBarTimeSteps.Minimum 
                        && apea.Position <= trackBarTimeSteps.Maximum)
            {
                trackBarTimeSteps.Value = apea.Position;
                RefreshOnTimePositionChanged(apea.Position, false);                
            }       
        }

        private void TimeList_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            // Only changes to time formatting matter here, since they alter the increment labels
            // and the current time label.
            if (!IsTimeFormatChanging(afea))
            {
                return;
            }

            // DataSource for the combo box will remove the selection.  Save it,
            //   then reload the data source and update the selection.
            int selectedIndex = comboBoxIncrements.SelectedIndex;

            // The selection is restored by index after rebinding, with the handler detached so the
            // scenario's increment and position are not reset.
            comboBoxIncrements.SelectedIndexChanged -= new EventHandler(comboBoxIncrements_SelectedIndexChanged);
            try
            {
                comboBoxIncrements.DataSource = EditorModel.GetIncrementList();
                comboBoxIncrements.SelectedIndex = selectedIndex;
            }
            finally
            {
                comboBoxIncrements.SelectedIndexChanged += new EventHandler(comboBoxIncrements_SelectedIndexChanged);
            }
            
            labelCurrentTime.Text = EditorModel.TimeLabel;
        }

        /// <summary>
        /// Returns true if any formatter in the event is for the time dimension, compared by enum
        /// value; an empty formatter list gives false.
        /// </summary>
        private Boolean IsTimeFormatChanging(Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            int timeDimensionEnumValue = HSU.Dimension.Time.EnumValue;
            foreach (HSU.NumericFormatter formatter in afea.NumericFormatters)
            {
                if (formatter.Dimension.EnumValue == timeDimensionEnumValue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Records use of the recording feature before opening the capture window; the split
        /// button's own click does the same.
        /// </summary>
        private void tsmiScreenCapture_Click(object sender, EventArgs e)
        {
            m_ControlModel.AppModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.RecordAnimation);
            ShowScreenCaptureDialog();
        }

        /// <summary>
        /// Asks the modeless form registry to show a capture form for the current project, passing
        /// a factory delegate that builds the form and its model. Each form built gets a fresh
        /// Guid.
        /// </summary>
        public void ShowScreenCaptureDialog()
        {
            IProjectApplicationModel appModel = m_ControlModel.AppModel;
            object ownerWindow = appModel.UserInterface.OwnerWindow;
            IProject project = appModel.ProjectManager.CurrentProject;

            ModelessFormRegistry.Current.ShowForm(project, typeof(ScreenCaptureForm), delegate()
            {
                ScreenCaptureFormModel animationRecorderFormModel = new ScreenCaptureFormModel(
                    m_ControlModel.AppModel, this, Guid.NewGuid());
                ScreenCaptureForm animationRecorderForm = new ScreenCaptureForm(animationRecorderFormModel);
                // Detaching before attaching keeps exactly one FormClosed subscription on the
                // form.
                animationRecorderForm.FormClosed -= ScreenCaptureForm_FormClosed;
                animationRecorderForm.FormClosed += ScreenCaptureForm_FormClosed;
                return animationRecorderForm;

            }, ownerWindow, false, ApplicationChangeType.AnimationControlPlaying, ApplicationChangeType.AnimationControlStopped);
        }

        private void ScreenCaptureForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only a capture closed with OK opens the player, which is built from that capture
            // form's Guid.
            if (((ScreenCaptureForm)sender).DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Launch the Playback form
                PlaybackFormModel playbackFormModel = m_ControlModel.NewPlaybackFormModel( ((ScreenCaptureForm)sender).Guid);
                PlaybackForm playbackForm = new PlaybackForm(playbackFormModel);
                m_ControlModel.AppModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.VideoPlayer);
                playbackForm.ShowDialog();
            }
        }

        private void btnRecorderAndPlayer_ButtonClick(object sender, EventArgs e)
        {
            m_ControlModel.AppModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.RecordAnimation);
            ShowScreenCaptureDialog();
        }

        private void tsmiVideoPlayer_Click(object sender, EventArgs e)
        {
            // Passes null for the Guid, unlike the capture path, which passes the closed capture
            // form's Guid; the player is shown modally.
            PlaybackFormModel playbackFormModel = m_ControlModel.NewPlaybackFormModel(null);
            PlaybackForm playbackForm = new PlaybackForm(playbackFormModel);
            m_ControlModel.AppModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.VideoPlayer);
            playbackForm.ShowDialog();
        }
        #endregion

    }
}
