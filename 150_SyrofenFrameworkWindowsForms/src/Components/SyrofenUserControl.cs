using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Base of the application's user controls: the view of a <see cref="SyrofenContainerControlModel"/>.
	/// <para>
	/// LoadUserControl attaches the model and runs the Initialize steps in the order bindings,
	/// events, visuals, text, then refreshes the bound controls. UnloadUserControl disposes the
	/// events and lets the model go.
	/// </para>
	/// </summary>
	public class SyrofenUserControl : UserControl
	{
		#region Class Member Declarations

		protected HelpProvider helpProviderSyrofenForm;

		private SyrofenContainerControlModel m_controlmodel;
		private HtmlHelp m_htmlhelp;
		private Control m_controlHelp;

		#endregion

		#region Constructor

		public SyrofenUserControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Attaches the control to its model and initializes it. The model's lock and unlock events
		/// reach HandleApplicationLock and HandleApplicationUnlock.
		/// </summary>
		public virtual void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			DetachUserControlModelEvents();

			m_controlmodel = amodelUserControl;

			if (m_controlmodel != null)
			{
				m_controlmodel.ApplicationLock += new ApplicationLockEventHandler(HandleApplicationLock);
				m_controlmodel.ApplicationUnlock += new ApplicationLockEventHandler(HandleApplicationUnlock);
			}

			InitializeUserControl();
		}

		/// <summary>
		/// Shows the model's current state again.
		/// </summary>
		public virtual void RefreshUserControl()
		{
			RefreshBoundControls();
		}

		/// <summary>
		/// Detaches the control from its model. A control that was never loaded does nothing.
		/// </summary>
		public virtual void UnloadUserControl()
		{
			if (m_controlmodel == null)
			{
				return;
			}

			DisposeEvents();
			DetachUserControlModelEvents();
			m_controlmodel = null;
		}

		public virtual SyrofenFormModel NewFormModel(string astringName, Type atypeFormModel, object[] aarrayArgs)
		{
			return UserControlModel.NewFormModel(astringName, atypeFormModel, aarrayArgs);
		}

		public SyrofenFormModel NewFormModel(string astringName, Type atypeFormModel, object aarg)
		{
			return NewFormModel(astringName, atypeFormModel, new object[] { aarg });
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SyrofenContainerControlModel UserControlModel
		{
			get { return m_controlmodel; }
		}

		#endregion

		#region Protected Members

		/// <summary>
		/// The model, as the designer sets it; LoadUserControl sets it and initializes the control.
		/// </summary>
		public SyrofenContainerControlModel SyrofenContainerControlModel
		{
			get { return m_controlmodel; }
			set { m_controlmodel = value; }
		}

		protected HtmlHelp HtmlHelp
		{
			get { return m_htmlhelp; }
		}

		/// <summary>
		/// The screen's resolution against the 96 dots per inch the controls were laid out at.
		/// </summary>
		protected float ScaleFactor
		{
			get
			{
				using (System.Drawing.Graphics graphics = CreateGraphics())
				{
					return graphics.DpiX / 96f;
				}
			}
		}

		/// <summary>
		/// Runs the Initialize steps for the model the control holds and shows its state.
		/// </summary>
		protected void InitializeUserControl()
		{
			if (DesignMode)
			{
				return;
			}

			InitializeBindings();
			InitializeEvents();
			InitializeVisually();
			InitializeText();
			RefreshBoundControls();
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

		protected virtual void DisposeEvents()
		{
		}

		protected virtual void RefreshBoundControls()
		{
		}

		protected virtual void HandleApplicationLock(object sender, ApplicationLockEventArgs e)
		{
			Enabled = false;
		}

		protected virtual void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e)
		{
			Enabled = true;
		}

		protected void InitializeHelpEx(Control acontrolHelp, string astringHelpId)
		{
			InitializeHelpEx(acontrolHelp, m_controlmodel == null ? string.Empty : m_controlmodel.HelpFile, astringHelpId);
		}

		/// <summary>
		/// F1 on the control, and a click on acontrolHelp when it is another control, show the topic
		/// astringHelpId of the help file.
		/// </summary>
		protected void InitializeHelpEx(Control acontrolHelp, string astringHelpFile, string astringHelpId)
		{
			helpProviderSyrofenForm.HelpNamespace = astringHelpFile;
			helpProviderSyrofenForm.SetHelpKeyword(this, astringHelpId);
			helpProviderSyrofenForm.SetHelpNavigator(this, HelpNavigator.Topic);
			m_htmlhelp = new HtmlHelp(astringHelpFile, this, helpProviderSyrofenForm);

			if (m_controlHelp != null)
			{
				m_controlHelp.Click -= new EventHandler(HandleHelpClick);
			}

			m_controlHelp = (acontrolHelp == this) ? null : acontrolHelp;

			if (m_controlHelp != null)
			{
				m_controlHelp.Click += new EventHandler(HandleHelpClick);
			}

			this.HelpRequested -= new HelpEventHandler(HandleHelpRequested);
			this.HelpRequested += new HelpEventHandler(HandleHelpRequested);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DetachUserControlModelEvents();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Private Members

		private void DetachUserControlModelEvents()
		{
			if (m_controlmodel != null)
			{
				m_controlmodel.ApplicationLock -= new ApplicationLockEventHandler(HandleApplicationLock);
				m_controlmodel.ApplicationUnlock -= new ApplicationLockEventHandler(HandleApplicationUnlock);
			}
		}

		private void InitializeComponent()
		{
			this.helpProviderSyrofenForm = new System.Windows.Forms.HelpProvider();
			this.Name = "SyrofenUserControl";
		}

		private void HandleHelpClick(object sender, EventArgs e)
		{
			if (m_htmlhelp != null)
			{
				m_htmlhelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, helpProviderSyrofenForm);
			}
		}

		private void HandleHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (m_htmlhelp != null)
			{
				m_htmlhelp.ShowHelp(this, HtmlHelp.HelpWindowType.TopicOnly, helpProviderSyrofenForm, hlpevent);
			}
		}

		#endregion
	}
}
