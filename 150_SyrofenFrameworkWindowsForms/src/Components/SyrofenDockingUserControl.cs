using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Base class for all docking user controls in the application
	/// </summary>
	public class SyrofenDockingUserControl:SyrofenUserControl
	{
		/// <summary>
		/// Records the enabled state last requested by a project or lock event. It starts true.
		/// </summary>
		private bool m_boolExpectedEnabledStatus=true;

		/// <summary>
		/// Initializes a new instance of SyrofenDockingUserControl 
		/// </summary>
		public SyrofenDockingUserControl()
		{
			// Starts unlocked, so the first application lock event is accepted.
			ApplicationLockContext=null;
		}

		/// <summary>
		/// Shows the help content for this control using Html help
		/// </summary>
		/// <remarks>
		/// Uses the Html help object associated with this form if available. Otherwise, does nothing.
		/// </remarks>
		public virtual void ShowHelp()
		{
			// Help is shown only when both the help object and the help provider exist. Otherwise
			// the call does nothing.
			if(HtmlHelp!=null && helpProviderSyrofenForm!=null)
			{
				HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, helpProviderSyrofenForm.GetHelpKeyword(this));
			}
		}

		/// <summary>
		/// Returns the active selection editor model of the docking user control model, or null when the control is disabled
		/// </summary>
		/// <returns></returns>
		public virtual IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			// A disabled control reports no selection, so the notify methods send null while it is
			// disabled.
			if(!Enabled)
			{
				return null;
			}
			return DockingUserControlModel.GetActiveSelectionEditorModel();
		}

		#region  Protected Properties & Fields

		/// <summary>
		/// Tells the Draw Menu Model that the control supports ActiveSelectionChanged events
		/// </summary>
		public virtual bool SupportsActiveSelectionChanged
		{
			get
			{
				return true;
			}
		}

		protected object ApplicationLockContext
		{
			get;
			set;
		}

		/// <summary>
		/// Retrieves the Docking User Control Model for this form
		/// </summary>
		protected SyrofenDockingUserControlModel DockingUserControlModel
		{
			get
			{
				// Returns null when no model is attached. Any other model type throws
				// InvalidCastException.
				return (SyrofenDockingUserControlModel) UserControlModel;
			}
		}

		private bool ExpectedEnabledStatus
		{
			get
			{
				return m_boolExpectedEnabledStatus;
			}
			set
			{
				m_boolExpectedEnabledStatus=value;
			}
		}

		#endregion Protected Properties & Fields

		#region  Protected Methods
		/// <summary>
		/// Initializes the form control events, including any ProjectManager Events
		/// </summary>
		protected override void InitializeEvents()
		{

			// DisposeEvents removes these same handler methods. Delegates compare by target and
			// method, so new delegate instances remove these subscriptions.
			DockingUserControlModel.ProjectEventChannel.ProjectOpened +=new ProjectEventHandler(HandleProjectEventChannel_ProjectOpened);
			DockingUserControlModel.ProjectEventChannel.ProjectChanged +=new ProjectEventHandler(HandleProjectEventChannel_ProjectChanged);
			DockingUserControlModel.ProjectEventChannel.ProjectClosed +=new ProjectEventHandler(HandleProjectEventChannel_ProjectClosed);
			// This handler only writes a trace line.
			EnabledChanged+=new EventHandler(SyrofenDockingUserControl_EnabledChanged);
			base.InitializeEvents();
		}

		/// <summary>
		/// Disposes the Events when a control is leaving memory
		/// </summary>
		protected override void DisposeEvents()
		{
			// The model can be null by disposal time, and the cast passes that null through.
			if(DockingUserControlModel!=null)
			{
				DockingUserControlModel.ProjectEventChannel.ProjectOpened -=new ProjectEventHandler(HandleProjectEventChannel_ProjectOpened);
				DockingUserControlModel.ProjectEventChannel.ProjectChanged -=new ProjectEventHandler(HandleProjectEventChannel_ProjectChanged);
				DockingUserControlModel.ProjectEventChannel.ProjectClosed -=new ProjectEventHandler(HandleProjectEventChannel_ProjectClosed);
			}
			base.DisposeEvents();
		}

		/// <summary>
		/// Called after a Project event to put controls in the correct enabled state
		/// </summary>
		/// <param name="enabled">Sets whether the controls are enabled or not.</param>
		protected virtual void RefreshControls(bool enabled)
		{
			// Assigns only when the state actually differs.
			if(Enabled!=enabled)
			{
				Enabled=enabled;
			}
		}


		/// <summary>
		/// Notifies the active selection event channel that the active selection has changed.
		/// </summary>
		protected void NotifyActiveSelectionChanged()
		{
			// false marks a selection change; NotifyActiveSelectionEdited passes true for an edit.
			DockingUserControlModel.ActiveSelectionEventChannel.NotifyActiveSelectionChanged(GetActiveSelectionEditorModel(), false);
		}

		/// <summary>
		/// Notifies the active selection event channel that the active selection has been edited.
		/// </summary>
		/// <remarks>This method's functionality is similar to NotifyActiveSelectionChanged except that it passes a true value instead of a false value.</remarks>
		protected void NotifyActiveSelectionEdited()
		{
			DockingUserControlModel.ActiveSelectionEventChannel.NotifyActiveSelectionChanged(GetActiveSelectionEditorModel(), true);
		}

		/// <summary>
		/// Called when a Project Open event is cycled through the system.
		/// </summary>
		protected virtual void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "HandleProjectEventChannel_ProjectOpened");

			// Only the manager's current project enables the control; opening any other project
			// leaves it as it is. e.Project must not be null.
			if(e.Project==e.Project.ProjectManager.CurrentProject)
			{
				ExpectedEnabledStatus=true;
				RefreshControls(true);
			}

			// The model is told about every opened project, not only the current one.
			DockingUserControlModel.HandleProjectOpened(e);
		}

		/// <summary>
		/// Called when a Project Changed event is cycled through the system.
		/// </summary>
		protected virtual void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "HandleProjectEventChannel_ProjectChanged");

			// A null or closed project disables the control.
			ExpectedEnabledStatus=(e.Project!=null && e.Project.IsOpen);
			RefreshControls( e.Project!=null && e.Project.IsOpen);
			DockingUserControlModel.HandleProjectChanged(e);
		}
		
		/// <summary>
		/// Called when a Project Closed event is cycled through the system.
		/// </summary>
		protected virtual void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			// Without a model there is nothing to notify, so the event is ignored.
			if(UserControlModel==null) 
				return;

			if(e.Project==e.Project.ProjectManager.CurrentProject)
			{
				ExpectedEnabledStatus=false;

				// The control is disabled only while the closing project still reports IsOpen.
				if(e.Project!=null && e.Project.IsOpen)
				{
					RefreshControls(false);
				}
			}
			DockingUserControlModel.HandleProjectClosed(e);
		}

		protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
		{
			// The first lock wins. Later locks are ignored until the same sender unlocks.
			if(ApplicationLockContext!=null)
			{
				return;
			}

			ApplicationLockContext=e.OriginalSender;
			LockDownControl(false);
		}

		protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
		{
			// Only the sender that took the lock can release it; reference equality is used. Other
			// unlocks are ignored.
			if(ApplicationLockContext!=e.OriginalSender)
			{
                return;
            }

			ApplicationLockContext=null;

			// The control is re-enabled unless the event data says otherwise.
			bool boolInitialEnabledSetting = true;
			//This checks the InitialEnabledSetting
			if(e.Data!=null && e.Data is bool[])
			{
				bool [] data=(bool [])e.Data;
				// The second element holds the setting, so a bool[] shorter than two elements
				// throws IndexOutOfRangeException.
				boolInitialEnabledSetting=data[1];
			}

			LockDownControl(boolInitialEnabledSetting);
		}

		/// <summary>
		/// Lock and unlock both go through here, so the expected status and Enabled stay in step.
		/// </summary>
		private void LockDownControl(bool aenabled)
		{
			ExpectedEnabledStatus=aenabled;
			RefreshControls(aenabled);
		}
		#endregion Protectetd Methods

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify!
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SyrofenDockingUserControl));
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "SyrofenDockingUserControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}


		#endregion

		private void SyrofenDockingUserControl_EnabledChanged(object sender, EventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SyrofenDockingUserControl_EnabledChanged");
		}
	}
}
