// Stand-in for TD.SandDock (outside docking library): the containers docked at the edges of the
// manager's DockSystemContainer, and the document container that fills the space between them.
// A container lays out its layout tree, paints captions and tabs, and lets the user pick a tab,
// close a window, open a tab's context menu and drag its inner edge to resize it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
	public class DockContainer : ContainerControl
	{
		SandDockManager m_manager;
		SplitLayoutSystem m_layoutSystem;
		int m_contentSize = 250;
		int m_dragStart = -1;
		int m_dragStartSize;

		public DockContainer()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			LayoutSystem = new SplitLayoutSystem();
		}

		[Browsable(false)]
		public SandDockManager Manager
		{
			get { return m_manager; }
			set
			{
				if (m_manager == value)
					return;
				if (m_manager != null)
					m_manager.RemoveContainer(this);
				m_manager = value;
				if (m_manager != null)
					m_manager.AddContainer(this);
				RegisterControls();
			}
		}

		/// <summary>The width (left, right) or height (top, bottom) of the windows' area.</summary>
		public int ContentSize
		{
			get { return m_contentSize; }
			set
			{
				m_contentSize = Math.Max(0, value);
				UpdateSize();
			}
		}

		public SplitLayoutSystem LayoutSystem
		{
			get { return m_layoutSystem; }
			set
			{
				if (m_layoutSystem != null)
					m_layoutSystem.Container = null;
				m_layoutSystem = value ?? new SplitLayoutSystem();
				m_layoutSystem.Container = this;
				foreach (ControlLayoutSystem controlLayout in m_layoutSystem.ControlLayoutSystems)
					foreach (DockControl control in controlLayout.Controls)
						if (control.Parent != this)
							Controls.Add(control);
				RegisterControls();
				UpdateSize();
				PerformLayout();
				Invalidate();
			}
		}

		internal bool IsVertical
		{
			get { return Dock == DockStyle.Left || Dock == DockStyle.Right; }
		}

		void RegisterControls()
		{
			if (m_manager == null || m_layoutSystem == null)
				return;
			foreach (ControlLayoutSystem controlLayout in m_layoutSystem.ControlLayoutSystems)
				foreach (DockControl control in controlLayout.Controls)
					control.Manager = m_manager;
		}

		/// <summary>An edge container takes ContentSize and its splitter while it shows a window, else nothing.</summary>
		internal virtual void UpdateSize()
		{
			if (m_layoutSystem == null)
				return;
			int size = m_layoutSystem.HasControls ? m_contentSize + LayoutSystemBase.SplitterSize : 0;
			if (IsVertical)
				Width = size;
			else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
				Height = size;
		}

		internal virtual void AddToNewLayoutSystem(DockControl control)
		{
			m_layoutSystem.Add(new ControlLayoutSystem(new SizeF(250F, 400F), new DockControl[] { control }, control));
		}

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			UpdateSize();
		}

		/// <summary>The windows' area: the client area less the splitter on the inner edge.</summary>
		internal virtual Rectangle ContentBounds
		{
			get
			{
				Rectangle r = ClientRectangle;
				int s = LayoutSystemBase.SplitterSize;
				switch (Dock)
				{
					case DockStyle.Left: return Rectangle.FromLTRB(r.Left, r.Top, Math.Max(r.Left, r.Right - s), r.Bottom);
					case DockStyle.Right: return Rectangle.FromLTRB(Math.Min(r.Right, r.Left + s), r.Top, r.Right, r.Bottom);
					case DockStyle.Top: return Rectangle.FromLTRB(r.Left, r.Top, r.Right, Math.Max(r.Top, r.Bottom - s));
					case DockStyle.Bottom: return Rectangle.FromLTRB(r.Left, Math.Min(r.Bottom, r.Top + s), r.Right, r.Bottom);
					default: return r;
				}
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			if (m_layoutSystem != null)
				m_layoutSystem.Layout(ContentBounds);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			foreach (ControlLayoutSystem controlLayout in m_layoutSystem.ControlLayoutSystems)
			{
				if (controlLayout.SelectedControl == null)
					continue;
				bool active = Manager != null && Manager.ActiveControl == controlLayout.SelectedControl;
				if (!controlLayout.CaptionBounds.IsEmpty)
				{
					using (Brush back = new SolidBrush(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption))
						g.FillRectangle(back, controlLayout.CaptionBounds);
					Rectangle text = Rectangle.FromLTRB(controlLayout.CaptionBounds.Left + 4, controlLayout.CaptionBounds.Top, controlLayout.CloseButtonBounds.Left, controlLayout.CaptionBounds.Bottom);
					TextRenderer.DrawText(g, controlLayout.SelectedControl.Text, Font, text,
						active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText,
						TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
				}
				foreach (KeyValuePair<DockControl, Rectangle> tab in controlLayout.TabBounds)
				{
					bool selected = tab.Key == controlLayout.SelectedControl;
					g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, tab.Value);
					g.DrawRectangle(SystemPens.ControlDark, tab.Value.X, tab.Value.Y, tab.Value.Width - 1, tab.Value.Height - 1);
					Rectangle text = tab.Value;
					if (tab.Key.TabImage != null)
					{
						g.DrawImage(tab.Key.TabImage, new Rectangle(text.Left + 3, text.Top + (text.Height - 16) / 2, 16, 16));
						text = Rectangle.FromLTRB(text.Left + 20, text.Top, text.Right, text.Bottom);
					}
					TextRenderer.DrawText(g, tab.Key.Text, Font, text, SystemColors.ControlText,
						TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
				}
				Rectangle close = controlLayout.CloseButtonBounds;
				g.DrawLine(SystemPens.ControlText, close.Left + 4, close.Top + 4, close.Right - 4, close.Bottom - 4);
				g.DrawLine(SystemPens.ControlText, close.Left + 4, close.Bottom - 4, close.Right - 4, close.Top + 4);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!ContentBounds.Contains(e.Location) && Dock != DockStyle.Fill && e.Button == MouseButtons.Left)
			{
				m_dragStart = IsVertical ? Control.MousePosition.X : Control.MousePosition.Y;
				m_dragStartSize = m_contentSize;
				Capture = true;
				return;
			}
			foreach (ControlLayoutSystem controlLayout in m_layoutSystem.ControlLayoutSystems)
			{
				if (e.Button == MouseButtons.Left && controlLayout.SelectedControl != null && controlLayout.CloseButtonBounds.Contains(e.Location))
				{
					controlLayout.SelectedControl.Close();
					return;
				}
				foreach (KeyValuePair<DockControl, Rectangle> tab in controlLayout.TabBounds)
				{
					if (!tab.Value.Contains(e.Location))
						continue;
					tab.Key.Activate();
					if (e.Button == MouseButtons.Right && Manager != null)
						Manager.OnShowControlContextMenu(tab.Key, tab.Key.PointToClient(PointToScreen(e.Location)));
					return;
				}
				if (controlLayout.CaptionBounds.Contains(e.Location) && controlLayout.SelectedControl != null)
				{
					controlLayout.SelectedControl.Activate();
					return;
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (m_dragStart >= 0)
			{
				int moved = (IsVertical ? Control.MousePosition.X : Control.MousePosition.Y) - m_dragStart;
				// The inner edge of a left or top container moves with the mouse; of a right or bottom one, against it.
				ContentSize = m_dragStartSize + (Dock == DockStyle.Left || Dock == DockStyle.Top ? moved : -moved);
			}
			else if (Dock != DockStyle.Fill)
			{
				Cursor = ContentBounds.Contains(e.Location) ? Cursors.Default : (IsVertical ? Cursors.VSplit : Cursors.HSplit);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_dragStart = -1;
			Capture = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Manager = null;
			base.Dispose(disposing);
		}
	}

	/// <summary>Fills the space between the edge containers and holds the tabbed documents in one tab strip.</summary>
	public class DocumentContainer : DockContainer
	{
		public DocumentContainer()
		{
			Dock = DockStyle.Fill;
		}

		internal override void UpdateSize()
		{
		}

		internal override Rectangle ContentBounds
		{
			get { return ClientRectangle; }
		}

		internal override void AddToNewLayoutSystem(DockControl control)
		{
			foreach (ControlLayoutSystem controlLayout in LayoutSystem.ControlLayoutSystems)
			{
				controlLayout.Add(control);
				return;
			}
			base.AddToNewLayoutSystem(control);
		}
	}
}
