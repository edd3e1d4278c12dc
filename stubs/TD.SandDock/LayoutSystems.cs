// Stand-in for TD.SandDock (outside docking library): the layout tree inside a dock container.
// A SplitLayoutSystem shares its area between its children along one axis in the ratio of their
// WorkingSize; a ControlLayoutSystem shows one of its dock controls under a caption, with a tab
// for each of them when it holds more than one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
	public abstract class LayoutSystemBase
	{
		internal const int SplitterSize = 4;

		protected LayoutSystemBase(SizeF workingSize)
		{
			WorkingSize = workingSize;
		}

		internal SizeF WorkingSize { get; set; }

		internal SplitLayoutSystem Parent { get; set; }

		/// <summary>The area last given to this layout system, in its container's coordinates.</summary>
		internal Rectangle Bounds { get; set; }

		/// <summary>The container whose tree holds this layout system, or null when detached.</summary>
		internal DockContainer DockContainer
		{
			get
			{
				LayoutSystemBase root = this;
				while (root.Parent != null)
					root = root.Parent;
				return root is SplitLayoutSystem ? ((SplitLayoutSystem)root).Container : null;
			}
		}

		internal abstract bool HasControls { get; }

		internal abstract void Layout(Rectangle bounds);

		internal abstract IEnumerable<ControlLayoutSystem> ControlLayoutSystems { get; }
	}

	public class SplitLayoutSystem : LayoutSystemBase
	{
		readonly List<LayoutSystemBase> m_layoutSystems = new List<LayoutSystemBase>();

		public SplitLayoutSystem() : this(new SizeF(250F, 400F), Orientation.Horizontal, new LayoutSystemBase[0])
		{
		}

		public SplitLayoutSystem(SizeF workingSize, Orientation splitMode, LayoutSystemBase[] layoutSystems)
			: base(workingSize)
		{
			SplitMode = splitMode;
			foreach (LayoutSystemBase layoutSystem in layoutSystems)
				Add(layoutSystem);
		}

		/// <summary>Horizontal stacks the children one above the other, Vertical side by side.</summary>
		internal Orientation SplitMode { get; set; }

		internal IList<LayoutSystemBase> LayoutSystems
		{
			get { return m_layoutSystems.AsReadOnly(); }
		}

		internal DockContainer Container { get; set; }

		internal void Add(LayoutSystemBase layoutSystem)
		{
			layoutSystem.Parent = this;
			m_layoutSystems.Add(layoutSystem);
		}

		internal void Remove(LayoutSystemBase layoutSystem)
		{
			m_layoutSystems.Remove(layoutSystem);
			layoutSystem.Parent = null;
			// A split left without children goes too, so no empty branch stays in the tree.
			if (m_layoutSystems.Count == 0 && Parent != null)
				Parent.Remove(this);
		}

		internal override bool HasControls
		{
			get { return m_layoutSystems.Exists(l => l.HasControls); }
		}

		internal override IEnumerable<ControlLayoutSystem> ControlLayoutSystems
		{
			get
			{
				foreach (LayoutSystemBase layoutSystem in m_layoutSystems)
					foreach (ControlLayoutSystem controlLayout in layoutSystem.ControlLayoutSystems)
						yield return controlLayout;
			}
		}

		internal override void Layout(Rectangle bounds)
		{
			Bounds = bounds;
			List<LayoutSystemBase> shown = m_layoutSystems.FindAll(l => l.HasControls);
			bool stacked = SplitMode == Orientation.Horizontal;
			float total = 0;
			foreach (LayoutSystemBase layoutSystem in shown)
				total += stacked ? layoutSystem.WorkingSize.Height : layoutSystem.WorkingSize.Width;

			int length = (stacked ? bounds.Height : bounds.Width) - SplitterSize * Math.Max(0, shown.Count - 1);
			int position = stacked ? bounds.Top : bounds.Left;
			for (int i = 0; i < shown.Count; i++)
			{
				float share = stacked ? shown[i].WorkingSize.Height : shown[i].WorkingSize.Width;
				int end = i == shown.Count - 1
					? (stacked ? bounds.Bottom : bounds.Right)
					: position + (int)Math.Round(length * (total > 0 ? share / total : 1.0 / shown.Count));
				shown[i].Layout(stacked
					? new Rectangle(bounds.Left, position, bounds.Width, Math.Max(0, end - position))
					: new Rectangle(position, bounds.Top, Math.Max(0, end - position), bounds.Height));
				position = end + SplitterSize;
			}
		}
	}

	public class ControlLayoutSystem : LayoutSystemBase
	{
		internal const int CaptionHeight = 20;
		internal const int TabHeight = 22;

		readonly List<DockControl> m_controls = new List<DockControl>();
		DockControl m_selectedControl;

		public ControlLayoutSystem() : this(new SizeF(250F, 400F), new DockControl[0], null)
		{
		}

		public ControlLayoutSystem(SizeF workingSize, DockControl[] controls, DockControl selectedControl)
			: base(workingSize)
		{
			foreach (DockControl control in controls)
				Add(control);
			SelectedControl = selectedControl;
		}

		internal IList<DockControl> Controls
		{
			get { return m_controls.AsReadOnly(); }
		}

		internal DockControl SelectedControl
		{
			get { return m_selectedControl; }
			set
			{
				m_selectedControl = value != null && m_controls.Contains(value) ? value : (m_controls.Count > 0 ? m_controls[0] : null);
				if (DockContainer != null)
					DockContainer.PerformLayout();
			}
		}

		/// <summary>When set, the user may not drag the controls of this layout system elsewhere.</summary>
		public bool LockControls { get; set; }

		internal bool IsDocument
		{
			get { return DockContainer is DocumentContainer; }
		}

		internal Rectangle CaptionBounds { get; private set; }

		internal Rectangle CloseButtonBounds { get; private set; }

		internal List<KeyValuePair<DockControl, Rectangle>> TabBounds { get; private set; } = new List<KeyValuePair<DockControl, Rectangle>>();

		internal void Add(DockControl control)
		{
			if (control.LayoutSystem != null)
				control.LayoutSystem.Remove(control);
			m_controls.Add(control);
			control.LayoutSystem = this;
			if (m_selectedControl == null)
				m_selectedControl = control;
		}

		internal void Remove(DockControl control)
		{
			m_controls.Remove(control);
			control.LayoutSystem = null;
			if (m_selectedControl == control)
				m_selectedControl = m_controls.Count > 0 ? m_controls[0] : null;
			if (m_controls.Count == 0 && Parent != null)
				Parent.Remove(this);
		}

		internal override bool HasControls
		{
			get { return m_controls.Count > 0; }
		}

		internal override IEnumerable<ControlLayoutSystem> ControlLayoutSystems
		{
			get { yield return this; }
		}

		/// <summary>
		/// Docked windows get a caption at the top and their tabs at the bottom; documents get
		/// their tabs at the top and no caption.
		/// </summary>
		internal override void Layout(Rectangle bounds)
		{
			Bounds = bounds;
			Rectangle client = bounds;
			Rectangle tabStrip = Rectangle.Empty;
			if (IsDocument)
			{
				CaptionBounds = Rectangle.Empty;
				CloseButtonBounds = new Rectangle(bounds.Right - CaptionHeight, bounds.Top + 2, CaptionHeight - 4, CaptionHeight - 4);
				tabStrip = new Rectangle(bounds.Left, bounds.Top, bounds.Width - CaptionHeight, TabHeight);
				client = Rectangle.FromLTRB(bounds.Left, bounds.Top + TabHeight, bounds.Right, bounds.Bottom);
			}
			else
			{
				CaptionBounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, CaptionHeight);
				CloseButtonBounds = new Rectangle(bounds.Right - CaptionHeight + 2, bounds.Top + 2, CaptionHeight - 4, CaptionHeight - 4);
				int bottom = m_controls.Count > 1 ? bounds.Bottom - TabHeight : bounds.Bottom;
				tabStrip = m_controls.Count > 1 ? new Rectangle(bounds.Left, bottom, bounds.Width, TabHeight) : Rectangle.Empty;
				client = Rectangle.FromLTRB(bounds.Left, bounds.Top + CaptionHeight, bounds.Right, Math.Max(bounds.Top + CaptionHeight, bottom));
			}

			TabBounds = new List<KeyValuePair<DockControl, Rectangle>>();
			if (!tabStrip.IsEmpty && m_controls.Count > 0)
			{
				int width = Math.Max(20, Math.Min(150, tabStrip.Width / m_controls.Count));
				for (int i = 0; i < m_controls.Count; i++)
					TabBounds.Add(new KeyValuePair<DockControl, Rectangle>(m_controls[i], new Rectangle(tabStrip.Left + i * width, tabStrip.Top, width, tabStrip.Height)));
			}

			// Every control of the group takes the same place; only the selected one shows.
			foreach (DockControl control in m_controls)
			{
				control.Bounds = client;
				control.Visible = control == m_selectedControl;
			}
		}
	}
}
