/*
 * A dialog for managing logical control sets: a list-view user control shows and edits them, and
 * this form wires that control to its form model. InitializeBindings does a full refresh of the
 * model and then hands its list-view model to the control. InitializeEvents subscribes to the
 * control and to the list view's editor model, and DisposeEvents removes the same handlers before
 * unloading the control. Finishing an edit commits and refreshes, and report start and finish are
 * re-raised with this form as sender. Form settings are loaded on load and saved on closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.UserControls.Components.LogicalControls;

namespace Syrofen.Water.Forms.Forms.Components.LogicalControls
{
	/// <summary>
	/// Summary description for LogicalControlSetManagerEditor.
	/// </summary>
	public class LogicalControlSetManagerEditorForm : SyrofenForm
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button buttonClose;
		private LogicalControlSetListViewUserControl logicalControlSetListViewUserControl;
		private System.Windows.Forms.Button buttonHelp;

		#region Windows Form Designer generated code

		/// <summary>
		/// The model goes to the base class, but the private LogicalControlSetManagerFormModel
		/// property casts it back, so callers must pass a LogicalControlSetManagerFormModel.
		/// </summary>
		public LogicalControlSetManagerEditorForm(SyrofenFormModel aformModel) : base(aformModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The list view starts with a null model; InitializeBindings supplies the real one.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogicalControlSetManagerEditorForm));
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.logicalControlSetListViewUserControl = new LogicalControlSetListViewUserControl();
			this.SuspendLayout();
			//
			// buttonClose
			//
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			//
			// buttonHelp
			//
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			//
			// logicalControlSetListViewUserControl
			//
			resources.ApplyResources(this.logicalControlSetListViewUserControl, "logicalControlSetListViewUserControl");
			this.logicalControlSetListViewUserControl.SyrofenContainerControlModel = null;
			this.logicalControlSetListViewUserControl.Name = "logicalControlSetListViewUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlSetListViewUserControl, ((bool)(resources.GetObject("logicalControlSetListViewUserControl.ShowHelp"))));
			//
			// LogicalControlSetManagerEditorForm
			//
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.logicalControlSetListViewUserControl);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LogicalControlSetManagerEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.ResumeLayout(false);
		}

		#endregion

		#region Initializers

		protected override void InitializeBindings()
		{	
			// The model is refreshed before the control loads it, so the list shows current data
			// from its first paint.
			LogicalControlSetManagerFormModel.FullRefresh();
			logicalControlSetListViewUserControl.LoadUserControl(LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel);

			base.InitializeHelpEx( this.buttonHelp, "31231" );
		}

		protected override void InitializeEvents()
		{
			logicalControlSetListViewUserControl.EditStarted += new EventHandler( logicalControlSetListViewUserControl_EditStarted);
			logicalControlSetListViewUserControl.EditFinished += new EventHandler( logicalControlSetListViewUserControl_EditFinished);
			logicalControlSetListViewUserControl.ReportStarted += new EventHandler( logicalControlSetListViewUserControl_ReportStarted);
			logicalControlSetListViewUserControl.ReportFinished += new EventHandler( logicalControlSetListViewUserControl_ReportFinished);
			
			// This chain of models is walked again in DisposeEvents, so it must reach the same
			// editor model there or these handlers stay attached.
			LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.PositionChanged += new PositionChangeHandler(LogicalControlSetListViewEditorModel_PositionChanged);
			LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.ItemsChanged += new ItemsChangedEventHandler(LogicalControlSetListViewEditorModel_ItemsChanged);
	
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current[this.Name];
			this.buttonClose.Text = TextManager.Current[this.buttonClose.Name];
			this.buttonHelp.Text = TextManager.Current[this.buttonHelp.Name];
		}

		protected override void InitializeVisually()
		{
			this.Icon = (Icon)GraphicResourceManager.Current["controlset"];
		}

		protected override void DisposeEvents()
		{
			// Removing a newly created delegate still works because delegates compare equal when
			// their target and method match.
			logicalControlSetListViewUserControl.EditStarted -= new EventHandler( logicalControlSetListViewUserControl_EditStarted);
			logicalControlSetListViewUserControl.EditFinished -= new EventHandler( logicalControlSetListViewUserControl_EditFinished);
			logicalControlSetListViewUserControl.ReportStarted -= new EventHandler( logicalControlSetListViewUserControl_ReportStarted);
			logicalControlSetListViewUserControl.ReportFinished -= new EventHandler( logicalControlSetListViewUserControl_ReportFinished);

			LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.PositionChanged -= new PositionChangeHandler(LogicalControlSetListViewEditorModel_PositionChanged);
			LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.ItemsChanged -= new ItemsChangedEventHandler(LogicalControlSetListViewEditorModel_ItemsChanged);

			// The control is unloaded only after every handler on it and its model has been
			// removed.
			logicalControlSetListViewUserControl.UnloadUserControl();
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{

		}

		#endregion

		#region Properties
		
		private Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlSetManagerFormModel LogicalControlSetManagerFormModel
		{
			// A plain cast: a FormModel of any other type throws InvalidCastException here.
			get {return (Syrofen.Water.Forms.Application.Components.LogicalControls.LogicalControlSetManagerFormModel) FormModel;}
		}

		#endregion

		#region Eventhandlers
		
		private void LogicalControlSetListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
		}

		private void LogicalControlSetListViewEditorModel_ItemsChanged(object sender, ItemsChangedEventArgs e)
		{
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void logicalControlSetListViewUserControl_EditStarted(object sender, EventArgs e)
		{
		}
		private void logicalControlSetListViewUserControl_EditFinished(object sender, EventArgs e)
		{
			// The edit is committed first so that the refresh below rebuilds the list from the
			// saved state.
			LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.Commit();

			LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.Refresh();
		}
		private void logicalControlSetListViewUserControl_ReportStarted(object sender, EventArgs e)
		{
			// The event is null when nothing has subscribed, so it is checked before being raised;
			// listeners see this form, not the user control, as the sender.
			if (ReportStarted != null)
			{
				ReportStarted(this, System.EventArgs.Empty);
			}
		}
		private void logicalControlSetListViewUserControl_ReportFinished(object sender, EventArgs e)
		{
			if (ReportFinished != null)
			{
				ReportFinished(this, System.EventArgs.Empty);
			}
		}

		#region Form overrides

		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			// Saved settings are applied before the base load handler runs.
			this.LoadFormSettings();
			base.SyrofenForm_Load(sender, e);
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// Settings are saved before the base closing handler runs, whether or not the close is
			// then cancelled.
			this.SaveFormSettings();
			base.SyrofenForm_Closing(sender, e);
		}
		
		#endregion

		#endregion

		#region Events

		/// <summary>
		/// Raised when the list view begins or ends a report, so a host can react without reaching
		/// into the user control.
		/// </summary>
		public event EventHandler ReportStarted;
		public event EventHandler ReportFinished;

		#endregion
	}
}
