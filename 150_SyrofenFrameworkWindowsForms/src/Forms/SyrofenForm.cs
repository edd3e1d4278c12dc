using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Base of the application's forms: the view of a <see cref="SyrofenFormModel"/>.
	/// <para>
	/// The Load handler runs the Initialize steps in the order bindings, events, visuals, text,
	/// refreshes the bound controls and then calls SyrofenForm_Opened (through BeginInvoke when
	/// CallAsyncOpened is true). Closing saves the settings, and Closed disposes the events.
	/// Settings are loaded by the subclasses themselves (LoadSettings, LoadFormSettings). The model
	/// is begun and ended by the subclasses too.
	/// </para>
	/// </summary>
	public class SyrofenForm : Form, IUserInterface, IMessageQuestionHandler
	{
		#region Class Member Declarations

		protected HelpProvider helpProviderSyrofenForm;

		private SyrofenFormModel m_formmodel;
		private HtmlHelp m_htmlhelp;
		private Button m_buttonFormHelp;
		private Control m_controlHelp;
		private bool m_boolClosedHandled;

		private KeyValuePair<IProject, int> m_registryKey;
		private KeyValuePair<IProject, KeyValuePair<object, ApplicationChangeType>> m_fakeModalRegistryKey;

		#endregion

		#region Constructor

		/// <summary>
		/// A form without a model, for the designer and for forms that set theirs with SetFormModel.
		/// </summary>
		public SyrofenForm()
		{
			InitializeComponent();

			this.Load += new EventHandler(HandleLoad);
			this.Closing += new CancelEventHandler(HandleClosing);
			this.Closed += new EventHandler(HandleClosed);
		}

		public SyrofenForm(SyrofenFormModel aformmodel) : this()
		{
			SetFormModel(aformmodel);
		}

		#endregion

		#region IUserInterface

		/// <summary>
		/// Shows the form the way the context asks. Forms that run the application override this.
		/// </summary>
		public virtual void Open(IApplicationContext acontext)
		{
			if (acontext != null && acontext.ApplicationMode == ApplicationMode.ShowDialog)
			{
				ShowDialog();
			}
			else
			{
				Show();
			}
		}

		/// <summary>
		/// The window that owns the dialogs this form opens: the form itself.
		/// </summary>
		public virtual object OwnerWindow
		{
			get { return this; }
		}

		public virtual void ModelessFormClosing()
		{
		}

		#endregion

		#region IMessageQuestionHandler

		public virtual void ShowWarning(string astringMessage)
		{
			MessageBoxLibrary.ShowWarning(this, astringMessage, ApplicationLabel);
		}

		public virtual MessageHandlerResult ShowQuestion(string question, string caption, bool allowCancel)
		{
			return new WinFormMessageHandler(this).ShowQuestion(question, caption, allowCancel);
		}

		#endregion

		#region Public Members

		public SyrofenFormModel FormModel
		{
			get { return m_formmodel; }
		}

		/// <summary>
		/// Shows this form modally over the owner window; with aboolDispose it is disposed once closed.
		/// </summary>
		public DialogResult ShowDialog(object aownerWindow, bool aboolDispose)
		{
			return FormLibrary.ShowDialog(this, aownerWindow, aboolDispose);
		}

		/// <summary>
		/// The button that shows this form's help. InitializeHelp and InitializeHelpEx wire it.
		/// </summary>
		[DefaultValue(null)]
		public Button FormHelpButton
		{
			get { return m_buttonFormHelp; }
			set { m_buttonFormHelp = value; }
		}

		/// <summary>
		/// The key under which ModelessFormRegistry keeps this form.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public KeyValuePair<IProject, int> RegistryKey
		{
			get { return m_registryKey; }
			set { m_registryKey = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public KeyValuePair<IProject, KeyValuePair<object, ApplicationChangeType>> FakeModalRegistryKey
		{
			get { return m_fakeModalRegistryKey; }
			set { m_fakeModalRegistryKey = value; }
		}

		public virtual SyrofenFormModel NewFormModel(string astringName, Type atypeFormModel, object[] aarrayArgs)
		{
			return FormModel.NewFormModel(astringName, atypeFormModel, aarrayArgs);
		}

		public SyrofenFormModel NewFormModel(string astringName, Type atypeFormModel, object aarg)
		{
			return NewFormModel(astringName, atypeFormModel, new object[] { aarg });
		}

		public virtual void ShowException(Exception aexception)
		{
			MessageBoxLibrary.ShowException(this, aexception, ApplicationLabel, this);
		}

		#endregion

		#region Protected Members

		/// <summary>
		/// Attaches the form to its model: the model's lock and unlock events reach
		/// HandleApplicationLock and HandleApplicationUnlock.
		/// </summary>
		protected void SetFormModel(SyrofenFormModel aformmodel)
		{
			DetachFormModelEvents();

			m_formmodel = aformmodel;

			if (m_formmodel != null)
			{
				m_formmodel.ApplicationLock += new ApplicationLockEventHandler(HandleApplicationLock);
				m_formmodel.ApplicationUnlock += new ApplicationLockEventHandler(HandleApplicationUnlock);
			}
		}

		/// <summary>
		/// The help file the form's help shows; InitializeHelpEx sets it, and a form may set one
		/// of its own (the drawing window opens its help items through it).
		/// </summary>
		protected HtmlHelp HtmlHelp
		{
			get { return m_htmlhelp; }
			set { m_htmlhelp = value; }
		}

		/// <summary>
		/// False keeps F1 from opening the form's help topic (the button set up by
		/// InitializeHelpEx still opens it). True by default.
		/// </summary>
		protected bool AllowF1Help
		{
			get { return m_allowF1Help; }
			set { m_allowF1Help = value; }
		}

		private bool m_allowF1Help = true;

		/// <summary>
		/// True makes the Load handler post SyrofenForm_Opened, so it runs once the form shows.
		/// </summary>
		protected virtual bool CallAsyncOpened
		{
			get { return false; }
		}

		protected virtual void InitializeBindings()
		{
		}

		protected virtual void InitializeEvents()
		{
		}

		protected virtual void InitializeVisually()
		{
		}

		protected virtual void InitializeText()
		{
		}

		/// <summary>
		/// Binds and wires the form as Load does, for forms whose controls are made again, or
		/// bound only, after Load; their callers run InitializeVisually and InitializeText themselves.
		/// </summary>
		protected virtual void InitializeForm()
		{
			InitializeBindings();
			InitializeEvents();
			RefreshBoundControls(this, EventArgs.Empty);
		}

		protected virtual void DisposeEvents()
		{
		}

		protected virtual void RefreshBoundControls(object aoSender, EventArgs aea)
		{
		}

		protected virtual void LoadSettings()
		{
		}

		protected virtual void SaveSettings()
		{
		}

		/// <summary>
		/// Enables or disables the form while the application is locked.
		/// </summary>
		protected virtual void LockDownForm(bool aenabled)
		{
			Enabled = aenabled;
		}

		/// <summary>
		/// The kind of the lock that holds the application while LockDownForm(false) runs; None once
		/// unlocked.
		/// </summary>
		protected ApplicationLockType ApplicationLockType { get; private set; }

		/// <summary>
		/// The sender of the lock a form holds itself to (217's curve plot viewer and SCADA simulator
		/// keep the first lock's sender and unlock only for it), as SyrofenDockingUserControl keeps it.
		/// </summary>
		protected object ApplicationLockContext
		{
			get;
			set;
		}

		protected virtual void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
		{
			ApplicationLockType = e.ApplicationLockType;
			LockDownForm(false);
		}

		protected virtual void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
		{
			ApplicationLockType = ApplicationLockType.None;
			LockDownForm(true);
		}

		protected virtual void SyrofenForm_Load(object sender, EventArgs e)
		{
			if (DesignMode)
			{
				return;
			}

			InitializeBindings();
			InitializeEvents();
			InitializeVisually();
			InitializeText();
			RefreshBoundControls(this, EventArgs.Empty);

			if (CallAsyncOpened)
			{
				BeginInvoke(new MethodInvoker(SyrofenForm_Opened));
			}
			else
			{
				SyrofenForm_Opened();
			}
		}

		/// <summary>
		/// Runs once after the Load handlers.
		/// </summary>
		protected virtual void SyrofenForm_Opened()
		{
		}

		protected virtual void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			if (!e.Cancel && !DesignMode)
			{
				SaveSettings();
			}
		}

		protected virtual void SyrofenForm_Closed(object sender, EventArgs e)
		{
			if (m_boolClosedHandled || DesignMode)
			{
				return;
			}
			m_boolClosedHandled = true;

			DisposeEvents();
			DetachFormModelEvents();
		}

		#region Help

		protected void InitializeHelp(Control acontrolHelp)
		{
			InitializeHelp(acontrolHelp, FormModel == null ? string.Empty : FormModel.HelpFile);
		}

		/// <summary>
		/// Uses the help keyword the designer gave this form.
		/// </summary>
		protected void InitializeHelp(Control acontrolHelp, string astringHelpFile)
		{
			InitializeHelpEx(acontrolHelp, astringHelpFile, helpProviderSyrofenForm.GetHelpKeyword(this));
		}

		/// <summary>
		/// F1 on the form shows its topic of the given help file.
		/// </summary>
		protected void InitializeHelp(string astringHelpFile)
		{
			InitializeHelp(this, astringHelpFile);
		}

		protected void InitializeHelpEx(Control acontrolHelp, string astringHelpId)
		{
			InitializeHelpEx(acontrolHelp, FormModel == null ? string.Empty : FormModel.HelpFile, astringHelpId);
		}

		/// <summary>
		/// The control's Click (and F1 on the form) shows the topic astringHelpId of the help file.
		/// Passing the form itself wires F1 alone.
		/// </summary>
		protected void InitializeHelpEx(Control acontrolHelp, string astringHelpFile, string astringHelpId)
		{
			helpProviderSyrofenForm.HelpNamespace = astringHelpFile;
			helpProviderSyrofenForm.SetHelpKeyword(this, astringHelpId);
			helpProviderSyrofenForm.SetHelpNavigator(this, HelpNavigator.Topic);
			m_htmlhelp = new HtmlHelp(astringHelpFile, this, helpProviderSyrofenForm);

			if (m_controlHelp != null)
			{
				m_controlHelp.Click -= new EventHandler(HandleHelpButtonClick);
			}

			m_controlHelp = (acontrolHelp == this) ? null : acontrolHelp;

			if (m_controlHelp != null)
			{
				m_controlHelp.Click += new EventHandler(HandleHelpButtonClick);
			}

			this.HelpRequested -= new HelpEventHandler(HandleHelpRequested);
			this.HelpRequested += new HelpEventHandler(HandleHelpRequested);
		}

		protected virtual void HandleHelpButtonClick(object sender, EventArgs e)
		{
			if (m_htmlhelp != null)
			{
				m_htmlhelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, helpProviderSyrofenForm);
			}
		}

		/// <summary>
		/// The OK button's handler of a dialog (179's CustomerExtSetupForm calls it): the dialog is
		/// accepted and closed.
		/// </summary>
		protected virtual void OnButtonOK()
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		#endregion

		#region Form Settings

		protected void LoadFormSettings()
		{
			LoadFormSettings(false);
		}

		/// <summary>
		/// Puts the form where the model's stored settings say. With aboolLocationOnly the size is
		/// left as designed. A position off every screen moves to the primary screen's corner.
		/// </summary>
		protected void LoadFormSettings(bool aboolLocationOnly)
		{
			if (DesignMode || FormModel == null)
			{
				return;
			}

			FormSettingsStorageElement settings = FormModel.LoadFormSettings();

			// A stored height of 0 means no bounds were ever saved.
			if (settings == null || settings.Height <= 0)
			{
				return;
			}

			StartPosition = FormStartPosition.Manual;
			Location = new Point(settings.Left, settings.Top);
			if (!IsOnScreen(Location))
			{
				Location = new Point(Screen.PrimaryScreen.WorkingArea.Left, Screen.PrimaryScreen.WorkingArea.Top);
			}

			if (!aboolLocationOnly)
			{
				Size = new Size(settings.Width, settings.Height);
			}

			if (settings.Maximized)
			{
				WindowState = FormWindowState.Maximized;
			}
		}

		/// <summary>
		/// Stores the restored bounds, so a maximized or minimized form reopens at its normal size.
		/// </summary>
		protected void SaveFormSettings()
		{
			if (DesignMode || FormModel == null)
			{
				return;
			}

			Rectangle bounds = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
			FormModel.SaveFormSettings(bounds.Left, bounds.Top, bounds.Width, bounds.Height, WindowState == FormWindowState.Maximized);
		}

		protected bool IsOnScreen(Point apoint)
		{
			foreach (Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Contains(apoint))
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DetachFormModelEvents();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Private Members

		private string ApplicationLabel
		{
			get
			{
				return (FormModel == null || FormModel.ApplicationDescription == null) ? string.Empty : FormModel.ApplicationDescription.Label;
			}
		}

		/// <summary>
		/// The model stays readable after the form closes; only its events are let go.
		/// </summary>
		private void DetachFormModelEvents()
		{
			if (m_formmodel != null)
			{
				m_formmodel.ApplicationLock -= new ApplicationLockEventHandler(HandleApplicationLock);
				m_formmodel.ApplicationUnlock -= new ApplicationLockEventHandler(HandleApplicationUnlock);
			}
		}

		private void InitializeComponent()
		{
			this.helpProviderSyrofenForm = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// SyrofenForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "SyrofenForm";
			this.ResumeLayout(false);
		}

		private void HandleLoad(object sender, EventArgs e)
		{
			SyrofenForm_Load(sender, e);
		}

		private void HandleClosing(object sender, CancelEventArgs e)
		{
			SyrofenForm_Closing(sender, e);
		}

		private void HandleClosed(object sender, EventArgs e)
		{
			SyrofenForm_Closed(sender, e);
		}

		private void HandleHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (m_htmlhelp != null && m_allowF1Help)
			{
				m_htmlhelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, helpProviderSyrofenForm, hlpevent);
			}
		}

		#endregion
	}
}
