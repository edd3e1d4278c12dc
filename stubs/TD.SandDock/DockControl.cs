// Stand-in for TD.SandDock (outside docking library): the dock controls. A DockControl is a
// UserControl that lives in a ControlLayoutSystem of a dock container; DockableWindow docks at
// the edges and TabbedDocument opens as a tab of the manager's document container.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
	public abstract class DockControl : UserControl
	{
		SandDockManager m_manager;
		ControlLayoutSystem m_lastLayoutSystem;
		DockContainer m_lastContainer;

		protected DockControl()
		{
			Guid = Guid.NewGuid();
			ShowOptions = true;
		}

		/// <summary>Identifies the control in a saved layout.</summary>
		public Guid Guid { get; set; }

		public bool ShowOptions { get; set; }

		public Image TabImage { get; set; }

		public string ToolTipText { get; set; }

		public DockControlCloseAction CloseAction { get; set; }

		/// <summary>Where the control shows when floating. The stand-in docks every control, so it only keeps the value.</summary>
		public Point FloatingLocation { get; set; }

		public event EventHandler Closed;

		[Browsable(false)]
		public SandDockManager Manager
		{
			get { return m_manager; }
			set
			{
				if (m_manager == value)
					return;
				if (m_manager != null)
					m_manager.Unregister(this);
				m_manager = value;
				if (m_manager != null)
					m_manager.Register(this);
			}
		}

		/// <summary>The layout system that shows this control, or null while it is closed.</summary>
		[Browsable(false)]
		public ControlLayoutSystem LayoutSystem
		{
			get { return m_layoutSystem; }
			internal set
			{
				if (m_layoutSystem != null)
				{
					m_lastLayoutSystem = m_layoutSystem;
					m_lastContainer = m_layoutSystem.DockContainer ?? m_lastContainer;
				}
				m_layoutSystem = value;
			}
		}
		ControlLayoutSystem m_layoutSystem;

		[Browsable(false)]
		public DockSituation DockSituation
		{
			get
			{
				DockContainer container = m_layoutSystem == null ? null : m_layoutSystem.DockContainer;
				if (container == null)
					return DockSituation.None;
				return container is DocumentContainer ? DockSituation.Document : DockSituation.Docked;
			}
		}

		[Browsable(false)]
		public bool IsOpen
		{
			get { return DockSituation != DockSituation.None; }
		}

		/// <summary>Shows the control where it last was (or where a new one belongs) and activates it.</summary>
		public void Open()
		{
			if (!IsOpen)
			{
				DockContainer container = PlaceToOpen();
				if (m_lastLayoutSystem != null && m_lastLayoutSystem.DockContainer == container)
					m_lastLayoutSystem.Add(this);
				else
					container.AddToNewLayoutSystem(this);
				if (Parent != container)
					container.Controls.Add(this);
				container.UpdateSize();
				container.PerformLayout();
				container.Invalidate();
			}
			Activate();
		}

		internal virtual DockContainer PlaceToOpen()
		{
			if (m_lastContainer != null && !m_lastContainer.IsDisposed && m_lastContainer.Manager == Manager)
				return m_lastContainer;
			return Manager.GetOrCreateContainer(DockStyle.Right);
		}

		/// <summary>Selects the control in its layout system and brings it in front.</summary>
		public void Activate()
		{
			if (!IsOpen)
			{
				Open();
				return;
			}
			m_layoutSystem.SelectedControl = this;
			m_layoutSystem.DockContainer.Invalidate();
			Focus();
			if (Manager != null)
				Manager.OnDockControlActivated(this);
		}

		/// <summary>Asks the manager's handlers first; then hides the control, or disposes of it.</summary>
		public void Close()
		{
			if (Manager != null && !Manager.OnDockControlClosing(this))
				return;
			DockContainer container = m_layoutSystem == null ? null : m_layoutSystem.DockContainer;
			if (m_layoutSystem != null)
				m_layoutSystem.Remove(this);
			Visible = false;
			if (container != null)
			{
				container.UpdateSize();
				container.PerformLayout();
				container.Invalidate();
			}
			OnClosed(EventArgs.Empty);
			if (CloseAction == DockControlCloseAction.Dispose)
				Dispose();
			if (Manager != null)
				Manager.CheckActiveTabbedDocument();
		}

		protected virtual void OnClosed(EventArgs e)
		{
			if (Closed != null)
				Closed(this, e);
		}

		/// <summary>Closed without events by a restored layout, remembering where it belongs.</summary>
		internal void CloseSilently(DockContainer lastContainer)
		{
			if (m_layoutSystem != null)
				m_layoutSystem.Remove(this);
			if (lastContainer != null)
				m_lastContainer = lastContainer;
			Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_layoutSystem != null)
					m_layoutSystem.Remove(this);
				Manager = null;
			}
			base.Dispose(disposing);
		}
	}

	public class DockableWindow : DockControl
	{
		public DockableWindow()
		{
		}
	}

	public class TabbedDocument : DockControl
	{
		public TabbedDocument()
		{
		}

		public TabbedDocument(SandDockManager manager, Control control, string text)
		{
			Text = text;
			if (control != null)
			{
				control.Dock = DockStyle.Fill;
				Controls.Add(control);
			}
			Manager = manager;
		}

		internal override DockContainer PlaceToOpen()
		{
			return Manager.GetOrCreateDocumentContainer();
		}
	}
}
