using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Raised when a docked panel's control becomes the active one.
	/// </summary>
	public delegate void ProxyActivatedHandler(UserControl userControl);

	/// <summary>
	/// Stands in a docking panel for a user control that is built only when first needed:
	/// DoLazyInitialization creates the wrapped control and docks it in the proxy, the caller then
	/// loads it, and PostInitialization finishes its setup.
	/// </summary>
	public abstract class SyrofenDockingUserControlProxy : UserControl
	{
		private UserControl m_wrappedControl;

		public event ProxyActivatedHandler ProxyActivated;

		protected SyrofenDockingUserControlProxy() : this(string.Empty)
		{
		}

		protected SyrofenDockingUserControlProxy(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Null until DoLazyInitialization has run.
		/// </summary>
		public UserControl WrappedControl
		{
			get { return m_wrappedControl; }
			set { m_wrappedControl = value; }
		}

		/// <summary>
		/// Creates and docks the wrapped control once; later calls do nothing.
		/// </summary>
		public virtual void DoLazyInitialization()
		{
			if (m_wrappedControl != null)
			{
				return;
			}

			m_wrappedControl = NewWrappedControl();
			m_wrappedControl.Dock = DockStyle.Fill;
			m_wrappedControl.Enter += new EventHandler(HandleWrappedControlEnter);
			Controls.Add(m_wrappedControl);
		}

		public virtual void PostInitialization()
		{
		}

		public void OnProxyActivated()
		{
			if (ProxyActivated != null)
			{
				ProxyActivated(m_wrappedControl);
			}
		}

		protected abstract UserControl NewWrappedControl();

		private void HandleWrappedControlEnter(object sender, EventArgs e)
		{
			OnProxyActivated();
		}
	}
}
